// Generated from the table spec of the data layer; the typed data set BreastImagingFollowup.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class BreastImagingFollowup : DataSet {
  /// <summary>
  /// Schema.Init registers the one table, BREAST_IMAGING_FOLLOWUP, under the name that the property
  /// below looks up.
  /// </summary>
  public BreastImagingFollowup() { Schema.Init(this, "BreastImagingFollowup", new BREAST_IMAGING_FOLLOWUPDataTable()); }
  public BREAST_IMAGING_FOLLOWUPDataTable BREAST_IMAGING_FOLLOWUP => (BREAST_IMAGING_FOLLOWUPDataTable)Tables["BREAST_IMAGING_FOLLOWUP"];
  public partial class BREAST_IMAGING_FOLLOWUPDataTable : TypedTable<BREAST_IMAGING_FOLLOWUPRow> {
    /// <summary>
    /// The spec lists eight columns, and the last argument names no key column. Unlike the tables
    /// that name a key, this one has no FindBy method, so finding a row means looping over Rows or
    /// calling Select.
    /// </summary>
    public BREAST_IMAGING_FOLLOWUPDataTable() : base("BREAST_IMAGING_FOLLOWUP", b => new BREAST_IMAGING_FOLLOWUPRow(b), "FOLLOWUP_RP_CODE_KEY:d FOLLOWUP_SPS_CODE_KEY:d LATERALITY_KEY:d RP_CODE_KEY:d SPS_CODE_KEY:d BIRADS_KEY:d IS_DEFAULT:s ACTIVE:s", "") { }
    public DataColumn FOLLOWUP_RP_CODE_KEYColumn => Columns["FOLLOWUP_RP_CODE_KEY"];
    public DataColumn FOLLOWUP_SPS_CODE_KEYColumn => Columns["FOLLOWUP_SPS_CODE_KEY"];
    public DataColumn LATERALITY_KEYColumn => Columns["LATERALITY_KEY"];
    /// <summary>
    /// A row from NewBREAST_IMAGING_FOLLOWUPRow stays detached until it is passed to
    /// AddBREAST_IMAGING_FOLLOWUPRow. Removing a row through Rows.Remove drops it from the
    /// collection instead of marking it deleted.
    /// </summary>
    public BREAST_IMAGING_FOLLOWUPRow NewBREAST_IMAGING_FOLLOWUPRow() => NewTypedRow(); public void AddBREAST_IMAGING_FOLLOWUPRow(BREAST_IMAGING_FOLLOWUPRow row) => Rows.Add(row); public void RemoveBREAST_IMAGING_FOLLOWUPRow(BREAST_IMAGING_FOLLOWUPRow row) => Rows.Remove(row);
  }
  public partial class BREAST_IMAGING_FOLLOWUPRow : TypedRow {
    /// <summary>
    /// The constructor is internal, so rows come only from the factory lambda handed to the base
    /// table.
    /// </summary>
    internal BREAST_IMAGING_FOLLOWUPRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Every getter goes through Get&lt;T&gt; by column name. When a column may hold DBNull, call
    /// IsFOLLOWUP_RP_CODE_KEYNull before reading FOLLOWUP_RP_CODE_KEY; DBNull is the value
    /// SetFOLLOWUP_RP_CODE_KEYNull writes.
    /// </summary>
    public decimal FOLLOWUP_RP_CODE_KEY { get => Get<decimal>("FOLLOWUP_RP_CODE_KEY"); set => this["FOLLOWUP_RP_CODE_KEY"] = value; } public bool IsFOLLOWUP_RP_CODE_KEYNull() => IsNull("FOLLOWUP_RP_CODE_KEY"); public void SetFOLLOWUP_RP_CODE_KEYNull() => this["FOLLOWUP_RP_CODE_KEY"] = DBNull.Value;
    public decimal FOLLOWUP_SPS_CODE_KEY { get => Get<decimal>("FOLLOWUP_SPS_CODE_KEY"); set => this["FOLLOWUP_SPS_CODE_KEY"] = value; } public bool IsFOLLOWUP_SPS_CODE_KEYNull() => IsNull("FOLLOWUP_SPS_CODE_KEY"); public void SetFOLLOWUP_SPS_CODE_KEYNull() => this["FOLLOWUP_SPS_CODE_KEY"] = DBNull.Value;
    public decimal LATERALITY_KEY { get => Get<decimal>("LATERALITY_KEY"); set => this["LATERALITY_KEY"] = value; } public bool IsLATERALITY_KEYNull() => IsNull("LATERALITY_KEY"); public void SetLATERALITY_KEYNull() => this["LATERALITY_KEY"] = DBNull.Value;
  }
}
}
