/*
 * Gathers carbon-copy recipients from orders as pairs of address key and resource id key, then
 * renders a recipient's address or description text. SetCCAddressKeys, SetCCAddressKeysByReportKey
 * and setCCAddressKeysByPPSKeys each get an OrderDetail and pass it to SetCCAddressKeysByOrder,
 * which appends distinct pairs to mAddressKeys. No method here clears that list, so repeated calls
 * accumulate. GetAddress and GetDescription build a small PersonResource holding one address row
 * and one person row, load it into a fresh instance of the CarbonCopyAddress DataWindow, and read
 * the Text of a named control. The person lookup table is fetched once and cached in
 * mPersonResource.
 */
#pragma warning disable 1591

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using Velneto.RISr2.Datastore;
    using Velneto.RISr2.Datastore.WebReference;
    using Velneto.RISr2.r2Common;
    using Velneto.RISr2.r2Common.Controls;
    using Velneto.RISr2.r2Common.Utils;
    using System.Windows.Forms;

    public class CarbonCopy
    {

        /// <summary>
        /// Each pair is (address key, resource id key); a pair counts as a duplicate only when both
        /// parts match, and pairs with a zero address key are removed at the end of each
        /// SetCCAddressKeysByOrder.
        /// </summary>
        List<KeyValuePair<Decimal, Decimal>> mAddressKeys = new List<KeyValuePair<decimal, decimal>>();
        /// <summary>
        /// When true, the order scan stops once one non-zero address key is held, and person
        /// references are not read.
        /// </summary>
        bool mFirstOnly = false;

        public CarbonCopy(Boolean aFirstOnly)
        {
            mFirstOnly = aFirstOnly;
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers see and can change the stored pairs.
        /// </summary>
        public List<KeyValuePair<Decimal, Decimal>> GetCCAddressKeys()
        {
            return mAddressKeys;
        }
        /// <summary>
        /// Text of the viewAddress control after the DataWindow is loaded with the one address and
        /// its person; empty when the DataWindow or the control is missing.
        /// </summary>
        public string GetAddress(Decimal addressKey, Decimal decResourceID)
        {
            PersonResource pr = GetPersonResource(addressKey, decResourceID);

            ArrayList ccDatasets = new ArrayList();
            ccDatasets.Add(pr);

            return EvaluateControl("viewAddress", ccDatasets);
        }

        public string GetDescription(Decimal addressKey, Decimal decResourceID)
        {
            PersonResource pr = GetPersonResource(addressKey, decResourceID);

            ArrayList ccDatasets = new ArrayList();
            ccDatasets.Add(pr);
            // viewDescription also gets the AddressUsage lookup table, which viewAddress does not.
            ccDatasets.Add((AddressUsage)RISDataStore.getInstance().getLookupTable(new AddressUsage().DataSetName));

            return EvaluateControl("viewDescription", ccDatasets);
        }
        /// <summary>
        /// Checks that the CarbonCopyAddress DataWindow exists and has a viewDescription control,
        /// without showing any message.
        /// </summary>
        public bool IsDescriptionAvailable()
        {
            return IsControlExist("viewDescription");
        }

        /// <summary>
        /// Lazily loaded PersonResource lookup, shared by GetAddressIDForPerson and
        /// GetPersonResource.
        /// </summary>
        private PersonResource mPersonResource = null;
        /// <summary>
        /// Does nothing when the container has no order detail or no orders.
        /// </summary>
        public void SetCCAddressKeys(DataSetContainer dsc)
        {
            if (dsc.orderDetail == null)
            {
                return;
            }
            if (dsc.orderDetail.ORDERS.Count == 0)
            {
                return;
            }
            SetCCAddressKeysByOrder(dsc.orderDetail);
        }

        /// <summary>
        /// Finds the person behind a resource id and picks an address: the first with PRIMARY equal
        /// to Y, otherwise the last row Select returned; returns 0 when the resource or any address
        /// is missing, and SetCCAddressKeysByOrder later drops that 0.
        /// </summary>
        private Decimal GetAddressIDForPerson(Decimal resIdKey)
        {
            if (mPersonResource == null)
            {
                mPersonResource = (PersonResource)RISDataStore.getInstance().getLookupTable(DSDetails.PersonResource.DataSetName);    
            }
            
            PersonResource pr = mPersonResource;
            PersonResource.RESOURCE_IDRow resIdRow = pr.RESOURCE_ID.FindByRESOURCE_ID_KEY(resIdKey);
            if (resIdRow != null)
            {
                DataRow[] rows = pr.ADDRESS.Select(pr.ADDRESS.PERSON_KEYColumn.ColumnName + " = " + resIdRow.PERSON_KEY);
                PersonResource.ADDRESSRow address = null;
                // For addresses A (N), B (Y), C (N) the loop stops at B; for A (N), C (N) it ends
                // on C.
                foreach (PersonResource.ADDRESSRow addressRow in rows)
                {
                    address = addressRow;
                    if (addressRow.PRIMARY == "Y")
                    {
                        break;
                    }
                }
                if (address != null)
                {
                    return address.ADDRESS_KEY;
                }
            }
            return 0;
        }

        /// <summary>
        /// Builds a standalone PersonResource with only the given address row and one person row,
        /// copied by Merge from the cached lookup.
        /// </summary>
        private PersonResource GetPersonResource(Decimal addressKey, Decimal decResourceID)
        {
            if (mPersonResource == null)
            {
                mPersonResource = (PersonResource)RISDataStore.getInstance().getLookupTable(DSDetails.PersonResource.DataSetName);
            }

            PersonResource personResourceContainer = new PersonResource();

            PersonResource.RESOURCE_IDRow resourceIdRow = mPersonResource.RESOURCE_ID.FindByRESOURCE_ID_KEY(decResourceID);
            
            // Constraints and relations are stripped from the new container so the merged ADDRESS
            // and PERSON rows need no matching parent rows; foreign keys on PERSON are removed
            // first, walking backwards so RemoveAt does not shift constraints still to visit.
            personResourceContainer.RESOURCE_ID.Constraints.Clear();
            for (int i = personResourceContainer.PERSON.Constraints.Count - 1; i >= 0; i--)
            {
                if (personResourceContainer.PERSON.Constraints[i] is ForeignKeyConstraint)
                {
                    personResourceContainer.PERSON.Constraints.RemoveAt(i);
                }
            }
            personResourceContainer.ADDRESS.Constraints.Clear();
            personResourceContainer.PERSON.Constraints.Clear();
            personResourceContainer.Relations.Clear();

            PersonResource.ADDRESSRow pADDRESSRow = mPersonResource.ADDRESS.FindByADDRESS_KEY(addressKey);
            personResourceContainer.Merge(new System.Data.DataRow[] { pADDRESSRow });
            PersonResource.PERSONRow pPersonRow;
            // The configuration flag chooses whose person row is shown: the owner of the address
            // through its PERSON_KEY, or the person behind the resource id.
            if (GUIConfiguration.getInstance().UsePersonViaAddressForCarbonCopyPopulate)
                pPersonRow = mPersonResource.PERSON.FindByPERSON_KEY(pADDRESSRow.PERSON_KEY);
            else
                pPersonRow = mPersonResource.PERSON.FindByPERSON_KEY(resourceIdRow.PERSON_KEY);
            personResourceContainer.Merge(new System.Data.DataRow[] { pPersonRow });

            return personResourceContainer;
        }

        /// <summary>
        /// Creates a throwaway DataWindow instance, loads the datasets and returns the named
        /// control's Text; a missing DataWindow or control shows a customization message and yields
        /// an empty string.
        /// </summary>
        private string EvaluateControl(string ControlName, ICollection arrDataSets)
        {
            string filename = "CarbonCopyAddress";

            DataWindow dummyCC = null;
            try
            {
                dummyCC = CachableDWContainer.CreateSingleDWInstanceTry("DataWindow.dll", "DataWindow.dw." + filename);
                if (dummyCC == null)
                {
                    // Falls back to the upper-case DataWindow name when the given spelling is not
                    // found.
                    dummyCC = CachableDWContainer.CreateSingleDWInstanceTry("DataWindow.dll", "DataWindow.dw." + filename.ToUpper());
                    if (dummyCC == null)
                    {
                        MessageBoxCS.Show(string.Format("Customization Error: The datawindow '{0}.dw' must exist.", filename));
                        return "";
                    }
                }

                // ControlEnhancement runs only while mControlsCached is null, before the control
                // lookup.
                if (dummyCC.mControlsCached == null)
                {
                    dummyCC.ControlEnhancement();
                }

                dummyCC.LoadData(arrDataSets);
                Control thisControl = ControlHelper.FindControlByName(ControlName, dummyCC);
                if (thisControl == null)
                {
                    MessageBoxCS.Show(string.Format("Customization Error: The datawindow '{0}.dw' must exist with the control '{1}'.", filename, ControlName));
                    return "";
                }
                return thisControl.Text;
            }
            finally
            {
                // The instance is disposed on every path, including the early empty-string
                // returns.
                if (dummyCC != null)
                {
                    dummyCC.Dispose();
                    dummyCC = null;
                }
            }
        }
        private bool IsControlExist(string ControlName)
        {
            string filename = "CarbonCopyAddress";

            DataWindow dummyCC = null;
            try
            {
                dummyCC = CachableDWContainer.CreateSingleDWInstanceTry("DataWindow.dll", "DataWindow.dw." + filename);
                if (dummyCC == null)
                {
                    dummyCC = CachableDWContainer.CreateSingleDWInstanceTry("DataWindow.dll", "DataWindow.dw." + filename.ToUpper());
                    if (dummyCC == null)
                    {
                        return false;
                    }
                }

                if (dummyCC.mControlsCached == null)
                {
                    dummyCC.ControlEnhancement();
                }

                Control thisControl = ControlHelper.FindControlByName(ControlName, dummyCC);
                if (thisControl == null)
                {
                    return false;
                }
                return true;
            }
            finally
            {
                if (dummyCC != null)
                {
                    dummyCC.Dispose();
                    dummyCC = null;
                }
            }
        }

        /// <summary>
        /// Loads the orders behind one report and adds their recipients.
        /// </summary>
        public void SetCCAddressKeysByReportKey(Decimal reportKey)
        {
            OrderDetail od = RISDataStore.getInstance().getOrderDetailsByReportKey(reportKey);
            SetCCAddressKeysByOrder(od);
        }

        public void setCCAddressKeysByPPSKeys(Decimal[] allPpsKeys)
        {
            OrderDetail od = RISDataStore.getInstance().getOrdersDetailsByPPSKeys(allPpsKeys);
            SetCCAddressKeysByOrder(od);
        }
        /// <summary>
        /// Add the addresskeys if it does not exist otherwise ignore
        /// </summary>
        /// <param name="addressKey">AddressKey</param>
        /// <param name="resourceIdKey">ResourceKey. It is required only if the AddressKey is Zero</param>
        void AddIfNotExist(Decimal addressKey, Decimal resourceIdKey)
        {
            Boolean exist = false;
            foreach (KeyValuePair<Decimal, Decimal> kp in mAddressKeys)
            {
                if (kp.Key == addressKey && kp.Value == resourceIdKey)
                {
                    exist = true;
                    break;
                }
            }
            if (!exist)
            {
                mAddressKeys.Add(new KeyValuePair<decimal, decimal>(addressKey, resourceIdKey));
            }
        }
        void SetCCAddressKeysByOrder(OrderDetail od)
        {
            if (od == null)
            {
                return;
            }

            foreach(OrderDetail.ORDERSRow or in od.ORDERS)
            {
                // A stored requesting address wins; only without it is the requester's address
                // looked up from the resource id.
                if (! or.IsREQUESTING_ADDRESS_KEYNull())
                {
                    AddIfNotExist(or.REQUESTING_ADDRESS_KEY, or.REQUESTED_BY_RESOURCE_ID_KEY);
                }
                else
                {
                    if (!or.IsREQUESTED_BY_RESOURCE_ID_KEYNull())
                    {
                        AddIfNotExist(GetAddressIDForPerson(or.REQUESTED_BY_RESOURCE_ID_KEY), or.REQUESTED_BY_RESOURCE_ID_KEY);
                    }
                }
                // Only non-zero keys are counted, so orders that yield no key or a zero key do not
                // stop the loop.
                if (mFirstOnly && mAddressKeys.FindAll(kp => kp.Key != 0).Count == 1)
                {
                    break;
                }
            }
            // Person references are read only when all recipients are wanted; a reference without
            // ADDRESS_KEY falls back to the person's chosen address.
            if (!mFirstOnly)
            {

                foreach (DataRow dataRow in od.ORDER_PERSON_REFERENCE.Select())
                {
                    OrderDetail.ORDER_PERSON_REFERENCERow row = (OrderDetail.ORDER_PERSON_REFERENCERow)dataRow;
                    if (!row.IsADDRESS_KEYNull())
                    {
                        AddIfNotExist(row.ADDRESS_KEY, row.RESOURCE_ID_KEY);
                    }
                    else
                    {
                        AddIfNotExist(GetAddressIDForPerson(row.RESOURCE_ID_KEY), row.RESOURCE_ID_KEY);
                    }
                }
            }
            // Walks backwards so RemoveAt does not skip entries; pairs whose address could not be
            // resolved carry key 0 and are dropped here, so [(0,5),(12,5)] becomes [(12,5)].
            for (int i = mAddressKeys.Count-1; i >= 0; i--)
            {
                if (mAddressKeys[i].Key == 0)
                {
                    mAddressKeys.RemoveAt(i);
                }
            }
        }
    }
}
#pragma warning restore 1591
