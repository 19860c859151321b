/*
 * Holds one form's scheduling filter: the chosen modality schedule group, the org-structure and
 * modality keys the user checked, and a protocoling org structure, resolved against lookup
 * datasets taken from the RIS data store in the constructor. Static helpers turn this state into a
 * list of allowed modality keys. LoadDefaults parses the user's saved XML filter for the group.
 * ComputeListOfValidModalities combines that filter with the group's MODALITY_SCHEDULE rows, or
 * with an open settings form. FilterModalitiesByProtocolingOrgStructureKey then narrows the list
 * to the protocoling org subtree. IsValidModality, IsModalityValidForStudy and
 * UpdateModalityScheduleGroupKey read the resulting SelectedModalitiesKeys, so their answers
 * depend on when ComputeListOfValidModalities last ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Data;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    /// <summary>
    /// Mutable state that forms can share by reference. Every key lookup in its properties and
    /// methods runs a DataTable.Select filter string against the lookup datasets held in the public
    /// ds* fields.
    /// </summary>
    public class SchedulingSettingsState
    {
        #region Properties
        /// <summary>
        /// When set, ComputeListOfValidModalities takes the modality list from this form instead of
        /// the saved defaults. Clear disposes it and resets it to null.
        /// </summary>
        public SchedulingSettingsForm Form { get; set; }

        public System.Windows.Forms.Label SchedulingStateLabel { get; set; }
        /// <summary>
        /// Rebuilds the label from the translated group caption and the current group name, re-read
        /// from the lookup on each call. The protocoling org structure is appended only when
        /// protocoling is supported and protocol controls are not hidden. Example: group "G1" with
        /// protocoling shown gives "scheduling group: G1, protocoling org structure: CODE -
        /// DESCRIPTION", before translation. Does nothing while no label is attached.
        /// </summary>
        public void SetSchedulingStateLabel()
        {
            if (SchedulingStateLabel != null)
            {
                SchedulingStateLabel.Text = string.Format("{0} {1}", GUIIntercept.ApplyTranslation("scheduling group:"), ModalityScheduleGroupName);
                if (IsProtocolingSupported && !HideProtocolControls)
                {
                    SchedulingStateLabel.Text = string.Format("{0}, {1} {2}", SchedulingStateLabel.Text, GUIIntercept.ApplyTranslation("protocoling org structure:"), ProtocolingOrgStructureDescription);
                }
            }
        }


        /// <summary>
        /// Key into MODALITY_SCHEDULE_GROUP, starting as the user's default group. A value of -1
        /// makes ComputeListOfValidModalities return early with no modality filter.
        /// </summary>
        public decimal ModalityScheduleGroupKey { get; set; }

        public List<string> CheckedNodesKeys { get; set; }

        public List<string> CheckedOrgKeys { get; set; }

        /// <summary>
        /// Filled by LoadDefaults with modality keys checked directly plus those belonging to
        /// checked org structures, as strings. It may contain duplicates. Null until defaults are
        /// loaded with ShowAll off.
        /// </summary>
        public List<string> CheckedModalityKeys { get; set; }

        public List<string> ExpandedOrgStrcutureKeys { get; set; }

        /// <summary>
        /// Starts true. When true, LoadDefaults leaves the checked key lists alone and
        /// ComputeListOfValidModalities sets FilterStudies to false.
        /// </summary>
        public bool ShowAllChecked { get; set; }

        public List<decimal> SelectedStudies { get; set; }

        public List<decimal> InvalidatedStudies { get; set; }

        /// <summary>
        /// -1 means no protocoling org structure; FilterModalitiesByProtocolingOrgStructureKey does
        /// nothing while the key holds it.
        /// </summary>
        private decimal protocolingOrgStructureKey = decimal.MinusOne;

        /// <summary>
        /// Setting a key also refreshes ProtocolingOrgStructureDescription as "CODE - DESCRIPTION".
        /// If the value is -1, the description is cleared. If no ORG_STRUCTURE row matches, the
        /// description keeps its previous text. The constructor also clears the description
        /// explicitly.
        /// </summary>
        public decimal ProtocolingOrgStructureKey
        {
            get
            {
                return this.protocolingOrgStructureKey;
            }
            set
            {
                decimal previousValue = this.protocolingOrgStructureKey;
                this.protocolingOrgStructureKey = value;
                if (this.protocolingOrgStructureKey != decimal.MinusOne)
                {
                    // Equality filter on ORG_STRUCTURE_KEY against the org lookup, with the
                    // decimal formatted straight into the filter text.
                    var row = (OrganizationStructure.ORG_STRUCTURERow[])dsOrgStructure.ORG_STRUCTURE.Select(string.Format("{0} = {1}", dsOrgStructure.ORG_STRUCTURE.ORG_STRUCTURE_KEYColumn.ColumnName, this.protocolingOrgStructureKey));
                    if (row.Length > 0)
                    {
                        this.ProtocolingOrgStructureDescription =  row[0].CODE + " - " + row[0].DESCRIPTION;
                    }
                }
                else
                {
                    this.ProtocolingOrgStructureDescription = string.Empty;
                }
            }
        }

        public bool WasOrgStructureChanged { get; set; }

        /// <summary>
        /// Written only by the key setter and the constructor.
        /// </summary>
        public string ProtocolingOrgStructureDescription { get; private set; }

        public List<decimal> SelectedModalitiesKeys { get; set; }

        /// <summary>
        /// True when the computed modality list leaves something out. ComputeListOfValidModalities
        /// resets it, and FilterModalitiesByProtocolingOrgStructureKey may raise it afterwards.
        /// </summary>
        public bool FilterExists { get; set; }

        /// <summary>
        /// Recomputed at the end of ComputeListOfValidModalities, except when the group key is -1.
        /// </summary>
        public bool FilterStudies { get; set; }

        /// <summary>
        /// Picks the branch in ComputeListOfValidModalities: None and ProtocolOrgStructure skip the
        /// saved defaults, and Group forces show-all.
        /// </summary>
        public FilterModeEnum FilterMode { get; set; }

        /// <summary>
        /// Queried on every read. Returns an empty string when the key has no row, whereas
        /// GetModalitySchedulingGroupName returns a translated message in that case.
        /// </summary>
        public string ModalityScheduleGroupName
        {
            get
            {
                string filter = string.Format("{0} = {1}", dsModalityScheduleGroup.MODALITY_SCHEDULE_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName, this.ModalityScheduleGroupKey);
                var rows = (ModalityScheduleGroup.MODALITY_SCHEDULE_GROUPRow[])dsModalityScheduleGroup.MODALITY_SCHEDULE_GROUP.Select(filter);
                if (rows.Length > 0)
                {
                    return rows[0].NAME;
                }
                else
                    return String.Empty;
            }
        }

        // if this state object belongs to research control 
        public bool HideModalityOrganizationFilterTree { get; set; }
        public bool HideModalitySchedulingGroupDropdown { get; set; }
        

        private bool hideProtocolControls = false;

        /// <summary>
        /// use this property to set it true only if the form uses more then 1
        /// instance of SchedulingSettingsState
        /// </summary>
        public bool HideProtocolControls
        {
            // True when the flag was set, when the global configuration hides protocols in the
            // procedure code picker, or when protocol selection mode is "None". By De Morgan the
            // first clause reduces to hideProtocolControls || HideProtocolsInProcedureCodePicker
            // != false.
            get
            {
                return !(!hideProtocolControls && GUIConfiguration.getInstance().HideProtocolsInProcedureCodePicker == false) ||
                       GUIConfiguration.getInstance().ProtocolSelectionMode == "None";
            }
            set
            {
                hideProtocolControls = value;
            }
        }
        /// <summary>
        /// Any ProtocolSelectionMode other than the exact string "None" counts as supported.
        /// </summary>
        public bool IsProtocolingSupported
        {
            get { return GUIConfiguration.getInstance().ProtocolSelectionMode != "None"; }
        }


        #endregion Properties

        #region Members
        // caching lookups
        public ModalityScheduleGroup dsModalityScheduleGroup = new ModalityScheduleGroup();
        /// <summary>
        /// As with dsModalityScheduleGroup, this new instance only supplies its DataSetName to
        /// GetLookups and is then replaced by the store's lookup table.
        /// </summary>
        public OrganizationStructure dsOrgStructure = new OrganizationStructure();
        public Modality dsModality = new Modality();

        #endregion Members

        #region c'tor
        /// <summary>
        /// GetLookups runs last. Any later key assignment or name lookup therefore queries the
        /// store's cached datasets, not the empty ones created by the field initialisers.
        /// </summary>
        public SchedulingSettingsState()
        {
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState c'tor started");

            this.SchedulingStateLabel = null;
            this.Form = null; 
            this.ModalityScheduleGroupKey = UserContext.getInstance().DefaultModalityScheduleGroupKey;
            this.ShowAllChecked = true;
            this.CheckedOrgKeys = null;
            this.CheckedModalityKeys = null;
            this.CheckedNodesKeys = null;
            this.SelectedStudies = null;
            this.FilterStudies = true;
            this.WasOrgStructureChanged = false;
            // The setter sees -1, does not touch the lookup table and clears the description. The
            // next line also clears the description explicitly.
            this.ProtocolingOrgStructureKey = decimal.MinusOne;
            this.ProtocolingOrgStructureDescription = string.Empty;
            this.FilterMode = FilterModeEnum.None;

            GetLookups();

            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState c'tor finished");
        }

        /// <summary>
        /// Replaces each lookup field with the store's dataset of the same DataSetName. The
        /// explicit casts throw InvalidCastException if the store returns a dataset of another
        /// type.
        /// </summary>
        private void GetLookups()
        {
            this.dsModalityScheduleGroup = (ModalityScheduleGroup)RISDataStore.getInstance().getLookupTable(dsModalityScheduleGroup.DataSetName);
            this.dsOrgStructure = (OrganizationStructure)RISDataStore.getInstance().getLookupTable(dsOrgStructure.DataSetName);
            this.dsModality = (Modality)RISDataStore.getInstance().getLookupTable(dsModality.DataSetName);
        }
        #endregion c'tor

        #region Functions

        /// <summary>
        /// Scans SPS rows in table order and returns the first non-null group key that is also one
        /// of the current user's assigned groups. Example: SPS rows with groups 5 and 7, where the
        /// user has only 7, return 7. Falls back to the user's default group when no container is
        /// given or no row matches.
        /// </summary>
        public static decimal GetModalitySchedulingGroupKey(DataSetContainer arrDataSets)
        {
            if (arrDataSets == null)
            {
                return UserContext.getInstance().DefaultModalityScheduleGroupKey;
            }

            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.GetModalitySchedulingGroupKey()");

            SPSDetail spsDetail = arrDataSets.spsDetail;
            foreach (SPSDetail.SPSRow spsRow in spsDetail.SPS)
            {
                if (!spsRow.IsMODALITY_SCHEDULE_GROUP_KEYNull())
                {
                    // Collects the group key of every USER_X_MOD_SCHED_GROUP row in the current
                    // user's details.
                    List<decimal> userModalityKeys = UserContext.getInstance().userDetail.USER_X_MOD_SCHED_GROUP.AsEnumerable().Select(row => ((ApplicationUser.USER_X_MOD_SCHED_GROUPRow)row).MODALITY_SCHEDULE_GROUP_KEY).ToList();
                    if (userModalityKeys.Contains(spsRow.MODALITY_SCHEDULE_GROUP_KEY))
                    {
                        if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(string.Format("SchedulingSettingsState.GetModalitySchedulingGroupKey() returning group {0} from DS ", spsRow.MODALITY_SCHEDULE_GROUP_KEY));
                        return spsRow.MODALITY_SCHEDULE_GROUP_KEY;
                    }
                }
            }

            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(string.Format("SchedulingSettingsState.GetModalitySchedulingGroupKey() returning user's default group {0}", UserContext.getInstance().DefaultModalityScheduleGroupKey));
            return UserContext.getInstance().DefaultModalityScheduleGroupKey;
        }

        /// <summary>
        /// Writes the state's group key onto every live SPS row. Each row whose modality fails
        /// IsModalityValidForStudy under that group has its SPS_CODE_KEY added to the out list;
        /// rows with no modality are never reported. The out list is created before the null check,
        /// so callers always receive a list, empty when state is null.
        /// </summary>
        public static void UpdateModalityScheduleGroupKey(SchedulingSettingsState state, SPSDetail spsDetail, out List<decimal> mStudyKeysToDelete)
        {
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.UpdateModalityScheduleGroupKey() started");
            mStudyKeysToDelete = new List<decimal>();

            if (state == null)
            {
                if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.UpdateModalityScheduleGroupKey() state is null");
                return;
            }

            for (int i = 0; i < spsDetail.SPS.Rows.Count; i++)
            {
                SPSDetail.SPSRow spsRow = spsDetail.SPS[i];
                // Rows marked Deleted or Detached are neither updated nor reported.
                if (spsRow.RowState == DataRowState.Deleted || spsRow.RowState == DataRowState.Detached)
                {
                    continue;
                }
                spsRow.MODALITY_SCHEDULE_GROUP_KEY = state.ModalityScheduleGroupKey;

                // check if the modality is still valid for the study and the new modality scheduling group
                if (!spsRow.IsMODALITY_KEYNull() && !state.IsModalityValidForStudy(spsRow.SPS_CODE_KEY, spsRow.MODALITY_KEY))
                {
                    // Two rows sharing an SPS_CODE_KEY can both fail, so a key may appear more
                    // than once in the list.
                    mStudyKeysToDelete.Add(spsRow.SPS_CODE_KEY);
                }
            }

            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.UpdateModalityScheduleGroupKey() finished");
        }


        #region Static Functions

        /// <summary>
        /// Makes source and destination share one state object by reference. If source has state
        /// and destination has none, destination receives the same instance. If destination already
        /// has state, nothing changes. If source has no state, a new one is created for destination
        /// and assigned back to source. If source is null, destination gets a fresh, unshared
        /// state. A null destination changes nothing.
        /// </summary>
        public static void CopyOrCreateSchedulingSettingsState(ISchedulingSettingsStateContainer source,
                                                               ISchedulingSettingsStateContainer destination)
        {
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.CopyOrCreateSchedulingSettingsState() started");

            if (source != null)
            {
                if (source.SchedulingSettingsState != null)
                {
                    if (destination != null)
                    {
                        if (destination.SchedulingSettingsState == null)
                        {
                            destination.SchedulingSettingsState = source.SchedulingSettingsState;
                        }                        
                    }
                }
                else
                {
                    if (DataWindow.dwLogger.IsErrorEnabled) DataWindow.dwLogger.Error("SchedulingSettings.CopyOrCreateSchedulingSettingsState() parent form didn't init the SchedulingSettingsState");
                    if (destination != null)
                    {
                        destination.SchedulingSettingsState = new SchedulingSettingsState();

                        //accept the child formCopy
                        source.SchedulingSettingsState = destination.SchedulingSettingsState;
                    }
                }
            }
            else
            {
                
                if (DataWindow.dwLogger.IsErrorEnabled) DataWindow.dwLogger.Error("SchedulingSettings.CopyOrCreateSchedulingSettingsState() source form is null or does not implement ISchedulingSettingsStateContainer");
                if (destination != null)
                {
                    destination.SchedulingSettingsState = new SchedulingSettingsState();
                }
            }
            
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.CopyOrCreateSchedulingSettingsState() finished");
        }

         /// <summary>
        /// Loads the settings from the default group filter XML from the user context.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="orgStrcutureKeys">The org strcuture keys.</param>
        /// <param name="modalityKeys">The modality keys.</param>
        public static void LoadDefaults(SchedulingSettingsState state, out string[] orgStrcutureKeys, out List<decimal> modalityKeys)
        {
            // orgStrcutureKeys stays null unless the XML has OrgStructureKeys and ShowAll resolves
            // to false. modalityKeys is always a list, possibly empty.
            orgStrcutureKeys = null;
            modalityKeys = new List<decimal>();

            // state must be non-null; its current group key selects which saved filter is read.
            string defaultFilter = GetDefaultModalityOrgFilter(state.ModalityScheduleGroupKey);
            // A null or empty filter leaves state unchanged. Any other text must be well-formed
            // XML, or XDocument.Parse throws.
            if (defaultFilter != null && defaultFilter.Length > 0)
            {
                XDocument xDoc = XDocument.Parse(defaultFilter);
                var modalityGroupFilters = xDoc.Descendants("ROOT").Descendants("MODALITY_SCHEDULE_GROUP_FILTERS");
                // Flattens every element under MODALITY_SCHEDULE_GROUP_FILTERS into name/value
                // pairs. ToDictionary throws ArgumentException if an element name repeats,
                // including across several filter blocks. A nested element contributes both its
                // own entry and its children's concatenated text.
                var dicMGF = modalityGroupFilters.Descendants().ToDictionary(e => e.Name.ToString(), e => (object)e.Value);

                // show all
                if (dicMGF.ContainsKey("ShowAll"))
                {
                    // bool.Parse accepts "true" or "false" in any case, with surrounding
                    // whitespace, and throws FormatException on anything else. Without a ShowAll
                    // element the state's current value is kept.
                    state.ShowAllChecked = bool.Parse(dicMGF["ShowAll"].ToString());
                }

                // Only with ShowAll off are CheckedOrgKeys and CheckedModalityKeys rebuilt; with
                // it on they keep whatever they held before.
                if (!state.ShowAllChecked)
                {
                    List<decimal> mKeys = new List<decimal>();

                    // modality keys
                    if (dicMGF.ContainsKey("ModalityKeys"))
                    {
                        var modalityKeysStr = dicMGF["ModalityKeys"].ToString();
                        // this variable holds filter keys without protocol related filtering
                        modalityKeys.AddRange(modalityKeysStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(m => decimal.Parse(m)));
                        mKeys.AddRange(modalityKeys);
                    }

                    // organization structure keys
                    if (dicMGF.ContainsKey("OrgStructureKeys"))
                    {
                        var orgStrcutureKeysStr = dicMGF["OrgStructureKeys"].ToString();
                        // Unlike the expanded keys below, these strings are not trimmed. That
                        // matters because the org walk compares them as text.
                        orgStrcutureKeys = orgStrcutureKeysStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        state.CheckedOrgKeys = orgStrcutureKeys.ToList();

                        // Appends the modalities of each checked org structure and all its
                        // descendants to mKeys. modalityKeys itself still holds only the directly
                        // listed keys.
                        GetAllSelectedOrgStrucuturesRecursively(orgStrcutureKeys, state.dsOrgStructure, state.dsModality, mKeys);
                    }

                    // get partial (only modality CheckedKeys and not orgKeys since only modality keys are
                    // affected by the modality shceduling group and the org structure keys are affected only
                    // in the org structure node in the tree
                    state.CheckedModalityKeys = mKeys.Select(m => m.ToString()).ToList();
                }
                // don't delete this section. set last settigns from user defaults in the end of this function
                var trees = xDoc.Descendants("ROOT").Descendants("MODALITY_SCHEDULE_GROUP_TREE_LAYOUT");
                // Read even when ShowAll is true, with the same duplicate-name rule for
                // ToDictionary.
                var dicTL = trees.Descendants().ToDictionary(e => e.Name.ToString(), e => (object)e.Value);
                if (dicTL.ContainsKey("ExpandedOrgStructureKeys"))
                {
                    var expandedOrgStrcutureKeysStr = dicTL["ExpandedOrgStructureKeys"].ToString();
                    // Entries are trimmed, so "1, 2" gives "1" and "2".
                    state.ExpandedOrgStrcutureKeys = expandedOrgStrcutureKeysStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(key => key.Trim()).ToList();
                }
            }
        }

        /// <summary>
        /// This function computes the list of valid modalities that appears in this.SelectedModalitiesKeys
        /// Once the settings form exists these modalities are taken from state.Form.SelectedModalities
        /// </summary>
        /// <param name="state">The state.</param>
        public static void ComputeListOfValidModalities(SchedulingSettingsState state)
        {
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.ComputeListOfValidModalities() started");
            

            // Reset first, so an early return leaves no filter. IsValidModality treats a null
            // SelectedModalitiesKeys as allowing every modality.
            state.FilterExists = false;
            state.SelectedModalitiesKeys = null;

            decimal modalityScheduleKey = state.ModalityScheduleGroupKey;
            // Returning here also skips the protocoling filter and leaves FilterStudies at its
            // previous value.
            if (modalityScheduleKey == decimal.MinusOne)
            {
                return;
            }

            var modalityScheduleGroupMSGKeyColumnName = state.dsModalityScheduleGroup.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName;
            var modalityScheduleGroupMSPSCodeKeyColumnName = state.dsModalityScheduleGroup.MODALITY_SCHEDULE.SPS_CODE_KEYColumn.ColumnName;
            var modalityOrgStructureKeyColumnName = state.dsModality.MODALITY.ORG_STRUCTURE_KEYColumn.ColumnName;
            
            List<decimal> studiesKeys = state.SelectedStudies;

            // on first cycle after opening the form (i.e. no usage of filter) 
            if (state.Form == null)
            {
                if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.ComputeListOfValidModalities() form was never opened, use defaults from DB");
                // These modes leave the list null here;
                // FilterModalitiesByProtocolingOrgStructureKey below may still fill it.
                if (state.FilterMode == FilterModeEnum.None || state.FilterMode == FilterModeEnum.ProtocolOrgStructure)
                {
                    // leave state.SelectedModalitiesKeys null
                }
                else
                {
                    string[] orgStrcutureKeys = null;
                    List<decimal> modalityKeys = null;
                    // Besides the out values, LoadDefaults rewrites state.ShowAllChecked and the
                    // checked key lists.
                    LoadDefaults(state, out orgStrcutureKeys, out modalityKeys);
                    // The group's MODALITY_SCHEDULE rows give its distinct modalities, the upper
                    // bound for any saved selection.
                    var rows = (ModalityScheduleGroup.MODALITY_SCHEDULERow[])state.dsModalityScheduleGroup.MODALITY_SCHEDULE.Select(string.Format("{0} = {1}", modalityScheduleGroupMSGKeyColumnName, modalityScheduleKey));

                    List<decimal> mKeys = null;
                    mKeys = rows.Select(row => row.MODALITY_KEY).Distinct().ToList();

                    // Group mode overrides the saved ShowAll value, so the group's full modality
                    // list is used.
                    if( state.FilterMode == FilterModeEnum.Group )
                    {
                        state.ShowAllChecked = true;
                    }

                    if (state.ShowAllChecked)
                    {
                        if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.ComputeListOfValidModalities() state.ShowAllChecked is true");
                        state.SelectedModalitiesKeys = mKeys;
                    }
                    else
                    {
                        // Rebuilds the saved selection (direct keys plus org-derived keys) and
                        // intersects it with the group's modalities. Example: saved {1,2} plus org
                        // modalities {3,9} against group {1,3,4} gives {1,3}, and since 2 < 3
                        // FilterExists becomes true. Intersect also removes duplicates, so the
                        // count comparison is between distinct sets.
                        List<decimal> mKeys2 = new List<decimal>();
                        if (modalityKeys != null)
                        {
                            mKeys2.AddRange(modalityKeys.Select(m => m));
                        }
                        GetAllSelectedOrgStrucuturesRecursively(orgStrcutureKeys, state.dsOrgStructure, state.dsModality, mKeys2);
                        mKeys2 = mKeys2.Intersect(mKeys).ToList();

                        state.SelectedModalitiesKeys = mKeys2;
                        state.FilterExists = mKeys2.Count < mKeys.Count;
                    }
                }
            }
            else
            {
                if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.ComputeListOfValidModalities() state.SchedulingSettingsForm is not null");
                // With the form open, its current selection is used. A filter is reported only in
                // GroupAndOrgFilters mode with show-all off and not every modality checked.
                state.SelectedModalitiesKeys = state.Form.SelectedModalities;
                state.FilterExists = !state.ShowAllChecked && state.FilterMode == FilterModeEnum.GroupAndOrgFilters && !state.Form.AreAllModalitiesChecked();
            }

            // Runs on both branches after the base list is settled, so the protocoling subtree can
            // replace or narrow it.
            FilterModalitiesByProtocolingOrgStructureKey(state);

            // if we "show all" or the modality filter is empty
            state.FilterStudies = !(state.ShowAllChecked || (state.SelectedModalitiesKeys != null && state.SelectedModalitiesKeys.Count == 0));

            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.ComputeListOfValidModalities() finsihed");
        }

        /// <summary>
        /// Acts only when protocoling is supported and a protocoling org key is set. It gathers
        /// that key plus the keys OrganizationStructureHelper.GetSonsOrgStructures adds, then
        /// selects MODALITY rows whose ORG_STRUCTURE_KEY is among them. The result replaces
        /// SelectedModalitiesKeys in ProtocolOrgStructure mode or when there is no list yet;
        /// otherwise it is intersected with the list. Example: list {1,3} and protocol-org
        /// modalities {3,5} give {3}.
        /// </summary>
        public static void FilterModalitiesByProtocolingOrgStructureKey(SchedulingSettingsState state)
        {
            if (state.IsProtocolingSupported && state.ProtocolingOrgStructureKey != decimal.MinusOne)
            {
                var modalityOrgStructureKeyColumnName = state.dsModality.MODALITY.ORG_STRUCTURE_KEYColumn.ColumnName;
                
                List<string> mKeys = new List<string>();
                mKeys.Add(state.ProtocolingOrgStructureKey.ToString());
                // Reads the org lookup straight from the store rather than through
                // state.dsOrgStructure.
                OrganizationStructure dsOrgStructure = new OrganizationStructure();
                dsOrgStructure = (OrganizationStructure)RISDataStore.getInstance().getLookupTable(dsOrgStructure.DataSetName);
                OrganizationStructureHelper.GetSonsOrgStructures(state.ProtocolingOrgStructureKey, dsOrgStructure, ref mKeys);
                // Produces text such as "12, 15" for a Select filter of the form
                // "ORG_STRUCTURE_KEY in (12, 15)".
                var filter = string.Join(", ", mKeys);

                if (mKeys.Count > 0)
                {
                    Modality.MODALITYRow[] rows = null;
                    rows = (Modality.MODALITYRow[])state.dsModality.MODALITY.Select(string.Format("{0} in ({1})",
                            modalityOrgStructureKeyColumnName, filter));

                    List<decimal> mKeys2 = null;
                    if (rows != null)
                    {
                        mKeys2 = rows.Select(r => r.MODALITY_KEY).ToList();

                        // if this a protocol org structure drive display or filter list doesn't exists 
                        // then let modalitiesKeys be the list taken from the protocols
                        if (state.FilterMode == FilterModeEnum.ProtocolOrgStructure || state.SelectedModalitiesKeys == null)
                        {
                            state.SelectedModalitiesKeys = mKeys2;
                        } // take the interscetion of the protocol keys and the filter keys
                        else
                        {
                            state.SelectedModalitiesKeys = state.SelectedModalitiesKeys.Intersect(mKeys2).ToList();
                        }
                    }
                }


                // When no filter has been flagged yet, one is reported if any org structure with
                // ALLOW_PROTOCOLS = "Y" lies outside the collected subtree. Example: a subtree
                // {10,11} and protocol-allowing orgs {10,11,20} leave 20 out, so FilterExists
                // becomes true. Keys are compared via decimal.ToString against the collected
                // strings.
                if (!state.FilterExists)
                {
                    List<decimal> allKeys = dsOrgStructure.ORG_STRUCTURE.Rows.Cast<OrganizationStructure.ORG_STRUCTURERow>()
                                                         .Where(row => row.ALLOW_PROTOCOLS == "Y")
                                                         .Select(row => row.ORG_STRUCTURE_KEY)
                                                         .ToList();
                    
                    foreach (decimal key in allKeys)
                    {
                        if (!mKeys.Contains(key.ToString()))
                        {
                            state.FilterExists = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when the modality passes IsValidModality and a MODALITY_SCHEDULE row links
        /// this exact group, SPS code and modality. Example: group 4, code 88 and modality 3 need a
        /// row holding all three keys.
        /// </summary>
        public bool IsModalityValidForStudy(decimal spsCodeKey, decimal modalityKey)
        {
            if (!this.IsValidModality(modalityKey))
            {
                return false;
            }
            var modalityScheduleGroupMSGKeyColumnName = this.dsModalityScheduleGroup.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName;
            var modalityScheduleGroupMSPSCodeKeyColumnName = this.dsModalityScheduleGroup.MODALITY_SCHEDULE.SPS_CODE_KEYColumn.ColumnName;
            var modalityScheduleGroupMSModalityKeyColumnName = this.dsModalityScheduleGroup.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName;

            var rows = (ModalityScheduleGroup.MODALITY_SCHEDULERow[])this.dsModalityScheduleGroup.MODALITY_SCHEDULE.Select(string.Format("{0} = {1} AND {2} = {3} AND {4} = {5}",
                modalityScheduleGroupMSGKeyColumnName, this.ModalityScheduleGroupKey, modalityScheduleGroupMSPSCodeKeyColumnName, spsCodeKey, modalityScheduleGroupMSModalityKeyColumnName, modalityKey));
            if (rows.Length == 0)
            {
                return false;
            }

            return true;
        }

        public bool IsValidModality(decimal modalityKey)
        {
            // A null list places no restriction; otherwise only listed keys pass.
            if (this.SelectedModalitiesKeys != null && !this.SelectedModalitiesKeys.Contains(modalityKey))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the DEFAULT_MOD_ORG_FILTER XML text of the current user's USER_X_MOD_SCHED_GROUP
        /// row for the given group. Returns null when there is no row or the column is null; with
        /// several matching rows only the first counts.
        /// </summary>
        public static string GetDefaultModalityOrgFilter(decimal modalitySchedulingGrouKey)
        {
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(string.Format("SchedulingSettingsState.GetDefaultModalityOrgFilter() modalitySchedulingGrouKey = {0}", modalitySchedulingGrouKey));

            var dsUserDetail = UserContext.getInstance().userDetail;
            var modalityScheduleGroupMSGkeyColumnName = dsUserDetail.USER_X_MOD_SCHED_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName;
            var rows = (ApplicationUser.USER_X_MOD_SCHED_GROUPRow[])dsUserDetail.USER_X_MOD_SCHED_GROUP.Select(string.Format("{0} = {1}", modalityScheduleGroupMSGkeyColumnName, modalitySchedulingGrouKey));
            if (rows.Length > 0 && !rows[0].IsDEFAULT_MOD_ORG_FILTERNull())
            {
                if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(string.Format("SchedulingSettingsState.GetDefaultModalityOrgFilter() return {0}", rows[0].DEFAULT_MOD_ORG_FILTER));
                return rows[0].DEFAULT_MOD_ORG_FILTER;
            }

            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.GetDefaultModalityOrgFilter() return null");
            return null;
        }

        public static List<decimal> GetModalitesForModalitySchedulingGroupAndProtocolOrg(decimal modalitySchedulingGroupKey, decimal protocolOrgStructureKey = -1)
        {
            SchedulingSettingsForm.logger.Debug("SchedulingSettingsState.GetModalitesForModalitySchedulingGroupAndProtocolOrg()");
            List<decimal> result = new List<decimal>();
            string xml = GetDefaultModalityOrgFilter(modalitySchedulingGroupKey);

            return result;
        }

        #endregion Static Functions

        /// <summary>
        /// After this, ComputeListOfValidModalities falls back to the saved-defaults branch because
        /// Form is null.
        /// </summary>
        public void Clear()
        {
            if (this.Form != null)
            {
                this.Form.Dispose();
                this.Form = null;
            }
        }


        // gets the modality scheduling name by modality scheduling key from the cache
        public string GetModalitySchedulingGroupName()
        {
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(string.Format("SchedulingSettingsState.GetModalitySchedulingGroupName() for key = {0}", this.ModalityScheduleGroupKey));

            // When no row matches, an error is logged and a translated message is returned instead
            // of a name.
            var modalityScheduleGroupRow = (ModalityScheduleGroup.MODALITY_SCHEDULE_GROUPRow[])this.dsModalityScheduleGroup.MODALITY_SCHEDULE_GROUP.Select(string.Format("{0} = {1}", this.dsModalityScheduleGroup.MODALITY_SCHEDULE_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName, this.ModalityScheduleGroupKey));
            if (modalityScheduleGroupRow.Length > 0)
            {
                return modalityScheduleGroupRow[0].NAME;
            }
            else
            {
                if (SchedulingSettingsForm.logger.IsErrorEnabled) SchedulingSettingsForm.logger.Error(string.Format("SchedulingSettingsState.GetDefaultModalityOrgFilter() no modaltiy scheduling group found for key {0}", this.ModalityScheduleGroupKey));
                return GUIIntercept.ApplyTranslation("The user doesn't have a Modality Schedule Group configured");
            }
        }


        #region Protocoling support
        /// <summary>
        /// Prefers the first ORDERS row's org key, and asks the IProtocoling form only when there
        /// is no order data. Returns -1 when neither is available.
        /// </summary>
        private static decimal GetOrgStructureFromOrder(OrderDetail orderDetail, IProtocoling caf)
        {
            decimal orgStructureKey = decimal.MinusOne;
            if (orderDetail != null && orderDetail.ORDERS.Rows.Count > 0)
            {
                orgStructureKey = orderDetail.ORDERS[0].ORG_STRUCTURE_KEY;
            }
            else if (caf != null)
            {
                orgStructureKey = caf.GetOrgKeyFromSectionManager();
            }

            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(string.Format("SchedulingSettingsState.GetOrgStructureFromOrder(OrderDetail orderDetail, IProtocoling caf) returning {0}", orgStructureKey));
            return orgStructureKey;
        }

        /// <summary>
        /// Takes the OrderDetail dataset from the window (null if missing or of another type,
        /// because of "as") and the parent form if it implements IProtocoling. A null window
        /// returns -1 with an error logged.
        /// </summary>
        private static decimal GetOrgStructureFromOrder(DataWindow dw)
        {
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(string.Format("SchedulingSettingsState.GetOrgStructureFromOrder()"));
            if (dw == null)
            {
                if (SchedulingSettingsForm.logger.IsErrorEnabled) SchedulingSettingsForm.logger.Error("SchedulingSettingsState.GetOrgStructureFromOrder() dw is null");
                return decimal.MinusOne;
            }

            OrderDetail orderDetail = dw.GetDataSet("OrderDetail") as OrderDetail;
            return GetOrgStructureFromOrder(orderDetail, DataWindowBase.DWHelpers.ControlHelper.FindParentForm(dw) as IProtocoling);
        }


        /// <summary>
        /// Later sources override earlier ones. The order or form key is set first, then replaced
        /// by the org of the first SPS row's modality, then by the org of the first PPS row's
        /// modality when present. Each assignment runs the key setter and refreshes the
        /// description. Row 0 of both SPS and PPS is indexed, so both tables need at least one row.
        /// </summary>
        public void InitProtocoling(PPSDetail ppsDetail, SPSDetail spsDetail, OrderDetail orderDetail, IProtocoling caf)
        {
            ProtocolingOrgStructureKey = GetOrgStructureFromOrder(orderDetail, caf);
            if (!spsDetail.SPS[0].IsMODALITY_KEYNull())
            {
                ProtocolingOrgStructureKey = OrganizationStructureHelper.GetOrgStructureByModalityKey(spsDetail.SPS[0].MODALITY_KEY);
            }
            if (!ppsDetail.PPS[0].IsMODALITY_KEYNull())
            {
                ProtocolingOrgStructureKey = OrganizationStructureHelper.GetOrgStructureByModalityKey(ppsDetail.PPS[0].MODALITY_KEY);
            }
        }

        /// <summary>
        /// Uses only the first SPS row not marked Deleted, passing the protocol data, the
        /// order-derived org, that row's modality (null when unset) and its SPS_ID to
        /// ProtocolHelper.GetOrgStructure. With no such row, or when protocoling is unsupported,
        /// the key is left unchanged.
        /// </summary>
        public void InitProtocoling(SPSDetail spsDetail, OrderDetail orderDetail, ProtocolDetail protocolDetail, IProtocoling caf)
        {
            if (!IsProtocolingSupported)
            {
                return;
            }
            foreach (SPSDetail.SPSRow mSpsRow in spsDetail.SPS)
            {
                if (mSpsRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                decimal? modalityKey = null;
                if (!mSpsRow.IsMODALITY_KEYNull())
                {
                    modalityKey = mSpsRow.MODALITY_KEY;
                }
                decimal orgKey = ProtocolHelper.GetOrgStructure(protocolDetail, GetOrgStructureFromOrder(orderDetail, caf), modalityKey, null, null, mSpsRow.SPS_ID, null, null, null, null, null);


                ProtocolingOrgStructureKey = orgKey;
                break; // we only need protocol org of the first active sps row
            }
        }

        /// <summary>
        /// Stores whatever default protocoling org OrganizationStructureHelper derives from the
        /// order's org key. When protocoling is unsupported, the key is untouched.
        /// </summary>
        public void InitProtocoling(OrderDetail orderDetail, IProtocoling caf)
        {
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(string.Format("SchedulingSettingsState.InitProtocoling() started"));

            if (IsProtocolingSupported)
            {
                decimal orgStructureKey = GetOrgStructureFromOrder(orderDetail, caf);
                // note that we pass null for sps id on purpose 
                ProtocolingOrgStructureKey = OrganizationStructureHelper.GetDefaultProtocolingOrgStructute(null, orgStructureKey, null, null);
            }

            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(string.Format("SchedulingSettingsState.InitProtocoling() finished"));
        }

        /// <summary>
        /// Same as the order overload, but the order and protocoling form are found through the
        /// data window; a null window passes -1 on.
        /// </summary>
        public void InitProtocoling(DataWindow dw)
        {
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(string.Format("SchedulingSettingsState.InitProtocoling() started"));

            if (IsProtocolingSupported)
            {
                decimal orgStructureKey = GetOrgStructureFromOrder(dw);
                // note that we pass null for sps id on purpose 
                ProtocolingOrgStructureKey = OrganizationStructureHelper.GetDefaultProtocolingOrgStructute(null, orgStructureKey, null, null);
            }

            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(string.Format("SchedulingSettingsState.InitProtocoling() finished"));
        }
        #endregion


        #region privateFunctions

        /// <summary>
        /// Walks down the org tree from the given keys with an explicit stack and appends the keys
        /// of all modalities under any visited org structure to the caller's list. Example: input
        /// {"10"}, where 11 and 12 have parent 10, visits 10, 12 and 11 and filters
        /// "ORG_STRUCTURE_KEY in (10, 12, 11)". A key reachable twice is listed twice, which the IN
        /// filter tolerates.
        /// </summary>
        private static void GetAllSelectedOrgStrucuturesRecursively(string[] orgStrcutureKeys, OrganizationStructure dsOrgStructure, Modality dsModality, List<decimal> modalityKeys)
        {
            // we still need a full mapping between org structure and its modalities to compute the 
            // the list of valid modalities. Since an org struture can be invisible to modality schedule group 
            // its still can have valid modalities and we need its keys but we don't need to check the relationship
            // with the modality scheduling group since it wont appear in the tree

            if (orgStrcutureKeys == null || orgStrcutureKeys.Length == 0)
            {
                return;
            }
            Modality.MODALITYRow[] rows = null;

            List<string> mOrgStrcutureKeysInALlLevels = new List<string>();
            List<decimal> mKeys = new List<decimal>();

            Stack<string> stack = new Stack<string>();
            foreach (string orgStructureKey in orgStrcutureKeys)
            {
                stack.Push(orgStructureKey);
            }

            var parentOrgStructureKeyColumnName = dsOrgStructure.ORG_STRUCTURE.PARENT_ORG_STRUCTURE_KEYColumn.ColumnName;
            var orgStructureColumnName = dsOrgStructure.ORG_STRUCTURE.ORG_STRUCTURE_KEYColumn.ColumnName;
            var modalityOrgStructureKeyColumnName = dsModality.MODALITY.ORG_STRUCTURE_KEYColumn.ColumnName;

            while (stack.Count > 0)
            {
                string orgStructureKey = stack.Pop();
                mOrgStrcutureKeysInALlLevels.Add(orgStructureKey);

                // Each pop scans the whole ORG_STRUCTURE table. Children are matched by comparing
                // the parent key's string form with the popped text, so "10" matches but " 10"
                // does not.
                var selectedOrgStructureKeys = dsOrgStructure.ORG_STRUCTURE.AsEnumerable().Cast<OrganizationStructure.ORG_STRUCTURERow>().Where(row => !row.IsPARENT_ORG_STRUCTURE_KEYNull() && row.PARENT_ORG_STRUCTURE_KEY.ToString() == orgStructureKey).Select(row => row[orgStructureColumnName].ToString()).ToList();

                foreach (string key in selectedOrgStructureKeys)
                {
                    stack.Push(key);
                }
            }

            if (mOrgStrcutureKeysInALlLevels.Count > 0)
            {
                var orgStructureKeysStr = string.Join(", ", mOrgStrcutureKeysInALlLevels);
                rows = (Modality.MODALITYRow[])dsModality.MODALITY.Select(string.Format("{0} in ({1})",
                    modalityOrgStructureKeyColumnName, orgStructureKeysStr));

                // Keys are appended without removing duplicates already in the list.
                modalityKeys.AddRange(rows.Select(r => r.MODALITY_KEY));
            }
        }

        #endregion privateFunctions
        #endregion Functions
    }
}
