// Generated from the table spec of the data layer; the typed data set Status.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class Status : DataSet {
  /// <summary>
  /// A single-table dataset whose table is the only one in this set declared with a key column.
  /// </summary>
  public Status() { Schema.Init(this, "Status", new STATUSDataTable()); }
  public STATUSDataTable STATUS => (STATUSDataTable)Tables["STATUS"];
  public partial class STATUSDataTable : TypedTable<STATUSRow> {
    /// <summary>
    /// STATUS_KEY is named as the last argument, and it is the same column FindBySTATUS_KEY
    /// searches. It is listed first in the spec, and its d letter matches the decimal key
    /// parameter.
    /// </summary>
    public STATUSDataTable() : base("STATUS", b => new STATUSRow(b), "STATUS_KEY:d NAME:s", "STATUS_KEY") { }
    public DataColumn STATUS_KEYColumn => Columns["STATUS_KEY"];
    public DataColumn NAMEColumn => Columns["NAME"];
    public STATUSRow NewSTATUSRow() => NewTypedRow(); public void AddSTATUSRow(STATUSRow row) => Rows.Add(row); public void RemoveSTATUSRow(STATUSRow row) => Rows.Remove(row);
    /// <summary>
    /// The key is typed decimal to match the column's d letter, so an int argument converts
    /// implicitly, e.g. FindBySTATUS_KEY(3) passes 3m.
    /// </summary>
    public STATUSRow FindBySTATUS_KEY(decimal STATUS_KEY) => Find(STATUS_KEY);
  }
  public partial class STATUSRow : TypedRow {
    internal STATUSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// A decimal property cannot return null, so IsSTATUS_KEYNull must be checked for a row whose
    /// key has not been filled in.
    /// </summary>
    public decimal STATUS_KEY { get => Get<decimal>("STATUS_KEY"); set => this["STATUS_KEY"] = value; } public bool IsSTATUS_KEYNull() => IsNull("STATUS_KEY"); public void SetSTATUS_KEYNull() => this["STATUS_KEY"] = DBNull.Value;
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
  }
}
}
