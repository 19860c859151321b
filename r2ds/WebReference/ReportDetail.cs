// Generated from the table spec of the data layer; the typed data set ReportDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ReportDetail : DataSet {
  public ReportDetail() { Schema.Init(this, "ReportDetail", new REPORTDataTable()); }
  public REPORTDataTable REPORT => (REPORTDataTable)Tables["REPORT"];
  public partial class REPORTDataTable : TypedTable<REPORTRow> {
    public REPORTDataTable() : base("REPORT", b => new REPORTRow(b), "REPORT_KEY:d", "") { }
    public DataColumn REPORT_KEYColumn => Columns["REPORT_KEY"];
    public REPORTRow NewREPORTRow() => NewTypedRow(); public void AddREPORTRow(REPORTRow row) => Rows.Add(row); public void RemoveREPORTRow(REPORTRow row) => Rows.Remove(row);
  }
  public partial class REPORTRow : TypedRow {
    internal REPORTRow(DataRowBuilder b) : base(b) { }
    public decimal REPORT_KEY { get => Get<decimal>("REPORT_KEY"); set => this["REPORT_KEY"] = value; } public bool IsREPORT_KEYNull() => IsNull("REPORT_KEY"); public void SetREPORT_KEYNull() => this["REPORT_KEY"] = DBNull.Value;
  }
}
}
