// Generated from the table spec of the data layer; the typed data set ProtocolDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ProtocolDetail : DataSet {
  /// <summary>
  /// Registers the single PROTOCOL table under the name "ProtocolDetail".
  /// </summary>
  public ProtocolDetail() { Schema.Init(this, "ProtocolDetail", new PROTOCOLDataTable()); }
  public PROTOCOLDataTable PROTOCOL => (PROTOCOLDataTable)Tables["PROTOCOL"];
  public partial class PROTOCOLDataTable : TypedTable<PROTOCOLRow> {
    /// <summary>
    /// Nine columns, all :d, and no key column named, so there is no FindByPROTOCOL_KEY. A protocol
    /// is found by scanning Rows and comparing PROTOCOL_KEY.
    /// </summary>
    public PROTOCOLDataTable() : base("PROTOCOL", b => new PROTOCOLRow(b), "PROTOCOL_KEY:d SPS_ID:d ORDER_KEY:d RP_CODE_KEY:d SPS_CODE_KEY:d STUDY_SERIES_KEY:d SERIES_SEQUENCE_ID:d ORG_STRUCTURE_KEY:d PPS_KEY:d", "") { }
    public DataColumn PROTOCOL_KEYColumn => Columns["PROTOCOL_KEY"];
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    public DataColumn ORDER_KEYColumn => Columns["ORDER_KEY"];
    public DataColumn RP_CODE_KEYColumn => Columns["RP_CODE_KEY"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn STUDY_SERIES_KEYColumn => Columns["STUDY_SERIES_KEY"];
    public DataColumn SERIES_SEQUENCE_IDColumn => Columns["SERIES_SEQUENCE_ID"];
    /// <summary>
    /// AddPROTOCOLRow goes through Rows.Add, which throws for a row already in a table.
    /// RemovePROTOCOLRow takes the row out at once.
    /// </summary>
    public PROTOCOLRow NewPROTOCOLRow() => NewTypedRow(); public void AddPROTOCOLRow(PROTOCOLRow row) => Rows.Add(row); public void RemovePROTOCOLRow(PROTOCOLRow row) => Rows.Remove(row);
  }
  public partial class PROTOCOLRow : TypedRow {
    internal PROTOCOLRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Every row property in this class is decimal, so each read needs its Is…Null check wherever
    /// the column may hold DBNull.
    /// </summary>
    public decimal PROTOCOL_KEY { get => Get<decimal>("PROTOCOL_KEY"); set => this["PROTOCOL_KEY"] = value; } public bool IsPROTOCOL_KEYNull() => IsNull("PROTOCOL_KEY"); public void SetPROTOCOL_KEYNull() => this["PROTOCOL_KEY"] = DBNull.Value;
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
    public decimal ORDER_KEY { get => Get<decimal>("ORDER_KEY"); set => this["ORDER_KEY"] = value; } public bool IsORDER_KEYNull() => IsNull("ORDER_KEY"); public void SetORDER_KEYNull() => this["ORDER_KEY"] = DBNull.Value;
    /// <summary>
    /// RP_CODE_KEY and SPS_CODE_KEY share their names and decimal type with the columns of
    /// ProcedurePlan's RP_PLAN and SPS_PLAN, so a protocol row can be compared with plan rows value
    /// for value.
    /// </summary>
    public decimal RP_CODE_KEY { get => Get<decimal>("RP_CODE_KEY"); set => this["RP_CODE_KEY"] = value; } public bool IsRP_CODE_KEYNull() => IsNull("RP_CODE_KEY"); public void SetRP_CODE_KEYNull() => this["RP_CODE_KEY"] = DBNull.Value;
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    /// <summary>
    /// STUDY_SERIES_KEY is a decimal key column, and no table in this data set is keyed on it.
    /// </summary>
    public decimal STUDY_SERIES_KEY { get => Get<decimal>("STUDY_SERIES_KEY"); set => this["STUDY_SERIES_KEY"] = value; } public bool IsSTUDY_SERIES_KEYNull() => IsNull("STUDY_SERIES_KEY"); public void SetSTUDY_SERIES_KEYNull() => this["STUDY_SERIES_KEY"] = DBNull.Value;
    /// <summary>
    /// SERIES_SEQUENCE_ID is held as a decimal. Converting it to int drops any fraction and throws
    /// an OverflowException above Int32.MaxValue.
    /// </summary>
    public decimal SERIES_SEQUENCE_ID { get => Get<decimal>("SERIES_SEQUENCE_ID"); set => this["SERIES_SEQUENCE_ID"] = value; } public bool IsSERIES_SEQUENCE_IDNull() => IsNull("SERIES_SEQUENCE_ID"); public void SetSERIES_SEQUENCE_IDNull() => this["SERIES_SEQUENCE_ID"] = DBNull.Value;
  }
}
}
