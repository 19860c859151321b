using System.Windows.Forms;
using System.Collections.Generic;
using Velneto.RISr2.Datastore.WebReference;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.CriticalResultsNotificationStrategy
{
    /// <summary>
    /// This strategy will find the appropriate delivery method of the critical results message and show it
    /// </summary>
    [RequiredParameter("STRATEGY_TRIGGER", typeof(Control))]
    [RequiredParameter("DEST_DELIVERY_METHOD", typeof(TextBox))]
    internal class SetDeliveryMethodStrategy : IStrategy
    {
        /// <summary>
        /// PerformStrategy Method
        /// This method triggered by a strategy, checks the Delivery Methods and shows
        /// the appropriate delivery method of the current message.
        /// </summary>
        /// <param name="dw"></param>
        /// <param name="sender"></param>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            if (mParametersByControl.ContainsKey(sender) && mParametersByControl[sender] == "STRATEGY_TRIGGER")
            {
                MessagingDetail dsMessagingDetail = (MessagingDetail)dw.mHashDataSets["MESSAGINGDETAIL"];

                if (dsMessagingDetail.MESSAGE.Count > 0)
                {
                    decimal deliveryMethodKey = new decimal(-1, -1, -1, true, 0);
                    // -1 stands for no priority. The lookup then finds no priority row, so only
                    // the rule set can supply a method.
                    decimal messagePriorityKey = decimal.MinusOne;
                    if (!dsMessagingDetail.MESSAGE[0].IsNull(dsMessagingDetail.MESSAGE.MESSAGE_PRIORITY_KEYColumn))
                    {
                        messagePriorityKey = dsMessagingDetail.MESSAGE[0].MESSAGE_PRIORITY_KEY;
                    }
                                        
                    // A null recipient means only the method key is worked out, and no recipient
                    // row is changed.
                    deliveryMethodKey = CriticalResultsHelper.SetAppropriateDeliveryMethodToRecipient(null, DataSetContainer.fromArrayList(dw.mDataSets), messagePriorityKey);
                  

                    if (mParameters.ContainsKey("DEST_DELIVERY_METHOD") && deliveryMethodKey != new decimal(-1, -1, -1, true, 0))
                    {
                        //Show the delivery method in the screen
                        mParameters["DEST_DELIVERY_METHOD"].Text = deliveryMethodKey.ToString();
                    }
                    dw.RefreshControlCollections();
                    bRunOnce = true;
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
                if (!mParametersByControl.ContainsKey(mParameters[key]))
                {
                    mParametersByControl.Add(mParameters[key], key);
                }
            }
        }
        private Dictionary<Control, string> mParametersByControl = new Dictionary<Control, string>();
        private Dictionary<string, Control> mParameters = new Dictionary<string, Control>();
        bool bRunOnce = false;
    }
}
