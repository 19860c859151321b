using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Velneto.RISr2.Lib.util;

using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.CriticalResultsNotificationStrategy
{
    [RequiredParameter("DEST_ORG_STRUCTURE_PARENTS", typeof(TextBox))]
    /// <summary>
    /// This strategy retrieve the parents org structure keys using OrganizationStructureHelper.cs. I uses the recepient modality to figure out the parent org.
    /// </summary>
    internal class GetOrgStructureParentsStrategy : IStrategyOnLoadAndClearable
    {
        //Set the strategeis parameters (out of the sss file)
        private Dictionary<string, Control> mParameters = null;

        public void PerformStrategy(DataWindow dw, Control sender)
        {
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;
        }

        /// <summary>
        /// Execute the parents retrieval strategies when the crr is loaded
        /// </summary>
        public void OnLoad()
        {
            // Fills the parent org-structure keys when the screen loads, based on the modality of
            // the first SPS row.
            if (mParameters.ContainsKey("DEST_ORG_STRUCTURE_PARENTS"))
            {
                DataWindow dw = ControlHelper.FindParentDataWindow(mParameters["DEST_ORG_STRUCTURE_PARENTS"]);
                SPSDetail dsSPSs = (SPSDetail)dw.mHashDataSets["SPSDETAIL"];
                if (dsSPSs != null && dsSPSs.SPS.Count > 0 && !dsSPSs.SPS[0].IsMODALITY_KEYNull())
                {
                    Modality modalitiesLookup = new Modality();
                    modalitiesLookup = (Modality)Datastore.RISDataStore.getInstance().getLookupTable(modalitiesLookup.DataSetName);
                    // FindByMODALITY_KEY returns null for a modality that is missing from the
                    // lookup, so the key must exist there.
                    Decimal path = modalitiesLookup.MODALITY.FindByMODALITY_KEY(dsSPSs.SPS[0].MODALITY_KEY).ORG_STRUCTURE_KEY;
                    mParameters["DEST_ORG_STRUCTURE_PARENTS"].Text = OrganizationStructureHelper.GetOrgHeirarchyFromSon(path);
                }
            }
        }

        public void ClearState()
        {
        }
        
    }
}
