// Generated from the table spec of the data layer; the typed data set FindingResolution.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class FindingResolution : DataSet {
  /// <summary>
  /// The set name and a fresh status table are handed to Schema.Init; the property below fetches
  /// that table by the name its constructor passes to the base, so both strings must stay
  /// identical.
  /// </summary>
  public FindingResolution() { Schema.Init(this, "FindingResolution", new FINDING_RESOLUTION_STATUSDataTable()); }
  public FINDING_RESOLUTION_STATUSDataTable FINDING_RESOLUTION_STATUS => (FINDING_RESOLUTION_STATUSDataTable)Tables["FINDING_RESOLUTION_STATUS"];
  public partial class FINDING_RESOLUTION_STATUSDataTable : TypedTable<FINDING_RESOLUTION_STATUSRow> {
    /// <summary>
    /// CODE is declared in the spec but has no typed accessor in this class, so it can only be read
    /// by name through the row indexer; each suffix matches the row property type, d with decimal.
    /// </summary>
    public FINDING_RESOLUTION_STATUSDataTable() : base("FINDING_RESOLUTION_STATUS", b => new FINDING_RESOLUTION_STATUSRow(b), "FINDING_RESOLUTION_STATUS_KEY:d CODE:s", "") { }
    public DataColumn FINDING_RESOLUTION_STATUS_KEYColumn => Columns["FINDING_RESOLUTION_STATUS_KEY"];
    public FINDING_RESOLUTION_STATUSRow NewFINDING_RESOLUTION_STATUSRow() => NewTypedRow(); public void AddFINDING_RESOLUTION_STATUSRow(FINDING_RESOLUTION_STATUSRow row) => Rows.Add(row); public void RemoveFINDING_RESOLUTION_STATUSRow(FINDING_RESOLUTION_STATUSRow row) => Rows.Remove(row);
  }
  public partial class FINDING_RESOLUTION_STATUSRow : TypedRow {
    internal FINDING_RESOLUTION_STATUSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// SetFINDING_RESOLUTION_STATUS_KEYNull stores DBNull.Value through the same indexer the setter
    /// uses, after which IsFINDING_RESOLUTION_STATUS_KEYNull returns true.
    /// </summary>
    public decimal FINDING_RESOLUTION_STATUS_KEY { get => Get<decimal>("FINDING_RESOLUTION_STATUS_KEY"); set => this["FINDING_RESOLUTION_STATUS_KEY"] = value; } public bool IsFINDING_RESOLUTION_STATUS_KEYNull() => IsNull("FINDING_RESOLUTION_STATUS_KEY"); public void SetFINDING_RESOLUTION_STATUS_KEYNull() => this["FINDING_RESOLUTION_STATUS_KEY"] = DBNull.Value;
  }
}
}
