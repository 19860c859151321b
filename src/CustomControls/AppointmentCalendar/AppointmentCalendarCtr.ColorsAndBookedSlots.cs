/*
 * Picks the colour of each calendar time cell from the schedule template item that covers it and
 * from that item's availability indicator. Parsed RGB colours are cached in IndicatorColors, keyed
 * first by the active colour-scheme column and then by indicator key, and mColorDescriptionMap
 * links each colour to its indicator description. It also checks whether a modality can take a
 * booking of a given length, merges overlapping appointments into summary rows, and finds and adds
 * appointments in the calendar's sorted list. Utilization_Init wires the utilization panel and
 * sets up its tables. GetColor reads the static template and indicator datasets on
 * ProcedureCodePickerCtr, so those must be loaded before any cell is coloured.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Utils.DataSet;
using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
	public partial class AppointmentCalendarCtr : System.Windows.Forms.UserControl,
		ILayoutDataMaintainer
	{
		/// <summary>
		/// Finds the colour for one cell and also returns, through endDateTime, where the matching
		/// template slot ends on timeOfDay's date, so the caller can skip the cells that slot
		/// covers. The match is on template version, weekday and scheme. If the patient's scheme
		/// has no items, the default scheme is used instead.
		/// </summary>
		private Color GetColor(decimal patScheduleSchemaKey, decimal tVerKey, int dayOfWeek,  DateTime timeOfDay, out DateTime endDateTime)
		{
			ScheduleTemplate mScheduleTemplate = ProcedureCodePickerCtr.mScheduleTemplate;
			GUIConfiguration guiConfig = GUIConfiguration.getInstance();

			String filterExpression = mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_TEMPLATE_VERSION_KEYColumn.ColumnName + " = " + tVerKey + " and " 
					+ mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.DAY_OF_WEEKColumn.ColumnName + " = " + dayOfWeek +" and "
					+ mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_SCHEME_KEYColumn.ColumnName +" = " + patScheduleSchemaKey;

            // This first query goes through LookupTableSelectHelper's select cache. The fallback
            // query below and the retry after the cache is cleared query the table directly.
            DataRow[] rows = LookupTableSelectHelper.Select(mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM, filterExpression, "", 5);
			if (rows.Length == 0) {
				patScheduleSchemaKey = GetDefaultScheduleSchemaKey();
				filterExpression = mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_TEMPLATE_VERSION_KEYColumn.ColumnName + " = " + tVerKey + " and "
					+ mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.DAY_OF_WEEKColumn.ColumnName + " = " + dayOfWeek + " and "
					+ mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_SCHEME_KEYColumn.ColumnName + " = " + patScheduleSchemaKey;
				rows = mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.Select(filterExpression);
			}
			// Cached rows can lack the FROM_TIME column. When that happens the cache is cleared
			// and the query runs again directly, because the loop below reads FROM_TIME and
			// TO_TIME by name.
			if (rows.Length > 0 && !rows[0].Table.Columns.Contains(mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.FROM_TIMEColumn.ColumnName)) {
				VSDebug.WriteLine("Slowness could result if this happens to often, refreshing schedule template since result had no columns");
				LookupTableSelectHelper.ClearSelectCache();
				rows = mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.Select(filterExpression);
			}
			foreach (ScheduleTemplate.SCHEDULE_TEMPLATE_ITEMRow stRow in rows) {
				DateTime t = (DateTime)stRow[mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.FROM_TIMEColumn.ColumnName];
				DateTime tEnd = (DateTime)stRow[mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.TO_TIMEColumn.ColumnName];

				// Example with mCalendarIncrementBarInterval 15: a TO_TIME of 10:14 gives 14 % 15
				// != 0 and 15 % 15 == 0, so the end becomes 10:15. A TO_TIME of 10:13 is left
				// unchanged.
				if ((tEnd.Minute % mCalendarIncrementBarInterval != 0) && ((tEnd.Minute + 1) % mCalendarIncrementBarInterval == 0)) {
					// We should overlap more of the next cell
					tEnd = tEnd.AddMinutes(1);
				}

				// Puts timeOfDay's hour, minute and second onto the template row's date, so the
				// comparisons below only compare clock times.
				DateTime timeOfDayWithoutSeconds = new DateTime(t.Year, t.Month, t.Day, timeOfDay.Hour, timeOfDay.Minute, timeOfDay.Second);
				// A slot counts as matching from one minute before its start up to, but not
				// including, its end. For a slot from 09:00 to 09:30, times from 08:59 up to
				// 09:29:59 match.
				if(timeOfDayWithoutSeconds.CompareTo(t.AddMinutes(-1)) >= 0 && timeOfDayWithoutSeconds.CompareTo(tEnd) < 0) {
					endDateTime = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, tEnd.Hour, tEnd.Minute, tEnd.Second);

					decimal avKey = (decimal)stRow[mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.AVAILABILITY_INDICATOR_KEYColumn.ColumnName];
					AvailabilityIndicator.AVAILABILITY_INDICATORRow avRow = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY(avKey);
					
					// The booking-window limits apply only to today or later; past dates keep the
					// indicator's own colour. Days ahead are counted in whole calendar days.
					if (endDateTime.Date >= DateTime.Now.Date) {
						// ALLOW_N_NEXT_DAYS is checked first and wins. With a value of 3, a slot
						// three or more days ahead gets the configured unavailable colour, while a
						// slot two days ahead falls through.
						if (avRow.ALLOW_N_NEXT_DAYS > 0 && (int)(endDateTime.Date - DateTime.Now.Date).TotalDays >= avRow.ALLOW_N_NEXT_DAYS) {
							return GetColorByIndicatorKey(guiConfig.DefUnAvailIndKey);
						}
						// With ALLOW_DAYS_IN_ADVANCE 7, slots seven or more days ahead show the
						// configured default available colour instead of the indicator's own
						// colour.
						if(avRow.ALLOW_DAYS_IN_ADVANCE > 0 && (int)(endDateTime.Date - DateTime.Now.Date).TotalDays >= avRow.ALLOW_DAYS_IN_ADVANCE) {
							return GetColorByIndicatorKey(guiConfig.DefAvailIndKey);
						}
					}

					// This call also sets LastIndicatorDesc to the matched indicator's
					// description.
					return GetColor(avRow);
				}
			}
			// Interpret that a terporary missing template version results in no more resources available for booking
			endDateTime = timeOfDay.AddSeconds(59);
			return GetColorByIndicatorKey(mUnAvailIndKey);
		}

		/// <summary>
		/// Answers from the colour cache when it can. Otherwise it looks up the indicator row and
		/// parses its colour, which also adds the colour to the cache.
		/// </summary>
		private Color GetColorByIndicatorKey(decimal Key) {
            string colorSchemeKey = SchColors.GetInstance().IndicatorColorColumn;
            if (IndicatorColors.ContainsKey(colorSchemeKey)) {
                if (IndicatorColors[colorSchemeKey].ContainsKey(Key)) {
                    return IndicatorColors[colorSchemeKey][Key];
                }
            }


            // If no indicator row has this key, the typed Find method returns null, and
            // GetColor(null) gives Color.Black.
            return GetColor(ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY(Key));

        }

		/// <summary>
		/// Lazily loads the schedule-scheme lookup table into mScheduleSchemes, then returns the
		/// key of the first non-deleted row whose DEFAULT_FLAG is "Y".
		/// </summary>
		private decimal GetDefaultScheduleSchemaKey()
		{
			decimal retKey;
            retKey = new decimal();
			if(mScheduleSchemes == null) {
				mScheduleSchemes = new ScheduleScheme();
				mScheduleSchemes = (ScheduleScheme)RISDataStore.getInstance().getLookupTable(mScheduleSchemes.DataSetName);
			}
			// Deleted rows are skipped because reading their columns would throw.
			foreach (ScheduleScheme.SCHEDULE_SCHEMERow row in mScheduleSchemes.SCHEDULE_SCHEME.Rows) {
				if(row.RowState == DataRowState.Deleted) {
					continue;
				}

                // If no row is flagged as default, the last non-deleted row's key is returned. If
                // there are no such rows, the result is decimal zero.
                retKey = row.SCHEDULE_SCHEME_KEY;

				if(row.DEFAULT_FLAG == "Y") {
                    retKey = row.SCHEDULE_SCHEME_KEY;
					break;
				}
			}
			return retKey;
		}
        
        /// <summary>
        /// Holds the description of the most recent indicator resolved by
        /// GetColor(AVAILABILITY_INDICATORRow), for callers that need to label the last cell
        /// coloured.
        /// </summary>
        public string LastIndicatorDesc { 
            get { return _LastIndicatorDesc; } 
            set { _LastIndicatorDesc = value; } 
        }
		/// <summary>
		/// Reads the indicator's colour from the column named by SchColors' IndicatorColorColumn,
		/// in the form "R,G,B". For example, "255,0,0" parses to Color.FromArgb(255, 0, 0). Values
		/// without exactly three parts give Color.Black and are not cached. int.Parse throws on
		/// parts that are not numbers.
		/// </summary>
		private Color GetColor(AvailabilityIndicator.AVAILABILITY_INDICATORRow indicator)
		{
			if(indicator != null) {
                LastIndicatorDesc = indicator.DESCRIPTION;
                string colorSchemeKey = SchColors.GetInstance().IndicatorColorColumn;
				decimal indKey = indicator.AVAILABILITY_INDICATOR_KEY;
				// Once this scheme has a dictionary, new indicators are added to it here. The
				// branch further down only runs the first time a scheme is seen.
				if(IndicatorColors.ContainsKey(colorSchemeKey)) {
					if(IndicatorColors[colorSchemeKey].ContainsKey(indKey)) {
						return IndicatorColors[colorSchemeKey][indKey];
					} else {
						String[] colVals = indicator[colorSchemeKey].ToString().Split(new Char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
						if (colVals.Length == 3) {
                            Color colorObj = Color.FromArgb(int.Parse(colVals[0]), int.Parse(colVals[1]), int.Parse(colVals[2]));
							IndicatorColors[colorSchemeKey].Add(indKey, colorObj);
                            // Only the first description stored for a colour is kept, so two
                            // indicators sharing an RGB value show the earlier one's description.
                            if (!mColorDescriptionMap.ContainsKey(colorObj.ToString()))
                                    mColorDescriptionMap[colorObj.ToString()] = indicator.DESCRIPTION;
							return IndicatorColors[colorSchemeKey][indKey];
						} else {
							return Color.Black;
						}
					}
				}
				// This runs when no dictionary exists yet for this scheme column. It creates that
				// dictionary with this indicator as the first entry.
				String[] vals = indicator[colorSchemeKey].ToString().Split(new Char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
				if (vals.Length == 3) {
					if (!IndicatorColors.ContainsKey(colorSchemeKey)) {
						Dictionary<decimal, Color> AvIndicatorTable = new Dictionary<decimal, Color>();
                        Color colorObj = Color.FromArgb(int.Parse(vals[0]), int.Parse(vals[1]), int.Parse(vals[2]));
						AvIndicatorTable.Add(indKey, colorObj);
						if (!IndicatorColors.ContainsKey(colorSchemeKey)) {
							IndicatorColors.Add(colorSchemeKey, AvIndicatorTable);
                            if (!mColorDescriptionMap.ContainsKey(colorObj.ToString()))
                                    mColorDescriptionMap[colorObj.ToString()] = indicator.DESCRIPTION;
						}
					}
					return IndicatorColors[colorSchemeKey][indKey];
				}
			}
			// A null indicator also ends up here.
			return Color.Black;
		}

		/// <summary>
		/// Finds the template version for the template key and date by passing the shared template
		/// dataset to the scheduler client.
		/// </summary>
		private decimal FindTemplateVersion(decimal stKey, DateTime date)
		{
			ScheduleTemplate mScheduleTemplate = ProcedureCodePickerCtr.mScheduleTemplate;
            return SchedulingClientAdapter.SchedulerHelperClient.FindTemplateVersion(stKey, date, mScheduleTemplate);
		}

		

		

		// Get List of SPS_CODE_KEY
		private List<decimal> GetOneToOneSpsCodeKeys(decimal modalityKey)
		{
			// Returns the keys of all studies for the modality, in list order. The list is empty
			// when the modality has no studies.
			List<Velneto.RISr2.r2Common.Utils.KeyValuePair> studies = GetStudiesForModality(Convert.ToDecimal(modalityKey));
			List<decimal> spsCodeKeys = new List<decimal>();
			if (studies.Count == 1)
			{
				spsCodeKeys.Add((decimal)studies[0].Key);
			}
			else
			{
				spsCodeKeys = studies.Select(kvp => (decimal)kvp.Key).ToList();
			}
			return spsCodeKeys;
		}

		/// <summary>
		/// Returns the index of the first calendar appointment on t's calendar date, or -1 if there
		/// is none. The binary search assumes Appointments is sorted by StartDateTime.
		/// </summary>
		private int Util_findAptIndex(DateTime t)
		{
			int calApptIndex = Util_findAptIndex(t, 0, ultraCalendarInfo1.Appointments.Count - 1);

			// once we find the index matching the date, back up and find the first 
			// apt with the same date
			if (calApptIndex > -1)
			{
				// The loop does not stop at the first non-matching day. It keeps the lowest index
				// whose date matches, which in a sorted list is the start of that day's run.
				for (int i = calApptIndex; i >= 0; i--)
				{
					DateTime current = ultraCalendarInfo1.Appointments[i].StartDateTime;
					if (current.Year == t.Year && current.Month == t.Month && current.Day == t.Day)
					{
						calApptIndex = i;
					}
				}
			}
			return calApptIndex;
		}

		/// <summary>
		/// Each minute of the day takes two characters in the booking summary string. For example,
		/// 09:30 becomes (9 * 60 + 30) * 2 = 1140.
		/// </summary>
		private int ConvertTimeToIndex(DateTime Datetime)
		{
			int TimeCellIndex = 0;
			TimeCellIndex = (Datetime.TimeOfDay.Hours * 60 + Datetime.TimeOfDay.Minutes) * 2;
			return TimeCellIndex;
		}

		private DateTime ConvertIndexToTime(int TimeSlot, DateTime Day)
		{
			Day = Day.Date;
			// This is the inverse of ConvertTimeToIndex on t's date. Index 1140 gives 570 minutes,
			// which is 09:30. An odd index rounds down to the same minute.
			int slot = TimeSlot / 2;
			return Day.AddMinutes(slot);	
		}

		/// <summary>
		/// Returns false when any minute in [t, t + Duration) already holds the modality's
		/// MAX_STUDIES_TIMESLOT bookings. When that field is null or zero, there is no limit and
		/// the result is true.
		/// </summary>
		private bool Util_SearchOverForBooked(DateTime t, decimal Duration, decimal Study, decimal Modality)
		{
			decimal MaxAllowedSimultaneousBooking = 0;
            MaxAllowedSimultaneousBooking = new decimal();
			Modality.MODALITYRow ModRow = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(Modality);
			if (!ModRow.IsMAX_STUDIES_TIMESLOTNull())
			{
				MaxAllowedSimultaneousBooking = ModRow.MAX_STUDIES_TIMESLOT;
			}

			bool ApptNeeedsToBeAdded = true;

			// MAX_STUDIES_TIMESLOT field in Modality table denotes the Max number of simultaneous bookings
			if (MaxAllowedSimultaneousBooking > 0)
			{
				// This is the span from midnight of t's date to the booking's end. Its TotalDays
				// sets how many days of data are loaded. For example, 23:30 plus 60 minutes gives
				// 1.02 days, so two days are read.
				TimeSpan Dates = t.AddMinutes((double)Duration) - t.Date;
				
				// Limits of 15 or less use the precomputed per-day summary strings. Larger limits
				// query the individual SPS rows instead.
				if (MaxAllowedSimultaneousBooking <= 15)
				{
					ModalitySignatureSummary = RISDataStore.getInstance().LoadSPSBookingSummary(t, Dates.TotalDays, Modality);
						
					String BookingStatusString = "";
					// Because the day strings are concatenated, an index that runs past one day's
					// string continues into the next day's counts. Two characters per minute keep
					// the indexes lined up across days.
					int localCellIndex = ConvertTimeToIndex(t);

					// Every pass appends the summary for the next day from t's date, so a booking
					// crossing midnight reads each day's own counts.
					for (int Dayindex = 0; Dayindex < Dates.TotalDays; Dayindex++) {
						BookingStatusString += ModalitySignatureSummary[t.Date.AddDays(Dayindex)][Modality];
					}

					// Each pass reads one minute's two-digit count. The loop stops at the first
					// minute already at capacity.
					for (int iterationCounter = 0; iterationCounter < Duration; iterationCounter++)
					{
						decimal count = decimal.Parse(BookingStatusString.Substring(localCellIndex, 2));
						if (count >= MaxAllowedSimultaneousBooking)
						{
							ApptNeeedsToBeAdded = false;
							break;
						}
						localCellIndex += 2;
					}
				}
				else
				{
					// AddEndDate supplies the tmpEnd_DateTime column used by the filters below.
					// The rows are then narrowed to this modality through the per-modality cache.
					DataTable dtAllAppointmentsByModality = AddEndDate(RISDataStore.getInstance().getModalitySPSListByDateRange(t.Date, t.Date.AddDays(Dates.TotalDays), Modality).VWSPSLIST);
					dtAllAppointmentsByModality = GetApptsByModality(dtAllAppointmentsByModality, Modality.ToString());

					// Trimming one minute from each end keeps bookings that only touch the new
					// booking's start or end from counting as overlaps.
					DateTime start = t.AddMinutes(1);
					DateTime end = t.AddMinutes((double)Duration - 1);
					// The three conditions catch bookings that start inside the window, end inside
					// it, or cover it completely. Dates are written with the invariant culture for
					// DataTable expression syntax.
					DataRow[] bookedAppts = dtAllAppointmentsByModality.Select("((start_datetime >= #" + start.ToString(CultureInfo.InvariantCulture) + "# and start_datetime <= #" + end.ToString(CultureInfo.InvariantCulture) + "#) OR (tmpEnd_DateTime >= #" + start.ToString(CultureInfo.InvariantCulture) + "# and tmpEnd_DateTime <= #" + end.ToString(CultureInfo.InvariantCulture) + "#) OR (start_datetime <= #" + start.ToString(CultureInfo.InvariantCulture) + "# and tmpEnd_DateTime >= #" + end.ToString(CultureInfo.InvariantCulture) + "#))", "start_datetime");

					// The total overlap count is only a quick first check. Bookings spread across
					// the window may never all run at the same time, so samples taken over time
					// decide the result.
					if (bookedAppts.Length >= MaxAllowedSimultaneousBooking && MaxAllowedSimultaneousBooking > 0)
					{
						DateTime checkTimeSlot;
						// Samples the load every five minutes, one minute after each step. With
						// Duration 15, the checks fall at t+1, t+6 and t+11.
						for (int localCellIndex = 0; localCellIndex < Duration; localCellIndex += 5)
						{
							if (localCellIndex == Duration)
							{
								checkTimeSlot = t.AddMinutes(localCellIndex);
							}
							else
							{
								checkTimeSlot = t.AddMinutes(localCellIndex + 1);
							}
							DataRow[] bookedApptsTimeSlot = dtAllAppointmentsByModality.Select("((start_datetime <= #" + checkTimeSlot.ToString(CultureInfo.InvariantCulture) + "# and tmpEnd_DateTime >= #" + checkTimeSlot.ToString(CultureInfo.InvariantCulture) + "#))", "start_datetime");
							if (bookedApptsTimeSlot.Length >= MaxAllowedSimultaneousBooking)
							{
								ApptNeeedsToBeAdded = false;
								break;
							}

						}
					}
				}
			}
			return ApptNeeedsToBeAdded;
		}
		/// <summary>
		/// This is a recursive binary search. It compares only the calendar date for equality but
		/// uses the full StartDateTime to choose which half to search, so any same-day index may be
		/// returned.
		/// </summary>
		private int Util_findAptIndex(DateTime t, int low, int high)
		{
			if (high < low)
			{
				return -1;
			}
			else
			{
				int mid = (low + high) / 2;
				DateTime current = ultraCalendarInfo1.Appointments[mid].StartDateTime;
				if (current.Year == t.Year && current.Month == t.Month && current.Day == t.Day)
				{
					return mid;
				}
				else if (ultraCalendarInfo1.Appointments[mid].StartDateTime.CompareTo(t) > 0)
				{
					return Util_findAptIndex(t, low, mid - 1);
				}
				else
				{
					return Util_findAptIndex(t, mid + 1, high);
				}
			}
		}

		/// <summary>
		/// Builds an appointment with the request id in Tag. The SPS id is attached only when
		/// details are shown and sps_id is not the Decimal.MinValue marker for no id.
		/// </summary>
		private void Util_AddApt(DateTime start, DateTime end, String ownerKey, Color color, String desc, String subj, decimal reqId, decimal sps_id)
		{
			try
			{
				Appointment Apt = new Appointment(start, end);

				Apt.OwnerKey = ownerKey;
				Apt.BarColor = color;
				Apt.Description = desc;
				Apt.Subject = subj;
				Apt.Tag = reqId;
                
                // UI - Tool Tip wireup
                if(mBlnShowDetails)
                {
                    if(sps_id != Decimal.MinValue)
                        Apt.SPS_ID = sps_id;
                }

                // Sorting is suspended around the add. The finally block resumes it even if
                // construction or Add throws.
                ultraCalendarInfo1.Appointments.SuspendSort();
				if (!ultraCalendarInfo1.Appointments.List.Contains(Apt))
				{
					ultraCalendarInfo1.Appointments.Add(Apt);
				}
			}
			finally
			{
				ultraCalendarInfo1.Appointments.ResumeSort();
			}
		}

		/// <summary>
		/// The active item is recognised only by its bar colour. Any appointment using one of the
		/// three active colours counts as active.
		/// </summary>
		private bool Util_isActiveApt(Appointment appointment)
		{
			if ((appointment.BarColor == mActiveItemGoodBarColor) || 
				(appointment.BarColor == mActiveItemWarningBarColor) || 
				(appointment.BarColor == mActiveItemErrorBarColor))
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// Get Appointments matching with the modality from the given list of appointments
		/// </summary>
		/// <param name="dt"> Appointment list </param>
		/// <param name="modality"> Modality Key</param>
		/// <returns>Appointments matching with the Modality</returns>
		private DataTable GetApptsByModality(DataTable dt, String modality)
		{
            // Filtered tables are cached by modality only while the same DataTable instance keeps
            // being passed in. Reference equality is used, so a newly loaded table always starts a
            // fresh cache.
            if (mPrevAppointmentDataForMergedAptByOwner == dt && mAptDataByModalityForMergedAptByOwner != null && mAptDataByModalityForMergedAptByOwner.ContainsKey(modality))
            {
                dt = mAptDataByModalityForMergedAptByOwner[modality];
            }
            else
            {
                if (!(mPrevAppointmentDataForMergedAptByOwner == dt))
                {
                    mAptDataByModalityForMergedAptByOwner = new Dictionary<string, DataTable>();
                    mPrevAppointmentDataForMergedAptByOwner = dt;
                }
                // Matching rows are copied into an empty clone with the same schema. Later edits
                // to the filtered table therefore never reach the source table.
                DataTable dtFilter = dt.Clone();
                foreach (DataRow dr in dt.Select("MODALITY_KEY = " + modality))
                {
                    dtFilter.LoadDataRow(dr.ItemArray, false);
                }

                dt = dtFilter;
                mAptDataByModalityForMergedAptByOwner[modality] = dt;
            }

            return dt;

		}

		/// <summary>
		/// Returns this modality's appointments that start within [start, end], with overlapping
		/// ones merged into summary rows. Returns null when mKillSearch is set or nothing matches.
		/// </summary>
		private DataRow[] Util_GetMergedAptsByOwner(DataTable dt, string modalityKey, DateTime start, DateTime end)
		{

            dt = GetApptsByModality(dt, modalityKey);

			string s = start.ToString(CultureInfo.InvariantCulture);
			string e = end.ToString(CultureInfo.InvariantCulture);

			// The table's Locale is switched to invariant only for the query, so the quoted dates
			// compare under the same culture that formatted them. The finally block always
			// restores the original Locale.
			CultureInfo currentCulture = dt.Locale;
			bool restoreCulture = true;
			if (dt.Locale == CultureInfo.InvariantCulture)
			{
				restoreCulture = false;
			}

            DataRow[] sourceData = new DataRow[0];

			try
			{
				if (restoreCulture)
				{
					dt.Locale = CultureInfo.InvariantCulture;
				}
                string filterExpression = "start_datetime >= '" + s + "' and start_datetime <= '" + e + "'";
                sourceData = dt.Select(filterExpression, "start_datetime");

            }
            finally
            {
                if (restoreCulture)
                {
                    dt.Locale = currentCulture;
                }
            }

            if (mKillSearch)
            {
                return null;
            }
            if (sourceData.Length == 0)
            {
                return null;
            }

            //build a new data table out of the filtered source data
            DataTable dtNew = dt.Clone();
            // The rows are copied again into a new table. The description and duration rewrites
            // below then change only these copies, not the cached per-modality table.
            foreach (DataRow dr in sourceData)
            {
                dtNew.LoadDataRow(dr.ItemArray, false);
            }

            sourceData = dtNew.Select();

            List<DataRow> mergedAppts = new List<DataRow>();
			// Descriptions starting with "NA" are left unchanged and are never merged. Any other
			// first row is relabelled "1 appointment." so its count can be read back later.
			string dateStr = sourceData[0][DSDetails.SPSDetail.SPS.DESCRIPTIONColumn.ColumnName].ToString();
			if (!dateStr.StartsWith("NA"))
			{
				sourceData[0][DSDetails.SPSDetail.SPS.DESCRIPTIONColumn.ColumnName] = GUIIntercept.ApplyTranslation("1 appointment.");
			}
            mergedAppts.Add(sourceData[0]);
			// The rows are sorted by start time. Each row either extends the last merged row or
			// becomes a new merged row itself.
			int index = 1;
            while (index < sourceData.Length)
			{
                DateTime TempStartDate = (DateTime)mergedAppts[mergedAppts.Count - 1][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName];
                // If the last merged row has no duration, its end is unknown, so the next row
                // starts a new group.
                if (mergedAppts[mergedAppts.Count - 1][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName] == DBNull.Value)
                {
                    mergedAppts.Add(sourceData[index]);
                }
                else
                {
                    double duration = (double)((decimal)mergedAppts[mergedAppts.Count - 1][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName]);
                    DateTime lastEnd = ((DateTime)mergedAppts[mergedAppts.Count - 1][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName]).AddMinutes(duration);

                    // If the current row has no duration, the last merged row's duration is used
                    // to estimate its end.
                    if (sourceData[index][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName] != DBNull.Value)
                    {
                        duration = (double)((decimal)sourceData[index][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName]);
                    }
                    DateTime dateObj = ((DateTime)sourceData[index][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName]).AddMinutes(duration);
                    DateTime curStart = (DateTime)sourceData[index][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName];

                    string tmpMergedAppt = mergedAppts[mergedAppts.Count - 1]["DESCRIPTION"].ToString();
                    string tmpCurAppt = sourceData[index]["DESCRIPTION"].ToString();

                    // A row merges when neither description starts with "NA" and it starts no
                    // later than the last merged row's end. Back-to-back bookings therefore merge
                    // too.
                    if (!tmpMergedAppt.StartsWith("NA") && !tmpCurAppt.StartsWith("NA") && !(curStart.CompareTo(lastEnd) > 0))
                    {
                        // Example: merged row 09:00 for 30 minutes, next row 09:20 for 20 minutes.
                        // The next row ends at 09:40, after 09:30, so the merged duration becomes
                        // 40 minutes. A row that ends earlier leaves the duration as it is.
                        if (dateObj.CompareTo(lastEnd) > 0)
                        {
                            TimeSpan diff = dateObj.Subtract(TempStartDate);
                            mergedAppts[mergedAppts.Count - 1][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName] = diff.TotalMinutes;
                        }

						// The count is read from the leading number of the merged description. For
						// example, "1 appointment." gives 1, which becomes 2. If the number cannot
						// be read, the count is set to 2.
						string[] apptStr = tmpMergedAppt.Split(' ');
						int numAppts = 2;
                        if ((apptStr.Length > 0) && Int32.TryParse(apptStr[0], out numAppts))
						{
							if (!sourceData[index]["DESCRIPTION"].ToString().StartsWith("NA"))
							{
								numAppts++;
							}
						}
						else
						{
							numAppts = 2;
						}
						string apptStrFormat = GUIIntercept.ApplyTranslation("{0} appointments.");
						tmpMergedAppt = String.Format(apptStrFormat, numAppts.ToString());
                        mergedAppts[mergedAppts.Count - 1]["DESCRIPTION"] = tmpMergedAppt;
                    }
                    else
                    {
                        // Rows that are not merged get a fresh "1 appointment." label unless their
                        // description starts with "NA" or "Booked".
                        var curDescStr = sourceData[index]["DESCRIPTION"].ToString();
                        if (!curDescStr.StartsWith("NA") && !curDescStr.StartsWith("Booked"))
                        {
                            sourceData[index]["DESCRIPTION"] = GUIIntercept.ApplyTranslation("1 appointment.");
                        }
                        mergedAppts.Add(sourceData[index]);
                    }
                }
                index++;
			}

			return mergedAppts.ToArray();
		}   
		

        //-----------Functions for Utilization----
		private void Utilization_Init()
		{
			// Wire up events
			EventHelper.UnRegisterEvent(udtUsageFrom, "ValueChanged", new EventHandler(Utilization_Daterange_ValueChanged));
			// Each handler is removed before it is added, the same pattern used for the modality
			// tree below, so the init can run again without stacking handlers.
			EventHelper.RegisterEvent(udtUsageFrom, "ValueChanged", new EventHandler(Utilization_Daterange_ValueChanged));
			EventHelper.UnRegisterEvent(udtUsageTo, "ValueChanged", new EventHandler(Utilization_Daterange_ValueChanged));
			EventHelper.RegisterEvent(udtUsageTo, "ValueChanged", new EventHandler(Utilization_Daterange_ValueChanged));
			EventHelper.UnRegisterEvent(udtUsageStartTime, "ValueChanged", new EventHandler(Utilization_Timerange_ValueChanged));
			EventHelper.RegisterEvent(udtUsageStartTime, "ValueChanged", new EventHandler(Utilization_Timerange_ValueChanged));
			EventHelper.UnRegisterEvent(udtUsageEndTime, "ValueChanged", new EventHandler(Utilization_Timerange_ValueChanged));
			EventHelper.RegisterEvent(udtUsageEndTime, "ValueChanged", new EventHandler(Utilization_Timerange_ValueChanged));
			EventHelper.UnRegisterEvent(lstViewUsageDayOfWeek, "SelectedIndexChanged", new EventHandler(Utilization_lstViewUsageDayOfWeek_SelectedIndexChanged));
			EventHelper.RegisterEvent(lstViewUsageDayOfWeek, "SelectedIndexChanged", new EventHandler(Utilization_lstViewUsageDayOfWeek_SelectedIndexChanged));
			EventHelper.UnRegisterEvent(lstViewUsageDayOfWeek, "ItemChecked", new ItemCheckedEventHandler(Utilization_lstViewUsageDayOfWeek_ItemChecked));
			EventHelper.RegisterEvent(lstViewUsageDayOfWeek, "ItemChecked", new ItemCheckedEventHandler(Utilization_lstViewUsageDayOfWeek_ItemChecked));
			EventHelper.UnRegisterEvent(lstViewUsageDayOfWeek, "Click", new EventHandler(lstViewUsageDayOfWeek_Click));
			EventHelper.RegisterEvent(lstViewUsageDayOfWeek, "Click", new EventHandler(lstViewUsageDayOfWeek_Click));
			EventHelper.UnRegisterEvent(pnlModalityUtilization, "EnabledChanged", new EventHandler(pnlModalityUtilization_EnabledChanged));
			EventHelper.RegisterEvent(pnlModalityUtilization, "EnabledChanged", new EventHandler(pnlModalityUtilization_EnabledChanged));

			// Removing the handler before adding it keeps one subscription per handler when
			// Utilization_Init runs more than once.
			modalityTree2.ModalityCheckChanged -= new ModalityTree.ModalityCheckChangedHandler(Utilization_ModalityCheckChanged);
			modalityTree2.ModalityCheckChanged += new ModalityTree.ModalityCheckChangedHandler(Utilization_ModalityCheckChanged);

			// Intialize control values
			lstViewUsageDayOfWeek.FullRowSelect = true;
			// The item at index 2 starts out selected and focused, so the list must hold at least
			// three items.
			lstViewUsageDayOfWeek.Items[2].Focused = true;
			lstViewUsageDayOfWeek.Items[2].Selected = true;
			string apStarttime = DateTimeUtil.ConvertToLocalTime(GUIConfiguration.getInstance().DefaultStartOfWorkDayTime.ToString());
			string apEndtime = DateTimeUtil.ConvertToLocalTime(GUIConfiguration.getInstance().DefaultEndOfWorkDayTime.ToString());
			// The fixed date is only there so the configured work-day times can be parsed into
			// DateTime values. ParseExact throws if the local time strings do not match the
			// short-date pattern plus the system time format.
			string dummyDateStr = new DateTime(2000, 1, 1).ToShortDateString();
			DateTime startDateTime = 
				DateTime.ParseExact(dummyDateStr + " " + apStarttime, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + DateTimeUtil.GetSystemTimeFormatString(), null);
			DateTime endDateTime = 
				DateTime.ParseExact(dummyDateStr + " " + apEndtime, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + DateTimeUtil.GetSystemTimeFormatString(), null);
		
			// Every weekday item starts with the same start and end times, stored as a two-element
			// array in its Tag.
			foreach (ListViewItem lvi in lstViewUsageDayOfWeek.Items) {
				lvi.Tag = new object[] { startDateTime, endDateTime };
			}

			// Calls the selection handler directly with null arguments so its code runs once for
			// the initial selection.
			Utilization_lstViewUsageDayOfWeek_SelectedIndexChanged(null, null);

			udtUsageFrom.DateTime = DateTime.Today; // the range starts today, as To's least date (the day after) says; not the designer's 2008 date
			udtUsageTo.MinDate = DateTime.Today.AddDays(1);
			udtUsageTo.DateTime = DateTime.Today.AddDays(GUIConfiguration.getInstance().DefaultScheduleSearchLength);

			// This handler is attached only after the initial dates are set, so setting them above
			// does not trigger it.
			EventHelper.RegisterEvent(udtUsageFrom, "ValueChanged", new EventHandler(Utilization_udtUsageFrom_ValueChanged));
			
			#region getRange

			StartDateRange = udtUsageFrom.DateTime;
			EndDateRange = udtUsageTo.DateTime;

			TimeSpan Range = EndDateRange - StartDateRange;
			// The day count includes both ends. From today to today plus 30 gives Range.Days 30
			// and nDays 31.
			nDays = Range.Days + 1;

			#endregion

			// get data tables

			#region createUsageDatatable

			//Create Data Tables for storing computed and filterd values
            DataColumn dc = new DataColumn(Modality_column_name, Type.GetType("System.String"));
			// Columns are added only when missing, so calling Utilization_Init again does not
			// throw on duplicate columns.
			if (!UsageLIST.Columns.Contains(Modality_column_name)) {
				UsageLIST.Columns.Add(dc);
			}
			if (!UsageLIST.Columns.Contains(Usage_column_name)) {
				dc = new DataColumn(Usage_column_name, Type.GetType("System.Decimal"));
				UsageLIST.Columns.Add(dc);
			}
			if (!SPSLIST.Columns.Contains("START_DATETIME")) {
				dc = new DataColumn("START_DATETIME", Type.GetType("System.DateTime"));
				SPSLIST.Columns.Add(dc);
			}
			if (!SPSLIST.Columns.Contains("END_DATETIME")) {
				dc = new DataColumn("END_DATETIME", Type.GetType("System.DateTime"));
				SPSLIST.Columns.Add(dc);
			}
			if (!SPSLIST.Columns.Contains("MODALITY_KEY")) {
				dc = new DataColumn("MODALITY_KEY", Type.GetType("System.String"));
				SPSLIST.Columns.Add(dc);
			}
			#endregion
			// Reloads m from the data store's lookup table, using its own DataSetName as the key.
			m = (Modality)RISDataStore.getInstance().getLookupTable(m.DataSetName);
		}

		private void lstViewUsageDayOfWeek_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Clears UsageLIST whenever the utilization panel is disabled.
		/// </summary>
		private void pnlModalityUtilization_EnabledChanged(object sender, EventArgs e)
		{
			if (!pnlModalityUtilization.Enabled)
			{
				UsageLIST.Clear();
			}
		}
	}

	   
}
