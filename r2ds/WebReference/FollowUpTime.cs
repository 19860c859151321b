// Generated from the table spec of the data layer; the typed data set FollowUpTime.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class FollowUpTime : DataSet {
  public FollowUpTime() { Schema.Init(this, "FollowUpTime", new FOLLOWUP_TIMEDataTable()); }
  /// <summary>
  /// The cast throws InvalidCastException if a table named FOLLOWUP_TIME exists but is not this
  /// typed class, and yields null if no table of that name is present.
  /// </summary>
  public FOLLOWUP_TIMEDataTable FOLLOWUP_TIME => (FOLLOWUP_TIMEDataTable)Tables["FOLLOWUP_TIME"];
  public partial class FOLLOWUP_TIMEDataTable : TypedTable<FOLLOWUP_TIMERow> {
    /// <summary>
    /// Four columns are in the spec, and each has both a column accessor and a row property below;
    /// a d suffix pairs with a decimal property and an s suffix with a string one. The last
    /// argument is empty, and no FindBy lookup is offered here.
    /// </summary>
    public FOLLOWUP_TIMEDataTable() : base("FOLLOWUP_TIME", b => new FOLLOWUP_TIMERow(b), "FOLLOWUP_TIME_KEY:d CODE:s DESCRIPTION:s ACTIVE:s", "") { }
    public DataColumn FOLLOWUP_TIME_KEYColumn => Columns["FOLLOWUP_TIME_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    /// <summary>
    /// Rows come from NewFOLLOWUP_TIMERow and belong to the table only once added;
    /// DataRowCollection.Remove deletes the row outright instead of marking it Deleted.
    /// </summary>
    public FOLLOWUP_TIMERow NewFOLLOWUP_TIMERow() => NewTypedRow(); public void AddFOLLOWUP_TIMERow(FOLLOWUP_TIMERow row) => Rows.Add(row); public void RemoveFOLLOWUP_TIMERow(FOLLOWUP_TIMERow row) => Rows.Remove(row);
  }
  public partial class FOLLOWUP_TIMERow : TypedRow {
    internal FOLLOWUP_TIMERow(DataRowBuilder b) : base(b) { }
    public decimal FOLLOWUP_TIME_KEY { get => Get<decimal>("FOLLOWUP_TIME_KEY"); set => this["FOLLOWUP_TIME_KEY"] = value; } public bool IsFOLLOWUP_TIME_KEYNull() => IsNull("FOLLOWUP_TIME_KEY"); public void SetFOLLOWUP_TIME_KEYNull() => this["FOLLOWUP_TIME_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is stored as text rather than bool, so callers compare its string value.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
}
}
