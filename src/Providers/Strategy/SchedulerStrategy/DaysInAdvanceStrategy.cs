/*
 * Keeps a days-in-advance spinner in step with the chosen patient class and the user's modality
 * scheduling group. LoadParameters takes the three named controls, hooks the patient class combo's
 * SelectedIndexChanged and the scheduling group text box's TextChanged, then runs the combo
 * handler once so the spinner has a value at load. Both handlers read the combo's selected value
 * as a decimal key and pass it to UpdateNumericUpDown, which finds the matching
 * patient-class-by-schedule-group row and writes its day count into the spinner. The shared field
 * prevSelectedIndex keeps the combo path from recomputing for an unchanged index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.SchedulerStrategy
{
    [RequiredParameter("SelectedSchedulingGroupTextBox", typeof(TextBox))]
    [RequiredParameter("SelectedPatientClassComboBox", typeof(Combobox))]
    [RequiredParameter("DaysInAdvanceUpDownNumeric", typeof(NumericUpDown))]
    internal class DaysInAdvanceStrategy : IStrategy
    {
        public static readonly log4net.ILog logger = LogManager.GetCachedLogger("DataWindowBase.DaysInAdvanceStrategy");

        /// <summary>
        /// The named controls given to LoadParameters; every handler reads its controls from here,
        /// so LoadParameters must run before any event fires.
        /// </summary>
        private Dictionary<string, Control> mParameters;
        /// <summary>
        /// Combo index used for the last update, or -1 when none is valid; -1 makes the next valid
        /// selection recompute.
        /// </summary>
        private int prevSelectedIndex = -1;

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DaysInAdvanceStrategy.LoadParameters started");
            mParameters = parameters;

            ComboBox selectedPatientClassComboBox = (ComboBox)mParameters["SelectedPatientClassComboBox"];
            TextBox selectedSchedulingGroupLabel  = (TextBox)mParameters["SelectedSchedulingGroupTextBox"];
            NumericUpDown daysInAdvanceUpDownNumeric = (NumericUpDown)mParameters["DaysInAdvanceUpDownNumeric"];            

            selectedPatientClassComboBox.SelectedIndexChanged += SelectedPatientClassComboBox_SelectedIndexChanged;
            selectedSchedulingGroupLabel.TextChanged += SelectedSchedulingGroupLabel_TextChanged;

            // The handler ignores sender and args, so nulls are passed to run it once for the
            // class already selected.
            SelectedPatientClassComboBox_SelectedIndexChanged(null, null);
            if (logger.IsDebugEnabled)
                logger.Debug("DaysInAdvanceStrategy.LoadParameters finished");
        }


        /// <summary>
        /// The text itself is never read, since UpdateNumericUpDown takes the group key from
        /// UserContext; this path neither checks nor sets a matching prevSelectedIndex, so it
        /// recomputes for any valid class.
        /// </summary>
        private void SelectedSchedulingGroupLabel_TextChanged(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DaysInAdvanceStrategy.SelectedSchedulingGroupLabel_TextChanged started");
            decimal selectedKey = -1;
            ComboBox selectedPatientClassComboBox = (ComboBox)mParameters["SelectedPatientClassComboBox"];

            // No selection or a DBNull value leaves the spinner unchanged and clears
            // prevSelectedIndex.
            if (selectedPatientClassComboBox.SelectedIndex == -1 || selectedPatientClassComboBox.SelectedValue is DBNull)
            {
                if (logger.IsDebugEnabled)
                    logger.Debug("DaysInAdvanceStrategy.SelectedSchedulingGroupLabel_TextChanged selectedPatientClassComboBox is empty");

                prevSelectedIndex = -1;
                return;
            }
            // The key arrives as an object and goes through its string form: "12" gives 12, a
            // non-numeric value stops here.
            if (!decimal.TryParse(selectedPatientClassComboBox.SelectedValue.ToString(), out selectedKey))
            {
                if (logger.IsDebugEnabled)
                    logger.Debug("DaysInAdvanceStrategy.SelectedSchedulingGroupLabel_TextChanged selectedPatientClassComboBox is not valid");

                prevSelectedIndex = -1;
                return;
            }

            UpdateNumericUpDown(selectedKey);

            if (logger.IsDebugEnabled)
                logger.Debug("DaysInAdvanceStrategy.SelectedSchedulingGroupLabel_TextChanged finished");
        }

        private void SelectedPatientClassComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DaysInAdvanceStrategy.SelectedPatientClassComboBox_SelectedIndexChanged started");

            decimal selectedKey = -1;
            ComboBox selectedPatientClassComboBox = (ComboBox)mParameters["SelectedPatientClassComboBox"];

            if (selectedPatientClassComboBox.SelectedIndex == -1 || selectedPatientClassComboBox.SelectedValue is DBNull)
            {
                if (logger.IsDebugEnabled)
                    logger.Debug("DaysInAdvanceStrategy.SelectedPatientClassComboBox_SelectedIndexChanged  selectedPatientClassComboBox empty");

                prevSelectedIndex = -1;
                return;
            }
            if (!decimal.TryParse(selectedPatientClassComboBox.SelectedValue.ToString(), out selectedKey))
            {
                if (logger.IsDebugEnabled)
                    logger.Debug("DaysInAdvanceStrategy.SelectedPatientClassComboBox_SelectedIndexChanged  selectedPatientClassComboBox is not valid");

                prevSelectedIndex = -1;
                return;
            }
            // Skips the lookup when the same index comes again; after an empty or invalid
            // selection prevSelectedIndex is -1, so that case never skips.
            if (prevSelectedIndex != -1 && prevSelectedIndex == selectedPatientClassComboBox.SelectedIndex)
                return;

            UpdateNumericUpDown(selectedKey);
            prevSelectedIndex = selectedPatientClassComboBox.SelectedIndex;

            if (logger.IsDebugEnabled)
                logger.Debug("DaysInAdvanceStrategy.SelectedPatientClassComboBox_SelectedIndexChanged finished");
        }


        /// <summary>
        /// Checks the class exists in a freshly loaded lookup table, then filters the schedule
        /// group's class rows by class key and the user's group key and takes the first match; no
        /// class, no row or a null day count gives 0.
        /// </summary>
        private void UpdateNumericUpDown(decimal patientClassKey)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DaysInAdvanceStrategy c'tor started");

            // Static data held by the procedure code picker control; it must already be loaded
            // when this runs.
            ModalityScheduleGroup modalityScheduleGroup = Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr.mModalityScheduleGroup;
            Velneto.RISr2.Datastore.WebReference.PatientClass currPatientClassTable = new Velneto.RISr2.Datastore.WebReference.PatientClass();
            Velneto.RISr2.Datastore.RISDataStore.getInstance().loadLookupTable(currPatientClassTable);
            Velneto.RISr2.Datastore.WebReference.PatientClass.PATIENT_CLASSRow currentPatientClass = currPatientClassTable.PATIENT_CLASS.FindByPATIENT_CLASS_KEY(patientClassKey);
            int value = 0;            

            if (currentPatientClass != null)
            {                
                decimal modalityscheduleGroupKey = UserContext.getInstance().ModalityScheduleGroupKey;
                // With class key 3 and group key 7 the filter reads "<class column> = 3 AND <group
                // column> = 7"; if several rows match, only the first is used.
                ModalityScheduleGroup.MOD_SCHED_GRP_X_PAT_CLASSRow[] modSchedGrupClass = (ModalityScheduleGroup.MOD_SCHED_GRP_X_PAT_CLASSRow[])modalityScheduleGroup.MOD_SCHED_GRP_X_PAT_CLASS.Select(
                               String.Format("{0} = {1} AND {2} = {3}", modalityScheduleGroup.MOD_SCHED_GRP_X_PAT_CLASS.PATIENT_CLASS_KEYColumn.ColumnName, patientClassKey,
                                                modalityScheduleGroup.MOD_SCHED_GRP_X_PAT_CLASS.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName, modalityscheduleGroupKey));

                if (modSchedGrupClass.Length > 0 && !modSchedGrupClass[0].IsSCHEDULE_DAYS_IN_ADVANCENull())
                {
                    value = (int)modSchedGrupClass[0].SCHEDULE_DAYS_IN_ADVANCE;
                }
            }
            NumericUpDown daysInAdvanceUpDownNumeric = (NumericUpDown)this.mParameters["DaysInAdvanceUpDownNumeric"];
            if (daysInAdvanceUpDownNumeric != null)
                daysInAdvanceUpDownNumeric.Value = Math.Min(Math.Max(value, 0), 99);            

            if (logger.IsDebugEnabled)
                logger.Debug("DaysInAdvanceStrategy c'tor finished");
        }


        public void PerformStrategy(DataWindow dw, Control sender)
        {

        }

    }
}
