// Generated from the table spec of the data layer; the typed data set IndicationCodes.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class IndicationCodes : DataSet {
  public IndicationCodes() { Schema.Init(this, "IndicationCodes", new INDICATION_CODEDataTable()); }
  public INDICATION_CODEDataTable INDICATION_CODE => (INDICATION_CODEDataTable)Tables["INDICATION_CODE"];
  public partial class INDICATION_CODEDataTable : TypedTable<INDICATION_CODERow> {
    /// <summary>
    /// Five columns are declared, but the last one, CODE_SCHEME_KEY, gets neither a column accessor
    /// nor a row property below; reach it through Columns or the row indexer by name.
    /// </summary>
    public INDICATION_CODEDataTable() : base("INDICATION_CODE", b => new INDICATION_CODERow(b), "INDICATION_CODE_KEY:d CODE:s DESCRIPTION:s ACTIVE:s CODE_SCHEME_KEY:d", "") { }
    public DataColumn INDICATION_CODE_KEYColumn => Columns["INDICATION_CODE_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    /// <summary>
    /// New rows come only from NewINDICATION_CODERow; Add throws if the row already belongs to a
    /// table, and Remove drops the row without leaving a Deleted row behind.
    /// </summary>
    public INDICATION_CODERow NewINDICATION_CODERow() => NewTypedRow(); public void AddINDICATION_CODERow(INDICATION_CODERow row) => Rows.Add(row); public void RemoveINDICATION_CODERow(INDICATION_CODERow row) => Rows.Remove(row);
  }
  public partial class INDICATION_CODERow : TypedRow {
    internal INDICATION_CODERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// The key is decimal, as its d suffix shows. The last constructor argument is empty, and this
    /// table offers no FindBy lookup, so callers find rows by scanning or filtering.
    /// </summary>
    public decimal INDICATION_CODE_KEY { get => Get<decimal>("INDICATION_CODE_KEY"); set => this["INDICATION_CODE_KEY"] = value; } public bool IsINDICATION_CODE_KEYNull() => IsNull("INDICATION_CODE_KEY"); public void SetINDICATION_CODE_KEYNull() => this["INDICATION_CODE_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is stored as text; SetACTIVENull writes DBNull.Value, after which IsACTIVENull
    /// returns true.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
}
}
