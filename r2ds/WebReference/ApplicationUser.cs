// Generated from the table spec of the data layer; the typed data set ApplicationUser.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ApplicationUser : DataSet {
  /// <summary>
  /// Five tables are added in this order and no Rel call links them, so PERSON_KEY, which appears
  /// in all five, is tied together by nothing in the set itself. UserAdministrationHost.Save sends
  /// this set's changed rows to the data store through GetChanges.
  /// </summary>
  public ApplicationUser() { Schema.Init(this, "ApplicationUser", new APPLICATION_USERDataTable(), new RESOURCE_IDDataTable(), new USER_X_MOD_SCHED_GROUPDataTable(), new PERSONDataTable(), new ADDRESSDataTable()); }
  /// <summary>
  /// Table properties look up their table by name on each access; the cast holds because the
  /// constructor put exactly this class under this name.
  /// </summary>
  public APPLICATION_USERDataTable APPLICATION_USER => (APPLICATION_USERDataTable)Tables["APPLICATION_USER"];
  public partial class APPLICATION_USERDataTable : TypedTable<APPLICATION_USERRow> {
    /// <summary>
    /// APPLICATION_USER is the only table in this set with a primary key, PERSON_KEY, which numbers
    /// added rows downward (-1, -2, and so on). The other four tables pass an empty key and number
    /// nothing.
    /// </summary>
    public APPLICATION_USERDataTable() : base("APPLICATION_USER", b => new APPLICATION_USERRow(b), "PREFERENCES:s WORKLIST_ORGANIZATIONS:s USERID:s FILE_SCHEMA:d VUE_MOTION_USERNAME:s VUE_MOTION_PASSWORD:s PERSON_KEY:d ENABLED:s PASSWORD:s PASSWORD_NEVER_EXPIRE:s", "PERSON_KEY") { }
    public DataColumn PREFERENCESColumn => Columns["PREFERENCES"];
    public DataColumn WORKLIST_ORGANIZATIONSColumn => Columns["WORKLIST_ORGANIZATIONS"];
    /// <summary>
    /// USERID is an ordinary string column, not the key, so two rows with the same user id are not
    /// rejected.
    /// </summary>
    public DataColumn USERIDColumn => Columns["USERID"];
    /// <summary>
    /// FILE_SCHEMA is decimal, like every numeric column in this set, because the spec uses d and
    /// never i.
    /// </summary>
    public DataColumn FILE_SCHEMAColumn => Columns["FILE_SCHEMA"];
    public DataColumn VUE_MOTION_USERNAMEColumn => Columns["VUE_MOTION_USERNAME"];
    public DataColumn VUE_MOTION_PASSWORDColumn => Columns["VUE_MOTION_PASSWORD"];
    /// <summary>
    /// PERSON_KEY is the primary key column, so once a row is in the table it refuses DBNull and
    /// duplicate values.
    /// </summary>
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    /// <summary>
    /// ENABLED and PASSWORD_NEVER_EXPIRE are string columns; the b type letter is not used for
    /// them.
    /// </summary>
    public DataColumn ENABLEDColumn => Columns["ENABLED"];
    public DataColumn PASSWORDColumn => Columns["PASSWORD"];
    public DataColumn PASSWORD_NEVER_EXPIREColumn => Columns["PASSWORD_NEVER_EXPIRE"];
    /// <summary>
    /// A row from NewAPPLICATION_USERRow stays detached until AddAPPLICATION_USERRow.
    /// RemoveAPPLICATION_USERRow discards the row, as Delete followed by AcceptChanges would, so
    /// the GetChanges call in Save carries no deletion for it.
    /// </summary>
    public APPLICATION_USERRow NewAPPLICATION_USERRow() => NewTypedRow(); public void AddAPPLICATION_USERRow(APPLICATION_USERRow row) => Rows.Add(row); public void RemoveAPPLICATION_USERRow(APPLICATION_USERRow row) => Rows.Remove(row);
  }
  public partial class APPLICATION_USERRow : TypedRow {
    /// <summary>
    /// The internal constructor is reached through the table's make delegate whenever NewRow runs.
    /// </summary>
    internal APPLICATION_USERRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// PREFERENCES, like each string property, throws StrongTypingException when its value is
    /// DBNull, so test IsPREFERENCESNull first.
    /// </summary>
    public string PREFERENCES { get => Get<string>("PREFERENCES"); set => this["PREFERENCES"] = value; } public bool IsPREFERENCESNull() => IsNull("PREFERENCES"); public void SetPREFERENCESNull() => this["PREFERENCES"] = DBNull.Value;
    public string WORKLIST_ORGANIZATIONS { get => Get<string>("WORKLIST_ORGANIZATIONS"); set => this["WORKLIST_ORGANIZATIONS"] = value; } public bool IsWORKLIST_ORGANIZATIONSNull() => IsNull("WORKLIST_ORGANIZATIONS"); public void SetWORKLIST_ORGANIZATIONSNull() => this["WORKLIST_ORGANIZATIONS"] = DBNull.Value;
    public string USERID { get => Get<string>("USERID"); set => this["USERID"] = value; } public bool IsUSERIDNull() => IsNull("USERID"); public void SetUSERIDNull() => this["USERID"] = DBNull.Value;
    /// <summary>
    /// FILE_SCHEMA unboxes to decimal. A value of another numeric type given to the setter is
    /// converted by the column, so reading always yields decimal.
    /// </summary>
    public decimal FILE_SCHEMA { get => Get<decimal>("FILE_SCHEMA"); set => this["FILE_SCHEMA"] = value; } public bool IsFILE_SCHEMANull() => IsNull("FILE_SCHEMA"); public void SetFILE_SCHEMANull() => this["FILE_SCHEMA"] = DBNull.Value;
    public string VUE_MOTION_USERNAME { get => Get<string>("VUE_MOTION_USERNAME"); set => this["VUE_MOTION_USERNAME"] = value; } public bool IsVUE_MOTION_USERNAMENull() => IsNull("VUE_MOTION_USERNAME"); public void SetVUE_MOTION_USERNAMENull() => this["VUE_MOTION_USERNAME"] = DBNull.Value;
    public string VUE_MOTION_PASSWORD { get => Get<string>("VUE_MOTION_PASSWORD"); set => this["VUE_MOTION_PASSWORD"] = value; } public bool IsVUE_MOTION_PASSWORDNull() => IsNull("VUE_MOTION_PASSWORD"); public void SetVUE_MOTION_PASSWORDNull() => this["VUE_MOTION_PASSWORD"] = DBNull.Value;
    /// <summary>
    /// On a row that is in the table, the key getter never meets DBNull, because the primary key
    /// forbids it.
    /// </summary>
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    public string ENABLED { get => Get<string>("ENABLED"); set => this["ENABLED"] = value; } public bool IsENABLEDNull() => IsNull("ENABLED"); public void SetENABLEDNull() => this["ENABLED"] = DBNull.Value;
    /// <summary>
    /// SetPASSWORDNull stores DBNull, and after that the getter throws until a value is set again.
    /// </summary>
    public string PASSWORD { get => Get<string>("PASSWORD"); set => this["PASSWORD"] = value; } public bool IsPASSWORDNull() => IsNull("PASSWORD"); public void SetPASSWORDNull() => this["PASSWORD"] = DBNull.Value;
    public string PASSWORD_NEVER_EXPIRE { get => Get<string>("PASSWORD_NEVER_EXPIRE"); set => this["PASSWORD_NEVER_EXPIRE"] = value; } public bool IsPASSWORD_NEVER_EXPIRENull() => IsNull("PASSWORD_NEVER_EXPIRE"); public void SetPASSWORD_NEVER_EXPIRENull() => this["PASSWORD_NEVER_EXPIRE"] = DBNull.Value;
  }
  /// <summary>
  /// RESOURCE_ID names both this table and, on its rows, a decimal column.
  /// </summary>
  public RESOURCE_IDDataTable RESOURCE_ID => (RESOURCE_IDDataTable)Tables["RESOURCE_ID"];
  public partial class RESOURCE_IDDataTable : TypedTable<RESOURCE_IDRow> {
    /// <summary>
    /// There is no key here: RESOURCE_ID_KEY is an ordinary decimal column, left DBNull on a new
    /// row unless it is set, and duplicate values are accepted.
    /// </summary>
    public RESOURCE_IDDataTable() : base("RESOURCE_ID", b => new RESOURCE_IDRow(b), "ORG_STRUCTURE_KEY:d ACTIVE:s RESOURCE_ID_KEY:d PERSON_KEY:d RESOURCE_ROLE_KEY:d RESOURCE_ID:d ASSIGNING_AUTHORITY:s", "") { }
    public DataColumn ORG_STRUCTURE_KEYColumn => Columns["ORG_STRUCTURE_KEY"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn RESOURCE_ID_KEYColumn => Columns["RESOURCE_ID_KEY"];
    /// <summary>
    /// PERSON_KEY here refers to a person by value only; no relation ties it to APPLICATION_USER or
    /// PERSON.
    /// </summary>
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public DataColumn RESOURCE_ROLE_KEYColumn => Columns["RESOURCE_ROLE_KEY"];
    public DataColumn RESOURCE_IDColumn => Columns["RESOURCE_ID"];
    public DataColumn ASSIGNING_AUTHORITYColumn => Columns["ASSIGNING_AUTHORITY"];
    /// <summary>
    /// Rows from NewRESOURCE_IDRow must go through AddRESOURCE_IDRow before they show up in the
    /// table and in GetChanges.
    /// </summary>
    public RESOURCE_IDRow NewRESOURCE_IDRow() => NewTypedRow(); public void AddRESOURCE_IDRow(RESOURCE_IDRow row) => Rows.Add(row); public void RemoveRESOURCE_IDRow(RESOURCE_IDRow row) => Rows.Remove(row);
  }
  public partial class RESOURCE_IDRow : TypedRow {
    /// <summary>
    /// The row is built through the table's make delegate and exposes its seven columns as typed
    /// properties.
    /// </summary>
    internal RESOURCE_IDRow(DataRowBuilder b) : base(b) { }
    public decimal ORG_STRUCTURE_KEY { get => Get<decimal>("ORG_STRUCTURE_KEY"); set => this["ORG_STRUCTURE_KEY"] = value; } public bool IsORG_STRUCTURE_KEYNull() => IsNull("ORG_STRUCTURE_KEY"); public void SetORG_STRUCTURE_KEYNull() => this["ORG_STRUCTURE_KEY"] = DBNull.Value;
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    /// <summary>
    /// RESOURCE_ID_KEY gets no auto-number, so reading it on a new row throws until the caller
    /// assigns it.
    /// </summary>
    public decimal RESOURCE_ID_KEY { get => Get<decimal>("RESOURCE_ID_KEY"); set => this["RESOURCE_ID_KEY"] = value; } public bool IsRESOURCE_ID_KEYNull() => IsNull("RESOURCE_ID_KEY"); public void SetRESOURCE_ID_KEYNull() => this["RESOURCE_ID_KEY"] = DBNull.Value;
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    public decimal RESOURCE_ROLE_KEY { get => Get<decimal>("RESOURCE_ROLE_KEY"); set => this["RESOURCE_ROLE_KEY"] = value; } public bool IsRESOURCE_ROLE_KEYNull() => IsNull("RESOURCE_ROLE_KEY"); public void SetRESOURCE_ROLE_KEYNull() => this["RESOURCE_ROLE_KEY"] = DBNull.Value;
    /// <summary>
    /// On a row, RESOURCE_ID is a decimal value, whereas the data set's RESOURCE_ID property
    /// returns the whole table.
    /// </summary>
    public decimal RESOURCE_ID { get => Get<decimal>("RESOURCE_ID"); set => this["RESOURCE_ID"] = value; } public bool IsRESOURCE_IDNull() => IsNull("RESOURCE_ID"); public void SetRESOURCE_IDNull() => this["RESOURCE_ID"] = DBNull.Value;
    public string ASSIGNING_AUTHORITY { get => Get<string>("ASSIGNING_AUTHORITY"); set => this["ASSIGNING_AUTHORITY"] = value; } public bool IsASSIGNING_AUTHORITYNull() => IsNull("ASSIGNING_AUTHORITY"); public void SetASSIGNING_AUTHORITYNull() => this["ASSIGNING_AUTHORITY"] = DBNull.Value;
  }
  /// <summary>
  /// Each row pairs a PERSON_KEY with a MODALITY_SCHEDULE_GROUP_KEY; the table has no key, so the
  /// same pair may appear twice.
  /// </summary>
  public USER_X_MOD_SCHED_GROUPDataTable USER_X_MOD_SCHED_GROUP => (USER_X_MOD_SCHED_GROUPDataTable)Tables["USER_X_MOD_SCHED_GROUP"];
  public partial class USER_X_MOD_SCHED_GROUPDataTable : TypedTable<USER_X_MOD_SCHED_GROUPRow> {
    /// <summary>
    /// IS_DEFAULT is a string flag, and nothing in the table limits a person to one row with it
    /// set.
    /// </summary>
    public USER_X_MOD_SCHED_GROUPDataTable() : base("USER_X_MOD_SCHED_GROUP", b => new USER_X_MOD_SCHED_GROUPRow(b), "MODALITY_SCHEDULE_GROUP_KEY:d IS_DEFAULT:s DEFAULT_MOD_ORG_FILTER:s PERSON_KEY:d", "") { }
    public DataColumn MODALITY_SCHEDULE_GROUP_KEYColumn => Columns["MODALITY_SCHEDULE_GROUP_KEY"];
    public DataColumn IS_DEFAULTColumn => Columns["IS_DEFAULT"];
    public DataColumn DEFAULT_MOD_ORG_FILTERColumn => Columns["DEFAULT_MOD_ORG_FILTER"];
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    /// <summary>
    /// Only AddUSER_X_MOD_SCHED_GROUPRow puts a new row into the table, and
    /// RemoveUSER_X_MOD_SCHED_GROUPRow takes it out without leaving a Deleted row.
    /// </summary>
    public USER_X_MOD_SCHED_GROUPRow NewUSER_X_MOD_SCHED_GROUPRow() => NewTypedRow(); public void AddUSER_X_MOD_SCHED_GROUPRow(USER_X_MOD_SCHED_GROUPRow row) => Rows.Add(row); public void RemoveUSER_X_MOD_SCHED_GROUPRow(USER_X_MOD_SCHED_GROUPRow row) => Rows.Remove(row);
  }
  public partial class USER_X_MOD_SCHED_GROUPRow : TypedRow {
    internal USER_X_MOD_SCHED_GROUPRow(DataRowBuilder b) : base(b) { }
    public decimal MODALITY_SCHEDULE_GROUP_KEY { get => Get<decimal>("MODALITY_SCHEDULE_GROUP_KEY"); set => this["MODALITY_SCHEDULE_GROUP_KEY"] = value; } public bool IsMODALITY_SCHEDULE_GROUP_KEYNull() => IsNull("MODALITY_SCHEDULE_GROUP_KEY"); public void SetMODALITY_SCHEDULE_GROUP_KEYNull() => this["MODALITY_SCHEDULE_GROUP_KEY"] = DBNull.Value;
    /// <summary>
    /// IS_DEFAULT is read as a string, and the column does not check which values it holds.
    /// </summary>
    public string IS_DEFAULT { get => Get<string>("IS_DEFAULT"); set => this["IS_DEFAULT"] = value; } public bool IsIS_DEFAULTNull() => IsNull("IS_DEFAULT"); public void SetIS_DEFAULTNull() => this["IS_DEFAULT"] = DBNull.Value;
    public string DEFAULT_MOD_ORG_FILTER { get => Get<string>("DEFAULT_MOD_ORG_FILTER"); set => this["DEFAULT_MOD_ORG_FILTER"] = value; } public bool IsDEFAULT_MOD_ORG_FILTERNull() => IsNull("DEFAULT_MOD_ORG_FILTER"); public void SetDEFAULT_MOD_ORG_FILTERNull() => this["DEFAULT_MOD_ORG_FILTER"] = DBNull.Value;
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
  }
  /// <summary>
  /// PERSON holds name, birth date, gender and contact fields by PERSON_KEY, without a primary key
  /// of its own.
  /// </summary>
  public PERSONDataTable PERSON => (PERSONDataTable)Tables["PERSON"];
  public partial class PERSONDataTable : TypedTable<PERSONRow> {
    /// <summary>
    /// BIRTH_DATE is the only DateTime column in this set, marked by the type letter t.
    /// </summary>
    public PERSONDataTable() : base("PERSON", b => new PERSONRow(b), "PERSON_KEY:d FIRST_NAME:s MIDDLE_NAME:s LAST_NAME:s BIRTH_DATE:t GENDER_KEY:d MOBILE_PHONE_NUMBER:s PRIMARY_EMAIL_ADDRESS:s", "") { }
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public DataColumn FIRST_NAMEColumn => Columns["FIRST_NAME"];
    public DataColumn MIDDLE_NAMEColumn => Columns["MIDDLE_NAME"];
    public DataColumn LAST_NAMEColumn => Columns["LAST_NAME"];
    public DataColumn BIRTH_DATEColumn => Columns["BIRTH_DATE"];
    /// <summary>
    /// GENDER_KEY is a decimal value with no relation to any gender table in this set.
    /// </summary>
    public DataColumn GENDER_KEYColumn => Columns["GENDER_KEY"];
    public DataColumn MOBILE_PHONE_NUMBERColumn => Columns["MOBILE_PHONE_NUMBER"];
    public DataColumn PRIMARY_EMAIL_ADDRESSColumn => Columns["PRIMARY_EMAIL_ADDRESS"];
    /// <summary>
    /// NewPERSONRow leaves PERSON_KEY as DBNull because this table does not auto-number, so the
    /// caller sets it before reading it.
    /// </summary>
    public PERSONRow NewPERSONRow() => NewTypedRow(); public void AddPERSONRow(PERSONRow row) => Rows.Add(row); public void RemovePERSONRow(PERSONRow row) => Rows.Remove(row);
  }
  public partial class PERSONRow : TypedRow {
    /// <summary>
    /// Like the other rows here, it is created only through the table's make delegate.
    /// </summary>
    internal PERSONRow(DataRowBuilder b) : base(b) { }
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    public string FIRST_NAME { get => Get<string>("FIRST_NAME"); set => this["FIRST_NAME"] = value; } public bool IsFIRST_NAMENull() => IsNull("FIRST_NAME"); public void SetFIRST_NAMENull() => this["FIRST_NAME"] = DBNull.Value;
    public string MIDDLE_NAME { get => Get<string>("MIDDLE_NAME"); set => this["MIDDLE_NAME"] = value; } public bool IsMIDDLE_NAMENull() => IsNull("MIDDLE_NAME"); public void SetMIDDLE_NAMENull() => this["MIDDLE_NAME"] = DBNull.Value;
    public string LAST_NAME { get => Get<string>("LAST_NAME"); set => this["LAST_NAME"] = value; } public bool IsLAST_NAMENull() => IsNull("LAST_NAME"); public void SetLAST_NAMENull() => this["LAST_NAME"] = DBNull.Value;
    /// <summary>
    /// BIRTH_DATE unboxes to DateTime. A DBNull birth date throws StrongTypingException, so callers
    /// check IsBIRTH_DATENull first.
    /// </summary>
    public DateTime BIRTH_DATE { get => Get<DateTime>("BIRTH_DATE"); set => this["BIRTH_DATE"] = value; } public bool IsBIRTH_DATENull() => IsNull("BIRTH_DATE"); public void SetBIRTH_DATENull() => this["BIRTH_DATE"] = DBNull.Value;
    public decimal GENDER_KEY { get => Get<decimal>("GENDER_KEY"); set => this["GENDER_KEY"] = value; } public bool IsGENDER_KEYNull() => IsNull("GENDER_KEY"); public void SetGENDER_KEYNull() => this["GENDER_KEY"] = DBNull.Value;
    public string MOBILE_PHONE_NUMBER { get => Get<string>("MOBILE_PHONE_NUMBER"); set => this["MOBILE_PHONE_NUMBER"] = value; } public bool IsMOBILE_PHONE_NUMBERNull() => IsNull("MOBILE_PHONE_NUMBER"); public void SetMOBILE_PHONE_NUMBERNull() => this["MOBILE_PHONE_NUMBER"] = DBNull.Value;
    public string PRIMARY_EMAIL_ADDRESS { get => Get<string>("PRIMARY_EMAIL_ADDRESS"); set => this["PRIMARY_EMAIL_ADDRESS"] = value; } public bool IsPRIMARY_EMAIL_ADDRESSNull() => IsNull("PRIMARY_EMAIL_ADDRESS"); public void SetPRIMARY_EMAIL_ADDRESSNull() => this["PRIMARY_EMAIL_ADDRESS"] = DBNull.Value;
  }
  /// <summary>
  /// ADDRESS rows carry both a PERSON_KEY and an ADDRESS_USAGE_KEY; the latter matches the key
  /// column of the AddressUsage set by name only.
  /// </summary>
  public ADDRESSDataTable ADDRESS => (ADDRESSDataTable)Tables["ADDRESS"];
  public partial class ADDRESSDataTable : TypedTable<ADDRESSRow> {
    /// <summary>
    /// The table has twelve columns and no key. ADDRESS_KEY must be assigned by the caller, and
    /// several addresses may share one PERSON_KEY.
    /// </summary>
    public ADDRESSDataTable() : base("ADDRESS", b => new ADDRESSRow(b), "ADDRESS_KEY:d PERSON_KEY:d ADDRESS_USAGE_KEY:d PRIMARY:s STREET_ADDRESS:s CITY:s PROVINCE:s POSTAL_CODE:s COUNTRY:s PHONE_NUMBER:s FAX_NUMBER:s OTHER_DESIGNATION:s", "") { }
    public DataColumn ADDRESS_KEYColumn => Columns["ADDRESS_KEY"];
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public DataColumn ADDRESS_USAGE_KEYColumn => Columns["ADDRESS_USAGE_KEY"];
    /// <summary>
    /// PRIMARY is a string column rather than a bool.
    /// </summary>
    public DataColumn PRIMARYColumn => Columns["PRIMARY"];
    public DataColumn STREET_ADDRESSColumn => Columns["STREET_ADDRESS"];
    public DataColumn CITYColumn => Columns["CITY"];
    public DataColumn PROVINCEColumn => Columns["PROVINCE"];
    public DataColumn POSTAL_CODEColumn => Columns["POSTAL_CODE"];
    public DataColumn COUNTRYColumn => Columns["COUNTRY"];
    public DataColumn PHONE_NUMBERColumn => Columns["PHONE_NUMBER"];
    public DataColumn FAX_NUMBERColumn => Columns["FAX_NUMBER"];
    public DataColumn OTHER_DESIGNATIONColumn => Columns["OTHER_DESIGNATION"];
    /// <summary>
    /// RemoveADDRESSRow drops the row at once, like Delete followed by AcceptChanges, so the
    /// removal never reaches GetChanges.
    /// </summary>
    public ADDRESSRow NewADDRESSRow() => NewTypedRow(); public void AddADDRESSRow(ADDRESSRow row) => Rows.Add(row); public void RemoveADDRESSRow(ADDRESSRow row) => Rows.Remove(row);
  }
  public partial class ADDRESSRow : TypedRow {
    internal ADDRESSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// ADDRESS_KEY throws on read until it is set, because this table assigns no keys.
    /// </summary>
    public decimal ADDRESS_KEY { get => Get<decimal>("ADDRESS_KEY"); set => this["ADDRESS_KEY"] = value; } public bool IsADDRESS_KEYNull() => IsNull("ADDRESS_KEY"); public void SetADDRESS_KEYNull() => this["ADDRESS_KEY"] = DBNull.Value;
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    /// <summary>
    /// ADDRESS_USAGE_KEY values are not checked against any usage table here.
    /// </summary>
    public decimal ADDRESS_USAGE_KEY { get => Get<decimal>("ADDRESS_USAGE_KEY"); set => this["ADDRESS_USAGE_KEY"] = value; } public bool IsADDRESS_USAGE_KEYNull() => IsNull("ADDRESS_USAGE_KEY"); public void SetADDRESS_USAGE_KEYNull() => this["ADDRESS_USAGE_KEY"] = DBNull.Value;
    /// <summary>
    /// Several rows of one person may each have PRIMARY set, because the table enforces no single
    /// primary address.
    /// </summary>
    public string PRIMARY { get => Get<string>("PRIMARY"); set => this["PRIMARY"] = value; } public bool IsPRIMARYNull() => IsNull("PRIMARY"); public void SetPRIMARYNull() => this["PRIMARY"] = DBNull.Value;
    public string STREET_ADDRESS { get => Get<string>("STREET_ADDRESS"); set => this["STREET_ADDRESS"] = value; } public bool IsSTREET_ADDRESSNull() => IsNull("STREET_ADDRESS"); public void SetSTREET_ADDRESSNull() => this["STREET_ADDRESS"] = DBNull.Value;
    public string CITY { get => Get<string>("CITY"); set => this["CITY"] = value; } public bool IsCITYNull() => IsNull("CITY"); public void SetCITYNull() => this["CITY"] = DBNull.Value;
    public string PROVINCE { get => Get<string>("PROVINCE"); set => this["PROVINCE"] = value; } public bool IsPROVINCENull() => IsNull("PROVINCE"); public void SetPROVINCENull() => this["PROVINCE"] = DBNull.Value;
    public string POSTAL_CODE { get => Get<string>("POSTAL_CODE"); set => this["POSTAL_CODE"] = value; } public bool IsPOSTAL_CODENull() => IsNull("POSTAL_CODE"); public void SetPOSTAL_CODENull() => this["POSTAL_CODE"] = DBNull.Value;
    public string COUNTRY { get => Get<string>("COUNTRY"); set => this["COUNTRY"] = value; } public bool IsCOUNTRYNull() => IsNull("COUNTRY"); public void SetCOUNTRYNull() => this["COUNTRY"] = DBNull.Value;
    public string PHONE_NUMBER { get => Get<string>("PHONE_NUMBER"); set => this["PHONE_NUMBER"] = value; } public bool IsPHONE_NUMBERNull() => IsNull("PHONE_NUMBER"); public void SetPHONE_NUMBERNull() => this["PHONE_NUMBER"] = DBNull.Value;
    public string FAX_NUMBER { get => Get<string>("FAX_NUMBER"); set => this["FAX_NUMBER"] = value; } public bool IsFAX_NUMBERNull() => IsNull("FAX_NUMBER"); public void SetFAX_NUMBERNull() => this["FAX_NUMBER"] = DBNull.Value;
    /// <summary>
    /// OTHER_DESIGNATION, the last column, is a plain string like the other address fields and may
    /// be DBNull.
    /// </summary>
    public string OTHER_DESIGNATION { get => Get<string>("OTHER_DESIGNATION"); set => this["OTHER_DESIGNATION"] = value; } public bool IsOTHER_DESIGNATIONNull() => IsNull("OTHER_DESIGNATION"); public void SetOTHER_DESIGNATIONNull() => this["OTHER_DESIGNATION"] = DBNull.Value;
  }
}
}
