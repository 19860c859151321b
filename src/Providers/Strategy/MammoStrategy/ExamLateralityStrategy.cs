/*
 * Fills the right and left text fields with the text of their matching labels, based on the exam
 * laterality and the sides findings already cover. For an exam that is not bilateral, both fields
 * are filled. For a bilateral exam, a field is filled only when no live finding lies on that side
 * or is bilateral. A finding with no side stops the scan and leaves both fields as they were.
 * Laterality keys come from GUIConfiguration, and LoadParameters must run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using CustomControlGrid = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Logging;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    /// <summary>
    /// ExamLaterality Strategy
    /// </summary>
    [
    RequiredParameter("RIGHT_TEXT_FIELD", typeof(System.Windows.Forms.TextBox)),
    RequiredParameter("LEFT_TEXT_FIELD", typeof(System.Windows.Forms.TextBox)),
    RequiredParameter("RIGHT_EXPR", typeof(System.Windows.Forms.Label)),
    RequiredParameter("LEFT_EXPR", typeof(System.Windows.Forms.Label)),
    RequiredParameter("FINDING_GRID", typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable))
    ]
    class ExamLateralityStrategy : IStrategy
    {
        #region Public
        /// <summary>
        /// ExamLateralityStrategy
        /// </summary>
        /// <param name="dw"></param>
        /// <param name="sender"></param>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145, "ExamLateralityStrategy");

            MammoHelper mammoHelper = new MammoHelper();
            PPSDetail ppsDetail = (PPSDetail)dw.mHashDataSets["PPSDETAIL"];
            // Only the first laterality key returned for PPSDETAIL decides the case.
            decimal laterality = mammoHelper.GetLaterality(ppsDetail, true)[0];
            bool selected_right = true;
            bool selected_left = true;

            if (laterality == Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().LateralityBiLateralKey)
            {
                object obj = ((DataGridTable)mParametersByParamName["FINDING_GRID"]).DataSource;

                // With no data source bound yet, nothing is changed and no field is filled.
                if (obj == null)
                    return;

                DataView dataView = obj as DataView;
                // Counts every row of the underlying table, not only the rows the view shows;
                // deleted rows are skipped inside the loop.
                int count = dataView.Table.Rows.Count;

                // Both flags are still true after this clearing, so the fill below runs: with no
                // findings, both fields end up holding their label texts.
                if (count == 0)
                {
                    ((TextBox)mParametersByParamName["RIGHT_TEXT_FIELD"]).Text = "";
                    ((TextBox)mParametersByParamName["LEFT_TEXT_FIELD"]).Text = "";
                }
                else
                {
                    for (int index = 0; index < count; index++)
                    {
                        FindingDetail.FINDINGRow row = (FindingDetail.FINDINGRow)dataView.Table.Rows[index];

                        if (row.RowState == DataRowState.Deleted)
                            continue;

                        // cannot get value of SIDE_KEY so both texts are left unchanged
                        if (row.IsSIDE_KEYNull())
                        {
                            // A finding with no side makes coverage unknown, so both flags are
                            // cleared and the scan stops.
                            selected_left = false;
                            selected_right = false;
                            break;
                        }

                        // Example: findings on the left side only clear selected_left, so the
                        // right field gets the RIGHT_EXPR text and the left field keeps its
                        // current text.
                        if (row.SIDE_KEY == Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().LateralityLeftKey)
                        {
                            selected_left = false;
                        }

                        if (row.SIDE_KEY == Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().LateralityRightKey)
                        {
                            selected_right = false;
                        }

                        // found bilateral finding
                        if (row.SIDE_KEY == Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().LateralityBiLateralKey)
                        {
                            // A bilateral finding covers both sides, so neither field is filled.
                            selected_left = false;
                            selected_right = false;
                        }
                    }
                }
            }

            if (selected_right)
            {
                ((TextBox)mParametersByParamName["RIGHT_TEXT_FIELD"]).Text = 
                    ((Label)mParametersByParamName["RIGHT_EXPR"]).Text;
            }

            if (selected_left)
            {
                ((TextBox)mParametersByParamName["LEFT_TEXT_FIELD"]).Text =
                    ((Label)mParametersByParamName["LEFT_EXPR"]).Text;
            }

            Logger.Log(124146, "ExamLateralityStrategy");
        }

        /// <summary>
        /// Builds the reverse map; a control registered under two names makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;

            //Load the dictionary that allows us to access the parameters via control name instead of parameter name
            mParametersByControl = new Dictionary<Control, string>();
            foreach (string key in mParametersByParamName.Keys)
            {
                mParametersByControl.Add(mParametersByParamName[key], key);
            }
        }

        #endregion Public

        #region Private Members

        /// <summary>
        /// Parameter name to control.
        /// </summary>
        private Dictionary<string, Control> mParametersByParamName = null;

        /// <summary>
        /// Control to parameter name.
        /// </summary>
        private Dictionary<Control, String> mParametersByControl = null;

        #endregion Private Members
    }
}
