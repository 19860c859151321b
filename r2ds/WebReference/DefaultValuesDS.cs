// Generated from the table spec of the data layer; the typed data set DefaultValuesDS.
using System;
using System.Data;
using Velneto.RISr2.Datastore.WebReference;
namespace Velneto.RISr2.DataWindow.DataWindowBase {
public partial class DefaultValuesDS : DataSet {
  /// <summary>
  /// This data set sits in the DataWindowBase namespace, but it is built the same way as the
  /// others, through Schema.Init. It has two tables, DEFAULT_VALUE and FLAGS, and each property
  /// below looks one up by name.
  /// </summary>
  public DefaultValuesDS() { Schema.Init(this, "DefaultValuesDS", new DEFAULT_VALUEDataTable(), new FLAGSDataTable()); }
  public DEFAULT_VALUEDataTable DEFAULT_VALUE => (DEFAULT_VALUEDataTable)Tables["DEFAULT_VALUE"];
  public partial class DEFAULT_VALUEDataTable : TypedTable<DEFAULT_VALUERow> {
    /// <summary>
    /// The constructor body runs after the base constructor has built the columns from the spec,
    /// and only then can DEFAULT_VALUE_KEYColumn find the column to switch AutoIncrement on.
    /// DEFAULT_VALUE_KEY is the only column tagged i and it is exposed as int.
    /// </summary>
    public DEFAULT_VALUEDataTable() : base("DEFAULT_VALUE", b => new DEFAULT_VALUERow(b), "LHS:s RHS:s VALUE:s OPERATOR:s DEFAULT_VALUE_KEY:i", "") { DEFAULT_VALUE_KEYColumn.AutoIncrement = true; } // rules are ordered by key: each new row gets the next one
    public DataColumn LHSColumn => Columns["LHS"];
    public DataColumn RHSColumn => Columns["RHS"];
    public DataColumn VALUEColumn => Columns["VALUE"];
    public DataColumn OPERATORColumn => Columns["OPERATOR"];
    public DataColumn DEFAULT_VALUE_KEYColumn => Columns["DEFAULT_VALUE_KEY"];
    /// <summary>
    /// With AutoIncrement on, the table assigns DEFAULT_VALUE_KEY from its own counter. Callers
    /// should leave it unset rather than write their own values, which could clash with the
    /// counter.
    /// </summary>
    public DEFAULT_VALUERow NewDEFAULT_VALUERow() => NewTypedRow(); public void AddDEFAULT_VALUERow(DEFAULT_VALUERow row) => Rows.Add(row); public void RemoveDEFAULT_VALUERow(DEFAULT_VALUERow row) => Rows.Remove(row);
  }
  public partial class DEFAULT_VALUERow : TypedRow {
    internal DEFAULT_VALUERow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// LHS, RHS, VALUE and OPERATOR are all plain strings. Nothing here parses or checks them, so
    /// their meaning rests with the code that reads the rules.
    /// </summary>
    public string LHS { get => Get<string>("LHS"); set => this["LHS"] = value; } public bool IsLHSNull() => IsNull("LHS"); public void SetLHSNull() => this["LHS"] = DBNull.Value;
    public string RHS { get => Get<string>("RHS"); set => this["RHS"] = value; } public bool IsRHSNull() => IsNull("RHS"); public void SetRHSNull() => this["RHS"] = DBNull.Value;
    public string VALUE { get => Get<string>("VALUE"); set => this["VALUE"] = value; } public bool IsVALUENull() => IsNull("VALUE"); public void SetVALUENull() => this["VALUE"] = DBNull.Value;
    public string OPERATOR { get => Get<string>("OPERATOR"); set => this["OPERATOR"] = value; } public bool IsOPERATORNull() => IsNull("OPERATOR"); public void SetOPERATORNull() => this["OPERATOR"] = DBNull.Value;
    /// <summary>
    /// DEFAULT_VALUE_KEY is the only int key in these data sets; every other _KEY column is
    /// decimal. Reading it goes through Get&lt;int&gt;, so check IsDEFAULT_VALUE_KEYNull first on a
    /// row where SetDEFAULT_VALUE_KEYNull stored DBNull.
    /// </summary>
    public int DEFAULT_VALUE_KEY { get => Get<int>("DEFAULT_VALUE_KEY"); set => this["DEFAULT_VALUE_KEY"] = value; } public bool IsDEFAULT_VALUE_KEYNull() => IsNull("DEFAULT_VALUE_KEY"); public void SetDEFAULT_VALUE_KEYNull() => this["DEFAULT_VALUE_KEY"] = DBNull.Value;
  }
  /// <summary>
  /// The FLAGS accessor belongs to the DefaultValuesDS data set, not to DEFAULT_VALUERow, even
  /// though it follows that class.
  /// </summary>
  public FLAGSDataTable FLAGS => (FLAGSDataTable)Tables["FLAGS"];
  public partial class FLAGSDataTable : TypedTable<FLAGSRow> {
    /// <summary>
    /// Both columns are tagged b and exposed as bool. The last argument names no key, and the table
    /// has no FindBy method.
    /// </summary>
    public FLAGSDataTable() : base("FLAGS", b => new FLAGSRow(b), "REFRESH_ON_DEPENDENT_CONTROL_CHANGES:b ASSIGN_VALUE_WHEN_BLANK:b", "") { }
    public DataColumn REFRESH_ON_DEPENDENT_CONTROL_CHANGESColumn => Columns["REFRESH_ON_DEPENDENT_CONTROL_CHANGES"];
    public DataColumn ASSIGN_VALUE_WHEN_BLANKColumn => Columns["ASSIGN_VALUE_WHEN_BLANK"];
    public FLAGSRow NewFLAGSRow() => NewTypedRow(); public void AddFLAGSRow(FLAGSRow row) => Rows.Add(row); public void RemoveFLAGSRow(FLAGSRow row) => Rows.Remove(row);
  }
  public partial class FLAGSRow : TypedRow {
    internal FLAGSRow(DataRowBuilder b) : base(b) { }
    /// <summary>
    /// Get&lt;bool&gt; returns a value type. Call IsREFRESH_ON_DEPENDENT_CONTROL_CHANGESNull first
    /// if SetREFRESH_ON_DEPENDENT_CONTROL_CHANGESNull may have stored DBNull.
    /// </summary>
    public bool REFRESH_ON_DEPENDENT_CONTROL_CHANGES { get => Get<bool>("REFRESH_ON_DEPENDENT_CONTROL_CHANGES"); set => this["REFRESH_ON_DEPENDENT_CONTROL_CHANGES"] = value; } public bool IsREFRESH_ON_DEPENDENT_CONTROL_CHANGESNull() => IsNull("REFRESH_ON_DEPENDENT_CONTROL_CHANGES"); public void SetREFRESH_ON_DEPENDENT_CONTROL_CHANGESNull() => this["REFRESH_ON_DEPENDENT_CONTROL_CHANGES"] = DBNull.Value;
    public bool ASSIGN_VALUE_WHEN_BLANK { get => Get<bool>("ASSIGN_VALUE_WHEN_BLANK"); set => this["ASSIGN_VALUE_WHEN_BLANK"] = value; } public bool IsASSIGN_VALUE_WHEN_BLANKNull() => IsNull("ASSIGN_VALUE_WHEN_BLANK"); public void SetASSIGN_VALUE_WHEN_BLANKNull() => this["ASSIGN_VALUE_WHEN_BLANK"] = DBNull.Value;
  }
}
}
