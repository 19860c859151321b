// Generated from the table spec of the data layer; the typed data set RoleXStudy.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class RoleXStudy : DataSet {
  /// <summary>
  /// One ROLE_X_STUDY table, and no relation ties it to any other table in this set.
  /// </summary>
  public RoleXStudy() { Schema.Init(this, "RoleXStudy", new ROLE_X_STUDYDataTable()); }
  public ROLE_X_STUDYDataTable ROLE_X_STUDY => (ROLE_X_STUDYDataTable)Tables["ROLE_X_STUDY"];
  public partial class ROLE_X_STUDYDataTable : TypedTable<ROLE_X_STUDYRow> {
    /// <summary>
    /// Two decimal counts and two string columns. RESOURCE_ROLE and STUDY are typed s, so they hold
    /// text rather than a decimal key such as RESOURCE_ROLE_KEY in ResourceRole; any match against
    /// that set goes by a string value.
    /// </summary>
    public ROLE_X_STUDYDataTable() : base("ROLE_X_STUDY", b => new ROLE_X_STUDYRow(b), "DEFAULT_RESOURCE_NUMBER:d MINIMUM_RESOURCE_NUMBER:d RESOURCE_ROLE:s STUDY:s", "") { }
    public DataColumn DEFAULT_RESOURCE_NUMBERColumn => Columns["DEFAULT_RESOURCE_NUMBER"];
    public DataColumn MINIMUM_RESOURCE_NUMBERColumn => Columns["MINIMUM_RESOURCE_NUMBER"];
    public DataColumn RESOURCE_ROLEColumn => Columns["RESOURCE_ROLE"];
    public DataColumn STUDYColumn => Columns["STUDY"];
    /// <summary>
    /// No key column is named, so there is no FindBy; Remove detaches through Rows.Remove.
    /// </summary>
    public ROLE_X_STUDYRow NewROLE_X_STUDYRow() => NewTypedRow(); public void AddROLE_X_STUDYRow(ROLE_X_STUDYRow row) => Rows.Add(row); public void RemoveROLE_X_STUDYRow(ROLE_X_STUDYRow row) => Rows.Remove(row);
  }
  public partial class ROLE_X_STUDYRow : TypedRow {
    internal ROLE_X_STUDYRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// DEFAULT_RESOURCE_NUMBER and MINIMUM_RESOURCE_NUMBER are separate columns and nothing in this
    /// row class compares them, so a row holding 1 and 2 is stored as is.
    /// </summary>
    public decimal DEFAULT_RESOURCE_NUMBER { get => Get<decimal>("DEFAULT_RESOURCE_NUMBER"); set => this["DEFAULT_RESOURCE_NUMBER"] = value; } public bool IsDEFAULT_RESOURCE_NUMBERNull() => IsNull("DEFAULT_RESOURCE_NUMBER"); public void SetDEFAULT_RESOURCE_NUMBERNull() => this["DEFAULT_RESOURCE_NUMBER"] = DBNull.Value;
    public decimal MINIMUM_RESOURCE_NUMBER { get => Get<decimal>("MINIMUM_RESOURCE_NUMBER"); set => this["MINIMUM_RESOURCE_NUMBER"] = value; } public bool IsMINIMUM_RESOURCE_NUMBERNull() => IsNull("MINIMUM_RESOURCE_NUMBER"); public void SetMINIMUM_RESOURCE_NUMBERNull() => this["MINIMUM_RESOURCE_NUMBER"] = DBNull.Value;
    /// <summary>
    /// RESOURCE_ROLE and STUDY are strings; Set...Null writes DBNull.Value, which is not the same
    /// as an empty string.
    /// </summary>
    public string RESOURCE_ROLE { get => Get<string>("RESOURCE_ROLE"); set => this["RESOURCE_ROLE"] = value; } public bool IsRESOURCE_ROLENull() => IsNull("RESOURCE_ROLE"); public void SetRESOURCE_ROLENull() => this["RESOURCE_ROLE"] = DBNull.Value;
    public string STUDY { get => Get<string>("STUDY"); set => this["STUDY"] = value; } public bool IsSTUDYNull() => IsNull("STUDY"); public void SetSTUDYNull() => this["STUDY"] = DBNull.Value;
  }
}
}
