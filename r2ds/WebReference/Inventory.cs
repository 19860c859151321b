// Generated from the table spec of the data layer; the typed data set Inventory.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class Inventory : DataSet {
  /// <summary>
  /// The set holds four tables: items, item-to-recipe amounts, recipes and recipe-to-procedure
  /// links. They are handed to Schema.Init in that order and fetched back by name.
  /// </summary>
  public Inventory() { Schema.Init(this, "Inventory", new INVENTORY_ITEMDataTable(), new INVENTORY_ITEM_X_RECIPEDataTable(), new INVENTORY_RECIPEDataTable(), new INVENTORY_RECIPE_X_PROCDataTable()); }
  /// <summary>
  /// The table is fetched by name and cast: null if it is absent, InvalidCastException if it is
  /// another type.
  /// </summary>
  public INVENTORY_ITEMDataTable INVENTORY_ITEM => (INVENTORY_ITEMDataTable)Tables["INVENTORY_ITEM"];
  public partial class INVENTORY_ITEMDataTable : TypedTable<INVENTORY_ITEMRow> {
    /// <summary>
    /// Unlike the other three tables in this set, this one names a key column in the last argument:
    /// INVENTORY_ITEM_KEY, the column FindByINVENTORY_ITEM_KEY below looks up.
    /// </summary>
    public INVENTORY_ITEMDataTable() : base("INVENTORY_ITEM", b => new INVENTORY_ITEMRow(b), "INVENTORY_ITEM_KEY:d DEFAULT_COST:d DESCRIPTION:s", "INVENTORY_ITEM_KEY") { }
    public DataColumn INVENTORY_ITEM_KEYColumn => Columns["INVENTORY_ITEM_KEY"];
    public DataColumn DEFAULT_COSTColumn => Columns["DEFAULT_COST"];
    public DataColumn DESCRIPTIONColumn => Columns["DESCRIPTION"];
    public INVENTORY_ITEMRow NewINVENTORY_ITEMRow() => NewTypedRow(); public void AddINVENTORY_ITEMRow(INVENTORY_ITEMRow row) => Rows.Add(row); public void RemoveINVENTORY_ITEMRow(INVENTORY_ITEMRow row) => Rows.Remove(row);
    /// <summary>
    /// This delegates to Find with the decimal key; for example, FindByINVENTORY_ITEM_KEY(5m) asks
    /// for the row whose INVENTORY_ITEM_KEY is 5. What comes back when no row matches is decided by
    /// Find.
    /// </summary>
    public INVENTORY_ITEMRow FindByINVENTORY_ITEM_KEY(decimal INVENTORY_ITEM_KEY) => Find(INVENTORY_ITEM_KEY);
  }
  public partial class INVENTORY_ITEMRow : TypedRow {
    internal INVENTORY_ITEMRow(DataRowBuilder b) : base(b) { }
    public decimal INVENTORY_ITEM_KEY { get => Get<decimal>("INVENTORY_ITEM_KEY"); set => this["INVENTORY_ITEM_KEY"] = value; } public bool IsINVENTORY_ITEM_KEYNull() => IsNull("INVENTORY_ITEM_KEY"); public void SetINVENTORY_ITEM_KEYNull() => this["INVENTORY_ITEM_KEY"] = DBNull.Value;
    /// <summary>
    /// DEFAULT_COST is decimal, so cost values keep exact decimal digits; it can be DBNull, which
    /// IsDEFAULT_COSTNull reports.
    /// </summary>
    public decimal DEFAULT_COST { get => Get<decimal>("DEFAULT_COST"); set => this["DEFAULT_COST"] = value; } public bool IsDEFAULT_COSTNull() => IsNull("DEFAULT_COST"); public void SetDEFAULT_COSTNull() => this["DEFAULT_COST"] = DBNull.Value;
    public string DESCRIPTION { get => Get<string>("DESCRIPTION"); set => this["DESCRIPTION"] = value; } public bool IsDESCRIPTIONNull() => IsNull("DESCRIPTION"); public void SetDESCRIPTIONNull() => this["DESCRIPTION"] = DBNull.Value;
  }
  public INVENTORY_ITEM_X_RECIPEDataTable INVENTORY_ITEM_X_RECIPE => (INVENTORY_ITEM_X_RECIPEDataTable)Tables["INVENTORY_ITEM_X_RECIPE"];
  public partial class INVENTORY_ITEM_X_RECIPEDataTable : TypedTable<INVENTORY_ITEM_X_RECIPERow> {
    /// <summary>
    /// Each row pairs a recipe key with an item key and an AMOUNT. These key names match
    /// INVENTORY_RECIPE_KEY in INVENTORY_RECIPE and INVENTORY_ITEM_KEY in INVENTORY_ITEM, and the
    /// table names no key column of its own.
    /// </summary>
    public INVENTORY_ITEM_X_RECIPEDataTable() : base("INVENTORY_ITEM_X_RECIPE", b => new INVENTORY_ITEM_X_RECIPERow(b), "INVENTORY_RECIPE_KEY:d INVENTORY_ITEM_KEY:d AMOUNT:d", "") { }
    public DataColumn INVENTORY_RECIPE_KEYColumn => Columns["INVENTORY_RECIPE_KEY"];
    public DataColumn INVENTORY_ITEM_KEYColumn => Columns["INVENTORY_ITEM_KEY"];
    public DataColumn AMOUNTColumn => Columns["AMOUNT"];
    public INVENTORY_ITEM_X_RECIPERow NewINVENTORY_ITEM_X_RECIPERow() => NewTypedRow(); public void AddINVENTORY_ITEM_X_RECIPERow(INVENTORY_ITEM_X_RECIPERow row) => Rows.Add(row); public void RemoveINVENTORY_ITEM_X_RECIPERow(INVENTORY_ITEM_X_RECIPERow row) => Rows.Remove(row);
  }
  public partial class INVENTORY_ITEM_X_RECIPERow : TypedRow {
    internal INVENTORY_ITEM_X_RECIPERow(DataRowBuilder b) : base(b) { }
    public decimal INVENTORY_RECIPE_KEY { get => Get<decimal>("INVENTORY_RECIPE_KEY"); set => this["INVENTORY_RECIPE_KEY"] = value; } public bool IsINVENTORY_RECIPE_KEYNull() => IsNull("INVENTORY_RECIPE_KEY"); public void SetINVENTORY_RECIPE_KEYNull() => this["INVENTORY_RECIPE_KEY"] = DBNull.Value;
    public decimal INVENTORY_ITEM_KEY { get => Get<decimal>("INVENTORY_ITEM_KEY"); set => this["INVENTORY_ITEM_KEY"] = value; } public bool IsINVENTORY_ITEM_KEYNull() => IsNull("INVENTORY_ITEM_KEY"); public void SetINVENTORY_ITEM_KEYNull() => this["INVENTORY_ITEM_KEY"] = DBNull.Value;
    /// <summary>
    /// AMOUNT is a decimal like the keys; for example, a row holding recipe key 2, item key 7 and
    /// AMOUNT 1.5 links those two keys with that amount.
    /// </summary>
    public decimal AMOUNT { get => Get<decimal>("AMOUNT"); set => this["AMOUNT"] = value; } public bool IsAMOUNTNull() => IsNull("AMOUNT"); public void SetAMOUNTNull() => this["AMOUNT"] = DBNull.Value;
  }
  public INVENTORY_RECIPEDataTable INVENTORY_RECIPE => (INVENTORY_RECIPEDataTable)Tables["INVENTORY_RECIPE"];
  public partial class INVENTORY_RECIPEDataTable : TypedTable<INVENTORY_RECIPERow> {
    /// <summary>
    /// A recipe row carries only its key and an ORG_STRUCTURE_KEY; the recipe key is not named as a
    /// key column here, and no FindBy is offered.
    /// </summary>
    public INVENTORY_RECIPEDataTable() : base("INVENTORY_RECIPE", b => new INVENTORY_RECIPERow(b), "ORG_STRUCTURE_KEY:d INVENTORY_RECIPE_KEY:d", "") { }
    public DataColumn ORG_STRUCTURE_KEYColumn => Columns["ORG_STRUCTURE_KEY"];
    public DataColumn INVENTORY_RECIPE_KEYColumn => Columns["INVENTORY_RECIPE_KEY"];
    public INVENTORY_RECIPERow NewINVENTORY_RECIPERow() => NewTypedRow(); public void AddINVENTORY_RECIPERow(INVENTORY_RECIPERow row) => Rows.Add(row); public void RemoveINVENTORY_RECIPERow(INVENTORY_RECIPERow row) => Rows.Remove(row);
  }
  public partial class INVENTORY_RECIPERow : TypedRow {
    internal INVENTORY_RECIPERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// ORG_STRUCTURE_KEY has no matching table among the four in this set.
    /// </summary>
    public decimal ORG_STRUCTURE_KEY { get => Get<decimal>("ORG_STRUCTURE_KEY"); set => this["ORG_STRUCTURE_KEY"] = value; } public bool IsORG_STRUCTURE_KEYNull() => IsNull("ORG_STRUCTURE_KEY"); public void SetORG_STRUCTURE_KEYNull() => this["ORG_STRUCTURE_KEY"] = DBNull.Value;
    public decimal INVENTORY_RECIPE_KEY { get => Get<decimal>("INVENTORY_RECIPE_KEY"); set => this["INVENTORY_RECIPE_KEY"] = value; } public bool IsINVENTORY_RECIPE_KEYNull() => IsNull("INVENTORY_RECIPE_KEY"); public void SetINVENTORY_RECIPE_KEYNull() => this["INVENTORY_RECIPE_KEY"] = DBNull.Value;
  }
  public INVENTORY_RECIPE_X_PROCDataTable INVENTORY_RECIPE_X_PROC => (INVENTORY_RECIPE_X_PROCDataTable)Tables["INVENTORY_RECIPE_X_PROC"];
  public partial class INVENTORY_RECIPE_X_PROCDataTable : TypedTable<INVENTORY_RECIPE_X_PROCRow> {
    /// <summary>
    /// This table links recipes to procedure codes by key pairs; PROCEDURE_CODE_KEY has no matching
    /// table among the four in this set, while INVENTORY_RECIPE_KEY matches the recipe table.
    /// </summary>
    public INVENTORY_RECIPE_X_PROCDataTable() : base("INVENTORY_RECIPE_X_PROC", b => new INVENTORY_RECIPE_X_PROCRow(b), "PROCEDURE_CODE_KEY:d INVENTORY_RECIPE_KEY:d", "") { }
    public DataColumn PROCEDURE_CODE_KEYColumn => Columns["PROCEDURE_CODE_KEY"];
    public DataColumn INVENTORY_RECIPE_KEYColumn => Columns["INVENTORY_RECIPE_KEY"];
    /// <summary>
    /// Rows are created with NewINVENTORY_RECIPE_X_PROCRow and join the table only once added.
    /// </summary>
    public INVENTORY_RECIPE_X_PROCRow NewINVENTORY_RECIPE_X_PROCRow() => NewTypedRow(); public void AddINVENTORY_RECIPE_X_PROCRow(INVENTORY_RECIPE_X_PROCRow row) => Rows.Add(row); public void RemoveINVENTORY_RECIPE_X_PROCRow(INVENTORY_RECIPE_X_PROCRow row) => Rows.Remove(row);
  }
  public partial class INVENTORY_RECIPE_X_PROCRow : TypedRow {
    internal INVENTORY_RECIPE_X_PROCRow(DataRowBuilder b) : base(b) { }
    public decimal PROCEDURE_CODE_KEY { get => Get<decimal>("PROCEDURE_CODE_KEY"); set => this["PROCEDURE_CODE_KEY"] = value; } public bool IsPROCEDURE_CODE_KEYNull() => IsNull("PROCEDURE_CODE_KEY"); public void SetPROCEDURE_CODE_KEYNull() => this["PROCEDURE_CODE_KEY"] = DBNull.Value;
    /// <summary>
    /// Clearing this key with SetINVENTORY_RECIPE_KEYNull stores DBNull.Value, and the row then
    /// holds no recipe key until one is set again.
    /// </summary>
    public decimal INVENTORY_RECIPE_KEY { get => Get<decimal>("INVENTORY_RECIPE_KEY"); set => this["INVENTORY_RECIPE_KEY"] = value; } public bool IsINVENTORY_RECIPE_KEYNull() => IsNull("INVENTORY_RECIPE_KEY"); public void SetINVENTORY_RECIPE_KEYNull() => this["INVENTORY_RECIPE_KEY"] = DBNull.Value;
  }
}
}
