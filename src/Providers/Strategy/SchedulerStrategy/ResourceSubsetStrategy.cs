/*
 * Lets the user pick which resources are assigned to the procedure row selected in the resources
 * grid, and keeps the appointment calendar in step with that choice. LoadParameters must run
 * first: it stores the named controls and hooks the search box and procedures grid events.
 * PerformStrategy maps the chosen person reference type to a resource role, builds a candidate
 * table from cached lookup tables, and filters it by modality and procedure code. It then
 * preselects the picker from the row's stored selection and writes back an All, Single or Multiple
 * choice. After that it refreshes the SPSDETAIL views and reloads the calendar behind a loading
 * screen.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.SchedulerStrategy
{
    #region Using Directives (C#)

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
    using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
    using Velneto.RISr2.Datastore;
    using Velneto.RISr2.Datastore.WebReference;
    using Velneto.RISr2.Lib;
    using Velneto.RISr2.r2Common.Utils;

    using log4net;

    using Scheduling.DataModel.SearchDM;

    #endregion Using Directives (C#)

    /*
     * Description:
     * Class to define what set of resources should be displayed in the datagrid when the Resource subset button is clicked in Studies page.
     */

    /// <summary>
    /// Strategy for subsetting the resources
    /// </summary>
    [RequiredParameter(parameterStrategyButton, typeof(StrategyControl))]
    [RequiredParameter(parameterPersonReferenceTypeKeyComboBox, typeof(Control))]
    [RequiredParameter("resourcesDataGrid", typeof(DataGridTable))]
    [RequiredParameter("resourceSearchBox", typeof(TextBoxSearch))]
    [RequiredParameter("proceduresDataGrid", typeof(DataGridTable))]
    public class ResourceSubsetStrategy : IStrategy
    {
        #region Constants

        /// <summary>
        /// Used only in getResourcesDataTable, to trace when the priority column is added.
        /// </summary>
        public static readonly ILog logresourceSchedulelogger = Lib.LogWriter.LogManager.GetCachedLogger("DataWindowBase.ResourceSubsetStrategy.ResourcePriority");
        /// <summary>
        /// These keys must match the keys in the dictionary given to LoadParameters, since every
        /// lookup into mParameters uses them.
        /// </summary>
        private const String parameterStrategyButton = "strategyButton";
        private const String parameterPersonReferenceTypeKeyComboBox = "personReferenceTypeKey";

        /// <summary>
        /// Column names of the table built by getResourcesDataTable. The PRIORITY column exists
        /// only when UseStudyResourcePriorities is on.
        /// </summary>
        public const string ResourceIDKeyColName = "RESOURCE_ID_KEY";
        public const string ResourceIDColName = "Resource ID";
        public const string FirstNameColName = "First Name";
        public const string LastNameColName = "Last Name";
        public const string LocationColName = "Location";
        public const string ResourceRoleColName = "Role";
        public const string ResourcePriorityColName = "PRIORITY";

        #endregion Constants

        #region Implemented Interface Methods

        /// <summary>
        /// Needs LoadParameters to have run, because mParameters is read at once. The sender check
        /// compares references, so only the exact stored button control triggers the strategy.
        /// </summary>
        public void PerformStrategy(DataWindow dw, System.Windows.Forms.Control sender)
        {
            if (sender != mParameters[parameterStrategyButton])
            {
                // this strategy is only for strategy button
                return;
            }

            // The current row of this grid holds SPS_ID and the selection columns that are read
            // and rewritten below.
            DataGridTable dg = (DataGridTable)mParameters["resourcesDataGrid"];

            // bail out if no datasource
            if (dg.DataSource == null || !(dg.DataSource is DataView)) return;

            // retrieve selected row
            CurrencyManager cm = (CurrencyManager)dg.BindingContext[dg.DataSource];
            DataRowView row = (DataRowView)cm.Current;

            // retrieve args for subsetting resources
            Object newPersonReferenceObj = ((ComboBox)mParameters[parameterPersonReferenceTypeKeyComboBox]).SelectedValue;

            // bail out if new person reference type is null
            if (newPersonReferenceObj == null || !(newPersonReferenceObj is Decimal))
            {
                // Returns with no change when the combo box has no selection or its value is not a
                // boxed decimal.
                return;
            }

            // get decimal values for select
            Decimal newPersonReferenceTypeKey = (Decimal)newPersonReferenceObj;
            // SPS_ID must be a non-null decimal, or the cast throws.
            Decimal spsID = (Decimal)row["SPS_ID"];
            // Yields -1 when the SPS row is missing, so the schedule filter later matches no
            // resources.
            Decimal spsCodeKey = getSPSCodeKey(dw, spsID);

            // retrieve person reference type key for selected procedure

            PersonReferenceType personReferenceTypeDS = new PersonReferenceType();
            // The new instance serves only to supply DataSetName; the cached lookup dataset
            // replaces it.
            personReferenceTypeDS = (PersonReferenceType)RISDataStore.getInstance().getLookupTable(personReferenceTypeDS.DataSetName);

            // Builds a filter such as "<key column>=12" from the combo box value.
            DataRow[] personReferenceTypeRows = personReferenceTypeDS.Tables[personReferenceTypeDS.PERSON_REFERENCE_TYPE.TableName].Select(personReferenceTypeDS.PERSON_REFERENCE_TYPE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName + "=" + newPersonReferenceObj);
            // A missing or role-less reference type throws instead of returning, unlike the
            // earlier silent bail-outs.
            if (personReferenceTypeRows.Count() == 0)
            {
                throw new Exception("Person Reference Type does not exist in the PERSON_REFERENCE_TYPE Lookup");
            }
            if (personReferenceTypeRows[0][personReferenceTypeDS.PERSON_REFERENCE_TYPE.RESOURCE_ROLE_KEYColumn.ColumnName] == null
                || personReferenceTypeRows[0][personReferenceTypeDS.PERSON_REFERENCE_TYPE.RESOURCE_ROLE_KEYColumn.ColumnName] == DBNull.Value)
            {
                throw new Exception("No RESOURCE_ROLE defined for the selected Person Reference Type in the PERSON_REFERENCE_TYPE Lookup");
            }
            // The resource role, not the reference type itself, is what candidate resources are
            // filtered by.
            Decimal newResourceRoleKey = (decimal)personReferenceTypeRows[0][personReferenceTypeDS.PERSON_REFERENCE_TYPE.RESOURCE_ROLE_KEYColumn.ColumnName];

            // create subset data table of resources
            DataTable subsetResourcesDT = getResourcesDataTable(newResourceRoleKey, spsCodeKey);

            // The same table instance is later handed to the picker form; the call's return value,
            // if any, is not used.
            AppointmentCalendarCtr.FilterDataTableByModalityResourceLocation(getModalityKeys(dw, spsID), new ConvertResourceIDKeytoPersonKey(), spsCodeKey, subsetResourcesDT);

            // bring up resource picker form
            ResourcePickerForm resourcePickerForm = new ResourcePickerForm(subsetResourcesDT);

            DialogResult res;

            //setting checkBoxes according to priorty values
            if (row[TableMultiResourceAssignments.ColName_PERSON_KEYS_IN_GROUP] != DBNull.Value
                && (String)row[TableMultiResourceAssignments.ColName_PERSON_KEYS_IN_GROUP] != "")
            {
                // PERSON_KEYS_IN_GROUP is written by createListOfDecimals with a trailing comma.
                // For example, "5,7," splits into "5", "7" and "", and the empty part is skipped
                // to give [5, 7].
                List<Decimal> lstPersonKeys = new List<Decimal>();
                string[] decimalStr = ((String)row[TableMultiResourceAssignments.ColName_PERSON_KEYS_IN_GROUP]).Split(',');
                foreach (string decStr in decimalStr)
                {
                    if(decStr != String.Empty)
                        lstPersonKeys.Add(decimal.Parse(decStr));
                }

                resourcePickerForm.SetSelected(lstPersonKeys);
            }

            // SELECTION_TEXT must hold a string here, because a DBNull value would fail the cast.
            if ((String)row[TableMultiResourceAssignments.ColName_SELECTION_TEXT] == ResourceSelectionType.All.ToString())
            {
                resourcePickerForm.SelectAll();
            }

            // A Single row preselects its one resource, and only when RESOURCE_ID_KEY is set.
            if ((String)row[TableMultiResourceAssignments.ColName_SELECTION_TEXT] == ResourceSelectionType.Single.ToString() && row[TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] != DBNull.Value)
            {
                resourcePickerForm.SetSelected(new List<Decimal>() { (Decimal)row[TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] });
            }
            // Modal; the row is only changed below when the form returns OK.
            res = resourcePickerForm.ShowDialog();


            // Called whether the dialog was accepted or cancelled, before any row update.
            dw.ctr_LostFocus(null, null);
            if (res == DialogResult.OK)
            {
                // The picked count is compared with the candidate count. With 4 candidates,
                // picking 4 gives All, 1 gives Single, and 2 or 3 give Multiple. With 1 candidate
                // picked, or 0 candidates and 0 picked, this first branch wins and the result is
                // All.
                if (subsetResourcesDT.Rows.Count == resourcePickerForm.Selected.Count)
                {
                    // all
                    row[TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] = DBNull.Value;
                    row[TableMultiResourceAssignments.ColName_SELECTION_TEXT] = ResourceSelectionType.All.ToString();
                }
                else if (resourcePickerForm.Selected.Count == 1)
                {
                    // single
                    row[TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] = resourcePickerForm.Selected[0];
                    row[TableMultiResourceAssignments.ColName_SELECTION_TEXT] = ResourceSelectionType.Single.ToString();
                }
                else
                {
                    row[TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] = DBNull.Value;
                    row[TableMultiResourceAssignments.ColName_SELECTION_TEXT] = ResourceSelectionType.Multiple.ToString();
                    // Only the Multiple branch rewrites PERSON_KEYS_IN_GROUP; the All and Single
                    // branches leave it as it was.
                    row[TableMultiResourceAssignments.ColName_PERSON_KEYS_IN_GROUP] = createListOfDecimals(resourcePickerForm.Selected);
                }

                // The loop does not break, so the last matching control in the cache is the one
                // used.
                AppointmentCalendarCtr appointmentCalendarControl = null;; 
                foreach (Control ctrl in dw.mControlsCachedExcludingLables)
                {
                    if (ctrl is AppointmentCalendarCtr)
                    {
                        appointmentCalendarControl = (AppointmentCalendarCtr) ctrl;
                    }
                }

                // The finally block removes the loading screen even when RefreshViews or
                // LoadControl throws.
                try
                {
                    if (appointmentCalendarControl != null)
                    {
                        GuiHelper.HideWithLoadingScreen(appointmentCalendarControl);
                    }

                    // refresh resource columns in views
                    DSCustomView.RefreshViews((DataSet) dw.mHashDataSets["SPSDETAIL"]);

                    //load the control
                    if (appointmentCalendarControl != null)
                    {
                        // Reloads the calendar after the views were refreshed, so it reads the new
                        // selection.
                        dw.LoadControl(appointmentCalendarControl);
                    }
                }
                finally
                {
                    if (appointmentCalendarControl != null)
                    {
                        GuiHelper.RemoveLoadingScreen(appointmentCalendarControl);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the SPS row by id in the SPSDETAIL dataset of the data window and returns its
        /// SPS_CODE_KEY.
        /// </summary>
        private decimal getSPSCodeKey(DataWindow dw, Decimal spsID)
        {
            // retrieve SPS dataset
            SPSDetail spsDataset = (SPSDetail)dw.mHashDataSets["SPSDETAIL"];

            DataRow[] rows = spsDataset.SPS.Select(spsDataset.SPS.SPS_IDColumn.ColumnName + " = " + spsID);

            if (rows.Count() > 0)
            {
                return (Decimal)rows[0]["SPS_CODE_KEY"];
            }
            else
            {
                // use a dummy value, that will result in no results when filtering
                return -1;
            }
        }

        /// <summary>
        /// Returns the row's own MODALITY_KEY when it is set. If it is unset, returns every active
        /// modality from the first appointment calendar in the window. If the SPS row or the
        /// calendar is missing, returns an empty list.
        /// </summary>
        private List<decimal> getModalityKeys(DataWindow dw, Decimal spsID)
        {
            #region retrieve Modality Key
            /////////////////////////////////////////
            // retrieve Modality Key from SPS table
            /////////////////////////////////////////
            SPSDetail spsDataset = (SPSDetail)dw.mHashDataSets["SPSDETAIL"];

            SPSDetail.SPSRow[] spsRows = (SPSDetail.SPSRow[])spsDataset.SPS.Select(spsDataset.SPS.SPS_IDColumn.ColumnName + " = " + spsID);

            if (spsRows.Count() <= 0)
            {
                return new List<decimal>();
            }

            if (spsRows[0].IsMODALITY_KEYNull())
            {
                //retrieve appointment calendar control object
                var controlList = ControlHelper.GetControlsByType(dw, typeof(AppointmentCalendarCtr));
                if (controlList == null || controlList.Count == 0)
                {
                    return new List<decimal>();
                }
                //cast it as an appointment calendar object
                var appointmentCalendarCtr = controlList[0] as AppointmentCalendarCtr;
                if (appointmentCalendarCtr == null)
                {
                    return new List<decimal>();
                }

                // A null MODALITY_KEY widens the filter to all active modalities in the calendar's
                // tree.
                return appointmentCalendarCtr.GetAllActiveModalitiesFromModalityTree();
            }
            else
            {
                // get modality key from the SPS table
                return new List<decimal>() { spsRows[0].MODALITY_KEY };
            }
            #endregion retrieve Modality Key
        }

        /// <summary>
        /// Writes each key followed by a comma, so [5, 7] becomes "5,7," and an empty list becomes
        /// "". PerformStrategy's parsing skips the trailing empty part.
        /// </summary>
        private string createListOfDecimals(List<decimal> list)
        {
            StringBuilder sb = new StringBuilder();
            foreach (decimal id in list)
            {
                sb.Append(id);
                sb.Append(',');
            }
            return sb.ToString();
        }


        /// <summary>
        /// Selects active RESOURCE_ID rows that have the given role and whose person appears in the
        /// resource schedule for the procedure code. It then adds a name from PERSON, a location
        /// code from ORG_STRUCTURE and a role code from RESOURCE_ROLE, all read from cached lookup
        /// tables.
        /// </summary>
        public static DataTable getResourcesDataTable(Decimal resourceRoleKey, Decimal spsCodeKey)
        {
            PersonResource personResourceDataSet = new PersonResource();
            personResourceDataSet = (PersonResource)RISDataStore.getInstance().getLookupTable(personResourceDataSet.DataSetName);

            OrganizationStructure orgStructureDataset = new OrganizationStructure();
            orgStructureDataset = (OrganizationStructure)RISDataStore.getInstance().getLookupTable(orgStructureDataset.DataSetName);

            ResourceRole resourceRoleDataSet = new ResourceRole();
            resourceRoleDataSet = (ResourceRole)RISDataStore.getInstance().getLookupTable(resourceRoleDataSet.DataSetName);

            // retrieve persons who may perform the procedure by:
            //       1. Person Reference Type = current combo box selection
            //       2. Person belongs to resource schedule for current procedure
            DataRow[] rows = personResourceDataSet.RESOURCE_ID.Select(personResourceDataSet.RESOURCE_ID.RESOURCE_ROLE_KEYColumn.ColumnName
                + "=" + resourceRoleKey.ToString()
                + " AND " + personResourceDataSet.RESOURCE_ID.PERSON_KEYColumn.ColumnName
                + " IN " + getPersonKeyListForSPS(spsCodeKey) + " AND ACTIVE = 'Y'");

            // The table gets no name, so the debug message below logs an empty table name.
            DataTable dt = new DataTable();

            DataColumn resourceIDKeyDC = dt.Columns.Add(ResourceIDKeyColName, typeof(decimal));
            DataColumn resourceIDDC = dt.Columns.Add(ResourceIDColName, typeof(string));
            DataColumn firstNameDC = dt.Columns.Add(FirstNameColName, typeof(string));
            DataColumn lastNameDC = dt.Columns.Add(LastNameColName, typeof(string));
            DataColumn locationDC = dt.Columns.Add(LocationColName, typeof(string));
            DataColumn roleDC = dt.Columns.Add(ResourceRoleColName, typeof(string));
            // The PRIORITY column is added but never filled in this method.
            if (GUIConfiguration.getInstance().UseStudyResourcePriorities)
            {
                if (logresourceSchedulelogger.IsDebugEnabled)
                    logresourceSchedulelogger.Debug(string.Format("GUIConfiguration : UseStudyResourcePriorities is set to: {0} and column {1} is added to data table {2}", GUIConfiguration.getInstance().UseStudyResourcePriorities, ResourcePriorityColName, dt.TableName));
                
                DataColumn priorityDC = dt.Columns.Add(ResourcePriorityColName, typeof(string));
            }
               
            // Keyed on RESOURCE_ID_KEY, so two source rows with the same key make Rows.Add throw a
            // ConstraintException.
            dt.PrimaryKey = new DataColumn[] { resourceIDKeyDC };

            foreach (DataRow row in rows)
            {
                DataRow newRow = dt.NewRow();

                newRow[resourceIDKeyDC] = row[personResourceDataSet.RESOURCE_ID.RESOURCE_ID_KEYColumn.ColumnName];
                newRow[resourceIDDC] = row[personResourceDataSet.RESOURCE_ID.RESOURCE_IDColumn.ColumnName];

                DataRow[] personRow = personResourceDataSet.PERSON.Select(personResourceDataSet.PERSON.PERSON_KEYColumn.ColumnName
                    + "=" + row[personResourceDataSet.RESOURCE_ID.PERSON_KEYColumn.ColumnName]);

                // Skipping here leaves newRow unattached, so that resource is left out of the
                // table.
                if (personRow.Count() == 0)
                {
                    // this should not be possible
                    continue;
                }

                newRow[firstNameDC] = personRow[0][personResourceDataSet.PERSON.FIRST_NAMEColumn.ColumnName];
                newRow[lastNameDC] = personRow[0][personResourceDataSet.PERSON.LAST_NAMEColumn.ColumnName];

                DataRow[] orgRow = orgStructureDataset.ORG_STRUCTURE.Select(orgStructureDataset.ORG_STRUCTURE.ORG_STRUCTURE_KEYColumn.ColumnName
                    + "=" + row[personResourceDataSet.RESOURCE_ID.ORG_STRUCTURE_KEYColumn.ColumnName]);

                // Location stays DBNull when no org structure row matches; the role below works
                // the same way.
                if(orgRow.Count() > 0)
                {
                    newRow[locationDC] = orgRow[0][orgStructureDataset.ORG_STRUCTURE.CODEColumn.ColumnName];
                }

                DataRow[] roleRow = resourceRoleDataSet.RESOURCE_ROLE.Select(resourceRoleDataSet.RESOURCE_ROLE.RESOURCE_ROLE_KEYColumn.ColumnName
                    + "=" + row[personResourceDataSet.RESOURCE_ID.RESOURCE_ROLE_KEYColumn.ColumnName]);

                if (roleRow.Count() > 0)
                {
                    newRow[roleDC] = roleRow[0][resourceRoleDataSet.RESOURCE_ROLE.CODEColumn.ColumnName];
                }

                dt.Rows.Add(newRow);
            }
            return dt;

        }

        /// <summary>
        /// Returns an IN list for the filter above, such as "(5,7,-1)" for scheduled persons 5 and
        /// 7, or "(-1)" when the procedure code has no schedule rows.
        /// </summary>
        private static string getPersonKeyListForSPS(Decimal spsCodeKey)
        {
            // retrieve resource schedule rows for selected procedure
            ResourceSchedule resourceScheduleDatset = new ResourceSchedule();
            resourceScheduleDatset = (ResourceSchedule)RISDataStore.getInstance().getLookupTable(resourceScheduleDatset.DataSetName);

            DataRow[] resourceScheduleRows = resourceScheduleDatset.RESOURCE_SCHEDULE.Select(resourceScheduleDatset.RESOURCE_SCHEDULE.SPS_CODE_KEYColumn.ColumnName + " = " + spsCodeKey);

            StringBuilder personKeyList = new StringBuilder();
            personKeyList.Append("(");

            foreach (DataRow resourceRow in resourceScheduleRows)
            {
                personKeyList.Append(resourceRow[resourceScheduleDatset.RESOURCE_SCHEDULE.RESOURCE_PERSON_KEYColumn.ColumnName]);
                personKeyList.Append(",");
            }

            // add unknown value to avoid filter expression errors with '()'
            personKeyList.Append("-1)");

            return personKeyList.ToString();
        }
        #endregion Implemented Interface Methods

        #region Fields

        /// <summary>
        /// Hold all required parameters
        /// </summary>
        private Dictionary<string, System.Windows.Forms.Control> mParameters;

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Load required parameters
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadParameters(Dictionary<string, System.Windows.Forms.Control> parameters)
        {
            // Each call subscribes the handlers again, so calling it twice makes every event run
            // its handler twice.
            mParameters = parameters;

            TextBoxSearch resourceSearchBoxParameter = (TextBoxSearch)mParameters["resourceSearchBox"];
            resourceSearchBoxParameter.SelectionManuallyChanged += new EventHandler(resourceSearchBox_SelectionManuallyChanged);

            DataGridTable proceduresDataGrid = (DataGridTable)mParameters["proceduresDataGrid"];
            proceduresDataGrid.CurrentCellChanged += new EventHandler(dgProcedures_CurrentCellChanged);
        }

        /// <summary>
        /// When the user enters the RESOURCES column of the procedures grid, moves the current cell
        /// away and redraws the calendar's resources table.
        /// </summary>
        void dgProcedures_CurrentCellChanged(object sender, EventArgs e)
        {
            // bail out if event not raised by dg
            if (!(sender is DataGridTable)) return;

            DataGridTable dg = (DataGridTable)sender;

            // An empty grid or an out-of-range column index in the first table style ends the
            // handler before any styles are read.
            if (dg.VisibleRowCount == 0)
            {
                return;
            }

            if (dg.TableStyles[0].GridColumnStyles.Count <= dg.CurrentCell.ColumnNumber)
            {
                return;
            }

            if (dg.TableStyles[0].GridColumnStyles[dg.CurrentCell.ColumnNumber].MappingName.ToUpper() == "RESOURCES")
            {
                // Unsubscribing first keeps the CurrentCell assignment from re-entering this
                // handler; the handler is subscribed again straight after.
                dg.CurrentCellChanged -= new System.EventHandler(this.dgProcedures_CurrentCellChanged);
                // reset current cell for resource combo box
                dg.CurrentCell = new DataGridCell(1, 1);
                dg.CurrentCellChanged += new System.EventHandler(this.dgProcedures_CurrentCellChanged);
                
                // Finds the first appointment calendar in the data window that contains the grid.
                var resourceCalendar = (AppointmentCalendarCtr)DWHelpers.ControlHelper.GetFirstControlByType(DWHelpers.ControlHelper.FindParentDataWindow((Control)sender), typeof(AppointmentCalendarCtr), true);
                // refresh resources table
                resourceCalendar.DisplayResourcesTable();
            }
        }
        #endregion Public Methods

        /// <summary>
        /// When the user types a resource into the search box, switches the current row to Single
        /// and reloads the calendar so it shows the new resource.
        /// </summary>
        void resourceSearchBox_SelectionManuallyChanged(object sender, EventArgs e)
        {
            DataGridTable dg = (DataGridTable)mParameters["resourcesDataGrid"];

            // bail out if no datasource
            if (dg.DataSource == null || !(dg.DataSource is DataView)) return;

            // retrieve selected row
            CurrencyManager cm = (CurrencyManager)dg.BindingContext[dg.DataSource];
            DataRowView row = (DataRowView)cm.Current;

            // Writes only when the value differs, so a row already set to Single is left as it is.
            if ((string)row[TableMultiResourceAssignments.ColName_SELECTION_TEXT] != ResourceSelectionType.Single.ToString())
            {
                // auto select the single type, if the text box search for resource is manually changed
                row[TableMultiResourceAssignments.ColName_SELECTION_TEXT] = ResourceSelectionType.Single.ToString();
            }

            // As in PerformStrategy, the last calendar control in the cache is used.
            AppointmentCalendarCtr appointmentCalendarControl = null;
            DataWindow dw = ControlHelper.FindParentDataWindow(dg);
            foreach (Control ctrl in dw.mControlsCachedExcludingLables)
            {
                if (ctrl is AppointmentCalendarCtr)
                {
                    appointmentCalendarControl = (AppointmentCalendarCtr)ctrl;
                }
            }

            // The finally block removes the loading screen even if LoadControl throws. No views
            // are refreshed on this path.
            try
            {
                if (appointmentCalendarControl != null)
                {
                    GuiHelper.HideWithLoadingScreen(appointmentCalendarControl);
                }

                //load the control
                if (appointmentCalendarControl != null)
                {
                    dw.LoadControl(appointmentCalendarControl);
                }
            }
            finally
            {
                if (appointmentCalendarControl != null)
                {
                    GuiHelper.RemoveLoadingScreen(appointmentCalendarControl);
                }
            }
        }
    }
}
