// Generated from the table spec of the data layer; the typed data set DeliveryMethod.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class DeliveryMethod : DataSet {
  /// <summary>
  /// Schema.Init is given this data set, its name and a new instance of its only table class. The
  /// property below finds that table again by the literal DELIVERY_METHOD, which must match the
  /// name passed in the table's own constructor.
  /// </summary>
  public DeliveryMethod() { Schema.Init(this, "DeliveryMethod", new DELIVERY_METHODDataTable()); }
  /// <summary>
  /// The DataTableCollection name indexer returns null for an unknown name, so this property yields
  /// null when no such table is present. A table of that name but of another class makes the cast
  /// throw InvalidCastException.
  /// </summary>
  public DELIVERY_METHODDataTable DELIVERY_METHOD => (DELIVERY_METHODDataTable)Tables["DELIVERY_METHOD"];
  public partial class DELIVERY_METHODDataTable : TypedTable<DELIVERY_METHODRow> {
    public DELIVERY_METHODDataTable() : base("DELIVERY_METHOD", b => new DELIVERY_METHODRow(b), "CODE:s DELIVERY_METHOD_KEY:d", "") { }
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DELIVERY_METHOD_KEYColumn => Columns["DELIVERY_METHOD_KEY"];
    public DELIVERY_METHODRow NewDELIVERY_METHODRow() => NewTypedRow(); public void AddDELIVERY_METHODRow(DELIVERY_METHODRow row) => Rows.Add(row); public void RemoveDELIVERY_METHODRow(DELIVERY_METHODRow row) => Rows.Remove(row);
  }
  public partial class DELIVERY_METHODRow : TypedRow {
    internal DELIVERY_METHODRow(DataRowBuilder b) : base(b) { }
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public decimal DELIVERY_METHOD_KEY { get => Get<decimal>("DELIVERY_METHOD_KEY"); set => this["DELIVERY_METHOD_KEY"] = value; } public bool IsDELIVERY_METHOD_KEYNull() => IsNull("DELIVERY_METHOD_KEY"); public void SetDELIVERY_METHOD_KEYNull() => this["DELIVERY_METHOD_KEY"] = DBNull.Value;
  }
}
}
