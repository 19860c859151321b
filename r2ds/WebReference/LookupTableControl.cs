// Generated from the table spec of the data layer; the typed data set LookupTableControl.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class LookupTableControl : DataSet {
  public LookupTableControl() { Schema.Init(this, "LookupTableControl", new LOOKUPTABLE_CONTROLDataTable()); }
  public LOOKUPTABLE_CONTROLDataTable LOOKUPTABLE_CONTROL => (LOOKUPTABLE_CONTROLDataTable)Tables["LOOKUPTABLE_CONTROL"];
  public partial class LOOKUPTABLE_CONTROLDataTable : TypedTable<LOOKUPTABLE_CONTROLRow> {
    /// <summary>
    /// There are two columns: a text DATA_SET_NAME and a LAST_UPDATED timestamp, whose t suffix
    /// pairs with the DateTime property below. No key column is named.
    /// </summary>
    public LOOKUPTABLE_CONTROLDataTable() : base("LOOKUPTABLE_CONTROL", b => new LOOKUPTABLE_CONTROLRow(b), "DATA_SET_NAME:s LAST_UPDATED:t", "") { }
    public DataColumn DATA_SET_NAMEColumn => Columns["DATA_SET_NAME"];
    public DataColumn LAST_UPDATEDColumn => Columns["LAST_UPDATED"];
    /// <summary>
    /// New rows come from NewLOOKUPTABLE_CONTROLRow; Remove drops the row at once instead of
    /// marking it Deleted.
    /// </summary>
    public LOOKUPTABLE_CONTROLRow NewLOOKUPTABLE_CONTROLRow() => NewTypedRow(); public void AddLOOKUPTABLE_CONTROLRow(LOOKUPTABLE_CONTROLRow row) => Rows.Add(row); public void RemoveLOOKUPTABLE_CONTROLRow(LOOKUPTABLE_CONTROLRow row) => Rows.Remove(row);
  }
  public partial class LOOKUPTABLE_CONTROLRow : TypedRow {
    internal LOOKUPTABLE_CONTROLRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// DATA_SET_NAME is free text; nothing here ties it to the names passed to Schema.Init in the
    /// other sets.
    /// </summary>
    public string DATA_SET_NAME { get => Get<string>("DATA_SET_NAME"); set => this["DATA_SET_NAME"] = value; } public bool IsDATA_SET_NAMENull() => IsNull("DATA_SET_NAME"); public void SetDATA_SET_NAMENull() => this["DATA_SET_NAME"] = DBNull.Value;
    /// <summary>
    /// A DateTime cannot hold null itself, so an unset time is marked with SetLAST_UPDATEDNull and
    /// detected with IsLAST_UPDATEDNull.
    /// </summary>
    public DateTime LAST_UPDATED { get => Get<DateTime>("LAST_UPDATED"); set => this["LAST_UPDATED"] = value; } public bool IsLAST_UPDATEDNull() => IsNull("LAST_UPDATED"); public void SetLAST_UPDATEDNull() => this["LAST_UPDATED"] = DBNull.Value;
  }
}
}
