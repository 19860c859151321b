// Generated from the table spec of the data layer; the typed data set ResourceAvailableException.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ResourceAvailableException : DataSet {
  /// <summary>
  /// Despite the name ending in Exception, this is a DataSet with one table, not an exception type;
  /// it cannot be thrown or caught.
  /// </summary>
  public ResourceAvailableException() { Schema.Init(this, "ResourceAvailableException", new RESOURCE_AVAILABLE_EXCEPTIONDataTable()); }
  public RESOURCE_AVAILABLE_EXCEPTIONDataTable RESOURCE_AVAILABLE_EXCEPTION => (RESOURCE_AVAILABLE_EXCEPTIONDataTable)Tables["RESOURCE_AVAILABLE_EXCEPTION"];
  public partial class RESOURCE_AVAILABLE_EXCEPTIONDataTable : TypedTable<RESOURCE_AVAILABLE_EXCEPTIONRow> {
    /// <summary>
    /// FROM_DATE:t and TO_DATE:t map to DateTime properties; nothing in these classes compares the
    /// two or adjusts their time kind. The other two columns are decimal keys, and no key column is
    /// named, so there is no FindBy method.
    /// </summary>
    public RESOURCE_AVAILABLE_EXCEPTIONDataTable() : base("RESOURCE_AVAILABLE_EXCEPTION", b => new RESOURCE_AVAILABLE_EXCEPTIONRow(b), "PERSON_KEY:d FROM_DATE:t TO_DATE:t AVAILABILITY_INDICATOR_KEY:d", "") { }
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public DataColumn FROM_DATEColumn => Columns["FROM_DATE"];
    public DataColumn TO_DATEColumn => Columns["TO_DATE"];
    public DataColumn AVAILABILITY_INDICATOR_KEYColumn => Columns["AVAILABILITY_INDICATOR_KEY"];
    /// <summary>
    /// Remove through Rows.Remove detaches the row at once instead of leaving it marked Deleted.
    /// </summary>
    public RESOURCE_AVAILABLE_EXCEPTIONRow NewRESOURCE_AVAILABLE_EXCEPTIONRow() => NewTypedRow(); public void AddRESOURCE_AVAILABLE_EXCEPTIONRow(RESOURCE_AVAILABLE_EXCEPTIONRow row) => Rows.Add(row); public void RemoveRESOURCE_AVAILABLE_EXCEPTIONRow(RESOURCE_AVAILABLE_EXCEPTIONRow row) => Rows.Remove(row);
  }
  public partial class RESOURCE_AVAILABLE_EXCEPTIONRow : TypedRow {
    internal RESOURCE_AVAILABLE_EXCEPTIONRow(DataRowBuilder b) : base(b) { }
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    /// <summary>
    /// A DateTime has no null, so a FROM_DATE holding DBNull shows through IsFROM_DATENull, which
    /// should be tested before the getter is read.
    /// </summary>
    public DateTime FROM_DATE { get => Get<DateTime>("FROM_DATE"); set => this["FROM_DATE"] = value; } public bool IsFROM_DATENull() => IsNull("FROM_DATE"); public void SetFROM_DATENull() => this["FROM_DATE"] = DBNull.Value;
    /// <summary>
    /// Same for TO_DATE: SetTO_DATENull stores DBNull.Value, and IsTO_DATENull is the test to make
    /// before reading.
    /// </summary>
    public DateTime TO_DATE { get => Get<DateTime>("TO_DATE"); set => this["TO_DATE"] = value; } public bool IsTO_DATENull() => IsNull("TO_DATE"); public void SetTO_DATENull() => this["TO_DATE"] = DBNull.Value;
    public decimal AVAILABILITY_INDICATOR_KEY { get => Get<decimal>("AVAILABILITY_INDICATOR_KEY"); set => this["AVAILABILITY_INDICATOR_KEY"] = value; } public bool IsAVAILABILITY_INDICATOR_KEYNull() => IsNull("AVAILABILITY_INDICATOR_KEY"); public void SetAVAILABILITY_INDICATOR_KEYNull() => this["AVAILABILITY_INDICATOR_KEY"] = DBNull.Value;
  }
}
}
