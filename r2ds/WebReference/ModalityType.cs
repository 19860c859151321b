// Generated from the table spec of the data layer; the typed data set ModalityType.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ModalityType : DataSet {
  /// <summary>
  /// One table is registered here. Unlike the other data sets in these files, its table class also
  /// offers a key lookup method.
  /// </summary>
  public ModalityType() { Schema.Init(this, "ModalityType", new MODALITY_TYPEDataTable()); }
  public MODALITY_TYPEDataTable MODALITY_TYPE => (MODALITY_TYPEDataTable)Tables["MODALITY_TYPE"];
  public partial class MODALITY_TYPEDataTable : TypedTable<MODALITY_TYPERow> {
    /// <summary>
    /// The last base argument names MODALITY_TYPE_KEY, the same column whose value
    /// FindByMODALITY_TYPE_KEY hands to Find. The letter B on IMAGE corresponds to the byte[] type
    /// of the row's IMAGE property.
    /// </summary>
    public MODALITY_TYPEDataTable() : base("MODALITY_TYPE", b => new MODALITY_TYPERow(b), "MODALITY_TYPE_KEY:d IMAGE:B CODE:s", "MODALITY_TYPE_KEY") { }
    public DataColumn MODALITY_TYPE_KEYColumn => Columns["MODALITY_TYPE_KEY"];
    public DataColumn IMAGEColumn => Columns["IMAGE"];
    public DataColumn CODEColumn => Columns["CODE"];
    public MODALITY_TYPERow NewMODALITY_TYPERow() => NewTypedRow(); public void AddMODALITY_TYPERow(MODALITY_TYPERow row) => Rows.Add(row); public void RemoveMODALITY_TYPERow(MODALITY_TYPERow row) => Rows.Remove(row);
    /// <summary>
    /// The decimal argument goes straight to Find, and the result is returned typed as
    /// MODALITY_TYPERow. For example, FindByMODALITY_TYPE_KEY(5m) passes 5m. Find decides what
    /// comes back when no row has that key.
    /// </summary>
    public MODALITY_TYPERow FindByMODALITY_TYPE_KEY(decimal MODALITY_TYPE_KEY) => Find(MODALITY_TYPE_KEY);
  }
  public partial class MODALITY_TYPERow : TypedRow {
    internal MODALITY_TYPERow(DataRowBuilder b) : base(b) { }
    public decimal MODALITY_TYPE_KEY { get => Get<decimal>("MODALITY_TYPE_KEY"); set => this["MODALITY_TYPE_KEY"] = value; } public bool IsMODALITY_TYPE_KEYNull() => IsNull("MODALITY_TYPE_KEY"); public void SetMODALITY_TYPE_KEYNull() => this["MODALITY_TYPE_KEY"] = DBNull.Value;
    /// <summary>
    /// IMAGE is the only byte[] column in these files. IsIMAGENull separates an absent image from a
    /// stored array.
    /// </summary>
    public byte[] IMAGE { get => Get<byte[]>("IMAGE"); set => this["IMAGE"] = value; } public bool IsIMAGENull() => IsNull("IMAGE"); public void SetIMAGENull() => this["IMAGE"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
  }
}
}
