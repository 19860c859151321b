// Generated from the table spec of the data layer; the typed data set SPSDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class SPSDetail : DataSet {
  /// <summary>
  /// Six tables go to Init, then five Rel calls build a tree: REQUESTED_PROCEDURE over SPS by
  /// REQUESTED_PROCEDURE_ID, SPS over SPS_ITEM, SPS_PERSON_REFERENCE and SPS_X_PPS by SPS_ID, and
  /// SPS_ITEM over SPS_ITEM_EXTRA by SPS_ITEM_KEY. The row accessors below use the names
  /// parent_child, e.g. REQUESTED_PROCEDURE_SPS and SPS_ITEM_SPS_ITEM_EXTRA, so renaming a table or
  /// column in a Rel call means changing those strings too. The Rel calls name tables by the names
  /// their constructors give, so they follow Init, which receives those tables.
  /// </summary>
  public SPSDetail() { Schema.Init(this, "SPSDetail", new REQUESTED_PROCEDUREDataTable(), new SPSDataTable(), new SPS_ITEMDataTable(), new SPS_ITEM_EXTRADataTable(), new SPS_PERSON_REFERENCEDataTable(), new SPS_X_PPSDataTable()); Schema.Rel(this, "REQUESTED_PROCEDURE", "REQUESTED_PROCEDURE_ID", "SPS", "REQUESTED_PROCEDURE_ID"); Schema.Rel(this, "SPS", "SPS_ID", "SPS_ITEM", "SPS_ID"); Schema.Rel(this, "SPS", "SPS_ID", "SPS_PERSON_REFERENCE", "SPS_ID"); Schema.Rel(this, "SPS", "SPS_ID", "SPS_X_PPS", "SPS_ID"); Schema.Rel(this, "SPS_ITEM", "SPS_ITEM_KEY", "SPS_ITEM_EXTRA", "SPS_ITEM_KEY"); }
  /// <summary>
  /// Read back by name from Tables; returns null if the name stops matching the table's
  /// constructor.
  /// </summary>
  public REQUESTED_PROCEDUREDataTable REQUESTED_PROCEDURE => (REQUESTED_PROCEDUREDataTable)Tables["REQUESTED_PROCEDURE"];
  public partial class REQUESTED_PROCEDUREDataTable : TypedTable<REQUESTED_PROCEDURERow> {
    /// <summary>
    /// REQUESTED_PROCEDURE_ID is the key column and the parent column of the relation to SPS.
    /// RP_CODE_KEY and the other keys are plain decimals here; RPCodes has an RP_CODE table with a
    /// key of the same name, but no relation in this set joins them.
    /// </summary>
    public REQUESTED_PROCEDUREDataTable() : base("REQUESTED_PROCEDURE", b => new REQUESTED_PROCEDURERow(b), "REQUESTED_PROCEDURE_ID:d RP_CODE_KEY:d STUDY_SERIES_KEY:d PATIENT_PERSON_KEY:d ORDER_KEY:d DESCRIPTION:s", "REQUESTED_PROCEDURE_ID") { }
    public DataColumn REQUESTED_PROCEDURE_IDColumn => Columns["REQUESTED_PROCEDURE_ID"];
    public DataColumn RP_CODE_KEYColumn => Columns["RP_CODE_KEY"];
    public DataColumn STUDY_SERIES_KEYColumn => Columns["STUDY_SERIES_KEY"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public DataColumn ORDER_KEYColumn => Columns["ORDER_KEY"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    /// <summary>
    /// Add and Remove use Rows directly; Rows.Remove is Delete plus AcceptChanges, so the row is
    /// detached rather than marked Deleted.
    /// </summary>
    public REQUESTED_PROCEDURERow NewREQUESTED_PROCEDURERow() => NewTypedRow(); public void AddREQUESTED_PROCEDURERow(REQUESTED_PROCEDURERow row) => Rows.Add(row); public void RemoveREQUESTED_PROCEDURERow(REQUESTED_PROCEDURERow row) => Rows.Remove(row);
    /// <summary>
    /// Hands the key to the base Find; an int argument widens to decimal, so 7 is passed as 7m.
    /// </summary>
    public REQUESTED_PROCEDURERow FindByREQUESTED_PROCEDURE_ID(decimal REQUESTED_PROCEDURE_ID) => Find(REQUESTED_PROCEDURE_ID);
  }
  public partial class REQUESTED_PROCEDURERow : TypedRow {
    internal REQUESTED_PROCEDURERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Test IsREQUESTED_PROCEDURE_IDNull before reading, since the decimal property cannot return
    /// DBNull.
    /// </summary>
    public decimal REQUESTED_PROCEDURE_ID { get => Get<decimal>("REQUESTED_PROCEDURE_ID"); set => this["REQUESTED_PROCEDURE_ID"] = value; } public bool IsREQUESTED_PROCEDURE_IDNull() => IsNull("REQUESTED_PROCEDURE_ID"); public void SetREQUESTED_PROCEDURE_IDNull() => this["REQUESTED_PROCEDURE_ID"] = DBNull.Value;
    public decimal RP_CODE_KEY { get => Get<decimal>("RP_CODE_KEY"); set => this["RP_CODE_KEY"] = value; } public bool IsRP_CODE_KEYNull() => IsNull("RP_CODE_KEY"); public void SetRP_CODE_KEYNull() => this["RP_CODE_KEY"] = DBNull.Value;
    public decimal STUDY_SERIES_KEY { get => Get<decimal>("STUDY_SERIES_KEY"); set => this["STUDY_SERIES_KEY"] = value; } public bool IsSTUDY_SERIES_KEYNull() => IsNull("STUDY_SERIES_KEY"); public void SetSTUDY_SERIES_KEYNull() => this["STUDY_SERIES_KEY"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    public decimal ORDER_KEY { get => Get<decimal>("ORDER_KEY"); set => this["ORDER_KEY"] = value; } public bool IsORDER_KEYNull() => IsNull("ORDER_KEY"); public void SetORDER_KEYNull() => this["ORDER_KEY"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// Returns the SPS rows whose REQUESTED_PROCEDURE_ID matches this row's, through the
    /// REQUESTED_PROCEDURE_SPS relation; GetChildRows yields an empty array when there are none,
    /// and Array.ConvertAll casts each row to SPSRow into a new array.
    /// </summary>
    public SPSRow[] GetSPSRows() => Array.ConvertAll(GetChildRows("REQUESTED_PROCEDURE_SPS"), r => (SPSRow)r);
  }
  /// <summary>
  /// Read back by name from Tables, null if the name drifts from the SPS table's constructor.
  /// </summary>
  public SPSDataTable SPS => (SPSDataTable)Tables["SPS"];
  public partial class SPSDataTable : TypedTable<SPSRow> {
    /// <summary>
    /// Seventeen spec entries: three t columns, START_DATETIME, START_DATETIME_ORIGINAL and
    /// SCHEDULED_ON_DATE, one s column, DESCRIPTION, and thirteen decimals. SPS_ID is the key and
    /// the parent column of three child relations, while REQUESTED_PROCEDURE_ID is this table's
    /// child column under REQUESTED_PROCEDURE.
    /// </summary>
    public SPSDataTable() : base("SPS", b => new SPSRow(b), "SPS_ID:d SPS_CODE_KEY:d MODALITY_KEY:d SERIES_SEQUENCE_ID:d REQUESTED_PROCEDURE_ID:d DESCRIPTION:s DURATION_MODIFIER:d DURATION:d PRIORITY_KEY:d START_DATETIME:t SCHEDULED_BY_RESOURCE_ID_KEY:d START_DATETIME_ORIGINAL:t LINKED_ID:d PROTOCOL_KEY:d MODALITY_SCHEDULE_GROUP_KEY:d SCHEDULED_ON_DATE:t SPS_STATUS_KEY:d", "SPS_ID") { }
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn MODALITY_KEYColumn => Columns["MODALITY_KEY"];
    public DataColumn SERIES_SEQUENCE_IDColumn => Columns["SERIES_SEQUENCE_ID"];
    public DataColumn REQUESTED_PROCEDURE_IDColumn => Columns["REQUESTED_PROCEDURE_ID"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn DURATION_MODIFIERColumn => Columns["DURATION_MODIFIER"];
    public DataColumn DURATIONColumn => Columns["DURATION"];
    public DataColumn PRIORITY_KEYColumn => Columns["PRIORITY_KEY"];
    public DataColumn START_DATETIMEColumn => Columns["START_DATETIME"];
    public DataColumn SCHEDULED_BY_RESOURCE_ID_KEYColumn => Columns["SCHEDULED_BY_RESOURCE_ID_KEY"];
    public DataColumn START_DATETIME_ORIGINALColumn => Columns["START_DATETIME_ORIGINAL"];
    public DataColumn LINKED_IDColumn => Columns["LINKED_ID"];
    public DataColumn PROTOCOL_KEYColumn => Columns["PROTOCOL_KEY"];
    public DataColumn MODALITY_SCHEDULE_GROUP_KEYColumn => Columns["MODALITY_SCHEDULE_GROUP_KEY"];
    public DataColumn SCHEDULED_ON_DATEColumn => Columns["SCHEDULED_ON_DATE"];
    public DataColumn SPS_STATUS_KEYColumn => Columns["SPS_STATUS_KEY"];
    /// <summary>
    /// Add and Remove go straight to Rows; Remove detaches the row at once.
    /// </summary>
    public SPSRow NewSPSRow() => NewTypedRow(); public void AddSPSRow(SPSRow row) => Rows.Add(row); public void RemoveSPSRow(SPSRow row) => Rows.Remove(row);
    /// <summary>
    /// Hands the key to the base Find; an int argument widens to decimal.
    /// </summary>
    public SPSRow FindBySPS_ID(decimal SPS_ID) => Find(SPS_ID);
  }
  public partial class SPSRow : TypedRow {
    internal SPSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// SPS_ID is the value the three child relations match on; IsSPS_IDNull tells a row with no id,
    /// since the decimal property cannot return DBNull.
    /// </summary>
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public decimal MODALITY_KEY { get => Get<decimal>("MODALITY_KEY"); set => this["MODALITY_KEY"] = value; } public bool IsMODALITY_KEYNull() => IsNull("MODALITY_KEY"); public void SetMODALITY_KEYNull() => this["MODALITY_KEY"] = DBNull.Value;
    public decimal SERIES_SEQUENCE_ID { get => Get<decimal>("SERIES_SEQUENCE_ID"); set => this["SERIES_SEQUENCE_ID"] = value; } public bool IsSERIES_SEQUENCE_IDNull() => IsNull("SERIES_SEQUENCE_ID"); public void SetSERIES_SEQUENCE_IDNull() => this["SERIES_SEQUENCE_ID"] = DBNull.Value;
    /// <summary>
    /// REQUESTED_PROCEDURE_ID is the child column of REQUESTED_PROCEDURE_SPS, so writing it here
    /// and setting REQUESTED_PROCEDURERow below both change the same column.
    /// </summary>
    public decimal REQUESTED_PROCEDURE_ID { get => Get<decimal>("REQUESTED_PROCEDURE_ID"); set => this["REQUESTED_PROCEDURE_ID"] = value; } public bool IsREQUESTED_PROCEDURE_IDNull() => IsNull("REQUESTED_PROCEDURE_ID"); public void SetREQUESTED_PROCEDURE_IDNull() => this["REQUESTED_PROCEDURE_ID"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// DURATION_MODIFIER and DURATION are stored apart, and nothing in this row combines them.
    /// </summary>
    public decimal DURATION_MODIFIER { get => Get<decimal>("DURATION_MODIFIER"); set => this["DURATION_MODIFIER"] = value; } public bool IsDURATION_MODIFIERNull() => IsNull("DURATION_MODIFIER"); public void SetDURATION_MODIFIERNull() => this["DURATION_MODIFIER"] = DBNull.Value;
    public decimal DURATION { get => Get<decimal>("DURATION"); set => this["DURATION"] = value; } public bool IsDURATIONNull() => IsNull("DURATION"); public void SetDURATIONNull() => this["DURATION"] = DBNull.Value;
    public decimal PRIORITY_KEY { get => Get<decimal>("PRIORITY_KEY"); set => this["PRIORITY_KEY"] = value; } public bool IsPRIORITY_KEYNull() => IsNull("PRIORITY_KEY"); public void SetPRIORITY_KEYNull() => this["PRIORITY_KEY"] = DBNull.Value;
    /// <summary>
    /// START_DATETIME and START_DATETIME_ORIGINAL are two separate DateTime columns; setting
    /// START_DATETIME leaves START_DATETIME_ORIGINAL unchanged.
    /// </summary>
    public DateTime START_DATETIME { get => Get<DateTime>("START_DATETIME"); set => this["START_DATETIME"] = value; } public bool IsSTART_DATETIMENull() => IsNull("START_DATETIME"); public void SetSTART_DATETIMENull() => this["START_DATETIME"] = DBNull.Value;
    public decimal SCHEDULED_BY_RESOURCE_ID_KEY { get => Get<decimal>("SCHEDULED_BY_RESOURCE_ID_KEY"); set => this["SCHEDULED_BY_RESOURCE_ID_KEY"] = value; } public bool IsSCHEDULED_BY_RESOURCE_ID_KEYNull() => IsNull("SCHEDULED_BY_RESOURCE_ID_KEY"); public void SetSCHEDULED_BY_RESOURCE_ID_KEYNull() => this["SCHEDULED_BY_RESOURCE_ID_KEY"] = DBNull.Value;
    public DateTime START_DATETIME_ORIGINAL { get => Get<DateTime>("START_DATETIME_ORIGINAL"); set => this["START_DATETIME_ORIGINAL"] = value; } public bool IsSTART_DATETIME_ORIGINALNull() => IsNull("START_DATETIME_ORIGINAL"); public void SetSTART_DATETIME_ORIGINALNull() => this["START_DATETIME_ORIGINAL"] = DBNull.Value;
    /// <summary>
    /// LINKED_ID is a decimal with no relation declared on it in this set, so no accessor returns
    /// the linked row.
    /// </summary>
    public decimal LINKED_ID { get => Get<decimal>("LINKED_ID"); set => this["LINKED_ID"] = value; } public bool IsLINKED_IDNull() => IsNull("LINKED_ID"); public void SetLINKED_IDNull() => this["LINKED_ID"] = DBNull.Value;
    public decimal PROTOCOL_KEY { get => Get<decimal>("PROTOCOL_KEY"); set => this["PROTOCOL_KEY"] = value; } public bool IsPROTOCOL_KEYNull() => IsNull("PROTOCOL_KEY"); public void SetPROTOCOL_KEYNull() => this["PROTOCOL_KEY"] = DBNull.Value;
    public decimal MODALITY_SCHEDULE_GROUP_KEY { get => Get<decimal>("MODALITY_SCHEDULE_GROUP_KEY"); set => this["MODALITY_SCHEDULE_GROUP_KEY"] = value; } public bool IsMODALITY_SCHEDULE_GROUP_KEYNull() => IsNull("MODALITY_SCHEDULE_GROUP_KEY"); public void SetMODALITY_SCHEDULE_GROUP_KEYNull() => this["MODALITY_SCHEDULE_GROUP_KEY"] = DBNull.Value;
    /// <summary>
    /// SCHEDULED_ON_DATE is a DateTime, so test IsSCHEDULED_ON_DATENull before reading it.
    /// </summary>
    public DateTime SCHEDULED_ON_DATE { get => Get<DateTime>("SCHEDULED_ON_DATE"); set => this["SCHEDULED_ON_DATE"] = value; } public bool IsSCHEDULED_ON_DATENull() => IsNull("SCHEDULED_ON_DATE"); public void SetSCHEDULED_ON_DATENull() => this["SCHEDULED_ON_DATE"] = DBNull.Value;
    public decimal SPS_STATUS_KEY { get => Get<decimal>("SPS_STATUS_KEY"); set => this["SPS_STATUS_KEY"] = value; } public bool IsSPS_STATUS_KEYNull() => IsNull("SPS_STATUS_KEY"); public void SetSPS_STATUS_KEYNull() => this["SPS_STATUS_KEY"] = DBNull.Value;
    /// <summary>
    /// The getter asks for the parent through REQUESTED_PROCEDURE_SPS and returns null when no
    /// REQUESTED_PROCEDURE row in the set has this row's REQUESTED_PROCEDURE_ID. The setter looks
    /// the same relation up in Table.ParentRelations and SetParentRow copies the parent's key into
    /// this row, so a parent with id 7 leaves REQUESTED_PROCEDURE_ID at 7 here.
    /// </summary>
    public REQUESTED_PROCEDURERow REQUESTED_PROCEDURERow { get => (REQUESTED_PROCEDURERow)GetParentRow("REQUESTED_PROCEDURE_SPS"); set => SetParentRow(value, Table.ParentRelations["REQUESTED_PROCEDURE_SPS"]); }
    /// <summary>
    /// Returns the SPS_ITEM rows whose SPS_ID matches this row's, through SPS_SPS_ITEM; an empty
    /// array when there are none.
    /// </summary>
    public SPS_ITEMRow[] GetSPS_ITEMRows() => Array.ConvertAll(GetChildRows("SPS_SPS_ITEM"), r => (SPS_ITEMRow)r);
    /// <summary>
    /// Same pattern through SPS_SPS_PERSON_REFERENCE, matching on SPS_ID.
    /// </summary>
    public SPS_PERSON_REFERENCERow[] GetSPS_PERSON_REFERENCERows() => Array.ConvertAll(GetChildRows("SPS_SPS_PERSON_REFERENCE"), r => (SPS_PERSON_REFERENCERow)r);
    /// <summary>
    /// Same pattern through SPS_SPS_X_PPS; one SPS can return several rows, one per PPS_KEY stored
    /// with its SPS_ID.
    /// </summary>
    public SPS_X_PPSRow[] GetSPS_X_PPSRows() => Array.ConvertAll(GetChildRows("SPS_SPS_X_PPS"), r => (SPS_X_PPSRow)r);
  }
  /// <summary>
  /// Read back by name from Tables, null if the name drifts.
  /// </summary>
  public SPS_ITEMDataTable SPS_ITEM => (SPS_ITEMDataTable)Tables["SPS_ITEM"];
  public partial class SPS_ITEMDataTable : TypedTable<SPS_ITEMRow> {
    /// <summary>
    /// SPS_ITEM_KEY is declared as the key column, but this table has no FindBy method, unlike
    /// REQUESTED_PROCEDURE and SPS. SPS_ID is the child column under SPS, and SPS_ITEM_KEY the
    /// parent column for SPS_ITEM_EXTRA.
    /// </summary>
    public SPS_ITEMDataTable() : base("SPS_ITEM", b => new SPS_ITEMRow(b), "SPS_ID:d PROCEDURE_CODE_KEY:d LATERALITY_KEY:d SPS_ITEM_KEY:d SEQUENCE_ID:d", "SPS_ITEM_KEY") { }
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    public DataColumn PROCEDURE_CODE_KEYColumn => Columns["PROCEDURE_CODE_KEY"];
    public DataColumn LATERALITY_KEYColumn => Columns["LATERALITY_KEY"];
    public DataColumn SPS_ITEM_KEYColumn => Columns["SPS_ITEM_KEY"];
    public DataColumn SEQUENCE_IDColumn => Columns["SEQUENCE_ID"];
    /// <summary>
    /// Add and Remove use Rows directly; Remove detaches the row instead of marking it Deleted.
    /// </summary>
    public SPS_ITEMRow NewSPS_ITEMRow() => NewTypedRow(); public void AddSPS_ITEMRow(SPS_ITEMRow row) => Rows.Add(row); public void RemoveSPS_ITEMRow(SPS_ITEMRow row) => Rows.Remove(row);
  }
  public partial class SPS_ITEMRow : TypedRow {
    internal SPS_ITEMRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// SPS_ID is the column SPS_SPS_ITEM matches on to find this item's parent.
    /// </summary>
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
    public decimal PROCEDURE_CODE_KEY { get => Get<decimal>("PROCEDURE_CODE_KEY"); set => this["PROCEDURE_CODE_KEY"] = value; } public bool IsPROCEDURE_CODE_KEYNull() => IsNull("PROCEDURE_CODE_KEY"); public void SetPROCEDURE_CODE_KEYNull() => this["PROCEDURE_CODE_KEY"] = DBNull.Value;
    public decimal LATERALITY_KEY { get => Get<decimal>("LATERALITY_KEY"); set => this["LATERALITY_KEY"] = value; } public bool IsLATERALITY_KEYNull() => IsNull("LATERALITY_KEY"); public void SetLATERALITY_KEYNull() => this["LATERALITY_KEY"] = DBNull.Value;
    public decimal SPS_ITEM_KEY { get => Get<decimal>("SPS_ITEM_KEY"); set => this["SPS_ITEM_KEY"] = value; } public bool IsSPS_ITEM_KEYNull() => IsNull("SPS_ITEM_KEY"); public void SetSPS_ITEM_KEYNull() => this["SPS_ITEM_KEY"] = DBNull.Value;
    /// <summary>
    /// SEQUENCE_ID is a plain decimal; nothing in these classes sorts child rows by it.
    /// </summary>
    public decimal SEQUENCE_ID { get => Get<decimal>("SEQUENCE_ID"); set => this["SEQUENCE_ID"] = value; } public bool IsSEQUENCE_IDNull() => IsNull("SEQUENCE_ID"); public void SetSEQUENCE_IDNull() => this["SEQUENCE_ID"] = DBNull.Value;
    /// <summary>
    /// The getter returns null when no SPS row in the set has this SPS_ID; the setter copies the
    /// parent's SPS_ID into this row through the SPS_SPS_ITEM relation.
    /// </summary>
    public SPSRow SPSRow { get => (SPSRow)GetParentRow("SPS_SPS_ITEM"); set => SetParentRow(value, Table.ParentRelations["SPS_SPS_ITEM"]); }
    /// <summary>
    /// Returns the SPS_ITEM_EXTRA rows sharing this row's SPS_ITEM_KEY, an empty array when there
    /// are none.
    /// </summary>
    public SPS_ITEM_EXTRARow[] GetSPS_ITEM_EXTRARows() => Array.ConvertAll(GetChildRows("SPS_ITEM_SPS_ITEM_EXTRA"), r => (SPS_ITEM_EXTRARow)r);
  }
  /// <summary>
  /// Read back by name from Tables, null if the name drifts.
  /// </summary>
  public SPS_ITEM_EXTRADataTable SPS_ITEM_EXTRA => (SPS_ITEM_EXTRADataTable)Tables["SPS_ITEM_EXTRA"];
  public partial class SPS_ITEM_EXTRADataTable : TypedTable<SPS_ITEM_EXTRARow> {
    /// <summary>
    /// Rows here pair a string NAME with a string VALUE under an SPS_ITEM_KEY. No key column is
    /// named, so nothing declared here keeps one NAME from appearing twice under the same
    /// SPS_ITEM_KEY.
    /// </summary>
    public SPS_ITEM_EXTRADataTable() : base("SPS_ITEM_EXTRA", b => new SPS_ITEM_EXTRARow(b), "SPS_ITEM_KEY:d NAME:s VALUE:s", "") { }
    public DataColumn SPS_ITEM_KEYColumn => Columns["SPS_ITEM_KEY"];
    public DataColumn NAMEColumn => Columns["NAME"];
    public DataColumn VALUEColumn => Columns["VALUE"];
    /// <summary>
    /// Add and Remove go straight to Rows; Remove detaches the row at once.
    /// </summary>
    public SPS_ITEM_EXTRARow NewSPS_ITEM_EXTRARow() => NewTypedRow(); public void AddSPS_ITEM_EXTRARow(SPS_ITEM_EXTRARow row) => Rows.Add(row); public void RemoveSPS_ITEM_EXTRARow(SPS_ITEM_EXTRARow row) => Rows.Remove(row);
  }
  public partial class SPS_ITEM_EXTRARow : TypedRow {
    internal SPS_ITEM_EXTRARow(DataRowBuilder b) : base(b) { }
    public decimal SPS_ITEM_KEY { get => Get<decimal>("SPS_ITEM_KEY"); set => this["SPS_ITEM_KEY"] = value; } public bool IsSPS_ITEM_KEYNull() => IsNull("SPS_ITEM_KEY"); public void SetSPS_ITEM_KEYNull() => this["SPS_ITEM_KEY"] = DBNull.Value;
    /// <summary>
    /// NAME and VALUE are both strings, so any typing of VALUE is left to callers.
    /// </summary>
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
    public string VALUE { get => Get<string>("VALUE"); set => this["VALUE"] = value; } public bool IsVALUENull() => IsNull("VALUE"); public void SetVALUENull() => this["VALUE"] = DBNull.Value;
    /// <summary>
    /// The getter returns null when no SPS_ITEM row has this SPS_ITEM_KEY; the setter writes the
    /// parent's SPS_ITEM_KEY into this row.
    /// </summary>
    public SPS_ITEMRow SPS_ITEMRow { get => (SPS_ITEMRow)GetParentRow("SPS_ITEM_SPS_ITEM_EXTRA"); set => SetParentRow(value, Table.ParentRelations["SPS_ITEM_SPS_ITEM_EXTRA"]); }
  }
  /// <summary>
  /// Read back by name from Tables, null if the name drifts.
  /// </summary>
  public SPS_PERSON_REFERENCEDataTable SPS_PERSON_REFERENCE => (SPS_PERSON_REFERENCEDataTable)Tables["SPS_PERSON_REFERENCE"];
  public partial class SPS_PERSON_REFERENCEDataTable : TypedTable<SPS_PERSON_REFERENCERow> {
    /// <summary>
    /// Four decimal columns and no key column. SPS_ID is the child column under SPS, while
    /// RESOURCE_ID_KEY and PERSON_REFERENCE_TYPE_KEY have no relation in this set.
    /// </summary>
    public SPS_PERSON_REFERENCEDataTable() : base("SPS_PERSON_REFERENCE", b => new SPS_PERSON_REFERENCERow(b), "RESOURCE_ID_KEY:d PERSON_REFERENCE_TYPE_KEY:d SPS_ID:d SEQUENCE_ID:d", "") { }
    public DataColumn RESOURCE_ID_KEYColumn => Columns["RESOURCE_ID_KEY"];
    public DataColumn PERSON_REFERENCE_TYPE_KEYColumn => Columns["PERSON_REFERENCE_TYPE_KEY"];
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    public DataColumn SEQUENCE_IDColumn => Columns["SEQUENCE_ID"];
    /// <summary>
    /// Add and Remove use Rows; Remove detaches the row.
    /// </summary>
    public SPS_PERSON_REFERENCERow NewSPS_PERSON_REFERENCERow() => NewTypedRow(); public void AddSPS_PERSON_REFERENCERow(SPS_PERSON_REFERENCERow row) => Rows.Add(row); public void RemoveSPS_PERSON_REFERENCERow(SPS_PERSON_REFERENCERow row) => Rows.Remove(row);
  }
  public partial class SPS_PERSON_REFERENCERow : TypedRow {
    internal SPS_PERSON_REFERENCERow(DataRowBuilder b) : base(b) { }
    public decimal RESOURCE_ID_KEY { get => Get<decimal>("RESOURCE_ID_KEY"); set => this["RESOURCE_ID_KEY"] = value; } public bool IsRESOURCE_ID_KEYNull() => IsNull("RESOURCE_ID_KEY"); public void SetRESOURCE_ID_KEYNull() => this["RESOURCE_ID_KEY"] = DBNull.Value;
    public decimal PERSON_REFERENCE_TYPE_KEY { get => Get<decimal>("PERSON_REFERENCE_TYPE_KEY"); set => this["PERSON_REFERENCE_TYPE_KEY"] = value; } public bool IsPERSON_REFERENCE_TYPE_KEYNull() => IsNull("PERSON_REFERENCE_TYPE_KEY"); public void SetPERSON_REFERENCE_TYPE_KEYNull() => this["PERSON_REFERENCE_TYPE_KEY"] = DBNull.Value;
    /// <summary>
    /// SPS_ID is the column SPS_SPS_PERSON_REFERENCE matches on.
    /// </summary>
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
    public decimal SEQUENCE_ID { get => Get<decimal>("SEQUENCE_ID"); set => this["SEQUENCE_ID"] = value; } public bool IsSEQUENCE_IDNull() => IsNull("SEQUENCE_ID"); public void SetSEQUENCE_IDNull() => this["SEQUENCE_ID"] = DBNull.Value;
    /// <summary>
    /// The getter returns null when no SPS row has this SPS_ID; the setter copies the parent's
    /// SPS_ID into this row.
    /// </summary>
    public SPSRow SPSRow { get => (SPSRow)GetParentRow("SPS_SPS_PERSON_REFERENCE"); set => SetParentRow(value, Table.ParentRelations["SPS_SPS_PERSON_REFERENCE"]); }
  }
  /// <summary>
  /// Read back by name from Tables, null if the name drifts.
  /// </summary>
  public SPS_X_PPSDataTable SPS_X_PPS => (SPS_X_PPSDataTable)Tables["SPS_X_PPS"];
  public partial class SPS_X_PPSDataTable : TypedTable<SPS_X_PPSRow> {
    /// <summary>
    /// Two decimal columns and no key column. Only SPS_ID takes part in a relation, so several rows
    /// with the same SPS_ID tie one SPS to several PPS_KEY values, and GetSPS_X_PPSRows returns
    /// them all.
    /// </summary>
    public SPS_X_PPSDataTable() : base("SPS_X_PPS", b => new SPS_X_PPSRow(b), "PPS_KEY:d SPS_ID:d", "") { }
    public DataColumn PPS_KEYColumn => Columns["PPS_KEY"];
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    public SPS_X_PPSRow NewSPS_X_PPSRow() => NewTypedRow(); public void AddSPS_X_PPSRow(SPS_X_PPSRow row) => Rows.Add(row); public void RemoveSPS_X_PPSRow(SPS_X_PPSRow row) => Rows.Remove(row);
  }
  public partial class SPS_X_PPSRow : TypedRow {
    internal SPS_X_PPSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// PPS_KEY shares its name with the PPS_KEY column of REPORT in ReportDetail, but no relation
    /// joins the two sets.
    /// </summary>
    public decimal PPS_KEY { get => Get<decimal>("PPS_KEY"); set => this["PPS_KEY"] = value; } public bool IsPPS_KEYNull() => IsNull("PPS_KEY"); public void SetPPS_KEYNull() => this["PPS_KEY"] = DBNull.Value;
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
    /// <summary>
    /// The getter returns null when no SPS row has this SPS_ID; the setter copies the parent's
    /// SPS_ID into this row through SPS_SPS_X_PPS.
    /// </summary>
    public SPSRow SPSRow { get => (SPSRow)GetParentRow("SPS_SPS_X_PPS"); set => SetParentRow(value, Table.ParentRelations["SPS_SPS_X_PPS"]); }
  }
}
}
