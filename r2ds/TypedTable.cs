// The shared plumbing of the typed data sets in r2ds: each data set derives directly from DataSet (TablesAndFields
// looks for that); its tables derive from TypedTable<TRow> and its rows from TypedRow.
using System;
using System.Collections.Generic;
using System.Data;

namespace Velneto.RISr2.Datastore.WebReference
{
    public static class Schema
    {
        /// <summary>
        /// These are the type letters of a column spec; a letter missing from this map makes
        /// AddColumns throw KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<char, Type> Types = new Dictionary<char, Type> {
            { 'd', typeof(decimal) }, { 's', typeof(string) }, { 't', typeof(DateTime) }, { 'b', typeof(bool) }, { 'i', typeof(int) }, { 'B', typeof(byte[]) } };

        /// <summary>
        /// Tables are added in the given order, and that order becomes their index order in
        /// ds.Tables.
        /// </summary>
        public static void Init(DataSet ds, string name, params DataTable[] tables)
        {
            ds.DataSetName = name;
            ds.Namespace = "http://tempuri.org/" + name + ".xsd";
            ds.Prefix = "";
            ds.Tables.AddRange(tables);
        }

        public static void Rel(DataSet ds, string parent, string parentColumn, string child, string childColumn)
        {
            // The relation is named parent_child, e.g. PERSON_ADDRESS, and false creates no
            // constraints, so child rows without a parent are accepted.
            ds.Relations.Add(new DataRelation(parent + "_" + child, ds.Tables[parent].Columns[parentColumn], ds.Tables[child].Columns[childColumn], false));
        }

        internal static void AddColumns(DataTable table, string columns, string key)
        {
            // Each entry has the form NAME:x. The last two characters are cut off to get the name,
            // and the last character picks the type, so "CODE:s" gives a string column CODE.
            foreach (string c in columns.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                table.Columns.Add(c.Substring(0, c.Length - 2), Types[c[c.Length - 1]]);
            // An empty key leaves the table with no primary key and no auto-numbering.
            if (key.Length == 0) return;
            DataColumn k = table.Columns[key];
            // new rows get negative keys until the server gives them real ones
            k.AutoIncrement = true; k.AutoIncrementSeed = -1; k.AutoIncrementStep = -1;
            // Once the key is set, Rows.Find works and a duplicate key throws ConstraintException.
            table.PrimaryKey = new[] { k };
        }
    }

    public class TypedTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
    {
        readonly Func<DataRowBuilder, TRow> make;

        protected TypedTable(string name, Func<DataRowBuilder, TRow> make, string columns, string key)
        {
            TableName = name;
            this.make = make;
            Schema.AddColumns(this, columns, key);
        }

        public int Count => Rows.Count;
        public TRow this[int index] => (TRow)Rows[index];

        protected override Type GetRowType() => typeof(TRow);
        /// <summary>
        /// DataTable.NewRow calls this, so make is what builds every row as its typed class.
        /// </summary>
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => make(builder);
        protected TRow NewTypedRow() => (TRow)NewRow();
        /// <summary>
        /// Rows.Find needs a primary key, so on a table built with an empty key it throws.
        /// </summary>
        protected TRow Find(object key) => (TRow)Rows.Find(key);

        protected TRow AddValues(object[] values)
        {
            TRow r = NewTypedRow();
            // Values fill the columns by position; more values than columns throw.
            for (int i = 0; i < values.Length; i++) r[i] = values[i];
            Rows.Add(r);
            return r;
        }
    }

    public class TypedRow : DataRow
    {
        protected TypedRow(DataRowBuilder builder) : base(builder) { }

        protected T Get<T>(string column)
        {
            object v = this[column];
            if (v is DBNull)
                throw new StrongTypingException("The value for column '" + column + "' in table '" + Table.TableName + "' is DBNull.", null);
            // Callers check IsXNull before reading. The cast unboxes, so the stored value must be
            // exactly of type T.
            return (T)v;
        }
    }
}
