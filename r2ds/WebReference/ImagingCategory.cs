// Generated from the table spec of the data layer; the typed data set ImagingCategory.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ImagingCategory : DataSet {
  /// <summary>
  /// Three tables share this set and are handed to Schema.Init in one call: categories,
  /// subcategories and subcategory-to-procedure links. Each is reached later through its own
  /// property by name.
  /// </summary>
  public ImagingCategory() { Schema.Init(this, "ImagingCategory", new IMAGING_CATEGORYDataTable(), new IMAGING_SUB_CATEGORYDataTable(), new IMAGING_SUB_CAT_PROCEDUREDataTable()); }
  /// <summary>
  /// The cast yields null when no table has this name and throws if the table found is some other
  /// type.
  /// </summary>
  public IMAGING_CATEGORYDataTable IMAGING_CATEGORY => (IMAGING_CATEGORYDataTable)Tables["IMAGING_CATEGORY"];
  public partial class IMAGING_CATEGORYDataTable : TypedTable<IMAGING_CATEGORYRow> {
    /// <summary>
    /// Four columns are in the spec, and each has a column accessor and a row property; the last
    /// argument is empty, and this table has no FindBy lookup.
    /// </summary>
    public IMAGING_CATEGORYDataTable() : base("IMAGING_CATEGORY", b => new IMAGING_CATEGORYRow(b), "IMAGING_CATEGORY_KEY:d CODE:s DESCRIPTION:s ACTIVE:s", "") { }
    public DataColumn IMAGING_CATEGORY_KEYColumn => Columns["IMAGING_CATEGORY_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    /// <summary>
    /// Rows must come from NewIMAGING_CATEGORYRow, since the row constructor is internal and needs
    /// a DataRowBuilder; Remove deletes the row outright instead of marking it Deleted.
    /// </summary>
    public IMAGING_CATEGORYRow NewIMAGING_CATEGORYRow() => NewTypedRow(); public void AddIMAGING_CATEGORYRow(IMAGING_CATEGORYRow row) => Rows.Add(row); public void RemoveIMAGING_CATEGORYRow(IMAGING_CATEGORYRow row) => Rows.Remove(row);
  }
  public partial class IMAGING_CATEGORYRow : TypedRow {
    internal IMAGING_CATEGORYRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// The same column name appears in IMAGING_SUB_CATEGORY, where it is the only column that names
    /// this table's key.
    /// </summary>
    public decimal IMAGING_CATEGORY_KEY { get => Get<decimal>("IMAGING_CATEGORY_KEY"); set => this["IMAGING_CATEGORY_KEY"] = value; } public bool IsIMAGING_CATEGORY_KEYNull() => IsNull("IMAGING_CATEGORY_KEY"); public void SetIMAGING_CATEGORY_KEYNull() => this["IMAGING_CATEGORY_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is text, not bool, and may hold DBNull; check IsACTIVENull before comparing its
    /// value.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
  public IMAGING_SUB_CATEGORYDataTable IMAGING_SUB_CATEGORY => (IMAGING_SUB_CATEGORYDataTable)Tables["IMAGING_SUB_CATEGORY"];
  public partial class IMAGING_SUB_CATEGORYDataTable : TypedTable<IMAGING_SUB_CATEGORYRow> {
    /// <summary>
    /// The subcategory spec has no CODE or DESCRIPTION, only a text flag and two decimal keys: its
    /// own key and the parent category key.
    /// </summary>
    public IMAGING_SUB_CATEGORYDataTable() : base("IMAGING_SUB_CATEGORY", b => new IMAGING_SUB_CATEGORYRow(b), "ACTIVE:s IMAGING_SUB_CATEGORY_KEY:d IMAGING_CATEGORY_KEY:d", "") { }
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn IMAGING_SUB_CATEGORY_KEYColumn => Columns["IMAGING_SUB_CATEGORY_KEY"];
    public DataColumn IMAGING_CATEGORY_KEYColumn => Columns["IMAGING_CATEGORY_KEY"];
    public IMAGING_SUB_CATEGORYRow NewIMAGING_SUB_CATEGORYRow() => NewTypedRow(); public void AddIMAGING_SUB_CATEGORYRow(IMAGING_SUB_CATEGORYRow row) => Rows.Add(row); public void RemoveIMAGING_SUB_CATEGORYRow(IMAGING_SUB_CATEGORYRow row) => Rows.Remove(row);
  }
  public partial class IMAGING_SUB_CATEGORYRow : TypedRow {
    internal IMAGING_SUB_CATEGORYRow(DataRowBuilder b) : base(b) { }
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    /// <summary>
    /// IMAGING_SUB_CAT_PROCEDURE does not reuse this column name: it stores the subcategory under
    /// SUB_CATEGORY_KEY, so a join between the two tables must map the names explicitly.
    /// </summary>
    public decimal IMAGING_SUB_CATEGORY_KEY { get => Get<decimal>("IMAGING_SUB_CATEGORY_KEY"); set => this["IMAGING_SUB_CATEGORY_KEY"] = value; } public bool IsIMAGING_SUB_CATEGORY_KEYNull() => IsNull("IMAGING_SUB_CATEGORY_KEY"); public void SetIMAGING_SUB_CATEGORY_KEYNull() => this["IMAGING_SUB_CATEGORY_KEY"] = DBNull.Value;
    public decimal IMAGING_CATEGORY_KEY { get => Get<decimal>("IMAGING_CATEGORY_KEY"); set => this["IMAGING_CATEGORY_KEY"] = value; } public bool IsIMAGING_CATEGORY_KEYNull() => IsNull("IMAGING_CATEGORY_KEY"); public void SetIMAGING_CATEGORY_KEYNull() => this["IMAGING_CATEGORY_KEY"] = DBNull.Value;
  }
  /// <summary>
  /// This property returns the link rows between subcategories and procedure codes, with the same
  /// null and cast behaviour as the other two table properties.
  /// </summary>
  public IMAGING_SUB_CAT_PROCEDUREDataTable IMAGING_SUB_CAT_PROCEDURE => (IMAGING_SUB_CAT_PROCEDUREDataTable)Tables["IMAGING_SUB_CAT_PROCEDURE"];
  public partial class IMAGING_SUB_CAT_PROCEDUREDataTable : TypedTable<IMAGING_SUB_CAT_PROCEDURERow> {
    /// <summary>
    /// Each row pairs an SPS_CODE_KEY with a SUB_CATEGORY_KEY and carries its own ACTIVE flag; the
    /// spec names no key column of its own.
    /// </summary>
    public IMAGING_SUB_CAT_PROCEDUREDataTable() : base("IMAGING_SUB_CAT_PROCEDURE", b => new IMAGING_SUB_CAT_PROCEDURERow(b), "ACTIVE:s SPS_CODE_KEY:d SUB_CATEGORY_KEY:d", "") { }
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn SUB_CATEGORY_KEYColumn => Columns["SUB_CATEGORY_KEY"];
    public IMAGING_SUB_CAT_PROCEDURERow NewIMAGING_SUB_CAT_PROCEDURERow() => NewTypedRow(); public void AddIMAGING_SUB_CAT_PROCEDURERow(IMAGING_SUB_CAT_PROCEDURERow row) => Rows.Add(row); public void RemoveIMAGING_SUB_CAT_PROCEDURERow(IMAGING_SUB_CAT_PROCEDURERow row) => Rows.Remove(row);
  }
  public partial class IMAGING_SUB_CAT_PROCEDURERow : TypedRow {
    /// <summary>
    /// The constructor is internal, so only the factory lambda passed to the base table builds
    /// these rows.
    /// </summary>
    internal IMAGING_SUB_CAT_PROCEDURERow(DataRowBuilder b) : base(b) { }
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    /// <summary>
    /// SPS_CODE_KEY is a decimal like every key in this set; the same column name also appears in
    /// INTERP_OPTION_X_SPS_CODE of the InterpretationOption set.
    /// </summary>
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public decimal SUB_CATEGORY_KEY { get => Get<decimal>("SUB_CATEGORY_KEY"); set => this["SUB_CATEGORY_KEY"] = value; } public bool IsSUB_CATEGORY_KEYNull() => IsNull("SUB_CATEGORY_KEY"); public void SetSUB_CATEGORY_KEYNull() => this["SUB_CATEGORY_KEY"] = DBNull.Value;
  }
}
}
