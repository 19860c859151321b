/*
 * Fills ASSOCIATED_STUDY_DETAILS on each reviewed-study row with the associated study description,
 * a space and the performed date text whenever the review grid's data source changes.
 * LoadParameters takes the grid from the parameters and hooks its DataSourceChanged event to the
 * handler, where all the work is done; PerformStrategy adds nothing. Only rows with both
 * SPS_CODE_KEY and ASSOCIATED_STUDY_PERF_DATE set are rewritten, and other rows keep their
 * existing details.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Interfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using System.Data;
using Velneto.RISr2.Datastore;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.ImportStudyStrategy
{
    [RequiredParameter("REVIEW_STUDY_GRID", typeof(DataGridTable))]
    class CreateAssociatedStudyDetailsStrategy : IStrategy
    {
        /// <summary>
        /// One static log4net logger, shared under the "DataWindowBase.Providers" name.
        /// </summary>
        public static readonly log4net.ILog Logger = Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("DataWindowBase.Providers");

        /// <summary>
        /// Set by LoadParameters; while it is null, the handler does nothing.
        /// </summary>
        private DataGridTable dataGrid;

        public void PerformStrategy(DataWindow dw, Control sender)
        {
        }

        private void DataGridDataSourceChanged(object sender, System.EventArgs e)
        {
            if (Logger.IsDebugEnabled) Logger.Debug(string.Format("CreateAssociatedStudyDetailsStrategy DataGridDataSourceChanged"));
            if (dataGrid == null)
                return;

            // Only a data source that is itself a DataView is handled; any other source type
            // returns without changes.
            DataView dataView = dataGrid.DataSource as DataView;

            if (dataView == null)
                return;

            SPSCodes dsSpsCodes = (SPSCodes)RISDataStore.getInstance().getLookupTable("SPSCodes");

            for (int i = 0; i < dataView.Count; i++)
            {
                // Rows that are not typed REVIEWED_STUDY rows are skipped.
                OrderDetail.REVIEWED_STUDYRow row = dataView[i].Row as OrderDetail.REVIEWED_STUDYRow;
                if (row == null)
                    continue;
                // The check is on SPS_CODE_KEY, but the text is built from
                // ASSOCIATED_STUDY_DESCRIPTION, which is read as empty when null.
                if (!row.IsNull("SPS_CODE_KEY")&& !row.IsNull("ASSOCIATED_STUDY_PERF_DATE"))
                {
                    string description = row.IsNull("ASSOCIATED_STUDY_DESCRIPTION") ? string.Empty : row.ASSOCIATED_STUDY_DESCRIPTION;
                    // The date is inserted using its default ToString text. Example: description
                    // "Chest PA" gives "Chest PA " followed by that text, and a null description
                    // gives a leading space followed by the date.
                    string Perf_Date = row.ASSOCIATED_STUDY_PERF_DATE.ToString();
                    row.ASSOCIATED_STUDY_DETAILS = description + ' ' + Perf_Date;
                }
            }
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            if (Logger.IsDebugEnabled) Logger.Debug(string.Format("CreateAssociatedStudyDetailsStrategy LoadParameters"));
            if (parameters.ContainsKey("REVIEW_STUDY_GRID"))
            {
                dataGrid = parameters["REVIEW_STUDY_GRID"] as DataGridTable;
            }
            else
            {
                Logger.Error(string.Format("CreateAssociatedStudyDetailsStrategy LoadParameters - no REVIEW_STUDY_GRID. Check configuration"));
            }
            EventHelper.RegisterEvent(dataGrid, "DataSourceChanged", new EventHandler(this.DataGridDataSourceChanged));

        }

        /// <summary>
        /// Looks up the SPS_CODE row whose key equals sps and returns its DESCRIPTION, or an empty
        /// string when no row matches.
        /// </summary>
        private string GetSPSDescription(SPSCodes dsSpsCodes, decimal sps)
        {
            DataRow[] rows = dsSpsCodes.SPS_CODE.Select(dsSpsCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + "=" + sps.ToString());
            if (rows.Length > 0)
            {
                return ((SPSCodes.SPS_CODERow)rows[0]).DESCRIPTION;
            }
            return String.Empty;
        }
    }
}
