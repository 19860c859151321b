// Generated from the table spec of the data layer; the typed data set Laterality.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class Laterality : DataSet {
  public Laterality() { Schema.Init(this, "Laterality", new LATERALITYDataTable()); }
  public LATERALITYDataTable LATERALITY => (LATERALITYDataTable)Tables["LATERALITY"];
  public partial class LATERALITYDataTable : TypedTable<LATERALITYRow> {
    /// <summary>
    /// The last argument names LATERALITY_KEY, the column FindByLATERALITY_KEY below looks up; CODE
    /// is the only other column.
    /// </summary>
    public LATERALITYDataTable() : base("LATERALITY", b => new LATERALITYRow(b), "LATERALITY_KEY:d CODE:s", "LATERALITY_KEY") { }
    public DataColumn LATERALITY_KEYColumn => Columns["LATERALITY_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public LATERALITYRow NewLATERALITYRow() => NewTypedRow(); public void AddLATERALITYRow(LATERALITYRow row) => Rows.Add(row); public void RemoveLATERALITYRow(LATERALITYRow row) => Rows.Remove(row);
    /// <summary>
    /// This passes the decimal key to Find; FindByLATERALITY_KEY(1m) asks for the row whose
    /// LATERALITY_KEY is 1, and the no-match result is whatever Find returns.
    /// </summary>
    public LATERALITYRow FindByLATERALITY_KEY(decimal LATERALITY_KEY) => Find(LATERALITY_KEY);
  }
  public partial class LATERALITYRow : TypedRow {
    /// <summary>
    /// The constructor is internal: rows are made by the factory lambda handed to the base table,
    /// which NewLATERALITYRow reaches.
    /// </summary>
    internal LATERALITYRow(DataRowBuilder b) : base(b) { }
    public decimal LATERALITY_KEY { get => Get<decimal>("LATERALITY_KEY"); set => this["LATERALITY_KEY"] = value; } public bool IsLATERALITY_KEYNull() => IsNull("LATERALITY_KEY"); public void SetLATERALITY_KEYNull() => this["LATERALITY_KEY"] = DBNull.Value;
    /// <summary>
    /// CODE is text and may be DBNull; check IsCODENull before reading.
    /// </summary>
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
  }
}
}
