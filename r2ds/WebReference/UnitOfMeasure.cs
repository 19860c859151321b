// Generated from the table spec of the data layer; the typed data set UnitOfMeasure.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class UnitOfMeasure : DataSet {
  /// <summary>
  /// A one-table dataset. Its table names UNIT_OF_MEASURE_KEY as key, so it supports FindBy lookup.
  /// </summary>
  public UnitOfMeasure() { Schema.Init(this, "UnitOfMeasure", new UNIT_OF_MEASUREDataTable()); }
  public UNIT_OF_MEASUREDataTable UNIT_OF_MEASURE => (UNIT_OF_MEASUREDataTable)Tables["UNIT_OF_MEASURE"];
  public partial class UNIT_OF_MEASUREDataTable : TypedTable<UNIT_OF_MEASURERow> {
    /// <summary>
    /// UNIT_OF_MEASURE_KEY is listed first and named as the key. CODE and DESCRIPTION are string
    /// columns, matching the s letters.
    /// </summary>
    public UNIT_OF_MEASUREDataTable() : base("UNIT_OF_MEASURE", b => new UNIT_OF_MEASURERow(b), "UNIT_OF_MEASURE_KEY:d CODE:s DESCRIPTION:s", "UNIT_OF_MEASURE_KEY") { }
    public DataColumn UNIT_OF_MEASURE_KEYColumn => Columns["UNIT_OF_MEASURE_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    /// <summary>
    /// Add throws if the row already sits in a table. Remove drops the row from Rows instead of
    /// leaving it marked deleted.
    /// </summary>
    public UNIT_OF_MEASURERow NewUNIT_OF_MEASURERow() => NewTypedRow(); public void AddUNIT_OF_MEASURERow(UNIT_OF_MEASURERow row) => Rows.Add(row); public void RemoveUNIT_OF_MEASURERow(UNIT_OF_MEASURERow row) => Rows.Remove(row);
    /// <summary>
    /// Takes a decimal to match the key column's d letter, so FindByUNIT_OF_MEASURE_KEY(7) passes
    /// 7m to the base Find.
    /// </summary>
    public UNIT_OF_MEASURERow FindByUNIT_OF_MEASURE_KEY(decimal UNIT_OF_MEASURE_KEY) => Find(UNIT_OF_MEASURE_KEY);
  }
  public partial class UNIT_OF_MEASURERow : TypedRow {
    /// <summary>
    /// Only the table's factory lambda, which receives the DataRowBuilder, can build these rows.
    /// </summary>
    internal UNIT_OF_MEASURERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// The key is non-nullable decimal. Use IsUNIT_OF_MEASURE_KEYNull to see whether a new row has
    /// no key yet.
    /// </summary>
    public decimal UNIT_OF_MEASURE_KEY { get => Get<decimal>("UNIT_OF_MEASURE_KEY"); set => this["UNIT_OF_MEASURE_KEY"] = value; } public bool IsUNIT_OF_MEASURE_KEYNull() => IsNull("UNIT_OF_MEASURE_KEY"); public void SetUNIT_OF_MEASURE_KEYNull() => this["UNIT_OF_MEASURE_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
  }
}
}
