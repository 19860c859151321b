// Generated from the table spec of the data layer; the typed data set AddressUsage.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class AddressUsage : DataSet {
  /// <summary>
  /// The set holds one table, and that table's constructor builds all four columns and the key
  /// through Schema.
  /// </summary>
  public AddressUsage() { Schema.Init(this, "AddressUsage", new ADDRESS_USAGEDataTable()); }
  /// <summary>
  /// This property looks the table up by name on each access and casts it to its typed class.
  /// </summary>
  public ADDRESS_USAGEDataTable ADDRESS_USAGE => (ADDRESS_USAGEDataTable)Tables["ADDRESS_USAGE"];
  public partial class ADDRESS_USAGEDataTable : TypedTable<ADDRESS_USAGERow> {
    /// <summary>
    /// ADDRESS_USAGE_KEY is the primary key and numbers itself downward: in a fresh table the first
    /// new row gets -1 and the second gets -2.
    /// </summary>
    public ADDRESS_USAGEDataTable() : base("ADDRESS_USAGE", b => new ADDRESS_USAGERow(b), "ADDRESS_USAGE_KEY:d CODE:s DESCRIPTION:s ACTIVE:s", "ADDRESS_USAGE_KEY") { }
    public DataColumn ADDRESS_USAGE_KEYColumn => Columns["ADDRESS_USAGE_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    /// <summary>
    /// NewADDRESS_USAGERow returns a detached row, which joins the table only through
    /// AddADDRESS_USAGERow. RemoveADDRESS_USAGERow drops the row outright instead of marking it
    /// Deleted, so GetChanges carries no deletion.
    /// </summary>
    public ADDRESS_USAGERow NewADDRESS_USAGERow() => NewTypedRow(); public void AddADDRESS_USAGERow(ADDRESS_USAGERow row) => Rows.Add(row); public void RemoveADDRESS_USAGERow(ADDRESS_USAGERow row) => Rows.Remove(row);
  }
  public partial class ADDRESS_USAGERow : TypedRow {
    internal ADDRESS_USAGERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// A row in the table always has a key, because the primary key forbids DBNull; the other
    /// getters throw StrongTypingException on DBNull.
    /// </summary>
    public decimal ADDRESS_USAGE_KEY { get => Get<decimal>("ADDRESS_USAGE_KEY"); set => this["ADDRESS_USAGE_KEY"] = value; } public bool IsADDRESS_USAGE_KEYNull() => IsNull("ADDRESS_USAGE_KEY"); public void SetADDRESS_USAGE_KEYNull() => this["ADDRESS_USAGE_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
}
}
