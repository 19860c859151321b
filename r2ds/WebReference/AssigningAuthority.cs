// Generated from the table spec of the data layer; the typed data set AssigningAuthority.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class AssigningAuthority : DataSet {
  /// <summary>
  /// Schema.Init receives the data set, its name and its single table instance. The
  /// ASSIGNING_AUTHORITY property below reads that table back by name, so the name given to the
  /// table constructor and the name the property looks up must stay identical.
  /// </summary>
  public AssigningAuthority() { Schema.Init(this, "AssigningAuthority", new ASSIGNING_AUTHORITYDataTable()); }
  public ASSIGNING_AUTHORITYDataTable ASSIGNING_AUTHORITY => (ASSIGNING_AUTHORITYDataTable)Tables["ASSIGNING_AUTHORITY"];
  public partial class ASSIGNING_AUTHORITYDataTable : TypedTable<ASSIGNING_AUTHORITYRow> {
    /// <summary>
    /// Each spec entry pairs a column name with a tag, and the tags match the row property types: d
    /// columns are read as decimal and s columns as string. The last argument names
    /// ASSIGNING_AUTHORITY_KEY, and this table goes with a FindBy method on that column.
    /// </summary>
    public ASSIGNING_AUTHORITYDataTable() : base("ASSIGNING_AUTHORITY", b => new ASSIGNING_AUTHORITYRow(b), "ASSIGNING_AUTHORITY_KEY:d DISPLAY_NAME:s", "ASSIGNING_AUTHORITY_KEY") { }
    public DataColumn ASSIGNING_AUTHORITY_KEYColumn => Columns["ASSIGNING_AUTHORITY_KEY"];
    public DataColumn DISPLAY_NAMEColumn => Columns["DISPLAY_NAME"];
    public ASSIGNING_AUTHORITYRow NewASSIGNING_AUTHORITYRow() => NewTypedRow(); public void AddASSIGNING_AUTHORITYRow(ASSIGNING_AUTHORITYRow row) => Rows.Add(row); public void RemoveASSIGNING_AUTHORITYRow(ASSIGNING_AUTHORITYRow row) => Rows.Remove(row);
    public ASSIGNING_AUTHORITYRow FindByASSIGNING_AUTHORITY_KEY(decimal ASSIGNING_AUTHORITY_KEY) => Find(ASSIGNING_AUTHORITY_KEY);
  }
  public partial class ASSIGNING_AUTHORITYRow : TypedRow {
    internal ASSIGNING_AUTHORITYRow(DataRowBuilder b) : base(b) { }
    public decimal ASSIGNING_AUTHORITY_KEY { get => Get<decimal>("ASSIGNING_AUTHORITY_KEY"); set => this["ASSIGNING_AUTHORITY_KEY"] = value; } public bool IsASSIGNING_AUTHORITY_KEYNull() => IsNull("ASSIGNING_AUTHORITY_KEY"); public void SetASSIGNING_AUTHORITY_KEYNull() => this["ASSIGNING_AUTHORITY_KEY"] = DBNull.Value;
    public string DISPLAY_NAME { get => Get<string>("DISPLAY_NAME"); set => this["DISPLAY_NAME"] = value; } public bool IsDISPLAY_NAMENull() => IsNull("DISPLAY_NAME"); public void SetDISPLAY_NAMENull() => this["DISPLAY_NAME"] = DBNull.Value;
  }
}
}
