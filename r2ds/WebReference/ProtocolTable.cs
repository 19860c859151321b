// Generated from the table spec of the data layer; the typed data set ProtocolTable.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ProtocolTable : DataSet {
  /// <summary>
  /// Init is handed a single table instance, and the PROTOCOL_TABLE property below reads it back by
  /// the name that instance's constructor gives; if the two names ever differ, Tables returns null
  /// for the name and the property returns null too.
  /// </summary>
  public ProtocolTable() { Schema.Init(this, "ProtocolTable", new PROTOCOL_TABLEDataTable()); }
  public PROTOCOL_TABLEDataTable PROTOCOL_TABLE => (PROTOCOL_TABLEDataTable)Tables["PROTOCOL_TABLE"];
  public partial class PROTOCOL_TABLEDataTable : TypedTable<PROTOCOL_TABLERow> {
    /// <summary>
    /// Each entry of the column spec is a name and a type letter, and both here are s, matching the
    /// two string properties on the row. The empty last argument names no key column, so this table
    /// has no FindBy lookup.
    /// </summary>
    public PROTOCOL_TABLEDataTable() : base("PROTOCOL_TABLE", b => new PROTOCOL_TABLERow(b), "MAIN_TABLE_NAME:s TABLE_NAME:s", "") { }
    public DataColumn MAIN_TABLE_NAMEColumn => Columns["MAIN_TABLE_NAME"];
    public DataColumn TABLE_NAMEColumn => Columns["TABLE_NAME"];
    public PROTOCOL_TABLERow NewPROTOCOL_TABLERow() => NewTypedRow(); public void AddPROTOCOL_TABLERow(PROTOCOL_TABLERow row) => Rows.Add(row); public void RemovePROTOCOL_TABLERow(PROTOCOL_TABLERow row) => Rows.Remove(row);
  }
  public partial class PROTOCOL_TABLERow : TypedRow {
    internal PROTOCOL_TABLERow(DataRowBuilder b) : base(b) { }
    public string MAIN_TABLE_NAME { get => Get<string>("MAIN_TABLE_NAME"); set => this["MAIN_TABLE_NAME"] = value; } public bool IsMAIN_TABLE_NAMENull() => IsNull("MAIN_TABLE_NAME"); public void SetMAIN_TABLE_NAMENull() => this["MAIN_TABLE_NAME"] = DBNull.Value;
    public string TABLE_NAME { get => Get<string>("TABLE_NAME"); set => this["TABLE_NAME"] = value; } public bool IsTABLE_NAMENull() => IsNull("TABLE_NAME"); public void SetTABLE_NAMENull() => this["TABLE_NAME"] = DBNull.Value;
  }
}
}
