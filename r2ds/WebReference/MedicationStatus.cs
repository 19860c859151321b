// Generated from the table spec of the data layer; the typed data set MedicationStatus.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class MedicationStatus : DataSet {
  /// <summary>
  /// The data set is registered as "MedicationStatus", while the table inside it is
  /// MEDIACATION_STATUS.
  /// </summary>
  public MedicationStatus() { Schema.Init(this, "MedicationStatus", new MEDIACATION_STATUSDataTable()); }
  /// <summary>
  /// The table name is MEDIACATION_STATUS and its key column is MEDICATION_STATUS_KEY. Every lookup
  /// uses each string exactly as written, so both spellings must be kept as they are in all the
  /// places they appear.
  /// </summary>
  public MEDIACATION_STATUSDataTable MEDIACATION_STATUS => (MEDIACATION_STATUSDataTable)Tables["MEDIACATION_STATUS"];
  public partial class MEDIACATION_STATUSDataTable : TypedTable<MEDIACATION_STATUSRow> {
    /// <summary>
    /// The columns are a decimal key with CODE and DESCRIPTION strings. No lookup column is named,
    /// so finding a status by key means scanning Rows.
    /// </summary>
    public MEDIACATION_STATUSDataTable() : base("MEDIACATION_STATUS", b => new MEDIACATION_STATUSRow(b), "MEDICATION_STATUS_KEY:d CODE:s DESCRIPTION:s", "") { }
    public DataColumn MEDICATION_STATUS_KEYColumn => Columns["MEDICATION_STATUS_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public MEDIACATION_STATUSRow NewMEDIACATION_STATUSRow() => NewTypedRow(); public void AddMEDIACATION_STATUSRow(MEDIACATION_STATUSRow row) => Rows.Add(row); public void RemoveMEDIACATION_STATUSRow(MEDIACATION_STATUSRow row) => Rows.Remove(row);
  }
  public partial class MEDIACATION_STATUSRow : TypedRow {
    internal MEDIACATION_STATUSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// MEDICATION_STATUS_KEY is a decimal, so check IsMEDICATION_STATUS_KEYNull first whenever the
    /// key may be missing.
    /// </summary>
    public decimal MEDICATION_STATUS_KEY { get => Get<decimal>("MEDICATION_STATUS_KEY"); set => this["MEDICATION_STATUS_KEY"] = value; } public bool IsMEDICATION_STATUS_KEYNull() => IsNull("MEDICATION_STATUS_KEY"); public void SetMEDICATION_STATUS_KEYNull() => this["MEDICATION_STATUS_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
  }
}
}
