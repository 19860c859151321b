/*
 * Works out how a critical results recipient should be reached.
 * SetAppropriateDeliveryMethodToRecipient first runs a configured rule set over the data window's
 * data sets and maps the delivery method code it writes back to a key. When that yields nothing,
 * it falls back to the message priority's default through GetDeliveryMethodByMessagePriority.
 * Given a recipient row, it also stores the key and, through GetPersonDeliveryMethodDetails, the
 * matching phone number, fax number, EDI location or email address. Lookup tables come from the
 * RISDataStore singleton, and the per-method keys come from GUIConfiguration.
 */
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using Velneto.RISr2.r2Common.Utils;

using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore.WebReference;
using Qualerex.RulesEngine.Client;
using Qualerex.RulesEngine;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.CriticalResultsNotificationStrategy
{
    public class CriticalResultsHelper
    {
        /// <summary>
        /// Returns the priority's DEFAULT_DELIVERY_METHOD_KEY. It returns the sentinel built below
        /// instead when the priority key is not in the lookup table or its default is null.
        /// </summary>
        public static decimal GetDeliveryMethodByMessagePriority(decimal decMessagePriorityKey)
        {
            MessagePriority dsMessagePriority = new Datastore.WebReference.MessagePriority();
            // The empty data set only supplies the lookup table name, and it is then replaced by
            // the shared lookup table.
            dsMessagePriority = (MessagePriority)Datastore.RISDataStore.getInstance().getLookupTable(dsMessagePriority.DataSetName);

            // Callers compare against this sentinel to mean that no delivery method was found.
            decimal deliveryMethodKey = new decimal(-1, -1, -1, true, 0);

            MessagePriority.MESSAGE_PRIORITYRow drMessagePriority = dsMessagePriority.MESSAGE_PRIORITY.FindByMESSAGE_PRIORITY_KEY(decMessagePriorityKey);
            if (drMessagePriority != null && !drMessagePriority.IsDEFAULT_DELIVERY_METHOD_KEYNull())
            {
                deliveryMethodKey = drMessagePriority.DEFAULT_DELIVERY_METHOD_KEY;
            }

            return deliveryMethodKey;
        }

        /// <summary>
        /// Returns the contact detail that matches the delivery method for the person. It returns
        /// NA when the person is not found, when the key matches none of the SMS, fax, EDI or email
        /// keys, or when the matching field is empty. The keys are compared in that order.
        /// </summary>
        public static string GetPersonDeliveryMethodDetails(decimal decDelivaryMethodKey, decimal decPersonKey)
        {
            string result = "NA";

            PersonDetail dsPersonDetails = Datastore.RISDataStore.getInstance().getPersonDetails(decPersonKey);

            if (dsPersonDetails.PERSON.Count > 0)
            {
                //Check if the delivery method key is for SMS
                if (decDelivaryMethodKey == GUIConfiguration.getInstance().SmsDeliveryMethodKey)
                {
                    if (!dsPersonDetails.PERSON[0].IsMOBILE_PHONE_NUMBERNull())
                    {
                        result = dsPersonDetails.PERSON[0].MOBILE_PHONE_NUMBER;
                    }
                }
                //Check if the delivery method key is for Fax
                else if (decDelivaryMethodKey == GUIConfiguration.getInstance().FaxDeliveryMethodKey)
                {
                    // A primary address with a fax number is preferred. If there is none, any
                    // address with a fax number is used, and the first row of the chosen set
                    // supplies the number.
                    PersonDetail.ADDRESSRow[] drPersonAddress = (PersonDetail.ADDRESSRow[])dsPersonDetails.ADDRESS.Select(dsPersonDetails.ADDRESS.PRIMARYColumn + " = 'Y' and " + dsPersonDetails.ADDRESS.FAX_NUMBERColumn + " is not null");
                    // if no address is primary = 'Y' put the first fax number as fax number
                    if (drPersonAddress.Length < 1)
                    {
                        drPersonAddress = (PersonDetail.ADDRESSRow[])dsPersonDetails.ADDRESS.Select(dsPersonDetails.ADDRESS.FAX_NUMBERColumn + " is not null");
                    }
                    if (drPersonAddress.Length != 0)
                    {
                        result = drPersonAddress[0].FAX_NUMBER;
                    }
                }
                //Check if the delivery method key is for EDI
                else if (decDelivaryMethodKey == GUIConfiguration.getInstance().EDIDeliveryMethodKey)
                {
                    if (!dsPersonDetails.PERSON[0].IsEDI_LOCATION_NUMBERNull())
                    {
                        result = dsPersonDetails.PERSON[0].EDI_LOCATION_NUMBER;
                    }
                }
                //Check if the delivery method key is for email
                else if (decDelivaryMethodKey == GUIConfiguration.getInstance().EmailDeliveryMethodKey)
                {
                    // The secondary address is used only when the primary one is null.
                    if (!dsPersonDetails.PERSON[0].IsPRIMARY_EMAIL_ADDRESSNull())
                    {
                        result = dsPersonDetails.PERSON[0].PRIMARY_EMAIL_ADDRESS;
                    }
                    else if (!dsPersonDetails.PERSON[0].IsSECONDARY_EMAIL_ADDRESSNull())
                    {
                        result = dsPersonDetails.PERSON[0].SECONDARY_EMAIL_ADDRESS;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the chosen delivery method key, or the sentinel when neither the rule set nor
        /// the priority gives one. drRecipient may be null, in which case only the key is worked
        /// out and no row changes. A row without RECIPIENT_PERSON_KEY is also left as it is, though
        /// the key is still returned.
        /// </summary>
        public static decimal SetAppropriateDeliveryMethodToRecipient(Datastore.WebReference.MessagingDetail.MESSAGE_RECIPIENTSRow drRecipient, DataSetContainer data, decimal decMessagePriority)
        {
            #region Check delivery method rule set
            Dictionary<string, object> ruleSetParameters = new Dictionary<string, object>();

            // The rule set reports its choice by writing a code into this entry, and an empty
            // string means it chose nothing.
            ruleSetParameters.Add("DeliveryMethodCode", "");

            decimal deliveryMethodKey = new decimal(-1, -1, -1, true, 0);

            bool ruleSetResult = false;

            // The rule set runs against the whole data set container, so its rules can read any
            // data set of the data window.
            RuleSetExecutionWorker<DataSetContainer> ruleSetExecutionWorker = new RuleSetExecutionWorker<DataSetContainer>(_RuleSetMain.RuleSetRepositoryDefinitions["FullDataSetContainer"],
                                                              new RuleSetSerializer());
            ruleSetResult = ruleSetExecutionWorker.ExecuteRuleSets(GUIConfiguration.getInstance().CRNDefaultDeliveryMethodRuleSetName, data, ruleSetParameters);

            if (ruleSetParameters["DeliveryMethodCode"] != "")
            {
                DeliveryMethod dsDeliveryMethod = new DeliveryMethod();
                dsDeliveryMethod = (DeliveryMethod)Datastore.RISDataStore.getInstance().getLookupTable(dsDeliveryMethod.DataSetName);
                // The code is matched against DELIVERY_METHOD.CODE with single quotes doubled, so
                // a code containing a quote such as A'B becomes the filter CODE = 'A''B'.
                DeliveryMethod.DELIVERY_METHODRow[] drDeliveryMethod = (DeliveryMethod.DELIVERY_METHODRow[])dsDeliveryMethod.DELIVERY_METHOD.Select(string.Format("{0} = '{1}'",
                    dsDeliveryMethod.DELIVERY_METHOD.CODEColumn.ColumnName, ruleSetParameters["DeliveryMethodCode"].ToString().Replace("'", "''")));
                if (drDeliveryMethod.Length != 0)
                {
                    // Once a code is found the key is kept even without a recipient row, so the
                    // priority fallback below is skipped.
                    deliveryMethodKey = drDeliveryMethod[0].DELIVERY_METHOD_KEY;
                    if (drRecipient != null && !drRecipient.IsNull("RECIPIENT_PERSON_KEY"))
                    {
                        
                        //Check if the details of this recipient change the person key
                        if (drRecipient.IsDELIVERY_METHOD_DETAILNull() || drRecipient.DELIVERY_METHOD_DETAIL.IsNullEmptyOrSpaces() || deliveryMethodKey!=drRecipient.DELIVERY_METHOD_KEY)
                        {

                        // The detail is looked up again only when it is empty or the method
                        // changes, so a detail already filled in for the same method is kept.
                        drRecipient.DELIVERY_METHOD_DETAIL = GetPersonDeliveryMethodDetails(deliveryMethodKey, drRecipient.RECIPIENT_PERSON_KEY);
                        }
                        //Set the Delivery method key
                        drRecipient.DELIVERY_METHOD_KEY = deliveryMethodKey;
                    }
                }
            }

            #endregion

            #region Validate that the Default delivery method of the current message priority is valid, otherwise use system default delivery method

            // Reached when the rule set gave no code or gave a code that is missing from the
            // lookup table.
            if (deliveryMethodKey == new decimal(-1, -1, -1, true, 0))
            {
                deliveryMethodKey = GetDeliveryMethodByMessagePriority(decMessagePriority);
            
                if (drRecipient != null && !drRecipient.IsNull("RECIPIENT_PERSON_KEY"))
                {
                    // When the priority has no usable default, the sentinel stays and the
                    // recipient row is not touched.
                    if (deliveryMethodKey != new decimal(-1, -1, -1, true, 0))
                    {
                        //Check if the details of this recipient change the person key
                        if (drRecipient.IsDELIVERY_METHOD_DETAILNull() || drRecipient.DELIVERY_METHOD_DETAIL.IsNullEmptyOrSpaces() || deliveryMethodKey != drRecipient.DELIVERY_METHOD_KEY)
                        {
                            drRecipient.DELIVERY_METHOD_DETAIL = GetPersonDeliveryMethodDetails(deliveryMethodKey, drRecipient.RECIPIENT_PERSON_KEY);
                        }
                        //Set the Delivery method key
                        drRecipient.DELIVERY_METHOD_KEY = deliveryMethodKey;
                    }
                }
            }

            #endregion
            return deliveryMethodKey;
        }
    }
}
