// Generated from the table spec of the data layer; the typed data set AvailabilityIndicator.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class AvailabilityIndicator : DataSet {
  /// <summary>
  /// Schema.Init registers one table, AVAILABILITY_INDICATOR, under the same name that the property
  /// below looks up.
  /// </summary>
  public AvailabilityIndicator() { Schema.Init(this, "AvailabilityIndicator", new AVAILABILITY_INDICATORDataTable()); }
  /// <summary>
  /// If no table with that name was registered, this returns null instead of throwing. The
  /// DataTableCollection name indexer gives null for an unknown name, and casting null succeeds.
  /// </summary>
  public AVAILABILITY_INDICATORDataTable AVAILABILITY_INDICATOR => (AVAILABILITY_INDICATORDataTable)Tables["AVAILABILITY_INDICATOR"];
  public partial class AVAILABILITY_INDICATORDataTable : TypedTable<AVAILABILITY_INDICATORRow> {
    /// <summary>
    /// There are eight columns. ALLOW_DAYS_IN_ADVANCE and ALLOW_N_NEXT_DAYS are tagged d, so they
    /// come back as decimal rather than int. The key named in the last argument is
    /// AVAILABILITY_INDICATOR_KEY, the third entry in the spec.
    /// </summary>
    public AVAILABILITY_INDICATORDataTable() : base("AVAILABILITY_INDICATOR", b => new AVAILABILITY_INDICATORRow(b), "DESCRIPTION:s COLOR:s AVAILABILITY_INDICATOR_KEY:d CODE:s ALTERNATE_COLOR:s ALLOW_DAYS_IN_ADVANCE:d ALLOW_N_NEXT_DAYS:d DEFAULT_SEARCH:s", "AVAILABILITY_INDICATOR_KEY") { }
    /// <summary>
    /// Each column accessor looks up its column by name on every call. A spelling that differs from
    /// the spec string gives null at run time, not a compile error.
    /// </summary>
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn COLORColumn => Columns["COLOR"];
    public DataColumn AVAILABILITY_INDICATOR_KEYColumn => Columns["AVAILABILITY_INDICATOR_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn ALTERNATE_COLORColumn => Columns["ALTERNATE_COLOR"];
    public DataColumn ALLOW_DAYS_IN_ADVANCEColumn => Columns["ALLOW_DAYS_IN_ADVANCE"];
    public DataColumn ALLOW_N_NEXT_DAYSColumn => Columns["ALLOW_N_NEXT_DAYS"];
    public DataColumn DEFAULT_SEARCHColumn => Columns["DEFAULT_SEARCH"];
    /// <summary>
    /// New...Row only builds a detached row, and the row joins the table only when Add...Row is
    /// called. Rows.Add throws if the row already belongs to a table or breaks one of the table's
    /// constraints.
    /// </summary>
    public AVAILABILITY_INDICATORRow NewAVAILABILITY_INDICATORRow() => NewTypedRow(); public void AddAVAILABILITY_INDICATORRow(AVAILABILITY_INDICATORRow row) => Rows.Add(row); public void RemoveAVAILABILITY_INDICATORRow(AVAILABILITY_INDICATORRow row) => Rows.Remove(row);
    /// <summary>
    /// The argument is decimal because the key column is tagged d. The lookup goes through the base
    /// Find with that single value.
    /// </summary>
    public AVAILABILITY_INDICATORRow FindByAVAILABILITY_INDICATOR_KEY(decimal AVAILABILITY_INDICATOR_KEY) => Find(AVAILABILITY_INDICATOR_KEY);
  }
  public partial class AVAILABILITY_INDICATORRow : TypedRow {
    /// <summary>
    /// The constructor is internal, so rows are created only by the factory lambda the table hands
    /// to its base. DataRowBuilder cannot be constructed outside System.Data.
    /// </summary>
    internal AVAILABILITY_INDICATORRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Every property follows one pattern. The getter reads through Get&lt;T&gt; by column name and
    /// the setter writes through the row indexer. SetXNull stores DBNull.Value, which IsXNull then
    /// reports.
    /// </summary>
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    public string COLOR { get => Get<string>("COLOR"); set => this["COLOR"] = value; } public bool IsCOLORNull() => IsNull("COLOR"); public void SetCOLORNull() => this["COLOR"] = DBNull.Value;
    public decimal AVAILABILITY_INDICATOR_KEY { get => Get<decimal>("AVAILABILITY_INDICATOR_KEY"); set => this["AVAILABILITY_INDICATOR_KEY"] = value; } public bool IsAVAILABILITY_INDICATOR_KEYNull() => IsNull("AVAILABILITY_INDICATOR_KEY"); public void SetAVAILABILITY_INDICATOR_KEYNull() => this["AVAILABILITY_INDICATOR_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string ALTERNATE_COLOR { get => Get<string>("ALTERNATE_COLOR"); set => this["ALTERNATE_COLOR"] = value; } public bool IsALTERNATE_COLORNull() => IsNull("ALTERNATE_COLOR"); public void SetALTERNATE_COLORNull() => this["ALTERNATE_COLOR"] = DBNull.Value;
    /// <summary>
    /// Both ALLOW_ columns are decimal, so date arithmetic needs a conversion first. For example,
    /// pass (double)row.ALLOW_DAYS_IN_ADVANCE to DateTime.AddDays.
    /// </summary>
    public decimal ALLOW_DAYS_IN_ADVANCE { get => Get<decimal>("ALLOW_DAYS_IN_ADVANCE"); set => this["ALLOW_DAYS_IN_ADVANCE"] = value; } public bool IsALLOW_DAYS_IN_ADVANCENull() => IsNull("ALLOW_DAYS_IN_ADVANCE"); public void SetALLOW_DAYS_IN_ADVANCENull() => this["ALLOW_DAYS_IN_ADVANCE"] = DBNull.Value;
    public decimal ALLOW_N_NEXT_DAYS { get => Get<decimal>("ALLOW_N_NEXT_DAYS"); set => this["ALLOW_N_NEXT_DAYS"] = value; } public bool IsALLOW_N_NEXT_DAYSNull() => IsNull("ALLOW_N_NEXT_DAYS"); public void SetALLOW_N_NEXT_DAYSNull() => this["ALLOW_N_NEXT_DAYS"] = DBNull.Value;
    public string DEFAULT_SEARCH { get => Get<string>("DEFAULT_SEARCH"); set => this["DEFAULT_SEARCH"] = value; } public bool IsDEFAULT_SEARCHNull() => IsNull("DEFAULT_SEARCH"); public void SetDEFAULT_SEARCHNull() => this["DEFAULT_SEARCH"] = DBNull.Value;
  }
}
}
