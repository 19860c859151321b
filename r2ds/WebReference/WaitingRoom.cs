// Generated from the table spec of the data layer; the typed data set WaitingRoom.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class WaitingRoom : DataSet {
  /// <summary>
  /// Registers the single table, WAITING_ROOM, with Schema.Init under the data set name
  /// "WaitingRoom". The WAITING_ROOM property below casts Tables["WAITING_ROOM"], so the table name
  /// must match here and there.
  /// </summary>
  public WaitingRoom() { Schema.Init(this, "WaitingRoom", new WAITING_ROOMDataTable()); }
  public WAITING_ROOMDataTable WAITING_ROOM => (WAITING_ROOMDataTable)Tables["WAITING_ROOM"];
  public partial class WAITING_ROOMDataTable : TypedTable<WAITING_ROOMRow> {
    /// <summary>
    /// The spec string is space-separated name:type pairs; d marks the column the row reads as
    /// decimal and s the ones read as string. The last argument names WAITING_ROOM_KEY as the key
    /// that FindByWAITING_ROOM_KEY searches.
    /// </summary>
    public WAITING_ROOMDataTable() : base("WAITING_ROOM", b => new WAITING_ROOMRow(b), "WAITING_ROOM_KEY:d ACTIVE:s NAME:s", "WAITING_ROOM_KEY") { }
    public DataColumn WAITING_ROOM_KEYColumn => Columns["WAITING_ROOM_KEY"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn NAMEColumn => Columns["NAME"];
    public WAITING_ROOMRow NewWAITING_ROOMRow() => NewTypedRow(); public void AddWAITING_ROOMRow(WAITING_ROOMRow row) => Rows.Add(row); public void RemoveWAITING_ROOMRow(WAITING_ROOMRow row) => Rows.Remove(row);
    public WAITING_ROOMRow FindByWAITING_ROOM_KEY(decimal WAITING_ROOM_KEY) => Find(WAITING_ROOM_KEY);
  }
  public partial class WAITING_ROOMRow : TypedRow {
    internal WAITING_ROOMRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Each column has a getter through Get&lt;T&gt;, a setter through the row indexer, and an
    /// Is...Null/Set...Null pair that tests for or stores DBNull.Value.
    /// </summary>
    public decimal WAITING_ROOM_KEY { get => Get<decimal>("WAITING_ROOM_KEY"); set => this["WAITING_ROOM_KEY"] = value; } public bool IsWAITING_ROOM_KEYNull() => IsNull("WAITING_ROOM_KEY"); public void SetWAITING_ROOM_KEYNull() => this["WAITING_ROOM_KEY"] = DBNull.Value;
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
  }
}
}
