// Generated from the table spec of the data layer; the typed data set ScanDocumentList.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ScanDocumentList : DataSet {
  /// <summary>
  /// Only SCAN_DOCUMENT_LIST is given to Schema.Init, a table built separately from the
  /// SCAN_DOCUMENT table of ScanDocumentDetail.
  /// </summary>
  public ScanDocumentList() { Schema.Init(this, "ScanDocumentList", new SCAN_DOCUMENT_LISTDataTable()); }
  public SCAN_DOCUMENT_LISTDataTable SCAN_DOCUMENT_LIST => (SCAN_DOCUMENT_LISTDataTable)Tables["SCAN_DOCUMENT_LIST"];
  public partial class SCAN_DOCUMENT_LISTDataTable : TypedTable<SCAN_DOCUMENT_LISTRow> {
    /// <summary>
    /// The first three columns match those of ScanDocumentDetail's SCAN_DOCUMENT, with the same
    /// names and d codes. The fourth is a string DESCRIPTION in place of the byte[] IMAGE, so these
    /// rows carry no image data. The empty last argument means there is no FindBy method.
    /// </summary>
    public SCAN_DOCUMENT_LISTDataTable() : base("SCAN_DOCUMENT_LIST", b => new SCAN_DOCUMENT_LISTRow(b), "SCAN_DOCUMENT_KEY:d SCAN_DOC_TYPE_KEY:d PATIENT_PERSON_KEY:d DESCRIPTION:s", "") { }
    public DataColumn SCAN_DOCUMENT_KEYColumn => Columns["SCAN_DOCUMENT_KEY"];
    public DataColumn SCAN_DOC_TYPE_KEYColumn => Columns["SCAN_DOC_TYPE_KEY"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    /// <summary>
    /// The string indexer of Columns returns null if DESCRIPTION is renamed in the spec without
    /// this property.
    /// </summary>
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public SCAN_DOCUMENT_LISTRow NewSCAN_DOCUMENT_LISTRow() => NewTypedRow(); public void AddSCAN_DOCUMENT_LISTRow(SCAN_DOCUMENT_LISTRow row) => Rows.Add(row); public void RemoveSCAN_DOCUMENT_LISTRow(SCAN_DOCUMENT_LISTRow row) => Rows.Remove(row);
  }
  public partial class SCAN_DOCUMENT_LISTRow : TypedRow {
    internal SCAN_DOCUMENT_LISTRow(DataRowBuilder b) : base(b) { }
    public decimal SCAN_DOCUMENT_KEY { get => Get<decimal>("SCAN_DOCUMENT_KEY"); set => this["SCAN_DOCUMENT_KEY"] = value; } public bool IsSCAN_DOCUMENT_KEYNull() => IsNull("SCAN_DOCUMENT_KEY"); public void SetSCAN_DOCUMENT_KEYNull() => this["SCAN_DOCUMENT_KEY"] = DBNull.Value;
    public decimal SCAN_DOC_TYPE_KEY { get => Get<decimal>("SCAN_DOC_TYPE_KEY"); set => this["SCAN_DOC_TYPE_KEY"] = value; } public bool IsSCAN_DOC_TYPE_KEYNull() => IsNull("SCAN_DOC_TYPE_KEY"); public void SetSCAN_DOC_TYPE_KEYNull() => this["SCAN_DOC_TYPE_KEY"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    /// <summary>
    /// DESCRIPTION can hold DBNull; SetDESCRIPTIONNull writes that marker, which is distinct from
    /// an empty string.
    /// </summary>
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
  }
}
}
