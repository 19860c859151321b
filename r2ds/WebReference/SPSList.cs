// Generated from the table spec of the data layer; the typed data set SPSList.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class SPSList : DataSet {
  public SPSList() { Schema.Init(this, "SPSList", new VWSPSLISTDataTable()); }
  public VWSPSLISTDataTable VWSPSLIST => (VWSPSLISTDataTable)Tables["VWSPSLIST"];
  public partial class VWSPSLISTDataTable : TypedTable<VWSPSLISTRow> {
    public VWSPSLISTDataTable() : base("VWSPSLIST", b => new VWSPSLISTRow(b), "SPS_ID:d SPS_CODE_KEY:d PATIENT_LAST_NAME:s PATIENT_FIRST_NAME:s PATIENT_ID:s", "") { }
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn PATIENT_LAST_NAMEColumn => Columns["PATIENT_LAST_NAME"];
    public DataColumn PATIENT_FIRST_NAMEColumn => Columns["PATIENT_FIRST_NAME"];
    public DataColumn PATIENT_IDColumn => Columns["PATIENT_ID"];
    public VWSPSLISTRow NewVWSPSLISTRow() => NewTypedRow(); public void AddVWSPSLISTRow(VWSPSLISTRow row) => Rows.Add(row); public void RemoveVWSPSLISTRow(VWSPSLISTRow row) => Rows.Remove(row);
  }
  public partial class VWSPSLISTRow : TypedRow {
    internal VWSPSLISTRow(DataRowBuilder b) : base(b) { }
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public string PATIENT_LAST_NAME { get => Get<string>("PATIENT_LAST_NAME"); set => this["PATIENT_LAST_NAME"] = value; } public bool IsPATIENT_LAST_NAMENull() => IsNull("PATIENT_LAST_NAME"); public void SetPATIENT_LAST_NAMENull() => this["PATIENT_LAST_NAME"] = DBNull.Value;
    public string PATIENT_FIRST_NAME { get => Get<string>("PATIENT_FIRST_NAME"); set => this["PATIENT_FIRST_NAME"] = value; } public bool IsPATIENT_FIRST_NAMENull() => IsNull("PATIENT_FIRST_NAME"); public void SetPATIENT_FIRST_NAMENull() => this["PATIENT_FIRST_NAME"] = DBNull.Value;
    public string PATIENT_ID { get => Get<string>("PATIENT_ID"); set => this["PATIENT_ID"] = value; } public bool IsPATIENT_IDNull() => IsNull("PATIENT_ID"); public void SetPATIENT_IDNull() => this["PATIENT_ID"] = DBNull.Value;
  }
}
}
