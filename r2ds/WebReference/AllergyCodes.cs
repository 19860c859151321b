// Generated from the table spec of the data layer; the typed data set AllergyCodes.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class AllergyCodes : DataSet {
  /// <summary>
  /// The set holds one table, ALLERGY_CODE, which is built through Schema in this constructor.
  /// </summary>
  public AllergyCodes() { Schema.Init(this, "AllergyCodes", new ALLERGY_CODEDataTable()); }
  /// <summary>
  /// The table is found by name on each access; the cast holds because the constructor put this
  /// class under that name.
  /// </summary>
  public ALLERGY_CODEDataTable ALLERGY_CODE => (ALLERGY_CODEDataTable)Tables["ALLERGY_CODE"];
  public partial class ALLERGY_CODEDataTable : TypedTable<ALLERGY_CODERow> {
    /// <summary>
    /// The key argument is empty, so this table has no primary key and no auto-numbering.
    /// ALLERGY_CODE_KEY starts as DBNull on a new row, duplicates are accepted and Find cannot be
    /// used.
    /// </summary>
    public ALLERGY_CODEDataTable() : base("ALLERGY_CODE", b => new ALLERGY_CODERow(b), "ALLERGY_CODE_KEY:d CODE:s DESCRIPTION:s ACTIVE:s", "") { }
    public DataColumn ALLERGY_CODE_KEYColumn => Columns["ALLERGY_CODE_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    /// <summary>
    /// New rows stay detached until AddALLERGY_CODERow, and removal drops them outright rather than
    /// marking them Deleted.
    /// </summary>
    public ALLERGY_CODERow NewALLERGY_CODERow() => NewTypedRow(); public void AddALLERGY_CODERow(ALLERGY_CODERow row) => Rows.Add(row); public void RemoveALLERGY_CODERow(ALLERGY_CODERow row) => Rows.Remove(row);
  }
  public partial class ALLERGY_CODERow : TypedRow {
    internal ALLERGY_CODERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Reading ALLERGY_CODE_KEY where it was never set throws StrongTypingException, so test
    /// IsALLERGY_CODE_KEYNull first.
    /// </summary>
    public decimal ALLERGY_CODE_KEY { get => Get<decimal>("ALLERGY_CODE_KEY"); set => this["ALLERGY_CODE_KEY"] = value; } public bool IsALLERGY_CODE_KEYNull() => IsNull("ALLERGY_CODE_KEY"); public void SetALLERGY_CODE_KEYNull() => this["ALLERGY_CODE_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is held as a string column, not a bool.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
}
}
