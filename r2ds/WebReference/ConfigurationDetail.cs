// Generated from the table spec of the data layer; the typed data set ConfigurationDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class ConfigurationDetail : DataSet {
  /// <summary>
  /// The data set is named ConfigurationDetail, but its single table is CONFIGURATION. The property
  /// below must use the table name, not the data set name.
  /// </summary>
  public ConfigurationDetail() { Schema.Init(this, "ConfigurationDetail", new CONFIGURATIONDataTable()); }
  public CONFIGURATIONDataTable CONFIGURATION => (CONFIGURATIONDataTable)Tables["CONFIGURATION"];
  public partial class CONFIGURATIONDataTable : TypedTable<CONFIGURATIONRow> {
    /// <summary>
    /// There are three columns: a decimal key, NAME and VALUE. VALUE is stored as a string, so a
    /// numeric or boolean setting has to be converted by the reader. With no FindBy method, a
    /// setting is found by NAME through Select or a loop over Rows.
    /// </summary>
    public CONFIGURATIONDataTable() : base("CONFIGURATION", b => new CONFIGURATIONRow(b), "CONFIGURATION_KEY:d NAME:s VALUE:s", "") { }
    public DataColumn CONFIGURATION_KEYColumn => Columns["CONFIGURATION_KEY"];
    public DataColumn NAMEColumn => Columns["NAME"];
    public DataColumn VALUEColumn => Columns["VALUE"];
    public CONFIGURATIONRow NewCONFIGURATIONRow() => NewTypedRow(); public void AddCONFIGURATIONRow(CONFIGURATIONRow row) => Rows.Add(row); public void RemoveCONFIGURATIONRow(CONFIGURATIONRow row) => Rows.Remove(row);
  }
  public partial class CONFIGURATIONRow : TypedRow {
    internal CONFIGURATIONRow(DataRowBuilder b) : base(b) { }
    public decimal CONFIGURATION_KEY { get => Get<decimal>("CONFIGURATION_KEY"); set => this["CONFIGURATION_KEY"] = value; } public bool IsCONFIGURATION_KEYNull() => IsNull("CONFIGURATION_KEY"); public void SetCONFIGURATION_KEYNull() => this["CONFIGURATION_KEY"] = DBNull.Value;
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
    public string VALUE { get => Get<string>("VALUE"); set => this["VALUE"] = value; } public bool IsVALUENull() => IsNull("VALUE"); public void SetVALUENull() => this["VALUE"] = DBNull.Value;
  }
}
}
