using System;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.r2Common.Utils;



namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    /// <summary>
    /// Sets the order's justification status back to the configured required status, records the
    /// change in the history table, reloads the grid and flags changes.
    /// </summary>
    public class RequireJustificationButton : Button
    {
        protected override void OnClick(EventArgs e)
        {
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            // History is added before the control is reset so the reload shows the new status and
            // row.
            System.Collections.ArrayList allData = dw.dwc.GetActiveSets() as System.Collections.ArrayList;
            this.AddJustificationHistory(allData);
            dw.dwc.ResetControl();
            dw.dwc.LoadData(allData); //update grid with justification status reset back to "NeedsJustification"
            //Raise the Change status
            System.Reflection.MethodInfo ChangeEvent = typeof(DWContainer).GetMethod("dwTabs1_ChangesMade");
            if (ChangeEvent != null)
                ChangeEvent.Invoke(dw.dwc, new object[] { null, new EventArgs() });
        }

        private void AddJustificationHistory(System.Collections.ArrayList data)
        {
            int nJDI = GUIConfiguration.getInstance().OrderJustificationRequiredStatusKey;
            foreach (System.Data.DataSet ds in data)
            {
                if (ds is OrderDetail)
                {
                    OrderDetail dsOD = ds as OrderDetail;
                    // Assumes each order data set holds exactly one order row; only the first is
                    // changed.
                    decimal order_key = dsOD.ORDERS[0].ORDER_KEY;
                                        
                    decimal jid = 0;                    
                    OrderDetail.ORDER_JUSTIFICATION_HISTORYRow newRow = (OrderDetail.ORDER_JUSTIFICATION_HISTORYRow)
                        dsOD.ORDER_JUSTIFICATION_HISTORY.NewRow();
                    newRow.ORDER_KEY = order_key;
                    // The from-status is left unset when the order had none, since an empty value
                    // cannot be saved.
                    if(!dsOD.ORDERS[0].IsJUSTIFICATION_STATUS_KEYNull()) //we can't save empty DB value.
                       newRow.JUSTIFICATION_STATUS_KEY_FROM = dsOD.ORDERS[0].JUSTIFICATION_STATUS_KEY;
                    newRow.JUSTIFICATION_STATUS_KEY_TO = nJDI; //log that from now was set to jdi
                    
                    newRow.ACTION_DATETIME = System.DateTime.Now;
                    newRow.ACTION_RESOURCE_ID_KEY = UserContext.getInstance().resourceID_key;
                    newRow.JUSTIFICATION_REMARKS = "";
                    newRow.JUSTIFICATION_REASON_KEY = jid;

                    dsOD.ORDER_JUSTIFICATION_HISTORY.Rows.Add(newRow);
                    
                    //if we got her the user is sure he wants to reset the order to unprocessed
                    dsOD.ORDERS[0].JUSTIFIED_BY_RESOURCE_ID_KEY = UserContext.getInstance().resourceID_key;
                    //need to set back to false as otherwise the update function will try update the readonly columns and fail
                    dsOD.ORDERS.JUSTIFICATION_STATUS_KEYColumn.ReadOnly = false;
                    dsOD.ORDERS.JUSTIFIED_ON_DATEColumn.ReadOnly = false;


                    dsOD.ORDERS[0].JUSTIFICATION_STATUS_KEY = nJDI;
                    dsOD.ORDERS[0].JUSTIFIED_ON_DATE = System.DateTime.Now;

                    dsOD.ORDERS.JUSTIFICATION_STATUS_KEYColumn.ReadOnly = true;
                    dsOD.ORDERS.JUSTIFIED_ON_DATEColumn.ReadOnly = true;
                }
            }
        }
    }
}
