// Generated from the table spec of the data layer; the typed data set FindingDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class FindingDetail : DataSet {
  /// <summary>
  /// Eight table objects go to Schema.Init in a single call, one for each table property below.
  /// Each property finds its table through Tables by its name string, not by its position, so the
  /// order of this argument list does not affect those lookups.
  /// </summary>
  public FindingDetail() { Schema.Init(this, "FindingDetail", new FILM_COMPARISONDataTable(), new FINAL_ASSESMENTDataTable(), new FINAL_RECOMENDATIONDataTable(), new FINDINGDataTable(), new FINDING_CORRELATIONDataTable(), new FINDING_RECOMENDATIONDataTable(), new VWEXAMLISTDataTable(), new VWFINDINGLISTDataTable()); }
  /// <summary>
  /// The cast takes whatever Tables holds under FILM_COMPARISON. For an unknown name the indexer
  /// gives null, and the cast passes it through as null. A table of that name that is not a
  /// FILM_COMPARISONDataTable makes the cast throw InvalidCastException. The same holds for every
  /// table property in this class.
  /// </summary>
  public FILM_COMPARISONDataTable FILM_COMPARISON => (FILM_COMPARISONDataTable)Tables["FILM_COMPARISON"];
  public partial class FILM_COMPARISONDataTable : TypedTable<FILM_COMPARISONRow> {
    /// <summary>
    /// Spec entries are separated by single spaces, and each pairs a name with a type letter after
    /// a colon. All three here are :d, and the three row properties are decimal, matching letter
    /// for letter.
    /// </summary>
    public FILM_COMPARISONDataTable() : base("FILM_COMPARISON", b => new FILM_COMPARISONRow(b), "COMPARED_TO_REPORT_KEY:d COMPARED_TO_REPORT_VERSION:d COMPARED_TO_PPS_KEY:d", "") { }
    public DataColumn COMPARED_TO_REPORT_KEYColumn => Columns["COMPARED_TO_REPORT_KEY"];
    public DataColumn COMPARED_TO_REPORT_VERSIONColumn => Columns["COMPARED_TO_REPORT_VERSION"];
    public DataColumn COMPARED_TO_PPS_KEYColumn => Columns["COMPARED_TO_PPS_KEY"];
    /// <summary>
    /// AddFILM_COMPARISONRow and RemoveFILM_COMPARISONRow act on Rows directly, and neither looks
    /// at the row's values before adding or removing it.
    /// </summary>
    public FILM_COMPARISONRow NewFILM_COMPARISONRow() => NewTypedRow(); public void AddFILM_COMPARISONRow(FILM_COMPARISONRow row) => Rows.Add(row); public void RemoveFILM_COMPARISONRow(FILM_COMPARISONRow row) => Rows.Remove(row);
  }
  public partial class FILM_COMPARISONRow : TypedRow {
    internal FILM_COMPARISONRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Every column gets three row members: the typed property, IsXNull and SetXNull. Since decimal
    /// is a value type, this property cannot hand back null, so a missing COMPARED_TO_REPORT_KEY is
    /// told apart from zero only through IsCOMPARED_TO_REPORT_KEYNull.
    /// </summary>
    public decimal COMPARED_TO_REPORT_KEY { get => Get<decimal>("COMPARED_TO_REPORT_KEY"); set => this["COMPARED_TO_REPORT_KEY"] = value; } public bool IsCOMPARED_TO_REPORT_KEYNull() => IsNull("COMPARED_TO_REPORT_KEY"); public void SetCOMPARED_TO_REPORT_KEYNull() => this["COMPARED_TO_REPORT_KEY"] = DBNull.Value;
    /// <summary>
    /// COMPARED_TO_REPORT_VERSION is a decimal like REPORT_MAX_VERSION in VWEXAMLIST, so a value
    /// read from one can be assigned to the other with no conversion.
    /// </summary>
    public decimal COMPARED_TO_REPORT_VERSION { get => Get<decimal>("COMPARED_TO_REPORT_VERSION"); set => this["COMPARED_TO_REPORT_VERSION"] = value; } public bool IsCOMPARED_TO_REPORT_VERSIONNull() => IsNull("COMPARED_TO_REPORT_VERSION"); public void SetCOMPARED_TO_REPORT_VERSIONNull() => this["COMPARED_TO_REPORT_VERSION"] = DBNull.Value;
    public decimal COMPARED_TO_PPS_KEY { get => Get<decimal>("COMPARED_TO_PPS_KEY"); set => this["COMPARED_TO_PPS_KEY"] = value; } public bool IsCOMPARED_TO_PPS_KEYNull() => IsNull("COMPARED_TO_PPS_KEY"); public void SetCOMPARED_TO_PPS_KEYNull() => this["COMPARED_TO_PPS_KEY"] = DBNull.Value;
  }
  /// <summary>
  /// The name FINAL_ASSESMENT appears both in this Tables lookup and in the literal in its table's
  /// constructor. Changing the spelling in only one of those two strings makes this lookup return
  /// null.
  /// </summary>
  public FINAL_ASSESMENTDataTable FINAL_ASSESMENT => (FINAL_ASSESMENTDataTable)Tables["FINAL_ASSESMENT"];
  public partial class FINAL_ASSESMENTDataTable : TypedTable<FINAL_ASSESMENTRow> {
    /// <summary>
    /// BIRADS_KEY and FOLLOWUP_TIME also occur in FINDING, decimal there too. A DataColumn belongs
    /// to exactly one table, however, so FINAL_ASSESMENT.BIRADS_KEYColumn and
    /// FINDING.BIRADS_KEYColumn are different objects even though their names match.
    /// </summary>
    public FINAL_ASSESMENTDataTable() : base("FINAL_ASSESMENT", b => new FINAL_ASSESMENTRow(b), "BIRADS_KEY:d FOLLOWUP_TIME:d ASSESMENT_TYPE:s", "") { }
    public DataColumn BIRADS_KEYColumn => Columns["BIRADS_KEY"];
    public DataColumn FOLLOWUP_TIMEColumn => Columns["FOLLOWUP_TIME"];
    public DataColumn ASSESMENT_TYPEColumn => Columns["ASSESMENT_TYPE"];
    public FINAL_ASSESMENTRow NewFINAL_ASSESMENTRow() => NewTypedRow(); public void AddFINAL_ASSESMENTRow(FINAL_ASSESMENTRow row) => Rows.Add(row); public void RemoveFINAL_ASSESMENTRow(FINAL_ASSESMENTRow row) => Rows.Remove(row);
  }
  public partial class FINAL_ASSESMENTRow : TypedRow {
    internal FINAL_ASSESMENTRow(DataRowBuilder b) : base(b) { }
    public decimal BIRADS_KEY { get => Get<decimal>("BIRADS_KEY"); set => this["BIRADS_KEY"] = value; } public bool IsBIRADS_KEYNull() => IsNull("BIRADS_KEY"); public void SetBIRADS_KEYNull() => this["BIRADS_KEY"] = DBNull.Value;
    public decimal FOLLOWUP_TIME { get => Get<decimal>("FOLLOWUP_TIME"); set => this["FOLLOWUP_TIME"] = value; } public bool IsFOLLOWUP_TIMENull() => IsNull("FOLLOWUP_TIME"); public void SetFOLLOWUP_TIMENull() => this["FOLLOWUP_TIME"] = DBNull.Value;
    /// <summary>
    /// ASSESMENT_TYPE is this table's only string column, so any test on it compares text rather
    /// than a number.
    /// </summary>
    public string ASSESMENT_TYPE { get => Get<string>("ASSESMENT_TYPE"); set => this["ASSESMENT_TYPE"] = value; } public bool IsASSESMENT_TYPENull() => IsNull("ASSESMENT_TYPE"); public void SetASSESMENT_TYPENull() => this["ASSESMENT_TYPE"] = DBNull.Value;
  }
  public FINAL_RECOMENDATIONDataTable FINAL_RECOMENDATION => (FINAL_RECOMENDATIONDataTable)Tables["FINAL_RECOMENDATION"];
  public partial class FINAL_RECOMENDATIONDataTable : TypedTable<FINAL_RECOMENDATIONRow> {
    /// <summary>
    /// The two :t entries, RECOMMENDED_DATE and BASE_EXAM_DATE, line up with the DateTime
    /// properties of the row, and the other five are :d and decimal. FINDING_RECOMENDATION also
    /// holds RP_CODE_KEY, SPS_CODE_KEY, SIDE_KEY and both dates, but in another order. Values moved
    /// between the two tables must therefore be matched by column name, not by ordinal position.
    /// </summary>
    public FINAL_RECOMENDATIONDataTable() : base("FINAL_RECOMENDATION", b => new FINAL_RECOMENDATIONRow(b), "RECOMMENDED_DATE:t SIDE_KEY:d RP_CODE_KEY:d SPS_CODE_KEY:d BASE_EXAM_DATE:t STATUS_KEY:d REPORT_KEY:d", "") { }
    public DataColumn RECOMMENDED_DATEColumn => Columns["RECOMMENDED_DATE"];
    public DataColumn SIDE_KEYColumn => Columns["SIDE_KEY"];
    public DataColumn RP_CODE_KEYColumn => Columns["RP_CODE_KEY"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn BASE_EXAM_DATEColumn => Columns["BASE_EXAM_DATE"];
    public DataColumn STATUS_KEYColumn => Columns["STATUS_KEY"];
    public DataColumn REPORT_KEYColumn => Columns["REPORT_KEY"];
    public FINAL_RECOMENDATIONRow NewFINAL_RECOMENDATIONRow() => NewTypedRow(); public void AddFINAL_RECOMENDATIONRow(FINAL_RECOMENDATIONRow row) => Rows.Add(row); public void RemoveFINAL_RECOMENDATIONRow(FINAL_RECOMENDATIONRow row) => Rows.Remove(row);
  }
  public partial class FINAL_RECOMENDATIONRow : TypedRow {
    internal FINAL_RECOMENDATIONRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// DateTime is a value type, so like the decimal keys this property has no null of its own. An
    /// unset RECOMMENDED_DATE is detected with IsRECOMMENDED_DATENull and cleared with
    /// SetRECOMMENDED_DATENull.
    /// </summary>
    public DateTime RECOMMENDED_DATE { get => Get<DateTime>("RECOMMENDED_DATE"); set => this["RECOMMENDED_DATE"] = value; } public bool IsRECOMMENDED_DATENull() => IsNull("RECOMMENDED_DATE"); public void SetRECOMMENDED_DATENull() => this["RECOMMENDED_DATE"] = DBNull.Value;
    public decimal SIDE_KEY { get => Get<decimal>("SIDE_KEY"); set => this["SIDE_KEY"] = value; } public bool IsSIDE_KEYNull() => IsNull("SIDE_KEY"); public void SetSIDE_KEYNull() => this["SIDE_KEY"] = DBNull.Value;
    public decimal RP_CODE_KEY { get => Get<decimal>("RP_CODE_KEY"); set => this["RP_CODE_KEY"] = value; } public bool IsRP_CODE_KEYNull() => IsNull("RP_CODE_KEY"); public void SetRP_CODE_KEYNull() => this["RP_CODE_KEY"] = DBNull.Value;
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    /// <summary>
    /// The two dates in a row are separate cells, and nothing in this row class orders one before
    /// the other or checks one against the other.
    /// </summary>
    public DateTime BASE_EXAM_DATE { get => Get<DateTime>("BASE_EXAM_DATE"); set => this["BASE_EXAM_DATE"] = value; } public bool IsBASE_EXAM_DATENull() => IsNull("BASE_EXAM_DATE"); public void SetBASE_EXAM_DATENull() => this["BASE_EXAM_DATE"] = DBNull.Value;
    /// <summary>
    /// STATUS_KEY and REPORT_KEY exist only in this recommendation table; a FINDING_RECOMENDATION
    /// row has neither and carries FINDING_KEY instead.
    /// </summary>
    public decimal STATUS_KEY { get => Get<decimal>("STATUS_KEY"); set => this["STATUS_KEY"] = value; } public bool IsSTATUS_KEYNull() => IsNull("STATUS_KEY"); public void SetSTATUS_KEYNull() => this["STATUS_KEY"] = DBNull.Value;
    public decimal REPORT_KEY { get => Get<decimal>("REPORT_KEY"); set => this["REPORT_KEY"] = value; } public bool IsREPORT_KEYNull() => IsNull("REPORT_KEY"); public void SetREPORT_KEYNull() => this["REPORT_KEY"] = DBNull.Value;
  }
  public FINDINGDataTable FINDING => (FINDINGDataTable)Tables["FINDING"];
  public partial class FINDINGDataTable : TypedTable<FINDINGRow> {
    /// <summary>
    /// FINDING is the one table in this data set whose last constructor argument is not empty; it
    /// names FINDING_KEY, which is itself an entry in the spec. The spec has nineteen entries, and
    /// the class has one column accessor and one row property for each.
    /// </summary>
    public FINDINGDataTable() : base("FINDING", b => new FINDINGRow(b), "BIRADS_KEY:d SIDE_KEY:d DESCRIPTION:s LOCATION_KEY:d DISTANCE:s DEPTH_KEY:d SIZE_X:s SIZE_Y:s SIZE_Z:s SELECTED:s RESOLUTION_STATUS_KEY:d RESOLUTION_REASON_KEY:d RESOLUTION_NOTE:s CAN_DELETE:s FINDING_NUMBER:d PATIENT_PERSON_KEY:d FINDING_KEY:d NEGATIVE_EXAM:s FOLLOWUP_TIME:d", "FINDING_KEY") { }
    public DataColumn BIRADS_KEYColumn => Columns["BIRADS_KEY"];
    public DataColumn SIDE_KEYColumn => Columns["SIDE_KEY"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn LOCATION_KEYColumn => Columns["LOCATION_KEY"];
    /// <summary>
    /// DISTANCE is held as text, so a DataView sort on this column orders strings. For example,
    /// "10" sorts before "9", because the first characters are compared first.
    /// </summary>
    public DataColumn DISTANCEColumn => Columns["DISTANCE"];
    public DataColumn DEPTH_KEYColumn => Columns["DEPTH_KEY"];
    /// <summary>
    /// SIZE_X, SIZE_Y and SIZE_Z are text columns as well and share that ordering, so turning them
    /// into numbers is left to whatever reads them.
    /// </summary>
    public DataColumn SIZE_XColumn => Columns["SIZE_X"];
    public DataColumn SIZE_YColumn => Columns["SIZE_Y"];
    public DataColumn SIZE_ZColumn => Columns["SIZE_Z"];
    /// <summary>
    /// SELECTED, CAN_DELETE and NEGATIVE_EXAM are strings, not bools. Checks on them compare text
    /// values, and DBNull is a further state beside whatever strings are written.
    /// </summary>
    public DataColumn SELECTEDColumn => Columns["SELECTED"];
    /// <summary>
    /// RESOLUTION_STATUS_KEY and RESOLUTION_REASON_KEY are separate decimal columns, with
    /// RESOLUTION_NOTE as text beside them; nothing in this class ties one to another.
    /// </summary>
    public DataColumn RESOLUTION_STATUS_KEYColumn => Columns["RESOLUTION_STATUS_KEY"];
    public DataColumn RESOLUTION_REASON_KEYColumn => Columns["RESOLUTION_REASON_KEY"];
    public DataColumn RESOLUTION_NOTEColumn => Columns["RESOLUTION_NOTE"];
    public DataColumn CAN_DELETEColumn => Columns["CAN_DELETE"];
    public DataColumn FINDING_NUMBERColumn => Columns["FINDING_NUMBER"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public DataColumn FINDING_KEYColumn => Columns["FINDING_KEY"];
    public DataColumn NEGATIVE_EXAMColumn => Columns["NEGATIVE_EXAM"];
    public DataColumn FOLLOWUP_TIMEColumn => Columns["FOLLOWUP_TIME"];
    /// <summary>
    /// RemoveFINDINGRow uses DataRowCollection.Remove, which acts like Delete followed by
    /// AcceptChanges on that row. The row leaves Rows at once, and GetChanges will not list it as a
    /// deletion.
    /// </summary>
    public FINDINGRow NewFINDINGRow() => NewTypedRow(); public void AddFINDINGRow(FINDINGRow row) => Rows.Add(row); public void RemoveFINDINGRow(FINDINGRow row) => Rows.Remove(row);
  }
  public partial class FINDINGRow : TypedRow {
    /// <summary>
    /// The internal constructor is called by the factory lambda given to FINDINGDataTable's base
    /// constructor, which hands the DataRowBuilder on to TypedRow.
    /// </summary>
    internal FINDINGRow(DataRowBuilder b) : base(b) { }
    public decimal BIRADS_KEY { get => Get<decimal>("BIRADS_KEY"); set => this["BIRADS_KEY"] = value; } public bool IsBIRADS_KEYNull() => IsNull("BIRADS_KEY"); public void SetBIRADS_KEYNull() => this["BIRADS_KEY"] = DBNull.Value;
    public decimal SIDE_KEY { get => Get<decimal>("SIDE_KEY"); set => this["SIDE_KEY"] = value; } public bool IsSIDE_KEYNull() => IsNull("SIDE_KEY"); public void SetSIDE_KEYNull() => this["SIDE_KEY"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    public decimal LOCATION_KEY { get => Get<decimal>("LOCATION_KEY"); set => this["LOCATION_KEY"] = value; } public bool IsLOCATION_KEYNull() => IsNull("LOCATION_KEY"); public void SetLOCATION_KEYNull() => this["LOCATION_KEY"] = DBNull.Value;
    public string DISTANCE { get => Get<string>("DISTANCE"); set => this["DISTANCE"] = value; } public bool IsDISTANCENull() => IsNull("DISTANCE"); public void SetDISTANCENull() => this["DISTANCE"] = DBNull.Value;
    public decimal DEPTH_KEY { get => Get<decimal>("DEPTH_KEY"); set => this["DEPTH_KEY"] = value; } public bool IsDEPTH_KEYNull() => IsNull("DEPTH_KEY"); public void SetDEPTH_KEYNull() => this["DEPTH_KEY"] = DBNull.Value;
    public string SIZE_X { get => Get<string>("SIZE_X"); set => this["SIZE_X"] = value; } public bool IsSIZE_XNull() => IsNull("SIZE_X"); public void SetSIZE_XNull() => this["SIZE_X"] = DBNull.Value;
    public string SIZE_Y { get => Get<string>("SIZE_Y"); set => this["SIZE_Y"] = value; } public bool IsSIZE_YNull() => IsNull("SIZE_Y"); public void SetSIZE_YNull() => this["SIZE_Y"] = DBNull.Value;
    public string SIZE_Z { get => Get<string>("SIZE_Z"); set => this["SIZE_Z"] = value; } public bool IsSIZE_ZNull() => IsNull("SIZE_Z"); public void SetSIZE_ZNull() => this["SIZE_Z"] = DBNull.Value;
    public string SELECTED { get => Get<string>("SELECTED"); set => this["SELECTED"] = value; } public bool IsSELECTEDNull() => IsNull("SELECTED"); public void SetSELECTEDNull() => this["SELECTED"] = DBNull.Value;
    public decimal RESOLUTION_STATUS_KEY { get => Get<decimal>("RESOLUTION_STATUS_KEY"); set => this["RESOLUTION_STATUS_KEY"] = value; } public bool IsRESOLUTION_STATUS_KEYNull() => IsNull("RESOLUTION_STATUS_KEY"); public void SetRESOLUTION_STATUS_KEYNull() => this["RESOLUTION_STATUS_KEY"] = DBNull.Value;
    public decimal RESOLUTION_REASON_KEY { get => Get<decimal>("RESOLUTION_REASON_KEY"); set => this["RESOLUTION_REASON_KEY"] = value; } public bool IsRESOLUTION_REASON_KEYNull() => IsNull("RESOLUTION_REASON_KEY"); public void SetRESOLUTION_REASON_KEYNull() => this["RESOLUTION_REASON_KEY"] = DBNull.Value;
    public string RESOLUTION_NOTE { get => Get<string>("RESOLUTION_NOTE"); set => this["RESOLUTION_NOTE"] = value; } public bool IsRESOLUTION_NOTENull() => IsNull("RESOLUTION_NOTE"); public void SetRESOLUTION_NOTENull() => this["RESOLUTION_NOTE"] = DBNull.Value;
    public string CAN_DELETE { get => Get<string>("CAN_DELETE"); set => this["CAN_DELETE"] = value; } public bool IsCAN_DELETENull() => IsNull("CAN_DELETE"); public void SetCAN_DELETENull() => this["CAN_DELETE"] = DBNull.Value;
    /// <summary>
    /// FINDING_NUMBER and FINDING_KEY are distinct decimal columns, and setting one leaves the
    /// other unchanged.
    /// </summary>
    public decimal FINDING_NUMBER { get => Get<decimal>("FINDING_NUMBER"); set => this["FINDING_NUMBER"] = value; } public bool IsFINDING_NUMBERNull() => IsNull("FINDING_NUMBER"); public void SetFINDING_NUMBERNull() => this["FINDING_NUMBER"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    /// <summary>
    /// FINDING_KEY is the column named by the table's last constructor argument, yet its setter
    /// writes through the DataRow indexer just like every other property here.
    /// </summary>
    public decimal FINDING_KEY { get => Get<decimal>("FINDING_KEY"); set => this["FINDING_KEY"] = value; } public bool IsFINDING_KEYNull() => IsNull("FINDING_KEY"); public void SetFINDING_KEYNull() => this["FINDING_KEY"] = DBNull.Value;
    public string NEGATIVE_EXAM { get => Get<string>("NEGATIVE_EXAM"); set => this["NEGATIVE_EXAM"] = value; } public bool IsNEGATIVE_EXAMNull() => IsNull("NEGATIVE_EXAM"); public void SetNEGATIVE_EXAMNull() => this["NEGATIVE_EXAM"] = DBNull.Value;
    /// <summary>
    /// FOLLOWUP_TIME shares its name and type with FINAL_ASSESMENT.FOLLOWUP_TIME. Copying between
    /// rows of the two tables is a plain decimal assignment, with the null state carried over
    /// separately through IsFOLLOWUP_TIMENull and SetFOLLOWUP_TIMENull.
    /// </summary>
    public decimal FOLLOWUP_TIME { get => Get<decimal>("FOLLOWUP_TIME"); set => this["FOLLOWUP_TIME"] = value; } public bool IsFOLLOWUP_TIMENull() => IsNull("FOLLOWUP_TIME"); public void SetFOLLOWUP_TIMENull() => this["FOLLOWUP_TIME"] = DBNull.Value;
  }
  public FINDING_CORRELATIONDataTable FINDING_CORRELATION => (FINDING_CORRELATIONDataTable)Tables["FINDING_CORRELATION"];
  public partial class FINDING_CORRELATIONDataTable : TypedTable<FINDING_CORRELATIONRow> {
    /// <summary>
    /// FINDING_KEY and CORRELATED_TO_FINDING_KEY are both decimal columns of this one table, each
    /// with its own IsNull check, so either key in a row can be null independently of the other.
    /// </summary>
    public FINDING_CORRELATIONDataTable() : base("FINDING_CORRELATION", b => new FINDING_CORRELATIONRow(b), "FINDING_KEY:d CORRELATED_TO_FINDING_KEY:d COPIED_FROM_PRIOR_FINDING:s", "") { }
    public DataColumn FINDING_KEYColumn => Columns["FINDING_KEY"];
    public DataColumn CORRELATED_TO_FINDING_KEYColumn => Columns["CORRELATED_TO_FINDING_KEY"];
    public DataColumn COPIED_FROM_PRIOR_FINDINGColumn => Columns["COPIED_FROM_PRIOR_FINDING"];
    public FINDING_CORRELATIONRow NewFINDING_CORRELATIONRow() => NewTypedRow(); public void AddFINDING_CORRELATIONRow(FINDING_CORRELATIONRow row) => Rows.Add(row); public void RemoveFINDING_CORRELATIONRow(FINDING_CORRELATIONRow row) => Rows.Remove(row);
  }
  public partial class FINDING_CORRELATIONRow : TypedRow {
    internal FINDING_CORRELATIONRow(DataRowBuilder b) : base(b) { }
    public decimal FINDING_KEY { get => Get<decimal>("FINDING_KEY"); set => this["FINDING_KEY"] = value; } public bool IsFINDING_KEYNull() => IsNull("FINDING_KEY"); public void SetFINDING_KEYNull() => this["FINDING_KEY"] = DBNull.Value;
    public decimal CORRELATED_TO_FINDING_KEY { get => Get<decimal>("CORRELATED_TO_FINDING_KEY"); set => this["CORRELATED_TO_FINDING_KEY"] = value; } public bool IsCORRELATED_TO_FINDING_KEYNull() => IsNull("CORRELATED_TO_FINDING_KEY"); public void SetCORRELATED_TO_FINDING_KEYNull() => this["CORRELATED_TO_FINDING_KEY"] = DBNull.Value;
    public string COPIED_FROM_PRIOR_FINDING { get => Get<string>("COPIED_FROM_PRIOR_FINDING"); set => this["COPIED_FROM_PRIOR_FINDING"] = value; } public bool IsCOPIED_FROM_PRIOR_FINDINGNull() => IsNull("COPIED_FROM_PRIOR_FINDING"); public void SetCOPIED_FROM_PRIOR_FINDINGNull() => this["COPIED_FROM_PRIOR_FINDING"] = DBNull.Value;
  }
  public FINDING_RECOMENDATIONDataTable FINDING_RECOMENDATION => (FINDING_RECOMENDATIONDataTable)Tables["FINDING_RECOMENDATION"];
  public partial class FINDING_RECOMENDATIONDataTable : TypedTable<FINDING_RECOMENDATIONRow> {
    /// <summary>
    /// The name list matches FINAL_RECOMENDATION minus STATUS_KEY and REPORT_KEY, plus FINDING_KEY,
    /// and it comes in a different order; two of the six entries are :t dates.
    /// </summary>
    public FINDING_RECOMENDATIONDataTable() : base("FINDING_RECOMENDATION", b => new FINDING_RECOMENDATIONRow(b), "FINDING_KEY:d RP_CODE_KEY:d SPS_CODE_KEY:d SIDE_KEY:d BASE_EXAM_DATE:t RECOMMENDED_DATE:t", "") { }
    public DataColumn FINDING_KEYColumn => Columns["FINDING_KEY"];
    public DataColumn RP_CODE_KEYColumn => Columns["RP_CODE_KEY"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn SIDE_KEYColumn => Columns["SIDE_KEY"];
    public DataColumn BASE_EXAM_DATEColumn => Columns["BASE_EXAM_DATE"];
    public DataColumn RECOMMENDED_DATEColumn => Columns["RECOMMENDED_DATE"];
    /// <summary>
    /// AddFINDING_RECOMENDATIONRow calls DataRowCollection.Add, which throws ArgumentException when
    /// the row already belongs to this table or to another, so the same row cannot be added twice.
    /// </summary>
    public FINDING_RECOMENDATIONRow NewFINDING_RECOMENDATIONRow() => NewTypedRow(); public void AddFINDING_RECOMENDATIONRow(FINDING_RECOMENDATIONRow row) => Rows.Add(row); public void RemoveFINDING_RECOMENDATIONRow(FINDING_RECOMENDATIONRow row) => Rows.Remove(row);
  }
  public partial class FINDING_RECOMENDATIONRow : TypedRow {
    internal FINDING_RECOMENDATIONRow(DataRowBuilder b) : base(b) { }
    public decimal FINDING_KEY { get => Get<decimal>("FINDING_KEY"); set => this["FINDING_KEY"] = value; } public bool IsFINDING_KEYNull() => IsNull("FINDING_KEY"); public void SetFINDING_KEYNull() => this["FINDING_KEY"] = DBNull.Value;
    public decimal RP_CODE_KEY { get => Get<decimal>("RP_CODE_KEY"); set => this["RP_CODE_KEY"] = value; } public bool IsRP_CODE_KEYNull() => IsNull("RP_CODE_KEY"); public void SetRP_CODE_KEYNull() => this["RP_CODE_KEY"] = DBNull.Value;
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public decimal SIDE_KEY { get => Get<decimal>("SIDE_KEY"); set => this["SIDE_KEY"] = value; } public bool IsSIDE_KEYNull() => IsNull("SIDE_KEY"); public void SetSIDE_KEYNull() => this["SIDE_KEY"] = DBNull.Value;
    public DateTime BASE_EXAM_DATE { get => Get<DateTime>("BASE_EXAM_DATE"); set => this["BASE_EXAM_DATE"] = value; } public bool IsBASE_EXAM_DATENull() => IsNull("BASE_EXAM_DATE"); public void SetBASE_EXAM_DATENull() => this["BASE_EXAM_DATE"] = DBNull.Value;
    public DateTime RECOMMENDED_DATE { get => Get<DateTime>("RECOMMENDED_DATE"); set => this["RECOMMENDED_DATE"] = value; } public bool IsRECOMMENDED_DATENull() => IsNull("RECOMMENDED_DATE"); public void SetRECOMMENDED_DATENull() => this["RECOMMENDED_DATE"] = DBNull.Value;
  }
  public VWEXAMLISTDataTable VWEXAMLIST => (VWEXAMLISTDataTable)Tables["VWEXAMLIST"];
  public partial class VWEXAMLISTDataTable : TypedTable<VWEXAMLISTRow> {
    /// <summary>
    /// SELECTED here is text, as in FINDING and VWFINDINGLIST. The three SELECTED columns are
    /// separate DataColumn objects, so setting a value in one table's row touches no other table.
    /// </summary>
    public VWEXAMLISTDataTable() : base("VWEXAMLIST", b => new VWEXAMLISTRow(b), "REPORT_KEY:d PPS_KEY:d SELECTED:s REPORT_MAX_VERSION:d", "") { }
    public DataColumn REPORT_KEYColumn => Columns["REPORT_KEY"];
    public DataColumn PPS_KEYColumn => Columns["PPS_KEY"];
    public DataColumn SELECTEDColumn => Columns["SELECTED"];
    public DataColumn REPORT_MAX_VERSIONColumn => Columns["REPORT_MAX_VERSION"];
    public VWEXAMLISTRow NewVWEXAMLISTRow() => NewTypedRow(); public void AddVWEXAMLISTRow(VWEXAMLISTRow row) => Rows.Add(row); public void RemoveVWEXAMLISTRow(VWEXAMLISTRow row) => Rows.Remove(row);
  }
  public partial class VWEXAMLISTRow : TypedRow {
    internal VWEXAMLISTRow(DataRowBuilder b) : base(b) { }
    public decimal REPORT_KEY { get => Get<decimal>("REPORT_KEY"); set => this["REPORT_KEY"] = value; } public bool IsREPORT_KEYNull() => IsNull("REPORT_KEY"); public void SetREPORT_KEYNull() => this["REPORT_KEY"] = DBNull.Value;
    public decimal PPS_KEY { get => Get<decimal>("PPS_KEY"); set => this["PPS_KEY"] = value; } public bool IsPPS_KEYNull() => IsNull("PPS_KEY"); public void SetPPS_KEYNull() => this["PPS_KEY"] = DBNull.Value;
    public string SELECTED { get => Get<string>("SELECTED"); set => this["SELECTED"] = value; } public bool IsSELECTEDNull() => IsNull("SELECTED"); public void SetSELECTEDNull() => this["SELECTED"] = DBNull.Value;
    public decimal REPORT_MAX_VERSION { get => Get<decimal>("REPORT_MAX_VERSION"); set => this["REPORT_MAX_VERSION"] = value; } public bool IsREPORT_MAX_VERSIONNull() => IsNull("REPORT_MAX_VERSION"); public void SetREPORT_MAX_VERSIONNull() => this["REPORT_MAX_VERSION"] = DBNull.Value;
  }
  public VWFINDINGLISTDataTable VWFINDINGLIST => (VWFINDINGLISTDataTable)Tables["VWFINDINGLIST"];
  public partial class VWFINDINGLISTDataTable : TypedTable<VWFINDINGLISTRow> {
    /// <summary>
    /// The spec lists eleven entries, from FINDING_KEY to LOCATION_KEY, but this declaration gives
    /// column accessors and row properties only for the first five. SIDE_KEY, CORRELATION,
    /// NEGATIVE_EXAM, NOT_RELEVANT_FOR_FUTURE_EXAMS, DESCRIPTION and LOCATION_KEY have no typed
    /// member here.
    /// </summary>
    public VWFINDINGLISTDataTable() : base("VWFINDINGLIST", b => new VWFINDINGLISTRow(b), "FINDING_KEY:d BIRADS_KEY:d PATIENT_PERSON_KEY:d SELECTED:s SELECTED_FINDING_KEY:d SIDE_KEY:d CORRELATION:s NEGATIVE_EXAM:s NOT_RELEVANT_FOR_FUTURE_EXAMS:s DESCRIPTION:s LOCATION_KEY:d", "") { }
    public DataColumn FINDING_KEYColumn => Columns["FINDING_KEY"];
    public DataColumn BIRADS_KEYColumn => Columns["BIRADS_KEY"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public DataColumn SELECTEDColumn => Columns["SELECTED"];
    public DataColumn SELECTED_FINDING_KEYColumn => Columns["SELECTED_FINDING_KEY"];
    public VWFINDINGLISTRow NewVWFINDINGLISTRow() => NewTypedRow(); public void AddVWFINDINGLISTRow(VWFINDINGLISTRow row) => Rows.Add(row); public void RemoveVWFINDINGLISTRow(VWFINDINGLISTRow row) => Rows.Remove(row);
  }
  public partial class VWFINDINGLISTRow : TypedRow {
    internal VWFINDINGLISTRow(DataRowBuilder b) : base(b) { }
    public decimal FINDING_KEY { get => Get<decimal>("FINDING_KEY"); set => this["FINDING_KEY"] = value; } public bool IsFINDING_KEYNull() => IsNull("FINDING_KEY"); public void SetFINDING_KEYNull() => this["FINDING_KEY"] = DBNull.Value;
    public decimal BIRADS_KEY { get => Get<decimal>("BIRADS_KEY"); set => this["BIRADS_KEY"] = value; } public bool IsBIRADS_KEYNull() => IsNull("BIRADS_KEY"); public void SetBIRADS_KEYNull() => this["BIRADS_KEY"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    public string SELECTED { get => Get<string>("SELECTED"); set => this["SELECTED"] = value; } public bool IsSELECTEDNull() => IsNull("SELECTED"); public void SetSELECTEDNull() => this["SELECTED"] = DBNull.Value;
    /// <summary>
    /// SELECTED_FINDING_KEY and FINDING_KEY are two decimal columns in the same row, each read,
    /// written and nulled on its own.
    /// </summary>
    public decimal SELECTED_FINDING_KEY { get => Get<decimal>("SELECTED_FINDING_KEY"); set => this["SELECTED_FINDING_KEY"] = value; } public bool IsSELECTED_FINDING_KEYNull() => IsNull("SELECTED_FINDING_KEY"); public void SetSELECTED_FINDING_KEYNull() => this["SELECTED_FINDING_KEY"] = DBNull.Value;
  }
}
}
