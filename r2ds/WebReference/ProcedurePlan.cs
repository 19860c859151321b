// Generated from the table spec of the data layer; the typed data set ProcedurePlan.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ProcedurePlan : DataSet {
  /// <summary>
  /// Registers two keyless tables together. Both carry SPS_CODE_KEY, so a row of one can be paired
  /// with rows of the other by comparing that decimal.
  /// </summary>
  public ProcedurePlan() { Schema.Init(this, "ProcedurePlan", new RP_PLANDataTable(), new SPS_PLANDataTable()); }
  public RP_PLANDataTable RP_PLAN => (RP_PLANDataTable)Tables["RP_PLAN"];
  public partial class RP_PLANDataTable : TypedTable<RP_PLANRow> {
    /// <summary>
    /// Three columns and an empty key argument, so there is no FindBy method. Matching rows means
    /// scanning Rows and comparing SPS_CODE_KEY and RP_CODE_KEY.
    /// </summary>
    public RP_PLANDataTable() : base("RP_PLAN", b => new RP_PLANRow(b), "SPS_CODE_KEY:d RP_CODE_KEY:d ACTIVE:s", "") { }
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn RP_CODE_KEYColumn => Columns["RP_CODE_KEY"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    /// <summary>
    /// RemoveRP_PLANRow uses Rows.Remove, so the row leaves at once and a later adapter update does
    /// not see it as deleted.
    /// </summary>
    public RP_PLANRow NewRP_PLANRow() => NewTypedRow(); public void AddRP_PLANRow(RP_PLANRow row) => Rows.Add(row); public void RemoveRP_PLANRow(RP_PLANRow row) => Rows.Remove(row);
  }
  public partial class RP_PLANRow : TypedRow {
    internal RP_PLANRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Compared with the SPS_CODE_KEY of SPS_PLAN rows to pair the two tables. Check
    /// IsSPS_CODE_KEYNull first, since DBNull cannot be read as a decimal.
    /// </summary>
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    /// <summary>
    /// RP_CODE_KEY has the same name and decimal type as the column of ProtocolDetail's PROTOCOL
    /// table.
    /// </summary>
    public decimal RP_CODE_KEY { get => Get<decimal>("RP_CODE_KEY"); set => this["RP_CODE_KEY"] = value; } public bool IsRP_CODE_KEYNull() => IsNull("RP_CODE_KEY"); public void SetRP_CODE_KEYNull() => this["RP_CODE_KEY"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is a string. RP_PLAN and SPS_PLAN each hold their own separate ACTIVE column.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
  /// <summary>
  /// Fetched by table name and cast. The name must match the one in SPS_PLANDataTable's
  /// constructor.
  /// </summary>
  public SPS_PLANDataTable SPS_PLAN => (SPS_PLANDataTable)Tables["SPS_PLAN"];
  public partial class SPS_PLANDataTable : TypedTable<SPS_PLANRow> {
    /// <summary>
    /// Six columns, including SPS_PLAN_KEY, but the key argument is empty, so not even SPS_PLAN_KEY
    /// has a FindBy method. PROCEDURE_CODE_KEY and LATERALITY_KEY are decimals.
    /// </summary>
    public SPS_PLANDataTable() : base("SPS_PLAN", b => new SPS_PLANRow(b), "SPS_CODE_KEY:d ACTIVE:s SPS_PLAN_KEY:d PROCEDURE_CODE_KEY:d LATERALITY_KEY:d USE_AS_DEFAULT:s", "") { }
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn SPS_PLAN_KEYColumn => Columns["SPS_PLAN_KEY"];
    public DataColumn PROCEDURE_CODE_KEYColumn => Columns["PROCEDURE_CODE_KEY"];
    public DataColumn LATERALITY_KEYColumn => Columns["LATERALITY_KEY"];
    public DataColumn USE_AS_DEFAULTColumn => Columns["USE_AS_DEFAULT"];
    /// <summary>
    /// NewSPS_PLANRow returns the typed row from the factory lambda. Add and Remove go straight to
    /// Rows.Add and Rows.Remove.
    /// </summary>
    public SPS_PLANRow NewSPS_PLANRow() => NewTypedRow(); public void AddSPS_PLANRow(SPS_PLANRow row) => Rows.Add(row); public void RemoveSPS_PLANRow(SPS_PLANRow row) => Rows.Remove(row);
  }
  public partial class SPS_PLANRow : TypedRow {
    internal SPS_PLANRow(DataRowBuilder b) : base(b) { }
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    /// <summary>
    /// SPS_PLAN_KEY is read like any other decimal column. Without a FindBy method, a plan is
    /// located by scanning Rows for this value.
    /// </summary>
    public decimal SPS_PLAN_KEY { get => Get<decimal>("SPS_PLAN_KEY"); set => this["SPS_PLAN_KEY"] = value; } public bool IsSPS_PLAN_KEYNull() => IsNull("SPS_PLAN_KEY"); public void SetSPS_PLAN_KEYNull() => this["SPS_PLAN_KEY"] = DBNull.Value;
    /// <summary>
    /// After IsPROCEDURE_CODE_KEYNull is false, this value can go to ProcedureCodes'
    /// PROCEDURE_CODE.FindByPROCEDURE_CODE_KEY. For example, 12 looks up the code row keyed 12.
    /// </summary>
    public decimal PROCEDURE_CODE_KEY { get => Get<decimal>("PROCEDURE_CODE_KEY"); set => this["PROCEDURE_CODE_KEY"] = value; } public bool IsPROCEDURE_CODE_KEYNull() => IsNull("PROCEDURE_CODE_KEY"); public void SetPROCEDURE_CODE_KEYNull() => this["PROCEDURE_CODE_KEY"] = DBNull.Value;
    /// <summary>
    /// LATERALITY_KEY is decimal, and no table in this data set is keyed on it.
    /// </summary>
    public decimal LATERALITY_KEY { get => Get<decimal>("LATERALITY_KEY"); set => this["LATERALITY_KEY"] = value; } public bool IsLATERALITY_KEYNull() => IsNull("LATERALITY_KEY"); public void SetLATERALITY_KEYNull() => this["LATERALITY_KEY"] = DBNull.Value;
    /// <summary>
    /// USE_AS_DEFAULT is a string rather than a bool. Test IsUSE_AS_DEFAULTNull before comparing
    /// its text.
    /// </summary>
    public string USE_AS_DEFAULT { get => Get<string>("USE_AS_DEFAULT"); set => this["USE_AS_DEFAULT"] = value; } public bool IsUSE_AS_DEFAULTNull() => IsNull("USE_AS_DEFAULT"); public void SetUSE_AS_DEFAULTNull() => this["USE_AS_DEFAULT"] = DBNull.Value;
  }
}
}
