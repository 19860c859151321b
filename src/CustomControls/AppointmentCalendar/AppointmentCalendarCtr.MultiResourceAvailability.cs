/*
 * Computes the free time spans of one or more resources on a single day for the appointment
 * calendar. It builds candidate spans from the weekday's schedule-template items, then removes
 * booked slots and "unavailable" exceptions in ReduceAvailablityBasedOnSPSList, which works on the
 * lists in place. The multi-person path merges "available" exceptions into the spans and returns
 * one list per key. The single-person path memoises its result in cacheResourceAvailablity.
 * isStillInPreviousTimeBlock reads the previous-block fields (prevColor, prevTimeOfDay,
 * prevModalityKey, endOfColor) that CacheTimeSlotEntry writes. Further helpers intersect or merge
 * span lists, decide whether procedure codes need resource assignments, and group studies by
 * schedule template.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTree;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Utils.DataSet;
using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using log4net;
using Scheduling.DataModel.SearchDM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
	public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
	{
		/// <summary>
		/// Returns a list parallel to personKeys, whose item i holds the spans for personKeys[i]. A
		/// schedule row matches when it has no location and none is requested, or when its location
		/// equals the requested one. When a location is requested, a row with no location also
		/// matches. A row that has a location never matches a request without one.
		/// </summary>
		private List<List<DateSpan>> GetMultipleResourceAvailabilityForMultiRes(List<decimal> personKeys, decimal spsCodeKey, DateTime timeOfDay, decimal? location)
		{
			List<List<DateSpan>> result = new List<List<DateSpan>>();
			ResourceSchedule resourceSchedule = ProcedureCodePickerCtr.mResourceSchedule;
			ResourceSchedule filteredSchedule = new ResourceSchedule();
			// Matching rows are copied into a separate ResourceSchedule by ItemArray, so the
			// per-person scan below works on the copies and adds no rows to the shared table.
			for (int i = 0; i < resourceSchedule.RESOURCE_SCHEDULE.Rows.Count; i++)
			{
				ResourceSchedule.RESOURCE_SCHEDULERow scheduleRow = resourceSchedule.RESOURCE_SCHEDULE[i];
				if (personKeys.Contains(scheduleRow.RESOURCE_PERSON_KEY) && spsCodeKey == scheduleRow.SPS_CODE_KEY && ((!location.HasValue && scheduleRow.IsRESOURCE_LOCATION_KEYNull()) || (location.HasValue && !scheduleRow.IsRESOURCE_LOCATION_KEYNull() && scheduleRow.RESOURCE_LOCATION_KEY == location.Value) || (location.HasValue && scheduleRow.IsRESOURCE_LOCATION_KEYNull())))
				{
					ResourceSchedule.RESOURCE_SCHEDULERow copiedRow = filteredSchedule.RESOURCE_SCHEDULE.NewRESOURCE_SCHEDULERow();
					copiedRow.ItemArray = scheduleRow.ItemArray;
					filteredSchedule.RESOURCE_SCHEDULE.AddRESOURCE_SCHEDULERow(copiedRow);
				}
			}
			for (int j = 0; j < personKeys.Count; j++)
			{
				decimal personKey = personKeys[j];
				List<DateSpan> availability = new List<DateSpan>();
				DataRow[] personRows = null;
				List<DataRow> personRowList = new List<DataRow>();
				foreach (ResourceSchedule.RESOURCE_SCHEDULERow personRow in filteredSchedule.RESOURCE_SCHEDULE)
				{
					if (personRow.RESOURCE_PERSON_KEY == personKey)
					{
						personRowList.Add(personRow);
					}
				}
				// One availability list is added per person, empty when the person has no
				// schedule rows, so the reduction below can pair lists[i] with personKeys[i].
				personRows = personRowList.ToArray();
				if (personRows != null && personRows.Length != 0)
				{
					// Only the person's first matching row supplies the template key; any later
					// rows for the same person do not affect the template lookup.
					ResourceSchedule.RESOURCE_SCHEDULERow firstRow = (ResourceSchedule.RESOURCE_SCHEDULERow)personRows[0];
					decimal templateVersion = 
						FindTemplateVersion(firstRow.SCHEDULE_TEMPLATE_KEY, timeOfDay);
					// DayOfWeek casts to Sunday = 0 through Saturday = 6, and this value is
					// compared with the DAY_OF_WEEK column.
					int dayOfWeek = (int)timeOfDay.DayOfWeek;
					ScheduleTemplate scheduleTemplate = ProcedureCodePickerCtr.mScheduleTemplate;
					DataRow[] templateItems = LookupTableSelectHelper.Select(scheduleTemplate.SCHEDULE_TEMPLATE_ITEM, string.Concat(new object[]
					{
						scheduleTemplate.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_TEMPLATE_VERSION_KEYColumn.ColumnName,
						" = ",
						templateVersion,
						" and ",
						scheduleTemplate.SCHEDULE_TEMPLATE_ITEM.DAY_OF_WEEKColumn.ColumnName,
						" = ",
						dayOfWeek,
						" and ",
						scheduleTemplate.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_SCHEME_KEYColumn.ColumnName,
						" = ",
						this.mScheduleTemplateDefaultScheme
					}), "", 5);
					foreach (DataRow dataRow in templateItems)
					{
						if (!this.isUnavailable((ScheduleTemplate.SCHEDULE_TEMPLATE_ITEMRow)dataRow))
						{
							DateTime from = (DateTime)dataRow[scheduleTemplate.SCHEDULE_TEMPLATE_ITEM.FROM_TIMEColumn.ColumnName];
							DateTime to = (DateTime)dataRow[scheduleTemplate.SCHEDULE_TEMPLATE_ITEM.TO_TIMEColumn.ColumnName];
							// Only the hour and minute are kept from the template times; the date
							// comes from timeOfDay, and seconds are dropped.
							from = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, from.Hour, from.Minute, 0);
							to = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, to.Hour, to.Minute, 0);
							// An end at or before the start, such as 22:00 to 00:00, is clipped to
							// 23:59:59 of the same day, so no span crosses midnight.
							if (to.CompareTo(from) <= 0)
							{
								to = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, 23, 59, 59);
							}
							DateSpan item = new DateSpan(from, to);
							availability.Add(item);
						}
					}
					// Spans from exceptions carrying the "available" indicator are merged in,
					// which can add time that the template leaves out.
					List<DateSpan> availableExceptions = this.GetResourceExceptionsByAvailKey(personKey, timeOfDay, this.mAvailableIndicatorKey);
					availability = DateSpan.UnionSpans(availability, availableExceptions);
				}
				result.Add(availability);
			}
			// The lists in result are reduced in place before they are returned.
			this.ReduceAvailablityBasedOnSPSList(result, personKeys, timeOfDay);
			return result;
		}
		/// <summary>
		/// Formats keys for a DataTable IN filter; keys 3, 5 and 9 give "(3,5,9)". The trailing
		/// comma is removed before the closing parenthesis is appended.
		/// </summary>
		private string getSpsCodeList(List<decimal> spsCodes)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("(");
			foreach (decimal value in spsCodes)
			{
				stringBuilder.Append(value);
				stringBuilder.Append(",");
			}
			stringBuilder.Remove(stringBuilder.Length - 1, 1);
			stringBuilder.Append(")");
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Single-person variant, memoised per person, code, day ticks and location. Person 12,
		/// code 7 with no location gives the key "12_7_&lt;ticks&gt;_-1". The returned list is the
		/// cached instance itself. Unlike the multi-person path, it does not merge "available"
		/// exceptions.
		/// </summary>
		private List<DateSpan> GetResourceAvailable(decimal perKey, decimal spsCodeKey, DateTime timeOfDay, decimal? resourceLocationKey)
		{
			string cacheKey = string.Concat(new object[]
			{
				perKey.ToString(),
				"_",
				spsCodeKey,
				"_",
				timeOfDay.Ticks.ToString(),
				"_",
				resourceLocationKey.HasValue ? resourceLocationKey.Value.ToString() : "-1"
			});
			if (!this.cacheResourceAvailablity.ContainsKey(cacheKey))
			{
				// The entry is created before the lookup, so a person with no matching rows is
				// cached as an empty list and is not queried again.
				this.cacheResourceAvailablity[cacheKey] = new List<DateSpan>();
				ResourceSchedule resourceSchedule = ProcedureCodePickerCtr.mResourceSchedule;
				string locationFilter = string.Format(" {0} IS NULL", resourceSchedule.RESOURCE_SCHEDULE.RESOURCE_LOCATION_KEYColumn.ColumnName);
				if (resourceLocationKey.HasValue)
				{
					// With a location, a row matches if it has no location or has that one;
					// without a location, only location-less rows match.
					locationFilter = string.Format(" ({0} IS NULL OR {0} = {1})", resourceSchedule.RESOURCE_SCHEDULE.RESOURCE_LOCATION_KEYColumn.ColumnName, resourceLocationKey);
				}
				DataRow[] scheduleRows = resourceSchedule.RESOURCE_SCHEDULE.Select(string.Format("{0} = {1} AND {2} = {3} AND {4}", new object[]
				{
					resourceSchedule.RESOURCE_SCHEDULE.RESOURCE_PERSON_KEYColumn.ColumnName,
					perKey,
					resourceSchedule.RESOURCE_SCHEDULE.SPS_CODE_KEYColumn.ColumnName,
					spsCodeKey,
					locationFilter
				}));
				if (scheduleRows != null && scheduleRows.Length != 0)
				{
					ResourceSchedule.RESOURCE_SCHEDULERow scheduleRow = (ResourceSchedule.RESOURCE_SCHEDULERow)scheduleRows[0];
					decimal templateVersion = FindTemplateVersion(scheduleRow.SCHEDULE_TEMPLATE_KEY, timeOfDay);
					int dayOfWeek = (int)timeOfDay.DayOfWeek;
					ScheduleTemplate scheduleTemplate = ProcedureCodePickerCtr.mScheduleTemplate;
					DataRow[] templateItems = LookupTableSelectHelper.Select(scheduleTemplate.SCHEDULE_TEMPLATE_ITEM, string.Concat(new object[]
					{
						scheduleTemplate.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_TEMPLATE_VERSION_KEYColumn.ColumnName,
						" = ",
						templateVersion,
						" and ",
						scheduleTemplate.SCHEDULE_TEMPLATE_ITEM.DAY_OF_WEEKColumn.ColumnName,
						" = ",
						dayOfWeek,
						" and ",
						scheduleTemplate.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_SCHEME_KEYColumn.ColumnName,
						" = ",
						this.mScheduleTemplateDefaultScheme
					}), "", 5);
					foreach (DataRow dataRow in templateItems)
					{
						if (!this.isUnavailable((ScheduleTemplate.SCHEDULE_TEMPLATE_ITEMRow)dataRow))
						{
							DateTime from = (DateTime)dataRow[scheduleTemplate.SCHEDULE_TEMPLATE_ITEM.FROM_TIMEColumn.ColumnName];
							DateTime to = (DateTime)dataRow[scheduleTemplate.SCHEDULE_TEMPLATE_ITEM.TO_TIMEColumn.ColumnName];
							from = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, from.Hour, from.Minute, 0);
							to = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, to.Hour, to.Minute, 0);
							if (to.CompareTo(from) <= 0)
							{
								to = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, 23, 59, 59);
							}
							DateSpan item = new DateSpan(from, to);
							this.cacheResourceAvailablity[cacheKey].Add(item);
						}
					}
					// The reduction runs only when the entry is first filled, so later cache hits
					// return spans that bookings have already reduced.
					this.ReduceAvailablityBasedOnSPSList(this.cacheResourceAvailablity[cacheKey], perKey, timeOfDay);
				}
			}
			return this.cacheResourceAvailablity[cacheKey];
		}
		/// <summary>
		/// Returns this resource's exception spans whose Tag parses as aAvailabilityKey and that
		/// overlap the window from aTimeOfDay to two days later. Exceptions are loaded lazily per
		/// resource. If loading adds no entry for the resource, null is returned instead of an
		/// empty list.
		/// </summary>
		private List<DateSpan> GetResourceExceptionsByAvailKey(decimal aResourceKey, DateTime aTimeOfDay, decimal aAvailabilityKey)
		{
			DateSpan aOtherSpan = new DateSpan(aTimeOfDay, aTimeOfDay.AddDays(2.0));
			if (!this.mAvailabilityExceptionsByResource.ContainsKey(aResourceKey))
			{
				this.PopulateListOfResourceAvailabilityExceptions(aResourceKey);
			}
			if (!this.mAvailabilityExceptionsByResource.ContainsKey(aResourceKey))
			{
				return null;
			}
			List<DateSpan> result = new List<DateSpan>();
			List<DateSpan> exceptions = this.mAvailabilityExceptionsByResource[aResourceKey];
			foreach (DateSpan dateSpan in exceptions)
			{
				// Each exception's Tag must hold a value that decimal.Parse accepts.
				if (decimal.Parse(dateSpan.Tag.ToString()) == aAvailabilityKey && dateSpan.Intersect(aOtherSpan) != DateSpan.NoValueDateSpan)
				{
					result.Add(dateSpan);
				}
			}
			return result;
		}
		/// <summary>
		/// Wraps one person's list so that it can go through the list-of-lists overload.
		/// </summary>
		private void ReduceAvailablityBasedOnSPSList(List<DateSpan> list, decimal perKey, DateTime timeOfDay)
		{
			List<List<DateSpan>> lists = new List<List<DateSpan>>();
			lists.Add(list);
			List<decimal> personKeys = new List<decimal>();
			personKeys.Add(perKey);
			this.ReduceAvailablityBasedOnSPSList(lists, personKeys, timeOfDay);
		}
		/// <summary>
		/// For each person, builds the busy spans from the booking summary plus the "unavailable"
		/// exceptions, and subtracts them from lists[i], which is changed in place. lists and
		/// personKeys must be parallel. The summary must contain timeOfDay.Date and every person
		/// key, or the indexer throws.
		/// </summary>
		private void ReduceAvailablityBasedOnSPSList(List<List<DateSpan>> lists, List<decimal> personKeys, DateTime timeOfDay)
		{
			if (lists.Count == 0)
			{
				return;
			}
			Dictionary<DateTime, Dictionary<decimal, string>> bookingSummary = RISDataStore.getInstance().LoadResourceBookingSummary(timeOfDay, 0.0, personKeys);
			for (int i = 0; i < personKeys.Count; i++)
			{
				List<DateSpan> unavailableSpans = new List<DateSpan>();
				decimal personKey = personKeys[i];
				// The slot string is read as two-character numbers, where "00" means free. For
				// example, "00030300" with startSlot 0 gives one busy run covering indices 2 to 6.
				string bookingSlots = bookingSummary[timeOfDay.Date][personKey];
				int startSlot = RISDataStore.getInstance().ConvertTimeToSlot(timeOfDay);
				// Removing every '0' leaves an empty string when nothing is booked, so the slot
				// scan is skipped.
				string bookedSlots = bookingSlots.Replace("0", "");
				if (bookedSlots.Length > 0)
				{
					for (int slot = startSlot; slot < bookingSlots.Length; slot += 2)
					{
						decimal slotValue = decimal.Parse(bookingSlots.Substring(slot, 2).ToString());
						if (slotValue > 0m)
						{
							int endSlot = slot + 2;
							while (endSlot < bookingSlots.Length && decimal.Parse(bookingSlots.Substring(endSlot, 2)) > 0m)
							{
								endSlot += 2;
							}
							unavailableSpans.Add(new DateSpan(this.ConvertIndexToTime(slot, timeOfDay.Date), this.ConvertIndexToTime(endSlot, timeOfDay.Date)));
							// Jumps to the run's end, which is free; the loop's own increment
							// then moves on to the slot after it.
							slot = endSlot;
						}
					}
				}
				List<DateSpan> unavailableExceptions = this.GetResourceExceptionsByAvailKey(personKey, timeOfDay, this.mUnavailableIndicatorKey);
				// When there are no bookings the exception list is used as is, or an empty list
				// if no exceptions could be loaded for the resource.
				if (unavailableSpans == null || unavailableSpans.Count == 0)
				{
					unavailableSpans = unavailableExceptions ?? new List<DateSpan>();
				}
				else if (unavailableExceptions != null && unavailableExceptions.Count > 0)
				{
					unavailableSpans = DateSpan.UnionSpans(unavailableSpans, unavailableExceptions);
				}
				List<DateSpan> availability = lists[i];
				// Each available span is tested against every unavailable span through Subtract.
				for (int k = 0; k < availability.Count; k++)
				{
					DateSpan dateSpan = availability[k];
					foreach (DateSpan otherSpan in unavailableSpans)
					{
						DateSpan[] remainder = dateSpan.Subtract(otherSpan);
						if (remainder == null)
						{
							// A null remainder means the span is fully covered, so it is removed
							// and k steps back to revisit the item that moved into slot k.
							availability.Remove(dateSpan);
							k--;
							break;
						}
						if (remainder.Length == 1 && (remainder[0] == dateSpan || remainder[0].Start.CompareTo(remainder[0].End) == 0))
						{
							// When nothing was cut off, or only a zero-length piece remains, the
							// next unavailable span is checked.
							continue;
						}
						if (remainder.Length == 2)
						{
							// A span split in two is replaced by both pieces at the end of the
							// list, where later iterations test them against every unavailable
							// span again.
							availability.Remove(dateSpan);
							availability.AddRange(remainder);
							k--;
							break;
						}
						if (dateSpan.Start.CompareTo(remainder[0].Start) == 0)
						{
							dateSpan.Start = remainder[0].End;
						}
						else if (dateSpan.End.CompareTo(remainder[0].End) == 0)
						{
							dateSpan.End = remainder[0].Start;
						}
						else
						{
							dateSpan.Start = remainder[0].Start;
							dateSpan.End = remainder[0].End;
						}
					}
				}
				// Sorting restores time order after pieces were appended at the end.
				availability.Sort();
			}
		}
		/// <summary>
		/// Returns true when the template item's indicator colour is not among the valid colours.
		/// The valid colours are built lazily. If the chkA0 indicator control exists with no Tag,
		/// the default indicator lists are used; otherwise the list is initialised from the
		/// controls.
		/// </summary>
		private bool isUnavailable(ScheduleTemplate.SCHEDULE_TEMPLATE_ITEMRow sCHEDULE_TEMPLATE_ITEMRow)
		{
			decimal availIndKey = sCHEDULE_TEMPLATE_ITEMRow.AVAILABILITY_INDICATOR_KEY;
			if (this.lstOfValidColours.Count == 0)
			{
				Control[] indicatorControls = this.FlowLayoutIndicators.Controls.Find("chkA0", false);
				if (this.lstOfValidColours.Count == 0 && indicatorControls.Length > 0 && indicatorControls[0].Tag == null)
				{
					this.PopulateDefaultAvailIndLists();
				}
				else
				{
					this.InitListOfValidColours();
				}
			}
			// The valid colours are copied before the default indicator's colour is added, so
			// lstOfValidColours itself is not changed. Items using the configured default
			// indicator therefore always count as available.
			List<System.Drawing.Color> validColours = new List<System.Drawing.Color>();
			validColours.AddRange(this.lstOfValidColours);
			if (!validColours.Contains(this.GetColorByIndicatorKey((decimal)GUIConfiguration.getInstance().DefAvailIndKey)))
			{
				validColours.Add(this.GetColorByIndicatorKey((decimal)GUIConfiguration.getInstance().DefAvailIndKey));
			}
			return !validColours.Contains(this.GetColorByIndicatorKey(availIndKey));
		}
		/// <summary>
		/// Pairwise intersection of two span lists. An input span that overlaps several spans in
		/// the other list adds one piece for each overlap, and the result is sorted.
		/// </summary>
		private List<DateSpan> Intersect(List<DateSpan> lstA, List<DateSpan> lstB)
		{
			List<DateSpan> result = new List<DateSpan>();
			for (int i = 0; i < lstA.Count; i++)
			{
				DateSpan dateSpan = lstA[i];
				for (int j = 0; j < lstB.Count; j++)
				{
					DateSpan otherSpan = lstB[j];
					DateSpan intersection = dateSpan.Intersect(otherSpan);
					if (intersection != DateSpan.NoValueDateSpan)
					{
						result.Add(intersection);
					}
				}
			}
			result.Sort();
			return result;
		}
		/// <summary>
		/// Merges two span lists. If one list is null or empty, the other list object is returned
		/// as is. Otherwise the two lists are combined and sorted, and neighbours are folded
		/// together when they intersect.
		/// </summary>
		private List<DateSpan> Union(List<DateSpan> listA, List<DateSpan> listB)
		{
			List<DateSpan> merged = new List<DateSpan>();
			if (listA == null || listA.Count == 0)
			{
				return listB;
			}
			if (listB == null || listB.Count == 0)
			{
				return listA;
			}
			for (int i = 0; i < listA.Count; i++)
			{
				DateSpan dateSpan = listA[i];
				for (int j = 0; j < listB.Count; j++)
				{
					DateSpan other = listB[j];
					DateSpan intersection = dateSpan.Intersect(other);
					if (intersection != DateSpan.NoValueDateSpan)
					{
						dateSpan = dateSpan.Union(other);
					}
					else
					{
						merged.Add(other);
					}
				}
				merged.Add(dateSpan);
			}
			merged.Sort();
			List<DateSpan> result = new List<DateSpan>();
			if (merged.Count == 1)
			{
				result.Add(merged[0]);
			}
			// Overlapping neighbours are carried forward in merged[k + 1]. For example, 8–10, 9–11
			// and 12–13 give 8–11 and then 12–13. The last element is emitted when k reaches the
			// end. A single element is added above because this loop does not run for it.
			for (int k = 0; k < merged.Count - 1; k++)
			{
				DateSpan current = merged[k];
				DateSpan next = merged[k + 1];
				if (current.Intersect(next) != DateSpan.NoValueDateSpan)
				{
					merged[k + 1] = current.Union(next);
					if (k == merged.Count - 2)
					{
						result.Add(merged[k + 1]);
					}
				}
				else
				{
					result.Add(current);
					if (k == merged.Count - 2)
					{
						result.Add(next);
					}
				}
			}
			return result;
		}
		private bool AreResourcesRequired(decimal spsCodeKey)
		{
			List<decimal> spsCodeKeys = new List<decimal>();
			spsCodeKeys.Add(spsCodeKey);
			return this.AreResourcesRequired(spsCodeKeys);
		}
		/// <summary>
		/// Returns false when spsCodeKeys is null or the assignments table is absent. Returns true
		/// as soon as any live assignment with a reference type selects something other than "All".
		/// Otherwise returns true only when every matching SPS row has such an assignment. When no
		/// SPS rows match, the counts are both zero and the result is true.
		/// </summary>
		private bool AreResourcesRequired(List<decimal> spsCodeKeys)
		{
			if (spsCodeKeys == null)
			{
				bool isErrorEnabled = AppointmentCalendarCtr.logAppointmentCalendarlogger.IsErrorEnabled;
				if (isErrorEnabled)
				{
					AppointmentCalendarCtr.logAppointmentCalendarlogger.Error("AreResourcesRequired spsCodeKeys is null");
				}
				return false;
			}
			bool isDebugEnabled = AppointmentCalendarCtr.logAppointmentCalendarlogger.IsDebugEnabled;
			if (isDebugEnabled)
			{
				string message = string.Format("AreResourcesRequired spsCodeKeys = {0}", string.Join<decimal>(", ", spsCodeKeys));
				AppointmentCalendarCtr.logAppointmentCalendarlogger.Debug(message);
			}
			if (!this.mSpsDetail.Tables.Contains(TableMultiResourceAssignments.TableName))
			{
				return false;
			}
			decimal spsCodeKey = -1m;
			DataRow[] spsRows = null;
			if (spsCodeKeys.Count == 1)
			{
				spsCodeKey = spsCodeKeys[0];
				spsRows = this.mSpsDetail.SPS.Select(this.mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + "=" + spsCodeKey);
			}
			else
			{
				spsRows = this.mSpsDetail.SPS.Select(this.mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " IN " + this.getSpsCodeList(spsCodeKeys));
			}
			int studiesWithResources = 0;
			try
			{
				foreach (SPSDetail.SPSRow spsRow in spsRows)
				{
					decimal spsId = spsRow.SPS_ID;
					bool hasAssignments = this.mSpsDetail.Tables[TableMultiResourceAssignments.TableName].Select(TableMultiResourceAssignments.ColName_SPS_ID + "=" + spsId).Count<DataRow>() > 0;
					if (hasAssignments)
					{
						bool hasAnyAssignment = false;
						foreach (object obj in this.mSpsDetail.Tables[TableMultiResourceAssignments.TableName].Select(TableMultiResourceAssignments.ColName_SPS_ID + "=" + spsId))
						{
							DataRow dataRow = (DataRow)obj;
							// Deleted and detached rows are skipped, since the current values of a
							// deleted DataRow cannot be read.
							bool isRemoved = dataRow.RowState == DataRowState.Deleted || dataRow.RowState == DataRowState.Detached;
							if (!isRemoved)
							{
								bool hasNoReferenceType = dataRow.IsNull(TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY);
								if (!hasNoReferenceType)
								{
									bool isSpecificSelection = (string)dataRow[TableMultiResourceAssignments.ColName_SELECTION_TEXT] != ResourceSelectionType.All.ToString();
									if (isSpecificSelection)
									{
										return true;
									}
									hasAnyAssignment = true;
								}
							}
						}
						if (hasAnyAssignment)
						{
							studiesWithResources++;
						}
					}
				}
			}
			catch (Exception ex)
			{
				bool isErrorEnabled2 = AppointmentCalendarCtr.logAppointmentCalendarlogger.IsErrorEnabled;
				if (isErrorEnabled2)
				{
					AppointmentCalendarCtr.logAppointmentCalendarlogger.Error("AreResourcesRequired: exception while counting resources for studies", ex);
				}
			}
			bool allStudiesHaveResources = studiesWithResources == spsRows.Count<DataRow>();
			bool result;
			if (allStudiesHaveResources)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Groups studies by the template of their first MODALITY_SCHEDULE row. It also appends
		/// each newly seen template key to lstTemplates, which the caller passes in. Work is done
		/// only when the group key differs from the compared constant and modalityKey does not
		/// start with "{". Each template's study list is re-sorted after every addition.
		/// </summary>
		private Hashtable GetStudiesByTemplate(List<decimal> lstTemplates, string modalityKey)
		{
			Hashtable studiesByTemplate = new Hashtable();
			ModalityScheduleGroup modalityScheduldeGroup = ProcedureCodePickerCtr.GetModalityScheduldeGroup(modalityKey, new decimal?(this.SchedulingSettingsState.ModalityScheduleGroupKey));
			decimal modalityScheduleGroupKey = this.SchedulingSettingsState.ModalityScheduleGroupKey;
			if (modalityScheduleGroupKey != new decimal(-1, -1, -1, true, 0))
			{
				bool isPlainModalityKey = !modalityKey.StartsWith("{");
				if (isPlainModalityKey)
				{
					ICollection studies = this.GetStudiesForModality(decimal.Parse(modalityKey), false);
					bool hasStudies = studies != null;
					if (hasStudies)
					{
						foreach (KeyValuePair keyValuePair in studies)
						{
							DataRow[] scheduleRows = modalityScheduldeGroup.MODALITY_SCHEDULE.Select(modalityScheduldeGroup.MODALITY_SCHEDULE.SPS_CODE_KEYColumn.ColumnName + " = " + keyValuePair.key);
							bool hasSeveralTemplates = scheduleRows.Length > 1;
							if (hasSeveralTemplates)
							{
								VSDebug.WriteLine("User has configured more than one template for this modality study configuration.");
							}
							bool hasTemplate = scheduleRows.Length != 0;
							if (hasTemplate)
							{
								decimal templateKey = (decimal)scheduleRows[0][modalityScheduldeGroup.MODALITY_SCHEDULE.SCHEDULE_TEMPLATE_KEYColumn.ColumnName];
								bool isNewTemplate = !lstTemplates.Contains(templateKey);
								if (isNewTemplate)
								{
									lstTemplates.Add(templateKey);
								}
								bool isNewEntry = !studiesByTemplate.Contains(templateKey);
								if (isNewEntry)
								{
									studiesByTemplate[templateKey] = new List<KeyValuePair>();
								}
								((List<KeyValuePair>)studiesByTemplate[templateKey]).Add(keyValuePair);
								((List<KeyValuePair>)studiesByTemplate[templateKey]).Sort();
							}
						}
					}
				}
			}
			return studiesByTemplate;
		}
		/// <summary>
		/// Stores the span's colour and description as the previous block, and returns the colour
		/// to draw. An empty colour becomes the "unavailable" indicator's colour. The description
		/// lookup uses the colour before that replacement, and LastIndicatorDesc keeps its old
		/// value when no description is mapped.
		/// </summary>
		private System.Drawing.Color CacheTimeSlotEntry(DateTime startDateTime, DateTime endDateTime, DateSpan tsWithColour, string modalityKey)
		{
			System.Drawing.Color color = (System.Drawing.Color)tsWithColour.Tag;
			bool hasDescription = this.mColorDescriptionMap.ContainsKey(color.ToString());
			if (hasDescription)
			{
				this.LastIndicatorDesc = this.mColorDescriptionMap[color.ToString()];
			}
			this.prevColourExcpetionString = tsWithColour.Description;
			bool isEmptyColor = color == System.Drawing.Color.Empty;
			if (isEmptyColor)
			{
				color = this.GetColorByIndicatorKey(this.mUnavailableIndicatorKey);
			}
			this.prevColor = color;
			this.prevTimeOfDay = startDateTime;
			this.prevModalityKey = modalityKey;
			this.endOfColor = endDateTime;
			return color;
		}
		/// <summary>
		/// Both bounds are strict, so a time equal to the block's start or end counts as outside
		/// it. The modality key must also match.
		/// </summary>
		private bool isStillInPreviousTimeBlock(string modalityKey, DateTime timeOfDay)
		{
			bool result;
			bool isInBlock = this.prevModalityKey == modalityKey && timeOfDay.CompareTo(this.prevTimeOfDay) > 0 && timeOfDay.CompareTo(this.endOfColor) < 0;
			if (isInBlock)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Gives midnight of the same day. Unlike dt.Date, the resulting Kind is Unspecified.
		/// </summary>
		private DateTime DT_MakeStartOfDay(DateTime dt)
		{
			return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
		}
	}
}
