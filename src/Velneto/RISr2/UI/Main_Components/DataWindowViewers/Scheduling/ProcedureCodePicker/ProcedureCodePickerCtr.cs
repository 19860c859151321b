/*
 * Caches scheduling lookup tables in static fields shared by every instance, and derives from them
 * the requested and scheduled procedure code lists allowed for a scheduling group or for chosen
 * modalities. The tables include procedure codes, modality schedule groups, templates, resources
 * and holidays. LookupTables_Load fills the cache once per user under a lock and subscribes to two
 * change events. The data store event reloads changed tables at once. The notification event only
 * records table names, which ReloadLookupsIfNeeded later reloads with a forced refresh. GetCodes
 * turns a MODALITY_SCHEDULE row filter into trimmed copies of the code tables, and
 * GetModalityScheduldeGroup hands out cached per-group subsets that are dropped whenever the
 * schedule group table reloads.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.SchedulingSettings;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Utils;
using Microsoft.ExceptionMessageBox;
using SchedulingClientAdapter;
using Color = System.Drawing.Color;
using System.Runtime.CompilerServices;
#endregion

namespace Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker
{
    public partial class ProcedureCodePickerCtr : System.Windows.Forms.UserControl, Velneto.RISr2.r2Common.Utils.INotMirrorable
    {
        /// <summary>
        /// Set by Refresh from the second packed parameter. It holds decimal.MinValue when that
        /// parameter is null.
        /// </summary>
        public decimal dSelectedStudyKey;

        public Panel pnlRPGroupButtons;
        private Panel panel1;
        public Panel pnlStudy2;
        private ListView lstViewProcedures;
        private ColumnHeader lstViewColCode;
        public LinkLabel linkLableShow;
        private Label lblAddProcedureCode;
        private Label label4;
        private TextBoxSearch textBoxSearch1;
        private Panel pnlStudies;
        private Label label2;
        public ListView lstStudies;
        private ColumnHeader lstStudiesColCode;
        public Label lblGroup;
        public Panel pnlStudy1;
        private LinkLabel linkLableHide;
        private Label label5;
        private Panel pnlPicForRPGrouping;
        private ToolTip toolTip1;
        private Skybound.AutoComplete.AutoCompleteManager autoCompleteManager1;
        private Button btnAddPCode;
        private SplitContainer splitContainer1;
        private Panel panel2;
        private UltraComboEditor cbxRPCodes;
        private Panel protocolsPanel;
        private CheckBox checkBoxShowOnlyFavorites;
        private Label label1;
        private ListView listProtocols;
        private ColumnHeader lstProtocolsColCode;
        private RichTextBox rTextBoxProtocolDetails;
        private Label protocolDetailsLabel;
        private ToolStripMenuItem addRemoveFavoriteToolStripMenuItem;
        private ToolStripMenuItem showOnlyFavoritesToolStripMenuItem;
        private ContextMenuStrip protocolsContextMenuStrip;

        private OpenSchedulingSettingsButton schedulingSettingsBtn;
        /// <summary>
        /// Static, so it is shared by all instances. It is raised with a null sender when a
        /// notified lookup is in mLookupChangesToNotifyOn.
        /// </summary>
        public static event EventHandler OnNotifyScheduler;

        #region Loading and Refreshing

        /// <summary>
        /// Drains the table names queued by RSNotifications_LookupTableChanged. bForceUpdate is
        /// raised around the reload so SchedulingWindow_LookupTableChanged passes its re-entry
        /// guard and the data store calls are asked to force fresh data. The finally block turns it
        /// off even if the reload throws.
        /// </summary>
        public static void ReloadLookupsIfNeeded()
        {
            if (mNeedToUpdateLookups)
            {
                if (schLookups.IsDebugEnabled)
                {
                    schLookups.Debug("ReloadLookupsIfNeeded - need to update lookups.");
                }

                // With the flag set but no queued names, nothing is reloaded and the flag is
                // simply cleared below.
                if (mlstChangedLookups.Count > 0)
                {
                    bForceUpdate = true;
                    if (schLookups.IsDebugEnabled)
                    {
                        schLookups.Debug("ReloadLookupsIfNeeded - Force update on.");
                    }

                    try
                    {
                        if (schLookups.IsDebugEnabled)
                        {
                            schLookups.Debug("ReloadLookupsIfNeeded - Calling SchedulingWindow_LookupTableChanged.");
                        }

                        SchedulingWindow_LookupTableChanged(mlstChangedLookups);

                        if (schLookups.IsDebugEnabled)
                        {
                            schLookups.Debug("ReloadLookupsIfNeeded - Finished updating lookups in SchedulingWindow_LookuptableChanged.");
                        }

                        // The availability cache is rebuilt only when the schedule template table
                        // was among the reloaded names, and only after the reload, so it reads the
                        // new mScheduleTemplate.
                        if (mlstChangedLookups.Contains(mScheduleTemplate.DataSetName.ToUpper()))
                        {
                            if (schLookups.IsDebugEnabled)
                            {
                                schLookups.Debug("ReloadLookupsIfNeeded - one of the lookups to update is ScheduleTemplate - Updating the local availability cache.");
                            }

                            SchedulerHelperClient.UpdateAvailabilityCache(mScheduleTemplate);

                            if (schLookups.IsDebugEnabled)
                            {
                                schLookups.Debug("ReloadLookupsIfNeeded - one of the lookups to update is ScheduleTemplate - Finished updating the local availability cache.");
                            }
                        }
                    }
                    finally
                    {
                        bForceUpdate = false;
                        if (schLookups.IsDebugEnabled)
                        {
                            schLookups.Debug("ReloadLookupsIfNeeded - Force update off.");
                        }
                    }
                }
                // These lines run only when the try block completes. If the reload throws, the
                // queued names and the flag stay in place, so the next call retries them.
                mlstChangedLookups.Clear();
                mNeedToUpdateLookups = false;
            }
        }
        /// <summary>
        /// Returns early only when a load has already succeeded for the same person key. A
        /// different signed-in person triggers a full reload. The lock keeps two callers from
        /// initialising at the same time.
        /// </summary>
        public static void LookupTables_Load()
        {
            lock (LoadLock)
            {
                if (mBlnLoaded &&
                    UserContext.getInstance().userPersonKey == mPrevPersonKey)
                {
                    return;
                }
                // Passing null makes LookupTables_Init load every table and attach the change
                // handlers.
                LookupTables_Init(null);
            }
        }

        /// <summary>
        /// Update lookups - either init the lookups needed for procedure picker or if lookups list is sent to the method
        /// update the lookups in the list (if changed).
        /// </summary>
        /// <param name="lookups">list of lookups to update</param>
        private static void LookupTables_Init(List<string> lookups)
        {
            // Each table is reloaded only when lookups is null or contains its DataSetName in
            // upper case, so callers must pass upper-case names. The test reads DataSetName from
            // the current field, so every static dataset field must already hold an instance
            // before the first call.
            try
            {
                if (schLookups.IsDebugEnabled &&
                    lookups == null)
                {
                    schLookups.Debug("LookupTables_Init - First time load - Start init all static procedure picker lookups for the first time.");
                }

                if (schLookups.IsDebugEnabled &&
                    lookups != null)
                {
                    schLookups.DebugFormat("LookupTables_Init - Going to update lookups if needed - bForceUpdate is currently {0}", bForceUpdate);
                }


                // While no load has succeeded, both handlers are detached. No change event can
                // then run against partly loaded tables; they are attached again only at the end
                // of a successful first load.
                if (!mBlnLoaded)
                {
                    RISDataStore.getInstance().LookupTableChanged -= SchedulingWindow_LookupTableChanged;
                    RSNotifications.LookupTableChanged -= RSNotifications_LookupTableChanged;
                }

                if ((lookups == null) ||
                    (lookups.Contains(mModalityDuration.DataSetName.ToUpper())))
                {
                    mModalityDuration = (ModalityDuration)RISDataStore.getInstance().getLookupTable(mModalityDuration.DataSetName, bForceUpdate);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mHolidayReadOnly.DataSetName.ToUpper())))
                {
                    mHolidayReadOnly = (Holiday)RISDataStore.getInstance().getLookupTable(mHolidayReadOnly.DataSetName, bForceUpdate);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mRpCodes.DataSetName.ToUpper())))
                {
                    mRpCodes = (RPCodes)RISDataStore.getInstance().getLookupTable(mRpCodes.DataSetName, bForceUpdate);
                }
                if ((lookups == null) ||
                    (lookups.Contains(mSpCodes.DataSetName.ToUpper())))
                {
                    mSpCodes = (SPSCodes)RISDataStore.getInstance().getLookupTable(mSpCodes.DataSetName, bForceUpdate);
                    // The active-only SPS list is recomputed whenever the SPS table is replaced,
                    // so it never lags behind mSpCodes.
                    mSpCodesActive = SelectActiveSpsCodes(mSpCodes);
                }
                if ((!(lookups != null && lookups != null)) ||
                    (lookups.Contains(mProcedureCodes.DataSetName.ToUpper())))
                {
                    mProcedureCodes = (ProcedureCodes)RISDataStore.getInstance().getLookupTable(mProcedureCodes.DataSetName, bForceUpdate);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mUserGroup.DataSetName.ToUpper())))
                {
                    mUserGroup = (UserGroup)RISDataStore.getInstance().getLookupTable(mUserGroup.DataSetName, bForceUpdate);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mModalityScheduleGroup.DataSetName.ToUpper())))
                {
                    mModalityScheduleGroup = (ModalityScheduleGroup)RISDataStore.getInstance().getLookupTable(mModalityScheduleGroup.DataSetName, bForceUpdate);
                    // Fresh dictionaries discard every subset cached by both
                    // GetModalityScheduldeGroup overloads, so later calls re-select from the
                    // reloaded table. These are the only places the dictionaries are created, so
                    // those methods need a prior load.
                    mModalityScheduleGroupByModality = new Dictionary<decimal, Dictionary<string, ModalityScheduleGroup>>();
                    mModalityScheduleGroupByModalityAndTemplate = new Dictionary<decimal, Dictionary<string, ModalityScheduleGroup>>();
                }

                if ((lookups == null) ||
                    (lookups.Contains(mScheduleTemplate.DataSetName.ToUpper())))
                {
                    mScheduleTemplate = (ScheduleTemplate)RISDataStore.getInstance().getLookupTable(mScheduleTemplate.DataSetName, bForceUpdate);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mResourceSchedule.DataSetName.ToUpper())))
                {
                    mResourceSchedule = (ResourceSchedule)RISDataStore.getInstance().getLookupTable(mResourceSchedule.DataSetName, bForceUpdate);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mResourceAvailabilityException.DataSetName.ToUpper())))
                {
                    mResourceAvailabilityException = (ResourceAvailableException)RISDataStore.getInstance().getLookupTable(mResourceAvailabilityException.DataSetName, bForceUpdate);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mAvailabilityIndicator.DataSetName.ToUpper())))
                {
                    mAvailabilityIndicator = (AvailabilityIndicator)RISDataStore.getInstance().getLookupTable(mAvailabilityIndicator.DataSetName, bForceUpdate);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mProcedurePlanView.DataSetName.ToUpper())))
                {
                    // Procedure plan and study series are filled in place through loadLookupTable
                    // instead of being replaced, and bForceUpdate is not passed for them.
                    RISDataStore.getInstance().loadLookupTable(mProcedurePlanView);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mModality.DataSetName.ToUpper())))
                {
                    mModality = (Modality)RISDataStore.getInstance().getLookupTable(mModality.DataSetName, bForceUpdate);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mStudySeries.DataSetName.ToUpper())))
                {
                    RISDataStore.getInstance().loadLookupTable(mStudySeries);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mPersonResource.DataSetName.ToUpper())))
                {
                    mPersonResource = (PersonResource)RISDataStore.getInstance().getLookupTable(mPersonResource.DataSetName, bForceUpdate);
                }

                if ((lookups == null) ||
                    (lookups.Contains(mScheduleException.DataSetName.ToUpper())))
                {
                    mScheduleException = (ScheduleException)RISDataStore.getInstance().getLookupTable(mScheduleException.DataSetName, bForceUpdate);
                }

                decimal usersModalitySchedulingGroup = UserContext.getInstance().ModalityScheduleGroupKey;

                // check to see - if init all lookups - or we are testing a user's scheduling group changed.
                if ((lookups == null ||
                     lookups.Contains(mModalityScheduleGroup.DataSetName.ToUpper()) ||
                     lookups.Contains(mSpCodes.DataSetName.ToUpper()) ||
                     lookups.Contains(mRpCodes.DataSetName.ToUpper()) ||
                     lookups.Contains(mProcedurePlanView.DataSetName.ToUpper())
                    ) ||
                    mPrevUsersModalityScheduleGroup != usersModalitySchedulingGroup)
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Start();

                    System.Data.DataColumn col = mModalityScheduleGroup.MODALITY_SCHEDULE_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn;

                    // The column's string form is its name for a plain column, so group 5 gives
                    // "<group key column> = 5". The filter is run against MODALITY_SCHEDULE in
                    // GetCodes, so that table must have a column with the same name.
                    string sCol = col + " = " + usersModalitySchedulingGroup.ToString();
                    GetCodes(sCol, out mRpCodesFiltered, out mSpCodesFiltered);
                    mPrevUsersModalityScheduleGroup = usersModalitySchedulingGroup;

                    sw.Stop();
                    VSDebug.WriteLine("FilteredLists update took (ms): " + sw.ElapsedMilliseconds);
                }

                // Recorded so LookupTables_Load can tell when a different person has signed in.
                mPrevPersonKey = UserContext.getInstance().userPersonKey;

                if (schLookups.IsDebugEnabled &&
                    lookups == null)
                {
                    schLookups.Debug("LookupTables_Init - First time load - Finished loading all lookups in procedure picker");
                }

                if (schLookups.IsDebugEnabled &&
                    lookups != null)
                {
                    schLookups.DebugFormat("LookupTables_Init - finished updating lookups if needed - bForceUpdate is currently {0}", bForceUpdate);
                }

                // only call only on the first load in all lookups.
                // If we are trying to update a subset of lookups there is no reason to subscribe to the events again...
                if (!mBlnLoaded)
                {
                    RISDataStore.getInstance().LookupTableChanged -= SchedulingWindow_LookupTableChanged;
                    RISDataStore.getInstance().LookupTableChanged += SchedulingWindow_LookupTableChanged;

                    if (schLookups.IsDebugEnabled)
                    {
                        schLookups.Debug("LookupTables_Init - First time load - registering to Signal R lookuptablechanged event.");
                    }
                    RSNotifications.LookupTableChanged -= RSNotifications_LookupTableChanged;
                    RSNotifications.LookupTableChanged += RSNotifications_LookupTableChanged;

                    if (schLookups.IsDebugEnabled)
                    {
                        schLookups.Debug("LookupTables_Init - First time load - done registering to Signal R lookuptablechanged event.");
                    }

                    if (schLookups.IsDebugEnabled)
                    {
                        schLookups.Debug("LookupTables_Init - First time load - Init the internal availability cache for the first time.");
                    }
                    SchedulerHelperClient.InitAvailabilityCache(mScheduleTemplate);
                    if (schLookups.IsDebugEnabled)
                    {
                        schLookups.Debug("LookupTables_Init - First time load - Init the internal availability cache for the first time.");
                    }

                    // Set last, so a failure anywhere above leaves the cache marked as not loaded.
                    mBlnLoaded = true;
                }
            }
            catch
            {
                // Any failure marks the cache as not loaded, so the next LookupTables_Load retries
                // a full init. The original exception is rethrown.
                mBlnLoaded = false;
                throw;
            }
        }

        /// <summary>
        /// Does not reload anything itself. It queues the upper-cased table name, without
        /// duplicates, when the table is one this picker uses, and sets the flag that
        /// ReloadLookupsIfNeeded acts on. Names outside mAllowedLookups are ignored completely.
        /// </summary>
        private static void RSNotifications_LookupTableChanged(string lookup)
        {

            if (schLookups.IsInfoEnabled)
            {
                schLookups.InfoFormat("Procedure picker lookups - RSNotifications_LookupTableChanged - lookup: {0}", lookup);
            }

            if (mAllowedLookups.Contains(lookup.ToUpper()))
            {
                if (schLookups.IsInfoEnabled)
                {
                    schLookups.InfoFormat("Procedure picker lookups - RSNotifications_LookupTableChanged - Lookup {0} is part of procedure picker lookup list", lookup);
                }

                if (!mlstChangedLookups.Contains(lookup.ToUpper()))
                {
                    if (schLookups.IsInfoEnabled)
                    {
                        schLookups.InfoFormat("Procedure picker lookups - RSNotifications_LookupTableChanged - Lookup {0} is not part of the changed lookup list yet, adding it.", lookup);
                    }
                    mlstChangedLookups.Add(lookup.ToUpper());
                }

                mNeedToUpdateLookups = true;

                if (mLookupChangesToNotifyOn.Contains(lookup.ToUpper()))
                {
                    if (schLookups.IsInfoEnabled)
                    {
                        schLookups.InfoFormat("Procedure picker lookups - RSNotifications_LookupTableChanged - Lookup {0} is part of the lookups we need to notify the scheduler on.", lookup);
                    }
                    if (schLookups.IsInfoEnabled)
                    {
                        schLookups.Info("Procedure picker lookups - RSNotifications_LookupTableChanged - Notify scheduler.");
                    }
                    // Copying the delegate first means a concurrent unsubscribe cannot null it
                    // between the check and the call. Subscribers run synchronously on the calling
                    // thread.
                    EventHandler notifyScheduler = OnNotifyScheduler;
                    if (notifyScheduler != null)
                    {
                        notifyScheduler.Invoke(null, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Re-entry guard: a nested call is skipped unless bForceUpdate is on, which is how
        /// ReloadLookupsIfNeeded gets through. The flag is cleared in finally, so an exception
        /// cannot leave later events blocked.
        /// </summary>
        private static void SchedulingWindow_LookupTableChanged(List<string> lookups)
        {
            if (mBlnInTableChangeEvent && !bForceUpdate)
            {
                return;
            }

            mBlnInTableChangeEvent = true;

            try
            {
                // ModalityDuration is not in this list, so a change only to that table does not
                // reload here.
                if ((lookups.Contains(mRpCodes.DataSetName.ToUpper()) ||
                     lookups.Contains(mSpCodes.DataSetName.ToUpper()) ||
                     lookups.Contains(mProcedureCodes.DataSetName.ToUpper()) ||
                     lookups.Contains(mUserGroup.DataSetName.ToUpper()) ||
                     lookups.Contains(mModalityScheduleGroup.DataSetName.ToUpper()) ||
                     lookups.Contains(mScheduleTemplate.DataSetName.ToUpper()) ||
                     lookups.Contains(mResourceSchedule.DataSetName.ToUpper()) ||
                     lookups.Contains(mResourceAvailabilityException.DataSetName.ToUpper()) ||
                     lookups.Contains(mAvailabilityIndicator.DataSetName.ToUpper()) ||
                     lookups.Contains(mProcedurePlanView.DataSetName.ToUpper()) ||
                     lookups.Contains(mStudySeries.DataSetName.ToUpper()) ||
                     lookups.Contains(mModality.DataSetName.ToUpper()) ||
                     lookups.Contains(mHolidayReadOnly.DataSetName.ToUpper()) ||
                     lookups.Contains(mPersonResource.DataSetName.ToUpper()) ||
                     lookups.Contains(mScheduleException.DataSetName.ToUpper())))
                {
                    // The control object is fetched on every relevant event, but the tables are
                    // reloaded only when the returned object differs from the last one seen.
                    LookupTableControl lookupTableControl = RISDataStore.getInstance().getLookupTableControlEx(bForceUpdate);

                    if (mPrevLookupTableControl != lookupTableControl)
                    {
                        LookupTables_Init(lookups);
                        // Stored only after LookupTables_Init returns, so if the reload throws,
                        // the next event with the same control object tries again.
                        mPrevLookupTableControl = lookupTableControl;
                    }
                }
            }
            finally
            {
                mBlnInTableChangeEvent = false;
            }
        }

        public void Refresh(object sender, System.EventArgs e)
        {
            // A null sender re-applies the current selection. If the first combo entry is selected
            // and other entries exist, all studies are shown and the second entry is selected.
            // Then the combo and study list handlers are rerun by hand.
            if (sender == null)
            {
                if (cbxRPCodes.SelectedIndex == 0
                    && cbxRPCodes.Items.Count > 1)
                {
                    ShowAllStudies();
                    cbxRPCodes.SelectedIndex = 1;
                }
                cbxRPCodes_SelectionChangeCommitted(null, null);
                lstStudies_SelectedIndexChanged(lstStudies, null);
            }
            else
            {
                // A timer carries the real parameters in its Tag. It is stopped and disposed here
                // so it fires only once.
                if (sender is System.Windows.Forms.Timer) // called from the scheduler change selection
                {
                    System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)sender;
                    t.Enabled = false;
                    t.Stop();
                    t.Dispose();
                    sender = t.Tag;
                }

                // The sender must be an object array laid out as requested procedure code key,
                // then study key or null, then SPS code key or null. Any other type throws an
                // InvalidCastException.
                object[] @params = (object[])sender;
                decimal rpCodeKey = (decimal)@params[0];
                // Builds decimal.MinValue, all 96 bits set, negative, scale 0. It stands in when
                // no study key is passed.
                decimal resKey = new decimal(-1, -1, -1, true, 0);
                decimal spCodeKey = -1.0M;
                if (@params[1] != null)
                {
                    resKey = (decimal)@params[1];
                }
                if (@params[2] != null)
                {
                    spCodeKey = (decimal)@params[2];
                }

                dSelectedStudyKey = resKey;

                SelectRPAndSPSCode(rpCodeKey, resKey, spCodeKey);

                lstStudies_SelectedIndexChanged(lstStudies, null);
            }

        }

        internal void ShowAll()
        {
            ShowAllStudies();
        }


        #endregion

        #region Scheduling Group Methods

        /// <summary>
        /// Returns  a ModalityScheduleGroup object from the loaded Modality Schedule Group dataset
        /// 
        /// An optimization was added to the GetModalityScheduldeGroup such that this method will return the same variable given the parameter values passed in.  
        /// This FAULTY based on the method caller to properly invaldate the dataset so that the data in it will be change.  If it is needed
        /// this routine could be modified to return a copy of the dataset.
        /// 
        /// The most robust way to invalidate the cache is to call EmulateLookupTableChangedMessage, this way everibody on all machines are updated.
        /// </summary>
        internal static ModalityScheduleGroup GetModalityScheduldeGroup(string modalityKey, decimal? currentModalitySchedulingGroup = null)
        {
            // Returns a dataset holding only the MODALITY_SCHEDULE rows for one scheduling group
            // and one modality, cached by group key and then by modality key. The same instance is
            // returned on later calls with the same pair. A null group falls back to the user's
            // default group. The dictionaries are created by LookupTables_Init, so that must have
            // run first.
            ModalityScheduleGroup msg = null;

            lock (syncModalityScheduleGroupByModality)
            {
                if (!currentModalitySchedulingGroup.HasValue)
                {
                    if (schLookups.IsDebugEnabled)
                        schLookups.Debug("ProcedureCodePickerCtr.GetModalityScheduldeGroup (1) currentModalitySchedulingGroup was not sent to method, using user's default");

                    currentModalitySchedulingGroup = UserContext.getInstance().DefaultModalityScheduleGroupKey;
                }

                if (!mModalityScheduleGroupByModality.ContainsKey(currentModalitySchedulingGroup.Value))
                {
                    mModalityScheduleGroupByModality[currentModalitySchedulingGroup.Value] = new Dictionary<string, ModalityScheduleGroup>();
                }
                if (!mModalityScheduleGroupByModality[currentModalitySchedulingGroup.Value].ContainsKey(modalityKey))
                {
                    // Particular schedule group's modarlity was not found in the cached modality schedule group lookuptable
                    // Note that the mModalityScheduleGroup lookutable contains ONLY all schedule groups, and hence all the
                    // modality schedule group records for a modality over all schedule groups
                    // Here we pull out just the schedule records for a particular modality
                    string col = mModalityScheduleGroup.MODALITY_SCHEDULE_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName;

                    msg = new ModalityScheduleGroup();
                    // With relations, the primary key and constraints removed, Merge can take the
                    // selected rows without parent tables or key checks.
                    msg.Relations.Clear(); // we don't need any of the parent relations, since we don't write this back down to the database!
                    msg.MODALITY_SCHEDULE.PrimaryKey = null; // we don't need to have a primary key since we don't write this back down to the database!
                    msg.MODALITY_SCHEDULE.Constraints.Clear(); // we don't need to have any constraints since we don't write this back down to the database!


                    // modalityKey is placed into the filter text as is, so it must be a numeric
                    // literal. Group 3 and modality "12" give "<group key> = 3 and <modality key>
                    // = 12".
                    msg.Merge(mModalityScheduleGroup.MODALITY_SCHEDULE.Select(col + " = " + currentModalitySchedulingGroup.Value.ToString() + " and " + mModalityScheduleGroup.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName + " = " + modalityKey));
                    mModalityScheduleGroupByModality[currentModalitySchedulingGroup.Value][modalityKey] = msg;
                }
                else
                {
                    msg = mModalityScheduleGroupByModality[currentModalitySchedulingGroup.Value][modalityKey];
                }
            }
            return msg;
        }

        /// <summary>
        /// Returns  a ModalityScheduleGroup object from the loaded Modality Schedule Group dataset
        /// 
        /// An optimization was added to the GetModalityScheduldeGroup such that this method will return the same variable given the parameter values passed in.  
        /// This FAULTY based on the method caller to properly invaldate the dataset so that the data in it will be change.  If it is needed
        /// this routine could be modified to return a copy of the dataset.
        /// 
        /// The most robust way to invalidate the cache is to call EmulateLookupTableChangedMessage, this way everibody on all machines are updated.
        /// </summary>
        internal static ModalityScheduleGroup GetModalityScheduldeGroup(string modalityKey, string templateKey, decimal? currentModalitySchedulingGroup = null)
        {
            // Same caching as the other overload, but keyed by group and by one string built from
            // the modality and template keys. Both overloads lock the same object, so their
            // lookups never interleave.
            ModalityScheduleGroup msg = null;
            string tmpKey = SchedulingUtilities.getOwnerKey(modalityKey, templateKey);
            lock (syncModalityScheduleGroupByModality)
            {
                if (!currentModalitySchedulingGroup.HasValue)
                {
                    if (schLookups.IsDebugEnabled)
                        schLookups.Debug("ProcedureCodePickerCtr.GetModalityScheduldeGroup (2) currentModalitySchedulingGroup was not sent to method, using user's default");

                    currentModalitySchedulingGroup = UserContext.getInstance().DefaultModalityScheduleGroupKey;
                }

                if (!mModalityScheduleGroupByModalityAndTemplate.ContainsKey(currentModalitySchedulingGroup.Value))
                {
                    mModalityScheduleGroupByModalityAndTemplate[currentModalitySchedulingGroup.Value] = new Dictionary<string, ModalityScheduleGroup>();
                }
                if (!mModalityScheduleGroupByModalityAndTemplate[currentModalitySchedulingGroup.Value].ContainsKey(tmpKey))
                {
                    // Particular schedule group's modarlity and template was not found in the cached modality schedule group lookuptable
                    // Note that the mModalityScheduleGroup lookutable contains ONLY all schedule groups, and hence all the
                    // modality schedule group records for a modality and template over all schedule groups
                    // Here we pull out just the schedule records for a particular modality
                    string col = mModalityScheduleGroup.MODALITY_SCHEDULE_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName;

                    msg = new ModalityScheduleGroup();

                    msg.Relations.Clear(); // we don't need any of the parent relations, since we don't write this back down to the database!
                    msg.MODALITY_SCHEDULE.PrimaryKey = null; // we don't need to have a primary key since we don't write this back down to the database!
                    msg.MODALITY_SCHEDULE.Constraints.Clear(); // we don't need to have any constraints since we don't write this back down to the database!

                    // templateKey, like modalityKey, is placed into the filter text and must be
                    // numeric.
                    msg.Merge(mModalityScheduleGroup.MODALITY_SCHEDULE.Select(col + " = " + currentModalitySchedulingGroup.Value.ToString() + " AND " + mModalityScheduleGroup.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName + " = " + modalityKey + " AND " + mModalityScheduleGroup.MODALITY_SCHEDULE.SCHEDULE_TEMPLATE_KEYColumn.ColumnName + " = " + templateKey));
                    mModalityScheduleGroupByModalityAndTemplate[currentModalitySchedulingGroup.Value][tmpKey] = msg;
                }
                else
                {
                    msg = mModalityScheduleGroupByModalityAndTemplate[currentModalitySchedulingGroup.Value][tmpKey];
                }
            }
            return msg;
        }

        #endregion

        // If there is a schedule group limit that - else do nothing...
        public void LimitTocheudlingGroup()
        {
            // -1 means the user is not tied to one scheduling group, and then the filtered lists
            // are left as they are. Otherwise the lists are rebuilt from the user's default group.
            // They are static, so every instance sees the result.
            if (UserContext.getInstance().DefaultModalityScheduleGroupKey != -1) // if the user has a scheduling group (not all scheduling groups).
            {

                decimal schedulingGroup = UserContext.getInstance().DefaultModalityScheduleGroupKey;

                System.Data.DataColumn col = mModalityScheduleGroup.MODALITY_SCHEDULE_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn;
                string filter = col + " = " + schedulingGroup.ToString();

                GetCodes(filter, out mRpCodesFiltered, out mSpCodesFiltered);
            }
        }

        public void LimitToModalities()
        {
            // With no filter mode set, the modality-filtered lists and the buttons are left
            // unchanged.
            if (SchedulingSettingsState.FilterMode == FilterModeEnum.None)
            {
                return;
            }

            decimal schedulingGroup = SchedulingSettingsState.ModalityScheduleGroupKey;
            System.Data.DataColumn col = mModalityScheduleGroup.MODALITY_SCHEDULE_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn;
            string filter = string.Empty;

            // With study filtering on and modalities chosen, the filter depends on the mode. The
            // organisational-structure mode matches the modalities across all groups; any other
            // mode also requires the group. Keys {4, 7} in group 2 give "<group col> = 2 AND
            // <modality col> in (4, 7)".
            if (SchedulingSettingsState.FilterStudies && SchedulingSettingsState.SelectedModalitiesKeys != null)
            {
                System.Data.DataColumn modalityCol = mModalityScheduleGroup.MODALITY_SCHEDULE.MODALITY_KEYColumn;
                if (SchedulingSettingsState.SelectedModalitiesKeys.Count > 0)
                {
                    string modalityKeys = string.Join<decimal>(", ", SchedulingSettingsState.SelectedModalitiesKeys);
                    if (SchedulingSettingsState.FilterMode == FilterModeEnum.ProtocolOrgStructure)
                    {
                        filter = string.Format("{0} in ({1})", modalityCol.ColumnName, modalityKeys);
                    }
                    else
                    {
                        filter = string.Format("{0} = {1} AND {2} in ({3})", col, schedulingGroup, modalityCol.ColumnName, modalityKeys);
                    }
                }
                else
                {
                    // An empty selection matches only rows whose modality key is -1.
                    filter = string.Format("{0} = -1", modalityCol.ColumnName);
                }
            }
            else
            {
                filter = string.Format("{0} = {1}", col, schedulingGroup);
            }

            GetCodes(filter, out mRpCodesModalityFiltered, out mSpCodesModalityFiltered);
            // Clearing the loaded flag makes RPGroupButtons_Load rebuild the buttons from the new
            // lists instead of returning early.
            mBlnButtonsLoaded = false;
            RPGroupButtons_Load();
        }

        public void LimitToModality(decimal modalityKey)
        {
            // Ensures the tables are loaded before the schedule group table is read. The filter
            // ignores scheduling groups and matches every group that has this modality.
            LookupTables_Load();
            System.Data.DataColumn modalityCol = mModalityScheduleGroup.MODALITY_SCHEDULE.MODALITY_KEYColumn;
            string filter = modalityCol.ColumnName + " = " + modalityKey;
            GetCodes(filter, out mRpCodesModalityFiltered, out mSpCodesModalityFiltered);
        }

        /// <summary>
        /// Collects the distinct SPS keys from the MODALITY_SCHEDULE rows that match filter. Keeps
        /// requested procedure keys of active plan rows that use one of those SPS keys. Returns
        /// copies of the full code tables cut down to those keys. Example: matched SPS keys 10, 12
        /// and 10 give [10, 12]. Plan rows (RP 1, SPS 10, Y), (RP 2, SPS 11, Y) and (RP 3, SPS 12,
        /// N) give RP [1].
        /// </summary>
        private static void GetCodes(string filter, out RPCodes rpFiltered, out SPSCodes spsFiltered)
        {
            List<decimal> spsCodes = new List<decimal>();
            List<decimal> rpCodes = new List<decimal>();

            foreach (ModalityScheduleGroup.MODALITY_SCHEDULERow dr in mModalityScheduleGroup.MODALITY_SCHEDULE.Select(filter))
            {
                if (!spsCodes.Contains(dr.SPS_CODE_KEY))
                {
                    spsCodes.Add(dr.SPS_CODE_KEY);
                }
            }
            // BinarySearch needs the list sorted, or its results are undefined.
            spsCodes.Sort();

            foreach (ProcedurePlan.RP_PLANRow dr in mProcedurePlanView.RP_PLAN.Rows)
            {
                if (!dr.IsACTIVENull() && dr.ACTIVE == "Y")
                {
                    if (spsCodes.BinarySearch(dr.SPS_CODE_KEY) > -1)
                    {
                        if (!rpCodes.Contains(dr.RP_CODE_KEY))
                        {
                            rpCodes.Add(dr.RP_CODE_KEY);
                        }
                    }
                }
            }
            // Sorted for the same reason before the copies are trimmed.
            rpCodes.Sort();



            // Copies are trimmed, so the cached mRpCodes and mSpCodes keep every row.
            rpFiltered = (RPCodes)mRpCodes.Copy();
            spsFiltered = (SPSCodes)mSpCodes.Copy();

            foreach (RPCodes.RP_CODERow dr in rpFiltered.RP_CODE.Rows)
            {
                if (rpCodes.BinarySearch(dr.RP_CODE_KEY) < 0)
                {
                    dr.Delete();
                }
            }
            foreach (SPSCodes.SPS_CODERow dr in spsFiltered.SPS_CODE.Rows)
            {
                // Scheduled codes are also dropped when they are not active, while requested codes
                // are filtered by the active plan rows only.
                if ((spsCodes.BinarySearch(dr.SPS_CODE_KEY) < 0)
                    || (dr.ACTIVE != "Y"))
                {
                    dr.Delete();
                }
            }

            // Commits the deletions, so the returned copies hold only the kept rows and carry no
            // pending changes.
            rpFiltered.AcceptChanges();
            spsFiltered.AcceptChanges();
        }
    }
}
