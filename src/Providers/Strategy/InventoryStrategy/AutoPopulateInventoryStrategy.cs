using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.InventoryStrategy
{
	[RequiredParameterAttribute("TxtBoxStrategyHelper", typeof(TextBox))]
	[RequiredParameterAttribute("TextBoxSearch", typeof(Control))]
	[RequiredParameterAttribute("AddButton", typeof(Button))]
	[RequiredParameterAttribute("DeleteButton", typeof(Button))]
	[RequiredParameterAttribute("Studies", typeof(DataGrid))]
	[RequiredParameterAttribute("RepeatingView", typeof(Control))]
	[RequiredParameterAttribute("AutoPopulate", typeof(Button))]

	// Handles:  [400-20550-48117]
	// 
	// This strategy automatically populates inventory items based on PPS procedures
	// applies to PPS Detail window and Through-the-Protocol Pre-Reg window

	// USAGE:
	// This strategy currently makes the assumption that a Textbox strategy helper
	// will trigger the correct regeneration of item key lists based on a protocol.
	// 
	// Adding a new procedure calls the strategy helper.
	// Deleting a procedure in a list triggers the textbox strategy helper (includes losing focus and refreshing).
	// Searching Procedures for a particular procedure triggers the strategy helper.
	// Refreshing the Procedure List.
	internal class AutoPopulateInventoryStrategy : IStrategyOnLoadAndClearable, IStrategy    // the class name of this instance and the corresponding *.cs file name
	{
		#region Private Members
		private Dictionary<string, Control> _mParametersByParamName = null;
		private Dictionary<Control, string> _mParametersByControl = null;
		private List<int> _newlyAddedRowsList = null;
		private string _myPreviousCheckString = null;
        private bool showNoticeMsgToUser=false;
		#endregion

        /// <summary>
        /// empty implementation for authentcated after login
        /// </summary>
        public void OnLoad()        
        {
        }
		/// <summary>
		/// Clear states for cross patient navigation
		/// </summary>
		public void ClearState()
		{
			_myPreviousCheckString = null;
            _newlyAddedRowsList = null;
			bIsSingleDocumentation = false;
		}
        /// <summary>
        /// Static, so once set by any instance it stays true for every instance until ClearState
        /// resets it.
        /// </summary>
        private static Boolean bIsSingleDocumentation = false;

		/// <summary>
		/// This method is responsible for executing this strategy.
		/// 
		/// The strategy can be executed from several different contexts:
		///		1. loadControl() - When we come back to the PPS Detail page.
		///		2. When we are called by the Textbox Strategy Helper.
		///	
		///	USAGEs:
		///	
		///	1. To get the protocol strategy to rebuild the list, just call the strategy helper.
		/// 2. To re-examine the area we rebuild on loadControl.  IE not only rebuilding the list, but
		///		re-evaluating.
		///	</summary>
		/// <param name="dw">The DataWindow</param>
		/// <param name="sender">The control executing us now</param>
		public void PerformStrategy(DataWindow dw, Control sender) // called anytime control value changes
		{           
			// If the PPS detail data set isn't there, quietly return.
            PPSDetail dsPpsDetail = null;
            if (dw.mHashDataSets["PPSDETAIL"] != null)
            {
                dsPpsDetail = (PPSDetail)dw.mHashDataSets["PPSDETAIL"];
            }
            else
            {                
                return;
            }

            Control parentWin = ControlHelper.FindParentForm(_mParametersByParamName["RepeatingView"]);
            if (parentWin != null)
            {
                // Only the ContextAwareDocumentation form switches to single-documentation mode;
                // nothing here sets it back to false except ClearState.
                if (parentWin.Name == "ContextAwareDocumentation")
                {
                    bIsSingleDocumentation = true;
                }
            }


            
            showNoticeMsgToUser = UserPreferenceContainer.getInstance().InventoryItemsShowNotice;
            if (null == _newlyAddedRowsList)
                _newlyAddedRowsList = new List<int>();
            // The first run records the current procedures as the baseline, so an unchanged list
            // on load does not trigger a rebuild.
            if (null == _myPreviousCheckString)
                Update_myPreviousCheckString(dsPpsDetail);
            if (bIsSingleDocumentation == true)
            {
                if (dsPpsDetail.PPS[0].IsINV_AUTO_POPULATE_FLAGNull())
                {
                    dsPpsDetail.PPS[0].INV_AUTO_POPULATE_FLAG = "N";
                }
            }
            else
            {
                // In multi-procedure mode a single null flag resets every PPS row to "N", keeping
                // all rows on one flag value.
                List<string> autoPopfalgList = dsPpsDetail.PPS.AsEnumerable().Select(p => p.Field<string>(dsPpsDetail.PPS.INV_AUTO_POPULATE_FLAGColumn.ColumnName)).ToList();

                if (autoPopfalgList.Contains(null))
                {
                    foreach (PPSDetail.PPSRow r in dsPpsDetail.PPS)
                    {
                        r.INV_AUTO_POPULATE_FLAG = "N";
                    }
                }
            }
			// Dispatch relies on every sender being a registered parameter control; any other
			// control throws KeyNotFoundException.
			switch(_mParametersByControl[sender])
			{
				case "RepeatingView":  // Do our job -- REPEAT: Refresh and Delete generate repeating view events.
					TryToAutoPopulateInventoryItems(dw, dsPpsDetail);					
					break;
				case "AutoPopulate":  // Auto populate inventory item list once pressed
					
                        AutoPopulateInventoryItems(dw, dsPpsDetail);
										
					// After a manual rebuild the baseline is refreshed so the next repeating-view
					// event does not rebuild again.
					Update_myPreviousCheckString(dsPpsDetail);
					break;
				case "TextBoxSearch":   // Procedure search for a specific procedure, do our job
					// Get some things we will need below.
					DataGridTable dataGridProc = (DataGridTable)_mParametersByParamName["Studies"];
					Inventory dsInventory = (Inventory)RISDataStore.getInstance().getLookupTable("INVENTORY");

					DataRowView drv = null;
					if (dataGridProc.DataSource != null)
					{
						CurrencyManager cmg = (CurrencyManager)dataGridProc.BindingContext[dataGridProc.DataSource];
						if (cmg.Position > -1)
							drv = (DataRowView)cmg.Current;
					}

					if (drv == null)
						break;

					// Rows added by the Add button are tracked by SEQUENCE_ID, so a new procedure
					// only appends its items and keeps user edits to the existing list.
					PPSDetail.PPS_ITEMRow[] _ppsItems = (PPSDetail.PPS_ITEMRow[])dsPpsDetail.PPS_ITEM.Select("SEQUENCE_ID = '" + drv["SEQUENCE_ID"] + "'");
					if (_ppsItems.Length > 0)
					{
						if (_newlyAddedRowsList.Contains((int)_ppsItems[0].SEQUENCE_ID))
						{
							// when adding a NEW procedure, we don't want to wipe away user changes, so just add the new 
							// inventory items.
							TryToPopulateInventoryItemsAccordingToProcedure(dsInventory, dsPpsDetail, _ppsItems[0]);
							_newlyAddedRowsList.Remove((int)_ppsItems[0].SEQUENCE_ID);
						}
						else
							TryToAutoPopulateInventoryItems(dw, dsPpsDetail);
					}
					break;
				case "AddButton":		// Indicate the "New Proc" row
					// This code handles: [400-10385-29530]
					_newlyAddedRowsList.Add((int)dsPpsDetail.PPS_ITEM[dsPpsDetail.PPS_ITEM.Count-1].SEQUENCE_ID);
					break;
				case "DeleteButton":	// Indicate the deleted guy.
					// Handles:  [400-10385-29528]
					bool bFoundDeletedRow = true;
					int iDeletedId = 0;
					// The deleted row is the first tracked ID with no live PPS_ITEM row; if none
					// is found, iDeletedId stays 0 and Remove fails, so the full list is rebuilt.
					foreach (int lookFor in _newlyAddedRowsList)
					{
						bFoundDeletedRow = true;
						foreach (PPSDetail.PPS_ITEMRow r in dsPpsDetail.PPS_ITEM)
						{
							if (((DataRow)r).RowState != DataRowState.Deleted)
							{
								if (lookFor == (int)r.SEQUENCE_ID)
								{
									bFoundDeletedRow = false;
									break;
								}
							}
						}
						if (bFoundDeletedRow)
						{
							iDeletedId = lookFor;
							break;
						}
					}

					if (!_newlyAddedRowsList.Remove(iDeletedId))
						TryToAutoPopulateInventoryItems(dw, dsPpsDetail);	// if working with an existing row, redo the inventory list.
					break;
				case "TxtBoxStrategyHelper":  // Check strategy helper control, if we got called set the proper value in this box.
					// Auto population runs only on the first switch from "N" to "Y"; once the flag
					// is "Y" further helper calls do nothing.
					if (dsPpsDetail.PPS[0].INV_AUTO_POPULATE_FLAG == "N")
					{
						if (bIsSingleDocumentation == true)
						{
							dsPpsDetail.PPS[0].INV_AUTO_POPULATE_FLAG = "Y";
						}
						else
						{
							foreach (PPSDetail.PPSRow r in dsPpsDetail.PPS)
							{
								r.INV_AUTO_POPULATE_FLAG = "Y";
							}
						}
						AutoPopulateInventoryItems(dw, dsPpsDetail);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// This method builds a check string of the procedures currently on the PPS.
		/// </summary>
		/// <param name="pps">The PPSDetail dataset we are working with.</param>
		/// <returns>The procedure code keys of all non-deleted PPS_ITEM rows, comma terminated.</returns>
		private string GetProcedureString(PPSDetail pps)
		{
			string procedureCheckString = "";
			foreach (PPSDetail.PPS_ITEMRow procName in pps.PPS_ITEM)
			{
				//defect fic - ignoring deleted rows.
                if (((DataRow)procName).RowState != DataRowState.Deleted)
                {
                    if (procName["procedure_code_key"] is System.DBNull)
                    {
                        // if Procedure cod key is not entered, don't do anything.
                        continue;
                    }

                    // in case of single documentation we need to regenerate the inventory only after we have the pps key.
                    // so, until now, we will only check the procedure codes for this pps key                
                    if (bIsSingleDocumentation == true && procName.PPS_KEY != pps.PPS[0].PPS_KEY)
                        continue;

                    // Example: keys 12 and 40 give "12,40,"; order matters, so reordering the same
                    // procedures counts as a change.
                    procedureCheckString += procName.PROCEDURE_CODE_KEY + ","; // not very timesaving or efficient but ok for now.
                }
			}
			return procedureCheckString;
		}

		private bool DoInventoryAlreadyPopulated(PPSDetail pps)
		{
			string procedureCheckString = GetProcedureString(pps);
			return (procedureCheckString.Equals(_myPreviousCheckString));
		}
		private void Update_myPreviousCheckString(PPSDetail pps)
		{
			_myPreviousCheckString = GetProcedureString(pps);
		}

        private void TryToAutoPopulateInventoryItems(DataWindow dw, PPSDetail ppsDetail)
        {
            if (!DoInventoryAlreadyPopulated(ppsDetail))
            {
                int oldRowCount = ppsDetail.INVENTORY_ITEMS.Rows.Count;
                AutoPopulateInventoryItems(dw, ppsDetail);
                // The notice is shown only if the list held or now holds items; rebuilding an
                // empty list to empty stays silent.
                if (true == showNoticeMsgToUser && (oldRowCount != 0 || ppsDetail.INVENTORY_ITEMS.Rows.Count != 0))
                {
                    MessageBoxCS.Show("Inventory Items were regenerated. Manual changes may be required.",
                        "Vue RIS",
                        MessageBoxButtons.OK);
                }
                Update_myPreviousCheckString(ppsDetail);
            }
        }

		private void TryToPopulateInventoryItemsAccordingToProcedure(Inventory dsInventory, PPSDetail ppsDetail, PPSDetail.PPS_ITEMRow ppsRow)
		{
			if (!DoInventoryAlreadyPopulated(ppsDetail))
			{
				PopulateInventoryItemsAccordingToProcedure(dsInventory, ppsDetail, ppsRow);
				Update_myPreviousCheckString(ppsDetail);
			}
		}

		private static void AutoPopulateInventoryItems(DataWindow dw, PPSDetail ppsDetail)
		{
			// First clear the inventory item list.
			for (int i = ppsDetail.INVENTORY_ITEMS.Count - 1; i >= 0; i--)
			{
				PPSDetail.INVENTORY_ITEMSRow r = ppsDetail.INVENTORY_ITEMS[i];
				((DataRow)r).Delete();
			}

			Inventory dsInventory = (Inventory)RISDataStore.getInstance().getLookupTable("INVENTORY");

			foreach (PPSDetail.PPS_ITEMRow itemRow in ppsDetail.PPS_ITEM)
			{
				// in case of single documentation we need to regenerate the inventory only after we have the pps key.
				// so, until now, we will only check the procedure codes for this pps key
				if (bIsSingleDocumentation == true && itemRow.PPS_KEY != ppsDetail.PPS[0].PPS_KEY)
					continue;

				PopulateInventoryItemsAccordingToProcedure(dsInventory, ppsDetail, itemRow);						
			}
		}

		private static void PopulateInventoryItemsAccordingToProcedure(Inventory dsInventory, PPSDetail ppsDetail, PPSDetail.PPS_ITEMRow ppsRow)
		{
			//defect fic - ignoring deleted rows.
			if (((DataRow)ppsRow).RowState != DataRowState.Deleted)
			{
				if (ppsRow["procedure_code_key"] is System.DBNull) // defect fix: do not add Inventory Items if Procedure Code Key is not entered
					return;
				
				PPSDetail.PPS_ITEMRow ppsItemInController = ppsRow;

				// Assumes a PPS row exists for the item's PPS_KEY; ppsRows[0] throws otherwise.
				PPSDetail.PPSRow[] ppsRows = (PPSDetail.PPSRow[])ppsDetail.PPS.Select(ppsDetail.PPS_ITEM.PPS_KEYColumn.ColumnName + " = " + ppsItemInController.PPS_KEY.ToString());
                List<decimal> dlRecipeKeysByModalityAndProc = GetRecipeByModalityAndProc(dsInventory, ppsRows[0].MODALITY_KEY, ppsItemInController.PROCEDURE_CODE_KEY);

				foreach (decimal recipeKey in dlRecipeKeysByModalityAndProc)
				{
					Inventory.INVENTORY_ITEM_X_RECIPERow[] items = (Inventory.INVENTORY_ITEM_X_RECIPERow[])dsInventory.INVENTORY_ITEM_X_RECIPE.Select(dsInventory.INVENTORY_ITEM_X_RECIPE.INVENTORY_RECIPE_KEYColumn + " = '" + recipeKey + "'");

					foreach (Inventory.INVENTORY_ITEM_X_RECIPERow item in items)
					{
						PPSDetail.INVENTORY_ITEMSRow[] foundInvItems = (PPSDetail.INVENTORY_ITEMSRow[])ppsDetail.INVENTORY_ITEMS.Select(ppsDetail.INVENTORY_ITEMS.ITEM_KEYColumn + " = '" + item.INVENTORY_ITEM_KEY + "' and " + ppsDetail.INVENTORY_ITEMS.PPS_KEYColumn + " = '" + ppsRows[0].PPS_KEY + "'");

						// An item from several recipes is merged into one row per item and PPS;
						// example: amounts 2 then 3 give QTY 5 and COST 5 times DEFAULT_COST.
						if (foundInvItems.Length > 0)
						{
							if (!item.IsAMOUNTNull())
							{
								foundInvItems[0].QTY += item.AMOUNT;
							}
							else
							{
								// A recipe line with no AMOUNT counts as one unit.
								foundInvItems[0].QTY++;
							}
							Inventory.INVENTORY_ITEMRow inventoryItemRow = dsInventory.INVENTORY_ITEM.FindByINVENTORY_ITEM_KEY(item.INVENTORY_ITEM_KEY);						
                            foundInvItems[0].COST = inventoryItemRow.DEFAULT_COST * foundInvItems[0].QTY;
						}
						else
						{
							PPSDetail.INVENTORY_ITEMSRow newInvRow = ppsDetail.INVENTORY_ITEMS.NewINVENTORY_ITEMSRow();

							newInvRow.ITEM_KEY = item.INVENTORY_ITEM_KEY;
							if (!item.IsAMOUNTNull())
							{
								newInvRow.QTY = (decimal)item.AMOUNT;
							}
							else
							{
								newInvRow.QTY = 1;
							}
							newInvRow.PPS_KEY = ppsRows[0].PPS_KEY;

							// Search for default room
                            Modality ds = (Modality)RISDataStore.getInstance().getLookupTable("MODALITY");
        					Modality.MODALITYRow drow = ds.MODALITY.FindByMODALITY_KEY(ppsRows[0].MODALITY_KEY);
							// The room comes from the modality's default; without one the row
							// keeps no room.
							if(!drow.IsINVENTORY_ROOM_KEYNull())
								newInvRow.INVENTORY_ROOM_KEY = drow.INVENTORY_ROOM_KEY;

							newInvRow.SetCOMMENTSNull();
							Inventory.INVENTORY_ITEMRow inventoryItemRow = dsInventory.INVENTORY_ITEM.FindByINVENTORY_ITEM_KEY(item.INVENTORY_ITEM_KEY);						
							newInvRow.ITEM_DESCRIPTION = inventoryItemRow.DESCRIPTION;
							newInvRow.COST = inventoryItemRow.DEFAULT_COST * newInvRow.QTY;						
							ppsDetail.INVENTORY_ITEMS.AddINVENTORY_ITEMSRow(newInvRow);
						}
					}
				}
			}
		}

        public static List<decimal> GetRecipeByModalityAndProc(Inventory dsInventory, decimal dModalityKey, decimal dProcedureCodeKey)
        {
            Modality DSModality = new Velneto.RISr2.Datastore.WebReference.Modality();
            DSModality = (Velneto.RISr2.Datastore.WebReference.Modality)
                RISDataStore.getInstance().getLookupTable(DSModality.DataSetName);

            Modality.MODALITYRow rowModality = DSModality.MODALITY.FindByMODALITY_KEY(dModalityKey);

            string strOrgHier = string.Empty;

            if (rowModality != null)
            {
                strOrgHier = OrganizationStructureHelper.GetOrgHeirarchyFromSon(rowModality.ORG_STRUCTURE_KEY);
            }

            // The org hierarchy is split on ", " and searched in that order, so the first level
            // with matching recipes wins.
            List<string> lstOrgs = strOrgHier.Split(new String[] { ", " },StringSplitOptions.None).ToList();

            //Insert second loop at end of 1st loop for missing row
            lstOrgs.Add(string.Empty);

            Inventory.INVENTORY_RECIPE_X_PROCRow[] rows = (Inventory.INVENTORY_RECIPE_X_PROCRow[])dsInventory
                .INVENTORY_RECIPE_X_PROC
                .Select(dsInventory.INVENTORY_RECIPE_X_PROC.PROCEDURE_CODE_KEYColumn.ColumnName + " = '" + dProcedureCodeKey + "'");

            List<decimal> dlRecipeKeysByProc = rows.Select(x=>x.Field<decimal>(dsInventory.INVENTORY_RECIPE_X_PROC.INVENTORY_RECIPE_KEYColumn.ColumnName)).ToList();
            #region find out recipe key based on modality and procedure code
            // A procedure with no recipe links always yields an empty list, so no items are added
            // for it.
            if (dlRecipeKeysByProc.Count > 0)
            {
                foreach (string strCurrOrgStr in lstOrgs)
                {
                    IEnumerable<Inventory.INVENTORY_RECIPERow> drINVENTORY_RECIPEs = from Inventory.INVENTORY_RECIPERow drINVENTORY_RECIPE in dsInventory.INVENTORY_RECIPE
                                                                                 where
                                                                                     ((strCurrOrgStr.IsNullEmptyOrSpaces())
                                                                                     && drINVENTORY_RECIPE.IsORG_STRUCTURE_KEYNull()
                                                                                     ||
                                                                                       !drINVENTORY_RECIPE.IsORG_STRUCTURE_KEYNull()
                                                                                       &&
                                                                                       drINVENTORY_RECIPE.ORG_STRUCTURE_KEY.ToString()
                                                                                           == strCurrOrgStr)
                                                                                           && dlRecipeKeysByProc.Contains(drINVENTORY_RECIPE.INVENTORY_RECIPE_KEY)
                                                                                 select drINVENTORY_RECIPE;

                    if (drINVENTORY_RECIPEs.Count() > 0)
                    {
                        return drINVENTORY_RECIPEs.Select(x => x.Field<decimal>(dsInventory.INVENTORY_RECIPE.INVENTORY_RECIPE_KEYColumn.ColumnName)).ToList();
                    }
                }
            }

            #endregion find out recipe key based on modality and procedure code
            return new List<decimal>();
        }
		#region Strategy Initialization
		public void LoadParameters(Dictionary<string, Control> parameters)
		{
			// Save the parameter list.
			_mParametersByParamName = parameters;
			_mParametersByControl = new Dictionary<Control, string>();

			// Since we need to respond to two controls, revert the parameters dictionary into a form that we can use.
			IEnumerator<string> enumKeys = _mParametersByParamName.Keys.GetEnumerator();
			while (enumKeys.MoveNext())
			{
				// Each control must appear once among the parameters; a control bound to two names
				// makes Add throw.
				_mParametersByControl.Add(_mParametersByParamName[enumKeys.Current], enumKeys.Current);
			}
		}
		#endregion




	}
}
