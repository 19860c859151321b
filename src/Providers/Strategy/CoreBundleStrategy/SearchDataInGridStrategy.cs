using System;
using System.Collections.Generic;

using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using System.Data;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using System.ComponentModel;
using System.Linq;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.CoreBundleStrategy
{
   /******************************************************** 
   * <important-notes>
   * 
   * 1- Stro_ID and VOM_ID fields values SHOULD be copied to 
   *    Text property of two textboxes for this Strategy               
   *    identified by SOURCE_CONTROL and ORDERED_BY_CONTROL
   *    names in have_lookup field    
   *    
   * 2- The strategy uses fields have_lookup defined table
   *    along with the stro_id and vom_id fields in 
   *    PAR_FLD table and xml files where used to find the
   *    value
   *    
   * 3- The Grid name (data grid table) for which this 
   *    strategy works should be defined in have_lookup
   *    field table in Procdare_Name
   *    
   *
   * 4-  Check with LOOKUP_TABLE schema
   * 
   *********************************************************/


   //source control
   [RequiredParameter("SEARCHED_GRID", typeof(DataGridTable))]
   [RequiredParameter("SEARCHED_COLUMN", typeof(TextBox))]

   // lookup table
   //
   [RequiredParameter("LOOKUP_DATA_SET", typeof(TextBox))]
   [RequiredParameter("LOOKUP_DATA_TABLE", typeof(TextBox))]
   [RequiredParameter("LOOKUP_COLUMN", typeof(TextBox))]
   [RequiredParameter("LOOKUP_FILTER_FIELD", typeof(TextBox))]
   [RequiredParameter("LOOKUP_FILTER_VALUE", typeof(TextBox))]

   
   //lookup results 
   [RequiredParameter("RESULT_CONTROL", typeof(TextBox))]

   //Optional parameters must be placed after required parameters (terible flaw in framework)

   [RequiredParameter("CHECKED_RESULT_CONTROL", typeof(CheckBox))]
   [RequiredParameter("PRESSED_BY_USER_TEXTBOX", typeof(TextBox))]
   public class SearchDataInGridStrategy : IStrategy
   {
      Dictionary<string, Control> mParameters;
   #region IStrategy Members

      public void PerformStrategy(DataWindow dw, Control sender)
      {
         //if this event was generated because of the change in checkbox result, this function should not be invoked again SYSLRSLTS 260048
         // OR  events on changes to the result control should be ignored, if the operator has excplicitly set the value
         if ((mParameters.ContainsKey("CHECKED_RESULT_CONTROL") && (sender == mParameters["CHECKED_RESULT_CONTROL"])) ||
             (mParameters.ContainsKey("PRESSED_BY_USER_TEXTBOX") && mParameters["PRESSED_BY_USER_TEXTBOX"].Text == "Y"))
         {
            return;  // Do not run the strategy.
         }
         else
         {
            SearchDataInGrid();
         }
      }

      public void LoadParameters(Dictionary<string, Control> parameters)
      {
         mParameters = parameters;

         DataGridTable dataGridTable = (DataGridTable)mParameters["SEARCHED_GRID"];
         // Re-apply strategy if the data grid change.
         EventHelper.RegisterEvent(dataGridTable, "DataSourceChanged", new EventHandler(DataGridChanged));
         EventHelper.RegisterEvent(dataGridTable, "CurrentCellChanged", new EventHandler(DataGridChanged));

         if (mParameters.ContainsKey("CHECKED_RESULT_CONTROL"))
         {
            CheckBox chkB = (CheckBox)mParameters["CHECKED_RESULT_CONTROL"];
            EventHelper.RegisterEvent(chkB, "Click", new EventHandler(CheckBoxClicked));

         }

      }

      /// <summary>
      /// A click marks the value as chosen by the user with "Y" and commits it. Later
      /// PerformStrategy calls then return early until SearchDataInGrid resets it to "N".
      /// </summary>
      public void CheckBoxClicked(object sender, EventArgs e)
      {
         // Indicate that the my CheckBox has been checked by user, the strategy has reason in to run again.
         if (mParameters.ContainsKey("PRESSED_BY_USER_TEXTBOX"))
         {
            ControlHelper.SetValue(mParameters["PRESSED_BY_USER_TEXTBOX"], "Y");
            ControlHelper.FindParentDataWindow(mParameters["PRESSED_BY_USER_TEXTBOX"]).CommitChanges(mParameters["PRESSED_BY_USER_TEXTBOX"]);
         }
      }

      /// <summary>
      /// Reached from several event types, hence the plain object/EventArgs signature. Each call
      /// registers row-delete, leave, focus and list-change handlers on the current view, so a
      /// rebound grid also gets them.
      /// </summary>
      public void DataGridChanged(object sender, EventArgs e)
      {
         //
         // get the new values
         //
         DataGridTable dataGridTable = (DataGridTable)mParameters["SEARCHED_GRID"];
         if (dataGridTable.DataSource is DataView)
         {

            EventHelper.RegisterEvent(((DataView)dataGridTable.DataSource).Table, "RowDeleted", new DataRowChangeEventHandler(DataGridChanged));
            EventHelper.RegisterEvent(dataGridTable, "Leave", new EventHandler(DataGridChanged));
            EventHelper.RegisterEvent(dataGridTable, "LostFocus", new EventHandler(DataGridChanged));
            EventHelper.RegisterEvent(((DataView)dataGridTable.DataSource), "ListChanged", new ListChangedEventHandler(DataGridChanged));
         }

         SearchDataInGrid();
      }

      private void SearchDataInGrid()
      {
         // Verify the PRESSED_BY_USER
         if (mParameters.ContainsKey("PRESSED_BY_USER_TEXTBOX"))
         {

            // PRESSED_BY_USER_TEXTBOX should be initialized with the value that assiciated with the sequal sql query,
            // by doing this it re-sets its state when user is navigating from Patient details to Study details
            if (ControlHelper.FindParentDataWindow(mParameters["PRESSED_BY_USER_TEXTBOX"]).mBlnInitalDataLoad)
            {
               // Take care of only one result control per xml. (Bug 267662 - Default Post Value GSPS).
               ControlHelper.FindParentDataWindow(mParameters["PRESSED_BY_USER_TEXTBOX"]).LoadControl(mParameters["PRESSED_BY_USER_TEXTBOX"]);
               if (mParameters["PRESSED_BY_USER_TEXTBOX"].Text == "Y")
                  return;
            }

         }

         //
         //get the new values
         //
         string strSearchedColumnName = ((TextBox)mParameters["SEARCHED_COLUMN"]).Text;
         string strLookupDataSet = ((TextBox)mParameters["LOOKUP_DATA_SET"]).Text;
         string strLookupDataTable = ((TextBox)mParameters["LOOKUP_DATA_TABLE"]).Text;
         string strLookupColumn = ((TextBox)mParameters["LOOKUP_COLUMN"]).Text;
         string strLookupFilterField = ((TextBox)mParameters["LOOKUP_FILTER_FIELD"]).Text;
         string strLookupFilterValue = ((TextBox)mParameters["LOOKUP_FILTER_VALUE"]).Text;

         //
         // Validate parmaters
         //
         if ((strSearchedColumnName != String.Empty) && (strLookupDataTable != String.Empty) && (strLookupDataSet != String.Empty) &&
             (strLookupColumn != String.Empty) && (strLookupFilterField != String.Empty) && (strLookupFilterValue != String.Empty))
         {

            // Assume no result
            int nResult = 0;

            //
            // get search grid
            //
            DataGridTable searchGrid = ((DataGridTable)mParameters["SEARCHED_GRID"]);

            //
            // Verfiy that the Grid is not empty.
            //
            DataView searchView = searchGrid.DataSource as DataView;
            if (searchView != null)
            {
               DataSet ds = RISDataStore.getInstance().getLookupTable(strLookupDataSet);
               if ((ds != null) && (ds.Tables.Contains(strLookupDataTable)))
               {
                  //
                  // get lookup result
                  //
                  EnumerableRowCollection<object> lookupResults = ds.Tables[strLookupDataTable].AsEnumerable().
                                                           Where(x => x.Field<string>(strLookupFilterField) == strLookupFilterValue).
                                                           Select(x => x.Field<object>(strLookupColumn));
                  //
                  // match result
                  //
                  EnumerableRowCollection<DataRow> results =
                     searchView.Table.AsEnumerable().
                                    Where( dataRow => dataRow.RowState != DataRowState.Deleted).
                                    Where(x => lookupResults.Contains(x.Field<object>(strSearchedColumnName)));
                  // Matching uses object equality, so the lookup and grid columns must hold values
                  // of the same type. For example, an int 5 does not match a long 5.
                  if (results.Count() > 0)
                  {
                     nResult = 1;
                  }
               }
            }
            //
            // Assign the result to the result control, update its value, so it would write the values to the dataset table.
            //
            ControlHelper.SetValue(mParameters["RESULT_CONTROL"], nResult.ToString());

            if (mParameters.ContainsKey("CHECKED_RESULT_CONTROL"))
            {
               if (nResult == 1)
               {
                  ControlHelper.SetValue(mParameters["CHECKED_RESULT_CONTROL"], "Y");
               }
               else
               {
                  ControlHelper.SetValue(mParameters["CHECKED_RESULT_CONTROL"], "N");
               }

               //
               // Since checkbox is bound to datatable, this string should be set in DataTable for DB commit.  Also, I need to 
               // mark this method executed  for a spesific case: "Pressed_By_User", therefore I've set this two values:
               // "CHECKED_RESULT_CONTROL" ==>  is used to set the "PRESSED_BY_USER_TEXTBOX" to "N"
               // "PRESSED_BY_USER_TEXTBOX" ==> is used as mentioned in... above
               //

               // Cue the internal code to pass up that checkbox was set to false (N)
               if (mParameters.ContainsKey("PRESSED_BY_USER_TEXTBOX"))
               {
                  // Resets the user flag after an automatic result, so a later click is needed to
                  // lock the value again.
                  ControlHelper.SetValue(mParameters["PRESSED_BY_USER_TEXTBOX"], "N");
               }
            }
            // All three controls are committed after being set, so the bound dataset receives the
            // result, the Y/N value and the reset flag.
            ControlHelper.FindParentDataWindow(mParameters["RESULT_CONTROL"]).CommitChanges(mParameters["RESULT_CONTROL"]);
            if (mParameters.ContainsKey("CHECKED_RESULT_CONTROL"))
            {
               ControlHelper.FindParentDataWindow(mParameters["CHECKED_RESULT_CONTROL"]).CommitChanges(mParameters["CHECKED_RESULT_CONTROL"]);
            }
            if (mParameters.ContainsKey("PRESSED_BY_USER_TEXTBOX"))
            {
               // This may be unnecessary but just in case...
               ControlHelper.FindParentDataWindow(mParameters["PRESSED_BY_USER_TEXTBOX"]).CommitChanges(mParameters["PRESSED_BY_USER_TEXTBOX"]);
            }
         }
      }
   }
   #endregion


}
