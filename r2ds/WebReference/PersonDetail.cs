// Generated from the table spec of the data layer; the typed data set PersonDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class PersonDetail : DataSet {
  /// <summary>
  /// Both tables go to Schema.Init in one call. ADDRESS and PERSON here are nested in PersonDetail,
  /// so they are separate types from the like-named tables in PersonResource, which have more
  /// columns and a key column.
  /// </summary>
  public PersonDetail() { Schema.Init(this, "PersonDetail", new ADDRESSDataTable(), new PERSONDataTable()); }
  /// <summary>
  /// Looks the table up by name and casts it. The name must match the one given in
  /// ADDRESSDataTable's base constructor; otherwise the DataTableCollection indexer returns null,
  /// and so does this property.
  /// </summary>
  public ADDRESSDataTable ADDRESS => (ADDRESSDataTable)Tables["ADDRESS"];
  public partial class ADDRESSDataTable : TypedTable<ADDRESSRow> {
    /// <summary>
    /// Only four columns, and the last argument names no key column, so there is no
    /// FindByADDRESS_KEY here. PERSON_KEY has the same name and decimal type as the PERSON table's
    /// column, so an address can be matched to a person by comparing the two values.
    /// </summary>
    public ADDRESSDataTable() : base("ADDRESS", b => new ADDRESSRow(b), "PRIMARY:s FAX_NUMBER:s ADDRESS_KEY:d PERSON_KEY:d", "") { }
    /// <summary>
    /// Each column accessor does a name lookup on every call. The DataColumnCollection indexer
    /// returns null for a name that is not in the spec string.
    /// </summary>
    public DataColumn PRIMARYColumn => Columns["PRIMARY"];
    public DataColumn FAX_NUMBERColumn => Columns["FAX_NUMBER"];
    public DataColumn ADDRESS_KEYColumn => Columns["ADDRESS_KEY"];
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    /// <summary>
    /// The lambda passed to the base constructor is how a DataRowBuilder becomes an ADDRESSRow,
    /// which is why NewADDRESSRow can return the typed row. AddADDRESSRow goes through Rows.Add,
    /// which throws if the row already belongs to a table.
    /// </summary>
    public ADDRESSRow NewADDRESSRow() => NewTypedRow(); public void AddADDRESSRow(ADDRESSRow row) => Rows.Add(row); public void RemoveADDRESSRow(ADDRESSRow row) => Rows.Remove(row);
  }
  public partial class ADDRESSRow : TypedRow {
    internal ADDRESSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// PRIMARY is stored as text, not as a bool, so callers compare string values. This class does
    /// not fix which values it holds.
    /// </summary>
    public string PRIMARY { get => Get<string>("PRIMARY"); set => this["PRIMARY"] = value; } public bool IsPRIMARYNull() => IsNull("PRIMARY"); public void SetPRIMARYNull() => this["PRIMARY"] = DBNull.Value;
    public string FAX_NUMBER { get => Get<string>("FAX_NUMBER"); set => this["FAX_NUMBER"] = value; } public bool IsFAX_NUMBERNull() => IsNull("FAX_NUMBER"); public void SetFAX_NUMBERNull() => this["FAX_NUMBER"] = DBNull.Value;
    /// <summary>
    /// A decimal cannot carry a database null, so test IsADDRESS_KEYNull before reading a row that
    /// may lack the key.
    /// </summary>
    public decimal ADDRESS_KEY { get => Get<decimal>("ADDRESS_KEY"); set => this["ADDRESS_KEY"] = value; } public bool IsADDRESS_KEYNull() => IsNull("ADDRESS_KEY"); public void SetADDRESS_KEYNull() => this["ADDRESS_KEY"] = DBNull.Value;
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
  }
  /// <summary>
  /// Fetched by table name and cast, the same way as ADDRESS above.
  /// </summary>
  public PERSONDataTable PERSON => (PERSONDataTable)Tables["PERSON"];
  public partial class PERSONDataTable : TypedTable<PERSONRow> {
    /// <summary>
    /// Seven columns, all :s except PERSON_KEY:d. The empty last argument goes with the absence of
    /// any FindByPERSON_KEY in this data set, so finding a person by key means scanning Rows.
    /// </summary>
    public PERSONDataTable() : base("PERSON", b => new PERSONRow(b), "MOBILE_PHONE_NUMBER:s EDI_LOCATION_NUMBER:s PRIMARY_EMAIL_ADDRESS:s SECONDARY_EMAIL_ADDRESS:s PERSON_KEY:d FIRST_NAME:s LAST_NAME:s", "") { }
    public DataColumn MOBILE_PHONE_NUMBERColumn => Columns["MOBILE_PHONE_NUMBER"];
    public DataColumn EDI_LOCATION_NUMBERColumn => Columns["EDI_LOCATION_NUMBER"];
    public DataColumn PRIMARY_EMAIL_ADDRESSColumn => Columns["PRIMARY_EMAIL_ADDRESS"];
    public DataColumn SECONDARY_EMAIL_ADDRESSColumn => Columns["SECONDARY_EMAIL_ADDRESS"];
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public DataColumn FIRST_NAMEColumn => Columns["FIRST_NAME"];
    public DataColumn LAST_NAMEColumn => Columns["LAST_NAME"];
    /// <summary>
    /// RemovePERSONRow calls Rows.Remove, which takes the row out at once instead of marking it
    /// deleted. A later adapter update therefore has no deletion to see.
    /// </summary>
    public PERSONRow NewPERSONRow() => NewTypedRow(); public void AddPERSONRow(PERSONRow row) => Rows.Add(row); public void RemovePERSONRow(PERSONRow row) => Rows.Remove(row);
  }
  public partial class PERSONRow : TypedRow {
    internal PERSONRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Every string column follows this pattern: the getter reads through Get&lt;string&gt;, the
    /// setter writes the DataRow indexer, and the Is/Set…Null pair tests or writes DBNull.Value. An
    /// empty string is not DBNull, so IsMOBILE_PHONE_NUMBERNull returns false for it.
    /// </summary>
    public string MOBILE_PHONE_NUMBER { get => Get<string>("MOBILE_PHONE_NUMBER"); set => this["MOBILE_PHONE_NUMBER"] = value; } public bool IsMOBILE_PHONE_NUMBERNull() => IsNull("MOBILE_PHONE_NUMBER"); public void SetMOBILE_PHONE_NUMBERNull() => this["MOBILE_PHONE_NUMBER"] = DBNull.Value;
    public string EDI_LOCATION_NUMBER { get => Get<string>("EDI_LOCATION_NUMBER"); set => this["EDI_LOCATION_NUMBER"] = value; } public bool IsEDI_LOCATION_NUMBERNull() => IsNull("EDI_LOCATION_NUMBER"); public void SetEDI_LOCATION_NUMBERNull() => this["EDI_LOCATION_NUMBER"] = DBNull.Value;
    public string PRIMARY_EMAIL_ADDRESS { get => Get<string>("PRIMARY_EMAIL_ADDRESS"); set => this["PRIMARY_EMAIL_ADDRESS"] = value; } public bool IsPRIMARY_EMAIL_ADDRESSNull() => IsNull("PRIMARY_EMAIL_ADDRESS"); public void SetPRIMARY_EMAIL_ADDRESSNull() => this["PRIMARY_EMAIL_ADDRESS"] = DBNull.Value;
    public string SECONDARY_EMAIL_ADDRESS { get => Get<string>("SECONDARY_EMAIL_ADDRESS"); set => this["SECONDARY_EMAIL_ADDRESS"] = value; } public bool IsSECONDARY_EMAIL_ADDRESSNull() => IsNull("SECONDARY_EMAIL_ADDRESS"); public void SetSECONDARY_EMAIL_ADDRESSNull() => this["SECONDARY_EMAIL_ADDRESS"] = DBNull.Value;
    /// <summary>
    /// PERSON_KEY is the only decimal column in this table. Read it only after IsPERSON_KEYNull
    /// returns false.
    /// </summary>
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    public string FIRST_NAME { get => Get<string>("FIRST_NAME"); set => this["FIRST_NAME"] = value; } public bool IsFIRST_NAMENull() => IsNull("FIRST_NAME"); public void SetFIRST_NAMENull() => this["FIRST_NAME"] = DBNull.Value;
    public string LAST_NAME { get => Get<string>("LAST_NAME"); set => this["LAST_NAME"] = value; } public bool IsLAST_NAMENull() => IsNull("LAST_NAME"); public void SetLAST_NAMENull() => this["LAST_NAME"] = DBNull.Value;
  }
}
}
