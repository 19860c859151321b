// Generated from the table spec of the data layer; the typed data set ScheduleScheme.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ScheduleScheme : DataSet {
  /// <summary>
  /// The dataset holds one table, SCHEDULE_SCHEME. The property below finds it again by the name
  /// the table constructor gives it, so that name and the string in the property's cast must stay
  /// identical.
  /// </summary>
  public ScheduleScheme() { Schema.Init(this, "ScheduleScheme", new SCHEDULE_SCHEMEDataTable()); }
  /// <summary>
  /// DataSet.Tables returns null for a name it does not hold, and casting null succeeds, so this
  /// property gives null rather than throwing if the table was never added.
  /// </summary>
  public SCHEDULE_SCHEMEDataTable SCHEDULE_SCHEME => (SCHEDULE_SCHEMEDataTable)Tables["SCHEDULE_SCHEME"];
  public partial class SCHEDULE_SCHEMEDataTable : TypedTable<SCHEDULE_SCHEMERow> {
    /// <summary>
    /// Each spec entry is a column name and a type letter that matches the row accessors below: s
    /// for string, d for decimal. The last argument is empty here. Only tables that name a column
    /// there, such as STATUS, get a FindBy method.
    /// </summary>
    public SCHEDULE_SCHEMEDataTable() : base("SCHEDULE_SCHEME", b => new SCHEDULE_SCHEMERow(b), "DESCRIPTION:s SCHEDULE_SCHEME_KEY:d DEFAULT_FLAG:s", "") { }
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn SCHEDULE_SCHEME_KEYColumn => Columns["SCHEDULE_SCHEME_KEY"];
    public DataColumn DEFAULT_FLAGColumn => Columns["DEFAULT_FLAG"];
    public SCHEDULE_SCHEMERow NewSCHEDULE_SCHEMERow() => NewTypedRow(); public void AddSCHEDULE_SCHEMERow(SCHEDULE_SCHEMERow row) => Rows.Add(row); public void RemoveSCHEDULE_SCHEMERow(SCHEDULE_SCHEMERow row) => Rows.Remove(row);
  }
  public partial class SCHEDULE_SCHEMERow : TypedRow {
    internal SCHEDULE_SCHEMERow(DataRowBuilder b) : base(b) { }
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    public decimal SCHEDULE_SCHEME_KEY { get => Get<decimal>("SCHEDULE_SCHEME_KEY"); set => this["SCHEDULE_SCHEME_KEY"] = value; } public bool IsSCHEDULE_SCHEME_KEYNull() => IsNull("SCHEDULE_SCHEME_KEY"); public void SetSCHEDULE_SCHEME_KEYNull() => this["SCHEDULE_SCHEME_KEY"] = DBNull.Value;
    public string DEFAULT_FLAG { get => Get<string>("DEFAULT_FLAG"); set => this["DEFAULT_FLAG"] = value; } public bool IsDEFAULT_FLAGNull() => IsNull("DEFAULT_FLAG"); public void SetDEFAULT_FLAGNull() => this["DEFAULT_FLAG"] = DBNull.Value;
  }
}
}
