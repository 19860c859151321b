// Generated from the table spec of the data layer; the typed data set ScheduleException.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ScheduleException : DataSet {
  /// <summary>
  /// Gives Schema.Init two tables, SCHEDULE_EXCEPTION then SCHEDULE_EXCEPTION_ITEM, each reached by
  /// its own typed property.
  /// </summary>
  public ScheduleException() { Schema.Init(this, "ScheduleException", new SCHEDULE_EXCEPTIONDataTable(), new SCHEDULE_EXCEPTION_ITEMDataTable()); }
  /// <summary>
  /// Returns null if Tables holds no table named "SCHEDULE_EXCEPTION"; the name must match the
  /// first argument of the table constructor.
  /// </summary>
  public SCHEDULE_EXCEPTIONDataTable SCHEDULE_EXCEPTION => (SCHEDULE_EXCEPTIONDataTable)Tables["SCHEDULE_EXCEPTION"];
  public partial class SCHEDULE_EXCEPTIONDataTable : TypedTable<SCHEDULE_EXCEPTIONRow> {
    /// <summary>
    /// Six columns, all decimal except EXCEPTION_DATE, which is t-coded and read as DateTime.
    /// Unlike SCAN_DOC_LEVEL, the last argument names no key column, so the table has no FindBy
    /// method and rows are located by scanning or filtering.
    /// </summary>
    public SCHEDULE_EXCEPTIONDataTable() : base("SCHEDULE_EXCEPTION", b => new SCHEDULE_EXCEPTIONRow(b), "SCHEDULE_EXCEPTION_KEY:d SCHEDULE_SCHEME_KEY:d EXCEPTION_DATE:t SPS_CODE_KEY:d MODALITY:d SCHEDULE_GROUP_KEY:d", "") { }
    public DataColumn SCHEDULE_EXCEPTION_KEYColumn => Columns["SCHEDULE_EXCEPTION_KEY"];
    public DataColumn SCHEDULE_SCHEME_KEYColumn => Columns["SCHEDULE_SCHEME_KEY"];
    public DataColumn EXCEPTION_DATEColumn => Columns["EXCEPTION_DATE"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    /// <summary>
    /// MODALITY is d-coded like the other key columns, so its row property reads and writes a
    /// decimal.
    /// </summary>
    public DataColumn MODALITYColumn => Columns["MODALITY"];
    public DataColumn SCHEDULE_GROUP_KEYColumn => Columns["SCHEDULE_GROUP_KEY"];
    public SCHEDULE_EXCEPTIONRow NewSCHEDULE_EXCEPTIONRow() => NewTypedRow(); public void AddSCHEDULE_EXCEPTIONRow(SCHEDULE_EXCEPTIONRow row) => Rows.Add(row); public void RemoveSCHEDULE_EXCEPTIONRow(SCHEDULE_EXCEPTIONRow row) => Rows.Remove(row);
  }
  public partial class SCHEDULE_EXCEPTIONRow : TypedRow {
    internal SCHEDULE_EXCEPTIONRow(DataRowBuilder b) : base(b) { }
    public decimal SCHEDULE_EXCEPTION_KEY { get => Get<decimal>("SCHEDULE_EXCEPTION_KEY"); set => this["SCHEDULE_EXCEPTION_KEY"] = value; } public bool IsSCHEDULE_EXCEPTION_KEYNull() => IsNull("SCHEDULE_EXCEPTION_KEY"); public void SetSCHEDULE_EXCEPTION_KEYNull() => this["SCHEDULE_EXCEPTION_KEY"] = DBNull.Value;
    public decimal SCHEDULE_SCHEME_KEY { get => Get<decimal>("SCHEDULE_SCHEME_KEY"); set => this["SCHEDULE_SCHEME_KEY"] = value; } public bool IsSCHEDULE_SCHEME_KEYNull() => IsNull("SCHEDULE_SCHEME_KEY"); public void SetSCHEDULE_SCHEME_KEYNull() => this["SCHEDULE_SCHEME_KEY"] = DBNull.Value;
    /// <summary>
    /// EXCEPTION_DATE is a DateTime; nothing in these classes strips or checks its time-of-day
    /// part.
    /// </summary>
    public DateTime EXCEPTION_DATE { get => Get<DateTime>("EXCEPTION_DATE"); set => this["EXCEPTION_DATE"] = value; } public bool IsEXCEPTION_DATENull() => IsNull("EXCEPTION_DATE"); public void SetEXCEPTION_DATENull() => this["EXCEPTION_DATE"] = DBNull.Value;
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public decimal MODALITY { get => Get<decimal>("MODALITY"); set => this["MODALITY"] = value; } public bool IsMODALITYNull() => IsNull("MODALITY"); public void SetMODALITYNull() => this["MODALITY"] = DBNull.Value;
    public decimal SCHEDULE_GROUP_KEY { get => Get<decimal>("SCHEDULE_GROUP_KEY"); set => this["SCHEDULE_GROUP_KEY"] = value; } public bool IsSCHEDULE_GROUP_KEYNull() => IsNull("SCHEDULE_GROUP_KEY"); public void SetSCHEDULE_GROUP_KEYNull() => this["SCHEDULE_GROUP_KEY"] = DBNull.Value;
  }
  /// <summary>
  /// The item table is a separate DataTable from SCHEDULE_EXCEPTION. The typed rows here give no
  /// navigation from an exception to its items.
  /// </summary>
  public SCHEDULE_EXCEPTION_ITEMDataTable SCHEDULE_EXCEPTION_ITEM => (SCHEDULE_EXCEPTION_ITEMDataTable)Tables["SCHEDULE_EXCEPTION_ITEM"];
  public partial class SCHEDULE_EXCEPTION_ITEMDataTable : TypedTable<SCHEDULE_EXCEPTION_ITEMRow> {
    /// <summary>
    /// Five columns: the two time bounds are t-coded DateTime values, and the three keys are
    /// decimals. SCHEDULE_EXCEPTION_KEY appears in both tables of this data set, so items are
    /// matched to their exception by comparing that value. The empty last argument means no FindBy
    /// method.
    /// </summary>
    public SCHEDULE_EXCEPTION_ITEMDataTable() : base("SCHEDULE_EXCEPTION_ITEM", b => new SCHEDULE_EXCEPTION_ITEMRow(b), "FROM_TIME:t TO_TIME:t AVAILABILITY_INDICATOR_KEY:d SCHEDULE_EXCEPTION_KEY:d SCHEDULE_EXCEPTION_ITEM_KEY:d", "") { }
    public DataColumn FROM_TIMEColumn => Columns["FROM_TIME"];
    public DataColumn TO_TIMEColumn => Columns["TO_TIME"];
    public DataColumn AVAILABILITY_INDICATOR_KEYColumn => Columns["AVAILABILITY_INDICATOR_KEY"];
    /// <summary>
    /// Shares its name and decimal type with the key column of SCHEDULE_EXCEPTION; the join between
    /// the two tables goes through this column.
    /// </summary>
    public DataColumn SCHEDULE_EXCEPTION_KEYColumn => Columns["SCHEDULE_EXCEPTION_KEY"];
    public DataColumn SCHEDULE_EXCEPTION_ITEM_KEYColumn => Columns["SCHEDULE_EXCEPTION_ITEM_KEY"];
    /// <summary>
    /// Rows.Add throws for a row already in the table, and Rows.Remove detaches the row with the
    /// removal accepted at once, so no pending deletion stays behind.
    /// </summary>
    public SCHEDULE_EXCEPTION_ITEMRow NewSCHEDULE_EXCEPTION_ITEMRow() => NewTypedRow(); public void AddSCHEDULE_EXCEPTION_ITEMRow(SCHEDULE_EXCEPTION_ITEMRow row) => Rows.Add(row); public void RemoveSCHEDULE_EXCEPTION_ITEMRow(SCHEDULE_EXCEPTION_ITEMRow row) => Rows.Remove(row);
  }
  public partial class SCHEDULE_EXCEPTION_ITEMRow : TypedRow {
    internal SCHEDULE_EXCEPTION_ITEMRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// FROM_TIME and TO_TIME are independent DateTime columns. Nothing here orders them or requires
    /// FROM_TIME to come before TO_TIME.
    /// </summary>
    public DateTime FROM_TIME { get => Get<DateTime>("FROM_TIME"); set => this["FROM_TIME"] = value; } public bool IsFROM_TIMENull() => IsNull("FROM_TIME"); public void SetFROM_TIMENull() => this["FROM_TIME"] = DBNull.Value;
    public DateTime TO_TIME { get => Get<DateTime>("TO_TIME"); set => this["TO_TIME"] = value; } public bool IsTO_TIMENull() => IsNull("TO_TIME"); public void SetTO_TIMENull() => this["TO_TIME"] = DBNull.Value;
    public decimal AVAILABILITY_INDICATOR_KEY { get => Get<decimal>("AVAILABILITY_INDICATOR_KEY"); set => this["AVAILABILITY_INDICATOR_KEY"] = value; } public bool IsAVAILABILITY_INDICATOR_KEYNull() => IsNull("AVAILABILITY_INDICATOR_KEY"); public void SetAVAILABILITY_INDICATOR_KEYNull() => this["AVAILABILITY_INDICATOR_KEY"] = DBNull.Value;
    public decimal SCHEDULE_EXCEPTION_KEY { get => Get<decimal>("SCHEDULE_EXCEPTION_KEY"); set => this["SCHEDULE_EXCEPTION_KEY"] = value; } public bool IsSCHEDULE_EXCEPTION_KEYNull() => IsNull("SCHEDULE_EXCEPTION_KEY"); public void SetSCHEDULE_EXCEPTION_KEYNull() => this["SCHEDULE_EXCEPTION_KEY"] = DBNull.Value;
    /// <summary>
    /// The item's own key is the last column in the spec. Like every other column, it can be
    /// DBNull, which IsSCHEDULE_EXCEPTION_ITEM_KEYNull reports.
    /// </summary>
    public decimal SCHEDULE_EXCEPTION_ITEM_KEY { get => Get<decimal>("SCHEDULE_EXCEPTION_ITEM_KEY"); set => this["SCHEDULE_EXCEPTION_ITEM_KEY"] = value; } public bool IsSCHEDULE_EXCEPTION_ITEM_KEYNull() => IsNull("SCHEDULE_EXCEPTION_ITEM_KEY"); public void SetSCHEDULE_EXCEPTION_ITEM_KEYNull() => this["SCHEDULE_EXCEPTION_ITEM_KEY"] = DBNull.Value;
  }
}
}
