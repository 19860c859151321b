// Generated from the table spec of the data layer; the typed data set ReportDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ReportDetail : DataSet {
  /// <summary>
  /// One REPORT table and no relation, so PPS_KEY, PATIENT_PERSON_KEY and STATUS_KEY are plain
  /// decimal columns with no parent-row accessors in this set.
  /// </summary>
  public ReportDetail() { Schema.Init(this, "ReportDetail", new REPORTDataTable()); }
  public REPORTDataTable REPORT => (REPORTDataTable)Tables["REPORT"];
  public partial class REPORTDataTable : TypedTable<REPORTRow> {
    /// <summary>
    /// Seven spec entries, seven column properties and seven row properties, in the same order;
    /// VERSION:d is a decimal like the keys, and PDF_DOCUMENT:B is the one byte-array column. The
    /// empty key argument leaves REPORT_KEY without a FindBy lookup.
    /// </summary>
    public REPORTDataTable() : base("REPORT", b => new REPORTRow(b), "REPORT_KEY:d PPS_KEY:d PATIENT_PERSON_KEY:d STATUS_KEY:d IMPRESSION:s VERSION:d PDF_DOCUMENT:B", "") { }
    public DataColumn REPORT_KEYColumn => Columns["REPORT_KEY"];
    public DataColumn PPS_KEYColumn => Columns["PPS_KEY"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public DataColumn STATUS_KEYColumn => Columns["STATUS_KEY"];
    public DataColumn IMPRESSIONColumn => Columns["IMPRESSION"];
    public DataColumn VERSIONColumn => Columns["VERSION"];
    public DataColumn PDF_DOCUMENTColumn => Columns["PDF_DOCUMENT"];
    public REPORTRow NewREPORTRow() => NewTypedRow(); public void AddREPORTRow(REPORTRow row) => Rows.Add(row); public void RemoveREPORTRow(REPORTRow row) => Rows.Remove(row);
  }
  public partial class REPORTRow : TypedRow {
    internal REPORTRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Check IsREPORT_KEYNull before reading, since a decimal has no value that can stand for
    /// DBNull.
    /// </summary>
    public decimal REPORT_KEY { get => Get<decimal>("REPORT_KEY"); set => this["REPORT_KEY"] = value; } public bool IsREPORT_KEYNull() => IsNull("REPORT_KEY"); public void SetREPORT_KEYNull() => this["REPORT_KEY"] = DBNull.Value;
    public decimal PPS_KEY { get => Get<decimal>("PPS_KEY"); set => this["PPS_KEY"] = value; } public bool IsPPS_KEYNull() => IsNull("PPS_KEY"); public void SetPPS_KEYNull() => this["PPS_KEY"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    public decimal STATUS_KEY { get => Get<decimal>("STATUS_KEY"); set => this["STATUS_KEY"] = value; } public bool IsSTATUS_KEYNull() => IsNull("STATUS_KEY"); public void SetSTATUS_KEYNull() => this["STATUS_KEY"] = DBNull.Value;
    /// <summary>
    /// IMPRESSION is string-typed, and a DBNull column and an empty string are different values to
    /// the row: SetIMPRESSIONNull writes DBNull.Value, while assigning "" stores the empty text.
    /// </summary>
    public string IMPRESSION { get => Get<string>("IMPRESSION"); set => this["IMPRESSION"] = value; } public bool IsIMPRESSIONNull() => IsNull("IMPRESSION"); public void SetIMPRESSIONNull() => this["IMPRESSION"] = DBNull.Value;
    public decimal VERSION { get => Get<decimal>("VERSION"); set => this["VERSION"] = value; } public bool IsVERSIONNull() => IsNull("VERSION"); public void SetVERSIONNull() => this["VERSION"] = DBNull.Value;
    /// <summary>
    /// PDF_DOCUMENT holds the document bytes in the row itself; the setter assigns the array
    /// through the indexer, and SetPDF_DOCUMENTNull replaces it with DBNull.Value.
    /// </summary>
    public byte[] PDF_DOCUMENT { get => Get<byte[]>("PDF_DOCUMENT"); set => this["PDF_DOCUMENT"] = value; } public bool IsPDF_DOCUMENTNull() => IsNull("PDF_DOCUMENT"); public void SetPDF_DOCUMENTNull() => this["PDF_DOCUMENT"] = DBNull.Value;
  }
}
}
