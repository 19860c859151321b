// Generated from the table spec of the data layer; the typed data set ScanDocTypeDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ScanDocTypeDetail : DataSet {
  /// <summary>
  /// Gives Schema.Init two tables, SCAN_DOC_LEVEL then SCAN_DOC_TYPES; each has its own typed
  /// property on the data set.
  /// </summary>
  public ScanDocTypeDetail() { Schema.Init(this, "ScanDocTypeDetail", new SCAN_DOC_LEVELDataTable(), new SCAN_DOC_TYPESDataTable()); }
  /// <summary>
  /// The data set property SCAN_DOC_LEVEL returns the table, while SCAN_DOC_LEVELRow.SCAN_DOC_LEVEL
  /// returns a string column of one row. The two share a name but not a type.
  /// </summary>
  public SCAN_DOC_LEVELDataTable SCAN_DOC_LEVEL => (SCAN_DOC_LEVELDataTable)Tables["SCAN_DOC_LEVEL"];
  public partial class SCAN_DOC_LEVELDataTable : TypedTable<SCAN_DOC_LEVELRow> {
    /// <summary>
    /// The last argument names SCAN_DOC_LEVEL_KEY, where the other tables in these files pass an
    /// empty string. This is also the only table here with a FindBy method. The spec has two
    /// columns: a decimal key and a string.
    /// </summary>
    public SCAN_DOC_LEVELDataTable() : base("SCAN_DOC_LEVEL", b => new SCAN_DOC_LEVELRow(b), "SCAN_DOC_LEVEL_KEY:d SCAN_DOC_LEVEL:s", "SCAN_DOC_LEVEL_KEY") { }
    public DataColumn SCAN_DOC_LEVEL_KEYColumn => Columns["SCAN_DOC_LEVEL_KEY"];
    public DataColumn SCAN_DOC_LEVELColumn => Columns["SCAN_DOC_LEVEL"];
    public SCAN_DOC_LEVELRow NewSCAN_DOC_LEVELRow() => NewTypedRow(); public void AddSCAN_DOC_LEVELRow(SCAN_DOC_LEVELRow row) => Rows.Add(row); public void RemoveSCAN_DOC_LEVELRow(SCAN_DOC_LEVELRow row) => Rows.Remove(row);
    /// <summary>
    /// Passes the key straight to the base Find. The decimal parameter type matches the d code of
    /// SCAN_DOC_LEVEL_KEY, and what comes back when no row matches is up to Find.
    /// </summary>
    public SCAN_DOC_LEVELRow FindBySCAN_DOC_LEVEL_KEY(decimal SCAN_DOC_LEVEL_KEY) => Find(SCAN_DOC_LEVEL_KEY);
  }
  public partial class SCAN_DOC_LEVELRow : TypedRow {
    internal SCAN_DOC_LEVELRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Setting SCAN_DOC_LEVEL_KEY on a row already in the table changes the value that
    /// FindBySCAN_DOC_LEVEL_KEY is later searched with.
    /// </summary>
    public decimal SCAN_DOC_LEVEL_KEY { get => Get<decimal>("SCAN_DOC_LEVEL_KEY"); set => this["SCAN_DOC_LEVEL_KEY"] = value; } public bool IsSCAN_DOC_LEVEL_KEYNull() => IsNull("SCAN_DOC_LEVEL_KEY"); public void SetSCAN_DOC_LEVEL_KEYNull() => this["SCAN_DOC_LEVEL_KEY"] = DBNull.Value;
    public string SCAN_DOC_LEVEL { get => Get<string>("SCAN_DOC_LEVEL"); set => this["SCAN_DOC_LEVEL"] = value; } public bool IsSCAN_DOC_LEVELNull() => IsNull("SCAN_DOC_LEVEL"); public void SetSCAN_DOC_LEVELNull() => this["SCAN_DOC_LEVEL"] = DBNull.Value;
  }
  /// <summary>
  /// Looks the table up by "SCAN_DOC_TYPES", the first argument of its constructor; the property
  /// returns null if no table by that name is present.
  /// </summary>
  public SCAN_DOC_TYPESDataTable SCAN_DOC_TYPES => (SCAN_DOC_TYPESDataTable)Tables["SCAN_DOC_TYPES"];
  public partial class SCAN_DOC_TYPESDataTable : TypedTable<SCAN_DOC_TYPESRow> {
    /// <summary>
    /// Spec of ten columns: every one is d-coded decimal except SCAN_DOC_TYPE_NAME and ACTIVE,
    /// which are s-coded strings. The empty last argument means this table has no FindBy method,
    /// unlike SCAN_DOC_LEVEL.
    /// </summary>
    public SCAN_DOC_TYPESDataTable() : base("SCAN_DOC_TYPES", b => new SCAN_DOC_TYPESRow(b), "SCAN_DOC_TYPE_KEY:d SCAN_DOC_TYPE_NAME:s DOC_WIDTH:d DOC_HEIGHT:d CROP_ORIGIN_X:d CROP_ORIGIN_Y:d CROP_WIDTH:d CROP_HEIGHT:d DOC_LEVEL:d ACTIVE:s", "") { }
    public DataColumn SCAN_DOC_TYPE_KEYColumn => Columns["SCAN_DOC_TYPE_KEY"];
    public DataColumn SCAN_DOC_TYPE_NAMEColumn => Columns["SCAN_DOC_TYPE_NAME"];
    public DataColumn DOC_WIDTHColumn => Columns["DOC_WIDTH"];
    public DataColumn DOC_HEIGHTColumn => Columns["DOC_HEIGHT"];
    /// <summary>
    /// The four crop values and the document width and height are separate decimal columns. Nothing
    /// in these classes compares them or checks that the crop lies inside the document.
    /// </summary>
    public DataColumn CROP_ORIGIN_XColumn => Columns["CROP_ORIGIN_X"];
    public DataColumn CROP_ORIGIN_YColumn => Columns["CROP_ORIGIN_Y"];
    public DataColumn CROP_WIDTHColumn => Columns["CROP_WIDTH"];
    public DataColumn CROP_HEIGHTColumn => Columns["CROP_HEIGHT"];
    /// <summary>
    /// DOC_LEVEL holds a decimal, the same type that FindBySCAN_DOC_LEVEL_KEY takes as its
    /// argument.
    /// </summary>
    public DataColumn DOC_LEVELColumn => Columns["DOC_LEVEL"];
    /// <summary>
    /// Rows.Add rejects a row already in the table, and Rows.Remove detaches the row with its
    /// removal accepted at once, so no pending deletion stays behind.
    /// </summary>
    public SCAN_DOC_TYPESRow NewSCAN_DOC_TYPESRow() => NewTypedRow(); public void AddSCAN_DOC_TYPESRow(SCAN_DOC_TYPESRow row) => Rows.Add(row); public void RemoveSCAN_DOC_TYPESRow(SCAN_DOC_TYPESRow row) => Rows.Remove(row);
  }
  public partial class SCAN_DOC_TYPESRow : TypedRow {
    internal SCAN_DOC_TYPESRow(DataRowBuilder b) : base(b) { }
    public decimal SCAN_DOC_TYPE_KEY { get => Get<decimal>("SCAN_DOC_TYPE_KEY"); set => this["SCAN_DOC_TYPE_KEY"] = value; } public bool IsSCAN_DOC_TYPE_KEYNull() => IsNull("SCAN_DOC_TYPE_KEY"); public void SetSCAN_DOC_TYPE_KEYNull() => this["SCAN_DOC_TYPE_KEY"] = DBNull.Value;
    public string SCAN_DOC_TYPE_NAME { get => Get<string>("SCAN_DOC_TYPE_NAME"); set => this["SCAN_DOC_TYPE_NAME"] = value; } public bool IsSCAN_DOC_TYPE_NAMENull() => IsNull("SCAN_DOC_TYPE_NAME"); public void SetSCAN_DOC_TYPE_NAMENull() => this["SCAN_DOC_TYPE_NAME"] = DBNull.Value;
    public decimal DOC_WIDTH { get => Get<decimal>("DOC_WIDTH"); set => this["DOC_WIDTH"] = value; } public bool IsDOC_WIDTHNull() => IsNull("DOC_WIDTH"); public void SetDOC_WIDTHNull() => this["DOC_WIDTH"] = DBNull.Value;
    public decimal DOC_HEIGHT { get => Get<decimal>("DOC_HEIGHT"); set => this["DOC_HEIGHT"] = value; } public bool IsDOC_HEIGHTNull() => IsNull("DOC_HEIGHT"); public void SetDOC_HEIGHTNull() => this["DOC_HEIGHT"] = DBNull.Value;
    public decimal CROP_ORIGIN_X { get => Get<decimal>("CROP_ORIGIN_X"); set => this["CROP_ORIGIN_X"] = value; } public bool IsCROP_ORIGIN_XNull() => IsNull("CROP_ORIGIN_X"); public void SetCROP_ORIGIN_XNull() => this["CROP_ORIGIN_X"] = DBNull.Value;
    public decimal CROP_ORIGIN_Y { get => Get<decimal>("CROP_ORIGIN_Y"); set => this["CROP_ORIGIN_Y"] = value; } public bool IsCROP_ORIGIN_YNull() => IsNull("CROP_ORIGIN_Y"); public void SetCROP_ORIGIN_YNull() => this["CROP_ORIGIN_Y"] = DBNull.Value;
    public decimal CROP_WIDTH { get => Get<decimal>("CROP_WIDTH"); set => this["CROP_WIDTH"] = value; } public bool IsCROP_WIDTHNull() => IsNull("CROP_WIDTH"); public void SetCROP_WIDTHNull() => this["CROP_WIDTH"] = DBNull.Value;
    public decimal CROP_HEIGHT { get => Get<decimal>("CROP_HEIGHT"); set => this["CROP_HEIGHT"] = value; } public bool IsCROP_HEIGHTNull() => IsNull("CROP_HEIGHT"); public void SetCROP_HEIGHTNull() => this["CROP_HEIGHT"] = DBNull.Value;
    /// <summary>
    /// Like every other column, DOC_LEVEL can be DBNull. Check IsDOC_LEVELNull before reading it,
    /// since a decimal cannot represent a missing value.
    /// </summary>
    public decimal DOC_LEVEL { get => Get<decimal>("DOC_LEVEL"); set => this["DOC_LEVEL"] = value; } public bool IsDOC_LEVELNull() => IsNull("DOC_LEVEL"); public void SetDOC_LEVELNull() => this["DOC_LEVEL"] = DBNull.Value;
  }
}
}
