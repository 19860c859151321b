using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.CriticalResultsNotificationStrategy
{
    /// <summary>
    /// This strategy will set the appropriate delivery method to all recipients in the critical results
    /// </summary>
    [RequiredParameter("TRIGGER_CONTROL", typeof(Control))]
    [RequiredParameter("DEST_DELIVERY_METHOD", typeof(TextBox))]
    internal class SetDeliveryMethodToAllRecipientsStrategy : IStrategy
    {
        /// <summary>
        /// PerformStrategy Method
        /// This method triggered by a strategy, checks the Delivery Methods and sets
        /// the appropriate delivery method to all recipients in the current message.
        /// </summary>
        /// <param name="dw"></param>
        /// <param name="sender"></param>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            if (mParametersByControl.ContainsKey(sender) && mParametersByControl[sender] == "TRIGGER_CONTROL")
            {
                MessagingDetail dsMessagingDetail = (MessagingDetail)dw.mHashDataSets["MESSAGINGDETAIL"];

                if (dsMessagingDetail.MESSAGE.Count > 0)
                {
                    decimal deliveryMethodKey = new decimal(-1, -1, -1, true, 0);
                    decimal messagePriorityKey = decimal.MinusOne;
                    if (!dsMessagingDetail.MESSAGE[0].IsNull(dsMessagingDetail.MESSAGE.MESSAGE_PRIORITY_KEYColumn))
                    {
                        messagePriorityKey = dsMessagingDetail.MESSAGE[0].MESSAGE_PRIORITY_KEY;
                    }

                    // CurrentRows skips deleted recipients. Each remaining recipient gets its own
                    // method and detail.
                    foreach (MessagingDetail.MESSAGE_RECIPIENTSRow row in (MessagingDetail.MESSAGE_RECIPIENTSRow[])dsMessagingDetail.MESSAGE_RECIPIENTS.Select("", "", DataViewRowState.CurrentRows))
                    {
                        deliveryMethodKey = CriticalResultsHelper.SetAppropriateDeliveryMethodToRecipient(row, DataSetContainer.fromArrayList(dw.mDataSets), messagePriorityKey);
                    }

                    

                    // The key shown is the one from the last recipient. With no recipients it
                    // stays the marker and the screen is left unchanged.
                    if (mParameters.ContainsKey("DEST_DELIVERY_METHOD") && deliveryMethodKey != new decimal(-1, -1, -1, true, 0))
                    {
                        //Show the delivery method in the screen
                        mParameters["DEST_DELIVERY_METHOD"].Text = deliveryMethodKey.ToString();
                    }
                    dw.RefreshControlCollections();
                }
            }
        }
        /// <summary>
        /// LoadParameters Method
        /// This method load the parameters of the strategy, including controls, from the sss file.
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;
            mParametersByControl = new Dictionary<Control, string>();
            foreach (string key in mParameters.Keys)
            {
                // This throws if two parameter keys share one control.
                mParametersByControl.Add(mParameters[key], key);
            }
        }
        private Dictionary<string, Control> mParameters = new Dictionary<string, Control>();
        private Dictionary<Control, string> mParametersByControl = new Dictionary<Control, string>();
    }
}
