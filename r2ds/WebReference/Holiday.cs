// Generated from the table spec of the data layer; the typed data set Holiday.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class Holiday : DataSet {
  public Holiday() { Schema.Init(this, "Holiday", new HOLIDAYDataTable()); }
  public HOLIDAYDataTable HOLIDAY => (HOLIDAYDataTable)Tables["HOLIDAY"];
  public partial class HOLIDAYDataTable : TypedTable<HOLIDAYRow> {
    /// <summary>
    /// HOLIDAY_DATE takes the t suffix, which lines up with its DateTime property below, while the
    /// key is decimal and ACTIVE and DESCRIPTION are text; no key column is named in the last
    /// argument.
    /// </summary>
    public HOLIDAYDataTable() : base("HOLIDAY", b => new HOLIDAYRow(b), "HOLIDAY_DATE:t ACTIVE:s HOLIDAY_KEY:d DESCRIPTION:s", "") { }
    public DataColumn HOLIDAY_DATEColumn => Columns["HOLIDAY_DATE"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn HOLIDAY_KEYColumn => Columns["HOLIDAY_KEY"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    /// <summary>
    /// Add throws ArgumentException when the row already belongs to a table, and Remove drops the
    /// row at once, so a removed holiday leaves no Deleted row behind for change tracking.
    /// </summary>
    public HOLIDAYRow NewHOLIDAYRow() => NewTypedRow(); public void AddHOLIDAYRow(HOLIDAYRow row) => Rows.Add(row); public void RemoveHOLIDAYRow(HOLIDAYRow row) => Rows.Remove(row);
  }
  public partial class HOLIDAYRow : TypedRow {
    internal HOLIDAYRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// A DateTime cannot be null itself, so an empty date is stored with SetHOLIDAY_DATENull and
    /// detected with IsHOLIDAY_DATENull.
    /// </summary>
    public DateTime HOLIDAY_DATE { get => Get<DateTime>("HOLIDAY_DATE"); set => this["HOLIDAY_DATE"] = value; } public bool IsHOLIDAY_DATENull() => IsNull("HOLIDAY_DATE"); public void SetHOLIDAY_DATENull() => this["HOLIDAY_DATE"] = DBNull.Value;
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    public decimal HOLIDAY_KEY { get => Get<decimal>("HOLIDAY_KEY"); set => this["HOLIDAY_KEY"] = value; } public bool IsHOLIDAY_KEYNull() => IsNull("HOLIDAY_KEY"); public void SetHOLIDAY_KEYNull() => this["HOLIDAY_KEY"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
  }
}
}
