// Generated from the table spec of the data layer; the typed data set Medication.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class Medication : DataSet {
  /// <summary>
  /// Each construction builds a new MEDICATION table and hands it to Schema.Init under the name
  /// "Medication".
  /// </summary>
  public Medication() { Schema.Init(this, "Medication", new MEDICATIONDataTable()); }
  public MEDICATIONDataTable MEDICATION => (MEDICATIONDataTable)Tables["MEDICATION"];
  public partial class MEDICATIONDataTable : TypedTable<MEDICATIONRow> {
    /// <summary>
    /// There are four columns: a decimal key and three strings. The empty last argument goes with
    /// there being no FindBy method for MEDICATION_KEY.
    /// </summary>
    public MEDICATIONDataTable() : base("MEDICATION", b => new MEDICATIONRow(b), "MEDICATION_KEY:d CODE:s DESCRIPTION:s ACTIVE:s", "") { }
    public DataColumn MEDICATION_KEYColumn => Columns["MEDICATION_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    /// <summary>
    /// Rows.Add throws for a row that already belongs to a table. Rows.Remove discards the row
    /// instead of marking it deleted.
    /// </summary>
    public MEDICATIONRow NewMEDICATIONRow() => NewTypedRow(); public void AddMEDICATIONRow(MEDICATIONRow row) => Rows.Add(row); public void RemoveMEDICATIONRow(MEDICATIONRow row) => Rows.Remove(row);
  }
  public partial class MEDICATIONRow : TypedRow {
    internal MEDICATIONRow(DataRowBuilder b) : base(b) { }
    public decimal MEDICATION_KEY { get => Get<decimal>("MEDICATION_KEY"); set => this["MEDICATION_KEY"] = value; } public bool IsMEDICATION_KEYNull() => IsNull("MEDICATION_KEY"); public void SetMEDICATION_KEYNull() => this["MEDICATION_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is stored as a string rather than a bool, so callers compare its text. A DBNull value
    /// is distinct from every string and is detected with IsACTIVENull.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
}
}
