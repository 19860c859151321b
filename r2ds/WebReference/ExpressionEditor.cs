// Generated from the table spec of the data layer; the typed data set ExpressionEditor.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ExpressionEditor : DataSet {
  public ExpressionEditor() { Schema.Init(this, "ExpressionEditor", new EXPRESSION_EDITORDataTable()); }
  public EXPRESSION_EDITORDataTable EXPRESSION_EDITOR => (EXPRESSION_EDITORDataTable)Tables["EXPRESSION_EDITOR"];
  public partial class EXPRESSION_EDITORDataTable : TypedTable<EXPRESSION_EDITORRow> {
    /// <summary>
    /// Each spec entry pairs a column name with a type letter after a colon. Here the two :s
    /// entries line up with the string properties of the row class and :d with the decimal one.
    /// Adding a name to the spec gives no typed property unless one is also written in the row
    /// class.
    /// </summary>
    public EXPRESSION_EDITORDataTable() : base("EXPRESSION_EDITOR", b => new EXPRESSION_EDITORRow(b), "CUSTOM_FUNCTION:s NAME:s EXPRESSION_EDITOR_KEY:d", "") { }
    public DataColumn CUSTOM_FUNCTIONColumn => Columns["CUSTOM_FUNCTION"];
    public DataColumn NAMEColumn => Columns["NAME"];
    public DataColumn EXPRESSION_EDITOR_KEYColumn => Columns["EXPRESSION_EDITOR_KEY"];
    /// <summary>
    /// AddEXPRESSION_EDITORRow goes through DataRowCollection.Add, which throws ArgumentException
    /// for a row that already belongs to a table. RemoveEXPRESSION_EDITORRow drops the row
    /// outright, unlike DataRow.Delete, so GetChanges reports no deletion for it.
    /// </summary>
    public EXPRESSION_EDITORRow NewEXPRESSION_EDITORRow() => NewTypedRow(); public void AddEXPRESSION_EDITORRow(EXPRESSION_EDITORRow row) => Rows.Add(row); public void RemoveEXPRESSION_EDITORRow(EXPRESSION_EDITORRow row) => Rows.Remove(row);
  }
  public partial class EXPRESSION_EDITORRow : TypedRow {
    internal EXPRESSION_EDITORRow(DataRowBuilder b) : base(b) { }
    public string CUSTOM_FUNCTION { get => Get<string>("CUSTOM_FUNCTION"); set => this["CUSTOM_FUNCTION"] = value; } public bool IsCUSTOM_FUNCTIONNull() => IsNull("CUSTOM_FUNCTION"); public void SetCUSTOM_FUNCTIONNull() => this["CUSTOM_FUNCTION"] = DBNull.Value;
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
    /// <summary>
    /// Because decimal cannot hold null, IsEXPRESSION_EDITOR_KEYNull is the only way here to tell a
    /// missing key from one that is zero.
    /// </summary>
    public decimal EXPRESSION_EDITOR_KEY { get => Get<decimal>("EXPRESSION_EDITOR_KEY"); set => this["EXPRESSION_EDITOR_KEY"] = value; } public bool IsEXPRESSION_EDITOR_KEYNull() => IsNull("EXPRESSION_EDITOR_KEY"); public void SetEXPRESSION_EDITOR_KEYNull() => this["EXPRESSION_EDITOR_KEY"] = DBNull.Value;
  }
}
}
