// Generated from the table spec of the data layer; the typed data set StudySeries.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class StudySeries : DataSet {
  /// <summary>
  /// Two tables are registered and no relation is declared. Items and series are separate tables
  /// here with no parent or child row accessors between them, even though both carry
  /// STUDY_SERIES_KEY.
  /// </summary>
  public StudySeries() { Schema.Init(this, "StudySeries", new STUDY_SERIESDataTable(), new STUDY_SERIES_ITEMDataTable()); }
  public STUDY_SERIESDataTable STUDY_SERIES => (STUDY_SERIESDataTable)Tables["STUDY_SERIES"];
  public partial class STUDY_SERIESDataTable : TypedTable<STUDY_SERIESRow> {
    /// <summary>
    /// STUDY_SERIES_KEY is last in the column order but is the named key, so FindBySTUDY_SERIES_KEY
    /// works on it. ACTIVE and REPORT_TOGETHER are stored as strings (s), not booleans. VERSION is
    /// decimal and LAST_UPDATED is DateTime (t).
    /// </summary>
    public STUDY_SERIESDataTable() : base("STUDY_SERIES", b => new STUDY_SERIESRow(b), "NAME:s DESCRIPTION:s ACTIVE:s LAST_UPDATED:t REPORT_TOGETHER:s VERSION:d STUDY_SERIES_KEY:d", "STUDY_SERIES_KEY") { }
    public DataColumn NAMEColumn => Columns["NAME"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn LAST_UPDATEDColumn => Columns["LAST_UPDATED"];
    public DataColumn REPORT_TOGETHERColumn => Columns["REPORT_TOGETHER"];
    public DataColumn VERSIONColumn => Columns["VERSION"];
    public DataColumn STUDY_SERIES_KEYColumn => Columns["STUDY_SERIES_KEY"];
    /// <summary>
    /// Rows.Add rejects a row already attached to a table. Rows.Remove discards the row rather than
    /// marking it deleted, so no pending deletion is left for a later update.
    /// </summary>
    public STUDY_SERIESRow NewSTUDY_SERIESRow() => NewTypedRow(); public void AddSTUDY_SERIESRow(STUDY_SERIESRow row) => Rows.Add(row); public void RemoveSTUDY_SERIESRow(STUDY_SERIESRow row) => Rows.Remove(row);
    /// <summary>
    /// This params overload sits beside the row-taking Add of the same name. A call with a single
    /// STUDY_SERIESRow binds to the typed overload because it is the better match, and any other
    /// argument list, including loose column values, falls through to AddValues here.
    /// </summary>
    public STUDY_SERIESRow AddSTUDY_SERIESRow(params object[] values) => AddValues(values);
    /// <summary>
    /// This is the only lookup on this table. It takes the key as decimal to match the d column and
    /// hands it to the base Find.
    /// </summary>
    public STUDY_SERIESRow FindBySTUDY_SERIES_KEY(decimal STUDY_SERIES_KEY) => Find(STUDY_SERIES_KEY);
  }
  public partial class STUDY_SERIESRow : TypedRow {
    /// <summary>
    /// The constructor is internal and fed by the DataRowBuilder from the table's factory lambda,
    /// so every row in STUDY_SERIES is a STUDY_SERIESRow and the casts in typed code hold.
    /// </summary>
    internal STUDY_SERIESRow(DataRowBuilder b) : base(b) { }
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is text, so any test on it compares strings. Check IsACTIVENull first, since a DBNull
    /// value is a separate case from any string.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    /// <summary>
    /// LAST_UPDATED maps to a non-nullable DateTime. An empty column has to be found with
    /// IsLAST_UPDATEDNull because no DateTime value stands for it.
    /// </summary>
    public DateTime LAST_UPDATED { get => Get<DateTime>("LAST_UPDATED"); set => this["LAST_UPDATED"] = value; } public bool IsLAST_UPDATEDNull() => IsNull("LAST_UPDATED"); public void SetLAST_UPDATEDNull() => this["LAST_UPDATED"] = DBNull.Value;
    public string REPORT_TOGETHER { get => Get<string>("REPORT_TOGETHER"); set => this["REPORT_TOGETHER"] = value; } public bool IsREPORT_TOGETHERNull() => IsNull("REPORT_TOGETHER"); public void SetREPORT_TOGETHERNull() => this["REPORT_TOGETHER"] = DBNull.Value;
    /// <summary>
    /// VERSION is read as decimal through Get&lt;decimal&gt;. Setting it writes the boxed decimal
    /// straight into the row indexer without any range check in this class.
    /// </summary>
    public decimal VERSION { get => Get<decimal>("VERSION"); set => this["VERSION"] = value; } public bool IsVERSIONNull() => IsNull("VERSION"); public void SetVERSIONNull() => this["VERSION"] = DBNull.Value;
    public decimal STUDY_SERIES_KEY { get => Get<decimal>("STUDY_SERIES_KEY"); set => this["STUDY_SERIES_KEY"] = value; } public bool IsSTUDY_SERIES_KEYNull() => IsNull("STUDY_SERIES_KEY"); public void SetSTUDY_SERIES_KEYNull() => this["STUDY_SERIES_KEY"] = DBNull.Value;
  }
  public STUDY_SERIES_ITEMDataTable STUDY_SERIES_ITEM => (STUDY_SERIES_ITEMDataTable)Tables["STUDY_SERIES_ITEM"];
  public partial class STUDY_SERIES_ITEMDataTable : TypedTable<STUDY_SERIES_ITEMRow> {
    /// <summary>
    /// The eight columns are all decimal except ONLY_ON_NORMAL_WORK_DAY. The key argument is empty,
    /// so this table has no FindBy. STUDY_SERIES_KEY repeats the parent key's name, but with no
    /// relation declared the link is never enforced or navigable here.
    /// </summary>
    public STUDY_SERIES_ITEMDataTable() : base("STUDY_SERIES_ITEM", b => new STUDY_SERIES_ITEMRow(b), "STUDY_SERIES_KEY:d SEQUENCE_ID:d SPS_CODE_KEY:d RP_CODE_KEY:d MINIMUM_MINUTES_BEFORE:d MAXIMUM_MINUTES_AFTER:d ONLY_ON_NORMAL_WORK_DAY:s STUDY_SERIES_ITEM_KEY:d", "") { }
    public DataColumn STUDY_SERIES_KEYColumn => Columns["STUDY_SERIES_KEY"];
    public DataColumn SEQUENCE_IDColumn => Columns["SEQUENCE_ID"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn RP_CODE_KEYColumn => Columns["RP_CODE_KEY"];
    /// <summary>
    /// This column and MAXIMUM_MINUTES_AFTER are both d columns, so their accessors return decimal,
    /// not int or TimeSpan.
    /// </summary>
    public DataColumn MINIMUM_MINUTES_BEFOREColumn => Columns["MINIMUM_MINUTES_BEFORE"];
    public DataColumn MAXIMUM_MINUTES_AFTERColumn => Columns["MAXIMUM_MINUTES_AFTER"];
    public DataColumn ONLY_ON_NORMAL_WORK_DAYColumn => Columns["ONLY_ON_NORMAL_WORK_DAY"];
    public DataColumn STUDY_SERIES_ITEM_KEYColumn => Columns["STUDY_SERIES_ITEM_KEY"];
    /// <summary>
    /// Add throws if the row is already attached to a table. Remove drops the row from Rows
    /// outright instead of flagging it as deleted.
    /// </summary>
    public STUDY_SERIES_ITEMRow NewSTUDY_SERIES_ITEMRow() => NewTypedRow(); public void AddSTUDY_SERIES_ITEMRow(STUDY_SERIES_ITEMRow row) => Rows.Add(row); public void RemoveSTUDY_SERIES_ITEMRow(STUDY_SERIES_ITEMRow row) => Rows.Remove(row);
  }
  public partial class STUDY_SERIES_ITEMRow : TypedRow {
    /// <summary>
    /// Rows cannot be built outside System.Data's row-building path, because DataRowBuilder has no
    /// public constructor.
    /// </summary>
    internal STUDY_SERIES_ITEMRow(DataRowBuilder b) : base(b) { }
    public decimal STUDY_SERIES_KEY { get => Get<decimal>("STUDY_SERIES_KEY"); set => this["STUDY_SERIES_KEY"] = value; } public bool IsSTUDY_SERIES_KEYNull() => IsNull("STUDY_SERIES_KEY"); public void SetSTUDY_SERIES_KEYNull() => this["STUDY_SERIES_KEY"] = DBNull.Value;
    /// <summary>
    /// SEQUENCE_ID is a decimal like the keys. A row with no sequence value must be detected with
    /// IsSEQUENCE_IDNull, since 0m would be a real value.
    /// </summary>
    public decimal SEQUENCE_ID { get => Get<decimal>("SEQUENCE_ID"); set => this["SEQUENCE_ID"] = value; } public bool IsSEQUENCE_IDNull() => IsNull("SEQUENCE_ID"); public void SetSEQUENCE_IDNull() => this["SEQUENCE_ID"] = DBNull.Value;
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public decimal RP_CODE_KEY { get => Get<decimal>("RP_CODE_KEY"); set => this["RP_CODE_KEY"] = value; } public bool IsRP_CODE_KEYNull() => IsNull("RP_CODE_KEY"); public void SetRP_CODE_KEYNull() => this["RP_CODE_KEY"] = DBNull.Value;
    public decimal MINIMUM_MINUTES_BEFORE { get => Get<decimal>("MINIMUM_MINUTES_BEFORE"); set => this["MINIMUM_MINUTES_BEFORE"] = value; } public bool IsMINIMUM_MINUTES_BEFORENull() => IsNull("MINIMUM_MINUTES_BEFORE"); public void SetMINIMUM_MINUTES_BEFORENull() => this["MINIMUM_MINUTES_BEFORE"] = DBNull.Value;
    public decimal MAXIMUM_MINUTES_AFTER { get => Get<decimal>("MAXIMUM_MINUTES_AFTER"); set => this["MAXIMUM_MINUTES_AFTER"] = value; } public bool IsMAXIMUM_MINUTES_AFTERNull() => IsNull("MAXIMUM_MINUTES_AFTER"); public void SetMAXIMUM_MINUTES_AFTERNull() => this["MAXIMUM_MINUTES_AFTER"] = DBNull.Value;
    /// <summary>
    /// This flag is text in an s column, so it is set and compared as a string.
    /// SetONLY_ON_NORMAL_WORK_DAYNull stores DBNull rather than an empty string.
    /// </summary>
    public string ONLY_ON_NORMAL_WORK_DAY { get => Get<string>("ONLY_ON_NORMAL_WORK_DAY"); set => this["ONLY_ON_NORMAL_WORK_DAY"] = value; } public bool IsONLY_ON_NORMAL_WORK_DAYNull() => IsNull("ONLY_ON_NORMAL_WORK_DAY"); public void SetONLY_ON_NORMAL_WORK_DAYNull() => this["ONLY_ON_NORMAL_WORK_DAY"] = DBNull.Value;
    public decimal STUDY_SERIES_ITEM_KEY { get => Get<decimal>("STUDY_SERIES_ITEM_KEY"); set => this["STUDY_SERIES_ITEM_KEY"] = value; } public bool IsSTUDY_SERIES_ITEM_KEYNull() => IsNull("STUDY_SERIES_ITEM_KEY"); public void SetSTUDY_SERIES_ITEM_KEYNull() => this["STUDY_SERIES_ITEM_KEY"] = DBNull.Value;
  }
}
}
