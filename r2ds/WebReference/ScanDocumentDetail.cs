// Generated from the table spec of the data layer; the typed data set ScanDocumentDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ScanDocumentDetail : DataSet {
  /// <summary>
  /// Only one table, SCAN_DOCUMENT, is passed to Schema.Init here, so every row of this data set
  /// carries an IMAGE column.
  /// </summary>
  public ScanDocumentDetail() { Schema.Init(this, "ScanDocumentDetail", new SCAN_DOCUMENTDataTable()); }
  public SCAN_DOCUMENTDataTable SCAN_DOCUMENT => (SCAN_DOCUMENTDataTable)Tables["SCAN_DOCUMENT"];
  public partial class SCAN_DOCUMENTDataTable : TypedTable<SCAN_DOCUMENTRow> {
    /// <summary>
    /// IMAGE:B is the one B-coded column in these files, and its row property is typed byte[]. The
    /// other three columns are d-coded decimals, and the empty last argument means there is no
    /// FindBy method.
    /// </summary>
    public SCAN_DOCUMENTDataTable() : base("SCAN_DOCUMENT", b => new SCAN_DOCUMENTRow(b), "SCAN_DOCUMENT_KEY:d SCAN_DOC_TYPE_KEY:d PATIENT_PERSON_KEY:d IMAGE:B", "") { }
    public DataColumn SCAN_DOCUMENT_KEYColumn => Columns["SCAN_DOCUMENT_KEY"];
    public DataColumn SCAN_DOC_TYPE_KEYColumn => Columns["SCAN_DOC_TYPE_KEY"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    /// <summary>
    /// Looks the column up by "IMAGE"; it yields null if the spec string no longer declares that
    /// name.
    /// </summary>
    public DataColumn IMAGEColumn => Columns["IMAGE"];
    public SCAN_DOCUMENTRow NewSCAN_DOCUMENTRow() => NewTypedRow(); public void AddSCAN_DOCUMENTRow(SCAN_DOCUMENTRow row) => Rows.Add(row); public void RemoveSCAN_DOCUMENTRow(SCAN_DOCUMENTRow row) => Rows.Remove(row);
  }
  public partial class SCAN_DOCUMENTRow : TypedRow {
    internal SCAN_DOCUMENTRow(DataRowBuilder b) : base(b) { }
    public decimal SCAN_DOCUMENT_KEY { get => Get<decimal>("SCAN_DOCUMENT_KEY"); set => this["SCAN_DOCUMENT_KEY"] = value; } public bool IsSCAN_DOCUMENT_KEYNull() => IsNull("SCAN_DOCUMENT_KEY"); public void SetSCAN_DOCUMENT_KEYNull() => this["SCAN_DOCUMENT_KEY"] = DBNull.Value;
    public decimal SCAN_DOC_TYPE_KEY { get => Get<decimal>("SCAN_DOC_TYPE_KEY"); set => this["SCAN_DOC_TYPE_KEY"] = value; } public bool IsSCAN_DOC_TYPE_KEYNull() => IsNull("SCAN_DOC_TYPE_KEY"); public void SetSCAN_DOC_TYPE_KEYNull() => this["SCAN_DOC_TYPE_KEY"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    /// <summary>
    /// SetIMAGENull stores DBNull.Value, which differs from assigning a null array through the
    /// IMAGE setter. Use IsIMAGENull to detect the DBNull state.
    /// </summary>
    public byte[] IMAGE { get => Get<byte[]>("IMAGE"); set => this["IMAGE"] = value; } public bool IsIMAGENull() => IsNull("IMAGE"); public void SetIMAGENull() => this["IMAGE"] = DBNull.Value;
  }
}
}
