// Generated from the table spec of the data layer; the typed data set MUClinicalDocumentDS.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class MUClinicalDocumentDS : DataSet {
  /// <summary>
  /// Schema.Init receives the data set, its name string and a table object built fresh on each
  /// construction, so two MUClinicalDocumentDS instances never hold the same table instance.
  /// </summary>
  public MUClinicalDocumentDS() { Schema.Init(this, "MUClinicalDocumentDS", new MU_CLINICAL_DOCUMENTDataTable()); }
  /// <summary>
  /// The lookup uses the exact string "MU_CLINICAL_DOCUMENT", which must stay equal to the first
  /// argument of the table's base constructor. The string indexer of DataTableCollection returns
  /// null for an unknown name, so a mismatch makes this property return null instead of failing.
  /// </summary>
  public MU_CLINICAL_DOCUMENTDataTable MU_CLINICAL_DOCUMENT => (MU_CLINICAL_DOCUMENTDataTable)Tables["MU_CLINICAL_DOCUMENT"];
  public partial class MU_CLINICAL_DOCUMENTDataTable : TypedTable<MU_CLINICAL_DOCUMENTRow> {
    /// <summary>
    /// The spec string lists each column as NAME:letter, separated by single spaces. The letters
    /// match the row property types below: d for decimal, B for byte[], s for string and t for
    /// DateTime. The empty last argument goes with this table having no FindBy method.
    /// </summary>
    public MU_CLINICAL_DOCUMENTDataTable() : base("MU_CLINICAL_DOCUMENT", b => new MU_CLINICAL_DOCUMENTRow(b), "MU_CLINICAL_DOCUMENT_KEY:d TRANSFORM_CLINICAL_DOCUMENT:B PATIENT_PERSON_KEY:d CLINICAL_DOCUMENT:s CLINICAL_DOCUMENT_TYPE:s DATE_CREATED:t DATE_RECEIVED:t DESCRIPTION:s SOURCE:s TYPE:d DATE_VIEWED:t DATE_TRANSMITTED:t", "") { }
    /// <summary>
    /// Each column accessor looks its column up by name on every call. The name must match its
    /// entry in the spec string exactly, or DataColumnCollection's indexer returns null.
    /// </summary>
    public DataColumn MU_CLINICAL_DOCUMENT_KEYColumn => Columns["MU_CLINICAL_DOCUMENT_KEY"];
    public DataColumn TRANSFORM_CLINICAL_DOCUMENTColumn => Columns["TRANSFORM_CLINICAL_DOCUMENT"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public DataColumn CLINICAL_DOCUMENTColumn => Columns["CLINICAL_DOCUMENT"];
    public DataColumn CLINICAL_DOCUMENT_TYPEColumn => Columns["CLINICAL_DOCUMENT_TYPE"];
    public DataColumn DATE_CREATEDColumn => Columns["DATE_CREATED"];
    public DataColumn DATE_RECEIVEDColumn => Columns["DATE_RECEIVED"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn SOURCEColumn => Columns["SOURCE"];
    public DataColumn TYPEColumn => Columns["TYPE"];
    public DataColumn DATE_VIEWEDColumn => Columns["DATE_VIEWED"];
    public DataColumn DATE_TRANSMITTEDColumn => Columns["DATE_TRANSMITTED"];
    /// <summary>
    /// Rows.Add is what places a row in the table, and it throws if the row already belongs to this
    /// table or another one. Rows.Remove takes the row out of the collection outright, so no
    /// pending delete is left behind for a later save.
    /// </summary>
    public MU_CLINICAL_DOCUMENTRow NewMU_CLINICAL_DOCUMENTRow() => NewTypedRow(); public void AddMU_CLINICAL_DOCUMENTRow(MU_CLINICAL_DOCUMENTRow row) => Rows.Add(row); public void RemoveMU_CLINICAL_DOCUMENTRow(MU_CLINICAL_DOCUMENTRow row) => Rows.Remove(row);
  }
  public partial class MU_CLINICAL_DOCUMENTRow : TypedRow {
    /// <summary>
    /// A DataRowBuilder only comes from the DataTable machinery, so rows are made through the
    /// factory lambda the table hands to its base constructor, not built directly by callers.
    /// </summary>
    internal MU_CLINICAL_DOCUMENTRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Each property pairs a typed getter and setter with IsXNull and SetXNull. SetXNull stores
    /// DBNull.Value, which is the marker IsXNull tests for. A decimal cannot hold a missing value,
    /// so check IsMU_CLINICAL_DOCUMENT_KEYNull before reading the key.
    /// </summary>
    public decimal MU_CLINICAL_DOCUMENT_KEY { get => Get<decimal>("MU_CLINICAL_DOCUMENT_KEY"); set => this["MU_CLINICAL_DOCUMENT_KEY"] = value; } public bool IsMU_CLINICAL_DOCUMENT_KEYNull() => IsNull("MU_CLINICAL_DOCUMENT_KEY"); public void SetMU_CLINICAL_DOCUMENT_KEYNull() => this["MU_CLINICAL_DOCUMENT_KEY"] = DBNull.Value;
    /// <summary>
    /// TRANSFORM_CLINICAL_DOCUMENT is the one B column and is read back through Get&lt;byte[]&gt;,
    /// unlike CLINICAL_DOCUMENT, which is a string.
    /// </summary>
    public byte[] TRANSFORM_CLINICAL_DOCUMENT { get => Get<byte[]>("TRANSFORM_CLINICAL_DOCUMENT"); set => this["TRANSFORM_CLINICAL_DOCUMENT"] = value; } public bool IsTRANSFORM_CLINICAL_DOCUMENTNull() => IsNull("TRANSFORM_CLINICAL_DOCUMENT"); public void SetTRANSFORM_CLINICAL_DOCUMENTNull() => this["TRANSFORM_CLINICAL_DOCUMENT"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    public string CLINICAL_DOCUMENT { get => Get<string>("CLINICAL_DOCUMENT"); set => this["CLINICAL_DOCUMENT"] = value; } public bool IsCLINICAL_DOCUMENTNull() => IsNull("CLINICAL_DOCUMENT"); public void SetCLINICAL_DOCUMENTNull() => this["CLINICAL_DOCUMENT"] = DBNull.Value;
    public string CLINICAL_DOCUMENT_TYPE { get => Get<string>("CLINICAL_DOCUMENT_TYPE"); set => this["CLINICAL_DOCUMENT_TYPE"] = value; } public bool IsCLINICAL_DOCUMENT_TYPENull() => IsNull("CLINICAL_DOCUMENT_TYPE"); public void SetCLINICAL_DOCUMENT_TYPENull() => this["CLINICAL_DOCUMENT_TYPE"] = DBNull.Value;
    /// <summary>
    /// DATE_CREATED, DATE_RECEIVED, DATE_VIEWED and DATE_TRANSMITTED are t columns surfaced as
    /// DateTime. A DateTime cannot be null, so the matching Is...Null call is the only way here to
    /// recognise an unset date.
    /// </summary>
    public DateTime DATE_CREATED { get => Get<DateTime>("DATE_CREATED"); set => this["DATE_CREATED"] = value; } public bool IsDATE_CREATEDNull() => IsNull("DATE_CREATED"); public void SetDATE_CREATEDNull() => this["DATE_CREATED"] = DBNull.Value;
    public DateTime DATE_RECEIVED { get => Get<DateTime>("DATE_RECEIVED"); set => this["DATE_RECEIVED"] = value; } public bool IsDATE_RECEIVEDNull() => IsNull("DATE_RECEIVED"); public void SetDATE_RECEIVEDNull() => this["DATE_RECEIVED"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    public string SOURCE { get => Get<string>("SOURCE"); set => this["SOURCE"] = value; } public bool IsSOURCENull() => IsNull("SOURCE"); public void SetSOURCENull() => this["SOURCE"] = DBNull.Value;
    /// <summary>
    /// TYPE is a decimal column kept apart from the string CLINICAL_DOCUMENT_TYPE. The two are read
    /// and written independently, and nothing here keeps them in step.
    /// </summary>
    public decimal TYPE { get => Get<decimal>("TYPE"); set => this["TYPE"] = value; } public bool IsTYPENull() => IsNull("TYPE"); public void SetTYPENull() => this["TYPE"] = DBNull.Value;
    public DateTime DATE_VIEWED { get => Get<DateTime>("DATE_VIEWED"); set => this["DATE_VIEWED"] = value; } public bool IsDATE_VIEWEDNull() => IsNull("DATE_VIEWED"); public void SetDATE_VIEWEDNull() => this["DATE_VIEWED"] = DBNull.Value;
    public DateTime DATE_TRANSMITTED { get => Get<DateTime>("DATE_TRANSMITTED"); set => this["DATE_TRANSMITTED"] = value; } public bool IsDATE_TRANSMITTEDNull() => IsNull("DATE_TRANSMITTED"); public void SetDATE_TRANSMITTEDNull() => this["DATE_TRANSMITTED"] = DBNull.Value;
  }
}
}
