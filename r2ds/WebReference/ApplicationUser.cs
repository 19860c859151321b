// Generated from the table spec of the data layer; the typed data set ApplicationUser.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ApplicationUser : DataSet {
  public ApplicationUser() { Schema.Init(this, "ApplicationUser", new APPLICATION_USERDataTable(), new RESOURCE_IDDataTable(), new USER_X_MOD_SCHED_GROUPDataTable()); }
  public APPLICATION_USERDataTable APPLICATION_USER => (APPLICATION_USERDataTable)Tables["APPLICATION_USER"];
  public partial class APPLICATION_USERDataTable : TypedTable<APPLICATION_USERRow> {
    public APPLICATION_USERDataTable() : base("APPLICATION_USER", b => new APPLICATION_USERRow(b), "PREFERENCES:s WORKLIST_ORGANIZATIONS:s USERID:s FILE_SCHEMA:d VUE_MOTION_USERNAME:s VUE_MOTION_PASSWORD:s PERSON_KEY:d", "") { }
    public DataColumn PREFERENCESColumn => Columns["PREFERENCES"];
    public DataColumn WORKLIST_ORGANIZATIONSColumn => Columns["WORKLIST_ORGANIZATIONS"];
    public DataColumn USERIDColumn => Columns["USERID"];
    public DataColumn FILE_SCHEMAColumn => Columns["FILE_SCHEMA"];
    public DataColumn VUE_MOTION_USERNAMEColumn => Columns["VUE_MOTION_USERNAME"];
    public DataColumn VUE_MOTION_PASSWORDColumn => Columns["VUE_MOTION_PASSWORD"];
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public APPLICATION_USERRow NewAPPLICATION_USERRow() => NewTypedRow(); public void AddAPPLICATION_USERRow(APPLICATION_USERRow row) => Rows.Add(row); public void RemoveAPPLICATION_USERRow(APPLICATION_USERRow row) => Rows.Remove(row);
  }
  public partial class APPLICATION_USERRow : TypedRow {
    internal APPLICATION_USERRow(DataRowBuilder b) : base(b) { }
    public string PREFERENCES { get => Get<string>("PREFERENCES"); set => this["PREFERENCES"] = value; } public bool IsPREFERENCESNull() => IsNull("PREFERENCES"); public void SetPREFERENCESNull() => this["PREFERENCES"] = DBNull.Value;
    public string WORKLIST_ORGANIZATIONS { get => Get<string>("WORKLIST_ORGANIZATIONS"); set => this["WORKLIST_ORGANIZATIONS"] = value; } public bool IsWORKLIST_ORGANIZATIONSNull() => IsNull("WORKLIST_ORGANIZATIONS"); public void SetWORKLIST_ORGANIZATIONSNull() => this["WORKLIST_ORGANIZATIONS"] = DBNull.Value;
    public string USERID { get => Get<string>("USERID"); set => this["USERID"] = value; } public bool IsUSERIDNull() => IsNull("USERID"); public void SetUSERIDNull() => this["USERID"] = DBNull.Value;
    public decimal FILE_SCHEMA { get => Get<decimal>("FILE_SCHEMA"); set => this["FILE_SCHEMA"] = value; } public bool IsFILE_SCHEMANull() => IsNull("FILE_SCHEMA"); public void SetFILE_SCHEMANull() => this["FILE_SCHEMA"] = DBNull.Value;
    public string VUE_MOTION_USERNAME { get => Get<string>("VUE_MOTION_USERNAME"); set => this["VUE_MOTION_USERNAME"] = value; } public bool IsVUE_MOTION_USERNAMENull() => IsNull("VUE_MOTION_USERNAME"); public void SetVUE_MOTION_USERNAMENull() => this["VUE_MOTION_USERNAME"] = DBNull.Value;
    public string VUE_MOTION_PASSWORD { get => Get<string>("VUE_MOTION_PASSWORD"); set => this["VUE_MOTION_PASSWORD"] = value; } public bool IsVUE_MOTION_PASSWORDNull() => IsNull("VUE_MOTION_PASSWORD"); public void SetVUE_MOTION_PASSWORDNull() => this["VUE_MOTION_PASSWORD"] = DBNull.Value;
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
  }
  public RESOURCE_IDDataTable RESOURCE_ID => (RESOURCE_IDDataTable)Tables["RESOURCE_ID"];
  public partial class RESOURCE_IDDataTable : TypedTable<RESOURCE_IDRow> {
    public RESOURCE_IDDataTable() : base("RESOURCE_ID", b => new RESOURCE_IDRow(b), "ORG_STRUCTURE_KEY:d ACTIVE:s RESOURCE_ID_KEY:d PERSON_KEY:d RESOURCE_ROLE_KEY:d", "") { }
    public DataColumn ORG_STRUCTURE_KEYColumn => Columns["ORG_STRUCTURE_KEY"];
    public DataColumn ACTIVEColumn => Columns["ACTIVE"];
    public DataColumn RESOURCE_ID_KEYColumn => Columns["RESOURCE_ID_KEY"];
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public DataColumn RESOURCE_ROLE_KEYColumn => Columns["RESOURCE_ROLE_KEY"];
    public RESOURCE_IDRow NewRESOURCE_IDRow() => NewTypedRow(); public void AddRESOURCE_IDRow(RESOURCE_IDRow row) => Rows.Add(row); public void RemoveRESOURCE_IDRow(RESOURCE_IDRow row) => Rows.Remove(row);
  }
  public partial class RESOURCE_IDRow : TypedRow {
    internal RESOURCE_IDRow(DataRowBuilder b) : base(b) { }
    public decimal ORG_STRUCTURE_KEY { get => Get<decimal>("ORG_STRUCTURE_KEY"); set => this["ORG_STRUCTURE_KEY"] = value; } public bool IsORG_STRUCTURE_KEYNull() => IsNull("ORG_STRUCTURE_KEY"); public void SetORG_STRUCTURE_KEYNull() => this["ORG_STRUCTURE_KEY"] = DBNull.Value;
    public string ACTIVE { get => Get<string>("ACTIVE"); set => this["ACTIVE"] = value; } public bool IsACTIVENull() => IsNull("ACTIVE"); public void SetACTIVENull() => this["ACTIVE"] = DBNull.Value;
    public decimal RESOURCE_ID_KEY { get => Get<decimal>("RESOURCE_ID_KEY"); set => this["RESOURCE_ID_KEY"] = value; } public bool IsRESOURCE_ID_KEYNull() => IsNull("RESOURCE_ID_KEY"); public void SetRESOURCE_ID_KEYNull() => this["RESOURCE_ID_KEY"] = DBNull.Value;
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    public decimal RESOURCE_ROLE_KEY { get => Get<decimal>("RESOURCE_ROLE_KEY"); set => this["RESOURCE_ROLE_KEY"] = value; } public bool IsRESOURCE_ROLE_KEYNull() => IsNull("RESOURCE_ROLE_KEY"); public void SetRESOURCE_ROLE_KEYNull() => this["RESOURCE_ROLE_KEY"] = DBNull.Value;
  }
  public USER_X_MOD_SCHED_GROUPDataTable USER_X_MOD_SCHED_GROUP => (USER_X_MOD_SCHED_GROUPDataTable)Tables["USER_X_MOD_SCHED_GROUP"];
  public partial class USER_X_MOD_SCHED_GROUPDataTable : TypedTable<USER_X_MOD_SCHED_GROUPRow> {
    public USER_X_MOD_SCHED_GROUPDataTable() : base("USER_X_MOD_SCHED_GROUP", b => new USER_X_MOD_SCHED_GROUPRow(b), "MODALITY_SCHEDULE_GROUP_KEY:d IS_DEFAULT:s DEFAULT_MOD_ORG_FILTER:s PERSON_KEY:d", "") { }
    public DataColumn MODALITY_SCHEDULE_GROUP_KEYColumn => Columns["MODALITY_SCHEDULE_GROUP_KEY"];
    public DataColumn IS_DEFAULTColumn => Columns["IS_DEFAULT"];
    public DataColumn DEFAULT_MOD_ORG_FILTERColumn => Columns["DEFAULT_MOD_ORG_FILTER"];
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    public USER_X_MOD_SCHED_GROUPRow NewUSER_X_MOD_SCHED_GROUPRow() => NewTypedRow(); public void AddUSER_X_MOD_SCHED_GROUPRow(USER_X_MOD_SCHED_GROUPRow row) => Rows.Add(row); public void RemoveUSER_X_MOD_SCHED_GROUPRow(USER_X_MOD_SCHED_GROUPRow row) => Rows.Remove(row);
  }
  public partial class USER_X_MOD_SCHED_GROUPRow : TypedRow {
    internal USER_X_MOD_SCHED_GROUPRow(DataRowBuilder b) : base(b) { }
    public decimal MODALITY_SCHEDULE_GROUP_KEY { get => Get<decimal>("MODALITY_SCHEDULE_GROUP_KEY"); set => this["MODALITY_SCHEDULE_GROUP_KEY"] = value; } public bool IsMODALITY_SCHEDULE_GROUP_KEYNull() => IsNull("MODALITY_SCHEDULE_GROUP_KEY"); public void SetMODALITY_SCHEDULE_GROUP_KEYNull() => this["MODALITY_SCHEDULE_GROUP_KEY"] = DBNull.Value;
    public string IS_DEFAULT { get => Get<string>("IS_DEFAULT"); set => this["IS_DEFAULT"] = value; } public bool IsIS_DEFAULTNull() => IsNull("IS_DEFAULT"); public void SetIS_DEFAULTNull() => this["IS_DEFAULT"] = DBNull.Value;
    public string DEFAULT_MOD_ORG_FILTER { get => Get<string>("DEFAULT_MOD_ORG_FILTER"); set => this["DEFAULT_MOD_ORG_FILTER"] = value; } public bool IsDEFAULT_MOD_ORG_FILTERNull() => IsNull("DEFAULT_MOD_ORG_FILTER"); public void SetDEFAULT_MOD_ORG_FILTERNull() => this["DEFAULT_MOD_ORG_FILTER"] = DBNull.Value;
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
  }
}
}
