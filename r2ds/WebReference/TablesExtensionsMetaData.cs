// Generated from the table spec of the data layer; the typed data set TablesExtensionsMetaData.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class TablesExtensionsMetaData : DataSet {
  /// <summary>
  /// A single-table dataset for VWTABLES_EXTENSIONS_METADATA. The name passed to Init matches the
  /// class name, while the table itself is found by its own name.
  /// </summary>
  public TablesExtensionsMetaData() { Schema.Init(this, "TablesExtensionsMetaData", new VWTABLES_EXTENSIONS_METADATADataTable()); }
  public VWTABLES_EXTENSIONS_METADATADataTable VWTABLES_EXTENSIONS_METADATA => (VWTABLES_EXTENSIONS_METADATADataTable)Tables["VWTABLES_EXTENSIONS_METADATA"];
  public partial class VWTABLES_EXTENSIONS_METADATADataTable : TypedTable<VWTABLES_EXTENSIONS_METADATARow> {
    /// <summary>
    /// There are four columns: three s columns and DATA_LENGTH as d. The key argument is empty, so
    /// rows can only be reached by walking Rows, not by a FindBy lookup.
    /// </summary>
    public VWTABLES_EXTENSIONS_METADATADataTable() : base("VWTABLES_EXTENSIONS_METADATA", b => new VWTABLES_EXTENSIONS_METADATARow(b), "COLUMN_NAME:s DATA_LENGTH:d TABLE_NAME:s SITE:s", "") { }
    public DataColumn COLUMN_NAMEColumn => Columns["COLUMN_NAME"];
    /// <summary>
    /// DATA_LENGTH uses the d letter like the key columns elsewhere, so its accessor returns
    /// decimal even though the value is a length.
    /// </summary>
    public DataColumn DATA_LENGTHColumn => Columns["DATA_LENGTH"];
    public DataColumn TABLE_NAMEColumn => Columns["TABLE_NAME"];
    public DataColumn SITEColumn => Columns["SITE"];
    /// <summary>
    /// Add attaches a row made by the table's factory. Rows.Add throws for a row that already
    /// belongs to a table, and Remove discards the row instead of marking it deleted.
    /// </summary>
    public VWTABLES_EXTENSIONS_METADATARow NewVWTABLES_EXTENSIONS_METADATARow() => NewTypedRow(); public void AddVWTABLES_EXTENSIONS_METADATARow(VWTABLES_EXTENSIONS_METADATARow row) => Rows.Add(row); public void RemoveVWTABLES_EXTENSIONS_METADATARow(VWTABLES_EXTENSIONS_METADATARow row) => Rows.Remove(row);
  }
  public partial class VWTABLES_EXTENSIONS_METADATARow : TypedRow {
    /// <summary>
    /// The internal constructor with DataRowBuilder means rows exist only through the table's
    /// factory lambda.
    /// </summary>
    internal VWTABLES_EXTENSIONS_METADATARow(DataRowBuilder b) : base(b) { }
    public string COLUMN_NAME { get => Get<string>("COLUMN_NAME"); set => this["COLUMN_NAME"] = value; } public bool IsCOLUMN_NAMENull() => IsNull("COLUMN_NAME"); public void SetCOLUMN_NAMENull() => this["COLUMN_NAME"] = DBNull.Value;
    /// <summary>
    /// A decimal cannot carry null, so an absent length has to be tested with IsDATA_LENGTHNull
    /// before DATA_LENGTH is read.
    /// </summary>
    public decimal DATA_LENGTH { get => Get<decimal>("DATA_LENGTH"); set => this["DATA_LENGTH"] = value; } public bool IsDATA_LENGTHNull() => IsNull("DATA_LENGTH"); public void SetDATA_LENGTHNull() => this["DATA_LENGTH"] = DBNull.Value;
    public string TABLE_NAME { get => Get<string>("TABLE_NAME"); set => this["TABLE_NAME"] = value; } public bool IsTABLE_NAMENull() => IsNull("TABLE_NAME"); public void SetTABLE_NAMENull() => this["TABLE_NAME"] = DBNull.Value;
    /// <summary>
    /// SITE is a plain string column. SetSITENull writes DBNull.Value, which IsSITENull then
    /// reports as true.
    /// </summary>
    public string SITE { get => Get<string>("SITE"); set => this["SITE"] = value; } public bool IsSITENull() => IsNull("SITE"); public void SetSITENull() => this["SITE"] = DBNull.Value;
  }
}
}
