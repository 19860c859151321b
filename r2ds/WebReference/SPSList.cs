// Generated from the table spec of the data layer; the typed data set SPSList.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class SPSList : DataSet {
  /// <summary>
  /// The constructor passes Schema.Init the data set name and one new VWSPSLISTDataTable. That is
  /// the only table this data set is given, so VWSPSLIST is its only table property.
  /// </summary>
  public SPSList() { Schema.Init(this, "SPSList", new VWSPSLISTDataTable()); }
  /// <summary>
  /// Looks the table up by the name "VWSPSLIST", which must match the first argument of the table
  /// constructor. If no table carries that name, the string indexer of Tables returns null, and so
  /// does this property.
  /// </summary>
  public VWSPSLISTDataTable VWSPSLIST => (VWSPSLISTDataTable)Tables["VWSPSLIST"];
  public partial class VWSPSLISTDataTable : TypedTable<VWSPSLISTRow> {
    /// <summary>
    /// The spec string lists the columns as space-separated name:code pairs. The row properties
    /// below read them back by code: d as decimal, s as string, t as DateTime; for example
    /// START_DATETIME:t is read by the DateTime property START_DATETIME. The lambda lets the base
    /// table build VWSPSLISTRow objects from a DataRowBuilder. The final empty string is where
    /// SCAN_DOC_LEVEL passes a key column name, and this table has no FindBy method.
    /// </summary>
    public VWSPSLISTDataTable() : base("VWSPSLIST", b => new VWSPSLISTRow(b), "SPS_ID:d SPS_CODE_KEY:d PATIENT_LAST_NAME:s PATIENT_FIRST_NAME:s PATIENT_ID:s START_DATETIME:t DURATION:d MODALITY_KEY:d PATIENT_PERSON_KEY:d DESCRIPTION:s REQUESTED_PROCEDURE_ID:d", "") { }
    /// <summary>
    /// Each column property looks its column up by name. The Columns string indexer yields null
    /// when no column has that name, so a spec entry and its property must be renamed together.
    /// </summary>
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn PATIENT_LAST_NAMEColumn => Columns["PATIENT_LAST_NAME"];
    public DataColumn PATIENT_FIRST_NAMEColumn => Columns["PATIENT_FIRST_NAME"];
    public DataColumn PATIENT_IDColumn => Columns["PATIENT_ID"];
    public DataColumn START_DATETIMEColumn => Columns["START_DATETIME"];
    public DataColumn DURATIONColumn => Columns["DURATION"];
    public DataColumn MODALITY_KEYColumn => Columns["MODALITY_KEY"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn REQUESTED_PROCEDURE_IDColumn => Columns["REQUESTED_PROCEDURE_ID"];
    /// <summary>
    /// Rows.Add throws if the row already belongs to the table, so add each row from
    /// NewVWSPSLISTRow only once. Rows.Remove detaches the row and accepts the removal at once, so
    /// no pending deletion is left for later change tracking to find.
    /// </summary>
    public VWSPSLISTRow NewVWSPSLISTRow() => NewTypedRow(); public void AddVWSPSLISTRow(VWSPSLISTRow row) => Rows.Add(row); public void RemoveVWSPSLISTRow(VWSPSLISTRow row) => Rows.Remove(row);
  }
  public partial class VWSPSLISTRow : TypedRow {
    internal VWSPSLISTRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// SetSPS_IDNull writes DBNull.Value, not zero. A decimal cannot represent that state, so test
    /// IsSPS_IDNull before reading SPS_ID; the same Is/Set pairing holds for every column of this
    /// row.
    /// </summary>
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public string PATIENT_LAST_NAME { get => Get<string>("PATIENT_LAST_NAME"); set => this["PATIENT_LAST_NAME"] = value; } public bool IsPATIENT_LAST_NAMENull() => IsNull("PATIENT_LAST_NAME"); public void SetPATIENT_LAST_NAMENull() => this["PATIENT_LAST_NAME"] = DBNull.Value;
    public string PATIENT_FIRST_NAME { get => Get<string>("PATIENT_FIRST_NAME"); set => this["PATIENT_FIRST_NAME"] = value; } public bool IsPATIENT_FIRST_NAMENull() => IsNull("PATIENT_FIRST_NAME"); public void SetPATIENT_FIRST_NAMENull() => this["PATIENT_FIRST_NAME"] = DBNull.Value;
    public string PATIENT_ID { get => Get<string>("PATIENT_ID"); set => this["PATIENT_ID"] = value; } public bool IsPATIENT_IDNull() => IsNull("PATIENT_ID"); public void SetPATIENT_IDNull() => this["PATIENT_ID"] = DBNull.Value;
    /// <summary>
    /// START_DATETIME is the only t-coded column here, so it is the only DateTime property of the
    /// row.
    /// </summary>
    public DateTime START_DATETIME { get => Get<DateTime>("START_DATETIME"); set => this["START_DATETIME"] = value; } public bool IsSTART_DATETIMENull() => IsNull("START_DATETIME"); public void SetSTART_DATETIMENull() => this["START_DATETIME"] = DBNull.Value;
    public decimal DURATION { get => Get<decimal>("DURATION"); set => this["DURATION"] = value; } public bool IsDURATIONNull() => IsNull("DURATION"); public void SetDURATIONNull() => this["DURATION"] = DBNull.Value;
    public decimal MODALITY_KEY { get => Get<decimal>("MODALITY_KEY"); set => this["MODALITY_KEY"] = value; } public bool IsMODALITY_KEYNull() => IsNull("MODALITY_KEY"); public void SetMODALITY_KEYNull() => this["MODALITY_KEY"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    public decimal REQUESTED_PROCEDURE_ID { get => Get<decimal>("REQUESTED_PROCEDURE_ID"); set => this["REQUESTED_PROCEDURE_ID"] = value; } public bool IsREQUESTED_PROCEDURE_IDNull() => IsNull("REQUESTED_PROCEDURE_ID"); public void SetREQUESTED_PROCEDURE_IDNull() => this["REQUESTED_PROCEDURE_ID"] = DBNull.Value;
  }
}
}
