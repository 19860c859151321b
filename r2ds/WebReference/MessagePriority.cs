// Generated from the table spec of the data layer; the typed data set MessagePriority.
using System;
using System.Data;
namespace Velneto.RISr2.Datastore.WebReference {
public partial class MessagePriority : DataSet {
  /// <summary>
  /// The data set is built with its one MESSAGE_PRIORITY table, created fresh for each instance.
  /// </summary>
  public MessagePriority() { Schema.Init(this, "MessagePriority", new MESSAGE_PRIORITYDataTable()); }
  public MESSAGE_PRIORITYDataTable MESSAGE_PRIORITY => (MESSAGE_PRIORITYDataTable)Tables["MESSAGE_PRIORITY"];
  public partial class MESSAGE_PRIORITYDataTable : TypedTable<MESSAGE_PRIORITYRow> {
    /// <summary>
    /// The last argument here is MESSAGE_PRIORITY_KEY rather than an empty string. It names the
    /// column whose value FindByMESSAGE_PRIORITY_KEY passes to Find.
    /// </summary>
    public MESSAGE_PRIORITYDataTable() : base("MESSAGE_PRIORITY", b => new MESSAGE_PRIORITYRow(b), "MESSAGE_PRIORITY_KEY:d DEFAULT_DELIVERY_METHOD_KEY:d", "MESSAGE_PRIORITY_KEY") { }
    public DataColumn MESSAGE_PRIORITY_KEYColumn => Columns["MESSAGE_PRIORITY_KEY"];
    public DataColumn DEFAULT_DELIVERY_METHOD_KEYColumn => Columns["DEFAULT_DELIVERY_METHOD_KEY"];
    public MESSAGE_PRIORITYRow NewMESSAGE_PRIORITYRow() => NewTypedRow(); public void AddMESSAGE_PRIORITYRow(MESSAGE_PRIORITYRow row) => Rows.Add(row); public void RemoveMESSAGE_PRIORITYRow(MESSAGE_PRIORITYRow row) => Rows.Remove(row);
    /// <summary>
    /// The key is taken as decimal to match the d column type, so an int argument is widened
    /// implicitly. What comes back for a key with no row is decided by Find in the base class.
    /// </summary>
    public MESSAGE_PRIORITYRow FindByMESSAGE_PRIORITY_KEY(decimal MESSAGE_PRIORITY_KEY) => Find(MESSAGE_PRIORITY_KEY);
  }
  public partial class MESSAGE_PRIORITYRow : TypedRow {
    internal MESSAGE_PRIORITYRow(DataRowBuilder b) : base(b) { }
    public decimal MESSAGE_PRIORITY_KEY { get => Get<decimal>("MESSAGE_PRIORITY_KEY"); set => this["MESSAGE_PRIORITY_KEY"] = value; } public bool IsMESSAGE_PRIORITY_KEYNull() => IsNull("MESSAGE_PRIORITY_KEY"); public void SetMESSAGE_PRIORITY_KEYNull() => this["MESSAGE_PRIORITY_KEY"] = DBNull.Value;
    /// <summary>
    /// DEFAULT_DELIVERY_METHOD_KEY is a bare decimal with no link to any delivery method table in
    /// this data set. Its value is stored and returned as given.
    /// </summary>
    public decimal DEFAULT_DELIVERY_METHOD_KEY { get => Get<decimal>("DEFAULT_DELIVERY_METHOD_KEY"); set => this["DEFAULT_DELIVERY_METHOD_KEY"] = value; } public bool IsDEFAULT_DELIVERY_METHOD_KEYNull() => IsNull("DEFAULT_DELIVERY_METHOD_KEY"); public void SetDEFAULT_DELIVERY_METHOD_KEYNull() => this["DEFAULT_DELIVERY_METHOD_KEY"] = DBNull.Value;
  }
}
}
