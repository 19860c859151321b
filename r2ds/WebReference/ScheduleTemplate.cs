// Generated from the table spec of the data layer; the typed data set ScheduleTemplate.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ScheduleTemplate : DataSet {
  /// <summary>
  /// Both tables are created in one call, item table first. The two table properties pull them out
  /// of Tables by name on every access and cache nothing, so the names given in each table
  /// constructor must match the strings in those casts.
  /// </summary>
  public ScheduleTemplate() { Schema.Init(this, "ScheduleTemplate", new SCHEDULE_TEMPLATE_ITEMDataTable(), new SCHEDULE_TEMPLATE_VERSIONDataTable()); }
  public SCHEDULE_TEMPLATE_ITEMDataTable SCHEDULE_TEMPLATE_ITEM => (SCHEDULE_TEMPLATE_ITEMDataTable)Tables["SCHEDULE_TEMPLATE_ITEM"];
  public partial class SCHEDULE_TEMPLATE_ITEMDataTable : TypedTable<SCHEDULE_TEMPLATE_ITEMRow> {
    /// <summary>
    /// The seven columns mix all three type letters. t pairs with the DateTime accessors FROM_TIME
    /// and TO_TIME, d with the decimal keys, and s with DAY_OF_WEEK, which is held as text rather
    /// than a number. SCHEDULE_SCHEME_KEY shares its name with the key in ScheduleScheme, but that
    /// table lives in a separate DataSet, so nothing here ties the two.
    /// </summary>
    public SCHEDULE_TEMPLATE_ITEMDataTable() : base("SCHEDULE_TEMPLATE_ITEM", b => new SCHEDULE_TEMPLATE_ITEMRow(b), "SCHEDULE_TEMPLATE_VERSION_KEY:d DAY_OF_WEEK:s SCHEDULE_SCHEME_KEY:d FROM_TIME:t TO_TIME:t AVAILABILITY_INDICATOR_KEY:d SCHEDULE_TEMPLATE_ITEM_KEY:d", "") { }
    /// <summary>
    /// Each column property indexes Columns by name. DataColumnCollection returns null for an
    /// unknown name instead of throwing, so a column dropped from the spec string shows up as a
    /// null column here, not as an error at construction.
    /// </summary>
    public DataColumn SCHEDULE_TEMPLATE_VERSION_KEYColumn => Columns["SCHEDULE_TEMPLATE_VERSION_KEY"];
    public DataColumn DAY_OF_WEEKColumn => Columns["DAY_OF_WEEK"];
    public DataColumn SCHEDULE_SCHEME_KEYColumn => Columns["SCHEDULE_SCHEME_KEY"];
    public DataColumn FROM_TIMEColumn => Columns["FROM_TIME"];
    public DataColumn TO_TIMEColumn => Columns["TO_TIME"];
    public DataColumn AVAILABILITY_INDICATOR_KEYColumn => Columns["AVAILABILITY_INDICATOR_KEY"];
    public DataColumn SCHEDULE_TEMPLATE_ITEM_KEYColumn => Columns["SCHEDULE_TEMPLATE_ITEM_KEY"];
    /// <summary>
    /// AddSCHEDULE_TEMPLATE_ITEMRow puts a row into Rows, and DataRowCollection.Add throws if that
    /// row already belongs to this or another table. Remove drops the row outright, unlike
    /// DataRow.Delete, so no deleted row is left pending for a later update to act on.
    /// </summary>
    public SCHEDULE_TEMPLATE_ITEMRow NewSCHEDULE_TEMPLATE_ITEMRow() => NewTypedRow(); public void AddSCHEDULE_TEMPLATE_ITEMRow(SCHEDULE_TEMPLATE_ITEMRow row) => Rows.Add(row); public void RemoveSCHEDULE_TEMPLATE_ITEMRow(SCHEDULE_TEMPLATE_ITEMRow row) => Rows.Remove(row);
  }
  public partial class SCHEDULE_TEMPLATE_ITEMRow : TypedRow {
    /// <summary>
    /// The constructor is internal and needs a DataRowBuilder, which only the DataTable machinery
    /// can supply. Rows are therefore made by the lambda handed to the table's base constructor,
    /// never directly by callers.
    /// </summary>
    internal SCHEDULE_TEMPLATE_ITEMRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Reads go through Get&lt;decimal&gt; and writes go straight into the row indexer. decimal
    /// cannot hold null, so a missing value is detected with IsSCHEDULE_TEMPLATE_VERSION_KEYNull
    /// and stored with SetSCHEDULE_TEMPLATE_VERSION_KEYNull, which writes DBNull.Value.
    /// </summary>
    public decimal SCHEDULE_TEMPLATE_VERSION_KEY { get => Get<decimal>("SCHEDULE_TEMPLATE_VERSION_KEY"); set => this["SCHEDULE_TEMPLATE_VERSION_KEY"] = value; } public bool IsSCHEDULE_TEMPLATE_VERSION_KEYNull() => IsNull("SCHEDULE_TEMPLATE_VERSION_KEY"); public void SetSCHEDULE_TEMPLATE_VERSION_KEYNull() => this["SCHEDULE_TEMPLATE_VERSION_KEY"] = DBNull.Value;
    public string DAY_OF_WEEK { get => Get<string>("DAY_OF_WEEK"); set => this["DAY_OF_WEEK"] = value; } public bool IsDAY_OF_WEEKNull() => IsNull("DAY_OF_WEEK"); public void SetDAY_OF_WEEKNull() => this["DAY_OF_WEEK"] = DBNull.Value;
    public decimal SCHEDULE_SCHEME_KEY { get => Get<decimal>("SCHEDULE_SCHEME_KEY"); set => this["SCHEDULE_SCHEME_KEY"] = value; } public bool IsSCHEDULE_SCHEME_KEYNull() => IsNull("SCHEDULE_SCHEME_KEY"); public void SetSCHEDULE_SCHEME_KEYNull() => this["SCHEDULE_SCHEME_KEY"] = DBNull.Value;
    /// <summary>
    /// DateTime is not nullable either, so IsFROM_TIMENull is the way to tell an empty start time
    /// from a real one before reading it.
    /// </summary>
    public DateTime FROM_TIME { get => Get<DateTime>("FROM_TIME"); set => this["FROM_TIME"] = value; } public bool IsFROM_TIMENull() => IsNull("FROM_TIME"); public void SetFROM_TIMENull() => this["FROM_TIME"] = DBNull.Value;
    public DateTime TO_TIME { get => Get<DateTime>("TO_TIME"); set => this["TO_TIME"] = value; } public bool IsTO_TIMENull() => IsNull("TO_TIME"); public void SetTO_TIMENull() => this["TO_TIME"] = DBNull.Value;
    public decimal AVAILABILITY_INDICATOR_KEY { get => Get<decimal>("AVAILABILITY_INDICATOR_KEY"); set => this["AVAILABILITY_INDICATOR_KEY"] = value; } public bool IsAVAILABILITY_INDICATOR_KEYNull() => IsNull("AVAILABILITY_INDICATOR_KEY"); public void SetAVAILABILITY_INDICATOR_KEYNull() => this["AVAILABILITY_INDICATOR_KEY"] = DBNull.Value;
    public decimal SCHEDULE_TEMPLATE_ITEM_KEY { get => Get<decimal>("SCHEDULE_TEMPLATE_ITEM_KEY"); set => this["SCHEDULE_TEMPLATE_ITEM_KEY"] = value; } public bool IsSCHEDULE_TEMPLATE_ITEM_KEYNull() => IsNull("SCHEDULE_TEMPLATE_ITEM_KEY"); public void SetSCHEDULE_TEMPLATE_ITEM_KEYNull() => this["SCHEDULE_TEMPLATE_ITEM_KEY"] = DBNull.Value;
  }
  public SCHEDULE_TEMPLATE_VERSIONDataTable SCHEDULE_TEMPLATE_VERSION => (SCHEDULE_TEMPLATE_VERSIONDataTable)Tables["SCHEDULE_TEMPLATE_VERSION"];
  public partial class SCHEDULE_TEMPLATE_VERSIONDataTable : TypedTable<SCHEDULE_TEMPLATE_VERSIONRow> {
    /// <summary>
    /// This table has two decimal columns and an empty key argument, so it has no FindBy method. No
    /// Schema.Rel call links it to SCHEDULE_TEMPLATE_ITEM, although both carry
    /// SCHEDULE_TEMPLATE_VERSION_KEY. As a result, neither row type gets the parent or child
    /// accessors that VisitDetail rows have.
    /// </summary>
    public SCHEDULE_TEMPLATE_VERSIONDataTable() : base("SCHEDULE_TEMPLATE_VERSION", b => new SCHEDULE_TEMPLATE_VERSIONRow(b), "SCHEDULE_TEMPLATE_KEY:d SCHEDULE_TEMPLATE_VERSION_KEY:d", "") { }
    public DataColumn SCHEDULE_TEMPLATE_KEYColumn => Columns["SCHEDULE_TEMPLATE_KEY"];
    public DataColumn SCHEDULE_TEMPLATE_VERSION_KEYColumn => Columns["SCHEDULE_TEMPLATE_VERSION_KEY"];
    public SCHEDULE_TEMPLATE_VERSIONRow NewSCHEDULE_TEMPLATE_VERSIONRow() => NewTypedRow(); public void AddSCHEDULE_TEMPLATE_VERSIONRow(SCHEDULE_TEMPLATE_VERSIONRow row) => Rows.Add(row); public void RemoveSCHEDULE_TEMPLATE_VERSIONRow(SCHEDULE_TEMPLATE_VERSIONRow row) => Rows.Remove(row);
  }
  public partial class SCHEDULE_TEMPLATE_VERSIONRow : TypedRow {
    internal SCHEDULE_TEMPLATE_VERSIONRow(DataRowBuilder b) : base(b) { }
    public decimal SCHEDULE_TEMPLATE_KEY { get => Get<decimal>("SCHEDULE_TEMPLATE_KEY"); set => this["SCHEDULE_TEMPLATE_KEY"] = value; } public bool IsSCHEDULE_TEMPLATE_KEYNull() => IsNull("SCHEDULE_TEMPLATE_KEY"); public void SetSCHEDULE_TEMPLATE_KEYNull() => this["SCHEDULE_TEMPLATE_KEY"] = DBNull.Value;
    public decimal SCHEDULE_TEMPLATE_VERSION_KEY { get => Get<decimal>("SCHEDULE_TEMPLATE_VERSION_KEY"); set => this["SCHEDULE_TEMPLATE_VERSION_KEY"] = value; } public bool IsSCHEDULE_TEMPLATE_VERSION_KEYNull() => IsNull("SCHEDULE_TEMPLATE_VERSION_KEY"); public void SetSCHEDULE_TEMPLATE_VERSION_KEYNull() => this["SCHEDULE_TEMPLATE_VERSION_KEY"] = DBNull.Value;
  }
}
}
