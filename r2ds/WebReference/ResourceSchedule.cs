// Generated from the table spec of the data layer; the typed data set ResourceSchedule.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ResourceSchedule : DataSet {
  /// <summary>
  /// One RESOURCE_SCHEDULE table and no relations, so none of its _KEY columns has a parent-row
  /// accessor in this set.
  /// </summary>
  public ResourceSchedule() { Schema.Init(this, "ResourceSchedule", new RESOURCE_SCHEDULEDataTable()); }
  public RESOURCE_SCHEDULEDataTable RESOURCE_SCHEDULE => (RESOURCE_SCHEDULEDataTable)Tables["RESOURCE_SCHEDULE"];
  public partial class RESOURCE_SCHEDULEDataTable : TypedTable<RESOURCE_SCHEDULERow> {
    /// <summary>
    /// All five spec entries are d, so every row property is decimal. No key column is declared in
    /// this constructor, and the table has no FindBy method.
    /// </summary>
    public RESOURCE_SCHEDULEDataTable() : base("RESOURCE_SCHEDULE", b => new RESOURCE_SCHEDULERow(b), "RESOURCE_PERSON_KEY:d SPS_CODE_KEY:d RESOURCE_LOCATION_KEY:d SCHEDULE_TEMPLATE_KEY:d PRIORITY:d", "") { }
    public DataColumn RESOURCE_PERSON_KEYColumn => Columns["RESOURCE_PERSON_KEY"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn RESOURCE_LOCATION_KEYColumn => Columns["RESOURCE_LOCATION_KEY"];
    public DataColumn SCHEDULE_TEMPLATE_KEYColumn => Columns["SCHEDULE_TEMPLATE_KEY"];
    public DataColumn PRIORITYColumn => Columns["PRIORITY"];
    /// <summary>
    /// Add and Remove go straight to Rows; Rows.Remove is Delete plus AcceptChanges, so the row
    /// leaves no Deleted entry behind.
    /// </summary>
    public RESOURCE_SCHEDULERow NewRESOURCE_SCHEDULERow() => NewTypedRow(); public void AddRESOURCE_SCHEDULERow(RESOURCE_SCHEDULERow row) => Rows.Add(row); public void RemoveRESOURCE_SCHEDULERow(RESOURCE_SCHEDULERow row) => Rows.Remove(row);
  }
  public partial class RESOURCE_SCHEDULERow : TypedRow {
    internal RESOURCE_SCHEDULERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Test IsRESOURCE_PERSON_KEYNull before reading, since a decimal property cannot return
    /// DBNull.
    /// </summary>
    public decimal RESOURCE_PERSON_KEY { get => Get<decimal>("RESOURCE_PERSON_KEY"); set => this["RESOURCE_PERSON_KEY"] = value; } public bool IsRESOURCE_PERSON_KEYNull() => IsNull("RESOURCE_PERSON_KEY"); public void SetRESOURCE_PERSON_KEYNull() => this["RESOURCE_PERSON_KEY"] = DBNull.Value;
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public decimal RESOURCE_LOCATION_KEY { get => Get<decimal>("RESOURCE_LOCATION_KEY"); set => this["RESOURCE_LOCATION_KEY"] = value; } public bool IsRESOURCE_LOCATION_KEYNull() => IsNull("RESOURCE_LOCATION_KEY"); public void SetRESOURCE_LOCATION_KEYNull() => this["RESOURCE_LOCATION_KEY"] = DBNull.Value;
    public decimal SCHEDULE_TEMPLATE_KEY { get => Get<decimal>("SCHEDULE_TEMPLATE_KEY"); set => this["SCHEDULE_TEMPLATE_KEY"] = value; } public bool IsSCHEDULE_TEMPLATE_KEYNull() => IsNull("SCHEDULE_TEMPLATE_KEY"); public void SetSCHEDULE_TEMPLATE_KEYNull() => this["SCHEDULE_TEMPLATE_KEY"] = DBNull.Value;
    /// <summary>
    /// PRIORITY is a decimal, so fractional values fit; sorting rows by it needs IsPRIORITYNull
    /// checked first, as the getter has no null to return.
    /// </summary>
    public decimal PRIORITY { get => Get<decimal>("PRIORITY"); set => this["PRIORITY"] = value; } public bool IsPRIORITYNull() => IsNull("PRIORITY"); public void SetPRIORITYNull() => this["PRIORITY"] = DBNull.Value;
  }
}
}
