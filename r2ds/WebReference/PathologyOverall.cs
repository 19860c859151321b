// Generated from the table spec of the data layer; the typed data set PathologyOverall.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class PathologyOverall : DataSet {
  /// <summary>
  /// Registers a single table with Schema.Init under the data set name PathologyOverall, and sets
  /// up no relations.
  /// </summary>
  public PathologyOverall() { Schema.Init(this, "PathologyOverall", new PATHOLOGY_OVERALLDataTable()); }
  public PATHOLOGY_OVERALLDataTable PATHOLOGY_OVERALL => (PATHOLOGY_OVERALLDataTable)Tables["PATHOLOGY_OVERALL"];
  public partial class PATHOLOGY_OVERALLDataTable : TypedTable<PATHOLOGY_OVERALLRow> {
    /// <summary>
    /// Both columns are typed d and surface as decimal properties. The empty key argument leaves
    /// this table without a FindBy lookup.
    /// </summary>
    public PATHOLOGY_OVERALLDataTable() : base("PATHOLOGY_OVERALL", b => new PATHOLOGY_OVERALLRow(b), "PATHOLOGY_OVERALL_KEY:d SEVERITY:d", "") { }
    public DataColumn PATHOLOGY_OVERALL_KEYColumn => Columns["PATHOLOGY_OVERALL_KEY"];
    public DataColumn SEVERITYColumn => Columns["SEVERITY"];
    public PATHOLOGY_OVERALLRow NewPATHOLOGY_OVERALLRow() => NewTypedRow(); public void AddPATHOLOGY_OVERALLRow(PATHOLOGY_OVERALLRow row) => Rows.Add(row); public void RemovePATHOLOGY_OVERALLRow(PATHOLOGY_OVERALLRow row) => Rows.Remove(row);
  }
  public partial class PATHOLOGY_OVERALLRow : TypedRow {
    internal PATHOLOGY_OVERALLRow(DataRowBuilder b) : base(b) { }
    public decimal PATHOLOGY_OVERALL_KEY { get => Get<decimal>("PATHOLOGY_OVERALL_KEY"); set => this["PATHOLOGY_OVERALL_KEY"] = value; } public bool IsPATHOLOGY_OVERALL_KEYNull() => IsNull("PATHOLOGY_OVERALL_KEY"); public void SetPATHOLOGY_OVERALL_KEYNull() => this["PATHOLOGY_OVERALL_KEY"] = DBNull.Value;
    /// <summary>
    /// SEVERITY is a decimal, so ordering rows by it compares numbers, not text. Check
    /// IsSEVERITYNull first when the value may be absent.
    /// </summary>
    public decimal SEVERITY { get => Get<decimal>("SEVERITY"); set => this["SEVERITY"] = value; } public bool IsSEVERITYNull() => IsNull("SEVERITY"); public void SetSEVERITYNull() => this["SEVERITY"] = DBNull.Value;
  }
}
}
