// Generated from the table spec of the data layer; the typed data set SPSCodes.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class SPSCodes : DataSet {
  /// <summary>
  /// One SPS_CODE table, read back by name through the property below.
  /// </summary>
  public SPSCodes() { Schema.Init(this, "SPSCodes", new SPS_CODEDataTable()); }
  public SPS_CODEDataTable SPS_CODE => (SPS_CODEDataTable)Tables["SPS_CODE"];
  public partial class SPS_CODEDataTable : TypedTable<SPS_CODERow> {
    /// <summary>
    /// SPS_CODE_KEY is the named key column, and FindBySPS_CODE_KEY takes a value of its decimal
    /// type. DURATION:d and PREPARATION_TIME:d are decimals whose unit these classes do not state.
    /// </summary>
    public SPS_CODEDataTable() : base("SPS_CODE", b => new SPS_CODERow(b), "SPS_CODE_KEY:d DESCRIPTION:s DURATION:d PREPARATION_TIME:d ACTIVE:s", "SPS_CODE_KEY") { }
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn DURATIONColumn => Columns["DURATION"];
    public DataColumn PREPARATION_TIMEColumn => Columns["PREPARATION_TIME"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public SPS_CODERow NewSPS_CODERow() => NewTypedRow(); public void AddSPS_CODERow(SPS_CODERow row) => Rows.Add(row); public void RemoveSPS_CODERow(SPS_CODERow row) => Rows.Remove(row);
    /// <summary>
    /// Hands the key to the base Find; an int argument widens to decimal, so 9 is passed as 9m.
    /// </summary>
    public SPS_CODERow FindBySPS_CODE_KEY(decimal SPS_CODE_KEY) => Find(SPS_CODE_KEY);
  }
  public partial class SPS_CODERow : TypedRow {
    internal SPS_CODERow(DataRowBuilder b) : base(b) { }
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// DURATION and PREPARATION_TIME are stored apart and nothing here adds them; a caller that
    /// needs both sums them itself, e.g. 30 and 10 give 40, after checking both Is...Null methods.
    /// </summary>
    public decimal DURATION { get => Get<decimal>("DURATION"); set => this["DURATION"] = value; } public bool IsDURATIONNull() => IsNull("DURATION"); public void SetDURATIONNull() => this["DURATION"] = DBNull.Value;
    public decimal PREPARATION_TIME { get => Get<decimal>("PREPARATION_TIME"); set => this["PREPARATION_TIME"] = value; } public bool IsPREPARATION_TIMENull() => IsNull("PREPARATION_TIME"); public void SetPREPARATION_TIMENull() => this["PREPARATION_TIME"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is a string, not a bool, read and written as given.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
}
}
