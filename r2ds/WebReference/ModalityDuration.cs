// Generated from the table spec of the data layer; the typed data set ModalityDuration.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ModalityDuration : DataSet {
  /// <summary>
  /// The constructor gives Schema.Init this data set, its name and a new instance of its single
  /// table class. The MODALITY_DURATION_OVERRIDE accessor below finds that table by the name the
  /// table class passes to its own base constructor, so the two strings must stay equal.
  /// </summary>
  public ModalityDuration() { Schema.Init(this, "ModalityDuration", new MODALITY_DURATION_OVERRIDEDataTable()); }
  /// <summary>
  /// Tables is DataSet's collection, and its string indexer yields null for an unknown name. The
  /// cast then yields null as well. A table of another class registered under this name makes the
  /// cast throw InvalidCastException instead.
  /// </summary>
  public MODALITY_DURATION_OVERRIDEDataTable MODALITY_DURATION_OVERRIDE => (MODALITY_DURATION_OVERRIDEDataTable)Tables["MODALITY_DURATION_OVERRIDE"];
  public partial class MODALITY_DURATION_OVERRIDEDataTable : TypedTable<MODALITY_DURATION_OVERRIDERow> {
    /// <summary>
    /// Each spec entry has the form NAME:letter. All three columns here are d, which matches the
    /// decimal type the row properties read through Get&lt;T&gt;. If a letter changes here, the
    /// matching property type has to change with it.
    /// </summary>
    public MODALITY_DURATION_OVERRIDEDataTable() : base("MODALITY_DURATION_OVERRIDE", b => new MODALITY_DURATION_OVERRIDERow(b), "MODALITY_KEY:d SPS_CODE_KEY:d DURATION:d", "") { }
    public DataColumn MODALITY_KEYColumn => Columns["MODALITY_KEY"];
    public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
    public DataColumn DURATIONColumn => Columns["DURATION"];
    /// <summary>
    /// NewMODALITY_DURATION_OVERRIDERow builds a row through NewTypedRow but does not call Rows.Add
    /// itself. The row joins the table only when AddMODALITY_DURATION_OVERRIDERow is called, and
    /// RemoveMODALITY_DURATION_OVERRIDERow takes it back out through Rows.Remove.
    /// </summary>
    public MODALITY_DURATION_OVERRIDERow NewMODALITY_DURATION_OVERRIDERow() => NewTypedRow(); public void AddMODALITY_DURATION_OVERRIDERow(MODALITY_DURATION_OVERRIDERow row) => Rows.Add(row); public void RemoveMODALITY_DURATION_OVERRIDERow(MODALITY_DURATION_OVERRIDERow row) => Rows.Remove(row);
  }
  public partial class MODALITY_DURATION_OVERRIDERow : TypedRow {
    internal MODALITY_DURATION_OVERRIDERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// A decimal setter cannot take null, so SetMODALITY_KEYNull, which stores DBNull.Value, is the
    /// only member here that clears the column. Call IsMODALITY_KEYNull before reading, because the
    /// getter's behaviour on DBNull is decided by Get&lt;T&gt;, not by this class.
    /// </summary>
    public decimal MODALITY_KEY { get => Get<decimal>("MODALITY_KEY"); set => this["MODALITY_KEY"] = value; } public bool IsMODALITY_KEYNull() => IsNull("MODALITY_KEY"); public void SetMODALITY_KEYNull() => this["MODALITY_KEY"] = DBNull.Value;
    public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; } public bool IsSPS_CODE_KEYNull() => IsNull("SPS_CODE_KEY"); public void SetSPS_CODE_KEYNull() => this["SPS_CODE_KEY"] = DBNull.Value;
    public decimal DURATION { get => Get<decimal>("DURATION"); set => this["DURATION"] = value; } public bool IsDURATIONNull() => IsNull("DURATION"); public void SetDURATIONNull() => this["DURATION"] = DBNull.Value;
  }
}
}
