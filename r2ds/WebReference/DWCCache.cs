// Generated from the table spec of the data layer; the typed data set DWCCache.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class DWCCache : DataSet {
  /// <summary>
  /// Schema.Init registers two tables in one data set, DWC_CACHE and DWC_CACHE_METHOD, and each is
  /// reached by its own property. Both names must match the strings those properties look up.
  /// </summary>
  public DWCCache() { Schema.Init(this, "DWCCache", new DWC_CACHEDataTable(), new DWC_CACHE_METHODDataTable()); }
  /// <summary>
  /// This returns null instead of throwing if DWC_CACHE was not registered, because the name
  /// indexer gives null for an unknown name.
  /// </summary>
  public DWC_CACHEDataTable DWC_CACHE => (DWC_CACHEDataTable)Tables["DWC_CACHE"];
  public partial class DWC_CACHEDataTable : TypedTable<DWC_CACHERow> {
    /// <summary>
    /// MAX_CACHED_COPIES and DWC_CACHE_KEY are tagged d and read as decimal. CACHE_METHOD and
    /// ACTIVE are strings. The last argument names no key, so there is no FindBy method and rows
    /// are found by a scan or Select.
    /// </summary>
    public DWC_CACHEDataTable() : base("DWC_CACHE", b => new DWC_CACHERow(b), "DWC_NAME:s CACHE_METHOD:s MAX_CACHED_COPIES:d DWC_CACHE_KEY:d ACTIVE:s", "") { }
    public DataColumn DWC_NAMEColumn => Columns["DWC_NAME"];
    public DataColumn CACHE_METHODColumn => Columns["CACHE_METHOD"];
    public DataColumn MAX_CACHED_COPIESColumn => Columns["MAX_CACHED_COPIES"];
    public DataColumn DWC_CACHE_KEYColumn => Columns["DWC_CACHE_KEY"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    /// <summary>
    /// Add goes through Rows.Add, which throws for a row that already belongs to a table. Remove
    /// goes through Rows.Remove, which drops the row outright.
    /// </summary>
    public DWC_CACHERow NewDWC_CACHERow() => NewTypedRow(); public void AddDWC_CACHERow(DWC_CACHERow row) => Rows.Add(row); public void RemoveDWC_CACHERow(DWC_CACHERow row) => Rows.Remove(row);
  }
  public partial class DWC_CACHERow : TypedRow {
    internal DWC_CACHERow(DataRowBuilder b) : base(b) { }
    public string DWC_NAME { get => Get<string>("DWC_NAME"); set => this["DWC_NAME"] = value; } public bool IsDWC_NAMENull() => IsNull("DWC_NAME"); public void SetDWC_NAMENull() => this["DWC_NAME"] = DBNull.Value;
    public string CACHE_METHOD { get => Get<string>("CACHE_METHOD"); set => this["CACHE_METHOD"] = value; } public bool IsCACHE_METHODNull() => IsNull("CACHE_METHOD"); public void SetCACHE_METHODNull() => this["CACHE_METHOD"] = DBNull.Value;
    /// <summary>
    /// MAX_CACHED_COPIES is decimal, so using it as a count needs an explicit conversion. For
    /// example, (int)row.MAX_CACHED_COPIES truncates 2.9 to 2.
    /// </summary>
    public decimal MAX_CACHED_COPIES { get => Get<decimal>("MAX_CACHED_COPIES"); set => this["MAX_CACHED_COPIES"] = value; } public bool IsMAX_CACHED_COPIESNull() => IsNull("MAX_CACHED_COPIES"); public void SetMAX_CACHED_COPIESNull() => this["MAX_CACHED_COPIES"] = DBNull.Value;
    public decimal DWC_CACHE_KEY { get => Get<decimal>("DWC_CACHE_KEY"); set => this["DWC_CACHE_KEY"] = value; } public bool IsDWC_CACHE_KEYNull() => IsNull("DWC_CACHE_KEY"); public void SetDWC_CACHE_KEYNull() => this["DWC_CACHE_KEY"] = DBNull.Value;
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
  /// <summary>
  /// This accessor comes after the DWC_CACHE row class in the file, but it belongs to the DWCCache
  /// data set, not to DWC_CACHERow.
  /// </summary>
  public DWC_CACHE_METHODDataTable DWC_CACHE_METHOD => (DWC_CACHE_METHODDataTable)Tables["DWC_CACHE_METHOD"];
  public partial class DWC_CACHE_METHODDataTable : TypedTable<DWC_CACHE_METHODRow> {
    /// <summary>
    /// The table has two columns, a decimal DWC_CACHE_METHOD_KEY and a CODE string. No key name is
    /// passed and no FindBy method exists.
    /// </summary>
    public DWC_CACHE_METHODDataTable() : base("DWC_CACHE_METHOD", b => new DWC_CACHE_METHODRow(b), "DWC_CACHE_METHOD_KEY:d CODE:s", "") { }
    public DataColumn DWC_CACHE_METHOD_KEYColumn => Columns["DWC_CACHE_METHOD_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DWC_CACHE_METHODRow NewDWC_CACHE_METHODRow() => NewTypedRow(); public void AddDWC_CACHE_METHODRow(DWC_CACHE_METHODRow row) => Rows.Add(row); public void RemoveDWC_CACHE_METHODRow(DWC_CACHE_METHODRow row) => Rows.Remove(row);
  }
  public partial class DWC_CACHE_METHODRow : TypedRow {
    /// <summary>
    /// The constructor is internal, so rows come only from the factory lambda this table hands to
    /// its base.
    /// </summary>
    internal DWC_CACHE_METHODRow(DataRowBuilder b) : base(b) { }
    public decimal DWC_CACHE_METHOD_KEY { get => Get<decimal>("DWC_CACHE_METHOD_KEY"); set => this["DWC_CACHE_METHOD_KEY"] = value; } public bool IsDWC_CACHE_METHOD_KEYNull() => IsNull("DWC_CACHE_METHOD_KEY"); public void SetDWC_CACHE_METHOD_KEYNull() => this["DWC_CACHE_METHOD_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
  }
}
}
