// Generated from the table spec of the data layer; the typed data set PatientFolderDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class PatientFolderDetail : DataSet {
  /// <summary>
  /// Registers the PATIENT_FOLDER table with the set. The PATIENT_FOLDER property below finds it
  /// again by the name given to the table's base constructor, so those two strings must stay equal.
  /// </summary>
  public PatientFolderDetail() { Schema.Init(this, "PatientFolderDetail", new PATIENT_FOLDERDataTable()); }
  public PATIENT_FOLDERDataTable PATIENT_FOLDER => (PATIENT_FOLDERDataTable)Tables["PATIENT_FOLDER"];
  public partial class PATIENT_FOLDERDataTable : TypedTable<PATIENT_FOLDERRow> {
    /// <summary>
    /// The spec lists name:tag pairs, and each tag matches a row property's type: d goes with
    /// decimal and s with string. The last argument is empty, so no key column is named and this
    /// table has no FindBy method.
    /// </summary>
    public PATIENT_FOLDERDataTable() : base("PATIENT_FOLDER", b => new PATIENT_FOLDERRow(b), "PATIENT_FOLDER_KEY:d PATIENT_PERSON_KEY:d NAME:s", "") { }
    public DataColumn PATIENT_FOLDER_KEYColumn => Columns["PATIENT_FOLDER_KEY"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public DataColumn NAMEColumn => Columns["NAME"];
    /// <summary>
    /// RemovePATIENT_FOLDERRow goes through Rows.Remove, which deletes the row and accepts the
    /// change in one step, so no pending delete is kept for a later update.
    /// </summary>
    public PATIENT_FOLDERRow NewPATIENT_FOLDERRow() => NewTypedRow(); public void AddPATIENT_FOLDERRow(PATIENT_FOLDERRow row) => Rows.Add(row); public void RemovePATIENT_FOLDERRow(PATIENT_FOLDERRow row) => Rows.Remove(row);
  }
  public partial class PATIENT_FOLDERRow : TypedRow {
    internal PATIENT_FOLDERRow(DataRowBuilder b) : base(b) { }
    public decimal PATIENT_FOLDER_KEY { get => Get<decimal>("PATIENT_FOLDER_KEY"); set => this["PATIENT_FOLDER_KEY"] = value; } public bool IsPATIENT_FOLDER_KEYNull() => IsNull("PATIENT_FOLDER_KEY"); public void SetPATIENT_FOLDER_KEYNull() => this["PATIENT_FOLDER_KEY"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
  }
}
}
