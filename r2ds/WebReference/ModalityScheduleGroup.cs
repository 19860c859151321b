// Generated from the table spec of the data layer; the typed data set ModalityScheduleGroup.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ModalityScheduleGroup : DataSet {
  /// <summary>
  /// Three table instances are registered here. Each accessor below finds its table by its own name
  /// and not by position, so the order of the arguments does not decide which accessor returns
  /// which table.
  /// </summary>
  public ModalityScheduleGroup() { Schema.Init(this, "ModalityScheduleGroup", new MODALITY_SCHEDULEDataTable(), new MODALITY_SCHEDULE_GROUPDataTable(), new MOD_SCHED_GRP_X_PAT_CLASSDataTable()); }
  public MODALITY_SCHEDULEDataTable MODALITY_SCHEDULE => (MODALITY_SCHEDULEDataTable)Tables["MODALITY_SCHEDULE"];
  public partial class MODALITY_SCHEDULEDataTable : TypedTable<MODALITY_SCHEDULERow> {
    /// <summary>
    /// All six columns are decimal. MODALITY_SCHEDULE_GROUP_KEY appears with the same name in both
    /// other tables of this data set, and those equal values are what tie a schedule row to its
    /// group.
    /// </summary>
    public MODALITY_SCHEDULEDataTable() : base("MODALITY_SCHEDULE", b => new MODALITY_SCHEDULERow(b), "SPS_CODE_KEY:d MODALITY_KEY:d MODALITY_SCHEDULE_KEY:d MODALITY_SCHEDULE_GROUP_KEY:d SCHEDULE_TEMPLATE_KEY:d PRIORITY:d", "") { }
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn MODALITY_KEYColumn => Columns["MODALITY_KEY"];
    public DataColumn MODALITY_SCHEDULE_KEYColumn => Columns["MODALITY_SCHEDULE_KEY"];
    public DataColumn MODALITY_SCHEDULE_GROUP_KEYColumn => Columns["MODALITY_SCHEDULE_GROUP_KEY"];
    public DataColumn SCHEDULE_TEMPLATE_KEYColumn => Columns["SCHEDULE_TEMPLATE_KEY"];
    /// <summary>
    /// PRIORITY is a decimal column, so sorting on it is numeric and 2 comes before 10. The string
    /// columns in the radiation dose table do not sort this way.
    /// </summary>
    public DataColumn PRIORITYColumn => Columns["PRIORITY"];
    /// <summary>
    /// As elsewhere, the new-row method does not add the row. The caller fills the row's columns
    /// and then passes it to AddMODALITY_SCHEDULERow.
    /// </summary>
    public MODALITY_SCHEDULERow NewMODALITY_SCHEDULERow() => NewTypedRow(); public void AddMODALITY_SCHEDULERow(MODALITY_SCHEDULERow row) => Rows.Add(row); public void RemoveMODALITY_SCHEDULERow(MODALITY_SCHEDULERow row) => Rows.Remove(row);
  }
  public partial class MODALITY_SCHEDULERow : TypedRow {
    /// <summary>
    /// Only code in this assembly can call this constructor. Normal creation goes through the
    /// factory lambda passed in the table's base constructor.
    /// </summary>
    internal MODALITY_SCHEDULERow(DataRowBuilder b) : base(b) { }
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public decimal MODALITY_KEY { get => Get<decimal>("MODALITY_KEY"); set => this["MODALITY_KEY"] = value; } public bool IsMODALITY_KEYNull() => IsNull("MODALITY_KEY"); public void SetMODALITY_KEYNull() => this["MODALITY_KEY"] = DBNull.Value;
    public decimal MODALITY_SCHEDULE_KEY { get => Get<decimal>("MODALITY_SCHEDULE_KEY"); set => this["MODALITY_SCHEDULE_KEY"] = value; } public bool IsMODALITY_SCHEDULE_KEYNull() => IsNull("MODALITY_SCHEDULE_KEY"); public void SetMODALITY_SCHEDULE_KEYNull() => this["MODALITY_SCHEDULE_KEY"] = DBNull.Value;
    /// <summary>
    /// To reach the group of a schedule row, match this value against MODALITY_SCHEDULE_GROUP_KEY
    /// in the MODALITY_SCHEDULE_GROUP table. The typed members here offer no navigation between
    /// rows and that table has no FindBy method, so the lookup means scanning its rows.
    /// </summary>
    public decimal MODALITY_SCHEDULE_GROUP_KEY { get => Get<decimal>("MODALITY_SCHEDULE_GROUP_KEY"); set => this["MODALITY_SCHEDULE_GROUP_KEY"] = value; } public bool IsMODALITY_SCHEDULE_GROUP_KEYNull() => IsNull("MODALITY_SCHEDULE_GROUP_KEY"); public void SetMODALITY_SCHEDULE_GROUP_KEYNull() => this["MODALITY_SCHEDULE_GROUP_KEY"] = DBNull.Value;
    public decimal SCHEDULE_TEMPLATE_KEY { get => Get<decimal>("SCHEDULE_TEMPLATE_KEY"); set => this["SCHEDULE_TEMPLATE_KEY"] = value; } public bool IsSCHEDULE_TEMPLATE_KEYNull() => IsNull("SCHEDULE_TEMPLATE_KEY"); public void SetSCHEDULE_TEMPLATE_KEYNull() => this["SCHEDULE_TEMPLATE_KEY"] = DBNull.Value;
    /// <summary>
    /// The decimal setter takes numeric literals through implicit conversion; for example,
    /// row.PRIORITY = 3 stores 3m. Clearing the column requires SetPRIORITYNull.
    /// </summary>
    public decimal PRIORITY { get => Get<decimal>("PRIORITY"); set => this["PRIORITY"] = value; } public bool IsPRIORITYNull() => IsNull("PRIORITY"); public void SetPRIORITYNull() => this["PRIORITY"] = DBNull.Value;
  }
  public MODALITY_SCHEDULE_GROUPDataTable MODALITY_SCHEDULE_GROUP => (MODALITY_SCHEDULE_GROUPDataTable)Tables["MODALITY_SCHEDULE_GROUP"];
  public partial class MODALITY_SCHEDULE_GROUPDataTable : TypedTable<MODALITY_SCHEDULE_GROUPRow> {
    /// <summary>
    /// The group table has two columns: MODALITY_SCHEDULE_GROUP_KEY as d and NAME as s. It is the
    /// table whose key value the schedule rows and the patient class rows refer to.
    /// </summary>
    public MODALITY_SCHEDULE_GROUPDataTable() : base("MODALITY_SCHEDULE_GROUP", b => new MODALITY_SCHEDULE_GROUPRow(b), "MODALITY_SCHEDULE_GROUP_KEY:d NAME:s", "") { }
    public DataColumn MODALITY_SCHEDULE_GROUP_KEYColumn => Columns["MODALITY_SCHEDULE_GROUP_KEY"];
    public DataColumn NAMEColumn => Columns["NAME"];
    /// <summary>
    /// NewMODALITY_SCHEDULE_GROUPRow leaves the row detached until AddMODALITY_SCHEDULE_GROUPRow is
    /// called. RemoveMODALITY_SCHEDULE_GROUPRow takes the row out of Rows, but nothing here updates
    /// the schedule rows or patient class rows that still carry its key value.
    /// </summary>
    public MODALITY_SCHEDULE_GROUPRow NewMODALITY_SCHEDULE_GROUPRow() => NewTypedRow(); public void AddMODALITY_SCHEDULE_GROUPRow(MODALITY_SCHEDULE_GROUPRow row) => Rows.Add(row); public void RemoveMODALITY_SCHEDULE_GROUPRow(MODALITY_SCHEDULE_GROUPRow row) => Rows.Remove(row);
  }
  public partial class MODALITY_SCHEDULE_GROUPRow : TypedRow {
    internal MODALITY_SCHEDULE_GROUPRow(DataRowBuilder b) : base(b) { }
    public decimal MODALITY_SCHEDULE_GROUP_KEY { get => Get<decimal>("MODALITY_SCHEDULE_GROUP_KEY"); set => this["MODALITY_SCHEDULE_GROUP_KEY"] = value; } public bool IsMODALITY_SCHEDULE_GROUP_KEYNull() => IsNull("MODALITY_SCHEDULE_GROUP_KEY"); public void SetMODALITY_SCHEDULE_GROUP_KEYNull() => this["MODALITY_SCHEDULE_GROUP_KEY"] = DBNull.Value;
    /// <summary>
    /// NAME is the only string column in the data set. IsNAMENull separates a missing name from any
    /// stored string.
    /// </summary>
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
  }
  public MOD_SCHED_GRP_X_PAT_CLASSDataTable MOD_SCHED_GRP_X_PAT_CLASS => (MOD_SCHED_GRP_X_PAT_CLASSDataTable)Tables["MOD_SCHED_GRP_X_PAT_CLASS"];
  public partial class MOD_SCHED_GRP_X_PAT_CLASSDataTable : TypedTable<MOD_SCHED_GRP_X_PAT_CLASSRow> {
    /// <summary>
    /// Each row pairs a PATIENT_CLASS_KEY with a MODALITY_SCHEDULE_GROUP_KEY and carries one
    /// SCHEDULE_DAYS_IN_ADVANCE value for that pair. All three columns are d.
    /// </summary>
    public MOD_SCHED_GRP_X_PAT_CLASSDataTable() : base("MOD_SCHED_GRP_X_PAT_CLASS", b => new MOD_SCHED_GRP_X_PAT_CLASSRow(b), "PATIENT_CLASS_KEY:d MODALITY_SCHEDULE_GROUP_KEY:d SCHEDULE_DAYS_IN_ADVANCE:d", "") { }
    public DataColumn PATIENT_CLASS_KEYColumn => Columns["PATIENT_CLASS_KEY"];
    public DataColumn MODALITY_SCHEDULE_GROUP_KEYColumn => Columns["MODALITY_SCHEDULE_GROUP_KEY"];
    public DataColumn SCHEDULE_DAYS_IN_ADVANCEColumn => Columns["SCHEDULE_DAYS_IN_ADVANCE"];
    /// <summary>
    /// This table has the same add and remove wrappers as the others. No Find method is provided,
    /// so looking up a pair means scanning the rows for both key values.
    /// </summary>
    public MOD_SCHED_GRP_X_PAT_CLASSRow NewMOD_SCHED_GRP_X_PAT_CLASSRow() => NewTypedRow(); public void AddMOD_SCHED_GRP_X_PAT_CLASSRow(MOD_SCHED_GRP_X_PAT_CLASSRow row) => Rows.Add(row); public void RemoveMOD_SCHED_GRP_X_PAT_CLASSRow(MOD_SCHED_GRP_X_PAT_CLASSRow row) => Rows.Remove(row);
  }
  public partial class MOD_SCHED_GRP_X_PAT_CLASSRow : TypedRow {
    internal MOD_SCHED_GRP_X_PAT_CLASSRow(DataRowBuilder b) : base(b) { }
    public decimal PATIENT_CLASS_KEY { get => Get<decimal>("PATIENT_CLASS_KEY"); set => this["PATIENT_CLASS_KEY"] = value; } public bool IsPATIENT_CLASS_KEYNull() => IsNull("PATIENT_CLASS_KEY"); public void SetPATIENT_CLASS_KEYNull() => this["PATIENT_CLASS_KEY"] = DBNull.Value;
    /// <summary>
    /// This property holds the same kind of value as MODALITY_SCHEDULE_GROUP_KEY in the other two
    /// tables. Matching is by decimal equality, so 4m equals 4.00m.
    /// </summary>
    public decimal MODALITY_SCHEDULE_GROUP_KEY { get => Get<decimal>("MODALITY_SCHEDULE_GROUP_KEY"); set => this["MODALITY_SCHEDULE_GROUP_KEY"] = value; } public bool IsMODALITY_SCHEDULE_GROUP_KEYNull() => IsNull("MODALITY_SCHEDULE_GROUP_KEY"); public void SetMODALITY_SCHEDULE_GROUP_KEYNull() => this["MODALITY_SCHEDULE_GROUP_KEY"] = DBNull.Value;
    /// <summary>
    /// SCHEDULE_DAYS_IN_ADVANCE is decimal, so it can hold fractions. DateTime.AddDays takes a
    /// double, which means date arithmetic needs a cast, for example
    /// date.AddDays((double)row.SCHEDULE_DAYS_IN_ADVANCE). A value of 1.5m then moves the date by
    /// 36 hours.
    /// </summary>
    public decimal SCHEDULE_DAYS_IN_ADVANCE { get => Get<decimal>("SCHEDULE_DAYS_IN_ADVANCE"); set => this["SCHEDULE_DAYS_IN_ADVANCE"] = value; } public bool IsSCHEDULE_DAYS_IN_ADVANCENull() => IsNull("SCHEDULE_DAYS_IN_ADVANCE"); public void SetSCHEDULE_DAYS_IN_ADVANCENull() => this["SCHEDULE_DAYS_IN_ADVANCE"] = DBNull.Value;
  }
}
}
