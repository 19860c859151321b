// Generated from the table spec of the data layer; the typed data set ProcedureCodes.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ProcedureCodes : DataSet {
  /// <summary>
  /// Registers the single PROCEDURE_CODE table under the name "ProcedureCodes".
  /// </summary>
  public ProcedureCodes() { Schema.Init(this, "ProcedureCodes", new PROCEDURE_CODEDataTable()); }
  public PROCEDURE_CODEDataTable PROCEDURE_CODE => (PROCEDURE_CODEDataTable)Tables["PROCEDURE_CODE"];
  public partial class PROCEDURE_CODEDataTable : TypedTable<PROCEDURE_CODERow> {
    /// <summary>
    /// Six columns in the spec string, keyed on PROCEDURE_CODE_KEY. CODE, DESCRIPTION and the two
    /// REQUIRED_ columns are text.
    /// </summary>
    public PROCEDURE_CODEDataTable() : base("PROCEDURE_CODE", b => new PROCEDURE_CODERow(b), "PROCEDURE_CODE_KEY:d CODE:s DESCRIPTION:s REQUIRED_LATERALITY:s REQUIRED_MODIFIER:s ACTIVE:s", "PROCEDURE_CODE_KEY") { }
    public DataColumn PROCEDURE_CODE_KEYColumn => Columns["PROCEDURE_CODE_KEY"];
    /// <summary>
    /// CODE is text and not the key column, so FindByPROCEDURE_CODE_KEY does not search it. Finding
    /// a row by its code takes a scan of Rows.
    /// </summary>
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    /// <summary>
    /// REQUIRED_LATERALITY and REQUIRED_MODIFIER are strings, not bools; which values they take is
    /// not fixed here.
    /// </summary>
    public DataColumn REQUIRED_LATERALITYColumn => Columns["REQUIRED_LATERALITY"];
    public DataColumn REQUIRED_MODIFIERColumn => Columns["REQUIRED_MODIFIER"];
    public PROCEDURE_CODERow NewPROCEDURE_CODERow() => NewTypedRow(); public void AddPROCEDURE_CODERow(PROCEDURE_CODERow row) => Rows.Add(row); public void RemovePROCEDURE_CODERow(PROCEDURE_CODERow row) => Rows.Remove(row);
    /// <summary>
    /// Searches the key column. A value read from ProcedurePlan's SPS_PLANRow.PROCEDURE_CODE_KEY
    /// can be passed in directly, since both are decimal; for example, 12m asks for the row keyed
    /// 12.
    /// </summary>
    public PROCEDURE_CODERow FindByPROCEDURE_CODE_KEY(decimal PROCEDURE_CODE_KEY) => Find(PROCEDURE_CODE_KEY);
  }
  public partial class PROCEDURE_CODERow : TypedRow {
    internal PROCEDURE_CODERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Read only after IsPROCEDURE_CODE_KEYNull returns false, because a decimal cannot carry
    /// DBNull.
    /// </summary>
    public decimal PROCEDURE_CODE_KEY { get => Get<decimal>("PROCEDURE_CODE_KEY"); set => this["PROCEDURE_CODE_KEY"] = value; } public bool IsPROCEDURE_CODE_KEYNull() => IsNull("PROCEDURE_CODE_KEY"); public void SetPROCEDURE_CODE_KEYNull() => this["PROCEDURE_CODE_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// Empty text and DBNull are different here: SetREQUIRED_LATERALITYNull writes DBNull.Value,
    /// while assigning an empty string stores text.
    /// </summary>
    public string REQUIRED_LATERALITY { get => Get<string>("REQUIRED_LATERALITY"); set => this["REQUIRED_LATERALITY"] = value; } public bool IsREQUIRED_LATERALITYNull() => IsNull("REQUIRED_LATERALITY"); public void SetREQUIRED_LATERALITYNull() => this["REQUIRED_LATERALITY"] = DBNull.Value;
    public string REQUIRED_MODIFIER { get => Get<string>("REQUIRED_MODIFIER"); set => this["REQUIRED_MODIFIER"] = value; } public bool IsREQUIRED_MODIFIERNull() => IsNull("REQUIRED_MODIFIER"); public void SetREQUIRED_MODIFIERNull() => this["REQUIRED_MODIFIER"] = DBNull.Value;
  }
}
}
