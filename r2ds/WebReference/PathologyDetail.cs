// Generated from the table spec of the data layer; the typed data set PathologyDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class PathologyDetail : DataSet {
  /// <summary>
  /// Schema.Init receives the data set name and one instance of each of its three tables. The typed
  /// table properties below find each table again by the name it passes to its base constructor, so
  /// renaming a table means changing both places. No Schema.Rel call follows, so rows are matched
  /// across these tables only by comparing key values.
  /// </summary>
  public PathologyDetail() { Schema.Init(this, "PathologyDetail", new FINDING_X_PATHOLOGYDataTable(), new PATHOLOGYDataTable(), new VWFINDINGLISTDataTable()); }
  /// <summary>
  /// Casts the entry named FINDING_X_PATHOLOGY from the Tables collection. If no table by that name
  /// exists, the indexer yields null and the property returns null instead of throwing.
  /// </summary>
  public FINDING_X_PATHOLOGYDataTable FINDING_X_PATHOLOGY => (FINDING_X_PATHOLOGYDataTable)Tables["FINDING_X_PATHOLOGY"];
  public partial class FINDING_X_PATHOLOGYDataTable : TypedTable<FINDING_X_PATHOLOGYRow> {
    /// <summary>
    /// The third argument lists each column as name:type, separated by spaces. The letters d, s and
    /// t match the decimal, string and DateTime row properties. The fourth argument is empty here,
    /// whereas PatientClass passes its key column name and gets a FindBy method.
    /// </summary>
    public FINDING_X_PATHOLOGYDataTable() : base("FINDING_X_PATHOLOGY", b => new FINDING_X_PATHOLOGYRow(b), "FINDING_KEY:d PATHOLOGY_KEY:d LAST_UPDATE_DATE:t", "") { }
    /// <summary>
    /// Each column accessor looks the column up by name on every call. DataColumnCollection returns
    /// null for a name the table does not hold.
    /// </summary>
    public DataColumn FINDING_KEYColumn => Columns["FINDING_KEY"];
    public DataColumn PATHOLOGY_KEYColumn => Columns["PATHOLOGY_KEY"];
    public DataColumn LAST_UPDATE_DATEColumn => Columns["LAST_UPDATE_DATE"];
    /// <summary>
    /// Rows.Add throws if the row already belongs to a table. Rows.Remove detaches the row outright
    /// instead of marking it deleted, so the removal is not kept as a pending change.
    /// </summary>
    public FINDING_X_PATHOLOGYRow NewFINDING_X_PATHOLOGYRow() => NewTypedRow(); public void AddFINDING_X_PATHOLOGYRow(FINDING_X_PATHOLOGYRow row) => Rows.Add(row); public void RemoveFINDING_X_PATHOLOGYRow(FINDING_X_PATHOLOGYRow row) => Rows.Remove(row);
  }
  public partial class FINDING_X_PATHOLOGYRow : TypedRow {
    internal FINDING_X_PATHOLOGYRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// IsFINDING_KEYNull lets a caller detect DBNull before reading the decimal property.
    /// SetFINDING_KEYNull stores DBNull.Value, which a decimal setter cannot assign.
    /// </summary>
    public decimal FINDING_KEY { get => Get<decimal>("FINDING_KEY"); set => this["FINDING_KEY"] = value; } public bool IsFINDING_KEYNull() => IsNull("FINDING_KEY"); public void SetFINDING_KEYNull() => this["FINDING_KEY"] = DBNull.Value;
    public decimal PATHOLOGY_KEY { get => Get<decimal>("PATHOLOGY_KEY"); set => this["PATHOLOGY_KEY"] = value; } public bool IsPATHOLOGY_KEYNull() => IsNull("PATHOLOGY_KEY"); public void SetPATHOLOGY_KEYNull() => this["PATHOLOGY_KEY"] = DBNull.Value;
    public DateTime LAST_UPDATE_DATE { get => Get<DateTime>("LAST_UPDATE_DATE"); set => this["LAST_UPDATE_DATE"] = value; } public bool IsLAST_UPDATE_DATENull() => IsNull("LAST_UPDATE_DATE"); public void SetLAST_UPDATE_DATENull() => this["LAST_UPDATE_DATE"] = DBNull.Value;
  }
  public PATHOLOGYDataTable PATHOLOGY => (PATHOLOGYDataTable)Tables["PATHOLOGY"];
  public partial class PATHOLOGYDataTable : TypedTable<PATHOLOGYRow> {
    /// <summary>
    /// PATHOLOGY_OVERALL is declared s, a string, unlike the four key columns around it, which are
    /// all decimals.
    /// </summary>
    public PATHOLOGYDataTable() : base("PATHOLOGY", b => new PATHOLOGYRow(b), "PATHOLOGY_KEY:d PATHOLOGY_OVERALL:s PATHOLOGY_1_KEY:d PATHOLOGY_2_KEY:d PATHOLOGY_3_KEY:d", "") { }
    public DataColumn PATHOLOGY_KEYColumn => Columns["PATHOLOGY_KEY"];
    public DataColumn PATHOLOGY_OVERALLColumn => Columns["PATHOLOGY_OVERALL"];
    public DataColumn PATHOLOGY_1_KEYColumn => Columns["PATHOLOGY_1_KEY"];
    public DataColumn PATHOLOGY_2_KEYColumn => Columns["PATHOLOGY_2_KEY"];
    public DataColumn PATHOLOGY_3_KEYColumn => Columns["PATHOLOGY_3_KEY"];
    public PATHOLOGYRow NewPATHOLOGYRow() => NewTypedRow(); public void AddPATHOLOGYRow(PATHOLOGYRow row) => Rows.Add(row); public void RemovePATHOLOGYRow(PATHOLOGYRow row) => Rows.Remove(row);
  }
  public partial class PATHOLOGYRow : TypedRow {
    internal PATHOLOGYRow(DataRowBuilder b) : base(b) { }
    public decimal PATHOLOGY_KEY { get => Get<decimal>("PATHOLOGY_KEY"); set => this["PATHOLOGY_KEY"] = value; } public bool IsPATHOLOGY_KEYNull() => IsNull("PATHOLOGY_KEY"); public void SetPATHOLOGY_KEYNull() => this["PATHOLOGY_KEY"] = DBNull.Value;
    public string PATHOLOGY_OVERALL { get => Get<string>("PATHOLOGY_OVERALL"); set => this["PATHOLOGY_OVERALL"] = value; } public bool IsPATHOLOGY_OVERALLNull() => IsNull("PATHOLOGY_OVERALL"); public void SetPATHOLOGY_OVERALLNull() => this["PATHOLOGY_OVERALL"] = DBNull.Value;
    /// <summary>
    /// The three numbered keys are separate columns, each with its own Is/Set Null pair, so any
    /// subset of them may be unset on a given row.
    /// </summary>
    public decimal PATHOLOGY_1_KEY { get => Get<decimal>("PATHOLOGY_1_KEY"); set => this["PATHOLOGY_1_KEY"] = value; } public bool IsPATHOLOGY_1_KEYNull() => IsNull("PATHOLOGY_1_KEY"); public void SetPATHOLOGY_1_KEYNull() => this["PATHOLOGY_1_KEY"] = DBNull.Value;
    public decimal PATHOLOGY_2_KEY { get => Get<decimal>("PATHOLOGY_2_KEY"); set => this["PATHOLOGY_2_KEY"] = value; } public bool IsPATHOLOGY_2_KEYNull() => IsNull("PATHOLOGY_2_KEY"); public void SetPATHOLOGY_2_KEYNull() => this["PATHOLOGY_2_KEY"] = DBNull.Value;
    public decimal PATHOLOGY_3_KEY { get => Get<decimal>("PATHOLOGY_3_KEY"); set => this["PATHOLOGY_3_KEY"] = value; } public bool IsPATHOLOGY_3_KEYNull() => IsNull("PATHOLOGY_3_KEY"); public void SetPATHOLOGY_3_KEYNull() => this["PATHOLOGY_3_KEY"] = DBNull.Value;
  }
  public VWFINDINGLISTDataTable VWFINDINGLIST => (VWFINDINGLISTDataTable)Tables["VWFINDINGLIST"];
  public partial class VWFINDINGLISTDataTable : TypedTable<VWFINDINGLISTRow> {
    /// <summary>
    /// Pairs a FINDING_KEY with a string SELECTED and a second decimal key, SELECTED_FINDING_KEY.
    /// Like the other tables in this set, it has no key column and no relation.
    /// </summary>
    public VWFINDINGLISTDataTable() : base("VWFINDINGLIST", b => new VWFINDINGLISTRow(b), "FINDING_KEY:d SELECTED:s SELECTED_FINDING_KEY:d", "") { }
    public DataColumn FINDING_KEYColumn => Columns["FINDING_KEY"];
    public DataColumn SELECTEDColumn => Columns["SELECTED"];
    public DataColumn SELECTED_FINDING_KEYColumn => Columns["SELECTED_FINDING_KEY"];
    public VWFINDINGLISTRow NewVWFINDINGLISTRow() => NewTypedRow(); public void AddVWFINDINGLISTRow(VWFINDINGLISTRow row) => Rows.Add(row); public void RemoveVWFINDINGLISTRow(VWFINDINGLISTRow row) => Rows.Remove(row);
  }
  public partial class VWFINDINGLISTRow : TypedRow {
    internal VWFINDINGLISTRow(DataRowBuilder b) : base(b) { }
    public decimal FINDING_KEY { get => Get<decimal>("FINDING_KEY"); set => this["FINDING_KEY"] = value; } public bool IsFINDING_KEYNull() => IsNull("FINDING_KEY"); public void SetFINDING_KEYNull() => this["FINDING_KEY"] = DBNull.Value;
    /// <summary>
    /// SELECTED holds a string, so whatever it marks is compared as text. DBNull is a third state,
    /// separate from any string value.
    /// </summary>
    public string SELECTED { get => Get<string>("SELECTED"); set => this["SELECTED"] = value; } public bool IsSELECTEDNull() => IsNull("SELECTED"); public void SetSELECTEDNull() => this["SELECTED"] = DBNull.Value;
    public decimal SELECTED_FINDING_KEY { get => Get<decimal>("SELECTED_FINDING_KEY"); set => this["SELECTED_FINDING_KEY"] = value; } public bool IsSELECTED_FINDING_KEYNull() => IsNull("SELECTED_FINDING_KEY"); public void SetSELECTED_FINDING_KEYNull() => this["SELECTED_FINDING_KEY"] = DBNull.Value;
  }
}
}
