// Generated from the table spec of the data layer; the typed data set LocalLookupTable.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class LocalLookupTable : DataSet {
  /// <summary>
  /// The single table, LOCAL_LOOKUPTABLE, is handed to Schema.Init under the set name, and the
  /// property below fetches it back by the same table name.
  /// </summary>
  public LocalLookupTable() { Schema.Init(this, "LocalLookupTable", new LOCAL_LOOKUPTABLEDataTable()); }
  public LOCAL_LOOKUPTABLEDataTable LOCAL_LOOKUPTABLE => (LOCAL_LOOKUPTABLEDataTable)Tables["LOCAL_LOOKUPTABLE"];
  public partial class LOCAL_LOOKUPTABLEDataTable : TypedTable<LOCAL_LOOKUPTABLERow> {
    /// <summary>
    /// Four columns are in the spec, and each has an accessor and a row property; the last argument
    /// names no key column, and no FindBy is offered.
    /// </summary>
    public LOCAL_LOOKUPTABLEDataTable() : base("LOCAL_LOOKUPTABLE", b => new LOCAL_LOOKUPTABLERow(b), "CODE:s LOCAL_LOOKUPTABLE_KEY:d ACTIVE:s TABLE_NAME:s", "") { }
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn LOCAL_LOOKUPTABLE_KEYColumn => Columns["LOCAL_LOOKUPTABLE_KEY"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn TABLE_NAMEColumn => Columns["TABLE_NAME"];
    /// <summary>
    /// Add throws when the row is already in a table; Remove drops the row at once rather than
    /// marking it Deleted.
    /// </summary>
    public LOCAL_LOOKUPTABLERow NewLOCAL_LOOKUPTABLERow() => NewTypedRow(); public void AddLOCAL_LOOKUPTABLERow(LOCAL_LOOKUPTABLERow row) => Rows.Add(row); public void RemoveLOCAL_LOOKUPTABLERow(LOCAL_LOOKUPTABLERow row) => Rows.Remove(row);
  }
  public partial class LOCAL_LOOKUPTABLERow : TypedRow {
    internal LOCAL_LOOKUPTABLERow(DataRowBuilder b) : base(b) { }
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public decimal LOCAL_LOOKUPTABLE_KEY { get => Get<decimal>("LOCAL_LOOKUPTABLE_KEY"); set => this["LOCAL_LOOKUPTABLE_KEY"] = value; } public bool IsLOCAL_LOOKUPTABLE_KEYNull() => IsNull("LOCAL_LOOKUPTABLE_KEY"); public void SetLOCAL_LOOKUPTABLE_KEYNull() => this["LOCAL_LOOKUPTABLE_KEY"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is text, not bool; SetACTIVENull writes DBNull.Value.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    /// <summary>
    /// TABLE_NAME is plain text, and nothing in this class checks it against any table in the set.
    /// </summary>
    public string TABLE_NAME { get => Get<string>("TABLE_NAME"); set => this["TABLE_NAME"] = value; } public bool IsTABLE_NAMENull() => IsNull("TABLE_NAME"); public void SetTABLE_NAMENull() => this["TABLE_NAME"] = DBNull.Value;
  }
}
}
