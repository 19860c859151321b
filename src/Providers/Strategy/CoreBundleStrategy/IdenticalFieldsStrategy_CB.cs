/*
 * Variant of the identical-fields copy that fills the destination only for a new order, seen as a
 * negative first ORDER_KEY, or when the DataWindow sits on a tab listed in its TabControl's Tag.
 * It hooks the destination's LostFocus rather than TextChanged for copying the value back to the
 * source.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.CoreBundleStrategy
{
    
     
    /// Checks if destCtr contains value if not set control from SourceCtr control
    [RequiredParameter("CONDITIONAL_CONTROL", typeof(Control))]
    class IdenticalFieldsStrategy_CB : IdenticalFieldsStrategy
    {
        public override void PerformStrategy(DataWindow dw, Control sender)
        {
            Control sourceCtrl = mParameters["SOURCE_CONTROL"];
            Control destCtr = mParameters["DESTINATION_CONTROL"];

            //check destination control's value in the dataset
            //check DW changed to Visible from invisible
            object destDsValue = GetControlValueAtDS(destCtr);
            OrderDetail od = (OrderDetail)mDW.GetDataSet("OrderDetail");
            // Reads ORDERS[0], so the OrderDetail dataset needs at least one order row; a
            // non-empty destination is never overwritten.
            if ((destDsValue == DBNull.Value || destDsValue == null) && (od.ORDERS[0].ORDER_KEY < 0 || IsDWChangedToVisible()))
            {
                //if DS value does not exist, look for the SOURCE_CONTROL value in the dataset
                object sourceDsValue = GetControlValueAtDS(sourceCtrl);
                if (sourceDsValue == DBNull.Value || sourceDsValue == null)
                    return;

                //validate the source values with a valid list
                string[] validValueList = this.mParameters["SOURCE_CONTROL_VALID_VALUE_LIST"].Text.Split('~');
                // Same rule as the base: an exact entry of the '~'-split list, or a list text of
                // exactly "*".
                if (Array.Exists(validValueList, ele => ele == sourceDsValue.ToString()) || mParameters["SOURCE_CONTROL_VALID_VALUE_LIST"].Text == "*")
                {
                    //set it in destinition control and update the dataset
                    EventHelper.UnRegisterEvent(mParameters["DESTINATION_CONTROL"], "LostFocus", new EventHandler(this.destCtr_TextChanged));
                    // LostFocus is detached around the write so the copy-back handler does not
                    // fire while the destination is being set.
                    ControlHelper.SetValue(destCtr, sourceDsValue);
                    mDW.SaveControlToDataset(destCtr);
                    mDW.CommitChanges(destCtr);
                    EventHelper.RegisterEvent(mParameters["DESTINATION_CONTROL"], "LostFocus", new EventHandler(this.destCtr_TextChanged));
                }
            }
            EventHelper.RegisterEvent(mParameters["DESTINATION_CONTROL"], "LostFocus", new EventHandler(this.destCtr_TextChanged));
        }

        private bool IsDWChangedToVisible()
        {
            bool isDWChgd = false;

            // When the DataWindow's grandparent is not a TabControl the result is false.
            TabControl tb = mDW.Parent.Parent as TabControl;
            if (tb != null)
            {
                // The Tag is read as a list of tab pages; the result is true only when the page
                // whose first control is this DataWindow appears in that list.
                List<TabPage> initialTabsVisibility = tb.Tag as List<TabPage>;
                foreach (TabPage tp in tb.TabPages)
                {
                    DataWindow dw = tp.Controls[0] as DataWindow;
                    if (dw != null && dw == mDW)
                    {
                        if (initialTabsVisibility.Contains(tp))
                        {
                            isDWChgd = true;
                            break;
                        }
                    }
                }
            }

            return isDWChgd;
        }
    }
}
