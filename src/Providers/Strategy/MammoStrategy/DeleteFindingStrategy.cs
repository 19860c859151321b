/*
 * Deletes the finding selected in the findings grid when the delete button is pressed, unless its
 * CAN_DELETE holds a value other than "Y", in which case a message box reports that the approved
 * finding can't be deleted. After a delete it moves the grid to a neighbouring row. If no rows
 * remain, it disables and clears the grid's linked items instead. It then renumbers the remaining
 * FINDING rows, reactivates parent tabs, reloads the data window and recalculates final
 * recommendations through MammoHelper. LoadParameters must be called first to build the
 * control-to-name lookup that identifies the sender.
 */
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Logging;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    [RequiredParameter("FINDINGS_GRID", typeof(DataGridTable))]
    [RequiredParameter("DELETE_BUTTON", typeof(Button))]
    class DeleteFindingStrategy : IStrategy
    {
        private Dictionary<string, Control> mParametersByParamName = null;
        private Dictionary<Control, string> mParametersByControl = null;

        public void PerformStrategy(Velneto.RISr2.DataWindow.DataWindowBase.DataWindow dw, Control sender)
        {
            Logger.Log(124145, "DeleteFindingStrategy");

            string param = mParametersByControl[sender];

            // Only the delete button acts; any other sender returns without writing the closing
            // log entry.
            if (param == "DELETE_BUTTON")
            {
                // Grab grid and get drv
                DataGridTable grid = (DataGridTable)mParametersByParamName["FINDINGS_GRID"];
                CurrencyManager cmForObs = (CurrencyManager)grid.BindingContext[grid.DataSource];
                if (cmForObs.Count == 0)
                {
                    Logger.Log(124147, "DeleteFindingStrategy - row not selected in findings grid");
                    return;
                }
                DataRowView selectedFindingDrv = (DataRowView)cmForObs.Current;
                if (selectedFindingDrv == null)
                {
                    Logger.Log(124147, "DeleteFindingStrategy - row not selected in findings grid");
                    return;
                }
                
                // A null CAN_DELETE counts as deletable; only a non-null value other than "Y"
                // blocks the delete.
                if (selectedFindingDrv.Row.IsNull("CAN_DELETE") || selectedFindingDrv["CAN_DELETE"].ToString() == "Y")
                {
                    Logger.Log(124148, "DeleteFindingStrategy - deleting row");
                    //Delete drv from grid
                    if (cmForObs.Position == -1) return;
                    // The position is saved before Delete because removing the row changes the
                    // currency manager's count and can move its position.
                    int delIndex = cmForObs.Position;
                    selectedFindingDrv.Row.Delete();
                    //Select other row
                    if (cmForObs.Count > 0)
                    {
                        // With three rows, deleting index 0 leaves two rows and index 0 now holds
                        // the former second row. Deleting index 2 leaves two rows, so 2 is out of
                        // range and the selection wraps to row 0.
                        if (delIndex < cmForObs.Count)
                        {
                            cmForObs.Position = delIndex;
                        }
                        else
                        {
                            cmForObs.Position = 0;
                        }
                        grid.Select(cmForObs.Position);
                    }
                    else
                    {
                        //If no rows left LoadLinkedItems() does not fire, disable fields
                        if (dw != null)
                        {
                            dw.mLinkedDataTable.SetLinkedItemsEnabled(grid,grid.Name, false);
                            dw.mLinkedDataTable.ClearLinkedItems(grid, grid.Name);
                        }
                    }
                    //Rebuild finding num field
                    FindingDetail findingDetail = (FindingDetail)dw.mHashDataSets["FINDINGDETAIL"];
                    // Renumbering runs after the delete, so the removed row no longer takes a
                    // number.
                    RebuildFindingsNum(findingDetail);
                                        
                    //Turn on the tabs as needed
                    if (dw != null)
                    {
                        // These run after renumbering, so the reload and the recommendation
                        // calculation below see the compacted FINDING_NUMBER values.
                        dw.DoParentTabActivation();
                        dw.LoadData();
                    }
                    
                    MammoHelper helper = new MammoHelper();
                    helper.CalculateFinalRecommendations(dw.mHashDataSets);
                }
                else
                {
                    Velneto.RISr2.r2Common.Controls.MessageBoxCS.Show("The selected finding was approved and can not be deleted",
                        "Finding can not be deleted", MessageBoxButtons.OK);
                }
                Logger.Log(124146, "DeleteFindingStrategy");
            }
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;
            mParametersByControl = new Dictionary<Control, string>();
            foreach (string paramName in mParametersByParamName.Keys)
            {
                // The reverse map lets PerformStrategy resolve a sender to its parameter name; a
                // control registered under two names would make Add throw.
                mParametersByControl.Add(mParametersByParamName[paramName], paramName);
            }
        }

        private void RebuildFindingsNum(FindingDetail findingDetail)
        {
            int findingNum = 1;
            // An empty filter with CurrentRows returns every non-deleted FINDING row sorted by its
            // existing number, so relative order is kept: numbers 1, 2, 4 left after deleting 3
            // become 1, 2, 3.
            FindingDetail.FINDINGRow[] findingRows = (FindingDetail.FINDINGRow[])findingDetail.FINDING.Select(string.Empty,"FINDING_NUMBER ASC", DataViewRowState.CurrentRows);
            foreach (FindingDetail.FINDINGRow findingRow in findingRows)
            {
                findingRow.FINDING_NUMBER = findingNum;
                ++ findingNum;
            }
        }
    }
}
