// Generated from the table spec of the data layer; the typed data set ManagementReports.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ManagementReports : DataSet {
  /// <summary>
  /// This data set holds the single MANAGEMENT_REPORTS table, built anew for each instance.
  /// </summary>
  public ManagementReports() { Schema.Init(this, "ManagementReports", new MANAGEMENT_REPORTSDataTable()); }
  public MANAGEMENT_REPORTSDataTable MANAGEMENT_REPORTS => (MANAGEMENT_REPORTSDataTable)Tables["MANAGEMENT_REPORTS"];
  public partial class MANAGEMENT_REPORTSDataTable : TypedTable<MANAGEMENT_REPORTSRow> {
    /// <summary>
    /// NODE_NAME is a string. REPORT_TYPE and WORKLIST_COLUMN_KEY are d columns, so they surface as
    /// decimal even when they carry whole numbers. No column is named as the last argument, so the
    /// table has no FindBy lookup.
    /// </summary>
    public MANAGEMENT_REPORTSDataTable() : base("MANAGEMENT_REPORTS", b => new MANAGEMENT_REPORTSRow(b), "NODE_NAME:s REPORT_TYPE:d CONFIGURATION_FILE_NAME:s WORKLIST_COLUMN_KEY:d", "") { }
    public DataColumn NODE_NAMEColumn => Columns["NODE_NAME"];
    public DataColumn REPORT_TYPEColumn => Columns["REPORT_TYPE"];
    public DataColumn CONFIGURATION_FILE_NAMEColumn => Columns["CONFIGURATION_FILE_NAME"];
    public DataColumn WORKLIST_COLUMN_KEYColumn => Columns["WORKLIST_COLUMN_KEY"];
    /// <summary>
    /// Adding a row that is already in this table or in another one throws. Removing a row drops it
    /// from Rows without leaving a pending delete.
    /// </summary>
    public MANAGEMENT_REPORTSRow NewMANAGEMENT_REPORTSRow() => NewTypedRow(); public void AddMANAGEMENT_REPORTSRow(MANAGEMENT_REPORTSRow row) => Rows.Add(row); public void RemoveMANAGEMENT_REPORTSRow(MANAGEMENT_REPORTSRow row) => Rows.Remove(row);
  }
  public partial class MANAGEMENT_REPORTSRow : TypedRow {
    internal MANAGEMENT_REPORTSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// NODE_NAME and CONFIGURATION_FILE_NAME are plain strings; any path or name rules apply
    /// outside these classes.
    /// </summary>
    public string NODE_NAME { get => Get<string>("NODE_NAME"); set => this["NODE_NAME"] = value; } public bool IsNODE_NAMENull() => IsNull("NODE_NAME"); public void SetNODE_NAMENull() => this["NODE_NAME"] = DBNull.Value;
    /// <summary>
    /// REPORT_TYPE is read as decimal, so comparing it against integer constants needs a conversion
    /// or decimal literals.
    /// </summary>
    public decimal REPORT_TYPE { get => Get<decimal>("REPORT_TYPE"); set => this["REPORT_TYPE"] = value; } public bool IsREPORT_TYPENull() => IsNull("REPORT_TYPE"); public void SetREPORT_TYPENull() => this["REPORT_TYPE"] = DBNull.Value;
    public string CONFIGURATION_FILE_NAME { get => Get<string>("CONFIGURATION_FILE_NAME"); set => this["CONFIGURATION_FILE_NAME"] = value; } public bool IsCONFIGURATION_FILE_NAMENull() => IsNull("CONFIGURATION_FILE_NAME"); public void SetCONFIGURATION_FILE_NAMENull() => this["CONFIGURATION_FILE_NAME"] = DBNull.Value;
    /// <summary>
    /// WORKLIST_COLUMN_KEY can be DBNull independently of the other columns. Test
    /// IsWORKLIST_COLUMN_KEYNull before reading it, because decimal has no null state.
    /// </summary>
    public decimal WORKLIST_COLUMN_KEY { get => Get<decimal>("WORKLIST_COLUMN_KEY"); set => this["WORKLIST_COLUMN_KEY"] = value; } public bool IsWORKLIST_COLUMN_KEYNull() => IsNull("WORKLIST_COLUMN_KEY"); public void SetWORKLIST_COLUMN_KEYNull() => this["WORKLIST_COLUMN_KEY"] = DBNull.Value;
  }
}
}
