// Generated from the table spec of the data layer; the typed data set OrderDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class OrderDetail : DataSet {
  /// <summary>
  /// Six table instances are registered. Several of them share column names such as ORDER_KEY,
  /// SPS_CODE_KEY and SPS_ID, and rows in different tables relate only through equal values in
  /// those columns.
  /// </summary>
  public OrderDetail() { Schema.Init(this, "OrderDetail", new IMPORTED_STUDYDataTable(), new ORDERED_PROCEDURE_ITEMDataTable(), new ORDERSDataTable(), new ORDER_JUSTIFICATION_HISTORYDataTable(), new ORDER_PERSON_REFERENCEDataTable(), new REVIEWED_STUDYDataTable()); }
  public IMPORTED_STUDYDataTable IMPORTED_STUDY => (IMPORTED_STUDYDataTable)Tables["IMPORTED_STUDY"];
  public partial class IMPORTED_STUDYDataTable : TypedTable<IMPORTED_STUDYRow> {
    /// <summary>
    /// IMPORTED_STUDY has three columns: SPS_CODE_KEY (d), PERFORMED_DATE (t) and SPS_ID (d). The
    /// same SPS_CODE_KEY and SPS_ID names also appear in REVIEWED_STUDY.
    /// </summary>
    public IMPORTED_STUDYDataTable() : base("IMPORTED_STUDY", b => new IMPORTED_STUDYRow(b), "SPS_CODE_KEY:d PERFORMED_DATE:t SPS_ID:d", "") { }
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn PERFORMED_DATEColumn => Columns["PERFORMED_DATE"];
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    public IMPORTED_STUDYRow NewIMPORTED_STUDYRow() => NewTypedRow(); public void AddIMPORTED_STUDYRow(IMPORTED_STUDYRow row) => Rows.Add(row); public void RemoveIMPORTED_STUDYRow(IMPORTED_STUDYRow row) => Rows.Remove(row);
  }
  public partial class IMPORTED_STUDYRow : TypedRow {
    internal IMPORTED_STUDYRow(DataRowBuilder b) : base(b) { }
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    /// <summary>
    /// PERFORMED_DATE is a DateTime and cannot be set to null through this property. Use
    /// SetPERFORMED_DATENull to clear it and IsPERFORMED_DATENull to test it.
    /// </summary>
    public DateTime PERFORMED_DATE { get => Get<DateTime>("PERFORMED_DATE"); set => this["PERFORMED_DATE"] = value; } public bool IsPERFORMED_DATENull() => IsNull("PERFORMED_DATE"); public void SetPERFORMED_DATENull() => this["PERFORMED_DATE"] = DBNull.Value;
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
  }
  public ORDERED_PROCEDURE_ITEMDataTable ORDERED_PROCEDURE_ITEM => (ORDERED_PROCEDURE_ITEMDataTable)Tables["ORDERED_PROCEDURE_ITEM"];
  public partial class ORDERED_PROCEDURE_ITEMDataTable : TypedTable<ORDERED_PROCEDURE_ITEMRow> {
    /// <summary>
    /// All ten columns are d. ORDER_KEY also appears in ORDERS and ORDER_JUSTIFICATION_HISTORY.
    /// DURATION has the same name and type as the column in MODALITY_DURATION_OVERRIDE.
    /// </summary>
    public ORDERED_PROCEDURE_ITEMDataTable() : base("ORDERED_PROCEDURE_ITEM", b => new ORDERED_PROCEDURE_ITEMRow(b), "RP_CODE_KEY:d SERIES_SEQUENCE_ID:d STUDY_SERIES_KEY:d SPS_CODE_KEY:d DURATION:d PROCEDURE_CODE_KEY:d PROTOCOL_KEY:d ORDERED_PROCEDURE_KEY:d LATERALITY_KEY:d ORDER_KEY:d", "") { }
    public DataColumn RP_CODE_KEYColumn => Columns["RP_CODE_KEY"];
    public DataColumn SERIES_SEQUENCE_IDColumn => Columns["SERIES_SEQUENCE_ID"];
    public DataColumn STUDY_SERIES_KEYColumn => Columns["STUDY_SERIES_KEY"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    /// <summary>
    /// DURATION is decimal here, as it is in the duration override table, so values from the two
    /// tables compare directly without conversion.
    /// </summary>
    public DataColumn DURATIONColumn => Columns["DURATION"];
    public DataColumn PROCEDURE_CODE_KEYColumn => Columns["PROCEDURE_CODE_KEY"];
    public DataColumn PROTOCOL_KEYColumn => Columns["PROTOCOL_KEY"];
    public DataColumn ORDERED_PROCEDURE_KEYColumn => Columns["ORDERED_PROCEDURE_KEY"];
    public DataColumn LATERALITY_KEYColumn => Columns["LATERALITY_KEY"];
    public DataColumn ORDER_KEYColumn => Columns["ORDER_KEY"];
    /// <summary>
    /// As in every table here, a new row is detached until AddORDERED_PROCEDURE_ITEMRow is called.
    /// The caller is expected to set ORDER_KEY and the other keys before adding.
    /// </summary>
    public ORDERED_PROCEDURE_ITEMRow NewORDERED_PROCEDURE_ITEMRow() => NewTypedRow(); public void AddORDERED_PROCEDURE_ITEMRow(ORDERED_PROCEDURE_ITEMRow row) => Rows.Add(row); public void RemoveORDERED_PROCEDURE_ITEMRow(ORDERED_PROCEDURE_ITEMRow row) => Rows.Remove(row);
  }
  public partial class ORDERED_PROCEDURE_ITEMRow : TypedRow {
    internal ORDERED_PROCEDURE_ITEMRow(DataRowBuilder b) : base(b) { }
    public decimal RP_CODE_KEY { get => Get<decimal>("RP_CODE_KEY"); set => this["RP_CODE_KEY"] = value; } public bool IsRP_CODE_KEYNull() => IsNull("RP_CODE_KEY"); public void SetRP_CODE_KEYNull() => this["RP_CODE_KEY"] = DBNull.Value;
    /// <summary>
    /// SERIES_SEQUENCE_ID is decimal, so sorting on it is numeric and 2 comes before 10.
    /// </summary>
    public decimal SERIES_SEQUENCE_ID { get => Get<decimal>("SERIES_SEQUENCE_ID"); set => this["SERIES_SEQUENCE_ID"] = value; } public bool IsSERIES_SEQUENCE_IDNull() => IsNull("SERIES_SEQUENCE_ID"); public void SetSERIES_SEQUENCE_IDNull() => this["SERIES_SEQUENCE_ID"] = DBNull.Value;
    public decimal STUDY_SERIES_KEY { get => Get<decimal>("STUDY_SERIES_KEY"); set => this["STUDY_SERIES_KEY"] = value; } public bool IsSTUDY_SERIES_KEYNull() => IsNull("STUDY_SERIES_KEY"); public void SetSTUDY_SERIES_KEYNull() => this["STUDY_SERIES_KEY"] = DBNull.Value;
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public decimal DURATION { get => Get<decimal>("DURATION"); set => this["DURATION"] = value; } public bool IsDURATIONNull() => IsNull("DURATION"); public void SetDURATIONNull() => this["DURATION"] = DBNull.Value;
    public decimal PROCEDURE_CODE_KEY { get => Get<decimal>("PROCEDURE_CODE_KEY"); set => this["PROCEDURE_CODE_KEY"] = value; } public bool IsPROCEDURE_CODE_KEYNull() => IsNull("PROCEDURE_CODE_KEY"); public void SetPROCEDURE_CODE_KEYNull() => this["PROCEDURE_CODE_KEY"] = DBNull.Value;
    public decimal PROTOCOL_KEY { get => Get<decimal>("PROTOCOL_KEY"); set => this["PROTOCOL_KEY"] = value; } public bool IsPROTOCOL_KEYNull() => IsNull("PROTOCOL_KEY"); public void SetPROTOCOL_KEYNull() => this["PROTOCOL_KEY"] = DBNull.Value;
    public decimal ORDERED_PROCEDURE_KEY { get => Get<decimal>("ORDERED_PROCEDURE_KEY"); set => this["ORDERED_PROCEDURE_KEY"] = value; } public bool IsORDERED_PROCEDURE_KEYNull() => IsNull("ORDERED_PROCEDURE_KEY"); public void SetORDERED_PROCEDURE_KEYNull() => this["ORDERED_PROCEDURE_KEY"] = DBNull.Value;
    public decimal LATERALITY_KEY { get => Get<decimal>("LATERALITY_KEY"); set => this["LATERALITY_KEY"] = value; } public bool IsLATERALITY_KEYNull() => IsNull("LATERALITY_KEY"); public void SetLATERALITY_KEYNull() => this["LATERALITY_KEY"] = DBNull.Value;
    /// <summary>
    /// ORDER_KEY ties an item row to its order. Finding the matching ORDERS row means comparing
    /// this value with ORDERS.ORDER_KEY, because no navigation member is provided.
    /// </summary>
    public decimal ORDER_KEY { get => Get<decimal>("ORDER_KEY"); set => this["ORDER_KEY"] = value; } public bool IsORDER_KEYNull() => IsNull("ORDER_KEY"); public void SetORDER_KEYNull() => this["ORDER_KEY"] = DBNull.Value;
  }
  public ORDERSDataTable ORDERS => (ORDERSDataTable)Tables["ORDERS"];
  public partial class ORDERSDataTable : TypedTable<ORDERSRow> {
    /// <summary>
    /// ORDERS has eight columns. Seven of them are d, and JUSTIFIED_ON_DATE is the one t column.
    /// </summary>
    public ORDERSDataTable() : base("ORDERS", b => new ORDERSRow(b), "ORDER_KEY:d REQUESTING_ADDRESS_KEY:d REQUESTED_BY_RESOURCE_ID_KEY:d ORG_STRUCTURE_KEY:d JUSTIFICATION_STATUS_KEY:d JUSTIFIED_BY_RESOURCE_ID_KEY:d JUSTIFIED_ON_DATE:t VISIT_KEY:d", "") { }
    public DataColumn ORDER_KEYColumn => Columns["ORDER_KEY"];
    public DataColumn REQUESTING_ADDRESS_KEYColumn => Columns["REQUESTING_ADDRESS_KEY"];
    public DataColumn REQUESTED_BY_RESOURCE_ID_KEYColumn => Columns["REQUESTED_BY_RESOURCE_ID_KEY"];
    public DataColumn ORG_STRUCTURE_KEYColumn => Columns["ORG_STRUCTURE_KEY"];
    public DataColumn JUSTIFICATION_STATUS_KEYColumn => Columns["JUSTIFICATION_STATUS_KEY"];
    public DataColumn JUSTIFIED_BY_RESOURCE_ID_KEYColumn => Columns["JUSTIFIED_BY_RESOURCE_ID_KEY"];
    public DataColumn JUSTIFIED_ON_DATEColumn => Columns["JUSTIFIED_ON_DATE"];
    public DataColumn VISIT_KEYColumn => Columns["VISIT_KEY"];
    /// <summary>
    /// Removing an ORDERS row through RemoveORDERSRow does not touch the item, history or person
    /// rows that carry the same ORDER_KEY value.
    /// </summary>
    public ORDERSRow NewORDERSRow() => NewTypedRow(); public void AddORDERSRow(ORDERSRow row) => Rows.Add(row); public void RemoveORDERSRow(ORDERSRow row) => Rows.Remove(row);
  }
  public partial class ORDERSRow : TypedRow {
    internal ORDERSRow(DataRowBuilder b) : base(b) { }
    public decimal ORDER_KEY { get => Get<decimal>("ORDER_KEY"); set => this["ORDER_KEY"] = value; } public bool IsORDER_KEYNull() => IsNull("ORDER_KEY"); public void SetORDER_KEYNull() => this["ORDER_KEY"] = DBNull.Value;
    public decimal REQUESTING_ADDRESS_KEY { get => Get<decimal>("REQUESTING_ADDRESS_KEY"); set => this["REQUESTING_ADDRESS_KEY"] = value; } public bool IsREQUESTING_ADDRESS_KEYNull() => IsNull("REQUESTING_ADDRESS_KEY"); public void SetREQUESTING_ADDRESS_KEYNull() => this["REQUESTING_ADDRESS_KEY"] = DBNull.Value;
    public decimal REQUESTED_BY_RESOURCE_ID_KEY { get => Get<decimal>("REQUESTED_BY_RESOURCE_ID_KEY"); set => this["REQUESTED_BY_RESOURCE_ID_KEY"] = value; } public bool IsREQUESTED_BY_RESOURCE_ID_KEYNull() => IsNull("REQUESTED_BY_RESOURCE_ID_KEY"); public void SetREQUESTED_BY_RESOURCE_ID_KEYNull() => this["REQUESTED_BY_RESOURCE_ID_KEY"] = DBNull.Value;
    public decimal ORG_STRUCTURE_KEY { get => Get<decimal>("ORG_STRUCTURE_KEY"); set => this["ORG_STRUCTURE_KEY"] = value; } public bool IsORG_STRUCTURE_KEYNull() => IsNull("ORG_STRUCTURE_KEY"); public void SetORG_STRUCTURE_KEYNull() => this["ORG_STRUCTURE_KEY"] = DBNull.Value;
    /// <summary>
    /// ORDERS keeps a single JUSTIFICATION_STATUS_KEY per order. The history table stores status
    /// keys in pairs, one in a FROM column and one in a TO column.
    /// </summary>
    public decimal JUSTIFICATION_STATUS_KEY { get => Get<decimal>("JUSTIFICATION_STATUS_KEY"); set => this["JUSTIFICATION_STATUS_KEY"] = value; } public bool IsJUSTIFICATION_STATUS_KEYNull() => IsNull("JUSTIFICATION_STATUS_KEY"); public void SetJUSTIFICATION_STATUS_KEYNull() => this["JUSTIFICATION_STATUS_KEY"] = DBNull.Value;
    public decimal JUSTIFIED_BY_RESOURCE_ID_KEY { get => Get<decimal>("JUSTIFIED_BY_RESOURCE_ID_KEY"); set => this["JUSTIFIED_BY_RESOURCE_ID_KEY"] = value; } public bool IsJUSTIFIED_BY_RESOURCE_ID_KEYNull() => IsNull("JUSTIFIED_BY_RESOURCE_ID_KEY"); public void SetJUSTIFIED_BY_RESOURCE_ID_KEYNull() => this["JUSTIFIED_BY_RESOURCE_ID_KEY"] = DBNull.Value;
    /// <summary>
    /// JUSTIFIED_ON_DATE is non-nullable in C#. An order with no such date can only be represented
    /// through SetJUSTIFIED_ON_DATENull and detected through IsJUSTIFIED_ON_DATENull.
    /// </summary>
    public DateTime JUSTIFIED_ON_DATE { get => Get<DateTime>("JUSTIFIED_ON_DATE"); set => this["JUSTIFIED_ON_DATE"] = value; } public bool IsJUSTIFIED_ON_DATENull() => IsNull("JUSTIFIED_ON_DATE"); public void SetJUSTIFIED_ON_DATENull() => this["JUSTIFIED_ON_DATE"] = DBNull.Value;
    public decimal VISIT_KEY { get => Get<decimal>("VISIT_KEY"); set => this["VISIT_KEY"] = value; } public bool IsVISIT_KEYNull() => IsNull("VISIT_KEY"); public void SetVISIT_KEYNull() => this["VISIT_KEY"] = DBNull.Value;
  }
  public ORDER_JUSTIFICATION_HISTORYDataTable ORDER_JUSTIFICATION_HISTORY => (ORDER_JUSTIFICATION_HISTORYDataTable)Tables["ORDER_JUSTIFICATION_HISTORY"];
  public partial class ORDER_JUSTIFICATION_HISTORYDataTable : TypedTable<ORDER_JUSTIFICATION_HISTORYRow> {
    /// <summary>
    /// The history table has seven columns. JUSTIFICATION_REMARKS is the only string column and
    /// ACTION_DATETIME is the only DateTime column.
    /// </summary>
    public ORDER_JUSTIFICATION_HISTORYDataTable() : base("ORDER_JUSTIFICATION_HISTORY", b => new ORDER_JUSTIFICATION_HISTORYRow(b), "ORDER_KEY:d JUSTIFICATION_STATUS_KEY_FROM:d JUSTIFICATION_STATUS_KEY_TO:d ACTION_DATETIME:t ACTION_RESOURCE_ID_KEY:d JUSTIFICATION_REMARKS:s JUSTIFICATION_REASON_KEY:d", "") { }
    public DataColumn ORDER_KEYColumn => Columns["ORDER_KEY"];
    public DataColumn JUSTIFICATION_STATUS_KEY_FROMColumn => Columns["JUSTIFICATION_STATUS_KEY_FROM"];
    public DataColumn JUSTIFICATION_STATUS_KEY_TOColumn => Columns["JUSTIFICATION_STATUS_KEY_TO"];
    public DataColumn ACTION_DATETIMEColumn => Columns["ACTION_DATETIME"];
    public DataColumn ACTION_RESOURCE_ID_KEYColumn => Columns["ACTION_RESOURCE_ID_KEY"];
    public DataColumn JUSTIFICATION_REMARKSColumn => Columns["JUSTIFICATION_REMARKS"];
    public DataColumn JUSTIFICATION_REASON_KEYColumn => Columns["JUSTIFICATION_REASON_KEY"];
    /// <summary>
    /// The history table gets the same detached-row, add and remove wrappers as the rest.
    /// </summary>
    public ORDER_JUSTIFICATION_HISTORYRow NewORDER_JUSTIFICATION_HISTORYRow() => NewTypedRow(); public void AddORDER_JUSTIFICATION_HISTORYRow(ORDER_JUSTIFICATION_HISTORYRow row) => Rows.Add(row); public void RemoveORDER_JUSTIFICATION_HISTORYRow(ORDER_JUSTIFICATION_HISTORYRow row) => Rows.Remove(row);
  }
  public partial class ORDER_JUSTIFICATION_HISTORYRow : TypedRow {
    internal ORDER_JUSTIFICATION_HISTORYRow(DataRowBuilder b) : base(b) { }
    public decimal ORDER_KEY { get => Get<decimal>("ORDER_KEY"); set => this["ORDER_KEY"] = value; } public bool IsORDER_KEYNull() => IsNull("ORDER_KEY"); public void SetORDER_KEYNull() => this["ORDER_KEY"] = DBNull.Value;
    /// <summary>
    /// Both status keys in a history row are decimals. Either one can be absent independently, so
    /// test each with its own IsXNull method.
    /// </summary>
    public decimal JUSTIFICATION_STATUS_KEY_FROM { get => Get<decimal>("JUSTIFICATION_STATUS_KEY_FROM"); set => this["JUSTIFICATION_STATUS_KEY_FROM"] = value; } public bool IsJUSTIFICATION_STATUS_KEY_FROMNull() => IsNull("JUSTIFICATION_STATUS_KEY_FROM"); public void SetJUSTIFICATION_STATUS_KEY_FROMNull() => this["JUSTIFICATION_STATUS_KEY_FROM"] = DBNull.Value;
    public decimal JUSTIFICATION_STATUS_KEY_TO { get => Get<decimal>("JUSTIFICATION_STATUS_KEY_TO"); set => this["JUSTIFICATION_STATUS_KEY_TO"] = value; } public bool IsJUSTIFICATION_STATUS_KEY_TONull() => IsNull("JUSTIFICATION_STATUS_KEY_TO"); public void SetJUSTIFICATION_STATUS_KEY_TONull() => this["JUSTIFICATION_STATUS_KEY_TO"] = DBNull.Value;
    /// <summary>
    /// ACTION_DATETIME is the only time value in a history row. Putting an order's history rows
    /// into time order means sorting on this property.
    /// </summary>
    public DateTime ACTION_DATETIME { get => Get<DateTime>("ACTION_DATETIME"); set => this["ACTION_DATETIME"] = value; } public bool IsACTION_DATETIMENull() => IsNull("ACTION_DATETIME"); public void SetACTION_DATETIMENull() => this["ACTION_DATETIME"] = DBNull.Value;
    public decimal ACTION_RESOURCE_ID_KEY { get => Get<decimal>("ACTION_RESOURCE_ID_KEY"); set => this["ACTION_RESOURCE_ID_KEY"] = value; } public bool IsACTION_RESOURCE_ID_KEYNull() => IsNull("ACTION_RESOURCE_ID_KEY"); public void SetACTION_RESOURCE_ID_KEYNull() => this["ACTION_RESOURCE_ID_KEY"] = DBNull.Value;
    /// <summary>
    /// JUSTIFICATION_REMARKS is free text. IsJUSTIFICATION_REMARKSNull separates a missing remark
    /// from any stored string.
    /// </summary>
    public string JUSTIFICATION_REMARKS { get => Get<string>("JUSTIFICATION_REMARKS"); set => this["JUSTIFICATION_REMARKS"] = value; } public bool IsJUSTIFICATION_REMARKSNull() => IsNull("JUSTIFICATION_REMARKS"); public void SetJUSTIFICATION_REMARKSNull() => this["JUSTIFICATION_REMARKS"] = DBNull.Value;
    /// <summary>
    /// JUSTIFICATION_REASON_KEY is a decimal key, independent of the two status keys above. It can
    /// be null while they are set.
    /// </summary>
    public decimal JUSTIFICATION_REASON_KEY { get => Get<decimal>("JUSTIFICATION_REASON_KEY"); set => this["JUSTIFICATION_REASON_KEY"] = value; } public bool IsJUSTIFICATION_REASON_KEYNull() => IsNull("JUSTIFICATION_REASON_KEY"); public void SetJUSTIFICATION_REASON_KEYNull() => this["JUSTIFICATION_REASON_KEY"] = DBNull.Value;
  }
  public ORDER_PERSON_REFERENCEDataTable ORDER_PERSON_REFERENCE => (ORDER_PERSON_REFERENCEDataTable)Tables["ORDER_PERSON_REFERENCE"];
  public partial class ORDER_PERSON_REFERENCEDataTable : TypedTable<ORDER_PERSON_REFERENCERow> {
    /// <summary>
    /// All three columns in this spec are d.
    /// </summary>
    public ORDER_PERSON_REFERENCEDataTable() : base("ORDER_PERSON_REFERENCE", b => new ORDER_PERSON_REFERENCERow(b), "ORDER_KEY:d ADDRESS_KEY:d RESOURCE_ID_KEY:d", "") { }
    public DataColumn ADDRESS_KEYColumn => Columns["ADDRESS_KEY"];
    public DataColumn RESOURCE_ID_KEYColumn => Columns["RESOURCE_ID_KEY"];
    public ORDER_PERSON_REFERENCERow NewORDER_PERSON_REFERENCERow() => NewTypedRow(); public void AddORDER_PERSON_REFERENCERow(ORDER_PERSON_REFERENCERow row) => Rows.Add(row); public void RemoveORDER_PERSON_REFERENCERow(ORDER_PERSON_REFERENCERow row) => Rows.Remove(row);
  }
  public partial class ORDER_PERSON_REFERENCERow : TypedRow {
    internal ORDER_PERSON_REFERENCERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// ADDRESS_KEY and RESOURCE_ID_KEY are both decimals and can each be null on their own. Test
    /// each one before reading it.
    /// </summary>
    public decimal ADDRESS_KEY { get => Get<decimal>("ADDRESS_KEY"); set => this["ADDRESS_KEY"] = value; } public bool IsADDRESS_KEYNull() => IsNull("ADDRESS_KEY"); public void SetADDRESS_KEYNull() => this["ADDRESS_KEY"] = DBNull.Value;
    public decimal RESOURCE_ID_KEY { get => Get<decimal>("RESOURCE_ID_KEY"); set => this["RESOURCE_ID_KEY"] = value; } public bool IsRESOURCE_ID_KEYNull() => IsNull("RESOURCE_ID_KEY"); public void SetRESOURCE_ID_KEYNull() => this["RESOURCE_ID_KEY"] = DBNull.Value;
  }
  public REVIEWED_STUDYDataTable REVIEWED_STUDY => (REVIEWED_STUDYDataTable)Tables["REVIEWED_STUDY"];
  public partial class REVIEWED_STUDYDataTable : TypedTable<REVIEWED_STUDYRow> {
    /// <summary>
    /// REVIEWED_STUDY has six columns: SPS_CODE_KEY, ASSOCIATED_SPS_ID and SPS_ID as d, two
    /// ASSOCIATED_ string columns, and ASSOCIATED_STUDY_PERF_DATE as t.
    /// </summary>
    public REVIEWED_STUDYDataTable() : base("REVIEWED_STUDY", b => new REVIEWED_STUDYRow(b), "SPS_CODE_KEY:d ASSOCIATED_STUDY_DESCRIPTION:s ASSOCIATED_STUDY_PERF_DATE:t ASSOCIATED_STUDY_DETAILS:s ASSOCIATED_SPS_ID:d SPS_ID:d", "") { }
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn ASSOCIATED_STUDY_DESCRIPTIONColumn => Columns["ASSOCIATED_STUDY_DESCRIPTION"];
    public DataColumn ASSOCIATED_STUDY_PERF_DATEColumn => Columns["ASSOCIATED_STUDY_PERF_DATE"];
    public DataColumn ASSOCIATED_STUDY_DETAILSColumn => Columns["ASSOCIATED_STUDY_DETAILS"];
    public DataColumn ASSOCIATED_SPS_IDColumn => Columns["ASSOCIATED_SPS_ID"];
    public DataColumn SPS_IDColumn => Columns["SPS_ID"];
    /// <summary>
    /// A reviewed study row is added only through AddREVIEWED_STUDYRow, after it has been built and
    /// filled.
    /// </summary>
    public REVIEWED_STUDYRow NewREVIEWED_STUDYRow() => NewTypedRow(); public void AddREVIEWED_STUDYRow(REVIEWED_STUDYRow row) => Rows.Add(row); public void RemoveREVIEWED_STUDYRow(REVIEWED_STUDYRow row) => Rows.Remove(row);
  }
  public partial class REVIEWED_STUDYRow : TypedRow {
    internal REVIEWED_STUDYRow(DataRowBuilder b) : base(b) { }
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public string ASSOCIATED_STUDY_DESCRIPTION { get => Get<string>("ASSOCIATED_STUDY_DESCRIPTION"); set => this["ASSOCIATED_STUDY_DESCRIPTION"] = value; } public bool IsASSOCIATED_STUDY_DESCRIPTIONNull() => IsNull("ASSOCIATED_STUDY_DESCRIPTION"); public void SetASSOCIATED_STUDY_DESCRIPTIONNull() => this["ASSOCIATED_STUDY_DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// ASSOCIATED_STUDY_PERF_DATE is a DateTime. Clearing it requires
    /// SetASSOCIATED_STUDY_PERF_DATENull.
    /// </summary>
    public DateTime ASSOCIATED_STUDY_PERF_DATE { get => Get<DateTime>("ASSOCIATED_STUDY_PERF_DATE"); set => this["ASSOCIATED_STUDY_PERF_DATE"] = value; } public bool IsASSOCIATED_STUDY_PERF_DATENull() => IsNull("ASSOCIATED_STUDY_PERF_DATE"); public void SetASSOCIATED_STUDY_PERF_DATENull() => this["ASSOCIATED_STUDY_PERF_DATE"] = DBNull.Value;
    public string ASSOCIATED_STUDY_DETAILS { get => Get<string>("ASSOCIATED_STUDY_DETAILS"); set => this["ASSOCIATED_STUDY_DETAILS"] = value; } public bool IsASSOCIATED_STUDY_DETAILSNull() => IsNull("ASSOCIATED_STUDY_DETAILS"); public void SetASSOCIATED_STUDY_DETAILSNull() => this["ASSOCIATED_STUDY_DETAILS"] = DBNull.Value;
    /// <summary>
    /// A REVIEWED_STUDY row carries two SPS id values, ASSOCIATED_SPS_ID here and SPS_ID below. A
    /// lookup that matches on SPS_ID, as IMPORTED_STUDY has, must pick the right one of the two.
    /// </summary>
    public decimal ASSOCIATED_SPS_ID { get => Get<decimal>("ASSOCIATED_SPS_ID"); set => this["ASSOCIATED_SPS_ID"] = value; } public bool IsASSOCIATED_SPS_IDNull() => IsNull("ASSOCIATED_SPS_ID"); public void SetASSOCIATED_SPS_IDNull() => this["ASSOCIATED_SPS_ID"] = DBNull.Value;
    public decimal SPS_ID { get => Get<decimal>("SPS_ID"); set => this["SPS_ID"] = value; } public bool IsSPS_IDNull() => IsNull("SPS_ID"); public void SetSPS_IDNull() => this["SPS_ID"] = DBNull.Value;
  }
}
}
