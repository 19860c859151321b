using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using System.Data;
using SerializationTools;
using System.Drawing;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
	[ToolboxBitmap(typeof(RichTextBox))] 
    public class HybridRepeatingView: RepeatingView
	{
        private string mUniqueColumnName = "";
        [Category("_Typical"), Browsable(true), Description("If this RepeatingView has user input, define here the column name that holds the unique client id")]
        public string UniqueColumnName
        {
            set
            {
                mUniqueColumnName = value;
            }
            get
            {
                return mUniqueColumnName;
            }
        }

        //Only relevant for caching in orders.
        private Dictionary<decimal, string> mKeyToRowString = new SerializableDictionary<decimal, string>();
        public Dictionary<decimal,string> KeyToRowString { get { return mKeyToRowString; } }

        /// <summary>
        /// Builds the row text and records it under the row's unique key. A DBNull key, or no unique
        /// column, becomes -1, which is not recorded.
        /// </summary>
        protected override void SetValueForRow(CurrencyManager cm, DataWindow dw, List<string> nodes, int position)
        {
            RowPositionChanged(cm, dw, position);
            decimal key = decimal.MinusOne;
            DataTable dt = (cm.Current as DataRowView).Row.Table;
            object oKey = UniqueColumnName == "" ? System.DBNull.Value : (cm.Current as DataRowView).Row[UniqueColumnName];
            if (!(oKey is System.DBNull))
            {
                // The unique column must hold decimal values, or this unboxing throws
                // InvalidCastException.
                key = (decimal) oKey;
            }
            AppendSection(nodes, key);
        }

        protected override void PreSetValueInit()
        {
            // Starts a fresh map for each fill, so stale rows from a previous fill do not remain.
            mKeyToRowString = new SerializationTools.SerializableDictionary<decimal,string>();
        }

        private void AppendSection(List<string> nodes, decimal key)
        {
            if (mTextOnlyView == null)
            {
                AppendSectionNoTextOnlyView(nodes);
            }
            else
            {
                SetValuesStr(nodes, key);
            }
        }

        protected override void LinkedDataGridChanged()
        {
            if (mLinkedDataGrid == null)
                return;
            if (mLinkedDataGrid.DataSource as DataView == null)
                return;
            DataTable dt = (mLinkedDataGrid.DataSource as DataView).Table;
            if (dt == null)
                return;
            CalculateUniqueValue();
            // One handler per view, so relinking replaces the subscription instead of stacking it.
            dt.RowChanged -= RowChangedHandler;
            dt.RowChanged += RowChangedHandler;
        }

        private void RowChangedHandler(object sender, DataRowChangeEventArgs e)
        {
            CalculateUniqueValue();
        }

        /// <summary>
        /// The following function sets the incremental unique values to rows that are currently null.
        /// </summary>
        private void CalculateUniqueValue()
        {
            // Does nothing when no unique column is configured.
            if (UniqueColumnName == null || UniqueColumnName == "")
                return;
            DataGrid dataGrid = mLinkedDataGrid;
            DataTable table = null;
            if (dataGrid.DataSource is DataSet)
            {
                DataSet set = (DataSet)dataGrid.DataSource;
                table = set.Tables[0];

            }
            else if (dataGrid.DataSource is DataView)
            {
                DataView view = (DataView)dataGrid.DataSource;
                table = view.Table;
            }
            // This null check comes after the DataSource type tests. If the source is neither a
            // DataSet nor a DataView, table stays null and the loop throws.
            if (dataGrid.DataSource == null)
                return;
            decimal highestUniqueValue = new decimal();
            bool nullValueFound = false;
            // Deleted rows are skipped, because reading the fields of a deleted row throws.
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (table.Rows[i].RowState == DataRowState.Deleted)
                    continue;
                // Going over all data to find the highest unique value
                if (table.Rows[i][UniqueColumnName] is System.DBNull ||
                    (decimal)table.Rows[i][UniqueColumnName] == decimal.Zero)
                {
                    nullValueFound = true;
                    continue;
                }

                decimal currentUniqueValue = (decimal)table.Rows[i][UniqueColumnName];
                if (currentUniqueValue > highestUniqueValue)
                {
                    highestUniqueValue = currentUniqueValue;
                }
            }
            if (!nullValueFound)
                return;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (table.Rows[i].RowState == DataRowState.Deleted)
                    continue;
                // Going over all data to set the unique value where needed
                object val = table.Rows[i][UniqueColumnName];
                if (table.Rows[i][UniqueColumnName] is System.DBNull || (decimal)val == decimal.Zero)
                {
                    // These sorts of rows can mean a new row, sometimes a strange thing that happens after new rows.
                    // Either way fine ->  Assigning a random row (one above the current biggest unique)
                    val = highestUniqueValue + decimal.One;
                    // Writing the key fires RowChanged, which runs this method again. That inner
                    // pass finds no empty rows and returns.
                    table.Rows[i][UniqueColumnName] = val;
                    highestUniqueValue++;
                }
            }
        }

        private void SetValuesStr(List<string> nodes, decimal key)
        {
            string rowStr = SetValuesStr(nodes);
            if (key != decimal.MinusOne)
            {
                mKeyToRowString[key] = rowStr;
            }
        }

	}
}
