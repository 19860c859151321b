/*
 * Filters the radiation dose grid to the rows whose PPS_KEY appears in the PPS grid.
 * calculatePPSKeys runs both when the strategy is performed and whenever the dose grid's data
 * source changes, an event hooked in LoadParameters, so LoadParameters must run first. Its own
 * reassignment of the dose grid's data source raises that event again.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Datastore.WebReference;

using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.DosageStrategy
{
    [RequiredParameter("PPS_GRID", typeof(DataGridTable))]
    [RequiredParameter("RAD_DOSE_GRID", typeof(DataGridTable))]
    internal class CalculatePPSKeysStrategy : IStrategy
    {
        private Dictionary<string, Control> mParameters;

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            calculatePPSKeys(sender, null);
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;
            DataGridTable DoseGrid = ( DataGridTable) mParameters["RAD_DOSE_GRID"];
            // Hooks the recalculation to data source changes on the dose grid, so the filter is
            // reapplied whenever new dose data is bound.
            EventHelper.RegisterEvent(DoseGrid, "DataSourceChanged", new EventHandler(calculatePPSKeys));
        }

        public void calculatePPSKeys(object sender, EventArgs e)
        {
            String RelevantPPSKeys = "";
            DataGridTable PPSGrid = (DataGridTable)mParameters["PPS_GRID"];
            System.Windows.Forms.DataGrid RadGrid = (DataGridTable)mParameters["RAD_DOSE_GRID"];
            if (PPSGrid.DataSource == null && RadGrid.DataSource == null)
            { 
                return;
            }
            // Lets the parent data window load the PPS grid before its rows are read.
            DataWindow dw = PPSGrid.Parent as DataWindow;
            if ( dw != null )
                dw.LoadControl(PPSGrid);

            if (PPSGrid.DataSource != null)
            {
                // Rows are read through the binding's currency manager, so the keys come from the
                // view the grid shows.
                CurrencyManager PPS_manager = (CurrencyManager)PPSGrid.BindingContext[PPSGrid.DataSource, PPSGrid.DataMember];
                DataView pPSkeyView = (DataView)PPS_manager.List;
                for (int i = 0; i < pPSkeyView.Count; i++)
                {
                    PPSDetail.PPSRow row = pPSkeyView[i].Row as PPSDetail.PPSRow;
                    if (row != null)
                    {
                        // For PPS keys 12 and 15 the loop builds '12','15', and the trailing comma
                        // is trimmed below.
                        RelevantPPSKeys += "'" + row.PPS_KEY + "',";
                    }
                }
                if (RelevantPPSKeys.EndsWith(","))
                {
                    RelevantPPSKeys = RelevantPPSKeys.TrimEnd(new char[] {','});
                }
                // An empty PPS grid yields the marker '-1'. The next check treats that like having
                // no keys, so the dose grid keeps its current view.
                if (RelevantPPSKeys == "")
                    RelevantPPSKeys = "'-1'";       // make sure that later check will see that no value was set in PPSGrid
            }           // end  if (PPSGrid.DataSource != null)

            // When the PPS grid has no data source the key list stays empty, and the dose grid is
            // not filtered.
            if (RelevantPPSKeys != "'-1'" && RelevantPPSKeys != "" && RadGrid.DataSource != null)
            {

                String Selector = string.Format("PPS_KEY IN ({0})", RelevantPPSKeys);
                DataView radView = (DataView)RadGrid.DataSource;
                // This comparison stops the loop: the new view raises DataSourceChanged, and the
                // rerun finds the same RowFilter and leaves the source alone.
                if (radView.RowFilter != Selector)
                {

                    // The new view is built on the underlying table with current rows only, so any
                    // earlier filter or row state on the old view is replaced.
                    DataView Idoseview2 = new DataView(((DataView)RadGrid.DataSource).Table, Selector, "", DataViewRowState.CurrentRows);
                    RadGrid.DataSource = Idoseview2;
                }
            }
        }
    }
}
