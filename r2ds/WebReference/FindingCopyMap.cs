// Generated from the table spec of the data layer; the typed data set FindingCopyMap.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class FindingCopyMap : DataSet {
  public FindingCopyMap() { Schema.Init(this, "FindingCopyMap", new FINDING_COPY_MAPDataTable()); }
  public FINDING_COPY_MAPDataTable FINDING_COPY_MAP => (FINDING_COPY_MAPDataTable)Tables["FINDING_COPY_MAP"];
  public partial class FINDING_COPY_MAPDataTable : TypedTable<FINDING_COPY_MAPRow> {
    public FINDING_COPY_MAPDataTable() : base("FINDING_COPY_MAP", b => new FINDING_COPY_MAPRow(b), "COLUMN_TO_COPY:s", "") { }
    /// <summary>
    /// The DataColumnCollection name indexer returns null for an unknown name, so a misspelt
    /// literal here fails only later, where the null column is used.
    /// </summary>
    public DataColumn COLUMN_TO_COPYColumn => Columns["COLUMN_TO_COPY"];
    public FINDING_COPY_MAPRow NewFINDING_COPY_MAPRow() => NewTypedRow(); public void AddFINDING_COPY_MAPRow(FINDING_COPY_MAPRow row) => Rows.Add(row); public void RemoveFINDING_COPY_MAPRow(FINDING_COPY_MAPRow row) => Rows.Remove(row);
  }
  public partial class FINDING_COPY_MAPRow : TypedRow {
    internal FINDING_COPY_MAPRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// The getter, the setter and both null methods address the cell by the literal COLUMN_TO_COPY.
    /// That literal must stay identical to the spec entry in the table constructor.
    /// SetCOLUMN_TO_COPYNull stores DBNull.Value, the DataRow marker for a null cell.
    /// </summary>
    public string COLUMN_TO_COPY { get => Get<string>("COLUMN_TO_COPY"); set => this["COLUMN_TO_COPY"] = value; } public bool IsCOLUMN_TO_COPYNull() => IsNull("COLUMN_TO_COPY"); public void SetCOLUMN_TO_COPYNull() => this["COLUMN_TO_COPY"] = DBNull.Value;
  }
}
}
