/*
 * Runs the inherited import-button strategy, then checks whether the grid named DataGridToCount
 * holds at least one real row. If it does, ControlToCheck is set and committed: a radio button
 * gets the value its data window field reports, and a checkbox gets "Y". That value is then copied
 * into the panel, and the visual alert control is reloaded.
 */
using System;
using System.Data;

using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.r2Common.Controls;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.IsraelMammoStrategy
{
	[RequiredParameterAttribute("DataGridToCount", typeof(DataGridTable))]
	[RequiredParameterAttribute("ControlToCheck", typeof(Control))]
	[RequiredParameterAttribute("PanelToSetValueForEnable", typeof(Panel))]
	[RequiredParameterAttribute("VisualAlertControl", typeof(Control))]

	//This class handle:[REQ-14194][REQ-14550] to make import button enable when concurrent exam count is greater than 0
	//and check the concurrent exam radio button and set flag in panel to enable.
	public class ImportDataStrategyISMMStrategy : ImportDataButton
	{
		public override void PerformStrategy(DataWindow dw, Control sender)
		{
			base.PerformStrategy(dw, sender);
			if(_mParametersByParamName.ContainsKey("DataGridToCount"))
			{
				DataGridTable gridTableName = _mParametersByParamName["DataGridToCount"] as DataGridTable;
				// A row counts as real if the grid has no automatic row addition, or has no
				// automatic new row, or shows more than one row; with an automatic blank row and
				// Count 1, nothing happens.
				if(gridTableName != null && gridTableName.DataSource is DataView && (gridTableName.DataSource as DataView).Count > 0 && ((!gridTableName.IsAutomaticRowAdditionSupported) || (gridTableName.IsAutomaticRowAdditionSupported && (!gridTableName.HasAutomaticNewRow || ((gridTableName.DataSource as DataView).Count > 1)))))
				{
					if(_mParametersByParamName.ContainsKey("ControlToCheck"))
					{
						RadioButton ctrlRadioBtn = _mParametersByParamName["ControlToCheck"] as RadioButton;
						if(ctrlRadioBtn != null)
						{
							// The same value is written to the radio button and reused for the
							// panel, so the two stay in step.
							string strValueToSet = dw.fieldInfoProvider.GetItemValue(ctrlRadioBtn);
							ControlHelper.SetValue(ctrlRadioBtn, strValueToSet);
							dw.CommitChanges(ctrlRadioBtn);
							if(_mParametersByParamName.ContainsKey("PanelToSetValueForEnable"))
							{
								Panel panel = _mParametersByParamName["PanelToSetValueForEnable"] as Panel;
								if(panel != null)
								{
									ControlHelper.SetValue(panel,strValueToSet);									
								}
							}
						}						
						// A ControlToCheck that is neither a RadioButton nor a CheckBox gets no
						// value, but the alert control is still reloaded.
						CheckBox ctrlCheckbox = _mParametersByParamName["ControlToCheck"] as CheckBox;
						if(ctrlCheckbox != null)
						{
							string strValueToSet = "Y";
							ControlHelper.SetValue(ctrlCheckbox, strValueToSet);
							dw.ctr_LostFocus(ctrlCheckbox, new System.EventArgs() );
							dw.CommitChanges(ctrlCheckbox);
							if(_mParametersByParamName.ContainsKey("PanelToSetValueForEnable"))
							{
								Panel panel = _mParametersByParamName["PanelToSetValueForEnable"] as Panel;
								if(panel != null)
								{
									ControlHelper.SetValue(panel,strValueToSet);									
								}
							}
						}
						if(_mParametersByParamName.ContainsKey("VisualAlertControl"))
						{
							// The alert control is reloaded through its own parent data window,
							// which need not be dw.
							DataWindow dwVisulaAlertControl = ControlHelper.FindParentDataWindow(_mParametersByParamName["VisualAlertControl"]);
							dwVisulaAlertControl.LoadControl(_mParametersByParamName["VisualAlertControl"]);
						}
					}
				}
			}
		}

		private void dw_AfterDataLoaded(object sender, System.EventArgs e)
		{
		}
	}
}
