// Generated from the table spec of the data layer; the typed data set ModalityRadiationDose.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ModalityRadiationDose : DataSet {
  /// <summary>
  /// This follows the same pattern as the other data sets: one table instance is registered, and
  /// the MODALITY_RADIATION_DOSE accessor looks it up by the name that table passes to its base
  /// constructor.
  /// </summary>
  public ModalityRadiationDose() { Schema.Init(this, "ModalityRadiationDose", new MODALITY_RADIATION_DOSEDataTable()); }
  public MODALITY_RADIATION_DOSEDataTable MODALITY_RADIATION_DOSE => (MODALITY_RADIATION_DOSEDataTable)Tables["MODALITY_RADIATION_DOSE"];
  public partial class MODALITY_RADIATION_DOSEDataTable : TypedTable<MODALITY_RADIATION_DOSERow> {
    /// <summary>
    /// Of the 24 columns listed, four are d: ACCESSION_NUMBER, MODALITY_KEY,
    /// MODALITY_RADIATION_DOSE_KEY and PATIENT_PERSON_KEY. One column is t and the other nineteen
    /// are s. As a result, KV, MA, the three CTDI columns, the distances and every dose column are
    /// stored and returned as text, and any arithmetic on them needs the caller to parse the string
    /// first.
    /// </summary>
    public MODALITY_RADIATION_DOSEDataTable() : base("MODALITY_RADIATION_DOSE", b => new MODALITY_RADIATION_DOSERow(b), "ABSORBED_DOSE:s ACCESSION_NUMBER:d COMMENTS:s CTDI1:s CTDI2:s CTDI3:s DISTANCE_SOURCE_TO_DETECTOR:s DISTANCE_SOURCE_TO_ENTRANCE:s DOSE_AREA_PRODUCT:s DOSE_LENGTH_PRODUCT:s EFFECTIVE_DOSE:s ENTRANCE_DOSE:s EQUIVALENT_DOSE:s EXPOSED_AREA:s FLUOROSCOPY_TOTAL_TIME:t KV:s MA:s MODALITY_KEY:d MODALITY_RADIATION_DOSE_KEY:d NUMBER_OF_PROJECTIONS:s ORGAN_DOSE:s PATIENT_PERSON_KEY:d SKIN_DOSE:s TOTAL_NUMBER_OF_EXPOSURES:s", "") { }
    /// <summary>
    /// Each column accessor looks its column up by the same literal that appears in the spec string
    /// and in the row property. Renaming a column therefore means changing all three places
    /// together.
    /// </summary>
    public DataColumn ABSORBED_DOSEColumn => Columns["ABSORBED_DOSE"];
    public DataColumn ACCESSION_NUMBERColumn => Columns["ACCESSION_NUMBER"];
    public DataColumn COMMENTSColumn => Columns["COMMENTS"];
    /// <summary>
    /// CTDI1, CTDI2 and CTDI3 are three independent string columns rather than one repeated value.
    /// Each has its own accessor and its own null test.
    /// </summary>
    public DataColumn CTDI1Column => Columns["CTDI1"];
    public DataColumn CTDI2Column => Columns["CTDI2"];
    public DataColumn CTDI3Column => Columns["CTDI3"];
    public DataColumn DISTANCE_SOURCE_TO_DETECTORColumn => Columns["DISTANCE_SOURCE_TO_DETECTOR"];
    public DataColumn DISTANCE_SOURCE_TO_ENTRANCEColumn => Columns["DISTANCE_SOURCE_TO_ENTRANCE"];
    public DataColumn DOSE_AREA_PRODUCTColumn => Columns["DOSE_AREA_PRODUCT"];
    public DataColumn DOSE_LENGTH_PRODUCTColumn => Columns["DOSE_LENGTH_PRODUCT"];
    public DataColumn EFFECTIVE_DOSEColumn => Columns["EFFECTIVE_DOSE"];
    public DataColumn ENTRANCE_DOSEColumn => Columns["ENTRANCE_DOSE"];
    public DataColumn EQUIVALENT_DOSEColumn => Columns["EQUIVALENT_DOSE"];
    public DataColumn EXPOSED_AREAColumn => Columns["EXPOSED_AREA"];
    /// <summary>
    /// FLUOROSCOPY_TOTAL_TIME is the only t column in this table, so this column holds DateTime
    /// values. Any elapsed time stored in it has to be expressed as a DateTime.
    /// </summary>
    public DataColumn FLUOROSCOPY_TOTAL_TIMEColumn => Columns["FLUOROSCOPY_TOTAL_TIME"];
    public DataColumn KVColumn => Columns["KV"];
    public DataColumn MAColumn => Columns["MA"];
    public DataColumn MODALITY_KEYColumn => Columns["MODALITY_KEY"];
    public DataColumn MODALITY_RADIATION_DOSE_KEYColumn => Columns["MODALITY_RADIATION_DOSE_KEY"];
    public DataColumn NUMBER_OF_PROJECTIONSColumn => Columns["NUMBER_OF_PROJECTIONS"];
    public DataColumn ORGAN_DOSEColumn => Columns["ORGAN_DOSE"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public DataColumn SKIN_DOSEColumn => Columns["SKIN_DOSE"];
    public DataColumn TOTAL_NUMBER_OF_EXPOSURESColumn => Columns["TOTAL_NUMBER_OF_EXPOSURES"];
    /// <summary>
    /// These three methods only wrap the typed row factory and the Rows collection. A row made by
    /// NewMODALITY_RADIATION_DOSERow stays outside the table until AddMODALITY_RADIATION_DOSERow is
    /// called.
    /// </summary>
    public MODALITY_RADIATION_DOSERow NewMODALITY_RADIATION_DOSERow() => NewTypedRow(); public void AddMODALITY_RADIATION_DOSERow(MODALITY_RADIATION_DOSERow row) => Rows.Add(row); public void RemoveMODALITY_RADIATION_DOSERow(MODALITY_RADIATION_DOSERow row) => Rows.Remove(row);
  }
  public partial class MODALITY_RADIATION_DOSERow : TypedRow {
    /// <summary>
    /// The constructor is internal, so code outside this assembly cannot build a row directly. Rows
    /// come from the factory b =&gt; new MODALITY_RADIATION_DOSERow(b), which the table hands to
    /// its base constructor.
    /// </summary>
    internal MODALITY_RADIATION_DOSERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Every property in this class follows one shape: a Get&lt;T&gt; read, a write through the row
    /// indexer, IsXNull built on IsNull, and SetXNull storing DBNull.Value. When a value may be
    /// absent, test IsXNull first.
    /// </summary>
    public string ABSORBED_DOSE { get => Get<string>("ABSORBED_DOSE"); set => this["ABSORBED_DOSE"] = value; } public bool IsABSORBED_DOSENull() => IsNull("ABSORBED_DOSE"); public void SetABSORBED_DOSENull() => this["ABSORBED_DOSE"] = DBNull.Value;
    /// <summary>
    /// ACCESSION_NUMBER is a decimal, unlike the string measurements around it. A caller that holds
    /// an accession number as text must convert it before assigning. Decimal equality ignores
    /// scale, so 42.0m and 42m compare equal.
    /// </summary>
    public decimal ACCESSION_NUMBER { get => Get<decimal>("ACCESSION_NUMBER"); set => this["ACCESSION_NUMBER"] = value; } public bool IsACCESSION_NUMBERNull() => IsNull("ACCESSION_NUMBER"); public void SetACCESSION_NUMBERNull() => this["ACCESSION_NUMBER"] = DBNull.Value;
    public string COMMENTS { get => Get<string>("COMMENTS"); set => this["COMMENTS"] = value; } public bool IsCOMMENTSNull() => IsNull("COMMENTS"); public void SetCOMMENTSNull() => this["COMMENTS"] = DBNull.Value;
    public string CTDI1 { get => Get<string>("CTDI1"); set => this["CTDI1"] = value; } public bool IsCTDI1Null() => IsNull("CTDI1"); public void SetCTDI1Null() => this["CTDI1"] = DBNull.Value;
    public string CTDI2 { get => Get<string>("CTDI2"); set => this["CTDI2"] = value; } public bool IsCTDI2Null() => IsNull("CTDI2"); public void SetCTDI2Null() => this["CTDI2"] = DBNull.Value;
    public string CTDI3 { get => Get<string>("CTDI3"); set => this["CTDI3"] = value; } public bool IsCTDI3Null() => IsNull("CTDI3"); public void SetCTDI3Null() => this["CTDI3"] = DBNull.Value;
    public string DISTANCE_SOURCE_TO_DETECTOR { get => Get<string>("DISTANCE_SOURCE_TO_DETECTOR"); set => this["DISTANCE_SOURCE_TO_DETECTOR"] = value; } public bool IsDISTANCE_SOURCE_TO_DETECTORNull() => IsNull("DISTANCE_SOURCE_TO_DETECTOR"); public void SetDISTANCE_SOURCE_TO_DETECTORNull() => this["DISTANCE_SOURCE_TO_DETECTOR"] = DBNull.Value;
    public string DISTANCE_SOURCE_TO_ENTRANCE { get => Get<string>("DISTANCE_SOURCE_TO_ENTRANCE"); set => this["DISTANCE_SOURCE_TO_ENTRANCE"] = value; } public bool IsDISTANCE_SOURCE_TO_ENTRANCENull() => IsNull("DISTANCE_SOURCE_TO_ENTRANCE"); public void SetDISTANCE_SOURCE_TO_ENTRANCENull() => this["DISTANCE_SOURCE_TO_ENTRANCE"] = DBNull.Value;
    public string DOSE_AREA_PRODUCT { get => Get<string>("DOSE_AREA_PRODUCT"); set => this["DOSE_AREA_PRODUCT"] = value; } public bool IsDOSE_AREA_PRODUCTNull() => IsNull("DOSE_AREA_PRODUCT"); public void SetDOSE_AREA_PRODUCTNull() => this["DOSE_AREA_PRODUCT"] = DBNull.Value;
    public string DOSE_LENGTH_PRODUCT { get => Get<string>("DOSE_LENGTH_PRODUCT"); set => this["DOSE_LENGTH_PRODUCT"] = value; } public bool IsDOSE_LENGTH_PRODUCTNull() => IsNull("DOSE_LENGTH_PRODUCT"); public void SetDOSE_LENGTH_PRODUCTNull() => this["DOSE_LENGTH_PRODUCT"] = DBNull.Value;
    public string EFFECTIVE_DOSE { get => Get<string>("EFFECTIVE_DOSE"); set => this["EFFECTIVE_DOSE"] = value; } public bool IsEFFECTIVE_DOSENull() => IsNull("EFFECTIVE_DOSE"); public void SetEFFECTIVE_DOSENull() => this["EFFECTIVE_DOSE"] = DBNull.Value;
    public string ENTRANCE_DOSE { get => Get<string>("ENTRANCE_DOSE"); set => this["ENTRANCE_DOSE"] = value; } public bool IsENTRANCE_DOSENull() => IsNull("ENTRANCE_DOSE"); public void SetENTRANCE_DOSENull() => this["ENTRANCE_DOSE"] = DBNull.Value;
    public string EQUIVALENT_DOSE { get => Get<string>("EQUIVALENT_DOSE"); set => this["EQUIVALENT_DOSE"] = value; } public bool IsEQUIVALENT_DOSENull() => IsNull("EQUIVALENT_DOSE"); public void SetEQUIVALENT_DOSENull() => this["EQUIVALENT_DOSE"] = DBNull.Value;
    public string EXPOSED_AREA { get => Get<string>("EXPOSED_AREA"); set => this["EXPOSED_AREA"] = value; } public bool IsEXPOSED_AREANull() => IsNull("EXPOSED_AREA"); public void SetEXPOSED_AREANull() => this["EXPOSED_AREA"] = DBNull.Value;
    /// <summary>
    /// DateTime is a value type and its setter cannot receive null. Clearing this column goes
    /// through SetFLUOROSCOPY_TOTAL_TIMENull, and checking for absence goes through
    /// IsFLUOROSCOPY_TOTAL_TIMENull.
    /// </summary>
    public DateTime FLUOROSCOPY_TOTAL_TIME { get => Get<DateTime>("FLUOROSCOPY_TOTAL_TIME"); set => this["FLUOROSCOPY_TOTAL_TIME"] = value; } public bool IsFLUOROSCOPY_TOTAL_TIMENull() => IsNull("FLUOROSCOPY_TOTAL_TIME"); public void SetFLUOROSCOPY_TOTAL_TIMENull() => this["FLUOROSCOPY_TOTAL_TIME"] = DBNull.Value;
    public string KV { get => Get<string>("KV"); set => this["KV"] = value; } public bool IsKVNull() => IsNull("KV"); public void SetKVNull() => this["KV"] = DBNull.Value;
    public string MA { get => Get<string>("MA"); set => this["MA"] = value; } public bool IsMANull() => IsNull("MA"); public void SetMANull() => this["MA"] = DBNull.Value;
    /// <summary>
    /// The three decimal key properties, MODALITY_KEY here and MODALITY_RADIATION_DOSE_KEY and
    /// PATIENT_PERSON_KEY below, compare by numeric value. For example, row.MODALITY_KEY == 7 is
    /// true for a stored 7m, through C#'s implicit int-to-decimal conversion.
    /// </summary>
    public decimal MODALITY_KEY { get => Get<decimal>("MODALITY_KEY"); set => this["MODALITY_KEY"] = value; } public bool IsMODALITY_KEYNull() => IsNull("MODALITY_KEY"); public void SetMODALITY_KEYNull() => this["MODALITY_KEY"] = DBNull.Value;
    public decimal MODALITY_RADIATION_DOSE_KEY { get => Get<decimal>("MODALITY_RADIATION_DOSE_KEY"); set => this["MODALITY_RADIATION_DOSE_KEY"] = value; } public bool IsMODALITY_RADIATION_DOSE_KEYNull() => IsNull("MODALITY_RADIATION_DOSE_KEY"); public void SetMODALITY_RADIATION_DOSE_KEYNull() => this["MODALITY_RADIATION_DOSE_KEY"] = DBNull.Value;
    /// <summary>
    /// NUMBER_OF_PROJECTIONS is a string, so comparing or sorting two values compares text. In an
    /// ordinal comparison "10" comes before "9", and numeric order needs parsing first.
    /// </summary>
    public string NUMBER_OF_PROJECTIONS { get => Get<string>("NUMBER_OF_PROJECTIONS"); set => this["NUMBER_OF_PROJECTIONS"] = value; } public bool IsNUMBER_OF_PROJECTIONSNull() => IsNull("NUMBER_OF_PROJECTIONS"); public void SetNUMBER_OF_PROJECTIONSNull() => this["NUMBER_OF_PROJECTIONS"] = DBNull.Value;
    public string ORGAN_DOSE { get => Get<string>("ORGAN_DOSE"); set => this["ORGAN_DOSE"] = value; } public bool IsORGAN_DOSENull() => IsNull("ORGAN_DOSE"); public void SetORGAN_DOSENull() => this["ORGAN_DOSE"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    public string SKIN_DOSE { get => Get<string>("SKIN_DOSE"); set => this["SKIN_DOSE"] = value; } public bool IsSKIN_DOSENull() => IsNull("SKIN_DOSE"); public void SetSKIN_DOSENull() => this["SKIN_DOSE"] = DBNull.Value;
    /// <summary>
    /// TOTAL_NUMBER_OF_EXPOSURES is also a string, so a total over several rows cannot be summed
    /// directly. Each value has to be parsed, and a value that does not parse is the caller's case
    /// to handle.
    /// </summary>
    public string TOTAL_NUMBER_OF_EXPOSURES { get => Get<string>("TOTAL_NUMBER_OF_EXPOSURES"); set => this["TOTAL_NUMBER_OF_EXPOSURES"] = value; } public bool IsTOTAL_NUMBER_OF_EXPOSURESNull() => IsNull("TOTAL_NUMBER_OF_EXPOSURES"); public void SetTOTAL_NUMBER_OF_EXPOSURESNull() => this["TOTAL_NUMBER_OF_EXPOSURES"] = DBNull.Value;
  }
}
}
