// Generated from the table spec of the data layer; the typed data set AllergyStatus.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class AllergyStatus : DataSet {
  /// <summary>
  /// The set holds a single table, ALLERGY_STATUS, and Schema.Init gives the set that name.
  /// </summary>
  public AllergyStatus() { Schema.Init(this, "AllergyStatus", new ALLERGY_STATUSDataTable()); }
  /// <summary>
  /// This accessor looks up the table by name on each call and casts it to its typed class.
  /// </summary>
  public ALLERGY_STATUSDataTable ALLERGY_STATUS => (ALLERGY_STATUSDataTable)Tables["ALLERGY_STATUS"];
  public partial class ALLERGY_STATUSDataTable : TypedTable<ALLERGY_STATUSRow> {
    /// <summary>
    /// No primary key is declared because the key string is empty. ALLERGY_STATUS_KEY is therefore
    /// not auto-numbered, two rows may share a value, and the protected Find helper would throw.
    /// </summary>
    public ALLERGY_STATUSDataTable() : base("ALLERGY_STATUS", b => new ALLERGY_STATUSRow(b), "ALLERGY_STATUS_KEY:d CODE:s DESCRIPTION:s ACTIVE:s", "") { }
    public DataColumn ALLERGY_STATUS_KEYColumn => Columns["ALLERGY_STATUS_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    /// <summary>
    /// NewALLERGY_STATUSRow only creates the row; it enters Rows and GetChanges after
    /// AddALLERGY_STATUSRow. RemoveALLERGY_STATUSRow takes it out with no Deleted state left
    /// behind.
    /// </summary>
    public ALLERGY_STATUSRow NewALLERGY_STATUSRow() => NewTypedRow(); public void AddALLERGY_STATUSRow(ALLERGY_STATUSRow row) => Rows.Add(row); public void RemoveALLERGY_STATUSRow(ALLERGY_STATUSRow row) => Rows.Remove(row);
  }
  public partial class ALLERGY_STATUSRow : TypedRow {
    internal ALLERGY_STATUSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// A new row's key stays DBNull until it is assigned, and reading it before then throws
    /// StrongTypingException.
    /// </summary>
    public decimal ALLERGY_STATUS_KEY { get => Get<decimal>("ALLERGY_STATUS_KEY"); set => this["ALLERGY_STATUS_KEY"] = value; } public bool IsALLERGY_STATUS_KEYNull() => IsNull("ALLERGY_STATUS_KEY"); public void SetALLERGY_STATUS_KEYNull() => this["ALLERGY_STATUS_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is a plain string column; nothing here limits which values it holds.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
}
}
