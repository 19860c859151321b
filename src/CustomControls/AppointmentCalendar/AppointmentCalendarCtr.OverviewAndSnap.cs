/*
 * Builds and handles the availability overview that sits beside the operational appointment
 * calendar. Availability rows for one owner are merged into summary bars that carry an appointment
 * count. Bars are placed on the overview's active day, and a span that crosses midnight continues
 * in the next owner column. The day's SPS data is cached by date, and the modality keys that may
 * schedule a procedure code are worked out from the current schedule group and section org
 * subtree. Double-clicking a free slot switches the main calendar to day view, snaps the start
 * time and inserts the study. Insert and drag handlers set mIsInsertMultiResource and clear it
 * again in a finally block.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CacheImplementation;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.Availability;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using log4net;
using Infragistics.Win;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.ControlIntercept;
using log4net.Appender;
using DSDetails = Velneto.RISr2.Datastore.DSDetails;

#endregion

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar {
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer {

        //Utility Functions
        #region Utility Methods
        /// <summary>
        /// Get Availability appointment rows for given owner within a datetime range, accounts for gaps
        /// </summary>
        private DataRow[] Util_GetMergedAptsByOwnerForAvailability(DataTable dt, Owner owner, DateTime start, DateTime end) {
            // The text after the first "~" in the owner key is taken as the modality; for "X~12"
            // that is "12". With no "~", IndexOf gives -1 and the whole key is used.
            string strModality = owner.Key.Substring(owner.Key.IndexOf("~") + 1).ToString();
            dt = GetApptsByModality(dt, strModality);
            string startstr = start.ToString(CultureInfo.InvariantCulture);
            string endstr = end.ToString(CultureInfo.InvariantCulture);

            // The filter below compares start_datetime with invariant-formatted string literals,
            // so the table locale is switched to invariant for the Select and restored in finally.
            // It is only switched when it is not already invariant.
            CultureInfo tmpCI = dt.Locale;
            bool setLocale = true;
            if (dt.Locale == CultureInfo.InvariantCulture) { setLocale = false; }

            if (setLocale) { dt.Locale = CultureInfo.InvariantCulture; }
            DataRow[] rows = new DataRow[0];
            try {
                // Both bounds are inclusive and only the start time is tested, so a row that
                // starts before the range but overlaps it is not returned.
                string expr = "start_datetime >= '" + startstr + "' and start_datetime <= '" + endstr + "'";
                rows = dt.Select(expr, "start_datetime");
            } finally {
                if (setLocale) { dt.Locale = tmpCI; }
            }

            // A cancelled search and an empty result both return null, so callers must handle null
            // as well as an array.
            if (mKillSearch) return null;
            if (rows.Length == 0) return null;

            // The matched rows are loaded into a clone, so the description and duration edits
            // below change the clone's rows rather than the rows that dt.Select returned.
            DataTable tmpdt = dt.Clone();
            foreach (DataRow row in rows) {
                tmpdt.LoadDataRow(row.ItemArray, false);
            }
            rows = tmpdt.Select();
            List<DataRow> arrItems = new List<DataRow>();

            // The first bar is relabelled "1 appointment." unless its description starts with
            // "NA", so the count parsed on a later merge starts at 1.
            string descst = rows[0][DSDetails.SPSDetail.SPS.DESCRIPTIONColumn.ColumnName].ToString();
            if (!descst.StartsWith("NA"))
                rows[0][DSDetails.SPSDetail.SPS.DESCRIPTIONColumn.ColumnName] = GUIIntercept.ApplyTranslation("1 appointment.");

            arrItems.Add(rows[0]);

            // Walks the remaining rows, comparing each with the last kept bar in arrItems, which
            // is either extended and recounted or left alone while the row becomes the new last
            // bar.
            int i = 1;
            while (i < rows.Length) {
                DateTime prevStart = (DateTime)(arrItems[arrItems.Count - 1][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName]);

                // Without a duration the last bar's end cannot be computed, so the current row is
                // kept as a separate bar and is neither merged nor relabelled.
                if (arrItems[arrItems.Count - 1][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName] == DBNull.Value) {
                    arrItems.Add(rows[i]);
                    i++;
                    continue;
                }

                // Durations are stored as decimal minutes and unboxed as decimal before conversion
                // to double.
                double prevDuration = (double)((decimal)(arrItems[arrItems.Count - 1][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName]));

                DateTime prevEnd = ((DateTime)arrItems[arrItems.Count - 1][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName]).AddMinutes(prevDuration);

                // prevDuration is reused for the current row's duration. When the current row has
                // none, the previous bar's duration stands in, e.g. a 30-minute bar followed by a
                // row with no duration treats that row as 30 minutes long.
                if (rows[i][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName] != DBNull.Value) {
                    prevDuration = (double)((decimal)(rows[i][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName]));
                }
                DateTime curEnd = ((DateTime)rows[i][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName]).AddMinutes(prevDuration);

                DateTime curStart = (DateTime)rows[i][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName];

                var prevDesc = arrItems[arrItems.Count - 1]["DESCRIPTION"].ToString();
                var currDesc = rows[i]["DESCRIPTION"].ToString();

                // Merging needs both descriptions to be free of the "NA" prefix and the current
                // row to start no later than the last bar's end. A bar 10:00 for 30 minutes ends
                // at 10:30, so a row at 10:30 merges (touching counts) while a row at 10:31 starts
                // a new bar.
                if (!prevDesc.StartsWith("NA") && !currDesc.StartsWith("NA") && (curStart.CompareTo(prevEnd) <= 0)) {
                    //merge
                    if (curEnd.CompareTo(prevEnd) > 0) {  //stretch current to longest
                        // The bar is stretched from its own start to the later end, e.g. a bar at
                        // 10:00 for 30 minutes plus a row at 10:20 for 20 minutes (ending 10:40)
                        // gives a duration of 40. A row ending earlier leaves the duration
                        // unchanged.
                        TimeSpan diff = curEnd.Subtract(prevStart);
                        arrItems[arrItems.Count - 1][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName] = diff.TotalMinutes;
                    }
                    //update no of appts
                    string[] desc = prevDesc.Split(' ');
                    // The count is read from the first space-separated word of the bar's
                    // description, so "1 appointment." becomes 2. When that word is not an
                    // integer, the count is set to 2.
                    int noOfAPpts = 2;
                    if (desc.Length > 0 && int.TryParse(desc[0], out noOfAPpts)) {
                        if (!rows[i]["DESCRIPTION"].ToString().StartsWith("NA")) {
                            noOfAPpts++;
                        }
                    } else
                        noOfAPpts = 2;
                    // The translated template must keep the {0} placeholder for the count to
                    // appear in the new description.
                    var text = GUIIntercept.ApplyTranslation("{0} appointments.");
                    prevDesc = string.Format(text, noOfAPpts.ToString());
                    arrItems[arrItems.Count - 1]["DESCRIPTION"] = prevDesc;
                } else {


                    // A row that is not merged is relabelled "1 appointment." unless it starts
                    // with "NA" or "Booked". It then becomes the bar that later rows are compared
                    // with.
                    var currdesc = rows[i]["DESCRIPTION"].ToString();
                    if (!currdesc.StartsWith("NA") && !currdesc.StartsWith("Booked"))
                        rows[i]["DESCRIPTION"] = GUIIntercept.ApplyTranslation("1 appointment.");
                    arrItems.Add(rows[i]);
                }
                i++;
            }

            return arrItems.ToArray();
        }
        #endregion
        /// <summary>
        /// Adds an appointment to Availability calendar, its method performs some additional adjustments to deal with gaps and widen appointments 
        /// </summary>
        private void Util_AddAvailabilityApt(DateTime start, DateTime end, string ownerKey, Color color, string strDesc, string strSubject, decimal reqId, decimal sps_id) {
            // Only the time of day from start and end is kept and placed on the overview's active
            // day; milliseconds are dropped.
            DateTime curActiveDay = AppointmentAvailibityCtrl.UCAvailabilityInfo.ActiveDay.Date;
            DateTime new_start = new DateTime(curActiveDay.Year, curActiveDay.Month, curActiveDay.Day, start.Hour, start.Minute, start.Second, 0);
            DateTime new_end = new DateTime(curActiveDay.Year, curActiveDay.Month, curActiveDay.Day, end.Hour, end.Minute, end.Second, 0);
            bool isMultiDay = false;
            // When start and end fall on different dates, this part is cut at 23:59:59 and the
            // rest goes to the next owner by index, starting at the start of end's day. For
            // example, 22:00 to 02:00 the next day gives 22:00–23:59:59 here and 00:00–02:00 in
            // the next column.
            if ((start.Year != end.Year) || (start.Month != end.Month) || (start.Day != end.Day)) {
                new_end = new DateTime(new_start.Year, new_start.Month, new_start.Day, 23, 59, 59);
                isMultiDay = true;
            }

            Appointment app = new Appointment(new_start, new_end);


            app.OwnerKey = ownerKey;
            app.BarColor = color;
            app.Description = strDesc;
            app.Subject = strSubject;
            // Tag always holds reqId. SPS_ID is set only when details are shown and sps_id is not
            // -1, which marks "no SPS".
            app.Tag = reqId;
            if (mBlnShowDetails) {
                if (sps_id != -1)
                    app.SPS_ID = sps_id;
            }

            AppointmentAvailibityCtrl.UCAvailabilityInfo.Appointments.Add(app);
            if (isMultiDay == true) {
                // Without a known owner, or when this owner is the last column, the part after
                // midnight is not added.
                Owner o = AppointmentAvailibityCtrl.UCAvailabilityInfo.Owners[ownerKey];
                if (o != null) {
                    int newOwnerIndex = o.Index;
                    newOwnerIndex = newOwnerIndex + 1;
                    if (AppointmentAvailibityCtrl.UCAvailabilityInfo.Owners.Count > newOwnerIndex) {
                        Util_AddAvailabilityApt(DT_MakeStartOfDay(end), end, AppointmentAvailibityCtrl.UCAvailabilityInfo.Owners[newOwnerIndex].Key, color, strDesc, strSubject, reqId, sps_id);
                    }
                }
            }

        }

        /// <summary>
        /// The day's SPS data is cached by start of day. It is reused when the same day is asked
        /// for and a cached table exists; any other day fetches again and replaces the cache and
        /// its date.
        /// </summary>
        private DataTable LoadApts_GetAllAppointmentDataMultipleDays(DateTime dateTime) {
            DataTable data = null;

            if (DT_MakeStartOfDay(dateTime).CompareTo(DateofCurrentLoadedSPSData) == 0) {
                if (LoadApts_CurrentLoadedSPSAppointmentData == null) {
                    data = GetSPSListsThreaded(dateTime);
                    LoadApts_CurrentLoadedSPSAppointmentData = data;
                } else {
                    data = LoadApts_CurrentLoadedSPSAppointmentData;
                }
            } else {
                DateofCurrentLoadedSPSData = DT_MakeStartOfDay(dateTime);
                data = GetSPSListsThreaded(dateTime);
                LoadApts_CurrentLoadedSPSAppointmentData = data;
            }

            // LoadApts_withEndDate is set on every call: to the table itself when it already has
            // the tmpEnd_DateTime column, otherwise to the result of AddEndDate.
            if (data.Columns.Contains("tmpEnd_DateTime")) {
                LoadApts_withEndDate = data;
            } else {
                LoadApts_withEndDate = AddEndDate(data);
            }

            // The returned table's locale is made invariant, which string-literal date filters
            // like the one in Util_GetMergedAptsByOwnerForAvailability depend on.
            data.Locale = CultureInfo.InvariantCulture;

            return data;
        }

        /// <summary>
        /// Returns the modality keys, as strings, that may schedule spsCode; an empty list is also
        /// returned in the special cases below that end early.
        /// </summary>
        private List<string> Modalities_getListOfValidModalitiesForSPS(string spsCode) {
            var mdsModalityScheduleGroup = ProcedureCodePickerCtr.mModalityScheduleGroup;
            var mdsdModality = ProcedureCodePickerCtr.mModality;

            // isUnlisted turns false when an undeleted SPS has no items, or only the item with
            // procedure code key 999999999. The code and id of the last such SPS are recorded for
            // the checks further down.
            bool isUnlisted = true;
            decimal sps_code = -1;
            decimal sps_id = -1;
            foreach (SPSDetail.SPSRow sps in mSpsDetail.SPS.Rows) {
                if (sps.RowState != DataRowState.Deleted) {
                    var spsItems = sps.GetSPS_ITEMRows(); //SPSItems
                    if (spsItems == null || spsItems.Length == 0 ||
                        (spsItems.Length == 1 && (decimal)spsItems[0][DSDetails.SPSDetail.SPS_ITEM.PROCEDURE_CODE_KEYColumn.ColumnName] == 999999999)) {
                        isUnlisted = false;  //Unlisted Procedure Code is the only one, cannot schedule anywhere
                        sps_code = sps.SPS_CODE_KEY;
                        sps_id = sps.SPS_ID;
                    }
                }
            }

            List<decimal> ModalityScheduleGroup_Keys = new List<decimal>();
            // Only the schedule group from the current settings is accepted. When it is -1 the
            // list stays empty, no schedule row matches and nosConfig stays false.
            decimal msgKey = SchedulingSettingsState.ModalityScheduleGroupKey;
            if (msgKey != -1) {
                ModalityScheduleGroup_Keys.Add(msgKey);
            }

            List<string> output = new List<string>();

            var localModality = ProcedureCodePickerCtr.mModality;
            List<decimal> orgKeyList = new List<decimal>();
            // Only modalities whose org lies in the current section or anywhere beneath it
            // qualify.
            orgKeyList = FindOrgsUnderCurrentSectionSelections(RISShellViewDataElements.SectionCode);
            //fill in modalityList
            Boolean nosConfig = false;
            // spsCode is concatenated into the filter, so it must be a numeric key string.
            foreach (ModalityScheduleGroup.MODALITY_SCHEDULERow msg in mdsModalityScheduleGroup.MODALITY_SCHEDULE.Select(DSDetails.SPSCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + " = " + spsCode)) {
                if (ModalityScheduleGroup_Keys.Contains(msg.MODALITY_SCHEDULE_GROUP_KEY)) {
                    var modalityRow = localModality.MODALITY.FindByMODALITY_KEY(msg.MODALITY_KEY);
                    var orgrow = mdsOrgs.ORG_STRUCTURE.FindByORG_STRUCTURE_KEY(modalityRow.ORG_STRUCTURE_KEY);
                    // A modality whose org row is not found is skipped instead of failing.
                    if (orgrow == null) continue;

                    if (orgKeyList.Contains(orgrow.ORG_STRUCTURE_KEY)) {
                        if (this.SchedulingSettingsState != null)
                            if (!this.SchedulingSettingsState.IsValidModality(msg.MODALITY_KEY)) continue;
                        var mdr = mdsdModality.MODALITY.FindByMODALITY_KEY((decimal)msg[mdsdModality.MODALITY.MODALITY_KEYColumn.ColumnName]);
                        // A modality qualifies when it is active, allows scheduling, and has no
                        // close date or one later than now. Keys are added once even if several
                        // schedule rows name them.
                        if (mdr.ACTIVE == "Y" && mdr.ALLOW_SCHEDULING == "Y" && (mdr.IsCLOSE_DATENull() || mdr.CLOSE_DATE.CompareTo(DateTime.Now) > 0)) {
                            nosConfig = true;
                            if (!output.Contains(msg.MODALITY_KEY.ToString()))
                                output.Add(msg.MODALITY_KEY.ToString());
                        }

                    }
                }
            }
            // With no qualifying modality, a code found in the SPS code table returns an empty
            // list at once; otherwise the method goes on to the unlisted checks.
            if (!nosConfig) {
                if (ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(decimal.Parse(spsCode)) != null) {
                    //this is a normal procedure code row do not find Unlisted Procedure - NOS configured 
                    return new List<string>();
                }
                output.Clear();
            }
            string pCode = "";
            // When an SPS with no items or only the unlisted item was found and procedure codes
            // are chosen at order-item level, a known code for it gives an empty list.
            if (!isUnlisted &&
                Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().ProcedureCodeLevelAtSchedule == SystemConfiguration.ProcedureCodeLevel.ORDER_ITEM) {
                SPSCodes.SPS_CODERow row1 = ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(sps_code);
                if ((row1 != null)) {
                    pCode = row1.DESCRIPTION;
                    return new List<string>();
                }
            }
            // For the unlisted code, a non-blank request or series description in the summary row
            // gives an empty list. Any exception in this lookup is swallowed and the collected
            // output is returned.
            if (sps_code == 999999999) {
                try {
                    DataRow[] drs = mSpsDetail.Tables[Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet.TableSPSSummary.TableName].Select(Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet.TableSPSSummary.ColName_SPS_ID + " = " + sps_id);
                    if (drs.Length > 0) {
                        pCode = drs[0][Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet.TableSPSSummary.ColName_RequestOrSeriesDesc].ToString().Trim();
                        if (pCode.Length > 0)
                            return new List<string>();
                    }
                } catch {
                }
            }

            return output;
        }

        /// <summary>
        /// Collects org keys under adOrgKey by recursion over parent keys, ending with adOrgKey
        /// itself. A key can appear twice, because each recursive call appends its own root;
        /// callers only use Contains. Example: 1 with child 2, which has child 3, gives [2, 3, 2,
        /// 1].
        /// </summary>
        private List<decimal> FindOrgsUnderCurrentSectionSelections(decimal adOrgKey) {
            List<decimal> orgKeyList = new List<decimal>();
            OrganizationStructure.ORG_STRUCTURERow[] Rows = (OrganizationStructure.ORG_STRUCTURERow[])(mdsOrgs.ORG_STRUCTURE.Select(mdsOrgs.ORG_STRUCTURE.PARENT_ORG_STRUCTURE_KEYColumn.ColumnName + " = " + adOrgKey.ToString()));
            foreach (OrganizationStructure.ORG_STRUCTURERow Rows1 in Rows) {
                if (!orgKeyList.Contains(Rows1.ORG_STRUCTURE_KEY)) {
                    orgKeyList.Add(Rows1.ORG_STRUCTURE_KEY);
                }
                if (mdsOrgs.ORG_STRUCTURE.Select(mdsOrgs.ORG_STRUCTURE.PARENT_ORG_STRUCTURE_KEYColumn.ColumnName + " = " + Rows1.ORG_STRUCTURE_KEY.ToString()).Length > 0) {
                    orgKeyList.AddRange(FindOrgsUnderCurrentSectionSelections(Rows1.ORG_STRUCTURE_KEY));
                }
            }
            if (!orgKeyList.Contains(adOrgKey))
                orgKeyList.Add(adOrgKey);

            return orgKeyList;
        }
        #region Overview events
        /// <summary>
        /// Moves the window back by its own length and reapplies it. For From 10 and To 16 (span
        /// 6), To becomes 9 and From becomes 3, again seven days inclusive.
        /// </summary>
        private void AvailabilityOverview_btnPreviousRange_Click(object sender, EventArgs e) {
            DateTime dtFrom = AppointmentAvailibityCtrl.dtAvailabilityFrom.DateTime.Date;
            DateTime dtTo = AppointmentAvailibityCtrl.dtAvailabilityTo.DateTime.Date;
            TimeSpan s = dtTo - dtFrom;
            AppointmentAvailibityCtrl.dtAvailabilityTo.Value = dtFrom.AddDays(-1);
            AppointmentAvailibityCtrl.dtAvailabilityFrom.Value = dtFrom.AddDays(-(s.Days + 1));
            AvailabilityOverview_btnApplyRange_Click(null, null);

        }

        /// <summary>
        /// Moves the window forward by its own length, e.g. From 10 and To 16 become 17 and 23,
        /// then reapplies the range.
        /// </summary>
        private void AvailabilityOverview_btnNextRange_Click(object sender, EventArgs e) {

            DateTime dtFrom = AppointmentAvailibityCtrl.dtAvailabilityFrom.DateTime.Date;
            DateTime dtTo = AppointmentAvailibityCtrl.dtAvailabilityTo.DateTime.Date;
            TimeSpan s = dtTo - dtFrom;
            AppointmentAvailibityCtrl.dtAvailabilityFrom.Value = dtTo.AddDays(1);
            AppointmentAvailibityCtrl.dtAvailabilityTo.Value = dtTo.AddDays(s.Days + 1);
            AvailabilityOverview_btnApplyRange_Click(null, null);
        }

        /// <summary>
        /// Replaces the appointment dialog. Non-active bars are cancelled. An active bar switches
        /// the main calendar to its day and inserts the selected study there, and the dialog is
        /// always cancelled afterwards.
        /// </summary>
        private void AvailabilityOverview_BeforeDisplayAppointmentDialog(object sender, DisplayAppointmentDialogEventArgs e) {
            //Check if is Active Appointment, cancel if not
            if (!Util_isActiveApt(e.Appointment)) {
                e.Cancel = true;
                return;
            }
            try {
                mIsInsertMultiResource = true;
                mInsertedStudyList = new List<decimal>();
                // The owner key has the form "<ticks>~<modality>". The first part goes to the
                // DateTime(long) constructor, which reads it as ticks, and gives the column's
                // date, while the time comes from the clicked bar.
                string[] modarr = Regex.Split(e.Appointment.OwnerKey, "~");
                string unixTime = modarr[0];
                string Modality = modarr[1];
                DateTime ApptDate = e.Appointment.StartDateTime;
                long lunixTime = long.Parse(unixTime);
                DateTime dt = new DateTime(lunixTime);
                DateTime ApptStart = new DateTime(dt.Year, dt.Month, dt.Day, ApptDate.Hour, ApptDate.Minute, ApptDate.Second);

                ultraCalendarInfo1.ActiveDay = ultraCalendarInfo1.GetDay(ApptStart, true);

                ToolStripMnubtnDay_Click(null, null);
                createAppointment(ApptStart, Modality);
                e.Cancel = true;
            } finally {
                // Cleared in finally so that an exception during the insert cannot leave the
                // multi-resource insert flag set.
                mIsInsertMultiResource = false;
            }
        }

        /// <summary>
        /// Inserts the study selected in the overview's combo at StartDate on the main calendar.
        /// The start is snapped, and the end is recomputed with the modality-specific duration.
        /// </summary>
        private void createAppointment(DateTime StartDate, string Modality) {
            //get all the allowed study ids from the combo box            
            decimal sps_id = ((KeyValuePair)AppointmentAvailibityCtrl.cbStudyList.SelectedItem).key;
            decimal spsCode = mSpsDetail.SPS.FindBySPS_ID(sps_id).SPS_CODE_KEY;
            // This first end only bounds the search for existing appointments used by the snap
            // below.
            DateTime endDateTime = StartDate.AddMinutes(GetDurationForStudy(spsCode));

            List<decimal> studyKeys = new List<decimal>();
            studyKeys.Add(spsCode);
            #region Snap
            //Snap to nearest Gap

            DateTime before = StartDate;
            int adjust;
            int remainder = before.Minute;
            int mins = before.Minute;
            // before1 rounds the start down to the bar interval and after1 rounds it up. Example:
            // with a 15-minute interval, 10:07 gives 10:00 and 10:15. A start already on the
            // interval keeps its minute, so both stay at the start.
            while ((mins % calTimeSlots.CalendarIncrementBarInterval) != 0) {
                mins--;
                remainder = mins;
            }
            adjust = remainder - before.Minute;
            DateTime before1 = before.AddMinutes(adjust);
            remainder = before.Minute;
            int mins1 = before.Minute;
            while ((mins1 % calTimeSlots.CalendarIncrementBarInterval) != 0) {
                mins1++;
                remainder = mins1;
            }
            adjust = remainder - before.Minute;
            DateTime after1 = before.AddMinutes(adjust);


            // The start is first rounded down to the bar interval; after1 only serves as the upper
            // edge of the snap window.
            StartDate = before1;

            AppointmentsSubsetCollection apps = null;

            // Modified - OCS 4.0 multiple insert feature... : Added the below code to support if one modality template
            List<string> validOwnerKeysForSPS = new List<string>();
            // In one-to-N mode, calendar owners are keyed by the index of a modality/template key
            // in KeyModalityTemplateMap. Only those owners whose modality matches the clicked
            // column are collected.
            if (OneToN) {
                foreach (string ownerKeysForSPS in SPSToModalityTemplateDict[spsCode.ToString()]) {
                    string modality, template;
                    SchedulingUtilities.getOwnerParts(ownerKeysForSPS, out modality, out template);
                    if (modality == Modality)
                        validOwnerKeysForSPS.Add(KeyModalityTemplateMap.IndexOf(ownerKeysForSPS).ToString());
                }
            }
            // OCS 4.0 multiple insert feature...
            if (!OneToN)
                apps = ultraCalendarInfo1.GetAppointmentsInRange(StartDate.AddDays(-1), endDateTime, ultraCalendarInfo1.Owners[Modality]);
            else {
                // Modified - OCS 4.0 multiple insert feature... : Added the below code to support multiple modality Adding if OneToN
                foreach (var ownerKeysForSPS in SPSToModalityTemplateDict[spsCode.ToString()]) {
                    var markedKey = KeyModalityTemplateMap.IndexOf(ownerKeysForSPS).ToString();
                    // Each matching owner overwrites apps, so only the last matching owner's
                    // appointments are used for snapping.
                    if (validOwnerKeysForSPS.Contains(markedKey))
                        apps = ultraCalendarInfo1.GetAppointmentsInRange(StartDate.AddDays(-1), endDateTime, ultraCalendarInfo1.Owners[markedKey]);
                }
                // Modified - OCS 4.0 multiple insert feature... : End
            }
            // Finds the last non-active appointment ending after the rounded-down start and no
            // later than the rounded-up one; the loop stops at the first appointment ending past
            // after1.
            Appointment lastApp = null;
            if (apps != null && apps.Count > 0) {
                foreach (var app in apps) {
                    //Ignore if the appointment is not available type
                    if (!Util_isActiveApt(app)) {
                        if (app.EndDateTime > before1 && app.EndDateTime <= after1) {
                            lastApp = app;
                        }
                    }
                    if (app.EndDateTime > after1)
                        break;
                }
            }

            if (lastApp != null) {
                // Only minutes are compared, with 60 added on wrap. With a 15-minute interval, a
                // click at 10:07 and a non-active appointment ending 10:10 give before1 10:00,
                // adjust 10 and a start of 10:10.
                adjust = lastApp.EndDateTime.Minute - before1.Minute;
                if (adjust < 0) adjust += 60;
                StartDate = StartDate.AddMinutes(adjust);
            }
            #endregion
            endDateTime = StartDate.AddMinutes(GetDurationForStudyByModality(spsCode, decimal.Parse(Modality)));

            Appointment app1 = new Appointment(StartDate, endDateTime);
            app1.SPS_ID = sps_id;
            app1.series = GetSeriesForStudy(spsCode);
            app1.StudyKeys = studyKeys;
            app1.modality = GetModalityTypeCode(spsCode);

            // The series sequence id is copied only when the SPS row has one.
            if (!mSpsDetail.SPS.FindBySPS_ID(sps_id).IsSERIES_SEQUENCE_IDNull()) {
                app1.seriesSequenceID = mSpsDetail.SPS.FindBySPS_ID(sps_id).SERIES_SEQUENCE_ID.ToString();
            }
            // Modified - OCS 4.0 multiple insert feature... : Added the below code to support multiple modality Adding if OneToN
            if (OneToNModalityTemplateSupport && OneToN) {
                var msGrpDataOfAModality = Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr.GetModalityScheduldeGroup(Modality, SchedulingSettingsState.ModalityScheduleGroupKey);
                foreach (ModalityScheduleGroup.MODALITY_SCHEDULERow draSPS in msGrpDataOfAModality.MODALITY_SCHEDULE.Rows) {
                    var currKey = SchedulingUtilities.getOwnerKey(draSPS.MODALITY_KEY.ToString(), draSPS.SCHEDULE_TEMPLATE_KEY.ToString());
                    if (!KeyModalityTemplateMap.Contains(currKey))
                        continue;

                    if (!validOwnerKeysForSPS.Contains(KeyModalityTemplateMap.IndexOf(currKey).ToString()))
                        continue;

                    app1.Owner = ultraCalendarInfo1.Owners[KeyModalityTemplateMap.IndexOf(currKey).ToString()];
                    ultraCalendarInfo1.Appointments.Add(app1);
                    UpdateAptDescription(app1);
                    ultraCalendarInfo1_NewAppointmentOnDoubleClick(app1);
                    SelectApt(spsCode);
                    app1 = copyAppoitmentWithoutOwner(app1);
                }
            } else {
                // Otherwise a single appointment goes to the owner keyed by the modality itself.
                app1.Owner = ultraCalendarInfo1.Owners[Modality];
                app1.OwnerKey = Modality;
                ultraCalendarInfo1.Appointments.Add(app1);
                UpdateAptDescription(app1);
                ultraCalendarInfo1_NewAppointmentOnDoubleClick(app1);
                SelectApt(spsCode);
            }
        }

        /// <summary>
        /// Copies the scheduling fields but no owner. StudyKeys is the same list instance, so
        /// copies share it.
        /// </summary>
        private Appointment copyAppoitmentWithoutOwner(Appointment appToCopy) {
            Appointment app1 = new Appointment(appToCopy.StartDateTime, appToCopy.EndDateTime);
            app1.SPS_ID = appToCopy.SPS_ID;
            app1.series = appToCopy.series;
            app1.StudyKeys = appToCopy.StudyKeys;
            app1.modality = appToCopy.modality;
            app1.seriesSequenceID = appToCopy.seriesSequenceID;
            return app1;
        }

        /// <summary>
        /// startDateTime is the start before the drag. For a timed series, only a real move
        /// (non-zero difference) reschedules the series, and the result says whether the move is
        /// cancelled. Other drags only refresh the descriptions of the selected appointments.
        /// </summary>
        private bool MoveSeriesStudies(DateTime startDateTime, List<Appointment> selectedAppointments) {
            if (logAppointmentCalendarlogger.IsDebugEnabled) {
                logAppointmentCalendarlogger.Debug(String.Format("MoveSeriesStudies started, startDateTime = {0}, selectedAppointments.Count = {1}", startDateTime, selectedAppointments.Count));
            }
            bool cancelMove = false;
            if (IsTimedSeries(mSpsDetail, selectedAppointments)) {
                if (logAppointmentCalendarlogger.IsDebugEnabled)
                    logAppointmentCalendarlogger.Debug("MoveSeriesStudies - it is a sereis that is dragged");
                // Reads the first selected appointment, so the list must not be empty when the
                // series branch runs.
                TimeSpan difference = selectedAppointments[0].StartDateTime - startDateTime;
                TimeSpan tempZero = new TimeSpan(0, 0, 0);
                if (difference != tempZero) {
                    if (logAppointmentCalendarlogger.IsDebugEnabled)
                        logAppointmentCalendarlogger.Debug("MoveSeriesStudies - difference != tempZero || isSnappedToCalendatLargeInterval");
                    List<Appointment> seriesAppointments = GetSeriesAppointments();
                    // The value passed is true only when series appointments exist and
                    // SeriesIntervalsAreKept returns false.
                    bool seriesIntervalsAreKept = seriesAppointments.Count > 0 && !SeriesIntervalsAreKept(selectedAppointments, seriesAppointments);
                    cancelMove = this.ReScheduleSeries(selectedAppointments[0], seriesAppointments, seriesIntervalsAreKept, true);
                }
            } else {
                //Update description of appointments in case numbers have changed
                foreach (Appointment app in ultraCalendarInfo1.SelectedAppointments) {
                    UpdateAptDescription(app);
                }
            }
            if (logAppointmentCalendarlogger.IsDebugEnabled) {
                logAppointmentCalendarlogger.Debug(String.Format("MoveSeriesStudies finished, cancelMove = {0}, selectedAppointments.Count = {1}", cancelMove, selectedAppointments.Count));
            }
            return cancelMove;
        }

        /// <summary>
        /// Returns true to cancel the drag. The selected appointments are copied into a list first,
        /// and mIsInsertMultiResource is held true during the move and cleared in finally.
        /// </summary>
        private bool calTimeSlots_BeforeAppointmentDragEnd(DateTime OriginalStartDateTime) {
            if (logAppointmentCalendarlogger.IsDebugEnabled) {
                logAppointmentCalendarlogger.Debug(String.Format("calTimeSlots_BeforeAppointmentDragEnd started with OriginalStartDateTime = {0}", OriginalStartDateTime));
            }
            bool cancelDrag = false;
            try {
                mIsInsertMultiResource = true;
                mInsertedStudyList = new List<decimal>();
                List<Appointment> selectedAppointments = new List<Appointment>();
                foreach (Appointment selectedAppointment in ultraCalendarInfo1.SelectedAppointments) {
                    selectedAppointments.Add(selectedAppointment);
                }
                cancelDrag = this.MoveSeriesStudies(OriginalStartDateTime, selectedAppointments);
            } finally {
                mIsInsertMultiResource = false;
            }
            if (logAppointmentCalendarlogger.IsDebugEnabled) {
                logAppointmentCalendarlogger.Debug(String.Format("calTimeSlots_BeforeAppointmentDragEnd finished cancelDrag = {0}", cancelDrag));
            }
            return cancelDrag;
        }

        #endregion

        #region OperationalCalendar

        /// <summary>
        /// While data is loading, removals are not checked. At other times, removing a non-active
        /// appointment is cancelled, and an active one has its SubObjectPropChanged handler
        /// detached before it goes.
        /// </summary>
        private void CalendarEvents_ultraCalendarInfo1_BeforeAppointmentRemoved(object sender, CancelableAppointmentEventArgs e) {

            if (LoadApts_mBlnLoading == false) {

                //Check if is Active Appointment, cancel if not
                if (!Util_isActiveApt(e.Appointment)) {
                    e.Cancel = true;
                    return;
                } else
                    e.Appointment.SubObjectPropChanged -= App_SubObjectPropChanged;

            }
        }

        #endregion
    }
}
