/*
 * Fills an empty destination field from a source field in the DataWindow's datasets. The copy
 * happens when the source value is an entry of a '~'-separated valid list, or when that list is
 * "*". LoadParameters must run first; it fixes the DataWindow used for all dataset reads and
 * writes. OnLoad loads every parameter control and runs PerformStrategy, which then hooks the
 * destination's TextChanged so a later non-null destination value is copied back to the source and
 * committed. ClearState detaches that handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System.Data;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Datastore.WebReference;
using System.Linq;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.CoreBundleStrategy
{
    /// To use following params must be specified from .xml
    /// source control (source of the value)
    /// destination control (destination of the value)
    ///     
    ///     
    /// Checks if destCtr contains value if not set control from SourceCtr control
    [RequiredParameter("SOURCE_CONTROL", typeof(Control))]
    [RequiredParameter("DESTINATION_CONTROL", typeof(Control))]
    [RequiredParameter("SOURCE_CONTROL_VALID_VALUE_LIST", typeof(Control))]
    public class IdenticalFieldsStrategy : IStrategyOnLoadWithConditionalDWSupport, IStrategyOnLoadAndClearable
    {
        /// <summary>
        /// Keys are parameter names such as SOURCE_CONTROL; looking up a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        protected Dictionary<string, Control> mParameters;
        /// <summary>
        /// DataWindow that owns the source control; every dataset read, save and commit in this
        /// class goes through it.
        /// </summary>
        protected DataWindow mDW;

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            this.mParameters = parameters;
            this.mDW = ControlHelper.FindParentDataWindow(mParameters["SOURCE_CONTROL"]);
        }

        /// <summary>
        /// Copies the destination's dataset value into the source control, then saves and commits
        /// the source so its dataset follows; nothing happens when the lookup gives null, for
        /// example when no row matches.
        /// </summary>
        protected void destCtr_TextChanged(object sender, EventArgs e)
        {
            //Find values on dataset connected to DESTINATION_CONTROL
            object destDsValue = GetControlValueAtDS(mParameters["DESTINATION_CONTROL"]);

            if (destDsValue != null)
            {
                ControlHelper.SetValue(mParameters["SOURCE_CONTROL"], destDsValue);

                mDW.SaveControlToDataset(mParameters["SOURCE_CONTROL"]);
                mDW.CommitChanges(mParameters["SOURCE_CONTROL"]);
            }
        }

        private void sourceCtr_TextChanged(object sender, EventArgs e)
        {
        }

        #region IStrategyOnLoadWithConditionalDWSupport Members

        /// <summary>
        /// Each parameter control, the valid-list control included, is refreshed from the dataset
        /// before its text is read; PerformStrategy ignores its arguments, so nulls are passed.
        /// </summary>
        public void OnLoad()
        {
            foreach (Control ctrl in mParameters.Values)
            {
                mDW.LoadControl(ctrl);
            }

            PerformStrategy(null, null);
        }

        #endregion

        #region IStrategyOnLoadAndClearable Members

        /// <summary>
        /// LostFocus is also removed because the derived strategy attaches the same handler to that
        /// event.
        /// </summary>
        public void ClearState()
        {
            //unregister events
            EventHelper.UnRegisterEvent(mParameters["DESTINATION_CONTROL"], "TextChanged", new EventHandler(this.destCtr_TextChanged));
            EventHelper.UnRegisterEvent(mParameters["DESTINATION_CONTROL"], "LostFocus", new EventHandler(this.destCtr_TextChanged));
        }        
        
        #endregion        

        #region IStrategy Members

        public virtual void PerformStrategy(DataWindow dw, Control sender)
        {
            Control sourceCtrl = mParameters["SOURCE_CONTROL"];
            Control destCtr = mParameters["DESTINATION_CONTROL"];

            //check destination control's value in the dataset
            object destDsValue = GetControlValueAtDS(destCtr);
            
            //if DS value does not exist, look for the SOURCE_CONTROL value in the dataset
            if (destDsValue == DBNull.Value || destDsValue == null)
            {
                object sourceDsValue = GetControlValueAtDS(sourceCtrl);
                if (sourceDsValue == DBNull.Value || sourceDsValue == null)
                    return;

                //validate the source values with a valid list
                string[] validValueList = this.mParameters["SOURCE_CONTROL_VALID_VALUE_LIST"].Text.Split('~');
                // The match is exact against one list entry: "A~B" accepts source "B" but not "b"
                // or "C", while a list text of exactly "*" accepts any value.
                if (validValueList.Contains(sourceDsValue.ToString()) || mParameters["SOURCE_CONTROL_VALID_VALUE_LIST"].Text == "*")
                {

                    //set it in destinition control and update the dataset
                    EventHelper.UnRegisterEvent(mParameters["DESTINATION_CONTROL"], "TextChanged", new EventHandler(this.destCtr_TextChanged));
                    // TextChanged is detached around this write so setting the destination does
                    // not immediately copy the same value back into the source.
                    ControlHelper.SetValue(destCtr, sourceDsValue);
                    mDW.SaveControlToDataset(destCtr);
                    mDW.CommitChanges(destCtr);
                    EventHelper.RegisterEvent(mParameters["DESTINATION_CONTROL"], "TextChanged", new EventHandler(this.destCtr_TextChanged));
                }
            }
            
            // Reached on every path except the early return, so the copy-back handler is hooked
            // even when no copy was needed.
            EventHelper.RegisterEvent(mParameters["DESTINATION_CONTROL"], "TextChanged", new EventHandler(this.destCtr_TextChanged));
        }
        #endregion
        
        #region utility methods
        //
        //common methods, should be in a parent class
        //


        /// <summary>
        /// Retrives to control's value from the dataset
        /// using info on DataWindow.fieldInfoProvider
        /// </summary>
        /// <param name="sourceCtr"></param>
        /// <returns></returns>
        protected object GetControlValueAtDS(Control sourceCtr)
        {
            object controlValue = null;
            // Dataset, table, field and filter come from the DataWindow's field mapping; the
            // filter value may refer to other controls and is resolved against their values.
            string DSName = mDW.fieldInfoProvider.GetDataSet(sourceCtr);
            string tableName = mDW.fieldInfoProvider.GetDataTable(sourceCtr);
            string fieldName = mDW.fieldInfoProvider.GetField(sourceCtr);
            string filterField = mDW.fieldInfoProvider.GetFilterField(sourceCtr);
            string filterVal = ControlHelper.ResolveStringWithControlValues(mDW.fieldInfoProvider.GetFilterValue(sourceCtr), mDW);
            DataTable dataTable = DataTableHelper.GetRelevantDataTable(sourceCtr, DSName, tableName);

            // Null is returned when no table is found or no field is mapped; a found row may still
            // yield DBNull.
            if (dataTable != null && fieldName != "")
            {
                if (filterField != "")
                {
                   DataRow[] filteredRows = null;
                   // "<FreeForm>" makes the filter value a DataTable.Select expression over
                   // current rows; any other name is a column compared with Equals, so only a
                   // column holding that same string matches.
                   if (filterField == "<FreeForm>")
                   {
                      filteredRows = dataTable.Select(filterVal,string.Empty, DataViewRowState.CurrentRows);
                   }
                   else
                   {
                      filteredRows = dataTable.AsEnumerable().Where<DataRow>(row => row.RowState != DataRowState.Deleted &&
                                                                         row.RowState != DataRowState.Detached &&
                                                                         row[filterField].Equals(filterVal)).ToArray<DataRow>();
                   }
                   // When several rows match, only the first is read.
                   if (filteredRows.Length != 0)
                   {
                      DataRow dr = filteredRows[0];
                      controlValue = dr[fieldName];
                   }

               }
               else
               {
                  // With no filter, the first row that is not deleted or detached is used.
                  DataRow firstRow = dataTable.AsEnumerable().FirstOrDefault(row => row.RowState != DataRowState.Deleted &&
                                                                                   row.RowState != DataRowState.Detached);
                  if (firstRow != null)
                  {
                     controlValue = firstRow[fieldName];
                  }
               }
            }

            return controlValue;
        }

        #endregion      

    }
}
