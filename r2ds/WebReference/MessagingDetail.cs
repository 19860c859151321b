// Generated from the table spec of the data layer; the typed data set MessagingDetail.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class MessagingDetail : DataSet {
  /// <summary>
  /// Two tables are created and registered together, so one MessagingDetail carries both a message
  /// table and its recipient table.
  /// </summary>
  public MessagingDetail() { Schema.Init(this, "MessagingDetail", new MESSAGEDataTable(), new MESSAGE_RECIPIENTSDataTable()); }
  /// <summary>
  /// The lookup is by the name "MESSAGE", which must match the string passed to MESSAGEDataTable's
  /// base constructor.
  /// </summary>
  public MESSAGEDataTable MESSAGE => (MESSAGEDataTable)Tables["MESSAGE"];
  public partial class MESSAGEDataTable : TypedTable<MESSAGERow> {
    /// <summary>
    /// MESSAGE has five columns. ACCEPTED_BY_PERSON_KEY and ACCEPTED_DATE are ordinary nullable
    /// columns, and nothing here requires both to be set together.
    /// </summary>
    public MESSAGEDataTable() : base("MESSAGE", b => new MESSAGERow(b), "MESSAGE_KEY:d VERSION:d MESSAGE_PRIORITY_KEY:d ACCEPTED_BY_PERSON_KEY:d ACCEPTED_DATE:t", "") { }
    public DataColumn MESSAGE_KEYColumn => Columns["MESSAGE_KEY"];
    public DataColumn VERSIONColumn => Columns["VERSION"];
    public DataColumn MESSAGE_PRIORITY_KEYColumn => Columns["MESSAGE_PRIORITY_KEY"];
    public DataColumn ACCEPTED_BY_PERSON_KEYColumn => Columns["ACCEPTED_BY_PERSON_KEY"];
    public DataColumn ACCEPTED_DATEColumn => Columns["ACCEPTED_DATE"];
    /// <summary>
    /// Rows.Add throws for a row already owned by a table. Rows.Remove drops the row entirely,
    /// leaving no deleted row to carry into a later save.
    /// </summary>
    public MESSAGERow NewMESSAGERow() => NewTypedRow(); public void AddMESSAGERow(MESSAGERow row) => Rows.Add(row); public void RemoveMESSAGERow(MESSAGERow row) => Rows.Remove(row);
  }
  public partial class MESSAGERow : TypedRow {
    internal MESSAGERow(DataRowBuilder b) : base(b) { }
    public decimal MESSAGE_KEY { get => Get<decimal>("MESSAGE_KEY"); set => this["MESSAGE_KEY"] = value; } public bool IsMESSAGE_KEYNull() => IsNull("MESSAGE_KEY"); public void SetMESSAGE_KEYNull() => this["MESSAGE_KEY"] = DBNull.Value;
    /// <summary>
    /// VERSION sits beside MESSAGE_KEY as a second decimal, and MESSAGE_RECIPIENTS repeats both of
    /// them.
    /// </summary>
    public decimal VERSION { get => Get<decimal>("VERSION"); set => this["VERSION"] = value; } public bool IsVERSIONNull() => IsNull("VERSION"); public void SetVERSIONNull() => this["VERSION"] = DBNull.Value;
    public decimal MESSAGE_PRIORITY_KEY { get => Get<decimal>("MESSAGE_PRIORITY_KEY"); set => this["MESSAGE_PRIORITY_KEY"] = value; } public bool IsMESSAGE_PRIORITY_KEYNull() => IsNull("MESSAGE_PRIORITY_KEY"); public void SetMESSAGE_PRIORITY_KEYNull() => this["MESSAGE_PRIORITY_KEY"] = DBNull.Value;
    public decimal ACCEPTED_BY_PERSON_KEY { get => Get<decimal>("ACCEPTED_BY_PERSON_KEY"); set => this["ACCEPTED_BY_PERSON_KEY"] = value; } public bool IsACCEPTED_BY_PERSON_KEYNull() => IsNull("ACCEPTED_BY_PERSON_KEY"); public void SetACCEPTED_BY_PERSON_KEYNull() => this["ACCEPTED_BY_PERSON_KEY"] = DBNull.Value;
    /// <summary>
    /// ACCEPTED_DATE is a DateTime, so IsACCEPTED_DATENull is the way to tell an unaccepted message
    /// from one with a date.
    /// </summary>
    public DateTime ACCEPTED_DATE { get => Get<DateTime>("ACCEPTED_DATE"); set => this["ACCEPTED_DATE"] = value; } public bool IsACCEPTED_DATENull() => IsNull("ACCEPTED_DATE"); public void SetACCEPTED_DATENull() => this["ACCEPTED_DATE"] = DBNull.Value;
  }
  /// <summary>
  /// The recipient table is reached by the exact name "MESSAGE_RECIPIENTS", matching its table
  /// constructor.
  /// </summary>
  public MESSAGE_RECIPIENTSDataTable MESSAGE_RECIPIENTS => (MESSAGE_RECIPIENTSDataTable)Tables["MESSAGE_RECIPIENTS"];
  public partial class MESSAGE_RECIPIENTSDataTable : TypedTable<MESSAGE_RECIPIENTSRow> {
    /// <summary>
    /// MESSAGE_RECIPIENTS has six columns, including MESSAGE_KEY and VERSION. The classes here
    /// declare no relation between the two tables, so a recipient row is tied to its message only
    /// through equal MESSAGE_KEY and VERSION values.
    /// </summary>
    public MESSAGE_RECIPIENTSDataTable() : base("MESSAGE_RECIPIENTS", b => new MESSAGE_RECIPIENTSRow(b), "DELIVERY_METHOD_DETAIL:s RECIPIENT_PERSON_KEY:d MESSAGE_KEY:d VERSION:d ALLOWED_TO_ACCEPT:s DELIVERY_METHOD_KEY:d", "") { }
    public DataColumn DELIVERY_METHOD_DETAILColumn => Columns["DELIVERY_METHOD_DETAIL"];
    public DataColumn RECIPIENT_PERSON_KEYColumn => Columns["RECIPIENT_PERSON_KEY"];
    public DataColumn MESSAGE_KEYColumn => Columns["MESSAGE_KEY"];
    public DataColumn VERSIONColumn => Columns["VERSION"];
    /// <summary>
    /// ALLOWED_TO_ACCEPT is a string column rather than a bool, so its meaning rests on the text
    /// stored in it.
    /// </summary>
    public DataColumn ALLOWED_TO_ACCEPTColumn => Columns["ALLOWED_TO_ACCEPT"];
    public DataColumn DELIVERY_METHOD_KEYColumn => Columns["DELIVERY_METHOD_KEY"];
    /// <summary>
    /// Recipient rows are added and removed independently of message rows. Removing a MESSAGE row
    /// leaves any recipient rows with its MESSAGE_KEY in place.
    /// </summary>
    public MESSAGE_RECIPIENTSRow NewMESSAGE_RECIPIENTSRow() => NewTypedRow(); public void AddMESSAGE_RECIPIENTSRow(MESSAGE_RECIPIENTSRow row) => Rows.Add(row); public void RemoveMESSAGE_RECIPIENTSRow(MESSAGE_RECIPIENTSRow row) => Rows.Remove(row);
  }
  public partial class MESSAGE_RECIPIENTSRow : TypedRow {
    internal MESSAGE_RECIPIENTSRow(DataRowBuilder b) : base(b) { }
    public string DELIVERY_METHOD_DETAIL { get => Get<string>("DELIVERY_METHOD_DETAIL"); set => this["DELIVERY_METHOD_DETAIL"] = value; } public bool IsDELIVERY_METHOD_DETAILNull() => IsNull("DELIVERY_METHOD_DETAIL"); public void SetDELIVERY_METHOD_DETAILNull() => this["DELIVERY_METHOD_DETAIL"] = DBNull.Value;
    /// <summary>
    /// RECIPIENT_PERSON_KEY is a decimal. A recipient row whose person key is DBNull reports true
    /// from IsRECIPIENT_PERSON_KEYNull.
    /// </summary>
    public decimal RECIPIENT_PERSON_KEY { get => Get<decimal>("RECIPIENT_PERSON_KEY"); set => this["RECIPIENT_PERSON_KEY"] = value; } public bool IsRECIPIENT_PERSON_KEYNull() => IsNull("RECIPIENT_PERSON_KEY"); public void SetRECIPIENT_PERSON_KEYNull() => this["RECIPIENT_PERSON_KEY"] = DBNull.Value;
    public decimal MESSAGE_KEY { get => Get<decimal>("MESSAGE_KEY"); set => this["MESSAGE_KEY"] = value; } public bool IsMESSAGE_KEYNull() => IsNull("MESSAGE_KEY"); public void SetMESSAGE_KEYNull() => this["MESSAGE_KEY"] = DBNull.Value;
    /// <summary>
    /// A recipient's VERSION is set separately from the message's VERSION, so any agreement between
    /// the two comes from the code that fills the rows.
    /// </summary>
    public decimal VERSION { get => Get<decimal>("VERSION"); set => this["VERSION"] = value; } public bool IsVERSIONNull() => IsNull("VERSION"); public void SetVERSIONNull() => this["VERSION"] = DBNull.Value;
    /// <summary>
    /// Reading ALLOWED_TO_ACCEPT returns a string. A null database value is checked with
    /// IsALLOWED_TO_ACCEPTNull, not by comparing the text.
    /// </summary>
    public string ALLOWED_TO_ACCEPT { get => Get<string>("ALLOWED_TO_ACCEPT"); set => this["ALLOWED_TO_ACCEPT"] = value; } public bool IsALLOWED_TO_ACCEPTNull() => IsNull("ALLOWED_TO_ACCEPT"); public void SetALLOWED_TO_ACCEPTNull() => this["ALLOWED_TO_ACCEPT"] = DBNull.Value;
    /// <summary>
    /// DELIVERY_METHOD_KEY on a recipient is its own decimal column, and this data set has no
    /// MESSAGE_PRIORITY table linking it to DEFAULT_DELIVERY_METHOD_KEY.
    /// </summary>
    public decimal DELIVERY_METHOD_KEY { get => Get<decimal>("DELIVERY_METHOD_KEY"); set => this["DELIVERY_METHOD_KEY"] = value; } public bool IsDELIVERY_METHOD_KEYNull() => IsNull("DELIVERY_METHOD_KEY"); public void SetDELIVERY_METHOD_KEYNull() => this["DELIVERY_METHOD_KEY"] = DBNull.Value;
  }
}
}
