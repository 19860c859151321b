/*
 * Works out which scheduling modalities apply to the loaded procedure steps, orders the calendar's
 * owners by how well each modality matches those steps, and builds per-day availability summaries
 * for the month view tooltips. Modality lists come from the modality schedule rows of the current
 * schedule group, narrowed by the modalities checked in the modality tree and by modality open and
 * close dates. Month view scrolls and day tooltips lead to DoGetDaySummaryInfoImp, which loads
 * booking summaries and then has PopulateMergedUnavailable fill a per-day cache that the tooltips
 * are built from. The background-colour lookup and the list of valid colours are shared by the
 * span walks in PopulateMergedUnavailable and IsValidColour.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.Datastore;

using Infragistics.Win.UltraWinCalendarCombo;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinEditors;
using Velneto.RISr2.Lib;

using Velneto.RISr2.UI;
using Velneto.RISr2.Lib.util;
using r2 = Velneto.RISr2.Lib;
using static Velneto.RISr2.Lib.util.EventHelper;
using System.Text;
using System.Collections;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
	public partial class AppointmentCalendarCtr : UserControl
	{
		#region Properties
		List<decimal> Modalities_getListOfValidModalityDecimalsBySPSCodeKey(decimal spsCodeKey)
		{
			// Also stores the picker's schedule group data in the mMsg field, so later readers of
			// mMsg see this data set.
			mMsg = Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr.mModalityScheduleGroup;
			var modality = Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr.mModality;
			var msgKey = SchedulingSettingsState.ModalityScheduleGroupKey;
			var returnList = new List<decimal>();
			var checkedModalities = GetAllActiveModalitiesFromModalityTree();
			// Schedule rows must pass every filter: a valid modality, the current schedule group,
			// the requested SPS code, and a modality that is checked in the tree.
			var MODALITY_SCHEDULE_ROWS = mMsg.MODALITY_SCHEDULE.Cast<ModalityScheduleGroup.MODALITY_SCHEDULERow>().Where(row => SchedulingSettingsState.IsValidModality(row.MODALITY_KEY) && row.MODALITY_SCHEDULE_GROUP_KEY == SchedulingSettingsState.ModalityScheduleGroupKey && row.SPS_CODE_KEY == spsCodeKey
				&& checkedModalities.Contains(row.MODALITY_KEY)
			).ToArray();

			foreach (var row in MODALITY_SCHEDULE_ROWS)
			{
				var row2 = modality.MODALITY.FindByMODALITY_KEY(row.MODALITY_KEY);
				// The modality must be active and allow scheduling. A null open date counts as
				// already open and a null close date counts as never closing; the close date must
				// be strictly later than now.
				if (row2.ACTIVE == "Y" && row2.ALLOW_SCHEDULING == "Y"
					&& (row2.IsOPEN_DATENull() || row2.OPEN_DATE <= DateTime.Now)
					&& (row2.IsCLOSE_DATENull() || row2.CLOSE_DATE.CompareTo(DateTime.Now) > 0))
				{
					bool shouldAdd = true;

					// In OneToN mode, owners are keyed by the index of a template identifier in
					// KeyModalityTemplateMap rather than by modality key. The identifier's first
					// ';'-separated field is the modality key; for example, an identifier "12;x"
					// at index 3 maps modality 12 to owner "3". If no identifier matches,
					// shouldAdd stays true and the modality is left out.
					if (OneToN)
					{
						var ownerId = "";
						// which one in the list has this modality?
						foreach (String ownerIdentifer in SPSToModalityTemplateDict[spsCodeKey.ToString()])
						{
							decimal keyAsInt = decimal.Parse(ownerIdentifer.Split(';')[0]);
							if (keyAsInt == row2.MODALITY_KEY)
							{
								ownerId = KeyModalityTemplateMap.FindIndex(s => s == ownerIdentifer).ToString();
								shouldAdd = !(ultraCalendarInfo1.Owners[ownerId].Visible);
								break;
							}
						}
					}
					else
					{
						shouldAdd = !(ultraCalendarInfo1.Owners[row2.MODALITY_KEY.ToString()].Visible);
					}

					// Only modalities whose owner is currently visible are kept. The Contains
					// check removes duplicates, because several schedule rows can name the same
					// modality.
					if (!shouldAdd && !returnList.Contains(row.MODALITY_KEY))
					{
						returnList.Add(row.MODALITY_KEY);
					}
				}
			}

			return returnList;
		}

		/// <summary>
		/// Gives the same keys as the decimal version, in the same order, as strings to match owner
		/// keys.
		/// </summary>
		List<string> Modalities_getListOfValidModalitiesBySPSCodeKey(decimal spsCodeKey)
		{
			var modList = Modalities_getListOfValidModalityDecimalsBySPSCodeKey(spsCodeKey);
			var list = new List<string>();
			foreach (var i in modList)
			{
				list.Add(i.ToString());
			}

			return list;
		}

		/// <summary>
		/// Returns null when there are no SPS rows. Otherwise modality types are taken in sorted
		/// order, and SortModalityTypeByPriority appends their owners to one list. With location
		/// sorting on, that pass runs once per organisation, ordered by its location string, using
		/// only that organisation's valid modality keys.
		/// </summary>
		public ArrayList Modalities_GetModalitiesSortedByPriority()
		{
			var lstModKeys = Modalities_getListOfValidModalities();
			var spsRows = this.mSpsDetail.Tables["SPS"].Select();
			if (spsRows == null || spsRows.Length == 0)
			{
				return null;
			}

			var spsCodes = spsRows.Select(row => (decimal)row[this.mSpsDetail.SPS.SPS_CODE_KEYColumn]).ToList();
			var modalitesIndexedByType = Modalities_GetModalitesIndexedByType();
			List<Owner> orderedListOfOwners = new List<Owner>();

			if (this.sortByLocationRoomToolStripMenuItem.Checked)
			{
				var modalitesIndexedByOrgKey = Modalities_GetModalitesIndexedByOrgKey();
				var orgKeysSortedByOrgString = modalitesIndexedByOrgKey.Keys
					.OrderBy(key => Velneto.RISr2.r2Common.Utils.DataSet.ModalityLocation.GetStringForOrg(key))
					.ToList();

				foreach (var orgKey in orgKeysSortedByOrgString)
				{
					var unsortedModalityTypes = new ArrayList(modalitesIndexedByType.Keys);
					unsortedModalityTypes.Sort();

					var orgIndexedModalityKeys = modalitesIndexedByOrgKey[orgKey]
						.Where(k => lstModKeys.Contains(k.ToString())).Select(k => k.ToString())
						.ToList();
					foreach (string modalityType in unsortedModalityTypes)
					{
						SortModalityTypeByPriority(orderedListOfOwners, modalitesIndexedByType, modalityType, orgIndexedModalityKeys, spsCodes);
					}
				}

			}
			else
			{
				var unsortedModalityTypes = new ArrayList(modalitesIndexedByType.Keys);
				unsortedModalityTypes.Sort();

				foreach (string modalityType in unsortedModalityTypes)
				{
					SortModalityTypeByPriority(orderedListOfOwners, modalitesIndexedByType, modalityType, lstModKeys, spsCodes);
				}
			}

			return new ArrayList(orderedListOfOwners);
		}

		/// <summary>
		/// Moves owners into position by swapping, starting at index 1. Every owner of each listed
		/// modality is moved, so a modality with several owners takes up consecutive slots.
		/// </summary>
		private void SortOwners(ArrayList orderedListOfOwners)
		{
			int idx = 1;
			foreach (Owner key in orderedListOfOwners)
			{
				var listOfOwners = GetOwnersByModality(decimal.Parse(key.Key));
				foreach (Owner owner in listOfOwners)
				{
					int oldIndex = this.ultraCalendarInfo1.Owners.IndexOf(owner.Key);
					try
					{
						Owner o1 = (Owner)this.ultraCalendarInfo1.Owners.GetItem(oldIndex);
						Owner o2 = (Owner)this.ultraCalendarInfo1.Owners.GetItem(idx);
						if (o1 != o2)
						{
							this.ultraCalendarInfo1.Owners.SwapOwners(o1, o2);
						}
					}
					catch
					{
						// ignore.  It was not there to be moved.
					}
					// The index advances even when the swap failed, so the slot stays reserved for
					// that owner.
					idx += 1;
				}
			}
		}

		/// <summary>
		/// Only owners of this type whose key is in lstModKeys are ranked. ToDictionary throws if
		/// two such owners share a key.
		/// </summary>
		private void SortModalityTypeByPriority(List<Owner> orderedListOfOwners, Hashtable arrayOfOwnersByType, string modalityType, List<string> lstModKeys, List<decimal> spsCodes)
		{
			var msg = Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr.mModalityScheduleGroup;
			List<Scheduling.DataModel.SearchDM.ModalityIdentifier> modalities = new List<Scheduling.DataModel.SearchDM.ModalityIdentifier>();
			List<Owner> owners = (List<Owner>)arrayOfOwnersByType[modalityType];
			var ownersByModKey = owners.Where(o => lstModKeys.Contains(o.Key)).Select(o => new KeyValuePair<decimal, String>(decimal.Parse(o.Key), o.Name));
			var modalityDict = ownersByModKey.ToDictionary(m => m.Key, m => m.Value.ToString());

			// Builds the value list for the IN filter; for example, codes 5 and 7 give "(5,7)".
			string spsCodeString = $"({ String.Join(",", spsCodes)})";
			ModalityScheduleGroup.MODALITY_SCHEDULERow[] target;

			Velneto.RISr2.Datastore.WebReference.Modality mod = new Velneto.RISr2.Datastore.WebReference.Modality();
			mod = (Velneto.RISr2.Datastore.WebReference.Modality)Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTable(mod.DataSetName);
			
			foreach (decimal key in modalityDict.Keys.Distinct())
			{
				var msgKey = SchedulingSettingsState.ModalityScheduleGroupKey;
				// A priority of -1 excludes a schedule row, so that SPS code neither counts toward
				// the match count nor adds to the priority sum.
				target = (ModalityScheduleGroup.MODALITY_SCHEDULERow[])(msg.MODALITY_SCHEDULE.Select($"{msg.MODALITY_SCHEDULE.SPS_CODE_KEYColumn} IN {spsCodeString} " +
					$"and {msg.MODALITY_SCHEDULE.MODALITY_KEYColumn} = {key.ToString()} " +
					$"and {msg.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn} = {msgKey} " +
					$"and {msg.MODALITY_SCHEDULE.PRIORITYColumn} <> -1"));

				var _taretRow = (Velneto.RISr2.Datastore.WebReference.Modality.MODALITYRow[])mod.MODALITY.Select(String.Format("{0}={1}", mod.MODALITY.MODALITY_KEYColumn.ColumnName, key));
				var modalityName = modalityDict[key];
				var pri = target.Select(v => v.PRIORITY).Sum();
				modalities.Add(new Scheduling.DataModel.SearchDM.ModalityIdentifier
				{
					Key = key,
					Priority = (int)pri,
					SpsCount = target.Length,
					Name = modalityName
				});
			}

			// Modalities that match more of the loaded SPS codes come first, then those with a
			// lower priority sum, then by name. For example, A (2 codes, sum 5), B (2 codes, sum
			// 3) and C (1 code) are ordered B, A, C.
			modalities = modalities.OrderByDescending((a) => a.SpsCount).ThenBy(a => a.Priority).ThenBy(a => a.Name).ToList();

			foreach (Scheduling.DataModel.SearchDM.ModalityIdentifier modality in modalities)
			{
				// Owners are fetched again from the unfiltered type list, so every owner with this
				// modality key is appended.
				var targetOwners = ((List<Owner>)arrayOfOwnersByType[modalityType]).Where(v => v.Key == modality.Key.ToString()).ToArray();
				foreach (Owner o in targetOwners)
				{
					orderedListOfOwners.Add(o);
				}
			}
		}

		/// <summary>
		/// Groups the keys of active modalities that allow scheduling by their organisation
		/// structure key. Unlike the checks above, it does not look at open or close dates.
		/// </summary>
		private Dictionary<decimal, List<decimal>> Modalities_GetModalitesIndexedByOrgKey()
		{
			Dictionary<decimal, List<decimal>> modalitiesHash = new Dictionary<decimal, List<decimal>>();

			Velneto.RISr2.Datastore.WebReference.Modality m = new Velneto.RISr2.Datastore.WebReference.Modality();
			m = (Velneto.RISr2.Datastore.WebReference.Modality)Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTable(m.DataSetName);
			foreach(Velneto.RISr2.Datastore.WebReference.Modality.MODALITYRow row in m.MODALITY.Rows)
			{
				if(row.ACTIVE == "Y" && row.ALLOW_SCHEDULING == "Y")
				{
					decimal modalityOrgKey = row.ORG_STRUCTURE_KEY;
					if(!modalitiesHash.ContainsKey(modalityOrgKey))
					{
						modalitiesHash[modalityOrgKey] = new List<decimal>();
					}

					modalitiesHash[modalityOrgKey].Add(row.MODALITY_KEY);
				}
			}

			return modalitiesHash;
		}

		private List<decimal> GetSPSCodes()
		{
			List<decimal> ret = new List<decimal>();

			decimal noneKey = -1;
			decimal noneSpsID = -1;

			foreach (SPSDetail.SPSRow spsRow in this.mSpsDetail.SPS)
			{
				// Deleted rows are skipped because reading columns of a deleted DataRow throws.
				if (spsRow.RowState == DataRowState.Deleted)
				{
					continue;
				}

				ret.Add(spsRow.SPS_CODE_KEY);

				//identify the none type SPS record
				SPSDetail.SPS_ITEMRow[] itemRows = spsRow.GetSPS_ITEMRows();
				if (itemRows == null || itemRows.Length == 0 || (itemRows.Length == 1 && (decimal)itemRows[0][Velneto.RISr2.Datastore.DSDetails.SPSDetail.SPS_ITEM.PROCEDURE_CODE_KEYColumn.ColumnName] == 999999999))
				{
					noneKey = spsRow.SPS_CODE_KEY;
					noneSpsID = spsRow.SPS_ID;
				}
			}

			return ret;
		}

		public List<decimal> GetAllActiveModalitiesFromModalityTree()
		{
			// The tree returns keys as strings. decimal.Parse throws if any of them is not
			// numeric.
			return modalityTree1.GetAllActiveModalities().Select(s => decimal.Parse(s)).ToList();
		}
		#endregion Properties

		private void MonthView_Init()
		{
			// Need to display Appointment end time.  We have no other way to see the end time.
			this.ultraMonthViewSingle1.ActivityDisplayStyle = Infragistics.Win.UltraWinSchedule.ActivityDisplayStyleEnum.TextOnly;
			this.ultraMonthViewSingle1.AppointmentEndTimeVisible = true;
		}

		private void MonthView_LoadPatientData()
		{
			// Unregistering first keeps the handler attached only once when patient data is loaded
			// repeatedly.
			UnRegisterEvent(this.ultraMonthViewSingle1, "AfterScroll", new AfterScrollEventHandler(this.MonthView_ultraMonthViewSingle1_AfterScroll));
			RegisterEvent(this.ultraMonthViewSingle1, "AfterScroll", new AfterScrollEventHandler(this.MonthView_ultraMonthViewSingle1_AfterScroll));
		}

		private void MonthView_ultraMonthViewSingle1_AfterScroll(object sender, AfterScrollEventArgs e)
		{
			// Small scroll steps are ignored and do not trigger a summary reload.
			if (e != null && e.ScrollAction == ScrollEventType.SmallIncrement)
			{
				return;
			}

			if (blnFirstLoad)
			{
				InitListOfValidColours();
				blnFirstLoad = false;
			} 

			// With no valid colours, no span could ever count as free, so nothing is computed.
			if (lstOfValidColours.Count == 0)
			{
				return;
			}

			// Debounces scrolling. The first scroll fires after 1 ms. Each later scroll disposes
			// the pending timer and starts a new 400 ms one, so only the last scroll in a burst
			// triggers a load.
			int delay = 400;
			if (tmrDelayMonthViewSummaryInfo == null)
			{
				delay = 1;
			}
			else
			{
				tmrDelayMonthViewSummaryInfo.Dispose();
			}

			tmrDelayMonthViewSummaryInfo = new Timer();

			tmrDelayMonthViewSummaryInfo.Interval = delay;
			tmrDelayMonthViewSummaryInfo.Tick += new EventHandler(tmrDelayMonthViewSummaryInfo_Tick);
			tmrDelayMonthViewSummaryInfo.Enabled = true;
			tmrDelayMonthViewSummaryInfo.Start();
		}

		private void tmrDelayMonthViewSummaryInfo_Tick(object sender, System.EventArgs e)
		{
			// Nothing is done while the control is not on a form. The timer is disabled on the
			// first tick so that each scroll loads only once.
			if (FindForm() == null) return;

			tmrDelayMonthViewSummaryInfo.Enabled = false;

			DateTime dateTime = ultraMonthViewSingle1.FirstVisibleDay.Date;

			Cursor.Current = Cursors.WaitCursor;

			try
			{
				int nDays = -1;
				if (ToolStripMnubtnDay.Checked) //day
				{
					nDays = 0;
				}
				else
				{
					// 35 days covers five full weeks from the first visible day. In day mode nDays
					// is 0, so the summaries are loaded but the per-day loop in
					// DoGetDaySummaryInfoImp does not run.
					nDays = 35;
				}
				DoGetDaySummaryInfoImp(dateTime, nDays);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void MonthView_calDayPick_BeforeDisplayDayToolTip(object sender, DayToolTipEventArgs e)
		{
			// 1. Don't generate a tooltip if the user has entered a Note.  We will display the note instead.
			//    If we did compute the free space tooltip, it would always be the full day.
			//
			if (PrevNoteExists(e))
			{
				return;
			}

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// Builds the summary for just the hovered day.
				DoGetDaySummaryInfoImp(e.Date, 1);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		private void StartThreadLoad(DateTime dateTime, int nDays)
		{
		}

		private void DoGetDaySummaryInfoImp(DateTime dateTime, int nDays)
		{
			InitListOfValidColours();
			// Loads the modality booking signatures for the whole range in one call.
			// PopulateMergedUnavailable reads them later by day and modality key.
			ModalitySignatureSummary = RISDataStore.getInstance().LoadSPSBookingSummary(dateTime.Date, nDays, Modalities_getListOfValidModalityDecimals());

			// load resource booking if there is any attached resource referenced on SPS
            SPSDetail.SPS_PERSON_REFERENCERow[] referenceRows = (SPSDetail.SPS_PERSON_REFERENCERow[])this.mSpsDetail.SPS_PERSON_REFERENCE.Select();
			
			// Resource bookings are loaded only when the SPS has person references. Rows missing a
			// resource ID or reference type are skipped, and the converted person keys are
			// de-duplicated.
			if (referenceRows.Length > 0)
			{
				List<decimal> resourceIDKeyList = new List<decimal>();
				foreach (SPSDetail.SPS_PERSON_REFERENCERow row in referenceRows)
				{
					if (row.IsNull(TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY) || row.IsNull(TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY))
					{
						continue;
					}

					ConvertResourceIDKeytoPersonKey converter = new ConvertResourceIDKeytoPersonKey();
					decimal personKey = (decimal)converter.Convert(row.RESOURCE_ID_KEY);
					if (!resourceIDKeyList.Contains(personKey))
					{
						resourceIDKeyList.Add(personKey);
					}
				}
				ResourceSignatureSummary = RISDataStore.getInstance().LoadResourceBookingSummary(dateTime.Date, nDays, resourceIDKeyList);
			}

			// Days that already have a note are skipped, so the note is shown instead of a
			// summary.
			for (int i = 0; i < nDays; i++)
			{
				if (PrevNoteExists(dateTime))
				{
					dateTime = dateTime.AddDays(1);
					continue;
				}

				PopulateMergedUnavailable(dateTime);
				// The lookup depends on PopulateMergedUnavailable having stored this day's entry
				// under the same start-of-day key.
				List<DateSpan> dayFreeTime = mCacheOfUnavailableSlotsByDayForAllVisibleModalities[DT_MakeStartOfDay(dateTime)];
				SetSummaryTooltip(dateTime, dayFreeTime);
				dateTime = dateTime.AddDays(1);
			}
		}

		private void UpdateDisplayFromThreadData(object sender, System.EventArgs e)
		{
		}

		private void PopulateMergedUnavailable(DateTime dateTime)
		{
			dateTime = DT_MakeStartOfDay(dateTime);
			// A day is computed once and then served from the cache. The cache is not cleared
			// here, so later changes to owners or signatures do not affect a day that is already
			// cached.
			if (mCacheOfUnavailableSlotsByDayForAllVisibleModalities.ContainsKey(dateTime))
			{
				return;
			}
			// create a date span that covers the entire day
			List<DateSpan> mergedUnavailable = new List<DateSpan>();
			// The starting span covers the whole day, from 00:00:00 to 23:59:59. Each owner's free
			// time then narrows it through intersection.
			DateTime endOfDay = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 23, 59, 59);
			mergedUnavailable.Add(new DateSpan(dateTime, endOfDay));

			string summaryForModality = "";
			foreach (Owner owner in this.calTimeSlots.CalendarInfo.Owners)
			{
				if (owner.Key != "{unassigned_owner}")
				{
					decimal modalityKey = decimal.Parse(owner.Key);

					if (this.ListofModalitiesofCurrentLoadedSPSData.Contains(modalityKey))
					{
						// by default, we are unavailable if nothing found by summary
						if (ModalitySignatureSummary.ContainsKey(dateTime) && ModalitySignatureSummary[dateTime].ContainsKey(modalityKey))
						{
							summaryForModality = ModalitySignatureSummary[dateTime][modalityKey];
						}
						else
						{
							summaryForModality = BlankSignature;
						}

						List<DateSpan> dayFreeTimeForModality = new List<DateSpan>();
						// Once the merged list is empty, the remaining owners are skipped.
						if (mergedUnavailable.Count == 0)
						{
							break;
						}

						DateTime start = mergedUnavailable[0].Start;
                        DateTime last = mergedUnavailable[mergedUnavailable.Count - 1].End;
                        // Walks the blocks returned by the colour lookup, from the first merged
                        // start to the last merged end. Blocks whose colour is not in the valid
                        // list are recorded as spans for this modality.
                        while (start.CompareTo(last) < 0)
						{
							DateTime end = dateTime;

							Color colofBackground = calTimeSlots_SetupBackgroundColor(null, owner.Key, start, out end);

							if (!lstOfValidColours.Contains(colofBackground))
							{
								DateTime time = new DateTime(start.Year, start.Month, start.Day, start.Hour, start.Minute, start.Second);
								if (time.CompareTo(end) != 0)
								{
									dayFreeTimeForModality.Add(new DateSpan(time, end));
								}
							}

							// Moving a zero-length block forward by 1 ms keeps the walk from
							// looping forever on the same instant.
							if (start.Equals(end))
							{
								end = end.AddMilliseconds(1);
							}
							start = end;
							// If start lies inside a merged span, it stays where it is. If it lies
							// in a gap before the next span, it jumps to that span's start; after
							// the last span, the next start is the end of the day.
							for (int i = 0; i < mergedUnavailable.Count; i++)
							{
								DateSpan loopDate = mergedUnavailable[i];
								DateTime nextStart = endOfDay;
								if ((i + 1) < mergedUnavailable.Count)
								{
									nextStart = mergedUnavailable[i + 1].Start;
								}
								if (loopDate.Start.CompareTo(start) < 0 && loopDate.End.CompareTo(start) > 0)
								{
									break;
								}
								if (loopDate.End.CompareTo(start) < 0 && nextStart.CompareTo(start) > 0)
								{
									start = nextStart;
									break;
								}
							}
						}

						// Removing zeros tells whether any field is non-zero; an all-zero
						// signature adds no spans.
						string summary = summaryForModality.Replace("0", "");
						if (summary.Length > 0)
						{
							// The signature is a series of two-digit numeric fields. Each run of
							// non-zero fields becomes a span; for example, "00030400" gives fields
							// 00, 03, 04 and 00, and the run from i=2 to end=6 becomes
							// ConvertIndexToTime(2)..ConvertIndexToTime(6). Setting i to end and
							// adding 2 skips the zero field that ended the run.
							for (int i = 0; i < summaryForModality.Length; i += 2)
							{
								decimal val = decimal.Parse(summaryForModality.Substring(i, 2));
								if (val > 0)
								{
									int end = i + 2;
									while (end < summaryForModality.Length && decimal.Parse(summaryForModality.Substring(end, 2)) > 0)
									{
										end += 2;
									}
									dayFreeTimeForModality.Add(new DateSpan(ConvertIndexToTime(i, dateTime), ConvertIndexToTime(end, dateTime)));
									i = end;
								}
							}
						}
						// update mergedUnavailable
						mergedUnavailable = Intersect(mergedUnavailable, dayFreeTimeForModality);

						// Merges neighbouring spans, assuming they are ordered by start time. A
						// span that falls inside the previous one is dropped, and one that
						// overlaps or touches it is joined: [9:00-10:00] and [9:30-11:00] become
						// [9:00-11:00]. The i-- makes the same index be checked against its new
						// neighbour.
						for (int i = 0; i + 1 < mergedUnavailable.Count; i++)
						{
							DateSpan item1 = mergedUnavailable[i];
							DateSpan item2 = mergedUnavailable[i + 1];
							if (item1.End >= item2.End)
							{
								mergedUnavailable.RemoveAt(i + 1);
								i--;
							}
							else if (item1.End >= item2.Start)                        
							{
                                item1.End = item2.End;
								mergedUnavailable.RemoveAt(i + 1);
								i--;

							}
						}
					}
				}
			}
			this.mCacheOfUnavailableSlotsByDayForAllVisibleModalities[dateTime] = mergedUnavailable;
		}

		/// <summary>
		/// Walks the colour blocks from startSearch until EndOfSearch or the end of the day. It
		/// adds up the minutes of consecutive valid-coloured blocks and resets the total at any
		/// other colour. It returns true once the total reaches minDur; for example, with minDur 30
		/// and valid blocks of 10, 15 and 10 minutes, the total goes 10, 25, 35 and it returns
		/// true.
		/// </summary>
		private bool IsValidColour(string modalityKey, DateTime startSearch, DateTime EndOfSearch, int minDur)
		{
			// validate the white space is within the minimum time requested and that none of it is colored..
			DateTime end = DateTime.MinValue;
			DateTime endOfDay = new DateTime(startSearch.Year, startSearch.Month, startSearch.Day, 23, 59, 59);
			int dur = 0;

			while (end.CompareTo(endOfDay) < 0 && startSearch.CompareTo(EndOfSearch) < 0)
			{
				Color colofBackground = this.calTimeSlots_SetupBackgroundColor(null, modalityKey, startSearch, out end);
				if (!lstOfValidColours.Contains(colofBackground)) 
				{
					dur = 0;
				}
				else
				{
					// The whole block is counted, even the part that runs past EndOfSearch.
					dur += (int)(end.Subtract(startSearch)).TotalMinutes;
				}
				startSearch = end;

				if (dur >= minDur)
				{
					return true;
				}
			}

			return false;
		}
		}
	}
