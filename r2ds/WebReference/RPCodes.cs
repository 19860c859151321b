// Generated from the table spec of the data layer; the typed data set RPCodes.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class RPCodes : DataSet {
  public RPCodes() { Schema.Init(this, "RPCodes", new RP_CODEDataTable()); }
  public RP_CODEDataTable RP_CODE => (RP_CODEDataTable)Tables["RP_CODE"];
  public partial class RP_CODEDataTable : TypedTable<RP_CODERow> {
    /// <summary>
    /// The third argument names RP_CODE_KEY as the key column, and FindByRP_CODE_KEY below takes a
    /// value of that column's type; the spec types it d, hence the decimal parameter.
    /// </summary>
    public RP_CODEDataTable() : base("RP_CODE", b => new RP_CODERow(b), "DESCRIPTION:s RP_CODE_KEY:d ACTIVE:s", "RP_CODE_KEY") { }
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn RP_CODE_KEYColumn => Columns["RP_CODE_KEY"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public RP_CODERow NewRP_CODERow() => NewTypedRow(); public void AddRP_CODERow(RP_CODERow row) => Rows.Add(row); public void RemoveRP_CODERow(RP_CODERow row) => Rows.Remove(row);
    /// <summary>
    /// Hands the key to the base Find. An int argument widens to decimal at the call, so
    /// FindByRP_CODE_KEY(12) passes 12m.
    /// </summary>
    public RP_CODERow FindByRP_CODE_KEY(decimal RP_CODE_KEY) => Find(RP_CODE_KEY);
  }
  public partial class RP_CODERow : TypedRow {
    internal RP_CODERow(DataRowBuilder b) : base(b) { }
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    public decimal RP_CODE_KEY { get => Get<decimal>("RP_CODE_KEY"); set => this["RP_CODE_KEY"] = value; } public bool IsRP_CODE_KEYNull() => IsNull("RP_CODE_KEY"); public void SetRP_CODE_KEYNull() => this["RP_CODE_KEY"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is held as a string, not a bool; the row reads and writes its text as it stands, with
    /// no conversion.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
}
}
