// Generated from the table spec of the data layer; the typed data set InterpretationOption.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class InterpretationOption : DataSet {
  /// <summary>
  /// The set holds two tables: the options themselves and a cross table pairing an option key with
  /// an SPS code key. Schema.Init receives both in one call, together with the set name.
  /// </summary>
  public InterpretationOption() { Schema.Init(this, "InterpretationOption", new INTERPRETATION_OPTIONDataTable(), new INTERP_OPTION_X_SPS_CODEDataTable()); }
  /// <summary>
  /// The table is fetched by name and cast: the result is null if the name is absent, and the cast
  /// throws InvalidCastException if the table there is another type.
  /// </summary>
  public INTERPRETATION_OPTIONDataTable INTERPRETATION_OPTION => (INTERPRETATION_OPTIONDataTable)Tables["INTERPRETATION_OPTION"];
  public partial class INTERPRETATION_OPTIONDataTable : TypedTable<INTERPRETATION_OPTIONRow> {
    /// <summary>
    /// OVERALL_INTERPRETATION and AVAILABLE_TO_THIRD_READER are in the spec but have no accessor or
    /// property in this class, so they are read by name; only ACTIVE and the key are typed.
    /// </summary>
    public INTERPRETATION_OPTIONDataTable() : base("INTERPRETATION_OPTION", b => new INTERPRETATION_OPTIONRow(b), "ACTIVE:s INTERPRETATION_OPTION_KEY:d OVERALL_INTERPRETATION:s AVAILABLE_TO_THIRD_READER:s", "") { }
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn INTERPRETATION_OPTION_KEYColumn => Columns["INTERPRETATION_OPTION_KEY"];
    /// <summary>
    /// Rows are created through NewINTERPRETATION_OPTIONRow; Remove uses DataRowCollection.Remove,
    /// which removes the row rather than marking it Deleted.
    /// </summary>
    public INTERPRETATION_OPTIONRow NewINTERPRETATION_OPTIONRow() => NewTypedRow(); public void AddINTERPRETATION_OPTIONRow(INTERPRETATION_OPTIONRow row) => Rows.Add(row); public void RemoveINTERPRETATION_OPTIONRow(INTERPRETATION_OPTIONRow row) => Rows.Remove(row);
  }
  public partial class INTERPRETATION_OPTIONRow : TypedRow {
    internal INTERPRETATION_OPTIONRow(DataRowBuilder b) : base(b) { }
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    /// <summary>
    /// The same column name recurs in INTERP_OPTION_X_SPS_CODE, the cross table below.
    /// </summary>
    public decimal INTERPRETATION_OPTION_KEY { get => Get<decimal>("INTERPRETATION_OPTION_KEY"); set => this["INTERPRETATION_OPTION_KEY"] = value; } public bool IsINTERPRETATION_OPTION_KEYNull() => IsNull("INTERPRETATION_OPTION_KEY"); public void SetINTERPRETATION_OPTION_KEYNull() => this["INTERPRETATION_OPTION_KEY"] = DBNull.Value;
  }
  /// <summary>
  /// The cross table property follows the same lookup-by-name and cast rules as the option table.
  /// </summary>
  public INTERP_OPTION_X_SPS_CODEDataTable INTERP_OPTION_X_SPS_CODE => (INTERP_OPTION_X_SPS_CODEDataTable)Tables["INTERP_OPTION_X_SPS_CODE"];
  public partial class INTERP_OPTION_X_SPS_CODEDataTable : TypedTable<INTERP_OPTION_X_SPS_CODERow> {
    /// <summary>
    /// The spec has four columns: the SPS code key, a text flag, the option key and the cross row's
    /// own key. The last argument names no key column, and no FindBy is offered.
    /// </summary>
    public INTERP_OPTION_X_SPS_CODEDataTable() : base("INTERP_OPTION_X_SPS_CODE", b => new INTERP_OPTION_X_SPS_CODERow(b), "SPS_CODE_KEY:d ACTIVE:s INTERPRETATION_OPTION_KEY:d INTERP_OPTION_X_SPS_CODE_KEY:d", "") { }
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn INTERPRETATION_OPTION_KEYColumn => Columns["INTERPRETATION_OPTION_KEY"];
    public DataColumn INTERP_OPTION_X_SPS_CODE_KEYColumn => Columns["INTERP_OPTION_X_SPS_CODE_KEY"];
    /// <summary>
    /// Add throws ArgumentException when the row is already in a table.
    /// </summary>
    public INTERP_OPTION_X_SPS_CODERow NewINTERP_OPTION_X_SPS_CODERow() => NewTypedRow(); public void AddINTERP_OPTION_X_SPS_CODERow(INTERP_OPTION_X_SPS_CODERow row) => Rows.Add(row); public void RemoveINTERP_OPTION_X_SPS_CODERow(INTERP_OPTION_X_SPS_CODERow row) => Rows.Remove(row);
  }
  public partial class INTERP_OPTION_X_SPS_CODERow : TypedRow {
    internal INTERP_OPTION_X_SPS_CODERow(DataRowBuilder b) : base(b) { }
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    /// <summary>
    /// This ACTIVE belongs to the link row and is separate from the ACTIVE on
    /// INTERPRETATION_OPTION.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    public decimal INTERPRETATION_OPTION_KEY { get => Get<decimal>("INTERPRETATION_OPTION_KEY"); set => this["INTERPRETATION_OPTION_KEY"] = value; } public bool IsINTERPRETATION_OPTION_KEYNull() => IsNull("INTERPRETATION_OPTION_KEY"); public void SetINTERPRETATION_OPTION_KEYNull() => this["INTERPRETATION_OPTION_KEY"] = DBNull.Value;
    /// <summary>
    /// This is the cross row's own key, distinct from the two keys it pairs; like them it is
    /// decimal and can be cleared with SetINTERP_OPTION_X_SPS_CODE_KEYNull.
    /// </summary>
    public decimal INTERP_OPTION_X_SPS_CODE_KEY { get => Get<decimal>("INTERP_OPTION_X_SPS_CODE_KEY"); set => this["INTERP_OPTION_X_SPS_CODE_KEY"] = value; } public bool IsINTERP_OPTION_X_SPS_CODE_KEYNull() => IsNull("INTERP_OPTION_X_SPS_CODE_KEY"); public void SetINTERP_OPTION_X_SPS_CODE_KEYNull() => this["INTERP_OPTION_X_SPS_CODE_KEY"] = DBNull.Value;
  }
}
}
