// Generated from the table spec of the data layer; the typed data set VisitDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class VisitDetail : DataSet {
  /// <summary>
  /// The three tables are registered first, and then two relations pair VISIT.VISIT_KEY with the
  /// VISIT_KEY column of GUARANTOR and of INSURER. Schema.Rel refers to tables and columns by name,
  /// so it has to run after Init has added them. The row accessors below depend on relations named
  /// VISIT_GUARANTOR and VISIT_INSURER.
  /// </summary>
  public VisitDetail() { Schema.Init(this, "VisitDetail", new GUARANTORDataTable(), new INSURERDataTable(), new VISITDataTable()); Schema.Rel(this, "VISIT", "VISIT_KEY", "GUARANTOR", "VISIT_KEY"); Schema.Rel(this, "VISIT", "VISIT_KEY", "INSURER", "VISIT_KEY"); }
  public GUARANTORDataTable GUARANTOR => (GUARANTORDataTable)Tables["GUARANTOR"];
  public partial class GUARANTORDataTable : TypedTable<GUARANTORRow> {
    /// <summary>
    /// GUARANTOR has three decimal columns and an empty key argument, so it has no FindBy. Its
    /// VISIT_KEY column is the child side of the VISIT relation set up in the dataset constructor.
    /// </summary>
    public GUARANTORDataTable() : base("GUARANTOR", b => new GUARANTORRow(b), "GUARANTOR_KEY:d VISIT_KEY:d PERSON_KEY:d", "") { }
    public DataColumn GUARANTOR_KEYColumn => Columns["GUARANTOR_KEY"];
    public DataColumn VISIT_KEYColumn => Columns["VISIT_KEY"];
    public DataColumn PERSON_KEYColumn => Columns["PERSON_KEY"];
    /// <summary>
    /// Add throws for a row already in a table. Remove discards the row outright instead of marking
    /// it deleted.
    /// </summary>
    public GUARANTORRow NewGUARANTORRow() => NewTypedRow(); public void AddGUARANTORRow(GUARANTORRow row) => Rows.Add(row); public void RemoveGUARANTORRow(GUARANTORRow row) => Rows.Remove(row);
  }
  public partial class GUARANTORRow : TypedRow {
    /// <summary>
    /// Rows come only from the table's factory lambda, which is what makes the GUARANTORRow casts
    /// in VISITRow.GetGUARANTORRows hold.
    /// </summary>
    internal GUARANTORRow(DataRowBuilder b) : base(b) { }
    public decimal GUARANTOR_KEY { get => Get<decimal>("GUARANTOR_KEY"); set => this["GUARANTOR_KEY"] = value; } public bool IsGUARANTOR_KEYNull() => IsNull("GUARANTOR_KEY"); public void SetGUARANTOR_KEYNull() => this["GUARANTOR_KEY"] = DBNull.Value;
    public decimal VISIT_KEY { get => Get<decimal>("VISIT_KEY"); set => this["VISIT_KEY"] = value; } public bool IsVISIT_KEYNull() => IsNull("VISIT_KEY"); public void SetVISIT_KEYNull() => this["VISIT_KEY"] = DBNull.Value;
    /// <summary>
    /// PERSON_KEY is a plain decimal with no relation in this set, so it is not resolved to any row
    /// here.
    /// </summary>
    public decimal PERSON_KEY { get => Get<decimal>("PERSON_KEY"); set => this["PERSON_KEY"] = value; } public bool IsPERSON_KEYNull() => IsNull("PERSON_KEY"); public void SetPERSON_KEYNull() => this["PERSON_KEY"] = DBNull.Value;
    /// <summary>
    /// The getter reads the parent through the relation named VISIT_GUARANTOR. A guarantor whose
    /// VISIT_KEY is 5 resolves to the VISIT row whose VISIT_KEY is 5, and DataRow.GetParentRow
    /// yields null when no such row exists. The setter looks the same relation up in the table's
    /// ParentRelations and lets DataRow.SetParentRow copy the parent's VISIT_KEY into this row.
    /// </summary>
    public VISITRow VISITRow { get => (VISITRow)GetParentRow("VISIT_GUARANTOR"); set => SetParentRow(value, Table.ParentRelations["VISIT_GUARANTOR"]); }
  }
  public INSURERDataTable INSURER => (INSURERDataTable)Tables["INSURER"];
  public partial class INSURERDataTable : TypedTable<INSURERRow> {
    /// <summary>
    /// INSURER mirrors GUARANTOR, with a string NAME in place of PERSON_KEY. Its VISIT_KEY is the
    /// child side of the second relation.
    /// </summary>
    public INSURERDataTable() : base("INSURER", b => new INSURERRow(b), "INSURER_KEY:d VISIT_KEY:d NAME:s", "") { }
    public DataColumn INSURER_KEYColumn => Columns["INSURER_KEY"];
    public DataColumn VISIT_KEYColumn => Columns["VISIT_KEY"];
    public DataColumn NAMEColumn => Columns["NAME"];
    /// <summary>
    /// Add rejects rows already attached to a table. Remove takes a row out of Rows rather than
    /// marking it deleted.
    /// </summary>
    public INSURERRow NewINSURERRow() => NewTypedRow(); public void AddINSURERRow(INSURERRow row) => Rows.Add(row); public void RemoveINSURERRow(INSURERRow row) => Rows.Remove(row);
  }
  public partial class INSURERRow : TypedRow {
    /// <summary>
    /// The internal constructor is reached only through the INSURER table's factory lambda.
    /// </summary>
    internal INSURERRow(DataRowBuilder b) : base(b) { }
    public decimal INSURER_KEY { get => Get<decimal>("INSURER_KEY"); set => this["INSURER_KEY"] = value; } public bool IsINSURER_KEYNull() => IsNull("INSURER_KEY"); public void SetINSURER_KEYNull() => this["INSURER_KEY"] = DBNull.Value;
    public decimal VISIT_KEY { get => Get<decimal>("VISIT_KEY"); set => this["VISIT_KEY"] = value; } public bool IsVISIT_KEYNull() => IsNull("VISIT_KEY"); public void SetVISIT_KEYNull() => this["VISIT_KEY"] = DBNull.Value;
    public string NAME { get => Get<string>("NAME"); set => this["NAME"] = value; } public bool IsNAMENull() => IsNull("NAME"); public void SetNAMENull() => this["NAME"] = DBNull.Value;
    /// <summary>
    /// This works the same way as the guarantor accessor but through VISIT_INSURER: an insurer with
    /// VISIT_KEY 5 yields the VISIT row keyed 5, or null when none is present.
    /// </summary>
    public VISITRow VISITRow { get => (VISITRow)GetParentRow("VISIT_INSURER"); set => SetParentRow(value, Table.ParentRelations["VISIT_INSURER"]); }
  }
  public VISITDataTable VISIT => (VISITDataTable)Tables["VISIT"];
  public partial class VISITDataTable : TypedTable<VISITRow> {
    /// <summary>
    /// VISIT_KEY is the parent column of both relations, but the key argument is empty, so VISIT
    /// has no FindBy and visits are reached through Rows or from a child row's VISITRow. ADMIT_DATE
    /// and CREATED_ON_DATE are t columns read as DateTime.
    /// </summary>
    public VISITDataTable() : base("VISIT", b => new VISITRow(b), "VISIT_KEY:d PATIENT_PERSON_KEY:d VISIT_NUMBER:s ADMIT_DATE:t CREATED_ON_DATE:t", "") { }
    public DataColumn VISIT_KEYColumn => Columns["VISIT_KEY"];
    public DataColumn PATIENT_PERSON_KEYColumn => Columns["PATIENT_PERSON_KEY"];
    public DataColumn VISIT_NUMBERColumn => Columns["VISIT_NUMBER"];
    public DataColumn ADMIT_DATEColumn => Columns["ADMIT_DATE"];
    public DataColumn CREATED_ON_DATEColumn => Columns["CREATED_ON_DATE"];
    /// <summary>
    /// Add throws for a row already in a table. Remove discards the row instead of marking it
    /// deleted.
    /// </summary>
    public VISITRow NewVISITRow() => NewTypedRow(); public void AddVISITRow(VISITRow row) => Rows.Add(row); public void RemoveVISITRow(VISITRow row) => Rows.Remove(row);
  }
  public partial class VISITRow : TypedRow {
    /// <summary>
    /// VISIT rows are built only by the table's factory lambda from a DataRowBuilder.
    /// </summary>
    internal VISITRow(DataRowBuilder b) : base(b) { }
    public decimal VISIT_KEY { get => Get<decimal>("VISIT_KEY"); set => this["VISIT_KEY"] = value; } public bool IsVISIT_KEYNull() => IsNull("VISIT_KEY"); public void SetVISIT_KEYNull() => this["VISIT_KEY"] = DBNull.Value;
    public decimal PATIENT_PERSON_KEY { get => Get<decimal>("PATIENT_PERSON_KEY"); set => this["PATIENT_PERSON_KEY"] = value; } public bool IsPATIENT_PERSON_KEYNull() => IsNull("PATIENT_PERSON_KEY"); public void SetPATIENT_PERSON_KEYNull() => this["PATIENT_PERSON_KEY"] = DBNull.Value;
    public string VISIT_NUMBER { get => Get<string>("VISIT_NUMBER"); set => this["VISIT_NUMBER"] = value; } public bool IsVISIT_NUMBERNull() => IsNull("VISIT_NUMBER"); public void SetVISIT_NUMBERNull() => this["VISIT_NUMBER"] = DBNull.Value;
    /// <summary>
    /// DateTime cannot be null, so an unknown admit date must be tested with IsADMIT_DATENull
    /// before ADMIT_DATE is read.
    /// </summary>
    public DateTime ADMIT_DATE { get => Get<DateTime>("ADMIT_DATE"); set => this["ADMIT_DATE"] = value; } public bool IsADMIT_DATENull() => IsNull("ADMIT_DATE"); public void SetADMIT_DATENull() => this["ADMIT_DATE"] = DBNull.Value;
    public DateTime CREATED_ON_DATE { get => Get<DateTime>("CREATED_ON_DATE"); set => this["CREATED_ON_DATE"] = value; } public bool IsCREATED_ON_DATENull() => IsNull("CREATED_ON_DATE"); public void SetCREATED_ON_DATENull() => this["CREATED_ON_DATE"] = DBNull.Value;
    /// <summary>
    /// GetChildRows returns the plain DataRow array for VISIT_GUARANTOR, and ConvertAll casts each
    /// element to GUARANTORRow. For example, if two guarantor rows carry VISIT_KEY 5, the visit
    /// keyed 5 gets an array of length 2. A visit with no guarantors gets an empty array, not null.
    /// </summary>
    public GUARANTORRow[] GetGUARANTORRows() => Array.ConvertAll(GetChildRows("VISIT_GUARANTOR"), r => (GUARANTORRow)r);
    /// <summary>
    /// This reads the VISIT_INSURER relation and casts each child to INSURERRow. It returns an
    /// empty array when no insurer row shares this visit's VISIT_KEY.
    /// </summary>
    public INSURERRow[] GetINSURERRows() => Array.ConvertAll(GetChildRows("VISIT_INSURER"), r => (INSURERRow)r);
  }
}
}
