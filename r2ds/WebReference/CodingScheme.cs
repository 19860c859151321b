// Generated from the table spec of the data layer; the typed data set CodingScheme.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class CodingScheme : DataSet {
  /// <summary>
  /// Schema.Init registers the one table, CODING_SCHEME, which the property below reads back by
  /// name.
  /// </summary>
  public CodingScheme() { Schema.Init(this, "CodingScheme", new CODING_SCHEMEDataTable()); }
  public CODING_SCHEMEDataTable CODING_SCHEME => (CODING_SCHEMEDataTable)Tables["CODING_SCHEME"];
  public partial class CODING_SCHEMEDataTable : TypedTable<CODING_SCHEMERow> {
    /// <summary>
    /// ACTIVE is tagged s and exposed as a string, so it is compared as text, not as bool.
    /// CODING_SCHEME_KEY is a decimal column, but the last argument names no key and the table
    /// offers no FindBy method.
    /// </summary>
    public CODING_SCHEMEDataTable() : base("CODING_SCHEME", b => new CODING_SCHEMERow(b), "ACTIVE:s DESCRIPTION:s CODING_SCHEME_KEY:d CODE:s", "") { }
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn CODING_SCHEME_KEYColumn => Columns["CODING_SCHEME_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    /// <summary>
    /// A row from NewCODING_SCHEMERow is detached until AddCODING_SCHEMERow. Its properties can be
    /// set before it is added, because the setters only write that row's own columns.
    /// </summary>
    public CODING_SCHEMERow NewCODING_SCHEMERow() => NewTypedRow(); public void AddCODING_SCHEMERow(CODING_SCHEMERow row) => Rows.Add(row); public void RemoveCODING_SCHEMERow(CODING_SCHEMERow row) => Rows.Remove(row);
  }
  public partial class CODING_SCHEMERow : TypedRow {
    internal CODING_SCHEMERow(DataRowBuilder b) : base(b) { }
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    public decimal CODING_SCHEME_KEY { get => Get<decimal>("CODING_SCHEME_KEY"); set => this["CODING_SCHEME_KEY"] = value; } public bool IsCODING_SCHEME_KEYNull() => IsNull("CODING_SCHEME_KEY"); public void SetCODING_SCHEME_KEYNull() => this["CODING_SCHEME_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
  }
}
}
