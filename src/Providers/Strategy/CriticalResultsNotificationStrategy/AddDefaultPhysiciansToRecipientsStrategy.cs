/*
 * Adds the source physician as the default recipient of a new critical results message, at most
 * once until the state is cleared. The data window calls PerformStrategy when a parameter control
 * changes, and LoadParameters must run first so the control-to-name map exists. ClearState re-arms
 * the one-shot flag. The new recipient row gets its delivery method from CriticalResultsHelper
 * when the message has a priority, and the data window is then refreshed.
 */
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.CriticalResultsNotificationStrategy
{
    [RequiredParameter("SOURCE_PHYSICIAN_PERSON_KEY", typeof(TextBox))]
    internal class AddDefaultPhysiciansToRecipientsStrategy : IStrategyOnLoadAndClearable 
    {
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            // Only the control registered as SOURCE_PHYSICIAN_PERSON_KEY triggers the strategy,
            // and changes on other parameter controls are ignored.
            if (mParametersByControl.ContainsKey(sender) && mParametersByControl[sender] == "SOURCE_PHYSICIAN_PERSON_KEY" )
            {
             decimal personKey = 0;
            
                    // A blank or non-numeric key fails TryParse, so nothing is added.
                    if (mParameters.ContainsKey("SOURCE_PHYSICIAN_PERSON_KEY") &&
                        decimal.TryParse(mParameters["SOURCE_PHYSICIAN_PERSON_KEY"].Text, out personKey))
                    {
                        MessagingDetail dsMessagingDetail = (MessagingDetail)dw.mHashDataSets["MESSAGINGDETAIL"];

                        // Selecting with DataViewRowState.OriginalRows finds recipients that were
                        // already loaded, whether unchanged, modified or deleted. Only a message
                        // with none of these gets a default recipient.
                        if (dsMessagingDetail != null && dsMessagingDetail.MESSAGE.Count > 0 && dsMessagingDetail.MESSAGE_RECIPIENTS.Select("","",DataViewRowState.OriginalRows).Length==0)
                        {                            
                            if (bRunOnce)   // if this strategy already ran once, do not run it again
                            {
                                return;
                            }
                    
                            // The flag is set before the duplicate check, so later key changes add
                            // nothing until ClearState, even when this call added no row.
                            bRunOnce = true;
                            
                            // The add is skipped when the physician is already among the current
                            // recipients.
                            if (dsMessagingDetail.MESSAGE_RECIPIENTS.Select("RECIPIENT_PERSON_KEY = " + personKey).Length == 0)
                            {
                                MessagingDetail.MESSAGE_RECIPIENTSRow row = dsMessagingDetail.MESSAGE_RECIPIENTS.NewMESSAGE_RECIPIENTSRow();
                                string resultFromDelivaryMethod = string.Empty;

                                row.RECIPIENT_PERSON_KEY = personKey;
                                row.MESSAGE_KEY = dsMessagingDetail.MESSAGE[0].MESSAGE_KEY;
                                row.VERSION = dsMessagingDetail.MESSAGE[0].VERSION;

                                //The allowed to accept default is set to 'Y'
                                row.ALLOWED_TO_ACCEPT = "Y";

                                //Check if the message priority key is not null
                                if (!dsMessagingDetail.MESSAGE[0].IsNull(dsMessagingDetail.MESSAGE.MESSAGE_PRIORITY_KEYColumn))
                                {
                                    //Set the appropriate delivery method of the recipient
                                    CriticalResultsHelper.SetAppropriateDeliveryMethodToRecipient(row, DataSetContainer.fromArrayList(dw.mDataSets),
                                                                        dsMessagingDetail.MESSAGE[0].MESSAGE_PRIORITY_KEY);
                                }

                                // The row is added before RefreshControlCollections so that the
                                // refresh picks up the new recipient.
                                dsMessagingDetail.MESSAGE_RECIPIENTS.Rows.Add(row);
                                dw.RefreshControlCollections();

                            }
                        }
                    }
                
            }
        }

        /// <summary>
        /// Builds the reverse lookup that PerformStrategy uses to name its sender. When one control
        /// is registered under several names, the first name enumerated is kept.
        /// </summary>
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
        public void OnLoad()
        {
        }

        public void ClearState()
        {
            // Re-arms the one-shot default so that a later trigger can add the physician again.
            bRunOnce = false;
        }


        private Dictionary<string, Control> mParameters = new Dictionary<string, Control>();
        private Dictionary<Control, string> mParametersByControl = new Dictionary<Control, string>();
        bool bRunOnce = false;
    }
}
