// Generated from the table spec of the data layer; the typed data set ResourceRole.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ResourceRole : DataSet {
  /// <summary>
  /// One RESOURCE_ROLE table, read back by name through the property below.
  /// </summary>
  public ResourceRole() { Schema.Init(this, "ResourceRole", new RESOURCE_ROLEDataTable()); }
  public RESOURCE_ROLEDataTable RESOURCE_ROLE => (RESOURCE_ROLEDataTable)Tables["RESOURCE_ROLE"];
  public partial class RESOURCE_ROLEDataTable : TypedTable<RESOURCE_ROLERow> {
    /// <summary>
    /// RESOURCE_ROLE_KEY is named as the key column here, unlike the RESOURCE_LOCATION table in
    /// ResourceLocations, and FindByRESOURCE_ROLE_KEY below takes a value of its decimal type.
    /// </summary>
    public RESOURCE_ROLEDataTable() : base("RESOURCE_ROLE", b => new RESOURCE_ROLERow(b), "RESOURCE_ROLE_KEY:d CODE:s DESCRIPTION:s", "RESOURCE_ROLE_KEY") { }
    public DataColumn RESOURCE_ROLE_KEYColumn => Columns["RESOURCE_ROLE_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public RESOURCE_ROLERow NewRESOURCE_ROLERow() => NewTypedRow(); public void AddRESOURCE_ROLERow(RESOURCE_ROLERow row) => Rows.Add(row); public void RemoveRESOURCE_ROLERow(RESOURCE_ROLERow row) => Rows.Remove(row);
    /// <summary>
    /// Hands the decimal key to the base Find; an int argument widens to decimal, so 4 is passed as
    /// 4m.
    /// </summary>
    public RESOURCE_ROLERow FindByRESOURCE_ROLE_KEY(decimal RESOURCE_ROLE_KEY) => Find(RESOURCE_ROLE_KEY);
  }
  public partial class RESOURCE_ROLERow : TypedRow {
    internal RESOURCE_ROLERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Test IsRESOURCE_ROLE_KEYNull before reading, since the decimal property has no null to
    /// return.
    /// </summary>
    public decimal RESOURCE_ROLE_KEY { get => Get<decimal>("RESOURCE_ROLE_KEY"); set => this["RESOURCE_ROLE_KEY"] = value; } public bool IsRESOURCE_ROLE_KEYNull() => IsNull("RESOURCE_ROLE_KEY"); public void SetRESOURCE_ROLE_KEYNull() => this["RESOURCE_ROLE_KEY"] = DBNull.Value;
    /// <summary>
    /// CODE and DESCRIPTION are both strings, and only the key has a FindBy, so looking a role up
    /// by CODE goes through Rows or Select.
    /// </summary>
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
  }
}
}
