/*
 * Keeps a text box filled with the comma-separated MODALITY_RADIATION_DOSE_KEY values of the rows
 * shown in the radiation dose grid. LoadParameters hooks the grid's DataSourceChanged event to the
 * recalculation method. Each recalculation also hooks the bound DataView's ListChanged event, so
 * later row changes trigger it too. PerformStrategy runs the same recalculation on demand.
 */
using System;
using System.Collections.Generic;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Lib.util;
using System.Windows.Forms;
using System.Data;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.DosageStrategy
{
    [RequiredParameter("RAD_DOSE_GRID", typeof(DataGridTable))]
    [RequiredParameter("TXT_MOD_RAD_KEYS", typeof(TextBox))]
    class CalculateModRadKeysStrategy : IStrategy
    {
        /// <summary>
        /// Controls named by the RequiredParameter keys; LoadParameters sets this, and it must run
        /// before any recalculation reads it.
        /// </summary>
        private Dictionary<string, System.Windows.Forms.Control> mParameters;

        public void PerformStrategy(DataWindow dw, System.Windows.Forms.Control sender)
        {
            calculateModalityRadKeys(sender, null);
        }

        public void LoadParameters(Dictionary<string, System.Windows.Forms.Control> parameters)
        {
            mParameters = parameters;

            DataGridTable dataGrid = (DataGridTable)mParameters["RAD_DOSE_GRID"];
            EventHelper.RegisterEvent(dataGrid, "DataSourceChanged", new EventHandler(calculateModalityRadKeys));
        }

        public void calculateModalityRadKeys(object sender, EventArgs e)
        {
            string keys = "";

            DataGridTable dataGrid = (DataGridTable)mParameters["RAD_DOSE_GRID"];

            // With no data source yet, the text box keeps its previous value.
            if (dataGrid.DataSource == null)
                return;

            CurrencyManager currMgr = (CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            DataView dataView = (DataView)currMgr.List;

            // Hooking the view itself means edits, additions and removals of rows recompute the
            // keys, not only a swap of the grid's data source.
            EventHelper.RegisterEvent(dataView, "ListChanged", new System.ComponentModel.ListChangedEventHandler(calculateModalityRadKeys));
            
            for (int i = 0; i < dataView.Count; i++)
            {
                Velneto.RISr2.Datastore.WebReference.PatientDetail.RADIATION_DOSERow r = dataView[i].Row as Velneto.RISr2.Datastore.WebReference.PatientDetail.RADIATION_DOSERow;
                // Rows that are not typed RADIATION_DOSE rows, or that have no key, add nothing to
                // the list.
                if (r == null) continue;
                if (r.IsMODALITY_RADIATION_DOSE_KEYNull()) continue;

                keys += r.MODALITY_RADIATION_DOSE_KEY + ",";
            }
            if (keys.EndsWith(","))
            {
                keys = keys.TrimEnd(new char[] { ',' });
            }
            // Example: keys 12 and 15 give "12,15", and a view with no keyed rows gives "-1"
            // rather than an empty string.
            if (keys == "") keys = "-1";
            ((TextBox)mParameters["TXT_MOD_RAD_KEYS"]).Text = keys;
        }
    }
}
