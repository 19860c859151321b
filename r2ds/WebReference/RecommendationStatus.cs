// Generated from the table spec of the data layer; the typed data set RecommendationStatus.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class RecommendationStatus : DataSet {
  public RecommendationStatus() { Schema.Init(this, "RecommendationStatus", new RECOMMENDATION_STATUSDataTable()); }
  public RECOMMENDATION_STATUSDataTable RECOMMENDATION_STATUS => (RECOMMENDATION_STATUSDataTable)Tables["RECOMMENDATION_STATUS"];
  public partial class RECOMMENDATION_STATUSDataTable : TypedTable<RECOMMENDATION_STATUSRow> {
    /// <summary>
    /// The spec declares two columns, RECOMMENDATION_STATUS_KEY:d and CODE:s, but the table exposes
    /// a column property for the key alone and the row a typed property for the key alone; CODE is
    /// read and written by name through the row indexer, as row["CODE"].
    /// </summary>
    public RECOMMENDATION_STATUSDataTable() : base("RECOMMENDATION_STATUS", b => new RECOMMENDATION_STATUSRow(b), "RECOMMENDATION_STATUS_KEY:d CODE:s", "") { }
    public DataColumn RECOMMENDATION_STATUS_KEYColumn => Columns["RECOMMENDATION_STATUS_KEY"];
    /// <summary>
    /// No key column is named in the constructor, so there is no FindBy method; Remove goes through
    /// Rows.Remove, which detaches the row instead of marking it Deleted.
    /// </summary>
    public RECOMMENDATION_STATUSRow NewRECOMMENDATION_STATUSRow() => NewTypedRow(); public void AddRECOMMENDATION_STATUSRow(RECOMMENDATION_STATUSRow row) => Rows.Add(row); public void RemoveRECOMMENDATION_STATUSRow(RECOMMENDATION_STATUSRow row) => Rows.Remove(row);
  }
  public partial class RECOMMENDATION_STATUSRow : TypedRow {
    internal RECOMMENDATION_STATUSRow(DataRowBuilder b) : base(b) { }
    public decimal RECOMMENDATION_STATUS_KEY { get => Get<decimal>("RECOMMENDATION_STATUS_KEY"); set => this["RECOMMENDATION_STATUS_KEY"] = value; } public bool IsRECOMMENDATION_STATUS_KEYNull() => IsNull("RECOMMENDATION_STATUS_KEY"); public void SetRECOMMENDATION_STATUS_KEYNull() => this["RECOMMENDATION_STATUS_KEY"] = DBNull.Value;
  }
}
}
