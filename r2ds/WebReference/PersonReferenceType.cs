// Generated from the table spec of the data layer; the typed data set PersonReferenceType.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class PersonReferenceType : DataSet {
  /// <summary>
  /// Registers the single PERSON_REFERENCE_TYPE table. The accessor below finds it again by that
  /// table name.
  /// </summary>
  public PersonReferenceType() { Schema.Init(this, "PersonReferenceType", new PERSON_REFERENCE_TYPEDataTable()); }
  public PERSON_REFERENCE_TYPEDataTable PERSON_REFERENCE_TYPE => (PERSON_REFERENCE_TYPEDataTable)Tables["PERSON_REFERENCE_TYPE"];
  public partial class PERSON_REFERENCE_TYPEDataTable : TypedTable<PERSON_REFERENCE_TYPERow> {
    /// <summary>
    /// The last argument names PERSON_REFERENCE_TYPE_KEY, unlike the keyless tables in the other
    /// data sets. The FindBy method below searches by that column.
    /// </summary>
    public PERSON_REFERENCE_TYPEDataTable() : base("PERSON_REFERENCE_TYPE", b => new PERSON_REFERENCE_TYPERow(b), "PERSON_REFERENCE_TYPE_KEY:d RESOURCE_ROLE_KEY:d SHOW_IN_SCHEDULER:s", "PERSON_REFERENCE_TYPE_KEY") { }
    public DataColumn PERSON_REFERENCE_TYPE_KEYColumn => Columns["PERSON_REFERENCE_TYPE_KEY"];
    public DataColumn RESOURCE_ROLE_KEYColumn => Columns["RESOURCE_ROLE_KEY"];
    public DataColumn SHOW_IN_SCHEDULERColumn => Columns["SHOW_IN_SCHEDULER"];
    public PERSON_REFERENCE_TYPERow NewPERSON_REFERENCE_TYPERow() => NewTypedRow(); public void AddPERSON_REFERENCE_TYPERow(PERSON_REFERENCE_TYPERow row) => Rows.Add(row); public void RemovePERSON_REFERENCE_TYPERow(PERSON_REFERENCE_TYPERow row) => Rows.Remove(row);
    /// <summary>
    /// Passes the decimal straight to the base Find. For example,
    /// FindByPERSON_REFERENCE_TYPE_KEY(3m) asks for the row whose key column holds 3; Find, not
    /// this method, decides what is returned when no row does.
    /// </summary>
    public PERSON_REFERENCE_TYPERow FindByPERSON_REFERENCE_TYPE_KEY(decimal PERSON_REFERENCE_TYPE_KEY) => Find(PERSON_REFERENCE_TYPE_KEY);
  }
  public partial class PERSON_REFERENCE_TYPERow : TypedRow {
    internal PERSON_REFERENCE_TYPERow(DataRowBuilder b) : base(b) { }
    public decimal PERSON_REFERENCE_TYPE_KEY { get => Get<decimal>("PERSON_REFERENCE_TYPE_KEY"); set => this["PERSON_REFERENCE_TYPE_KEY"] = value; } public bool IsPERSON_REFERENCE_TYPE_KEYNull() => IsNull("PERSON_REFERENCE_TYPE_KEY"); public void SetPERSON_REFERENCE_TYPE_KEYNull() => this["PERSON_REFERENCE_TYPE_KEY"] = DBNull.Value;
    /// <summary>
    /// Decimal, like the RESOURCE_ROLE_KEY column of PersonResource's RESOURCE_ID table, so the two
    /// can be compared without conversion. Check IsRESOURCE_ROLE_KEYNull first.
    /// </summary>
    public decimal RESOURCE_ROLE_KEY { get => Get<decimal>("RESOURCE_ROLE_KEY"); set => this["RESOURCE_ROLE_KEY"] = value; } public bool IsRESOURCE_ROLE_KEYNull() => IsNull("RESOURCE_ROLE_KEY"); public void SetRESOURCE_ROLE_KEYNull() => this["RESOURCE_ROLE_KEY"] = DBNull.Value;
    /// <summary>
    /// Held as a string rather than a bool, so callers compare its text. A DBNull value shows only
    /// through IsSHOW_IN_SCHEDULERNull.
    /// </summary>
    public string SHOW_IN_SCHEDULER { get => Get<string>("SHOW_IN_SCHEDULER"); set => this["SHOW_IN_SCHEDULER"] = value; } public bool IsSHOW_IN_SCHEDULERNull() => IsNull("SHOW_IN_SCHEDULER"); public void SetSHOW_IN_SCHEDULERNull() => this["SHOW_IN_SCHEDULER"] = DBNull.Value;
  }
}
}
