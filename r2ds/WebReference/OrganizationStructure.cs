// Generated from the table spec of the data layer; the typed data set OrganizationStructure.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class OrganizationStructure : DataSet {
  /// <summary>
  /// Init receives the set's name and its one table. The Rel call links PARENT_ORG_STRUCTURE_KEY to
  /// ORG_STRUCTURE_KEY inside that same table, so the rows form a tree. For example, a row with
  /// PARENT_ORG_STRUCTURE_KEY 3 sits under the row whose ORG_STRUCTURE_KEY is 3. The arguments run
  /// parent table and column first, then child table and column, as in the PPS_ITEM relation in
  /// PPSDetail.
  /// </summary>
  public OrganizationStructure() { Schema.Init(this, "OrganizationStructure", new ORG_STRUCTUREDataTable()); Schema.Rel(this, "ORG_STRUCTURE", "ORG_STRUCTURE_KEY", "ORG_STRUCTURE", "PARENT_ORG_STRUCTURE_KEY"); }
  /// <summary>
  /// Tables is indexed by name, so this string must equal the name the table passes to its base
  /// constructor. With any other name the DataSet indexer yields null, and the property returns
  /// null.
  /// </summary>
  public ORG_STRUCTUREDataTable ORG_STRUCTURE => (ORG_STRUCTUREDataTable)Tables["ORG_STRUCTURE"];
  public partial class ORG_STRUCTUREDataTable : TypedTable<ORG_STRUCTURERow> {
    /// <summary>
    /// The spec lists each column as name:letter. The row class reads d columns as decimal and s
    /// columns as string. The last argument makes ORG_STRUCTURE_KEY the key that
    /// FindByORG_STRUCTURE_KEY searches on.
    /// </summary>
    public ORG_STRUCTUREDataTable() : base("ORG_STRUCTURE", b => new ORG_STRUCTURERow(b), "ORG_STRUCTURE_KEY:d CODE:s DESCRIPTION:s PARENT_ORG_STRUCTURE_KEY:d ALLOW_PROTOCOLS:s FACILITY_FLAG:s", "ORG_STRUCTURE_KEY") { }
    /// <summary>
    /// Each accessor indexes Columns by name, and gets null if the name no longer matches the spec
    /// string, so renaming a column means changing both places.
    /// </summary>
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn PARENT_ORG_STRUCTURE_KEYColumn => Columns["PARENT_ORG_STRUCTURE_KEY"];
    public DataColumn ORG_STRUCTURE_KEYColumn => Columns["ORG_STRUCTURE_KEY"];
    public DataColumn ALLOW_PROTOCOLSColumn => Columns["ALLOW_PROTOCOLS"];
    public DataColumn FACILITY_FLAGColumn => Columns["FACILITY_FLAG"];
    /// <summary>
    /// Rows.Add rejects a row that already belongs to a table. Rows.Remove drops the row outright
    /// instead of marking it Deleted, so no pending deletion is left behind.
    /// </summary>
    public ORG_STRUCTURERow NewORG_STRUCTURERow() => NewTypedRow(); public void AddORG_STRUCTURERow(ORG_STRUCTURERow row) => Rows.Add(row); public void RemoveORG_STRUCTURERow(ORG_STRUCTURERow row) => Rows.Remove(row);
    /// <summary>
    /// The argument goes straight to Find and must be a decimal, such as 3m, to match the d type of
    /// the key column.
    /// </summary>
    public ORG_STRUCTURERow FindByORG_STRUCTURE_KEY(decimal ORG_STRUCTURE_KEY) => Find(ORG_STRUCTURE_KEY);
  }
  public partial class ORG_STRUCTURERow : TypedRow {
    internal ORG_STRUCTURERow(DataRowBuilder b) : base(b) { }
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// A row with no parent holds DBNull here, and the decimal property cannot express that. Test
    /// IsPARENT_ORG_STRUCTURE_KEYNull before reading it, and use SetPARENT_ORG_STRUCTURE_KEYNull to
    /// detach a row.
    /// </summary>
    public decimal PARENT_ORG_STRUCTURE_KEY { get => Get<decimal>("PARENT_ORG_STRUCTURE_KEY"); set => this["PARENT_ORG_STRUCTURE_KEY"] = value; } public bool IsPARENT_ORG_STRUCTURE_KEYNull() => IsNull("PARENT_ORG_STRUCTURE_KEY"); public void SetPARENT_ORG_STRUCTURE_KEYNull() => this["PARENT_ORG_STRUCTURE_KEY"] = DBNull.Value;
    public decimal ORG_STRUCTURE_KEY { get => Get<decimal>("ORG_STRUCTURE_KEY"); set => this["ORG_STRUCTURE_KEY"] = value; } public bool IsORG_STRUCTURE_KEYNull() => IsNull("ORG_STRUCTURE_KEY"); public void SetORG_STRUCTURE_KEYNull() => this["ORG_STRUCTURE_KEY"] = DBNull.Value;
    public string ALLOW_PROTOCOLS { get => Get<string>("ALLOW_PROTOCOLS"); set => this["ALLOW_PROTOCOLS"] = value; } public bool IsALLOW_PROTOCOLSNull() => IsNull("ALLOW_PROTOCOLS"); public void SetALLOW_PROTOCOLSNull() => this["ALLOW_PROTOCOLS"] = DBNull.Value;
    public string FACILITY_FLAG { get => Get<string>("FACILITY_FLAG"); set => this["FACILITY_FLAG"] = value; } public bool IsFACILITY_FLAGNull() => IsNull("FACILITY_FLAG"); public void SetFACILITY_FLAGNull() => this["FACILITY_FLAG"] = DBNull.Value;
  }
}
}
