// Generated from the table spec of the data layer; the typed data set Birads.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class Birads : DataSet {
  /// <summary>
  /// Schema.Init registers the one BIRADS table, and the property below reads it back by that exact
  /// name.
  /// </summary>
  public Birads() { Schema.Init(this, "Birads", new BIRADSDataTable()); }
  public BIRADSDataTable BIRADS => (BIRADSDataTable)Tables["BIRADS"];
  public partial class BIRADSDataTable : TypedTable<BIRADSRow> {
    /// <summary>
    /// There are five columns: POSITIVE_SCREENING and CODE are strings, and SEVERITY, BIRADS_KEY
    /// and DEFAULT_FOLLOWUP are decimals. BIRADS_KEY is the column named in the last argument,
    /// which goes with FindByBIRADS_KEY below.
    /// </summary>
    public BIRADSDataTable() : base("BIRADS", b => new BIRADSRow(b), "POSITIVE_SCREENING:s CODE:s SEVERITY:d BIRADS_KEY:d DEFAULT_FOLLOWUP:d", "BIRADS_KEY") { }
    public DataColumn POSITIVE_SCREENINGColumn => Columns["POSITIVE_SCREENING"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn SEVERITYColumn => Columns["SEVERITY"];
    public DataColumn BIRADS_KEYColumn => Columns["BIRADS_KEY"];
    public DataColumn DEFAULT_FOLLOWUPColumn => Columns["DEFAULT_FOLLOWUP"];
    /// <summary>
    /// RemoveBIRADSRow takes the row out of the collection completely through Rows.Remove.
    /// DataRow.Delete, by contrast, only marks a row as deleted for a later update.
    /// </summary>
    public BIRADSRow NewBIRADSRow() => NewTypedRow(); public void AddBIRADSRow(BIRADSRow row) => Rows.Add(row); public void RemoveBIRADSRow(BIRADSRow row) => Rows.Remove(row);
    public BIRADSRow FindByBIRADS_KEY(decimal BIRADS_KEY) => Find(BIRADS_KEY);
  }
  public partial class BIRADSRow : TypedRow {
    internal BIRADSRow(DataRowBuilder b) : base(b) { }
    public string POSITIVE_SCREENING { get => Get<string>("POSITIVE_SCREENING"); set => this["POSITIVE_SCREENING"] = value; } public bool IsPOSITIVE_SCREENINGNull() => IsNull("POSITIVE_SCREENING"); public void SetPOSITIVE_SCREENINGNull() => this["POSITIVE_SCREENING"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public decimal SEVERITY { get => Get<decimal>("SEVERITY"); set => this["SEVERITY"] = value; } public bool IsSEVERITYNull() => IsNull("SEVERITY"); public void SetSEVERITYNull() => this["SEVERITY"] = DBNull.Value;
    public decimal BIRADS_KEY { get => Get<decimal>("BIRADS_KEY"); set => this["BIRADS_KEY"] = value; } public bool IsBIRADS_KEYNull() => IsNull("BIRADS_KEY"); public void SetBIRADS_KEYNull() => this["BIRADS_KEY"] = DBNull.Value;
    /// <summary>
    /// DEFAULT_FOLLOWUP holds a decimal value, not a row object, so resolving it against another
    /// table is left to the caller. IsDEFAULT_FOLLOWUPNull reports whether SetDEFAULT_FOLLOWUPNull
    /// has stored DBNull here.
    /// </summary>
    public decimal DEFAULT_FOLLOWUP { get => Get<decimal>("DEFAULT_FOLLOWUP"); set => this["DEFAULT_FOLLOWUP"] = value; } public bool IsDEFAULT_FOLLOWUPNull() => IsNull("DEFAULT_FOLLOWUP"); public void SetDEFAULT_FOLLOWUPNull() => this["DEFAULT_FOLLOWUP"] = DBNull.Value;
  }
}
}
