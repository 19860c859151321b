// Generated from the table spec of the data layer; the typed data set PatientClass.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class PatientClass : DataSet {
  public PatientClass() { Schema.Init(this, "PatientClass", new PATIENT_CLASSDataTable()); }
  public PATIENT_CLASSDataTable PATIENT_CLASS => (PATIENT_CLASSDataTable)Tables["PATIENT_CLASS"];
  public partial class PATIENT_CLASSDataTable : TypedTable<PATIENT_CLASSRow> {
    /// <summary>
    /// Unlike most tables in these files, this one passes a fourth argument, PATIENT_CLASS_KEY,
    /// which is the column FindByPATIENT_CLASS_KEY searches on.
    /// </summary>
    public PATIENT_CLASSDataTable() : base("PATIENT_CLASS", b => new PATIENT_CLASSRow(b), "PATIENT_CLASS_KEY:d", "PATIENT_CLASS_KEY") { }
    public DataColumn PATIENT_CLASS_KEYColumn => Columns["PATIENT_CLASS_KEY"];
    public PATIENT_CLASSRow NewPATIENT_CLASSRow() => NewTypedRow(); public void AddPATIENT_CLASSRow(PATIENT_CLASSRow row) => Rows.Add(row); public void RemovePATIENT_CLASSRow(PATIENT_CLASSRow row) => Rows.Remove(row);
    /// <summary>
    /// Forwards the decimal key to the base class Find and returns its result typed as a
    /// PATIENT_CLASSRow.
    /// </summary>
    public PATIENT_CLASSRow FindByPATIENT_CLASS_KEY(decimal PATIENT_CLASS_KEY) => Find(PATIENT_CLASS_KEY);
  }
  public partial class PATIENT_CLASSRow : TypedRow {
    internal PATIENT_CLASSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// This is the table's only column, and it follows the same DBNull pattern as every other
    /// column.
    /// </summary>
    public decimal PATIENT_CLASS_KEY { get => Get<decimal>("PATIENT_CLASS_KEY"); set => this["PATIENT_CLASS_KEY"] = value; } public bool IsPATIENT_CLASS_KEYNull() => IsNull("PATIENT_CLASS_KEY"); public void SetPATIENT_CLASS_KEYNull() => this["PATIENT_CLASS_KEY"] = DBNull.Value;
  }
}
}
