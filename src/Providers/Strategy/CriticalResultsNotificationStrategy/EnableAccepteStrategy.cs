using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.CriticalResultsNotificationStrategy
{
    /// <summary>
    /// For the CRR only, when messgae has been forwarded to a next recipient, than the accepte button should be enabled.
    /// This strategy should be set to be the strategy of the DEST_ROW on load strategy, and then set to setCurrentState strategy.
    /// </summary>
    [RequiredParameter("ACCEPT_ENABLED_DEST", typeof(TextBox))]
    internal class EnableAccepteStrategy : IStrategy
    {
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            // Runs only while the flag holds "0". It then sets the flag to "Y", or "N" when the
            // stored accepter is unchanged.
            if (mParameters.ContainsKey("ACCEPT_ENABLED_DEST") && mParameters["ACCEPT_ENABLED_DEST"].Text.Trim() == "0")
            {

                // No null check here, so the MESSAGINGDETAIL data set must be loaded.
                MessagingDetail dsMessagingDetail = (MessagingDetail)dw.mHashDataSets["MESSAGINGDETAIL"];

                mParameters["ACCEPT_ENABLED_DEST"].Text = "Y";

                // if user selected to forward the message he may accept the message
                if (dsMessagingDetail.MESSAGE.Count > 0 && !dsMessagingDetail.MESSAGE[0].IsACCEPTED_BY_PERSON_KEYNull() &&dsMessagingDetail.MESSAGE[0].HasVersion(DataRowVersion.Original)
                    && (dsMessagingDetail.MESSAGE[0][dsMessagingDetail.MESSAGE.ACCEPTED_BY_PERSON_KEYColumn.ColumnName, DataRowVersion.Original].ToString().Equals(dsMessagingDetail.MESSAGE[0][dsMessagingDetail.MESSAGE.ACCEPTED_BY_PERSON_KEYColumn.ColumnName, DataRowVersion.Current].ToString())))
                {

                    mParameters["ACCEPT_ENABLED_DEST"].Text = "N";
                }


            }
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;
        }
        private Dictionary<string, Control> mParameters = new Dictionary<string, Control>();
    }
}
