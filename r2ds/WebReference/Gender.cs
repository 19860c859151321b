// Generated from the table spec of the data layer; the typed data set Gender.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class Gender : DataSet {
  public Gender() { Schema.Init(this, "Gender", new GENDERDataTable()); }
  public GENDERDataTable GENDER => (GENDERDataTable)Tables["GENDER"];
  public partial class GENDERDataTable : TypedTable<GENDERRow> {
    /// <summary>
    /// Unlike most tables here, the last argument names GENDER_KEY, but no FindBy helper is defined
    /// in this class; the key column comes last in the spec.
    /// </summary>
    public GENDERDataTable() : base("GENDER", b => new GENDERRow(b), "CODE:s DESCRIPTION:s GENDER_KEY:d", "GENDER_KEY") { }
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public DataColumn GENDER_KEYColumn => Columns["GENDER_KEY"];
    public GENDERRow NewGENDERRow() => NewTypedRow(); public void AddGENDERRow(GENDERRow row) => Rows.Add(row); public void RemoveGENDERRow(GENDERRow row) => Rows.Remove(row);
  }
  public partial class GENDERRow : TypedRow {
    /// <summary>
    /// The builder parameter keeps construction internal: rows are made through the factory lambda
    /// handed to the table's base constructor, which NewGENDERRow reaches.
    /// </summary>
    internal GENDERRow(DataRowBuilder b) : base(b) { }
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
    /// <summary>
    /// The key is a decimal, matching its d suffix; check IsGENDER_KEYNull before reading when the
    /// row may not have it set yet.
    /// </summary>
    public decimal GENDER_KEY { get => Get<decimal>("GENDER_KEY"); set => this["GENDER_KEY"] = value; } public bool IsGENDER_KEYNull() => IsNull("GENDER_KEY"); public void SetGENDER_KEYNull() => this["GENDER_KEY"] = DBNull.Value;
  }
}
}
