/*
 * Five strategies, each given its named controls through LoadParameters and then run by
 * PerformStrategy with the data window and the control that fired. LoadParameters must come first,
 * because every field that PerformStrategy reads is null until then.
 * CalculateRecommendationsStrategy reads the current findings-grid row and hands its values to
 * MammoHelper. CheckPathologyFindings and DisplayFindingsStrategy both derive the finding keys
 * linked to a pathology key from FINDING_X_PATHOLOGY in the PATHOLOGYDETAIL dataset; one marks
 * list rows as selected, the other filters a grid. UpdatePathologyFindings writes a row's
 * selection back as added or deleted link rows. UpdatePathologyOverallStrategy stores the most
 * severe overall pathology on the PATHOLOGY row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy;
using Velneto.RISr2.Logging;
using System.Linq;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    /// <summary>
    /// Base facilitator entry point that the Providers call to perform strategies
    /// </summary>
    [RequiredParameter("FINDINGS_GRID", typeof(DataGridTable))]
    [RequiredParameter("BIRADS", typeof(ComboBox))]
    [RequiredParameter("SIDE", typeof(ComboBox))]
    [RequiredParameter("FOLLOWUP", typeof(ComboBox))]
    [RequiredParameter("FINDING_AUTO_RECOMMENDATIONS_BUTTON", typeof(Button))]
    public class CalculateRecommendationsStrategy : IStrategy
    {
        /// <summary>
        /// Maps each parameter name to its control and is filled by LoadParameters.
        /// </summary>
        private Dictionary<string, Control> mParametersByParamName = null;
        /// <summary>
        /// Reverse of the name map, used to tell which control fired; Dictionary.Add throws
        /// ArgumentException if one control is registered under two names.
        /// </summary>
        private Dictionary<Control, string> mParametersByControl = null;

        #region IStrategy Members
        /// <summary>
        /// Sole concrete strategy method, forwards the strategy to the appropriate facilitator
        /// </summary>
        /// <param name="dw">the DW to use for the facilitator</param>
        /// <param name="sender"></param>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
           
            Logger.Log(124145, "CalculateRecommendationsStrategy");

            // Events from the findings grid itself never trigger recalculation; a sender that is
            // not registered, including null, makes this indexer throw KeyNotFoundException.
            if (mParametersByControl[sender] == "FINDINGS_GRID") return;
            
            DataGridTable findingsDataGridTable = (DataGridTable)mParametersByParamName["FINDINGS_GRID"];
            // The grid's CurrencyManager gives the row the user is positioned on; a Count of 0
            // means the bound source has no rows.
            CurrencyManager cm = (CurrencyManager)findingsDataGridTable.BindingContext[findingsDataGridTable.DataSource];

            if (cm.Count == 0)
            {
                Logger.Log(124147, "CalculateRecommendationsStrategy - row not selected in findings grid");
                return;
            }

            DataRowView currentRow = (DataRowView)cm.Current;

            if (currentRow == null)
            {
                Logger.Log(124147, "CalculateRecommendationsStrategy - row not selected in findings grid");
                return;
            }

            // Without the FINDINGDETAIL dataset the helper has nothing to work on, so the strategy
            // stops here.
            if (dw.mHashDataSets["FINDINGDETAIL"] == null)
            {
                Logger.Log(124147, "CalculateRecommendationsStrategy - findingDetail is null");
                return;
            }

            // Only the value behind the triggering control is flagged; for example, a SIDE change
            // sets only recalculateSide, while the auto-recommendations button sets all three. Any
            // other registered sender leaves all three false, yet the helper still runs below.
            bool recalculateBirads = false;
            bool recalculateSide = false;
            bool recalculateFollowup = false;

            Logger.Log(124148, "CalculateRecommendationsStrategy - selected - " + mParametersByControl[sender]);

            switch (mParametersByControl[sender])
            {
                case "BIRADS":
                    recalculateBirads = true;
                    break;
                case "SIDE":
                    recalculateSide = true;
                    break;
                case "FOLLOWUP":
                    recalculateFollowup = true;
                    break;
                case "FINDING_AUTO_RECOMMENDATIONS_BUTTON":
                    recalculateBirads = true;
                    recalculateSide = true;
                    recalculateFollowup = true;
                    break;
            }

            // A DBNull in any of the three columns skips the calculation, and only the closing log
            // line follows; the casts below assume these columns hold decimals.
            if (currentRow["BIRADS_KEY"] != DBNull.Value && currentRow["SIDE_KEY"] != DBNull.Value 
                && currentRow["FOLLOWUP_TIME"] != DBNull.Value)
            {
                #region Calculate Indication and Screening and Either Biopsy OR CBE Reccomended

                MammoHelper helper = new MammoHelper();
                // Each current value travels with its flag, so the helper receives both the value
                // and whether that value was the one the user changed.
                helper.CalculateFindingRecommendations(dw.dwc.CurrentPPSKey, dw.mHashDataSets, (decimal)currentRow["FINDING_KEY"], (decimal)currentRow["BIRADS_KEY"], recalculateBirads
                    , (decimal)currentRow["SIDE_KEY"], recalculateSide
                    , (decimal)currentRow["FOLLOWUP_TIME"], recalculateFollowup);

                // Called second, on the same dataset collection the per-finding call received.
                helper.CalculateFinalRecommendations(dw.mHashDataSets);

                #endregion
            }
            
            Logger.Log(124146, "CalculateRecommendationsStrategy");
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            // Keeps a reference to the caller's dictionary and derives the reverse lookup from it.
            mParametersByParamName = parameters;
            mParametersByControl = new Dictionary<Control, string>();
            foreach (string str in mParametersByParamName.Keys)
            {
                mParametersByControl.Add(mParametersByParamName[str], str);
            }
        }

        #endregion
    }



    /// <summary>
    /// Base facilitator entry point that the Providers call to perform strategies
    /// </summary>
    [RequiredParameter("PathologyKey", typeof(TextBox))]
    [RequiredParameter("FindingButton", typeof(Button))]    
    class CheckPathologyFindings : IStrategy
    {
        private Dictionary<string, Control> mParametersByParamName = null;
        private Dictionary<Control, string> mParametersByControl = null;

        #region IStrategy Members
        /// <summary>
        /// Sole concrete strategy method, forwards the strategy to the appropriate facilitator
        /// </summary>
        /// <param name="dw">the DW to use for the facilitator</param>
        /// <param name="sender"></param>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124150, "CheckPathologyFidings");

            // Editing the pathology key textbox does nothing here; the marking runs for the other
            // registered control, and a null or unknown sender throws KeyNotFoundException.
            if (mParametersByControl[sender] == "PathologyKey") return;
            Velneto.RISr2.Datastore.WebReference.PathologyDetail pathologyDetail = (Velneto.RISr2.Datastore.WebReference.PathologyDetail)dw.mHashDataSets["PATHOLOGYDETAIL"];
            if (pathologyDetail == null)
            {
                Logger.Log(124147, "CheckPathologyFidings - PathologyDetail is null");
                return;
            }

            decimal pathologyKey;
            // Text that does not parse as a decimal, such as an empty box, stops the strategy
            // before any row is touched.
            if (!decimal.TryParse(mParametersByParamName["PathologyKey"].Text, out pathologyKey))
            {
                Logger.Log(124150, "DisplayFindingsStrategy - No pathology key");
                return;
            }
            else
            {                
                // This is a deferred LINQ query, so each Contains call below enumerates
                // FINDING_X_PATHOLOGY again; the cost grows with the number of list rows times the
                // number of link rows.
                IEnumerable<decimal> findingKeys = retrieveFindingKeys(pathologyKey, pathologyDetail);
                // Every list row is reset; for example, if pathology 7 links to findings 3 and 5,
                // rows 3 and 5 become "Y" and every other row becomes "N".
                foreach (Velneto.RISr2.Datastore.WebReference.PathologyDetail.VWFINDINGLISTRow row in pathologyDetail.VWFINDINGLIST)
                {
                    if (findingKeys.Contains(row.FINDING_KEY))
                    {
                        row.SELECTED = "Y";
                    }
                    else
                    {
                        row.SELECTED = "N";
                    }

                    // Every row records the pathology key being edited; UpdatePathologyFindings
                    // later reads this column as the PATHOLOGY_KEY of the link it adds or looks
                    // up.
                    row.SELECTED_FINDING_KEY = pathologyKey;
                }

                Logger.Log(124150, "DisplayFindingsStrategy");
            }        
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;
            mParametersByControl = new Dictionary<Control, string>();
            foreach (string str in mParametersByParamName.Keys)
            {
                mParametersByControl.Add(mParametersByParamName[str], str);
            }
        }

        /// <summary>
        /// Returns the finding keys linked to a pathology key. Rows in the Deleted state are
        /// skipped, since reading their current values throws DeletedRowInaccessibleException.
        /// </summary>
        private static IEnumerable<decimal> retrieveFindingKeys(decimal PathologyKey, Velneto.RISr2.Datastore.WebReference.PathologyDetail pathologyDetail)
        {
            IEnumerable<decimal> findingKeys =
                    from row in pathologyDetail.FINDING_X_PATHOLOGY.Rows.Cast<Velneto.RISr2.Datastore.WebReference.PathologyDetail.FINDING_X_PATHOLOGYRow>()
                    where
                      row.RowState != DataRowState.Deleted &&
                      row.PATHOLOGY_KEY == PathologyKey
                    select row.FINDING_KEY;

            return findingKeys;
        }


        #endregion
    }


    /// <summary>
    /// Base facilitator entry point that the Providers call to perform strategies
    /// </summary>
    [RequiredParameter("PathologyKey", typeof(TextBox))]    
    [RequiredParameter("FindingDataGrid", typeof(DataGrid))]
    [RequiredParameter("PathologyFindingsDataGrid", typeof(DataGrid))]

    class DisplayFindingsStrategy : IStrategy
    {
        private Dictionary<string, Control> mParameters = null;
        /// <summary>
        /// The table whose RowChanged and RowDeleted events are hooked, kept so the handlers can be
        /// removed when the grid's data source changes.
        /// </summary>
        private DataTable mHookedTable = null;

        #region IStrategy Members
        /// <summary>
        /// Sole concrete strategy method, forwards the strategy to the appropriate facilitator
        /// </summary>
        /// <param name="dw">the DW to use for the facilitator</param>
        /// <param name="sender"></param>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124150, "DisplayFindingsStrategy - entered");

            decimal pathologyKey;
            if (!decimal.TryParse(mParameters["PathologyKey"].Text, out pathologyKey))
            {
                Logger.Log(124150, "DisplayFindingsStrategy - No pathology key");
                return;
            }

            Velneto.RISr2.Datastore.WebReference.PathologyDetail pathologyDetail = (Velneto.RISr2.Datastore.WebReference.PathologyDetail)dw.mHashDataSets["PATHOLOGYDETAIL"];
            if (pathologyDetail == null)
            {
                Logger.Log(124150, "DisplayFindingsStrategy - PathologyDetail is null");
                return;
            }

            // Uses the same link query as CheckPathologyFindings, enumerated once here to build
            // the filter.
            IEnumerable<decimal> findingKeys = retrieveFindingKeys(pathologyKey, pathologyDetail);

            // Builds an IN list, and the trailing 0 keeps it well formed even with no links; for
            // example, keys 3 and 5 give "FINDING_KEY IN (3,5,0)", while no links give
            // "FINDING_KEY IN (0)".
            string filter = "FINDING_KEY IN (";
            foreach (decimal findingKey in findingKeys)
            {
                filter += findingKey.ToString();
                filter += ",";
            }

            filter += "0)";

            // The filter is set through the field info provider for that grid, and the grid is
            // then reloaded so the filter takes effect.
            dw.fieldInfoProvider.SetFilterValue(mParameters["FindingDataGrid"], filter);
            dw.LoadControl(mParameters["FindingDataGrid"]);
        }

        private static IEnumerable<decimal> retrieveFindingKeys(decimal PathologyKey, Velneto.RISr2.Datastore.WebReference.PathologyDetail pathologyDetail)
        {
            IEnumerable<decimal> findingKeys =
                    from row in pathologyDetail.FINDING_X_PATHOLOGY.Rows.Cast<Velneto.RISr2.Datastore.WebReference.PathologyDetail.FINDING_X_PATHOLOGYRow>()
                    where
                      row.RowState != DataRowState.Deleted &&
                      row.PATHOLOGY_KEY == PathologyKey
                    select row.FINDING_KEY;

            return findingKeys;
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;

            // The cast through object compiles whatever the declared types are; at run time the
            // control must be a DataGridTable or an InvalidCastException is thrown.
            DataGridTable pathologyFindingsGrid = (DataGridTable)(object)parameters["PathologyFindingsDataGrid"];
            // Unlike the other strategies, nothing else is wired here; the filter is refreshed
            // through the data-source and row events.
            pathologyFindingsGrid.DataSourceChanged += new EventHandler(pathologyFindingsGrid_DataSourceChanged);
        }

        /// <summary>
        /// Moves the row-event subscriptions from the old table to the new one, so edits to the
        /// pathology-findings data re-run the filter; a data source that is not a DataView leaves
        /// nothing hooked.
        /// </summary>
        private void pathologyFindingsGrid_DataSourceChanged(object sender, EventArgs e)
        {
            if (sender is DataGridTable)
            {
                if (mHookedTable != null)
                {
                    // Removing with a fresh delegate works because delegates compare equal when
                    // their target and method match.
                    mHookedTable.RowChanged -= new DataRowChangeEventHandler(Table_RowChanged);
                    mHookedTable.RowDeleted -= new DataRowChangeEventHandler(Table_RowChanged);
                    mHookedTable = null;
                }
                if (((DataGridTable)sender).DataSource is DataView)
                {
                    mHookedTable = ((DataView)((DataGridTable)sender).DataSource).Table;
                    mHookedTable.RowChanged += new DataRowChangeEventHandler(Table_RowChanged);
                    // Deletions use the same handler, so removing a link also refreshes the
                    // filtered findings.
                    mHookedTable.RowDeleted += new DataRowChangeEventHandler(Table_RowChanged);
                }
            }
        }

        /// <summary>
        /// Runs on every change or delete in the hooked table; the data window comes from the
        /// grid's parent, and the null sender is harmless because this PerformStrategy never reads
        /// it.
        /// </summary>
        private void Table_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            DataGridTable pathologyFindingsGrid = (DataGridTable)(object)mParameters["PathologyFindingsDataGrid"];
            DataWindow dw = pathologyFindingsGrid.GetParentDW();
            PerformStrategy(dw, null);
        }
    #endregion
    }

    
    /// <summary>
    /// Base facilitator entry point that the Providers call to perform strategies
    /// </summary>
    [RequiredParameter("FindingsGrid", typeof(DataGridTable))]
    [RequiredParameter("Checkbox", typeof(CheckBox))]
    class UpdatePathologyFindings : IStrategy
    {
        private Dictionary<string, Control> mParametersByParamName = null;

        private decimal mResolvedByPathologyStatusKey = -1;
        private DateTime mResolutionStatusLastUpdate = DateTime.MinValue;

        #region IStrategy Members
        /// <summary>
        /// Sole concrete strategy method, forwards the strategy to the appropriate facilitator
        /// </summary>
        /// <param name="dw">the DW to use for the facilitator</param>
        /// <param name="sender"></param>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124150, "UpdatePathologyFindings");

            DataGridTable findingsDataGridTable = (DataGridTable)mParametersByParamName["FindingsGrid"];
            // The current row of the findings grid is the finding whose selection is being saved.
            CurrencyManager cm = (CurrencyManager)findingsDataGridTable.BindingContext[findingsDataGridTable.DataSource];

            if (cm.Count == 0)
            {
                Logger.Log(124150, "UpdatePathologyFindings - row not selected in Findings Grid");
                return;
            }

            DataRowView currentRow = (DataRowView)cm.Current;

            if (currentRow == null)
            {
                Logger.Log(124150, "UpdatePathologyFindings - row not selected in Findings Grid");
                return;
            }

            Velneto.RISr2.Datastore.WebReference.PathologyDetail pathologyDetail = (Velneto.RISr2.Datastore.WebReference.PathologyDetail)dw.mHashDataSets["PATHOLOGYDETAIL"];
            if (pathologyDetail == null)
            {
                Logger.Log(124150, "UpdatePathologyFindings - PathologyDetail is null");
                return;
            }

            // Looks up the link between this finding and the pathology key stored in
            // SELECTED_FINDING_KEY, matching only Unchanged and Added rows; for example, finding 3
            // with pathology 7 gives "FINDING_KEY = 3 AND PATHOLOGY_KEY = 7".
            Velneto.RISr2.Datastore.WebReference.PathologyDetail.FINDING_X_PATHOLOGYRow[] fxp = (Velneto.RISr2.Datastore.WebReference.PathologyDetail.FINDING_X_PATHOLOGYRow[])pathologyDetail.FINDING_X_PATHOLOGY.Select("FINDING_KEY = " + currentRow["FINDING_KEY"].ToString() + " AND PATHOLOGY_KEY = " + currentRow["SELECTED_FINDING_KEY"].ToString()
                , "", DataViewRowState.Unchanged | DataViewRowState.Added);

            // A "Y" adds a link only when none matches, so selecting again adds no duplicate; any
            // other value deletes the first match.
            if (currentRow["SELECTED"].ToString() == "Y")
            {
                if (fxp.Length == 0)
                {
                    Velneto.RISr2.Datastore.WebReference.PathologyDetail.FINDING_X_PATHOLOGYRow newRow = pathologyDetail.FINDING_X_PATHOLOGY.NewFINDING_X_PATHOLOGYRow();
                    newRow.FINDING_KEY = (decimal)currentRow["FINDING_KEY"];
                    newRow.PATHOLOGY_KEY = (decimal)currentRow["SELECTED_FINDING_KEY"];
                    // Date part only, so the time of day is dropped.
                    newRow.LAST_UPDATE_DATE = DateTime.Now.Date;
                    pathologyDetail.FINDING_X_PATHOLOGY.AddFINDING_X_PATHOLOGYRow(newRow);
                }
            }
            else
            {
                if (fxp.Length != 0)
                {
                    // DataRow.Delete removes an Added row outright and marks an Unchanged row as
                    // Deleted; only the first match is deleted.
                    fxp[0].Delete();
                }
            }

            Logger.Log(124150, "UpdatePathologyFindings");
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;
        }
        #endregion
    }


    /// <summary>
    /// Base facilitator entry point that the Providers call to perform strategies
    /// </summary>
    [RequiredParameter("PathologyKey", typeof(TextBox))]
    [RequiredParameter("Pathology1Key", typeof(TextBox))]
    [RequiredParameter("Pathology2Key", typeof(TextBox))]
    [RequiredParameter("Pathology3Key", typeof(TextBox))]
    [RequiredParameter("PathologyOverall", typeof(Control))]
    [RequiredParameter("PathologyGrid", typeof(DataGridTable))]
    class UpdatePathologyOverallStrategy : IStrategy
    {
        private Dictionary<string, Control> mParameters = null;

        #region IStrategy Members
        /// <summary>
        /// Sole concrete strategy method, forwards the strategy to the appropriate facilitator
        /// </summary>
        /// <param name="dw">the DW to use for the facilitator</param>
        /// <param name="sender"></param>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            DataGridTable grid = (DataGridTable)mParameters["PathologyGrid"];
            CurrencyManager cm = (CurrencyManager)grid.BindingContext[grid.DataSource];

            // An empty grid leaves the overall value unchanged.
            if (cm.Count == 0) return;

            DataRowView currentRow = (DataRowView)cm.Current;

            string pathologyKey = currentRow["PATHOLOGY_KEY"].ToString();
            // The three result keys of the current row; DBNull entries fail the decimal check
            // below and are skipped.
            object[] pathologies = new object[] { currentRow["PATHOLOGY_1_KEY"], currentRow["PATHOLOGY_2_KEY"], currentRow["PATHOLOGY_3_KEY"] };

            // Both lookup tables come from the RISDataStore singleton.
            Velneto.RISr2.Datastore.WebReference.PathologyResultType prt = (Velneto.RISr2.Datastore.WebReference.PathologyResultType)Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTable("PATHOLOGYRESULTTYPE");
            Velneto.RISr2.Datastore.WebReference.PathologyOverall po = (Velneto.RISr2.Datastore.WebReference.PathologyOverall)Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTable("PATHOLOGYOVERALL");

            // -1 marks that no overall has been found yet; with higherSeverity at -1, any severity
            // above -1 wins the first comparison.
            decimal newPathologyOverall = -1;
            decimal higherSeverity = -1;

            foreach (object item in pathologies)
            {
                if (item == null) continue;
                if (!(item is decimal)) continue;

                decimal key = (decimal)item;

                Velneto.RISr2.Datastore.WebReference.PathologyResultType.PATHOLOGY_RESULT_TYPERow[] result =
                    (Velneto.RISr2.Datastore.WebReference.PathologyResultType.PATHOLOGY_RESULT_TYPERow[])prt.PATHOLOGY_RESULT_TYPE.Select(prt.PATHOLOGY_RESULT_TYPE.PATHOLOGY_RESULT_TYPE_KEYColumn.ColumnName + "=" + key.ToString());
                if (result.Count() == 0) continue;
                if (result[0].IsNull(prt.PATHOLOGY_RESULT_TYPE.OVERALL_KEYColumn)) continue;

                decimal overallKey = result[0].OVERALL_KEY;
                Velneto.RISr2.Datastore.WebReference.PathologyOverall.PATHOLOGY_OVERALLRow[] overallResults = (Velneto.RISr2.Datastore.WebReference.PathologyOverall.PATHOLOGY_OVERALLRow[])po.PATHOLOGY_OVERALL.Select(po.PATHOLOGY_OVERALL.PATHOLOGY_OVERALL_KEYColumn.ColumnName + "=" + overallKey.ToString());
                if (overallResults.Count() == 0) continue;
                if (overallResults[0].IsNull(po.PATHOLOGY_OVERALL.SEVERITYColumn)) continue;

                decimal severity = overallResults[0].SEVERITY;
                // The comparison is strict, so ties keep the earlier pathology; for example,
                // severities 2, 5, 5 from pathologies 1, 2 and 3 select pathology 2's overall.
                if (severity > higherSeverity)
                {
                    newPathologyOverall = overallKey;
                    higherSeverity = severity;
                }
            }

            // Writes only when at least one pathology resolved to a severity; otherwise the stored
            // overall is left as it was.
            if (newPathologyOverall != -1)
            {

                Velneto.RISr2.Datastore.WebReference.PathologyDetail pathologyDetail = (Velneto.RISr2.Datastore.WebReference.PathologyDetail)dw.mHashDataSets["PATHOLOGYDETAIL"];
                // Finds the PATHOLOGY row of the current grid row by its key and updates the first
                // match.
                DataRow[] dr = pathologyDetail.PATHOLOGY.Select(pathologyDetail.PATHOLOGY.PATHOLOGY_KEYColumn.ColumnName + "=" + pathologyKey);
                dr[0][pathologyDetail.PATHOLOGY.PATHOLOGY_OVERALLColumn.ColumnName] = newPathologyOverall;

                // Reloads the overall control so it shows the newly stored value.
                dw.LoadControl(mParameters["PathologyOverall"]);
            }

        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;
        }
        #endregion
    }    
}
