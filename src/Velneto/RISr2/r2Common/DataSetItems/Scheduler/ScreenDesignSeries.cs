/*
 * A data set built by hand with one table, Series_Group_Items, holding two decimal columns that
 * pair a series group key with a series key. The table declares Series_Group_ItemsRow as its row
 * type, so rows it creates or loads can be cast to it and read through typed properties.
 */
using System.Data;

namespace Velneto.RISr2.r2Common.DataSetItems.Scheduler
{
    /// <summary>The series groups of the scheduler screen (SchedulerDesignScreenDataSeries.xml): which series (Series_Key) each group (Series_Group_Key) shows.</summary>
    public class ScreenDesignSeries : System.Data.DataSet
    {
        public ScreenDesignSeries()
        {
            DataSetName = "ScreenDesignSeries";
            // DataSetName and Namespace are what ReadXml and WriteXml use for the root element.
            Namespace = "http://tempuri.org/ScreenDesignSeries.xsd"; // the file's, as a typed data set's
            Tables.Add(new Series_GroupsDataTable());
        }

        /// <summary>
        /// Returns the table added in the constructor, found by its name.
        /// </summary>
        public Series_GroupsDataTable Series_Group_Items { get { return (Series_GroupsDataTable)Tables["Series_Group_Items"]; } }

        public class Series_GroupsDataTable : DataTable
        {
            public Series_GroupsDataTable() : base("Series_Group_Items")
            {
                Columns.Add("Series_Group_Key", typeof(decimal));
                Columns.Add("Series_Key", typeof(decimal));
            }

            public DataColumn Series_Group_KeyColumn { get { return Columns["Series_Group_Key"]; } }
            public DataColumn Series_KeyColumn { get { return Columns["Series_Key"]; } }

            /// <summary>
            /// Both overrides are needed: GetRowType names the row type and NewRowFromBuilder
            /// creates it, so NewRow and loaded rows are Series_Group_ItemsRow.
            /// </summary>
            protected override System.Type GetRowType() { return typeof(Series_Group_ItemsRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new Series_Group_ItemsRow(builder); }
        }

        public class Series_Group_ItemsRow : DataRow
        {
            internal Series_Group_ItemsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// The getter casts the stored value, so reading a DBNull value throws
            /// InvalidCastException.
            /// </summary>
            public decimal Series_Group_Key { get { return (decimal)this["Series_Group_Key"]; } set { this["Series_Group_Key"] = value; } }
            public decimal Series_Key { get { return (decimal)this["Series_Key"]; } set { this["Series_Key"] = value; } }
        }
    }
}
