// Generated from the table spec of the data layer; the typed data set ConfigurationFileList.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ConfigurationFileList : DataSet {
  /// <summary>
  /// The data set name ConfigurationFileList and the table name CONFIGURATION_FILE differ.
  /// Schema.Init registers the table under the second name, and the property below uses that same
  /// name.
  /// </summary>
  public ConfigurationFileList() { Schema.Init(this, "ConfigurationFileList", new CONFIGURATION_FILEDataTable()); }
  public CONFIGURATION_FILEDataTable CONFIGURATION_FILE => (CONFIGURATION_FILEDataTable)Tables["CONFIGURATION_FILE"];
  public partial class CONFIGURATION_FILEDataTable : TypedTable<CONFIGURATION_FILERow> {
    /// <summary>
    /// LAST_UPDATED is the only column tagged t, and it is the one exposed as DateTime. VERSION and
    /// FILE_SCHEMA are tagged d and exposed as decimal. The last argument names no key column, so
    /// the table has no FindBy method.
    /// </summary>
    public CONFIGURATION_FILEDataTable() : base("CONFIGURATION_FILE", b => new CONFIGURATION_FILERow(b), "NAME:s VERSION:d TYPE:s FILE_SCHEMA:d LAST_UPDATED:t", "") { }
    public DataColumn NAMEColumn => Columns["NAME"];
    public DataColumn VERSIONColumn => Columns["VERSION"];
    public DataColumn TYPEColumn => Columns["TYPE"];
    public DataColumn FILE_SCHEMAColumn => Columns["FILE_SCHEMA"];
    public DataColumn LAST_UPDATEDColumn => Columns["LAST_UPDATED"];
    /// <summary>
    /// Rows are built detached by NewCONFIGURATION_FILERow and join the table only through
    /// AddCONFIGURATION_FILERow.
    /// </summary>
    public CONFIGURATION_FILERow NewCONFIGURATION_FILERow() => NewTypedRow(); public void AddCONFIGURATION_FILERow(CONFIGURATION_FILERow row) => Rows.Add(row); public void RemoveCONFIGURATION_FILERow(CONFIGURATION_FILERow row) => Rows.Remove(row);
  }
  public partial class CONFIGURATION_FILERow : TypedRow {
    internal CONFIGURATION_FILERow(DataRowBuilder b) : base(b) { }
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
    /// <summary>
    /// VERSION is decimal, so comparing two versions is numeric. For example, 10 sorts after 9,
    /// which it would not if the column were text.
    /// </summary>
    public decimal VERSION { get => Get<decimal>("VERSION"); set => this["VERSION"] = value; } public bool IsVERSIONNull() => IsNull("VERSION"); public void SetVERSIONNull() => this["VERSION"] = DBNull.Value;
    public string TYPE { get => Get<string>("TYPE"); set => this["TYPE"] = value; } public bool IsTYPENull() => IsNull("TYPE"); public void SetTYPENull() => this["TYPE"] = DBNull.Value;
    public decimal FILE_SCHEMA { get => Get<decimal>("FILE_SCHEMA"); set => this["FILE_SCHEMA"] = value; } public bool IsFILE_SCHEMANull() => IsNull("FILE_SCHEMA"); public void SetFILE_SCHEMANull() => this["FILE_SCHEMA"] = DBNull.Value;
    /// <summary>
    /// Get&lt;DateTime&gt; gives a value type. For rows where SetLAST_UPDATEDNull stored DBNull,
    /// check IsLAST_UPDATEDNull before reading LAST_UPDATED.
    /// </summary>
    public DateTime LAST_UPDATED { get => Get<DateTime>("LAST_UPDATED"); set => this["LAST_UPDATED"] = value; } public bool IsLAST_UPDATEDNull() => IsNull("LAST_UPDATED"); public void SetLAST_UPDATEDNull() => this["LAST_UPDATED"] = DBNull.Value;
  }
}
}
