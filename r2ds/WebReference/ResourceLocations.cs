// Generated from the table spec of the data layer; the typed data set ResourceLocations.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ResourceLocations : DataSet {
  /// <summary>
  /// A single RESOURCE_LOCATION table, found again by name through the property below; a name
  /// mismatch makes that property return null.
  /// </summary>
  public ResourceLocations() { Schema.Init(this, "ResourceLocations", new RESOURCE_LOCATIONDataTable()); }
  public RESOURCE_LOCATIONDataTable RESOURCE_LOCATION => (RESOURCE_LOCATIONDataTable)Tables["RESOURCE_LOCATION"];
  public partial class RESOURCE_LOCATIONDataTable : TypedTable<RESOURCE_LOCATIONRow> {
    /// <summary>
    /// Four columns: the decimal RESOURCE_LOCATION_KEY and three strings, CODE, DESCRIPTION and
    /// ACTIVE. The empty last argument names no key column, so there is no FindBy method and
    /// looking a row up by RESOURCE_LOCATION_KEY goes through Rows or Select.
    /// </summary>
    public RESOURCE_LOCATIONDataTable() : base("RESOURCE_LOCATION", b => new RESOURCE_LOCATIONRow(b), "RESOURCE_LOCATION_KEY:d CODE:s DESCRIPTION:s ACTIVE:s", "") { }
    public DataColumn RESOURCE_LOCATION_KEYColumn => Columns["RESOURCE_LOCATION_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public RESOURCE_LOCATIONRow NewRESOURCE_LOCATIONRow() => NewTypedRow(); public void AddRESOURCE_LOCATIONRow(RESOURCE_LOCATIONRow row) => Rows.Add(row); public void RemoveRESOURCE_LOCATIONRow(RESOURCE_LOCATIONRow row) => Rows.Remove(row);
  }
  public partial class RESOURCE_LOCATIONRow : TypedRow {
    internal RESOURCE_LOCATIONRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// A decimal cannot hold DBNull, so test IsRESOURCE_LOCATION_KEYNull first whenever the key may
    /// be empty.
    /// </summary>
    public decimal RESOURCE_LOCATION_KEY { get => Get<decimal>("RESOURCE_LOCATION_KEY"); set => this["RESOURCE_LOCATION_KEY"] = value; } public bool IsRESOURCE_LOCATION_KEYNull() => IsNull("RESOURCE_LOCATION_KEY"); public void SetRESOURCE_LOCATION_KEYNull() => this["RESOURCE_LOCATION_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is text, not a bool, and is read and written as given.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
}
}
