// Generated from the table spec of the data layer; the typed data set ExtraShowCondition.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ExtraShowCondition : DataSet {
  public ExtraShowCondition() { Schema.Init(this, "ExtraShowCondition", new EXTRA_SHOW_CONDITIONDataTable()); }
  public EXTRA_SHOW_CONDITIONDataTable EXTRA_SHOW_CONDITION => (EXTRA_SHOW_CONDITIONDataTable)Tables["EXTRA_SHOW_CONDITION"];
  public partial class EXTRA_SHOW_CONDITIONDataTable : TypedTable<EXTRA_SHOW_CONDITIONRow> {
    /// <summary>
    /// Both columns are strings. ACTIVE is held as text rather than bool, so any test on it
    /// compares strings, and a null cell is a separate state reported by IsACTIVENull.
    /// </summary>
    public EXTRA_SHOW_CONDITIONDataTable() : base("EXTRA_SHOW_CONDITION", b => new EXTRA_SHOW_CONDITIONRow(b), "DATA_WINDOW_NAME:s ACTIVE:s", "") { }
    public DataColumn DATA_WINDOW_NAMEColumn => Columns["DATA_WINDOW_NAME"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public EXTRA_SHOW_CONDITIONRow NewEXTRA_SHOW_CONDITIONRow() => NewTypedRow(); public void AddEXTRA_SHOW_CONDITIONRow(EXTRA_SHOW_CONDITIONRow row) => Rows.Add(row); public void RemoveEXTRA_SHOW_CONDITIONRow(EXTRA_SHOW_CONDITIONRow row) => Rows.Remove(row);
  }
  public partial class EXTRA_SHOW_CONDITIONRow : TypedRow {
    /// <summary>
    /// The internal constructor is called through the factory lambda passed to the table's base
    /// constructor, and the DataRowBuilder it receives goes straight to TypedRow.
    /// </summary>
    internal EXTRA_SHOW_CONDITIONRow(DataRowBuilder b) : base(b) { }
    public string DATA_WINDOW_NAME { get => Get<string>("DATA_WINDOW_NAME"); set => this["DATA_WINDOW_NAME"] = value; } public bool IsDATA_WINDOW_NAMENull() => IsNull("DATA_WINDOW_NAME"); public void SetDATA_WINDOW_NAMENull() => this["DATA_WINDOW_NAME"] = DBNull.Value;
    /// <summary>
    /// SetACTIVENull writes DBNull.Value, which is how a DataRow marks a cell null; IsNull reads
    /// that state back by the same column name.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
}
}
