// Generated from the table spec of the data layer; the typed data set PPSDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class PPSDetail : DataSet {
  /// <summary>
  /// Init receives the set's name and all eleven tables in one call, and each table is then reached
  /// by name through the typed properties below. The only Rel call makes PPS_ITEM the parent and
  /// PPS_ITEM_EXTRA the child, both on PPS_ITEM_KEY. The row accessors on both sides look this
  /// relation up under the name PPS_ITEM_PPS_ITEM_EXTRA, so the relation's name must keep matching
  /// that string or those lookups fail.
  /// </summary>
  public PPSDetail() { Schema.Init(this, "PPSDetail", new INTERPRETATIONDataTable(), new INVENTORY_ITEMSDataTable(), new Multi_SPS_PPSDataTable(), new PPSDataTable(), new PPS_ACR_CODESDataTable(), new PPS_ITEMDataTable(), new PPS_ITEM_EXTRADataTable(), new PPS_PERSON_REFERENCEDataTable(), new QA_STUDY_INDIVIDUAL_AUDITDataTable(), new RP_X_PPSDataTable(), new SPS_X_PPSDataTable()); Schema.Rel(this, "PPS_ITEM", "PPS_ITEM_KEY", "PPS_ITEM_EXTRA", "PPS_ITEM_KEY"); }
  /// <summary>
  /// The cast depends on the table stored under "INTERPRETATION" being the INTERPRETATIONDataTable
  /// built in the constructor. If the names drift apart, the indexer returns null and so does this
  /// property.
  /// </summary>
  public INTERPRETATIONDataTable INTERPRETATION => (INTERPRETATIONDataTable)Tables["INTERPRETATION"];
  public partial class INTERPRETATIONDataTable : TypedTable<INTERPRETATIONRow> {
    /// <summary>
    /// The key argument is empty and the table offers no FindBy lookup, so a row is found by
    /// scanning Rows and comparing values such as INTERPRETATION_KEY. Columns marked d surface as
    /// decimal and those marked s as string.
    /// </summary>
    public INTERPRETATIONDataTable() : base("INTERPRETATION", b => new INTERPRETATIONRow(b), "CURRENT_DW_TO_DISPLAY:d READ_ENABLED:s OVERALL_INTERPRETATION:s INTERPRETATION_KEY:d FINAL_INTERPRETATION:s SEQUENCE_ID:d DRAFT:s", "") { }
    public DataColumn CURRENT_DW_TO_DISPLAYColumn => Columns["CURRENT_DW_TO_DISPLAY"];
    public DataColumn READ_ENABLEDColumn => Columns["READ_ENABLED"];
    public DataColumn OVERALL_INTERPRETATIONColumn => Columns["OVERALL_INTERPRETATION"];
    public DataColumn INTERPRETATION_KEYColumn => Columns["INTERPRETATION_KEY"];
    public DataColumn FINAL_INTERPRETATIONColumn => Columns["FINAL_INTERPRETATION"];
    public DataColumn SEQUENCE_IDColumn => Columns["SEQUENCE_ID"];
    public DataColumn DRAFTColumn => Columns["DRAFT"];
    /// <summary>
    /// New...Row hands back a typed row from NewTypedRow. Rows.Add then puts it in the table and
    /// throws for a row already in a table. Rows.Remove discards the row rather than marking it
    /// Deleted.
    /// </summary>
    public INTERPRETATIONRow NewINTERPRETATIONRow() => NewTypedRow(); public void AddINTERPRETATIONRow(INTERPRETATIONRow row) => Rows.Add(row); public void RemoveINTERPRETATIONRow(INTERPRETATIONRow row) => Rows.Remove(row);
  }
  public partial class INTERPRETATIONRow : TypedRow {
    internal INTERPRETATIONRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// A decimal property cannot return null, so check IsCURRENT_DW_TO_DISPLAYNull before reading.
    /// SetCURRENT_DW_TO_DISPLAYNull is the only way to write a database null back.
    /// </summary>
    public decimal CURRENT_DW_TO_DISPLAY { get => Get<decimal>("CURRENT_DW_TO_DISPLAY"); set => this["CURRENT_DW_TO_DISPLAY"] = value; } public bool IsCURRENT_DW_TO_DISPLAYNull() => IsNull("CURRENT_DW_TO_DISPLAY"); public void SetCURRENT_DW_TO_DISPLAYNull() => this["CURRENT_DW_TO_DISPLAY"] = DBNull.Value;
    /// <summary>
    /// READ_ENABLED is held as text, not bool, so callers compare string values. DRAFT further down
    /// is stored the same way.
    /// </summary>
    public string READ_ENABLED { get => Get<string>("READ_ENABLED"); set => this["READ_ENABLED"] = value; } public bool IsREAD_ENABLEDNull() => IsNull("READ_ENABLED"); public void SetREAD_ENABLEDNull() => this["READ_ENABLED"] = DBNull.Value;
    public string OVERALL_INTERPRETATION { get => Get<string>("OVERALL_INTERPRETATION"); set => this["OVERALL_INTERPRETATION"] = value; } public bool IsOVERALL_INTERPRETATIONNull() => IsNull("OVERALL_INTERPRETATION"); public void SetOVERALL_INTERPRETATIONNull() => this["OVERALL_INTERPRETATION"] = DBNull.Value;
    public decimal INTERPRETATION_KEY { get => Get<decimal>("INTERPRETATION_KEY"); set => this["INTERPRETATION_KEY"] = value; } public bool IsINTERPRETATION_KEYNull() => IsNull("INTERPRETATION_KEY"); public void SetINTERPRETATION_KEYNull() => this["INTERPRETATION_KEY"] = DBNull.Value;
    public string FINAL_INTERPRETATION { get => Get<string>("FINAL_INTERPRETATION"); set => this["FINAL_INTERPRETATION"] = value; } public bool IsFINAL_INTERPRETATIONNull() => IsNull("FINAL_INTERPRETATION"); public void SetFINAL_INTERPRETATIONNull() => this["FINAL_INTERPRETATION"] = DBNull.Value;
    /// <summary>
    /// SEQUENCE_ID is a decimal, so comparing it orders numerically: 2 comes before 10, unlike a
    /// text comparison.
    /// </summary>
    public decimal SEQUENCE_ID { get => Get<decimal>("SEQUENCE_ID"); set => this["SEQUENCE_ID"] = value; } public bool IsSEQUENCE_IDNull() => IsNull("SEQUENCE_ID"); public void SetSEQUENCE_IDNull() => this["SEQUENCE_ID"] = DBNull.Value;
    public string DRAFT { get => Get<string>("DRAFT"); set => this["DRAFT"] = value; } public bool IsDRAFTNull() => IsNull("DRAFT"); public void SetDRAFTNull() => this["DRAFT"] = DBNull.Value;
  }
  public INVENTORY_ITEMSDataTable INVENTORY_ITEMS => (INVENTORY_ITEMSDataTable)Tables["INVENTORY_ITEMS"];
  public partial class INVENTORY_ITEMSDataTable : TypedTable<INVENTORY_ITEMSRow> {
    /// <summary>
    /// INVENTORY_ITEMS carries PPS_KEY, but no Rel call in this set links it to PPS. An inventory
    /// row is matched to its PPS by comparing PPS_KEY values.
    /// </summary>
    public INVENTORY_ITEMSDataTable() : base("INVENTORY_ITEMS", b => new INVENTORY_ITEMSRow(b), "ITEM_KEY:d PPS_KEY:d QTY:d COST:d INVENTORY_ROOM_KEY:d COMMENTS:s ITEM_DESCRIPTION:s", "") { }
    public DataColumn ITEM_KEYColumn => Columns["ITEM_KEY"];
    public DataColumn PPS_KEYColumn => Columns["PPS_KEY"];
    public DataColumn QTYColumn => Columns["QTY"];
    public DataColumn COSTColumn => Columns["COST"];
    public DataColumn INVENTORY_ROOM_KEYColumn => Columns["INVENTORY_ROOM_KEY"];
    public DataColumn COMMENTSColumn => Columns["COMMENTS"];
    public DataColumn ITEM_DESCRIPTIONColumn => Columns["ITEM_DESCRIPTION"];
    /// <summary>
    /// Removing an inventory row with Rows.Remove drops it at once rather than leaving a Deleted
    /// row for later change tracking.
    /// </summary>
    public INVENTORY_ITEMSRow NewINVENTORY_ITEMSRow() => NewTypedRow(); public void AddINVENTORY_ITEMSRow(INVENTORY_ITEMSRow row) => Rows.Add(row); public void RemoveINVENTORY_ITEMSRow(INVENTORY_ITEMSRow row) => Rows.Remove(row);
  }
  public partial class INVENTORY_ITEMSRow : TypedRow {
    internal INVENTORY_ITEMSRow(DataRowBuilder b) : base(b) { }
    public decimal ITEM_KEY { get => Get<decimal>("ITEM_KEY"); set => this["ITEM_KEY"] = value; } public bool IsITEM_KEYNull() => IsNull("ITEM_KEY"); public void SetITEM_KEYNull() => this["ITEM_KEY"] = DBNull.Value;
    public decimal PPS_KEY { get => Get<decimal>("PPS_KEY"); set => this["PPS_KEY"] = value; } public bool IsPPS_KEYNull() => IsNull("PPS_KEY"); public void SetPPS_KEYNull() => this["PPS_KEY"] = DBNull.Value;
    /// <summary>
    /// QTY and COST are both decimal, so any arithmetic on them stays in exact decimal. Nothing in
    /// this row combines the two.
    /// </summary>
    public decimal QTY { get => Get<decimal>("QTY"); set => this["QTY"] = value; } public bool IsQTYNull() => IsNull("QTY"); public void SetQTYNull() => this["QTY"] = DBNull.Value;
    public decimal COST { get => Get<decimal>("COST"); set => this["COST"] = value; } public bool IsCOSTNull() => IsNull("COST"); public void SetCOSTNull() => this["COST"] = DBNull.Value;
    public decimal INVENTORY_ROOM_KEY { get => Get<decimal>("INVENTORY_ROOM_KEY"); set => this["INVENTORY_ROOM_KEY"] = value; } public bool IsINVENTORY_ROOM_KEYNull() => IsNull("INVENTORY_ROOM_KEY"); public void SetINVENTORY_ROOM_KEYNull() => this["INVENTORY_ROOM_KEY"] = DBNull.Value;
    /// <summary>
    /// COMMENTS and ITEM_DESCRIPTION are plain strings with their own null tests, so an empty
    /// string and a database null stay distinct.
    /// </summary>
    public string COMMENTS { get => Get<string>("COMMENTS"); set => this["COMMENTS"] = value; } public bool IsCOMMENTSNull() => IsNull("COMMENTS"); public void SetCOMMENTSNull() => this["COMMENTS"] = DBNull.Value;
    public string ITEM_DESCRIPTION { get => Get<string>("ITEM_DESCRIPTION"); set => this["ITEM_DESCRIPTION"] = value; } public bool IsITEM_DESCRIPTIONNull() => IsNull("ITEM_DESCRIPTION"); public void SetITEM_DESCRIPTIONNull() => this["ITEM_DESCRIPTION"] = DBNull.Value;
  }
  public Multi_SPS_PPSDataTable Multi_SPS_PPS => (Multi_SPS_PPSDataTable)Tables["Multi_SPS_PPS"];
  public partial class Multi_SPS_PPSDataTable : TypedTable<Multi_SPS_PPSRow> {
    /// <summary>
    /// Each row pairs a PPS_KEY with an SPS_ID and a REQUESTED_PROCEDURE_ID. All three are decimal,
    /// no key column is named, and no Rel call touches this table.
    /// </summary>
    public Multi_SPS_PPSDataTable() : base("Multi_SPS_PPS", b => new Multi_SPS_PPSRow(b), "PPS_KEY:d SPS_ID:d REQUESTED_PROCEDURE_ID:d", "") { }
    public DataColumn PPS_KEYColumn => Columns["PPS_KEY"];
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    public DataColumn REQUESTED_PROCEDURE_IDColumn => Columns["REQUESTED_PROCEDURE_ID"];
    public Multi_SPS_PPSRow NewMulti_SPS_PPSRow() => NewTypedRow(); public void AddMulti_SPS_PPSRow(Multi_SPS_PPSRow row) => Rows.Add(row); public void RemoveMulti_SPS_PPSRow(Multi_SPS_PPSRow row) => Rows.Remove(row);
  }
  public partial class Multi_SPS_PPSRow : TypedRow {
    internal Multi_SPS_PPSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// The three ids are independent nullable columns, so one can be DBNull while the others hold
    /// values. Test each with its own Is...Null method.
    /// </summary>
    public decimal PPS_KEY { get => Get<decimal>("PPS_KEY"); set => this["PPS_KEY"] = value; } public bool IsPPS_KEYNull() => IsNull("PPS_KEY"); public void SetPPS_KEYNull() => this["PPS_KEY"] = DBNull.Value;
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
    public decimal REQUESTED_PROCEDURE_ID { get => Get<decimal>("REQUESTED_PROCEDURE_ID"); set => this["REQUESTED_PROCEDURE_ID"] = value; } public bool IsREQUESTED_PROCEDURE_IDNull() => IsNull("REQUESTED_PROCEDURE_ID"); public void SetREQUESTED_PROCEDURE_IDNull() => this["REQUESTED_PROCEDURE_ID"] = DBNull.Value;
  }
  public PPSDataTable PPS => (PPSDataTable)Tables["PPS"];
  public partial class PPSDataTable : TypedTable<PPSRow> {
    /// <summary>
    /// START_DATETIME is the only t column in the set and is read as DateTime. SPS_ID appears here
    /// as well as in SPS_X_PPS and Multi_SPS_PPS, and since no relation ties them, they are matched
    /// by value.
    /// </summary>
    public PPSDataTable() : base("PPS", b => new PPSRow(b), "PPS_KEY:d PPS_CODE_KEY:d MODALITY_KEY:d PROTOCOL_KEY:d START_DATETIME:t INV_AUTO_POPULATE_FLAG:s DESCRIPTION:s STATUS_KEY:d SPS_ID:d", "") { }
    public DataColumn PPS_KEYColumn => Columns["PPS_KEY"];
    public DataColumn PPS_CODE_KEYColumn => Columns["PPS_CODE_KEY"];
    public DataColumn MODALITY_KEYColumn => Columns["MODALITY_KEY"];
    public DataColumn PROTOCOL_KEYColumn => Columns["PROTOCOL_KEY"];
    public DataColumn START_DATETIMEColumn => Columns["START_DATETIME"];
    public DataColumn INV_AUTO_POPULATE_FLAGColumn => Columns["INV_AUTO_POPULATE_FLAG"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn STATUS_KEYColumn => Columns["STATUS_KEY"];
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    /// <summary>
    /// Rows.Remove takes the PPS row out of the table immediately. Because no relation links PPS to
    /// the other tables, rows elsewhere that share its PPS_KEY are not reached through this call.
    /// </summary>
    public PPSRow NewPPSRow() => NewTypedRow(); public void AddPPSRow(PPSRow row) => Rows.Add(row); public void RemovePPSRow(PPSRow row) => Rows.Remove(row);
  }
  public partial class PPSRow : TypedRow {
    internal PPSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// PPS_KEY is the value that INVENTORY_ITEMS, PPS_ACR_CODES, PPS_ITEM and Multi_SPS_PPS rows
    /// carry to point at this row.
    /// </summary>
    public decimal PPS_KEY { get => Get<decimal>("PPS_KEY"); set => this["PPS_KEY"] = value; } public bool IsPPS_KEYNull() => IsNull("PPS_KEY"); public void SetPPS_KEYNull() => this["PPS_KEY"] = DBNull.Value;
    public decimal PPS_CODE_KEY { get => Get<decimal>("PPS_CODE_KEY"); set => this["PPS_CODE_KEY"] = value; } public bool IsPPS_CODE_KEYNull() => IsNull("PPS_CODE_KEY"); public void SetPPS_CODE_KEYNull() => this["PPS_CODE_KEY"] = DBNull.Value;
    public decimal MODALITY_KEY { get => Get<decimal>("MODALITY_KEY"); set => this["MODALITY_KEY"] = value; } public bool IsMODALITY_KEYNull() => IsNull("MODALITY_KEY"); public void SetMODALITY_KEYNull() => this["MODALITY_KEY"] = DBNull.Value;
    public decimal PROTOCOL_KEY { get => Get<decimal>("PROTOCOL_KEY"); set => this["PROTOCOL_KEY"] = value; } public bool IsPROTOCOL_KEYNull() => IsNull("PROTOCOL_KEY"); public void SetPROTOCOL_KEYNull() => this["PROTOCOL_KEY"] = DBNull.Value;
    /// <summary>
    /// DateTime is a value type and cannot hold null, so test IsSTART_DATETIMENull before reading.
    /// Use SetSTART_DATETIMENull to clear the start time.
    /// </summary>
    public DateTime START_DATETIME { get => Get<DateTime>("START_DATETIME"); set => this["START_DATETIME"] = value; } public bool IsSTART_DATETIMENull() => IsNull("START_DATETIME"); public void SetSTART_DATETIMENull() => this["START_DATETIME"] = DBNull.Value;
    /// <summary>
    /// INV_AUTO_POPULATE_FLAG is text rather than bool, so callers compare its string value.
    /// </summary>
    public string INV_AUTO_POPULATE_FLAG { get => Get<string>("INV_AUTO_POPULATE_FLAG"); set => this["INV_AUTO_POPULATE_FLAG"] = value; } public bool IsINV_AUTO_POPULATE_FLAGNull() => IsNull("INV_AUTO_POPULATE_FLAG"); public void SetINV_AUTO_POPULATE_FLAGNull() => this["INV_AUTO_POPULATE_FLAG"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    public decimal STATUS_KEY { get => Get<decimal>("STATUS_KEY"); set => this["STATUS_KEY"] = value; } public bool IsSTATUS_KEYNull() => IsNull("STATUS_KEY"); public void SetSTATUS_KEYNull() => this["STATUS_KEY"] = DBNull.Value;
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
  }
  public PPS_ACR_CODESDataTable PPS_ACR_CODES => (PPS_ACR_CODESDataTable)Tables["PPS_ACR_CODES"];
  public partial class PPS_ACR_CODESDataTable : TypedTable<PPS_ACR_CODESRow> {
    /// <summary>
    /// Besides PPS_KEY, the row holds four decimal code keys, each in its own column.
    /// </summary>
    public PPS_ACR_CODESDataTable() : base("PPS_ACR_CODES", b => new PPS_ACR_CODESRow(b), "PPS_KEY:d ASSIGNED_BY_RESOURCE_ID_KEY:d ACR_ANGIO_CODE_KEY:d ACR_ANATOMY_CODE_KEY:d ACR_PATHOLOGY_CODE_KEY:d", "") { }
    public DataColumn PPS_KEYColumn => Columns["PPS_KEY"];
    public DataColumn ASSIGNED_BY_RESOURCE_ID_KEYColumn => Columns["ASSIGNED_BY_RESOURCE_ID_KEY"];
    public DataColumn ACR_ANGIO_CODE_KEYColumn => Columns["ACR_ANGIO_CODE_KEY"];
    public DataColumn ACR_ANATOMY_CODE_KEYColumn => Columns["ACR_ANATOMY_CODE_KEY"];
    public DataColumn ACR_PATHOLOGY_CODE_KEYColumn => Columns["ACR_PATHOLOGY_CODE_KEY"];
    public PPS_ACR_CODESRow NewPPS_ACR_CODESRow() => NewTypedRow(); public void AddPPS_ACR_CODESRow(PPS_ACR_CODESRow row) => Rows.Add(row); public void RemovePPS_ACR_CODESRow(PPS_ACR_CODESRow row) => Rows.Remove(row);
  }
  public partial class PPS_ACR_CODESRow : TypedRow {
    internal PPS_ACR_CODESRow(DataRowBuilder b) : base(b) { }
    public decimal PPS_KEY { get => Get<decimal>("PPS_KEY"); set => this["PPS_KEY"] = value; } public bool IsPPS_KEYNull() => IsNull("PPS_KEY"); public void SetPPS_KEYNull() => this["PPS_KEY"] = DBNull.Value;
    /// <summary>
    /// Each code key has its own Is...Null test, so a row can hold one code while another is
    /// DBNull. Check each column separately before reading it as decimal.
    /// </summary>
    public decimal ASSIGNED_BY_RESOURCE_ID_KEY { get => Get<decimal>("ASSIGNED_BY_RESOURCE_ID_KEY"); set => this["ASSIGNED_BY_RESOURCE_ID_KEY"] = value; } public bool IsASSIGNED_BY_RESOURCE_ID_KEYNull() => IsNull("ASSIGNED_BY_RESOURCE_ID_KEY"); public void SetASSIGNED_BY_RESOURCE_ID_KEYNull() => this["ASSIGNED_BY_RESOURCE_ID_KEY"] = DBNull.Value;
    public decimal ACR_ANGIO_CODE_KEY { get => Get<decimal>("ACR_ANGIO_CODE_KEY"); set => this["ACR_ANGIO_CODE_KEY"] = value; } public bool IsACR_ANGIO_CODE_KEYNull() => IsNull("ACR_ANGIO_CODE_KEY"); public void SetACR_ANGIO_CODE_KEYNull() => this["ACR_ANGIO_CODE_KEY"] = DBNull.Value;
    public decimal ACR_ANATOMY_CODE_KEY { get => Get<decimal>("ACR_ANATOMY_CODE_KEY"); set => this["ACR_ANATOMY_CODE_KEY"] = value; } public bool IsACR_ANATOMY_CODE_KEYNull() => IsNull("ACR_ANATOMY_CODE_KEY"); public void SetACR_ANATOMY_CODE_KEYNull() => this["ACR_ANATOMY_CODE_KEY"] = DBNull.Value;
    public decimal ACR_PATHOLOGY_CODE_KEY { get => Get<decimal>("ACR_PATHOLOGY_CODE_KEY"); set => this["ACR_PATHOLOGY_CODE_KEY"] = value; } public bool IsACR_PATHOLOGY_CODE_KEYNull() => IsNull("ACR_PATHOLOGY_CODE_KEY"); public void SetACR_PATHOLOGY_CODE_KEYNull() => this["ACR_PATHOLOGY_CODE_KEY"] = DBNull.Value;
  }
  public PPS_ITEMDataTable PPS_ITEM => (PPS_ITEMDataTable)Tables["PPS_ITEM"];
  public partial class PPS_ITEMDataTable : TypedTable<PPS_ITEMRow> {
    /// <summary>
    /// PPS_ITEM is the parent side of the set's one relation: PPS_ITEM_EXTRA rows point at its
    /// PPS_ITEM_KEY values. Its own PPS_KEY links it to PPS only by value.
    /// </summary>
    public PPS_ITEMDataTable() : base("PPS_ITEM", b => new PPS_ITEMRow(b), "LATERALITY_KEY:d PROCEDURE_CODE_KEY:d MODIFIER_CODE_KEY:d PPS_KEY:d SEQUENCE_ID:d PPS_ITEM_KEY:d", "") { }
    public DataColumn LATERALITY_KEYColumn => Columns["LATERALITY_KEY"];
    public DataColumn PROCEDURE_CODE_KEYColumn => Columns["PROCEDURE_CODE_KEY"];
    public DataColumn MODIFIER_CODE_KEYColumn => Columns["MODIFIER_CODE_KEY"];
    public DataColumn PPS_KEYColumn => Columns["PPS_KEY"];
    public DataColumn SEQUENCE_IDColumn => Columns["SEQUENCE_ID"];
    public DataColumn PPS_ITEM_KEYColumn => Columns["PPS_ITEM_KEY"];
    /// <summary>
    /// Removing an item here changes the parent side of the PPS_ITEM_PPS_ITEM_EXTRA relation. Extra
    /// rows still holding its key then have no item for GetParentRow to return.
    /// </summary>
    public PPS_ITEMRow NewPPS_ITEMRow() => NewTypedRow(); public void AddPPS_ITEMRow(PPS_ITEMRow row) => Rows.Add(row); public void RemovePPS_ITEMRow(PPS_ITEMRow row) => Rows.Remove(row);
  }
  public partial class PPS_ITEMRow : TypedRow {
    internal PPS_ITEMRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// LATERALITY_KEY, PROCEDURE_CODE_KEY and MODIFIER_CODE_KEY are separate decimal columns, each
    /// nullable through its own Set...Null method.
    /// </summary>
    public decimal LATERALITY_KEY { get => Get<decimal>("LATERALITY_KEY"); set => this["LATERALITY_KEY"] = value; } public bool IsLATERALITY_KEYNull() => IsNull("LATERALITY_KEY"); public void SetLATERALITY_KEYNull() => this["LATERALITY_KEY"] = DBNull.Value;
    public decimal PROCEDURE_CODE_KEY { get => Get<decimal>("PROCEDURE_CODE_KEY"); set => this["PROCEDURE_CODE_KEY"] = value; } public bool IsPROCEDURE_CODE_KEYNull() => IsNull("PROCEDURE_CODE_KEY"); public void SetPROCEDURE_CODE_KEYNull() => this["PROCEDURE_CODE_KEY"] = DBNull.Value;
    public decimal MODIFIER_CODE_KEY { get => Get<decimal>("MODIFIER_CODE_KEY"); set => this["MODIFIER_CODE_KEY"] = value; } public bool IsMODIFIER_CODE_KEYNull() => IsNull("MODIFIER_CODE_KEY"); public void SetMODIFIER_CODE_KEYNull() => this["MODIFIER_CODE_KEY"] = DBNull.Value;
    public decimal PPS_KEY { get => Get<decimal>("PPS_KEY"); set => this["PPS_KEY"] = value; } public bool IsPPS_KEYNull() => IsNull("PPS_KEY"); public void SetPPS_KEYNull() => this["PPS_KEY"] = DBNull.Value;
    /// <summary>
    /// SEQUENCE_ID is decimal, so items sort numerically by it: an item with 3 comes before one
    /// with 12.
    /// </summary>
    public decimal SEQUENCE_ID { get => Get<decimal>("SEQUENCE_ID"); set => this["SEQUENCE_ID"] = value; } public bool IsSEQUENCE_IDNull() => IsNull("SEQUENCE_ID"); public void SetSEQUENCE_IDNull() => this["SEQUENCE_ID"] = DBNull.Value;
    /// <summary>
    /// This value is the parent column of the relation. Changing it on an item that already has
    /// extra rows leaves those rows pointing at the old value.
    /// </summary>
    public decimal PPS_ITEM_KEY { get => Get<decimal>("PPS_ITEM_KEY"); set => this["PPS_ITEM_KEY"] = value; } public bool IsPPS_ITEM_KEYNull() => IsNull("PPS_ITEM_KEY"); public void SetPPS_ITEM_KEYNull() => this["PPS_ITEM_KEY"] = DBNull.Value;
    /// <summary>
    /// GetChildRows returns the PPS_ITEM_EXTRA rows whose PPS_ITEM_KEY equals this item's, and
    /// ConvertAll casts each into a new typed array. For example, an item keyed 7 with two extra
    /// rows keyed 7 yields a two-element array, and an item with none yields an empty array. The
    /// cast holds because the child table's row factory builds PPS_ITEM_EXTRARow objects.
    /// </summary>
    public PPS_ITEM_EXTRARow[] GetPPS_ITEM_EXTRARows() => Array.ConvertAll(GetChildRows("PPS_ITEM_PPS_ITEM_EXTRA"), r => (PPS_ITEM_EXTRARow)r);
  }
  public PPS_ITEM_EXTRADataTable PPS_ITEM_EXTRA => (PPS_ITEM_EXTRADataTable)Tables["PPS_ITEM_EXTRA"];
  public partial class PPS_ITEM_EXTRADataTable : TypedTable<PPS_ITEM_EXTRARow> {
    /// <summary>
    /// The child table holds NAME and VALUE as strings, so a value of any kind is kept as text. Its
    /// PPS_ITEM_KEY is the child column of the relation.
    /// </summary>
    public PPS_ITEM_EXTRADataTable() : base("PPS_ITEM_EXTRA", b => new PPS_ITEM_EXTRARow(b), "PPS_ITEM_KEY:d NAME:s VALUE:s", "") { }
    public DataColumn PPS_ITEM_KEYColumn => Columns["PPS_ITEM_KEY"];
    public DataColumn NAMEColumn => Columns["NAME"];
    public DataColumn VALUEColumn => Columns["VALUE"];
    /// <summary>
    /// Rows.Add places an extra row in the table. Its link to an item comes only from the
    /// PPS_ITEM_KEY value it holds.
    /// </summary>
    public PPS_ITEM_EXTRARow NewPPS_ITEM_EXTRARow() => NewTypedRow(); public void AddPPS_ITEM_EXTRARow(PPS_ITEM_EXTRARow row) => Rows.Add(row); public void RemovePPS_ITEM_EXTRARow(PPS_ITEM_EXTRARow row) => Rows.Remove(row);
  }
  public partial class PPS_ITEM_EXTRARow : TypedRow {
    internal PPS_ITEM_EXTRARow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Setting PPS_ITEM_KEY directly moves the row to the item with that key, just as assigning
    /// PPS_ITEMRow does, because the relation matches on this value.
    /// </summary>
    public decimal PPS_ITEM_KEY { get => Get<decimal>("PPS_ITEM_KEY"); set => this["PPS_ITEM_KEY"] = value; } public bool IsPPS_ITEM_KEYNull() => IsNull("PPS_ITEM_KEY"); public void SetPPS_ITEM_KEYNull() => this["PPS_ITEM_KEY"] = DBNull.Value;
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
    public string VALUE { get => Get<string>("VALUE"); set => this["VALUE"] = value; } public bool IsVALUENull() => IsNull("VALUE"); public void SetVALUENull() => this["VALUE"] = DBNull.Value;
    /// <summary>
    /// The getter returns the PPS_ITEM row whose PPS_ITEM_KEY equals this row's, or null when none
    /// matches. The setter calls SetParentRow with the same named relation taken from
    /// Table.ParentRelations, which copies the item's key into this row: assigning an item keyed 7
    /// sets PPS_ITEM_KEY to 7.
    /// </summary>
    public PPS_ITEMRow PPS_ITEMRow { get => (PPS_ITEMRow)GetParentRow("PPS_ITEM_PPS_ITEM_EXTRA"); set => SetParentRow(value, Table.ParentRelations["PPS_ITEM_PPS_ITEM_EXTRA"]); }
  }
  public PPS_PERSON_REFERENCEDataTable PPS_PERSON_REFERENCE => (PPS_PERSON_REFERENCEDataTable)Tables["PPS_PERSON_REFERENCE"];
  public partial class PPS_PERSON_REFERENCEDataTable : TypedTable<PPS_PERSON_REFERENCERow> {
    /// <summary>
    /// PPS_PERSON_REFERENCE is built with a single column, PERSON_REFERENCE_TYPE_KEY. No column in
    /// it ties a row to a PPS.
    /// </summary>
    public PPS_PERSON_REFERENCEDataTable() : base("PPS_PERSON_REFERENCE", b => new PPS_PERSON_REFERENCERow(b), "PERSON_REFERENCE_TYPE_KEY:d", "") { }
    public DataColumn PERSON_REFERENCE_TYPE_KEYColumn => Columns["PERSON_REFERENCE_TYPE_KEY"];
    public PPS_PERSON_REFERENCERow NewPPS_PERSON_REFERENCERow() => NewTypedRow(); public void AddPPS_PERSON_REFERENCERow(PPS_PERSON_REFERENCERow row) => Rows.Add(row); public void RemovePPS_PERSON_REFERENCERow(PPS_PERSON_REFERENCERow row) => Rows.Remove(row);
  }
  public partial class PPS_PERSON_REFERENCERow : TypedRow {
    internal PPS_PERSON_REFERENCERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// The type key is decimal, and it can hold DBNull only through
    /// SetPERSON_REFERENCE_TYPE_KEYNull.
    /// </summary>
    public decimal PERSON_REFERENCE_TYPE_KEY { get => Get<decimal>("PERSON_REFERENCE_TYPE_KEY"); set => this["PERSON_REFERENCE_TYPE_KEY"] = value; } public bool IsPERSON_REFERENCE_TYPE_KEYNull() => IsNull("PERSON_REFERENCE_TYPE_KEY"); public void SetPERSON_REFERENCE_TYPE_KEYNull() => this["PERSON_REFERENCE_TYPE_KEY"] = DBNull.Value;
  }
  public QA_STUDY_INDIVIDUAL_AUDITDataTable QA_STUDY_INDIVIDUAL_AUDIT => (QA_STUDY_INDIVIDUAL_AUDITDataTable)Tables["QA_STUDY_INDIVIDUAL_AUDIT"];
  public partial class QA_STUDY_INDIVIDUAL_AUDITDataTable : TypedTable<QA_STUDY_INDIVIDUAL_AUDITRow> {
    /// <summary>
    /// Each audit row holds two decimal columns, AUDITOR_PERSON_KEY and GRADE_KEY, with no named
    /// key and no relation.
    /// </summary>
    public QA_STUDY_INDIVIDUAL_AUDITDataTable() : base("QA_STUDY_INDIVIDUAL_AUDIT", b => new QA_STUDY_INDIVIDUAL_AUDITRow(b), "AUDITOR_PERSON_KEY:d GRADE_KEY:d", "") { }
    public DataColumn AUDITOR_PERSON_KEYColumn => Columns["AUDITOR_PERSON_KEY"];
    public DataColumn GRADE_KEYColumn => Columns["GRADE_KEY"];
    public QA_STUDY_INDIVIDUAL_AUDITRow NewQA_STUDY_INDIVIDUAL_AUDITRow() => NewTypedRow(); public void AddQA_STUDY_INDIVIDUAL_AUDITRow(QA_STUDY_INDIVIDUAL_AUDITRow row) => Rows.Add(row); public void RemoveQA_STUDY_INDIVIDUAL_AUDITRow(QA_STUDY_INDIVIDUAL_AUDITRow row) => Rows.Remove(row);
  }
  public partial class QA_STUDY_INDIVIDUAL_AUDITRow : TypedRow {
    internal QA_STUDY_INDIVIDUAL_AUDITRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Both columns are decimal, so read each only after checking its Is...Null method.
    /// </summary>
    public decimal AUDITOR_PERSON_KEY { get => Get<decimal>("AUDITOR_PERSON_KEY"); set => this["AUDITOR_PERSON_KEY"] = value; } public bool IsAUDITOR_PERSON_KEYNull() => IsNull("AUDITOR_PERSON_KEY"); public void SetAUDITOR_PERSON_KEYNull() => this["AUDITOR_PERSON_KEY"] = DBNull.Value;
    public decimal GRADE_KEY { get => Get<decimal>("GRADE_KEY"); set => this["GRADE_KEY"] = value; } public bool IsGRADE_KEYNull() => IsNull("GRADE_KEY"); public void SetGRADE_KEYNull() => this["GRADE_KEY"] = DBNull.Value;
  }
  public RP_X_PPSDataTable RP_X_PPS => (RP_X_PPSDataTable)Tables["RP_X_PPS"];
  public partial class RP_X_PPSDataTable : TypedTable<RP_X_PPSRow> {
    /// <summary>
    /// The spec also creates a PPS_KEY column, but there is no typed accessor for it. Code reads it
    /// through the row indexer by name, as row["PPS_KEY"].
    /// </summary>
    public RP_X_PPSDataTable() : base("RP_X_PPS", b => new RP_X_PPSRow(b), "REQUESTED_PROCEDURE_ID:d PPS_KEY:d", "") { }
    public DataColumn REQUESTED_PROCEDURE_IDColumn => Columns["REQUESTED_PROCEDURE_ID"];
    /// <summary>
    /// The add and remove helpers behave as in the other tables: Add rejects a row already in a
    /// table, and Remove discards the row outright.
    /// </summary>
    public RP_X_PPSRow NewRP_X_PPSRow() => NewTypedRow(); public void AddRP_X_PPSRow(RP_X_PPSRow row) => Rows.Add(row); public void RemoveRP_X_PPSRow(RP_X_PPSRow row) => Rows.Remove(row);
  }
  public partial class RP_X_PPSRow : TypedRow {
    internal RP_X_PPSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// REQUESTED_PROCEDURE_ID is the only column with a typed property here. It is decimal, so test
    /// IsREQUESTED_PROCEDURE_IDNull first.
    /// </summary>
    public decimal REQUESTED_PROCEDURE_ID { get => Get<decimal>("REQUESTED_PROCEDURE_ID"); set => this["REQUESTED_PROCEDURE_ID"] = value; } public bool IsREQUESTED_PROCEDURE_IDNull() => IsNull("REQUESTED_PROCEDURE_ID"); public void SetREQUESTED_PROCEDURE_IDNull() => this["REQUESTED_PROCEDURE_ID"] = DBNull.Value;
  }
  public SPS_X_PPSDataTable SPS_X_PPS => (SPS_X_PPSDataTable)Tables["SPS_X_PPS"];
  public partial class SPS_X_PPSDataTable : TypedTable<SPS_X_PPSRow> {
    /// <summary>
    /// SPS_X_PPS is built with one column, SPS_ID. Like the other link tables it has no named key,
    /// so duplicates are found by scanning Rows.
    /// </summary>
    public SPS_X_PPSDataTable() : base("SPS_X_PPS", b => new SPS_X_PPSRow(b), "SPS_ID:d", "") { }
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    public SPS_X_PPSRow NewSPS_X_PPSRow() => NewTypedRow(); public void AddSPS_X_PPSRow(SPS_X_PPSRow row) => Rows.Add(row); public void RemoveSPS_X_PPSRow(SPS_X_PPSRow row) => Rows.Remove(row);
  }
  public partial class SPS_X_PPSRow : TypedRow {
    internal SPS_X_PPSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// SPS_ID is decimal and cannot hold null, so check IsSPS_IDNull before reading it.
    /// </summary>
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
  }
}
}
