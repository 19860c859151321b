// Generated from the table spec of the data layer; the typed data set UserGroup.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class UserGroup : DataSet {
  /// <summary>
  /// Two tables are registered and no Schema.Rel call joins them. The USER_GROUP_KEY values in
  /// USER_X_USER_GROUP are therefore not checked against USER_GROUP, and no parent or child
  /// accessors exist between them.
  /// </summary>
  public UserGroup() { Schema.Init(this, "UserGroup", new USER_GROUPDataTable(), new USER_X_USER_GROUPDataTable()); }
  public USER_GROUPDataTable USER_GROUP => (USER_GROUPDataTable)Tables["USER_GROUP"];
  public partial class USER_GROUPDataTable : TypedTable<USER_GROUPRow> {
    /// <summary>
    /// USER_GROUP_KEY is the named key, so this table alone in the set offers FindBy. CONTROL_STYLE
    /// and NAME are s columns held as strings.
    /// </summary>
    public USER_GROUPDataTable() : base("USER_GROUP", b => new USER_GROUPRow(b), "USER_GROUP_KEY:d CONTROL_STYLE:s NAME:s", "USER_GROUP_KEY") { }
    public DataColumn USER_GROUP_KEYColumn => Columns["USER_GROUP_KEY"];
    public DataColumn CONTROL_STYLEColumn => Columns["CONTROL_STYLE"];
    public DataColumn NAMEColumn => Columns["NAME"];
    /// <summary>
    /// Rows.Add rejects a row that already belongs to a table. Rows.Remove takes the row out
    /// entirely rather than flagging it deleted.
    /// </summary>
    public USER_GROUPRow NewUSER_GROUPRow() => NewTypedRow(); public void AddUSER_GROUPRow(USER_GROUPRow row) => Rows.Add(row); public void RemoveUSER_GROUPRow(USER_GROUPRow row) => Rows.Remove(row);
    /// <summary>
    /// The decimal key parameter mirrors the column's d letter. An int argument such as 4 converts
    /// implicitly to 4m.
    /// </summary>
    public USER_GROUPRow FindByUSER_GROUP_KEY(decimal USER_GROUP_KEY) => Find(USER_GROUP_KEY);
  }
  public partial class USER_GROUPRow : TypedRow {
    /// <summary>
    /// The constructor is reachable only through the table's factory lambda, because callers cannot
    /// create a DataRowBuilder.
    /// </summary>
    internal USER_GROUPRow(DataRowBuilder b) : base(b) { }
    public decimal USER_GROUP_KEY { get => Get<decimal>("USER_GROUP_KEY"); set => this["USER_GROUP_KEY"] = value; } public bool IsUSER_GROUP_KEYNull() => IsNull("USER_GROUP_KEY"); public void SetUSER_GROUP_KEYNull() => this["USER_GROUP_KEY"] = DBNull.Value;
    public string CONTROL_STYLE { get => Get<string>("CONTROL_STYLE"); set => this["CONTROL_STYLE"] = value; } public bool IsCONTROL_STYLENull() => IsNull("CONTROL_STYLE"); public void SetCONTROL_STYLENull() => this["CONTROL_STYLE"] = DBNull.Value;
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
  }
  public USER_X_USER_GROUPDataTable USER_X_USER_GROUP => (USER_X_USER_GROUPDataTable)Tables["USER_X_USER_GROUP"];
  public partial class USER_X_USER_GROUPDataTable : TypedTable<USER_X_USER_GROUPRow> {
    /// <summary>
    /// Each row pairs one PERSON_KEY with one USER_GROUP_KEY. The key argument is empty, so there
    /// is no FindBy and nothing in this class stops the same pair being added twice.
    /// </summary>
    public USER_X_USER_GROUPDataTable() : base("USER_X_USER_GROUP", b => new USER_X_USER_GROUPRow(b), "PERSON_KEY:d USER_GROUP_KEY:d", "") { }
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public DataColumn USER_GROUP_KEYColumn => Columns["USER_GROUP_KEY"];
    /// <summary>
    /// Adding rows here is the only way shown to record membership, since no relation ties this
    /// table to USER_GROUP.
    /// </summary>
    public USER_X_USER_GROUPRow NewUSER_X_USER_GROUPRow() => NewTypedRow(); public void AddUSER_X_USER_GROUPRow(USER_X_USER_GROUPRow row) => Rows.Add(row); public void RemoveUSER_X_USER_GROUPRow(USER_X_USER_GROUPRow row) => Rows.Remove(row);
  }
  public partial class USER_X_USER_GROUPRow : TypedRow {
    internal USER_X_USER_GROUPRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Both columns are non-nullable decimals, so a row with either side unset must be detected
    /// with IsPERSON_KEYNull or IsUSER_GROUP_KEYNull.
    /// </summary>
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    public decimal USER_GROUP_KEY { get => Get<decimal>("USER_GROUP_KEY"); set => this["USER_GROUP_KEY"] = value; } public bool IsUSER_GROUP_KEYNull() => IsNull("USER_GROUP_KEY"); public void SetUSER_GROUP_KEYNull() => this["USER_GROUP_KEY"] = DBNull.Value;
  }
}
}
