/*
 * Adds the physician in the SOURCE_PHYSICIAN_PERSON_KEY control to the recipients of the current
 * critical results message whenever the PHYSICIAN_SEQUENCE control raises the strategy. There is
 * no run-once flag, so repeated triggers are held back only by the check for an existing recipient
 * with the same key. LoadParameters must run before PerformStrategy. The delivery method is filled
 * in through CriticalResultsHelper when the message has a priority.
 */
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.CriticalResultsNotificationStrategy
{
    [RequiredParameter("SOURCE_PHYSICIAN_PERSON_KEY", typeof(TextBox))]
    [RequiredParameter("PHYSICIAN_SEQUENCE", typeof(TextBox))]
    [RequiredParameter("ALLOW_TO_ACCEPT", typeof(TextBox))]
    internal class AddPhysicianToRecipientsStrategy : IStrategy
    {
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            // The sequence control is the trigger, so a change in the key control alone adds
            // nothing.
            if (mParametersByControl.ContainsKey(sender) && mParametersByControl[sender] == "PHYSICIAN_SEQUENCE")
            {
                MessagingDetail dsMessagingDetail = (MessagingDetail)dw.mHashDataSets["MESSAGINGDETAIL"];
                
                // Recipient rows need the key and version of the first message, so nothing happens
                // without one.
                if(dsMessagingDetail != null && dsMessagingDetail.MESSAGE.Count > 0)
                {
                    decimal personKey = 0;
                    if (mParameters.ContainsKey("SOURCE_PHYSICIAN_PERSON_KEY") &&
                        decimal.TryParse(mParameters["SOURCE_PHYSICIAN_PERSON_KEY"].Text, out personKey))
                    {
                        // A default Select returns only current rows, so a recipient deleted in
                        // this session does not block adding the same physician again.
                        if (dsMessagingDetail.MESSAGE_RECIPIENTS.Select("RECIPIENT_PERSON_KEY = " + personKey).Length == 0)
                        {
                            MessagingDetail.MESSAGE_RECIPIENTSRow row = dsMessagingDetail.MESSAGE_RECIPIENTS.NewMESSAGE_RECIPIENTSRow();
                            string resultFromDelivaryMethod = string.Empty;

                            row.RECIPIENT_PERSON_KEY = personKey;
                            row.MESSAGE_KEY = dsMessagingDetail.MESSAGE[0].MESSAGE_KEY;
                            row.VERSION = dsMessagingDetail.MESSAGE[0].VERSION;


                            // Only the exact text Y allows acceptance. Lower case, padded text,
                            // blank text or a missing parameter all give N.
                            if (mParameters.ContainsKey("ALLOW_TO_ACCEPT") && mParameters["ALLOW_TO_ACCEPT"].Text == "Y")
                            {
                                    row.ALLOWED_TO_ACCEPT = "Y";
                            }
                            else
                            {
                                row.ALLOWED_TO_ACCEPT = "N";
                            }
                            //Check if the message priority key is not null
                            if(!dsMessagingDetail.MESSAGE[0].IsNull(dsMessagingDetail.MESSAGE.MESSAGE_PRIORITY_KEYColumn))
                            {
                                //Set the appropriate delivery method of the recipient
                                CriticalResultsHelper.SetAppropriateDeliveryMethodToRecipient(row, DataSetContainer.fromArrayList(dw.mDataSets),
                                                                    dsMessagingDetail.MESSAGE[0].MESSAGE_PRIORITY_KEY);
                            }

                            // The refresh after adding the row shows the new recipient in the
                            // bound controls.
                            dsMessagingDetail.MESSAGE_RECIPIENTS.Rows.Add(row);
                            dw.RefreshControlCollections();
                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each control back to its parameter name. A control listed under several names keeps
        /// the first name enumerated.
        /// </summary>
        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;
            mParametersByControl = new Dictionary<Control, string>();
            foreach(string key in mParameters.Keys)
            {
                if(!mParametersByControl.ContainsKey(mParameters[key]))
                {
                    mParametersByControl.Add(mParameters[key], key);
                }
            }
        }
        private Dictionary<string, Control> mParameters = new Dictionary<string, Control>();
        private Dictionary<Control, string> mParametersByControl = new Dictionary<Control, string>();
    }
}
