/*
 * Flags recipient rows bound to a DataGridTable whose delivery details are missing. It returns a
 * Hashtable from grid row index to an untranslated message, or null when the grid or its data
 * source is null.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Collections;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using System.Data;

using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.r2Common.ControlIntercept;
namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Validation {
    class DeliveryDetailsValidator : AbstractGridRowsValidator {        
        public override Object Validate(Control ctr, Object value, List<DataSet> dataItems)
        {
            Hashtable result = new Hashtable();
            DataGridTable dg = (DataGridTable)ctr;
            if (dg == null || dg.DataSource == null)
                return null;
            // Rows are read through the CurrencyManager, so indexes follow the grid's current view
            // order.
            CurrencyManager cm = (CurrencyManager)dg.BindingContext[dg.DataSource]; 
            for (int i = 0; i < cm.Count; i++)
            {
                MessagingDetail.MESSAGE_RECIPIENTSRow messageRecipientRow =
                    (MessagingDetail.MESSAGE_RECIPIENTSRow)((DataRowView)cm.List[i]).Row;

                // Null, blank after trimming, or exactly NA after trimming all count as missing;
                // for example "  NA " is flagged but "na" is not, since the comparison is case
                // sensitive.
                if ((messageRecipientRow.IsDELIVERY_METHOD_DETAILNull() ||
                    messageRecipientRow.DELIVERY_METHOD_DETAIL.Trim() == String.Empty) || 
                    messageRecipientRow.DELIVERY_METHOD_DETAIL.Trim() == "NA") {  
                    if (!result.ContainsKey(i))
                    {
                        result.Add(i, "Recipient's delivery details cannot be empty");
                    }
                }
            }

            return result;
        }
    }
}
