// Generated from the table spec of the data layer; the typed data set MUClinicalDocuments.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class MUClinicalDocuments : DataSet {
  /// <summary>
  /// The only table this data set is built with is MU_CLINICAL_DOCUMENT_TYPE, and the property
  /// below reaches it by that exact name.
  /// </summary>
  public MUClinicalDocuments() { Schema.Init(this, "MUClinicalDocuments", new MU_CLINICAL_DOCUMENT_TYPEDataTable()); }
  public MU_CLINICAL_DOCUMENT_TYPEDataTable MU_CLINICAL_DOCUMENT_TYPE => (MU_CLINICAL_DOCUMENT_TYPEDataTable)Tables["MU_CLINICAL_DOCUMENT_TYPE"];
  public partial class MU_CLINICAL_DOCUMENT_TYPEDataTable : TypedTable<MU_CLINICAL_DOCUMENT_TYPERow> {
    /// <summary>
    /// There are three columns: a decimal key plus the CODE and DESCRIPTION strings. With an empty
    /// last argument and no FindBy method, a row for a given key has to be found by going through
    /// Rows or by using DataTable.Select.
    /// </summary>
    public MU_CLINICAL_DOCUMENT_TYPEDataTable() : base("MU_CLINICAL_DOCUMENT_TYPE", b => new MU_CLINICAL_DOCUMENT_TYPERow(b), "MU_CLINICAL_DOCUMENT_TYPE_KEY:d CODE:s DESCRIPTION:s", "") { }
    public DataColumn MU_CLINICAL_DOCUMENT_TYPE_KEYColumn => Columns["MU_CLINICAL_DOCUMENT_TYPE_KEY"];
    public DataColumn CODEColumn => Columns["CODE"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    /// <summary>
    /// A row joins the table only when it is passed to AddMU_CLINICAL_DOCUMENT_TYPERow. Removing it
    /// takes it out of Rows at once rather than marking it deleted.
    /// </summary>
    public MU_CLINICAL_DOCUMENT_TYPERow NewMU_CLINICAL_DOCUMENT_TYPERow() => NewTypedRow(); public void AddMU_CLINICAL_DOCUMENT_TYPERow(MU_CLINICAL_DOCUMENT_TYPERow row) => Rows.Add(row); public void RemoveMU_CLINICAL_DOCUMENT_TYPERow(MU_CLINICAL_DOCUMENT_TYPERow row) => Rows.Remove(row);
  }
  public partial class MU_CLINICAL_DOCUMENT_TYPERow : TypedRow {
    internal MU_CLINICAL_DOCUMENT_TYPERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// The key is a decimal, so IsMU_CLINICAL_DOCUMENT_TYPE_KEYNull is how a row without a key is
    /// told apart from one whose key is zero.
    /// </summary>
    public decimal MU_CLINICAL_DOCUMENT_TYPE_KEY { get => Get<decimal>("MU_CLINICAL_DOCUMENT_TYPE_KEY"); set => this["MU_CLINICAL_DOCUMENT_TYPE_KEY"] = value; } public bool IsMU_CLINICAL_DOCUMENT_TYPE_KEYNull() => IsNull("MU_CLINICAL_DOCUMENT_TYPE_KEY"); public void SetMU_CLINICAL_DOCUMENT_TYPE_KEYNull() => this["MU_CLINICAL_DOCUMENT_TYPE_KEY"] = DBNull.Value;
    public string CODE { get => Get<string>("CODE"); set => this["CODE"] = value; } public bool IsCODENull() => IsNull("CODE"); public void SetCODENull() => this["CODE"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
  }
}
}
