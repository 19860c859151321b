// Generated from the table spec of the data layer; the typed data set PathologyResultType.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class PathologyResultType : DataSet {
  /// <summary>
  /// Registers one PATHOLOGY_RESULT_TYPE table. The property below casts it back from Tables by
  /// that same name and gets null if the name is changed in only one of the two places.
  /// </summary>
  public PathologyResultType() { Schema.Init(this, "PathologyResultType", new PATHOLOGY_RESULT_TYPEDataTable()); }
  public PATHOLOGY_RESULT_TYPEDataTable PATHOLOGY_RESULT_TYPE => (PATHOLOGY_RESULT_TYPEDataTable)Tables["PATHOLOGY_RESULT_TYPE"];
  public partial class PATHOLOGY_RESULT_TYPEDataTable : TypedTable<PATHOLOGY_RESULT_TYPERow> {
    /// <summary>
    /// Declares two decimal columns, PATHOLOGY_RESULT_TYPE_KEY and OVERALL_KEY. No key column is
    /// named, so this table has no FindBy method.
    /// </summary>
    public PATHOLOGY_RESULT_TYPEDataTable() : base("PATHOLOGY_RESULT_TYPE", b => new PATHOLOGY_RESULT_TYPERow(b), "PATHOLOGY_RESULT_TYPE_KEY:d OVERALL_KEY:d", "") { }
    public DataColumn PATHOLOGY_RESULT_TYPE_KEYColumn => Columns["PATHOLOGY_RESULT_TYPE_KEY"];
    public DataColumn OVERALL_KEYColumn => Columns["OVERALL_KEY"];
    public PATHOLOGY_RESULT_TYPERow NewPATHOLOGY_RESULT_TYPERow() => NewTypedRow(); public void AddPATHOLOGY_RESULT_TYPERow(PATHOLOGY_RESULT_TYPERow row) => Rows.Add(row); public void RemovePATHOLOGY_RESULT_TYPERow(PATHOLOGY_RESULT_TYPERow row) => Rows.Remove(row);
  }
  public partial class PATHOLOGY_RESULT_TYPERow : TypedRow {
    internal PATHOLOGY_RESULT_TYPERow(DataRowBuilder b) : base(b) { }
    public decimal PATHOLOGY_RESULT_TYPE_KEY { get => Get<decimal>("PATHOLOGY_RESULT_TYPE_KEY"); set => this["PATHOLOGY_RESULT_TYPE_KEY"] = value; } public bool IsPATHOLOGY_RESULT_TYPE_KEYNull() => IsNull("PATHOLOGY_RESULT_TYPE_KEY"); public void SetPATHOLOGY_RESULT_TYPE_KEYNull() => this["PATHOLOGY_RESULT_TYPE_KEY"] = DBNull.Value;
    /// <summary>
    /// OVERALL_KEY holds a bare decimal value. No relation in this data set ties it to another
    /// table, so it is resolved against other data only by comparing values.
    /// </summary>
    public decimal OVERALL_KEY { get => Get<decimal>("OVERALL_KEY"); set => this["OVERALL_KEY"] = value; } public bool IsOVERALL_KEYNull() => IsNull("OVERALL_KEY"); public void SetOVERALL_KEYNull() => this["OVERALL_KEY"] = DBNull.Value;
  }
}
}
