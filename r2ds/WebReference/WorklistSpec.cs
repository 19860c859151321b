// Generated from the table spec of the data layer; the typed data set WorklistSpec.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class WorklistSpec : DataSet {
  /// <summary>
  /// Registers three tables under the data set name "WorklistSpec": WORKLIST_COLUMN, WORKLIST_SPEC
  /// and WORKLIST_SPEC_X_COLUMN. Each table property below casts Tables[name], so every name here
  /// must match its property's lookup string exactly.
  /// </summary>
  public WorklistSpec() { Schema.Init(this, "WorklistSpec", new WORKLIST_COLUMNDataTable(), new WORKLIST_SPECDataTable(), new WORKLIST_SPEC_X_COLUMNDataTable()); }
  public WORKLIST_COLUMNDataTable WORKLIST_COLUMN => (WORKLIST_COLUMNDataTable)Tables["WORKLIST_COLUMN"];
  public partial class WORKLIST_COLUMNDataTable : TypedTable<WORKLIST_COLUMNRow> {
    /// <summary>
    /// Two columns: WORKLIST_COLUMN_KEY (d, read as decimal) and GRID_DISPLAY_NAME (s, read as
    /// string). The last argument makes WORKLIST_COLUMN_KEY the key column, which is what
    /// FindByWORKLIST_COLUMN_KEY below searches on.
    /// </summary>
    public WORKLIST_COLUMNDataTable() : base("WORKLIST_COLUMN", b => new WORKLIST_COLUMNRow(b), "WORKLIST_COLUMN_KEY:d GRID_DISPLAY_NAME:s", "WORKLIST_COLUMN_KEY") { }
    public DataColumn WORKLIST_COLUMN_KEYColumn => Columns["WORKLIST_COLUMN_KEY"];
    public DataColumn GRID_DISPLAY_NAMEColumn => Columns["GRID_DISPLAY_NAME"];
    /// <summary>
    /// A new row must go through AddWORKLIST_COLUMNRow, which is Rows.Add, to become part of the
    /// table. RemoveWORKLIST_COLUMNRow takes it out of Rows again.
    /// </summary>
    public WORKLIST_COLUMNRow NewWORKLIST_COLUMNRow() => NewTypedRow(); public void AddWORKLIST_COLUMNRow(WORKLIST_COLUMNRow row) => Rows.Add(row); public void RemoveWORKLIST_COLUMNRow(WORKLIST_COLUMNRow row) => Rows.Remove(row);
    public WORKLIST_COLUMNRow FindByWORKLIST_COLUMN_KEY(decimal WORKLIST_COLUMN_KEY) => Find(WORKLIST_COLUMN_KEY);
  }
  public partial class WORKLIST_COLUMNRow : TypedRow {
    internal WORKLIST_COLUMNRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Is...Null reports whether the column holds DBNull.Value, which is the value Set...Null
    /// stores.
    /// </summary>
    public decimal WORKLIST_COLUMN_KEY { get => Get<decimal>("WORKLIST_COLUMN_KEY"); set => this["WORKLIST_COLUMN_KEY"] = value; } public bool IsWORKLIST_COLUMN_KEYNull() => IsNull("WORKLIST_COLUMN_KEY"); public void SetWORKLIST_COLUMN_KEYNull() => this["WORKLIST_COLUMN_KEY"] = DBNull.Value;
    public string GRID_DISPLAY_NAME { get => Get<string>("GRID_DISPLAY_NAME"); set => this["GRID_DISPLAY_NAME"] = value; } public bool IsGRID_DISPLAY_NAMENull() => IsNull("GRID_DISPLAY_NAME"); public void SetGRID_DISPLAY_NAMENull() => this["GRID_DISPLAY_NAME"] = DBNull.Value;
  }
  public WORKLIST_SPECDataTable WORKLIST_SPEC => (WORKLIST_SPECDataTable)Tables["WORKLIST_SPEC"];
  public partial class WORKLIST_SPECDataTable : TypedTable<WORKLIST_SPECRow> {
    /// <summary>
    /// The key argument is empty here, unlike WORKLIST_COLUMN, and no FindBy method is declared for
    /// this table. WORKLIST_SPEC_KEY is an ordinary decimal column beside the string WORKLIST_NAME.
    /// </summary>
    public WORKLIST_SPECDataTable() : base("WORKLIST_SPEC", b => new WORKLIST_SPECRow(b), "WORKLIST_NAME:s WORKLIST_SPEC_KEY:d", "") { }
    public DataColumn WORKLIST_NAMEColumn => Columns["WORKLIST_NAME"];
    public DataColumn WORKLIST_SPEC_KEYColumn => Columns["WORKLIST_SPEC_KEY"];
    public WORKLIST_SPECRow NewWORKLIST_SPECRow() => NewTypedRow(); public void AddWORKLIST_SPECRow(WORKLIST_SPECRow row) => Rows.Add(row); public void RemoveWORKLIST_SPECRow(WORKLIST_SPECRow row) => Rows.Remove(row);
  }
  public partial class WORKLIST_SPECRow : TypedRow {
    internal WORKLIST_SPECRow(DataRowBuilder b) : base(b) { }
    public string WORKLIST_NAME { get => Get<string>("WORKLIST_NAME"); set => this["WORKLIST_NAME"] = value; } public bool IsWORKLIST_NAMENull() => IsNull("WORKLIST_NAME"); public void SetWORKLIST_NAMENull() => this["WORKLIST_NAME"] = DBNull.Value;
    public decimal WORKLIST_SPEC_KEY { get => Get<decimal>("WORKLIST_SPEC_KEY"); set => this["WORKLIST_SPEC_KEY"] = value; } public bool IsWORKLIST_SPEC_KEYNull() => IsNull("WORKLIST_SPEC_KEY"); public void SetWORKLIST_SPEC_KEYNull() => this["WORKLIST_SPEC_KEY"] = DBNull.Value;
  }
  public WORKLIST_SPEC_X_COLUMNDataTable WORKLIST_SPEC_X_COLUMN => (WORKLIST_SPEC_X_COLUMNDataTable)Tables["WORKLIST_SPEC_X_COLUMN"];
  public partial class WORKLIST_SPEC_X_COLUMNDataTable : TypedTable<WORKLIST_SPEC_X_COLUMNRow> {
    /// <summary>
    /// Each row holds a WORKLIST_SPEC_KEY and a WORKLIST_COLUMN_KEY, both decimal and named like
    /// the key columns of the other two tables. No relation is declared between them here, and the
    /// key argument is empty, so there is no FindBy method.
    /// </summary>
    public WORKLIST_SPEC_X_COLUMNDataTable() : base("WORKLIST_SPEC_X_COLUMN", b => new WORKLIST_SPEC_X_COLUMNRow(b), "WORKLIST_SPEC_KEY:d WORKLIST_COLUMN_KEY:d", "") { }
    public DataColumn WORKLIST_SPEC_KEYColumn => Columns["WORKLIST_SPEC_KEY"];
    public DataColumn WORKLIST_COLUMN_KEYColumn => Columns["WORKLIST_COLUMN_KEY"];
    public WORKLIST_SPEC_X_COLUMNRow NewWORKLIST_SPEC_X_COLUMNRow() => NewTypedRow(); public void AddWORKLIST_SPEC_X_COLUMNRow(WORKLIST_SPEC_X_COLUMNRow row) => Rows.Add(row); public void RemoveWORKLIST_SPEC_X_COLUMNRow(WORKLIST_SPEC_X_COLUMNRow row) => Rows.Remove(row);
  }
  public partial class WORKLIST_SPEC_X_COLUMNRow : TypedRow {
    internal WORKLIST_SPEC_X_COLUMNRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Both keys follow the same accessor pattern; test with Is...Null before reading a column that
    /// may hold DBNull.Value.
    /// </summary>
    public decimal WORKLIST_SPEC_KEY { get => Get<decimal>("WORKLIST_SPEC_KEY"); set => this["WORKLIST_SPEC_KEY"] = value; } public bool IsWORKLIST_SPEC_KEYNull() => IsNull("WORKLIST_SPEC_KEY"); public void SetWORKLIST_SPEC_KEYNull() => this["WORKLIST_SPEC_KEY"] = DBNull.Value;
    public decimal WORKLIST_COLUMN_KEY { get => Get<decimal>("WORKLIST_COLUMN_KEY"); set => this["WORKLIST_COLUMN_KEY"] = value; } public bool IsWORKLIST_COLUMN_KEYNull() => IsNull("WORKLIST_COLUMN_KEY"); public void SetWORKLIST_COLUMN_KEYNull() => this["WORKLIST_COLUMN_KEY"] = DBNull.Value;
  }
}
}
