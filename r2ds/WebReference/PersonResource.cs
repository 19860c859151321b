// Generated from the table spec of the data layer; the typed data set PersonResource.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class PersonResource : DataSet {
  /// <summary>
  /// Registers three tables, ADDRESS, PERSON and RESOURCE_ID, in one call, each keyed on its own
  /// column. All three carry a decimal PERSON_KEY, so one person's addresses and resource IDs can
  /// be gathered by comparing that value.
  /// </summary>
  public PersonResource() { Schema.Init(this, "PersonResource", new ADDRESSDataTable(), new PERSONDataTable(), new RESOURCE_IDDataTable()); }
  /// <summary>
  /// This ADDRESS is PersonResource.ADDRESSDataTable, not the four-column table of the same name in
  /// PersonDetail. The two are unrelated nested types, so neither can be cast to the other.
  /// </summary>
  public ADDRESSDataTable ADDRESS => (ADDRESSDataTable)Tables["ADDRESS"];
  public partial class ADDRESSDataTable : TypedTable<ADDRESSRow> {
    /// <summary>
    /// Fifteen columns; :t marks LAST_UPDATED as DateTime, :d decimal and :s string. ADDRESS_KEY is
    /// named last as the key column, and FindByADDRESS_KEY relies on that.
    /// </summary>
    public ADDRESSDataTable() : base("ADDRESS", b => new ADDRESSRow(b), "PERSON_KEY:d PRIMARY:s ADDRESS_KEY:d SEQUENCE_ID:d LAST_UPDATED:t ADDRESS_USAGE_KEY:d CITY:s COUNTRY:s DESCRIPTION:s FAX_NUMBER:s OTHER_DESIGNATION:s PHONE_NUMBER:s POSTAL_CODE:s PROVINCE:s STREET_ADDRESS:s", "ADDRESS_KEY") { }
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public DataColumn PRIMARYColumn => Columns["PRIMARY"];
    public DataColumn ADDRESS_KEYColumn => Columns["ADDRESS_KEY"];
    public DataColumn SEQUENCE_IDColumn => Columns["SEQUENCE_ID"];
    /// <summary>
    /// Accessor for the only DateTime column in this table.
    /// </summary>
    public DataColumn LAST_UPDATEDColumn => Columns["LAST_UPDATED"];
    public DataColumn ADDRESS_USAGE_KEYColumn => Columns["ADDRESS_USAGE_KEY"];
    public DataColumn CITYColumn => Columns["CITY"];
    public DataColumn COUNTRYColumn => Columns["COUNTRY"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn FAX_NUMBERColumn => Columns["FAX_NUMBER"];
    public DataColumn OTHER_DESIGNATIONColumn => Columns["OTHER_DESIGNATION"];
    public DataColumn PHONE_NUMBERColumn => Columns["PHONE_NUMBER"];
    public DataColumn POSTAL_CODEColumn => Columns["POSTAL_CODE"];
    public DataColumn PROVINCEColumn => Columns["PROVINCE"];
    public DataColumn STREET_ADDRESSColumn => Columns["STREET_ADDRESS"];
    /// <summary>
    /// AddADDRESSRow goes through Rows.Add, which throws if the row is already in a table.
    /// RemoveADDRESSRow uses Rows.Remove, which drops the row at once and leaves no deleted row for
    /// a later update.
    /// </summary>
    public ADDRESSRow NewADDRESSRow() => NewTypedRow(); public void AddADDRESSRow(ADDRESSRow row) => Rows.Add(row); public void RemoveADDRESSRow(ADDRESSRow row) => Rows.Remove(row);
    /// <summary>
    /// For example, FindByADDRESS_KEY(17m) passes 17 to the base Find, which searches the
    /// ADDRESS_KEY column named in the constructor. The base Find decides what a missing key
    /// returns.
    /// </summary>
    public ADDRESSRow FindByADDRESS_KEY(decimal ADDRESS_KEY) => Find(ADDRESS_KEY);
  }
  public partial class ADDRESSRow : TypedRow {
    internal ADDRESSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Once IsPERSON_KEYNull is false, this value can go to
    /// PERSON.FindByPERSON_KEY(address.PERSON_KEY) to reach the PERSON row with the same key in
    /// this data set.
    /// </summary>
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    /// <summary>
    /// PRIMARY is text rather than a bool; this class does not fix which values it holds.
    /// </summary>
    public string PRIMARY { get => Get<string>("PRIMARY"); set => this["PRIMARY"] = value; } public bool IsPRIMARYNull() => IsNull("PRIMARY"); public void SetPRIMARYNull() => this["PRIMARY"] = DBNull.Value;
    public decimal ADDRESS_KEY { get => Get<decimal>("ADDRESS_KEY"); set => this["ADDRESS_KEY"] = value; } public bool IsADDRESS_KEYNull() => IsNull("ADDRESS_KEY"); public void SetADDRESS_KEYNull() => this["ADDRESS_KEY"] = DBNull.Value;
    /// <summary>
    /// SEQUENCE_ID is decimal. Converting it to int drops any fraction and throws an
    /// OverflowException above Int32.MaxValue, so keep it decimal when comparing or sorting.
    /// </summary>
    public decimal SEQUENCE_ID { get => Get<decimal>("SEQUENCE_ID"); set => this["SEQUENCE_ID"] = value; } public bool IsSEQUENCE_IDNull() => IsNull("SEQUENCE_ID"); public void SetSEQUENCE_IDNull() => this["SEQUENCE_ID"] = DBNull.Value;
    /// <summary>
    /// DateTime is a value type and cannot be null. Test IsLAST_UPDATEDNull before using the getter
    /// on a row that may lack the value.
    /// </summary>
    public DateTime LAST_UPDATED { get => Get<DateTime>("LAST_UPDATED"); set => this["LAST_UPDATED"] = value; } public bool IsLAST_UPDATEDNull() => IsNull("LAST_UPDATED"); public void SetLAST_UPDATEDNull() => this["LAST_UPDATED"] = DBNull.Value;
    /// <summary>
    /// ADDRESS_USAGE_KEY is a decimal key column, but no table in this data set is keyed on it.
    /// </summary>
    public decimal ADDRESS_USAGE_KEY { get => Get<decimal>("ADDRESS_USAGE_KEY"); set => this["ADDRESS_USAGE_KEY"] = value; } public bool IsADDRESS_USAGE_KEYNull() => IsNull("ADDRESS_USAGE_KEY"); public void SetADDRESS_USAGE_KEYNull() => this["ADDRESS_USAGE_KEY"] = DBNull.Value;
    /// <summary>
    /// CITY through STREET_ADDRESS use the same get/set/null pattern. An empty string is stored as
    /// text, not as DBNull, so the matching Is…Null returns false for it.
    /// </summary>
    public string CITY { get => Get<string>("CITY"); set => this["CITY"] = value; } public bool IsCITYNull() => IsNull("CITY"); public void SetCITYNull() => this["CITY"] = DBNull.Value;
    public string COUNTRY { get => Get<string>("COUNTRY"); set => this["COUNTRY"] = value; } public bool IsCOUNTRYNull() => IsNull("COUNTRY"); public void SetCOUNTRYNull() => this["COUNTRY"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    public string FAX_NUMBER { get => Get<string>("FAX_NUMBER"); set => this["FAX_NUMBER"] = value; } public bool IsFAX_NUMBERNull() => IsNull("FAX_NUMBER"); public void SetFAX_NUMBERNull() => this["FAX_NUMBER"] = DBNull.Value;
    public string OTHER_DESIGNATION { get => Get<string>("OTHER_DESIGNATION"); set => this["OTHER_DESIGNATION"] = value; } public bool IsOTHER_DESIGNATIONNull() => IsNull("OTHER_DESIGNATION"); public void SetOTHER_DESIGNATIONNull() => this["OTHER_DESIGNATION"] = DBNull.Value;
    public string PHONE_NUMBER { get => Get<string>("PHONE_NUMBER"); set => this["PHONE_NUMBER"] = value; } public bool IsPHONE_NUMBERNull() => IsNull("PHONE_NUMBER"); public void SetPHONE_NUMBERNull() => this["PHONE_NUMBER"] = DBNull.Value;
    public string POSTAL_CODE { get => Get<string>("POSTAL_CODE"); set => this["POSTAL_CODE"] = value; } public bool IsPOSTAL_CODENull() => IsNull("POSTAL_CODE"); public void SetPOSTAL_CODENull() => this["POSTAL_CODE"] = DBNull.Value;
    public string PROVINCE { get => Get<string>("PROVINCE"); set => this["PROVINCE"] = value; } public bool IsPROVINCENull() => IsNull("PROVINCE"); public void SetPROVINCENull() => this["PROVINCE"] = DBNull.Value;
    public string STREET_ADDRESS { get => Get<string>("STREET_ADDRESS"); set => this["STREET_ADDRESS"] = value; } public bool IsSTREET_ADDRESSNull() => IsNull("STREET_ADDRESS"); public void SetSTREET_ADDRESSNull() => this["STREET_ADDRESS"] = DBNull.Value;
  }
  /// <summary>
  /// Fetched by table name and cast. The name must match the one given in PERSONDataTable's
  /// constructor.
  /// </summary>
  public PERSONDataTable PERSON => (PERSONDataTable)Tables["PERSON"];
  public partial class PERSONDataTable : TypedTable<PERSONRow> {
    /// <summary>
    /// Eight columns keyed on PERSON_KEY. BIRTH_DATE is the :t (DateTime) column and GENDER_KEY is
    /// a decimal.
    /// </summary>
    public PERSONDataTable() : base("PERSON", b => new PERSONRow(b), "PERSON_KEY:d FIRST_NAME:s LAST_NAME:s BIRTH_DATE:t GENDER_KEY:d MIDDLE_NAME:s MOBILE_PHONE_NUMBER:s PRIMARY_EMAIL_ADDRESS:s", "PERSON_KEY") { }
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public DataColumn FIRST_NAMEColumn => Columns["FIRST_NAME"];
    public DataColumn LAST_NAMEColumn => Columns["LAST_NAME"];
    public DataColumn BIRTH_DATEColumn => Columns["BIRTH_DATE"];
    public DataColumn GENDER_KEYColumn => Columns["GENDER_KEY"];
    public DataColumn MIDDLE_NAMEColumn => Columns["MIDDLE_NAME"];
    public DataColumn MOBILE_PHONE_NUMBERColumn => Columns["MOBILE_PHONE_NUMBER"];
    public DataColumn PRIMARY_EMAIL_ADDRESSColumn => Columns["PRIMARY_EMAIL_ADDRESS"];
    /// <summary>
    /// NewPERSONRow returns the typed row built by the factory lambda. AddPERSONRow and
    /// RemovePERSONRow go straight to Rows.Add and Rows.Remove.
    /// </summary>
    public PERSONRow NewPERSONRow() => NewTypedRow(); public void AddPERSONRow(PERSONRow row) => Rows.Add(row); public void RemovePERSONRow(PERSONRow row) => Rows.Remove(row);
    /// <summary>
    /// ADDRESS and RESOURCE_ID rows reach their person through this lookup. For example, a
    /// RESOURCE_ID row whose PERSON_KEY is 5 leads to FindByPERSON_KEY(5m), which the base Find
    /// answers by searching PERSON_KEY.
    /// </summary>
    public PERSONRow FindByPERSON_KEY(decimal PERSON_KEY) => Find(PERSON_KEY);
  }
  public partial class PERSONRow : TypedRow {
    internal PERSONRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Check IsPERSON_KEYNull before reading; a decimal cannot hold DBNull.
    /// </summary>
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    public string FIRST_NAME { get => Get<string>("FIRST_NAME"); set => this["FIRST_NAME"] = value; } public bool IsFIRST_NAMENull() => IsNull("FIRST_NAME"); public void SetFIRST_NAMENull() => this["FIRST_NAME"] = DBNull.Value;
    public string LAST_NAME { get => Get<string>("LAST_NAME"); set => this["LAST_NAME"] = value; } public bool IsLAST_NAMENull() => IsNull("LAST_NAME"); public void SetLAST_NAMENull() => this["LAST_NAME"] = DBNull.Value;
    /// <summary>
    /// BIRTH_DATE is a non-nullable DateTime. Find a missing birth date with IsBIRTH_DATENull
    /// before calling the getter.
    /// </summary>
    public DateTime BIRTH_DATE { get => Get<DateTime>("BIRTH_DATE"); set => this["BIRTH_DATE"] = value; } public bool IsBIRTH_DATENull() => IsNull("BIRTH_DATE"); public void SetBIRTH_DATENull() => this["BIRTH_DATE"] = DBNull.Value;
    /// <summary>
    /// GENDER_KEY is a decimal key column; no table in this data set is keyed on it.
    /// </summary>
    public decimal GENDER_KEY { get => Get<decimal>("GENDER_KEY"); set => this["GENDER_KEY"] = value; } public bool IsGENDER_KEYNull() => IsNull("GENDER_KEY"); public void SetGENDER_KEYNull() => this["GENDER_KEY"] = DBNull.Value;
    public string MIDDLE_NAME { get => Get<string>("MIDDLE_NAME"); set => this["MIDDLE_NAME"] = value; } public bool IsMIDDLE_NAMENull() => IsNull("MIDDLE_NAME"); public void SetMIDDLE_NAMENull() => this["MIDDLE_NAME"] = DBNull.Value;
    public string MOBILE_PHONE_NUMBER { get => Get<string>("MOBILE_PHONE_NUMBER"); set => this["MOBILE_PHONE_NUMBER"] = value; } public bool IsMOBILE_PHONE_NUMBERNull() => IsNull("MOBILE_PHONE_NUMBER"); public void SetMOBILE_PHONE_NUMBERNull() => this["MOBILE_PHONE_NUMBER"] = DBNull.Value;
    public string PRIMARY_EMAIL_ADDRESS { get => Get<string>("PRIMARY_EMAIL_ADDRESS"); set => this["PRIMARY_EMAIL_ADDRESS"] = value; } public bool IsPRIMARY_EMAIL_ADDRESSNull() => IsNull("PRIMARY_EMAIL_ADDRESS"); public void SetPRIMARY_EMAIL_ADDRESSNull() => this["PRIMARY_EMAIL_ADDRESS"] = DBNull.Value;
  }
  /// <summary>
  /// The table and one of its decimal columns are both named RESOURCE_ID. This property returns the
  /// table, while RESOURCE_IDRow.RESOURCE_ID returns a column value.
  /// </summary>
  public RESOURCE_IDDataTable RESOURCE_ID => (RESOURCE_IDDataTable)Tables["RESOURCE_ID"];
  public partial class RESOURCE_IDDataTable : TypedTable<RESOURCE_IDRow> {
    /// <summary>
    /// Seven columns keyed on RESOURCE_ID_KEY, not on RESOURCE_ID. FindByRESOURCE_ID_KEY therefore
    /// searches the key column, and finding rows by their RESOURCE_ID value needs a scan of Rows.
    /// </summary>
    public RESOURCE_IDDataTable() : base("RESOURCE_ID", b => new RESOURCE_IDRow(b), "PERSON_KEY:d RESOURCE_ID:d RESOURCE_ROLE_KEY:d ORG_STRUCTURE_KEY:d ASSIGNING_AUTHORITY:s RESOURCE_ID_KEY:d ACTIVE:s", "RESOURCE_ID_KEY") { }
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    /// <summary>
    /// Accessor for the RESOURCE_ID value column, which is distinct from RESOURCE_ID_KEYColumn
    /// below.
    /// </summary>
    public DataColumn RESOURCE_IDColumn => Columns["RESOURCE_ID"];
    public DataColumn RESOURCE_ROLE_KEYColumn => Columns["RESOURCE_ROLE_KEY"];
    public DataColumn ORG_STRUCTURE_KEYColumn => Columns["ORG_STRUCTURE_KEY"];
    public DataColumn ASSIGNING_AUTHORITYColumn => Columns["ASSIGNING_AUTHORITY"];
    public DataColumn RESOURCE_ID_KEYColumn => Columns["RESOURCE_ID_KEY"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    /// <summary>
    /// Rows.Add throws for a row that already belongs to a table. Rows.Remove takes the row out
    /// immediately, with no deleted state left behind.
    /// </summary>
    public RESOURCE_IDRow NewRESOURCE_IDRow() => NewTypedRow(); public void AddRESOURCE_IDRow(RESOURCE_IDRow row) => Rows.Add(row); public void RemoveRESOURCE_IDRow(RESOURCE_IDRow row) => Rows.Remove(row);
    /// <summary>
    /// For example, FindByRESOURCE_ID_KEY(9m) searches RESOURCE_ID_KEY for 9. A row whose
    /// RESOURCE_ID column is 9 is not what it matches.
    /// </summary>
    public RESOURCE_IDRow FindByRESOURCE_ID_KEY(decimal RESOURCE_ID_KEY) => Find(RESOURCE_ID_KEY);
  }
  public partial class RESOURCE_IDRow : TypedRow {
    internal RESOURCE_IDRow(DataRowBuilder b) : base(b) { }
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    public decimal RESOURCE_ID { get => Get<decimal>("RESOURCE_ID"); set => this["RESOURCE_ID"] = value; } public bool IsRESOURCE_IDNull() => IsNull("RESOURCE_ID"); public void SetRESOURCE_IDNull() => this["RESOURCE_ID"] = DBNull.Value;
    /// <summary>
    /// Decimal, the same type as PersonReferenceType's RESOURCE_ROLE_KEY, so the values compare
    /// directly once both Is…Null checks are false.
    /// </summary>
    public decimal RESOURCE_ROLE_KEY { get => Get<decimal>("RESOURCE_ROLE_KEY"); set => this["RESOURCE_ROLE_KEY"] = value; } public bool IsRESOURCE_ROLE_KEYNull() => IsNull("RESOURCE_ROLE_KEY"); public void SetRESOURCE_ROLE_KEYNull() => this["RESOURCE_ROLE_KEY"] = DBNull.Value;
    public decimal ORG_STRUCTURE_KEY { get => Get<decimal>("ORG_STRUCTURE_KEY"); set => this["ORG_STRUCTURE_KEY"] = value; } public bool IsORG_STRUCTURE_KEYNull() => IsNull("ORG_STRUCTURE_KEY"); public void SetORG_STRUCTURE_KEYNull() => this["ORG_STRUCTURE_KEY"] = DBNull.Value;
    /// <summary>
    /// ASSIGNING_AUTHORITY is plain text; nothing in this class checks its form.
    /// </summary>
    public string ASSIGNING_AUTHORITY { get => Get<string>("ASSIGNING_AUTHORITY"); set => this["ASSIGNING_AUTHORITY"] = value; } public bool IsASSIGNING_AUTHORITYNull() => IsNull("ASSIGNING_AUTHORITY"); public void SetASSIGNING_AUTHORITYNull() => this["ASSIGNING_AUTHORITY"] = DBNull.Value;
    public decimal RESOURCE_ID_KEY { get => Get<decimal>("RESOURCE_ID_KEY"); set => this["RESOURCE_ID_KEY"] = value; } public bool IsRESOURCE_ID_KEYNull() => IsNull("RESOURCE_ID_KEY"); public void SetRESOURCE_ID_KEYNull() => this["RESOURCE_ID_KEY"] = DBNull.Value;
    /// <summary>
    /// ACTIVE is a string, not a bool. DBNull shows only through IsACTIVENull, while a stored value
    /// is read as text through the getter.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
  }
}
}
