// Generated from the table spec of the data layer; the typed data set Modality.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class Modality : DataSet {
  /// <summary>
  /// Two tables are built and registered together: MODALITY and MODALITY_AVAILABLE_EXCEPTION. Each
  /// instance gets new table objects.
  /// </summary>
  public Modality() { Schema.Init(this, "Modality", new MODALITYDataTable(), new MODALITY_AVAILABLE_EXCEPTIONDataTable()); }
  /// <summary>
  /// The MODALITY table is looked up by its exact name, which must match the first argument of
  /// MODALITYDataTable's base constructor, or this property returns null.
  /// </summary>
  public MODALITYDataTable MODALITY => (MODALITYDataTable)Tables["MODALITY"];
  public partial class MODALITYDataTable : TypedTable<MODALITYRow> {
    /// <summary>
    /// This is the widest table here, with seventeen columns. The d columns become decimal, the t
    /// columns DateTime and the s columns string. The last argument names MODALITY_KEY as the
    /// column used by FindByMODALITY_KEY, even though MODALITY_TYPE_CODE is listed first.
    /// </summary>
    public MODALITYDataTable() : base("MODALITY", b => new MODALITYRow(b), "MODALITY_TYPE_CODE:s MODALITY_KEY:d ACTIVE:s DESCRIPTION:s MODALITY_TYPE_KEY:d ALLOW_SCHEDULING:s CLOSE_DATE:t ORG_STRUCTURE_KEY:d CODE:s AE_TITLE:s INVENTORY_ROOM_KEY:d OPEN_DATE:t EXCLUDE_FROM_SCHEDULING_MYVIEW:s EXCLUDE_FROM_SEARCH:s MAX_STUDIES_TIMESLOT:d WAITING_ROOM_KEY:d RESOURCE_LOCATION_KEY:d", "MODALITY_KEY") { }
    /// <summary>
    /// Every column accessor below fetches its column by name on each call. Renaming a column in
    /// the spec string without changing the matching accessor makes that accessor return null.
    /// </summary>
    public DataColumn MODALITY_TYPE_CODEColumn => Columns["MODALITY_TYPE_CODE"];
    public DataColumn MODALITY_KEYColumn => Columns["MODALITY_KEY"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn MODALITY_TYPE_KEYColumn => Columns["MODALITY_TYPE_KEY"];
    public DataColumn ALLOW_SCHEDULINGColumn => Columns["ALLOW_SCHEDULING"];
    public DataColumn CLOSE_DATEColumn => Columns["CLOSE_DATE"];
    public DataColumn ORG_STRUCTURE_KEYColumn => Columns["ORG_STRUCTURE_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn AE_TITLEColumn => Columns["AE_TITLE"];
    public DataColumn INVENTORY_ROOM_KEYColumn => Columns["INVENTORY_ROOM_KEY"];
    public DataColumn OPEN_DATEColumn => Columns["OPEN_DATE"];
    public DataColumn EXCLUDE_FROM_SCHEDULING_MYVIEWColumn => Columns["EXCLUDE_FROM_SCHEDULING_MYVIEW"];
    public DataColumn EXCLUDE_FROM_SEARCHColumn => Columns["EXCLUDE_FROM_SEARCH"];
    public DataColumn MAX_STUDIES_TIMESLOTColumn => Columns["MAX_STUDIES_TIMESLOT"];
    public DataColumn WAITING_ROOM_KEYColumn => Columns["WAITING_ROOM_KEY"];
    public DataColumn RESOURCE_LOCATION_KEYColumn => Columns["RESOURCE_LOCATION_KEY"];
    /// <summary>
    /// A row made by NewMODALITYRow becomes part of the table through AddMODALITYRow, which throws
    /// if the row is already owned by a table. RemoveMODALITYRow drops a row at once rather than
    /// marking it deleted.
    /// </summary>
    public MODALITYRow NewMODALITYRow() => NewTypedRow(); public void AddMODALITYRow(MODALITYRow row) => Rows.Add(row); public void RemoveMODALITYRow(MODALITYRow row) => Rows.Remove(row);
    /// <summary>
    /// The key argument is decimal to match the d type of MODALITY_KEY. The outcome for an unknown
    /// key is whatever Find in the base class returns.
    /// </summary>
    public MODALITYRow FindByMODALITY_KEY(decimal MODALITY_KEY) => Find(MODALITY_KEY);
  }
  public partial class MODALITYRow : TypedRow {
    /// <summary>
    /// Rows come only from the table's factory lambda, because a DataRowBuilder cannot be made by
    /// callers.
    /// </summary>
    internal MODALITYRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// MODALITY_TYPE_CODE is a string held alongside the decimal MODALITY_TYPE_KEY. The row keeps
    /// both, and nothing here checks that they agree.
    /// </summary>
    public string MODALITY_TYPE_CODE { get => Get<string>("MODALITY_TYPE_CODE"); set => this["MODALITY_TYPE_CODE"] = value; } public bool IsMODALITY_TYPE_CODENull() => IsNull("MODALITY_TYPE_CODE"); public void SetMODALITY_TYPE_CODENull() => this["MODALITY_TYPE_CODE"] = DBNull.Value;
    /// <summary>
    /// MODALITY_KEY is the column FindByMODALITY_KEY searches on. Reading it as decimal gives no
    /// way to represent a missing key, so IsMODALITY_KEYNull covers that case.
    /// </summary>
    public decimal MODALITY_KEY { get => Get<decimal>("MODALITY_KEY"); set => this["MODALITY_KEY"] = value; } public bool IsMODALITY_KEYNull() => IsNull("MODALITY_KEY"); public void SetMODALITY_KEYNull() => this["MODALITY_KEY"] = DBNull.Value;
    /// <summary>
    /// ACTIVE, ALLOW_SCHEDULING, EXCLUDE_FROM_SCHEDULING_MYVIEW and EXCLUDE_FROM_SEARCH are all s
    /// columns, so they are stored as text rather than booleans.
    /// </summary>
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    public decimal MODALITY_TYPE_KEY { get => Get<decimal>("MODALITY_TYPE_KEY"); set => this["MODALITY_TYPE_KEY"] = value; } public bool IsMODALITY_TYPE_KEYNull() => IsNull("MODALITY_TYPE_KEY"); public void SetMODALITY_TYPE_KEYNull() => this["MODALITY_TYPE_KEY"] = DBNull.Value;
    /// <summary>
    /// ALLOW_SCHEDULING is read and written as a string, and DBNull is tested separately with
    /// IsALLOW_SCHEDULINGNull.
    /// </summary>
    public string ALLOW_SCHEDULING { get => Get<string>("ALLOW_SCHEDULING"); set => this["ALLOW_SCHEDULING"] = value; } public bool IsALLOW_SCHEDULINGNull() => IsNull("ALLOW_SCHEDULING"); public void SetALLOW_SCHEDULINGNull() => this["ALLOW_SCHEDULING"] = DBNull.Value;
    /// <summary>
    /// CLOSE_DATE is a DateTime, so an open-ended modality is one whose IsCLOSE_DATENull returns
    /// true, not one holding some sentinel date.
    /// </summary>
    public DateTime CLOSE_DATE { get => Get<DateTime>("CLOSE_DATE"); set => this["CLOSE_DATE"] = value; } public bool IsCLOSE_DATENull() => IsNull("CLOSE_DATE"); public void SetCLOSE_DATENull() => this["CLOSE_DATE"] = DBNull.Value;
    public decimal ORG_STRUCTURE_KEY { get => Get<decimal>("ORG_STRUCTURE_KEY"); set => this["ORG_STRUCTURE_KEY"] = value; } public bool IsORG_STRUCTURE_KEYNull() => IsNull("ORG_STRUCTURE_KEY"); public void SetORG_STRUCTURE_KEYNull() => this["ORG_STRUCTURE_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    /// <summary>
    /// AE_TITLE is a plain string column, and no length or format rule is applied in these classes.
    /// </summary>
    public string AE_TITLE { get => Get<string>("AE_TITLE"); set => this["AE_TITLE"] = value; } public bool IsAE_TITLENull() => IsNull("AE_TITLE"); public void SetAE_TITLENull() => this["AE_TITLE"] = DBNull.Value;
    public decimal INVENTORY_ROOM_KEY { get => Get<decimal>("INVENTORY_ROOM_KEY"); set => this["INVENTORY_ROOM_KEY"] = value; } public bool IsINVENTORY_ROOM_KEYNull() => IsNull("INVENTORY_ROOM_KEY"); public void SetINVENTORY_ROOM_KEYNull() => this["INVENTORY_ROOM_KEY"] = DBNull.Value;
    /// <summary>
    /// OPEN_DATE and CLOSE_DATE are independent columns, and nothing here checks that one comes
    /// before the other.
    /// </summary>
    public DateTime OPEN_DATE { get => Get<DateTime>("OPEN_DATE"); set => this["OPEN_DATE"] = value; } public bool IsOPEN_DATENull() => IsNull("OPEN_DATE"); public void SetOPEN_DATENull() => this["OPEN_DATE"] = DBNull.Value;
    /// <summary>
    /// EXCLUDE_FROM_SCHEDULING_MYVIEW is text like the other flag-style columns, so callers compare
    /// its string value.
    /// </summary>
    public string EXCLUDE_FROM_SCHEDULING_MYVIEW { get => Get<string>("EXCLUDE_FROM_SCHEDULING_MYVIEW"); set => this["EXCLUDE_FROM_SCHEDULING_MYVIEW"] = value; } public bool IsEXCLUDE_FROM_SCHEDULING_MYVIEWNull() => IsNull("EXCLUDE_FROM_SCHEDULING_MYVIEW"); public void SetEXCLUDE_FROM_SCHEDULING_MYVIEWNull() => this["EXCLUDE_FROM_SCHEDULING_MYVIEW"] = DBNull.Value;
    public string EXCLUDE_FROM_SEARCH { get => Get<string>("EXCLUDE_FROM_SEARCH"); set => this["EXCLUDE_FROM_SEARCH"] = value; } public bool IsEXCLUDE_FROM_SEARCHNull() => IsNull("EXCLUDE_FROM_SEARCH"); public void SetEXCLUDE_FROM_SEARCHNull() => this["EXCLUDE_FROM_SEARCH"] = DBNull.Value;
    /// <summary>
    /// MAX_STUDIES_TIMESLOT is a d column and comes back as decimal. No range is enforced here, so
    /// zero or negative values pass through unchanged.
    /// </summary>
    public decimal MAX_STUDIES_TIMESLOT { get => Get<decimal>("MAX_STUDIES_TIMESLOT"); set => this["MAX_STUDIES_TIMESLOT"] = value; } public bool IsMAX_STUDIES_TIMESLOTNull() => IsNull("MAX_STUDIES_TIMESLOT"); public void SetMAX_STUDIES_TIMESLOTNull() => this["MAX_STUDIES_TIMESLOT"] = DBNull.Value;
    /// <summary>
    /// WAITING_ROOM_KEY, INVENTORY_ROOM_KEY and RESOURCE_LOCATION_KEY are separate decimal keys,
    /// and each can be DBNull on its own.
    /// </summary>
    public decimal WAITING_ROOM_KEY { get => Get<decimal>("WAITING_ROOM_KEY"); set => this["WAITING_ROOM_KEY"] = value; } public bool IsWAITING_ROOM_KEYNull() => IsNull("WAITING_ROOM_KEY"); public void SetWAITING_ROOM_KEYNull() => this["WAITING_ROOM_KEY"] = DBNull.Value;
    public decimal RESOURCE_LOCATION_KEY { get => Get<decimal>("RESOURCE_LOCATION_KEY"); set => this["RESOURCE_LOCATION_KEY"] = value; } public bool IsRESOURCE_LOCATION_KEYNull() => IsNull("RESOURCE_LOCATION_KEY"); public void SetRESOURCE_LOCATION_KEYNull() => this["RESOURCE_LOCATION_KEY"] = DBNull.Value;
  }
  /// <summary>
  /// The exception table is reached by the name "MODALITY_AVAILABLE_EXCEPTION", matching its table
  /// constructor.
  /// </summary>
  public MODALITY_AVAILABLE_EXCEPTIONDataTable MODALITY_AVAILABLE_EXCEPTION => (MODALITY_AVAILABLE_EXCEPTIONDataTable)Tables["MODALITY_AVAILABLE_EXCEPTION"];
  public partial class MODALITY_AVAILABLE_EXCEPTIONDataTable : TypedTable<MODALITY_AVAILABLE_EXCEPTIONRow> {
    /// <summary>
    /// This table carries MODALITY_KEY for tying each row to a MODALITY row, but no relation is
    /// declared here, and it has no FindBy lookup because its last argument is empty.
    /// </summary>
    public MODALITY_AVAILABLE_EXCEPTIONDataTable() : base("MODALITY_AVAILABLE_EXCEPTION", b => new MODALITY_AVAILABLE_EXCEPTIONRow(b), "MODALITY_KEY:d MODALITY_AVAIL_EXCEPTION_KEY:d FROM_DATE:t TO_DATE:t AVAILABILITY_INDICATOR_KEY:d", "") { }
    public DataColumn MODALITY_KEYColumn => Columns["MODALITY_KEY"];
    public DataColumn MODALITY_AVAIL_EXCEPTION_KEYColumn => Columns["MODALITY_AVAIL_EXCEPTION_KEY"];
    public DataColumn FROM_DATEColumn => Columns["FROM_DATE"];
    public DataColumn TO_DATEColumn => Columns["TO_DATE"];
    public DataColumn AVAILABILITY_INDICATOR_KEYColumn => Columns["AVAILABILITY_INDICATOR_KEY"];
    /// <summary>
    /// Exception rows are added and removed on their own. Removing a MODALITY row does not touch
    /// exception rows that share its MODALITY_KEY.
    /// </summary>
    public MODALITY_AVAILABLE_EXCEPTIONRow NewMODALITY_AVAILABLE_EXCEPTIONRow() => NewTypedRow(); public void AddMODALITY_AVAILABLE_EXCEPTIONRow(MODALITY_AVAILABLE_EXCEPTIONRow row) => Rows.Add(row); public void RemoveMODALITY_AVAILABLE_EXCEPTIONRow(MODALITY_AVAILABLE_EXCEPTIONRow row) => Rows.Remove(row);
  }
  public partial class MODALITY_AVAILABLE_EXCEPTIONRow : TypedRow {
    internal MODALITY_AVAILABLE_EXCEPTIONRow(DataRowBuilder b) : base(b) { }
    public decimal MODALITY_KEY { get => Get<decimal>("MODALITY_KEY"); set => this["MODALITY_KEY"] = value; } public bool IsMODALITY_KEYNull() => IsNull("MODALITY_KEY"); public void SetMODALITY_KEYNull() => this["MODALITY_KEY"] = DBNull.Value;
    /// <summary>
    /// MODALITY_AVAIL_EXCEPTION_KEY is the row's own decimal key, separate from the MODALITY_KEY it
    /// points to.
    /// </summary>
    public decimal MODALITY_AVAIL_EXCEPTION_KEY { get => Get<decimal>("MODALITY_AVAIL_EXCEPTION_KEY"); set => this["MODALITY_AVAIL_EXCEPTION_KEY"] = value; } public bool IsMODALITY_AVAIL_EXCEPTION_KEYNull() => IsNull("MODALITY_AVAIL_EXCEPTION_KEY"); public void SetMODALITY_AVAIL_EXCEPTION_KEYNull() => this["MODALITY_AVAIL_EXCEPTION_KEY"] = DBNull.Value;
    /// <summary>
    /// FROM_DATE and TO_DATE are separate DateTime columns. Either can be DBNull, and nothing here
    /// checks their order or overlap with other rows.
    /// </summary>
    public DateTime FROM_DATE { get => Get<DateTime>("FROM_DATE"); set => this["FROM_DATE"] = value; } public bool IsFROM_DATENull() => IsNull("FROM_DATE"); public void SetFROM_DATENull() => this["FROM_DATE"] = DBNull.Value;
    public DateTime TO_DATE { get => Get<DateTime>("TO_DATE"); set => this["TO_DATE"] = value; } public bool IsTO_DATENull() => IsNull("TO_DATE"); public void SetTO_DATENull() => this["TO_DATE"] = DBNull.Value;
    /// <summary>
    /// AVAILABILITY_INDICATOR_KEY is a decimal passed through unchanged. Its meaning is not defined
    /// by anything in these classes.
    /// </summary>
    public decimal AVAILABILITY_INDICATOR_KEY { get => Get<decimal>("AVAILABILITY_INDICATOR_KEY"); set => this["AVAILABILITY_INDICATOR_KEY"] = value; } public bool IsAVAILABILITY_INDICATOR_KEYNull() => IsNull("AVAILABILITY_INDICATOR_KEY"); public void SetAVAILABILITY_INDICATOR_KEYNull() => this["AVAILABILITY_INDICATOR_KEY"] = DBNull.Value;
  }
}
}
