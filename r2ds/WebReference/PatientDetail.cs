// Generated from the table spec of the data layer; the typed data set PatientDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class PatientDetail : DataSet {
  /// <summary>
  /// Schema.Init adds the six tables. Each Schema.Rel call then links PERSON.PERSON_KEY as parent
  /// to one child column: PATIENT.PATIENT_PERSON_KEY, PATIENT_ID_LIST.PATIENT_PERSON_KEY or
  /// ADDRESS.PERSON_KEY. The Rel calls name tables and columns by string, so they come after Init
  /// and must match the names the table constructors declare. The row accessors look these links up
  /// as PERSON_PATIENT, PERSON_PATIENT_ID_LIST and PERSON_ADDRESS. RADIATION_DOSE and VITAL_SIGNS
  /// also carry PATIENT_PERSON_KEY but are not linked, so they have no PERSONRow accessor.
  /// </summary>
  public PatientDetail() { Schema.Init(this, "PatientDetail", new ADDRESSDataTable(), new PATIENTDataTable(), new PATIENT_ID_LISTDataTable(), new PERSONDataTable(), new RADIATION_DOSEDataTable(), new VITAL_SIGNSDataTable()); Schema.Rel(this, "PERSON", "PERSON_KEY", "PATIENT", "PATIENT_PERSON_KEY"); Schema.Rel(this, "PERSON", "PERSON_KEY", "PATIENT_ID_LIST", "PATIENT_PERSON_KEY"); Schema.Rel(this, "PERSON", "PERSON_KEY", "ADDRESS", "PERSON_KEY"); }
  /// <summary>
  /// Returns null instead of throwing if no table named ADDRESS is in the set.
  /// </summary>
  public ADDRESSDataTable ADDRESS => (ADDRESSDataTable)Tables["ADDRESS"];
  public partial class ADDRESSDataTable : TypedTable<ADDRESSRow> {
    /// <summary>
    /// PERSON_KEY is the child side of the PERSON_ADDRESS link. Every text field is typed s, so
    /// phone numbers and postal codes are held as strings, exactly as assigned.
    /// </summary>
    public ADDRESSDataTable() : base("ADDRESS", b => new ADDRESSRow(b), "PRIMARY:s PHONE_NUMBER:s STREET_ADDRESS:s CITY:s COUNTRY:s POSTAL_CODE:s ADDRESS_KEY:d PERSON_KEY:d", "ADDRESS_KEY") { }
    /// <summary>
    /// PRIMARY is a string column, not a boolean, so an address is marked as primary by a text
    /// value. DBNull is a separate third state.
    /// </summary>
    public DataColumn PRIMARYColumn => Columns["PRIMARY"];
    public DataColumn PHONE_NUMBERColumn => Columns["PHONE_NUMBER"];
    public DataColumn STREET_ADDRESSColumn => Columns["STREET_ADDRESS"];
    public DataColumn CITYColumn => Columns["CITY"];
    public DataColumn COUNTRYColumn => Columns["COUNTRY"];
    public DataColumn POSTAL_CODEColumn => Columns["POSTAL_CODE"];
    public DataColumn ADDRESS_KEYColumn => Columns["ADDRESS_KEY"];
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    /// <summary>
    /// Remove drops the row without leaving a deleted state behind, so a later update cannot see
    /// that the row was removed.
    /// </summary>
    public ADDRESSRow NewADDRESSRow() => NewTypedRow(); public void AddADDRESSRow(ADDRESSRow row) => Rows.Add(row); public void RemoveADDRESSRow(ADDRESSRow row) => Rows.Remove(row);
  }
  public partial class ADDRESSRow : TypedRow {
    internal ADDRESSRow(DataRowBuilder b) : base(b) { }
    public string PRIMARY { get => Get<string>("PRIMARY"); set => this["PRIMARY"] = value; } public bool IsPRIMARYNull() => IsNull("PRIMARY"); public void SetPRIMARYNull() => this["PRIMARY"] = DBNull.Value;
    public string PHONE_NUMBER { get => Get<string>("PHONE_NUMBER"); set => this["PHONE_NUMBER"] = value; } public bool IsPHONE_NUMBERNull() => IsNull("PHONE_NUMBER"); public void SetPHONE_NUMBERNull() => this["PHONE_NUMBER"] = DBNull.Value;
    public string STREET_ADDRESS { get => Get<string>("STREET_ADDRESS"); set => this["STREET_ADDRESS"] = value; } public bool IsSTREET_ADDRESSNull() => IsNull("STREET_ADDRESS"); public void SetSTREET_ADDRESSNull() => this["STREET_ADDRESS"] = DBNull.Value;
    public string CITY { get => Get<string>("CITY"); set => this["CITY"] = value; } public bool IsCITYNull() => IsNull("CITY"); public void SetCITYNull() => this["CITY"] = DBNull.Value;
    public string COUNTRY { get => Get<string>("COUNTRY"); set => this["COUNTRY"] = value; } public bool IsCOUNTRYNull() => IsNull("COUNTRY"); public void SetCOUNTRYNull() => this["COUNTRY"] = DBNull.Value;
    public string POSTAL_CODE { get => Get<string>("POSTAL_CODE"); set => this["POSTAL_CODE"] = value; } public bool IsPOSTAL_CODENull() => IsNull("POSTAL_CODE"); public void SetPOSTAL_CODENull() => this["POSTAL_CODE"] = DBNull.Value;
    /// <summary>
    /// ADDRESS_KEY is the column passed as the table's key argument. PERSON_KEY, below it, is the
    /// column that links to PERSON.
    /// </summary>
    public decimal ADDRESS_KEY { get => Get<decimal>("ADDRESS_KEY"); set => this["ADDRESS_KEY"] = value; } public bool IsADDRESS_KEYNull() => IsNull("ADDRESS_KEY"); public void SetADDRESS_KEYNull() => this["ADDRESS_KEY"] = DBNull.Value;
    /// <summary>
    /// PERSON_KEY carries the link value, so editing it changes which PERSON row the PERSONRow
    /// accessor returns.
    /// </summary>
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    /// <summary>
    /// Reads the parent through the relation named PERSON_ADDRESS and yields null when no PERSON
    /// row has a matching PERSON_KEY. The setter copies the parent's key into this row's PERSON_KEY
    /// through the same relation, taken from Table.ParentRelations.
    /// </summary>
    public PERSONRow PERSONRow { get => (PERSONRow)GetParentRow("PERSON_ADDRESS"); set => SetParentRow(value, Table.ParentRelations["PERSON_ADDRESS"]); }
  }
  public PATIENTDataTable PATIENT => (PATIENTDataTable)Tables["PATIENT"];
  public partial class PATIENTDataTable : TypedTable<PATIENTRow> {
    /// <summary>
    /// PATIENT holds only PATIENT_PERSON_KEY, the child side of PERSON_PATIENT. With no key column
    /// there is no FindBy lookup, so a patient is reached from its PERSON row through
    /// GetPATIENTRows or by filtering on this key.
    /// </summary>
    public PATIENTDataTable() : base("PATIENT", b => new PATIENTRow(b), "PATIENT_PERSON_KEY:d", "") { }
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public PATIENTRow NewPATIENTRow() => NewTypedRow(); public void AddPATIENTRow(PATIENTRow row) => Rows.Add(row); public void RemovePATIENTRow(PATIENTRow row) => Rows.Remove(row);
  }
  public partial class PATIENTRow : TypedRow {
    internal PATIENTRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Apart from the parent link, this is the only value a PATIENT row carries.
    /// </summary>
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    /// <summary>
    /// Uses the same parent lookup as ADDRESS, but through PERSON_PATIENT, matching
    /// PATIENT_PERSON_KEY against PERSON.PERSON_KEY.
    /// </summary>
    public PERSONRow PERSONRow { get => (PERSONRow)GetParentRow("PERSON_PATIENT"); set => SetParentRow(value, Table.ParentRelations["PERSON_PATIENT"]); }
  }
  public PATIENT_ID_LISTDataTable PATIENT_ID_LIST => (PATIENT_ID_LISTDataTable)Tables["PATIENT_ID_LIST"];
  public partial class PATIENT_ID_LISTDataTable : TypedTable<PATIENT_ID_LISTRow> {
    /// <summary>
    /// Each row pairs a string PATIENT_ID with the person it belongs to and a decimal
    /// ISSUER_OF_PID_KEY. One person can therefore list several IDs, one per row.
    /// </summary>
    public PATIENT_ID_LISTDataTable() : base("PATIENT_ID_LIST", b => new PATIENT_ID_LISTRow(b), "PATIENT_ID:s PATIENT_PERSON_KEY:d ISSUER_OF_PID_KEY:d", "") { }
    public DataColumn PATIENT_IDColumn => Columns["PATIENT_ID"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public DataColumn ISSUER_OF_PID_KEYColumn => Columns["ISSUER_OF_PID_KEY"];
    public PATIENT_ID_LISTRow NewPATIENT_ID_LISTRow() => NewTypedRow(); public void AddPATIENT_ID_LISTRow(PATIENT_ID_LISTRow row) => Rows.Add(row); public void RemovePATIENT_ID_LISTRow(PATIENT_ID_LISTRow row) => Rows.Remove(row);
  }
  public partial class PATIENT_ID_LISTRow : TypedRow {
    internal PATIENT_ID_LISTRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// PATIENT_ID is text. Nothing in this declaration joins it with ISSUER_OF_PID_KEY into a key,
    /// so two rows with the same PATIENT_ID but different issuers are simply two rows.
    /// </summary>
    public string PATIENT_ID { get => Get<string>("PATIENT_ID"); set => this["PATIENT_ID"] = value; } public bool IsPATIENT_IDNull() => IsNull("PATIENT_ID"); public void SetPATIENT_IDNull() => this["PATIENT_ID"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    public decimal ISSUER_OF_PID_KEY { get => Get<decimal>("ISSUER_OF_PID_KEY"); set => this["ISSUER_OF_PID_KEY"] = value; } public bool IsISSUER_OF_PID_KEYNull() => IsNull("ISSUER_OF_PID_KEY"); public void SetISSUER_OF_PID_KEYNull() => this["ISSUER_OF_PID_KEY"] = DBNull.Value;
    /// <summary>
    /// Resolves through PERSON_PATIENT_ID_LIST and returns null when PATIENT_PERSON_KEY matches no
    /// PERSON row.
    /// </summary>
    public PERSONRow PERSONRow { get => (PERSONRow)GetParentRow("PERSON_PATIENT_ID_LIST"); set => SetParentRow(value, Table.ParentRelations["PERSON_PATIENT_ID_LIST"]); }
  }
  public PERSONDataTable PERSON => (PERSONDataTable)Tables["PERSON"];
  public partial class PERSONDataTable : TypedTable<PERSONRow> {
    /// <summary>
    /// PERSON is the parent side of all three relations through PERSON_KEY. Its own key argument is
    /// empty, so there is no FindBy method, and a person is located by filtering on PERSON_KEY.
    /// </summary>
    public PERSONDataTable() : base("PERSON", b => new PERSONRow(b), "FIRST_NAME:s PERSON_KEY:d LAST_NAME:s BIRTH_DATE:t GENDER_KEY:d", "") { }
    public DataColumn FIRST_NAMEColumn => Columns["FIRST_NAME"];
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public DataColumn LAST_NAMEColumn => Columns["LAST_NAME"];
    public DataColumn BIRTH_DATEColumn => Columns["BIRTH_DATE"];
    public DataColumn GENDER_KEYColumn => Columns["GENDER_KEY"];
    public PERSONRow NewPERSONRow() => NewTypedRow(); public void AddPERSONRow(PERSONRow row) => Rows.Add(row); public void RemovePERSONRow(PERSONRow row) => Rows.Remove(row);
  }
  public partial class PERSONRow : TypedRow {
    internal PERSONRow(DataRowBuilder b) : base(b) { }
    public string FIRST_NAME { get => Get<string>("FIRST_NAME"); set => this["FIRST_NAME"] = value; } public bool IsFIRST_NAMENull() => IsNull("FIRST_NAME"); public void SetFIRST_NAMENull() => this["FIRST_NAME"] = DBNull.Value;
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    public string LAST_NAME { get => Get<string>("LAST_NAME"); set => this["LAST_NAME"] = value; } public bool IsLAST_NAMENull() => IsNull("LAST_NAME"); public void SetLAST_NAMENull() => this["LAST_NAME"] = DBNull.Value;
    /// <summary>
    /// BIRTH_DATE maps to DateTime (t in the spec). Check IsBIRTH_DATENull before reading when a
    /// birth date may be absent.
    /// </summary>
    public DateTime BIRTH_DATE { get => Get<DateTime>("BIRTH_DATE"); set => this["BIRTH_DATE"] = value; } public bool IsBIRTH_DATENull() => IsNull("BIRTH_DATE"); public void SetBIRTH_DATENull() => this["BIRTH_DATE"] = DBNull.Value;
    /// <summary>
    /// GENDER_KEY is a decimal value, not text, and no relation in this set resolves it.
    /// </summary>
    public decimal GENDER_KEY { get => Get<decimal>("GENDER_KEY"); set => this["GENDER_KEY"] = value; } public bool IsGENDER_KEYNull() => IsNull("GENDER_KEY"); public void SetGENDER_KEYNull() => this["GENDER_KEY"] = DBNull.Value;
    /// <summary>
    /// GetChildRows returns every row whose PATIENT_PERSON_KEY equals this PERSON_KEY, or an empty
    /// array when none match. Array.ConvertAll then casts each DataRow to the typed row. The cast
    /// holds because the PATIENT table constructor passes a factory that builds PATIENTRow
    /// instances.
    /// </summary>
    public PATIENTRow[] GetPATIENTRows() => Array.ConvertAll(GetChildRows("PERSON_PATIENT"), r => (PATIENTRow)r);
    /// <summary>
    /// Uses the same pattern over PERSON_PATIENT_ID_LIST. For a person with two IDs, the result has
    /// length 2, one row per PATIENT_ID.
    /// </summary>
    public PATIENT_ID_LISTRow[] GetPATIENT_ID_LISTRows() => Array.ConvertAll(GetChildRows("PERSON_PATIENT_ID_LIST"), r => (PATIENT_ID_LISTRow)r);
    /// <summary>
    /// Uses the same pattern over PERSON_ADDRESS, matched on the ADDRESS table's PERSON_KEY column
    /// rather than a PATIENT_PERSON_KEY.
    /// </summary>
    public ADDRESSRow[] GetADDRESSRows() => Array.ConvertAll(GetChildRows("PERSON_ADDRESS"), r => (ADDRESSRow)r);
  }
  public RADIATION_DOSEDataTable RADIATION_DOSE => (RADIATION_DOSEDataTable)Tables["RADIATION_DOSE"];
  public partial class RADIATION_DOSEDataTable : TypedTable<RADIATION_DOSERow> {
    /// <summary>
    /// Of the 27 columns, the five keys and ACCESSION_NUMBER are typed d and the two time columns
    /// are typed t. Every other column, counts and comments included, is s, so those values are
    /// text and must be parsed before any arithmetic or size comparison. The empty key argument
    /// leaves this table without a FindBy method.
    /// </summary>
    public RADIATION_DOSEDataTable() : base("RADIATION_DOSE", b => new RADIATION_DOSERow(b), "MODALITY_RADIATION_DOSE_KEY:d ABSORBED_DOSE:s ACCESSION_NUMBER:d COMMENTS:s CTDI1:s CTDI2:s CTDI3:s DATE_TIME_ADDED_TO_PATIENT:t DISTANCE_SOURCE_TO_DETECTOR:s DISTANCE_SOURCE_TO_ENTRANCE:s DOSE_AREA_PRODUCT:s DOSE_LENGTH_PRODUCT:s EFFECTIVE_DOSE:s ENTRANCE_DOSE:s EQUIVALENT_DOSE:s EXPOSED_AREA:s FLUOROSCOPY_TOTAL_TIME:t KV:s MA:s MODALITY_KEY:d NUMBER_OF_PROJECTIONS:s ORGAN_DOSE:s PATIENT_PERSON_KEY:d PPS_KEY:d SKIN_DOSE:s TOTAL_NUMBER_OF_EXPOSURES:s RADIATION_DOSE_KEY:d", "") { }
    /// <summary>
    /// Each accessor looks Columns up by name again on every call. Hold the DataColumn in a local
    /// when using it across a loop over many rows.
    /// </summary>
    public DataColumn MODALITY_RADIATION_DOSE_KEYColumn => Columns["MODALITY_RADIATION_DOSE_KEY"];
    public DataColumn ABSORBED_DOSEColumn => Columns["ABSORBED_DOSE"];
    public DataColumn ACCESSION_NUMBERColumn => Columns["ACCESSION_NUMBER"];
    public DataColumn COMMENTSColumn => Columns["COMMENTS"];
    public DataColumn CTDI1Column => Columns["CTDI1"];
    public DataColumn CTDI2Column => Columns["CTDI2"];
    public DataColumn CTDI3Column => Columns["CTDI3"];
    public DataColumn DATE_TIME_ADDED_TO_PATIENTColumn => Columns["DATE_TIME_ADDED_TO_PATIENT"];
    public DataColumn DISTANCE_SOURCE_TO_DETECTORColumn => Columns["DISTANCE_SOURCE_TO_DETECTOR"];
    public DataColumn DISTANCE_SOURCE_TO_ENTRANCEColumn => Columns["DISTANCE_SOURCE_TO_ENTRANCE"];
    public DataColumn DOSE_AREA_PRODUCTColumn => Columns["DOSE_AREA_PRODUCT"];
    public DataColumn DOSE_LENGTH_PRODUCTColumn => Columns["DOSE_LENGTH_PRODUCT"];
    public DataColumn EFFECTIVE_DOSEColumn => Columns["EFFECTIVE_DOSE"];
    public DataColumn ENTRANCE_DOSEColumn => Columns["ENTRANCE_DOSE"];
    public DataColumn EQUIVALENT_DOSEColumn => Columns["EQUIVALENT_DOSE"];
    public DataColumn EXPOSED_AREAColumn => Columns["EXPOSED_AREA"];
    /// <summary>
    /// FLUOROSCOPY_TOTAL_TIME is typed t, so its row property returns a DateTime, not a TimeSpan or
    /// a number.
    /// </summary>
    public DataColumn FLUOROSCOPY_TOTAL_TIMEColumn => Columns["FLUOROSCOPY_TOTAL_TIME"];
    public DataColumn KVColumn => Columns["KV"];
    public DataColumn MAColumn => Columns["MA"];
    public DataColumn MODALITY_KEYColumn => Columns["MODALITY_KEY"];
    public DataColumn NUMBER_OF_PROJECTIONSColumn => Columns["NUMBER_OF_PROJECTIONS"];
    public DataColumn ORGAN_DOSEColumn => Columns["ORGAN_DOSE"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public DataColumn PPS_KEYColumn => Columns["PPS_KEY"];
    public DataColumn SKIN_DOSEColumn => Columns["SKIN_DOSE"];
    public DataColumn TOTAL_NUMBER_OF_EXPOSURESColumn => Columns["TOTAL_NUMBER_OF_EXPOSURES"];
    public DataColumn RADIATION_DOSE_KEYColumn => Columns["RADIATION_DOSE_KEY"];
    /// <summary>
    /// RADIATION_DOSE_KEY is an ordinary column here, because no key column is named for this
    /// table.
    /// </summary>
    public RADIATION_DOSERow NewRADIATION_DOSERow() => NewTypedRow(); public void AddRADIATION_DOSERow(RADIATION_DOSERow row) => Rows.Add(row); public void RemoveRADIATION_DOSERow(RADIATION_DOSERow row) => Rows.Remove(row);
  }
  public partial class RADIATION_DOSERow : TypedRow {
    internal RADIATION_DOSERow(DataRowBuilder b) : base(b) { }
    public decimal MODALITY_RADIATION_DOSE_KEY { get => Get<decimal>("MODALITY_RADIATION_DOSE_KEY"); set => this["MODALITY_RADIATION_DOSE_KEY"] = value; } public bool IsMODALITY_RADIATION_DOSE_KEYNull() => IsNull("MODALITY_RADIATION_DOSE_KEY"); public void SetMODALITY_RADIATION_DOSE_KEYNull() => this["MODALITY_RADIATION_DOSE_KEY"] = DBNull.Value;
    public string ABSORBED_DOSE { get => Get<string>("ABSORBED_DOSE"); set => this["ABSORBED_DOSE"] = value; } public bool IsABSORBED_DOSENull() => IsNull("ABSORBED_DOSE"); public void SetABSORBED_DOSENull() => this["ABSORBED_DOSE"] = DBNull.Value;
    /// <summary>
    /// ACCESSION_NUMBER is a decimal, so it compares and sorts as a number. Any leading zeros in an
    /// assigned text form do not survive.
    /// </summary>
    public decimal ACCESSION_NUMBER { get => Get<decimal>("ACCESSION_NUMBER"); set => this["ACCESSION_NUMBER"] = value; } public bool IsACCESSION_NUMBERNull() => IsNull("ACCESSION_NUMBER"); public void SetACCESSION_NUMBERNull() => this["ACCESSION_NUMBER"] = DBNull.Value;
    public string COMMENTS { get => Get<string>("COMMENTS"); set => this["COMMENTS"] = value; } public bool IsCOMMENTSNull() => IsNull("COMMENTS"); public void SetCOMMENTSNull() => this["COMMENTS"] = DBNull.Value;
    /// <summary>
    /// CTDI1, CTDI2 and CTDI3 are three independent string columns, and each can be DBNull on its
    /// own.
    /// </summary>
    public string CTDI1 { get => Get<string>("CTDI1"); set => this["CTDI1"] = value; } public bool IsCTDI1Null() => IsNull("CTDI1"); public void SetCTDI1Null() => this["CTDI1"] = DBNull.Value;
    public string CTDI2 { get => Get<string>("CTDI2"); set => this["CTDI2"] = value; } public bool IsCTDI2Null() => IsNull("CTDI2"); public void SetCTDI2Null() => this["CTDI2"] = DBNull.Value;
    public string CTDI3 { get => Get<string>("CTDI3"); set => this["CTDI3"] = value; } public bool IsCTDI3Null() => IsNull("CTDI3"); public void SetCTDI3Null() => this["CTDI3"] = DBNull.Value;
    public DateTime DATE_TIME_ADDED_TO_PATIENT { get => Get<DateTime>("DATE_TIME_ADDED_TO_PATIENT"); set => this["DATE_TIME_ADDED_TO_PATIENT"] = value; } public bool IsDATE_TIME_ADDED_TO_PATIENTNull() => IsNull("DATE_TIME_ADDED_TO_PATIENT"); public void SetDATE_TIME_ADDED_TO_PATIENTNull() => this["DATE_TIME_ADDED_TO_PATIENT"] = DBNull.Value;
    public string DISTANCE_SOURCE_TO_DETECTOR { get => Get<string>("DISTANCE_SOURCE_TO_DETECTOR"); set => this["DISTANCE_SOURCE_TO_DETECTOR"] = value; } public bool IsDISTANCE_SOURCE_TO_DETECTORNull() => IsNull("DISTANCE_SOURCE_TO_DETECTOR"); public void SetDISTANCE_SOURCE_TO_DETECTORNull() => this["DISTANCE_SOURCE_TO_DETECTOR"] = DBNull.Value;
    public string DISTANCE_SOURCE_TO_ENTRANCE { get => Get<string>("DISTANCE_SOURCE_TO_ENTRANCE"); set => this["DISTANCE_SOURCE_TO_ENTRANCE"] = value; } public bool IsDISTANCE_SOURCE_TO_ENTRANCENull() => IsNull("DISTANCE_SOURCE_TO_ENTRANCE"); public void SetDISTANCE_SOURCE_TO_ENTRANCENull() => this["DISTANCE_SOURCE_TO_ENTRANCE"] = DBNull.Value;
    public string DOSE_AREA_PRODUCT { get => Get<string>("DOSE_AREA_PRODUCT"); set => this["DOSE_AREA_PRODUCT"] = value; } public bool IsDOSE_AREA_PRODUCTNull() => IsNull("DOSE_AREA_PRODUCT"); public void SetDOSE_AREA_PRODUCTNull() => this["DOSE_AREA_PRODUCT"] = DBNull.Value;
    public string DOSE_LENGTH_PRODUCT { get => Get<string>("DOSE_LENGTH_PRODUCT"); set => this["DOSE_LENGTH_PRODUCT"] = value; } public bool IsDOSE_LENGTH_PRODUCTNull() => IsNull("DOSE_LENGTH_PRODUCT"); public void SetDOSE_LENGTH_PRODUCTNull() => this["DOSE_LENGTH_PRODUCT"] = DBNull.Value;
    public string EFFECTIVE_DOSE { get => Get<string>("EFFECTIVE_DOSE"); set => this["EFFECTIVE_DOSE"] = value; } public bool IsEFFECTIVE_DOSENull() => IsNull("EFFECTIVE_DOSE"); public void SetEFFECTIVE_DOSENull() => this["EFFECTIVE_DOSE"] = DBNull.Value;
    public string ENTRANCE_DOSE { get => Get<string>("ENTRANCE_DOSE"); set => this["ENTRANCE_DOSE"] = value; } public bool IsENTRANCE_DOSENull() => IsNull("ENTRANCE_DOSE"); public void SetENTRANCE_DOSENull() => this["ENTRANCE_DOSE"] = DBNull.Value;
    public string EQUIVALENT_DOSE { get => Get<string>("EQUIVALENT_DOSE"); set => this["EQUIVALENT_DOSE"] = value; } public bool IsEQUIVALENT_DOSENull() => IsNull("EQUIVALENT_DOSE"); public void SetEQUIVALENT_DOSENull() => this["EQUIVALENT_DOSE"] = DBNull.Value;
    public string EXPOSED_AREA { get => Get<string>("EXPOSED_AREA"); set => this["EXPOSED_AREA"] = value; } public bool IsEXPOSED_AREANull() => IsNull("EXPOSED_AREA"); public void SetEXPOSED_AREANull() => this["EXPOSED_AREA"] = DBNull.Value;
    public DateTime FLUOROSCOPY_TOTAL_TIME { get => Get<DateTime>("FLUOROSCOPY_TOTAL_TIME"); set => this["FLUOROSCOPY_TOTAL_TIME"] = value; } public bool IsFLUOROSCOPY_TOTAL_TIMENull() => IsNull("FLUOROSCOPY_TOTAL_TIME"); public void SetFLUOROSCOPY_TOTAL_TIMENull() => this["FLUOROSCOPY_TOTAL_TIME"] = DBNull.Value;
    /// <summary>
    /// KV and MA are strings and must be parsed before numeric use; for example,
    /// decimal.Parse("120") gives 120. Parsing follows the current culture unless one is given.
    /// </summary>
    public string KV { get => Get<string>("KV"); set => this["KV"] = value; } public bool IsKVNull() => IsNull("KV"); public void SetKVNull() => this["KV"] = DBNull.Value;
    public string MA { get => Get<string>("MA"); set => this["MA"] = value; } public bool IsMANull() => IsNull("MA"); public void SetMANull() => this["MA"] = DBNull.Value;
    public decimal MODALITY_KEY { get => Get<decimal>("MODALITY_KEY"); set => this["MODALITY_KEY"] = value; } public bool IsMODALITY_KEYNull() => IsNull("MODALITY_KEY"); public void SetMODALITY_KEYNull() => this["MODALITY_KEY"] = DBNull.Value;
    public string NUMBER_OF_PROJECTIONS { get => Get<string>("NUMBER_OF_PROJECTIONS"); set => this["NUMBER_OF_PROJECTIONS"] = value; } public bool IsNUMBER_OF_PROJECTIONSNull() => IsNull("NUMBER_OF_PROJECTIONS"); public void SetNUMBER_OF_PROJECTIONSNull() => this["NUMBER_OF_PROJECTIONS"] = DBNull.Value;
    public string ORGAN_DOSE { get => Get<string>("ORGAN_DOSE"); set => this["ORGAN_DOSE"] = value; } public bool IsORGAN_DOSENull() => IsNull("ORGAN_DOSE"); public void SetORGAN_DOSENull() => this["ORGAN_DOSE"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    public decimal PPS_KEY { get => Get<decimal>("PPS_KEY"); set => this["PPS_KEY"] = value; } public bool IsPPS_KEYNull() => IsNull("PPS_KEY"); public void SetPPS_KEYNull() => this["PPS_KEY"] = DBNull.Value;
    public string SKIN_DOSE { get => Get<string>("SKIN_DOSE"); set => this["SKIN_DOSE"] = value; } public bool IsSKIN_DOSENull() => IsNull("SKIN_DOSE"); public void SetSKIN_DOSENull() => this["SKIN_DOSE"] = DBNull.Value;
    /// <summary>
    /// TOTAL_NUMBER_OF_EXPOSURES is also a string, so sorting rows by it is textual: "10" sorts
    /// before "9".
    /// </summary>
    public string TOTAL_NUMBER_OF_EXPOSURES { get => Get<string>("TOTAL_NUMBER_OF_EXPOSURES"); set => this["TOTAL_NUMBER_OF_EXPOSURES"] = value; } public bool IsTOTAL_NUMBER_OF_EXPOSURESNull() => IsNull("TOTAL_NUMBER_OF_EXPOSURES"); public void SetTOTAL_NUMBER_OF_EXPOSURESNull() => this["TOTAL_NUMBER_OF_EXPOSURES"] = DBNull.Value;
    /// <summary>
    /// RADIATION_DOSE_KEY is last in the spec, and MODALITY_RADIATION_DOSE_KEY is first. They are
    /// distinct columns, each with its own property and null pair.
    /// </summary>
    public decimal RADIATION_DOSE_KEY { get => Get<decimal>("RADIATION_DOSE_KEY"); set => this["RADIATION_DOSE_KEY"] = value; } public bool IsRADIATION_DOSE_KEYNull() => IsNull("RADIATION_DOSE_KEY"); public void SetRADIATION_DOSE_KEYNull() => this["RADIATION_DOSE_KEY"] = DBNull.Value;
  }
  public VITAL_SIGNSDataTable VITAL_SIGNS => (VITAL_SIGNSDataTable)Tables["VITAL_SIGNS"];
  public partial class VITAL_SIGNSDataTable : TypedTable<VITAL_SIGNSRow> {
    /// <summary>
    /// Declares four columns: VITAL_SIGNS_KEY, PATIENT_PERSON_KEY, MEASURE_DATE as t and WEIGHT as
    /// d. The class defines only its constructor, so columns and rows are reached by name through
    /// the inherited Columns and Rows collections.
    /// </summary>
    public VITAL_SIGNSDataTable() : base("VITAL_SIGNS", b => new VITAL_SIGNSRow(b), "VITAL_SIGNS_KEY:d PATIENT_PERSON_KEY:d MEASURE_DATE:t WEIGHT:d", "") { }
  }
  public partial class VITAL_SIGNSRow : TypedRow {
    /// <summary>
    /// The row class declares only its constructor, so values are read by column name through the
    /// row indexer, as in row["WEIGHT"]. DBNull is tested with IsNull("WEIGHT").
    /// </summary>
    internal VITAL_SIGNSRow(DataRowBuilder b) : base(b) { }
  }
}
}
