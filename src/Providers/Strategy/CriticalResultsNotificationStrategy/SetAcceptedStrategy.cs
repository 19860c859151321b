/*
 * Records who accepted the current critical results message and when, once the ACCEPT_TRIGGER
 * control raises the strategy with non-empty text. The person key is read from the
 * ACCEPT_BY_PERSON_KEY control. LoadParameters must run first to build the reverse map used to
 * identify the sender.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.CriticalResultsNotificationStrategy
{
    [RequiredParameter("ACCEPT_TRIGGER", typeof(TextBox))]
    [RequiredParameter("ACCEPT_BY_PERSON_KEY", typeof(TextBox))]
    internal class SetAcceptedStrategy : IStrategy
    {
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            decimal acceptedByPersonKey = -1;
            // Both controls are cast to TextBox, and blank or non-numeric text in either one stops
            // the update.
            if (mParametersByControl.ContainsKey(sender) && mParametersByControl[sender] == "ACCEPT_TRIGGER" && ((TextBox)sender).Text.Trim() != string.Empty && mParameters.ContainsKey("ACCEPT_BY_PERSON_KEY") && ((TextBox)mParameters["ACCEPT_BY_PERSON_KEY"]).Text.Trim() != string.Empty && decimal.TryParse(((TextBox)mParameters["ACCEPT_BY_PERSON_KEY"]).Text, out acceptedByPersonKey))
            {
                MessagingDetail dsMessagingDetail = (MessagingDetail)dw.mHashDataSets["MESSAGINGDETAIL"];

                dsMessagingDetail.MESSAGE[0].ACCEPTED_BY_PERSON_KEY = acceptedByPersonKey;
                // DateTime.Now stamps the local time of this machine.
                dsMessagingDetail.MESSAGE[0].ACCEPTED_DATE = DateTime.Now;
                dw.RefreshControlCollections();
            }
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;
            mParametersByControl = new Dictionary<Control,string>();
            foreach(string key in mParameters.Keys)
            {
                // Each control must appear under one name only, because Dictionary.Add throws on a
                // repeated key.
                mParametersByControl.Add(mParameters[key], key);
            }
        }
        private Dictionary<string, Control> mParameters = new Dictionary<string, Control>();
        private Dictionary<Control, string> mParametersByControl = new Dictionary<Control, string>();
    }
}
