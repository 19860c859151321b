// Generated from the table spec of the data layer; the typed data set QAFinalGrades.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class QAFinalGrades : DataSet {
  /// <summary>
  /// Two tables are handed to Init and no Schema.Rel call follows, so neither row type gets parent
  /// or child accessors and the two tables are only side by side in one set.
  /// </summary>
  public QAFinalGrades() { Schema.Init(this, "QAFinalGrades", new QA_AUDIT_FINAL_GRADEDataTable(), new QA_SIGNIFICANT_FEEDBACK_FIELDSDataTable()); }
  /// <summary>
  /// Casts Tables["QA_AUDIT_FINAL_GRADE"]; the name must match the first argument of the table's
  /// own constructor, or the indexer returns null and so does this property.
  /// </summary>
  public QA_AUDIT_FINAL_GRADEDataTable QA_AUDIT_FINAL_GRADE => (QA_AUDIT_FINAL_GRADEDataTable)Tables["QA_AUDIT_FINAL_GRADE"];
  public partial class QA_AUDIT_FINAL_GRADEDataTable : TypedTable<QA_AUDIT_FINAL_GRADERow> {
    /// <summary>
    /// All four spec entries carry d and map to decimal properties on the row. The empty key
    /// argument leaves the table without a FindBy method, so finding a grade by
    /// QA_AUDIT_FINAL_GRADE_KEY has to go through Rows or Select.
    /// </summary>
    public QA_AUDIT_FINAL_GRADEDataTable() : base("QA_AUDIT_FINAL_GRADE", b => new QA_AUDIT_FINAL_GRADERow(b), "GRADE_SET_ID:d MAX_SCORE:d SEQUENCE:d QA_AUDIT_FINAL_GRADE_KEY:d", "") { }
    public DataColumn GRADE_SET_IDColumn => Columns["GRADE_SET_ID"];
    public DataColumn MAX_SCOREColumn => Columns["MAX_SCORE"];
    public DataColumn SEQUENCEColumn => Columns["SEQUENCE"];
    public DataColumn QA_AUDIT_FINAL_GRADE_KEYColumn => Columns["QA_AUDIT_FINAL_GRADE_KEY"];
    /// <summary>
    /// Add and Remove call the Rows collection directly; Rows.Remove is Delete followed by
    /// AcceptChanges, so the row is detached rather than left marked Deleted, and a later change
    /// set holds no deletion for it.
    /// </summary>
    public QA_AUDIT_FINAL_GRADERow NewQA_AUDIT_FINAL_GRADERow() => NewTypedRow(); public void AddQA_AUDIT_FINAL_GRADERow(QA_AUDIT_FINAL_GRADERow row) => Rows.Add(row); public void RemoveQA_AUDIT_FINAL_GRADERow(QA_AUDIT_FINAL_GRADERow row) => Rows.Remove(row);
  }
  public partial class QA_AUDIT_FINAL_GRADERow : TypedRow {
    internal QA_AUDIT_FINAL_GRADERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// A decimal has no null of its own, so callers tell a missing GRADE_SET_ID apart through
    /// IsGRADE_SET_IDNull before reading the property; SetGRADE_SET_IDNull stores DBNull.Value in
    /// the column.
    /// </summary>
    public decimal GRADE_SET_ID { get => Get<decimal>("GRADE_SET_ID"); set => this["GRADE_SET_ID"] = value; } public bool IsGRADE_SET_IDNull() => IsNull("GRADE_SET_ID"); public void SetGRADE_SET_IDNull() => this["GRADE_SET_ID"] = DBNull.Value;
    public decimal MAX_SCORE { get => Get<decimal>("MAX_SCORE"); set => this["MAX_SCORE"] = value; } public bool IsMAX_SCORENull() => IsNull("MAX_SCORE"); public void SetMAX_SCORENull() => this["MAX_SCORE"] = DBNull.Value;
    public decimal SEQUENCE { get => Get<decimal>("SEQUENCE"); set => this["SEQUENCE"] = value; } public bool IsSEQUENCENull() => IsNull("SEQUENCE"); public void SetSEQUENCENull() => this["SEQUENCE"] = DBNull.Value;
    public decimal QA_AUDIT_FINAL_GRADE_KEY { get => Get<decimal>("QA_AUDIT_FINAL_GRADE_KEY"); set => this["QA_AUDIT_FINAL_GRADE_KEY"] = value; } public bool IsQA_AUDIT_FINAL_GRADE_KEYNull() => IsNull("QA_AUDIT_FINAL_GRADE_KEY"); public void SetQA_AUDIT_FINAL_GRADE_KEYNull() => this["QA_AUDIT_FINAL_GRADE_KEY"] = DBNull.Value;
  }
  /// <summary>
  /// The second table of the set, read back by name the same way as QA_AUDIT_FINAL_GRADE and
  /// returning null if the names drift apart.
  /// </summary>
  public QA_SIGNIFICANT_FEEDBACK_FIELDSDataTable QA_SIGNIFICANT_FEEDBACK_FIELDS => (QA_SIGNIFICANT_FEEDBACK_FIELDSDataTable)Tables["QA_SIGNIFICANT_FEEDBACK_FIELDS"];
  public partial class QA_SIGNIFICANT_FEEDBACK_FIELDSDataTable : TypedTable<QA_SIGNIFICANT_FEEDBACK_FIELDSRow> {
    /// <summary>
    /// The spec mixes types: DATA_FIELD_NAME:s and GRADE_ACTION:s become string properties,
    /// REQUIRED_SCORE:d and ACTION_PARAMETER:d decimal ones. The letter in the spec and the
    /// Get&lt;T&gt; type of the matching row property go together, so change both at once.
    /// </summary>
    public QA_SIGNIFICANT_FEEDBACK_FIELDSDataTable() : base("QA_SIGNIFICANT_FEEDBACK_FIELDS", b => new QA_SIGNIFICANT_FEEDBACK_FIELDSRow(b), "DATA_FIELD_NAME:s REQUIRED_SCORE:d GRADE_ACTION:s ACTION_PARAMETER:d", "") { }
    public DataColumn DATA_FIELD_NAMEColumn => Columns["DATA_FIELD_NAME"];
    public DataColumn REQUIRED_SCOREColumn => Columns["REQUIRED_SCORE"];
    public DataColumn GRADE_ACTIONColumn => Columns["GRADE_ACTION"];
    public DataColumn ACTION_PARAMETERColumn => Columns["ACTION_PARAMETER"];
    /// <summary>
    /// No key column is named for this table, so it has no FindBy method; rows are reached through
    /// Rows.
    /// </summary>
    public QA_SIGNIFICANT_FEEDBACK_FIELDSRow NewQA_SIGNIFICANT_FEEDBACK_FIELDSRow() => NewTypedRow(); public void AddQA_SIGNIFICANT_FEEDBACK_FIELDSRow(QA_SIGNIFICANT_FEEDBACK_FIELDSRow row) => Rows.Add(row); public void RemoveQA_SIGNIFICANT_FEEDBACK_FIELDSRow(QA_SIGNIFICANT_FEEDBACK_FIELDSRow row) => Rows.Remove(row);
  }
  public partial class QA_SIGNIFICANT_FEEDBACK_FIELDSRow : TypedRow {
    internal QA_SIGNIFICANT_FEEDBACK_FIELDSRow(DataRowBuilder b) : base(b) { }
    public string DATA_FIELD_NAME { get => Get<string>("DATA_FIELD_NAME"); set => this["DATA_FIELD_NAME"] = value; } public bool IsDATA_FIELD_NAMENull() => IsNull("DATA_FIELD_NAME"); public void SetDATA_FIELD_NAMENull() => this["DATA_FIELD_NAME"] = DBNull.Value;
    /// <summary>
    /// REQUIRED_SCORE and ACTION_PARAMETER are decimals sitting next to two string columns; only
    /// these two need an Is...Null test before reading, since a decimal property cannot carry
    /// DBNull.
    /// </summary>
    public decimal REQUIRED_SCORE { get => Get<decimal>("REQUIRED_SCORE"); set => this["REQUIRED_SCORE"] = value; } public bool IsREQUIRED_SCORENull() => IsNull("REQUIRED_SCORE"); public void SetREQUIRED_SCORENull() => this["REQUIRED_SCORE"] = DBNull.Value;
    public string GRADE_ACTION { get => Get<string>("GRADE_ACTION"); set => this["GRADE_ACTION"] = value; } public bool IsGRADE_ACTIONNull() => IsNull("GRADE_ACTION"); public void SetGRADE_ACTIONNull() => this["GRADE_ACTION"] = DBNull.Value;
    public decimal ACTION_PARAMETER { get => Get<decimal>("ACTION_PARAMETER"); set => this["ACTION_PARAMETER"] = value; } public bool IsACTION_PARAMETERNull() => IsNull("ACTION_PARAMETER"); public void SetACTION_PARAMETERNull() => this["ACTION_PARAMETER"] = DBNull.Value;
  }
}
}
