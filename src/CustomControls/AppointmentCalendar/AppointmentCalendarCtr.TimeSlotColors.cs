/*
 * Works out the background color of each calendar time slot for a modality owner, and how far that
 * color runs. It also records the span and its description through CacheTimeSlotEntry. Both slot
 * handlers lazily fill the per-modality caches of availability exceptions and schedule exceptions.
 * While a slot still lies in the previous block, they reuse its color. Otherwise they check these
 * in order: holidays, the modality's open and close dates, exceptions, modality templates merged
 * into one color, required resources, and this patient's bookings. Each check can shorten
 * smallestEnd, which becomes the end of the cached span. The handlers share state held in fields
 * such as prevColor, endOfColor, prevTimeOfDay, LastIndicatorDesc and mThisPatientsAptsByDate. The
 * two exception lookups at the end return a copy of the matching exception span, cut short where a
 * nested exception begins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinCalendarCombo;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTabControl;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Lib.util;

using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : System.Windows.Forms.UserControl, ILayoutDataMaintainer
    {
        /// <summary>
        /// Returns the color for the slot at timeOfDay in the owner column keyed by modalityKey.
        /// That key must parse as a decimal, because it is parsed for the modality and
        /// schedule-exception lookups. In one-to-N mode all work is handed to GetOneToNColor.
        /// Otherwise every non-continuation path ends in CacheTimeSlotEntry, which both records the
        /// span and supplies the returned color.
        /// </summary>
        Color calTimeSlots_SetupBackgroundColor(object sender, string modalityKey, DateTime timeOfDay)
        {
            // At the first slot of a day, the owner header goes back to its default colors.
            // ColorOwnerHeaderBackground may tint it again later if a schedule exception falls on
            // the active day.
            if (timeOfDay.Equals(DT_MakeStartOfDay(timeOfDay)) && !OneToN)
            {
                Owner o = ultraCalendarInfo1.Owners[modalityKey];
                o.HeaderAppearance.ResetBackColor();
                o.HeaderAppearance.ResetBorderColor();
            }

            // Set when an exception span was found but CacheTimeSlotEntry returned
            // TransparentColor. The final span then takes prevColourExcpetionString as its
            // description instead of indKeyStr.
            bool foundIndCreationFilterFits = false;



            if (OneToN)
            {
                return GetOneToNColor(sender, modalityKey, timeOfDay);
            }
            else
            {
                // Starts as the unavailable indicator color. The template merge below compares
                // against this value to decide whether a later template may replace it.
                Color colorTemp = GetColorByIndicatorKey(mUnavailableIndicatorKey);
                // Exceptions are loaded once per modality and then served from the cache. Later
                // code indexes ScheduleExceptionsByModality and mAvailabilityExceptionsByModality
                // directly, so these loads must come first.
                if (!ScheduleExceptionsByModality.ContainsKey(decimal.Parse(modalityKey)))
                {
                    PopulateListOfScheduleExceptions(decimal.Parse(modalityKey));
                }
                if (!mAvailabilityExceptionsByModality.ContainsKey(modalityKey))
                {
                    PopulateListOfAvailabilityExceptions(modalityKey);

                    // After new availability exceptions are loaded, an existing
                    // ExceptionIndicatorDay filter is pointed at the refreshed dictionary. Any
                    // other filter, or no filter, is replaced by an ExceptionIndicatorTimeSlot
                    // built on the same dictionary.
                    if (calTimeSlots.CreationFilter != null && calTimeSlots.CreationFilter is ExceptionIndicatorDay)
                        (calTimeSlots.CreationFilter as ExceptionIndicatorDay).AvailibilityExceptions = mAvailabilityExceptionsByModality;
                    else
                        calTimeSlots.CreationFilter = new ExceptionIndicatorTimeSlot(mAvailabilityExceptionsByModality);
                }
                // When the slot still falls inside the block worked out for an earlier slot, the
                // holiday and template work is skipped. Only exceptions can still change the
                // result, so only they are checked.
                if (isStillInPreviousTimeBlock(modalityKey, timeOfDay))
                {
                    //If it's an Exception, just close of at the exceptions TO, that's all we need to do.
                    DateSpan dateSpan = GetDateSpanByModalityException(modalityKey, timeOfDay);
                    // The exception span is cached up to its own end. prevColor is saved around
                    // the call and restored afterwards, so a transparent result leaves the
                    // continued color in place. The description is then recovered from
                    // mColorDescriptionMap by that color's string form.
                    if (dateSpan != null)
                    {
                        Color colorTemp2 = prevColor;
                        var retVal = CacheTimeSlotEntry(timeOfDay, dateSpan.End, dateSpan, modalityKey);
                        if (retVal != TransparentColor) return retVal;
                        foundIndCreationFilterFits = true;
                        prevColor = colorTemp2;
                        if (mColorDescriptionMap.ContainsKey(prevColor.ToString())) LastIndicatorDesc = mColorDescriptionMap[prevColor.ToString()];
                    }

                    // Only the first study listed for the modality is used to find a schedule
                    // exception, following the one-to-many reasoning in the comment below.
                    List<KeyValuePair> studyFromSPSCodeKeys = GetStudiesForModality(Convert.ToDecimal(modalityKey));
                    DateSpan scheduleDateSpan = null;

                    // in one-to-many scheduling studies is not a valid concept: only one SPS exception needs to be respected
                    //   when building the schedule/choosing time slots - not the one per study in study list
                    // however we can simplify the building of the schedule by observing this if there is only one
                    //   study (which we do SPS Modality Templates - which assures a one-to-many association.)
                    if (studyFromSPSCodeKeys.Count > 0)
                    {
                        scheduleDateSpan = GetDateSpanByScheduleException(Convert.ToDecimal(modalityKey), mPatientScheduleSchemaKey, (decimal)studyFromSPSCodeKeys[0].Key, timeOfDay);
                    }

                    //If it's an Exception, just close of at the exceptions TO, that's all we need to do.
                    if (scheduleDateSpan != null)
                    {
                        // A schedule exception tints the owner header, then the slot is cached up
                        // to the exception's end.
                        ColorOwnerHeaderBackground(decimal.Parse(modalityKey));
                        Color colorTemp2 = CacheTimeSlotEntry(timeOfDay, scheduleDateSpan.End, scheduleDateSpan, modalityKey);
                        return colorTemp2;
                    }
                    else
                        //SKIP TO IT!
                        return prevColor;
                }

                //Break the Color codes into Calendar Entries . . .
                DateTime dtCurr = System.DateTime.Parse(timeOfDay.ToShortDateString());

                //Check if it is a holiday . . . if it is . . . get the holiday color . . . .and keep it until the next day and ignore everything else until then
                //I need the Calendar ProcedureCodePickerCtr to be ready when the program starts, not wait for someone to bring it up on-screen before the 1st population of the calendar. . .
                //especially since the rest of the tabs don't need the Calendar to be loaded to set up

                Velneto.RISr2.Datastore.WebReference.Holiday dh = ProcedureCodePickerCtr.mHolidayReadOnly;

                // The holiday filter first puts the date into the DataTable expression in the
                // current culture's default format. If that expression throws, it retries with the
                // invariant sortable pattern. A second failure is rethrown, so dr is non-null
                // after this block.
                System.Data.DataRow[] dr = null;
                string datefieldname = dh.HOLIDAY.HOLIDAY_DATEColumn.ColumnName;
                string ActiveFldName = dh.HOLIDAY.ACTIVEColumn.ColumnName;
               
                try
                {
                    dr = dh.HOLIDAY.Select(datefieldname + " = '" + dtCurr + "'" + " AND " + ActiveFldName + " = 'Y'");
                }
                catch
                {
                    try
                    {
                        DateTime fnd = dtCurr;
                        dr = dh.HOLIDAY.Select(datefieldname + " = '" + fnd.ToString(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.SortableDateTimePattern) + "'" + " AND " + ActiveFldName + " = 'Y'");
                    }
                    catch { throw; }                    
                }

                // Holds the description given to the final span. It stays empty unless a holiday,
                // an unavailable resource or an existing booking sets it.
                string indKeyStr = "";
                // The modality row gives the open and close dates. When no row matches, both date
                // checks are skipped.
                Modality.MODALITYRow mRow = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(decimal.Parse(modalityKey));
                if (mRow != null)
                {
                    // Any day before the open day is marked unavailable. The span stored with it
                    // runs from the start of that day to the open date, and its description names
                    // the open date.
                    if (!mRow.IsOPEN_DATENull())
                    {
                        DateTime currentTime = DT_MakeStartOfDay(timeOfDay);
                        DateTime openTime = DT_MakeStartOfDay(mRow.OPEN_DATE);
                        // Get IndicatorColor for ModalityOpenTime and ModalityCloseTime
                        if (currentTime.CompareTo(openTime) < 0)
                        {
                            DateSpan ds = DateSpan.CreateSpanWithMinMax(currentTime, openTime);
                            ds.Tag = mColorUnavailable;
                            ds.Description = GUIIntercept.ApplyTranslation("Open Date:") + mRow.OPEN_DATE.ToLongDateString();
                            // The cached entry ends at 23:59:59 of the current day. Each day
                            // before opening is therefore closed off one whole day at a time, not
                            // in one span up to the open date.
                            return CacheTimeSlotEntry(timeOfDay, new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 23, 59, 59), ds, modalityKey);
                        }
                    }

                    // From the close day onward, including the close day itself since the test is
                    // >= 0, the whole day is marked unavailable. The description names the close
                    // date.
                    if (!mRow.IsCLOSE_DATENull())
                    {
                        DateTime currentTime = DT_MakeStartOfDay(timeOfDay);
                        DateTime closeTime = DT_MakeStartOfDay(mRow.CLOSE_DATE);
                        if (currentTime.CompareTo(closeTime) >= 0)
                        {
                            DateSpan ds = DateSpan.CreateSpanWithMinMax(currentTime, closeTime);
                            ds.Tag = mColorUnavailable;
                            ds.Description = GUIIntercept.ApplyTranslation("Close Date:") + mRow.CLOSE_DATE.ToLongDateString();
                            return CacheTimeSlotEntry(timeOfDay, new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 23, 59, 59), ds, modalityKey);
                        }
                    }
                }

                List<decimal> listTemplateKeys = new List<decimal>();
                // GetStudiesByTemplate fills listTemplateKeys as well as returning the
                // template-to-studies table. Sorting makes the merge loop visit templates in
                // ascending key order, and the first template visited is treated differently from
                // the rest.
                Hashtable mStudiesByTemplate = GetStudiesByTemplate(listTemplateKeys, modalityKey);
                listTemplateKeys.Sort();

                int dayOfWeek = (int)timeOfDay.DayOfWeek;
                // smallestEnd starts at MaxValue, and each source that ends sooner pulls it
                // earlier. colorNew starts unavailable, so with no holiday row and no usable
                // template the slot stays unavailable. lastTemplateKey of -1 marks that no
                // template has been visited yet.
                DateTime smallestEnd = System.DateTime.MaxValue;
                Color colorNew = GetColorByIndicatorKey(mUnavailableIndicatorKey);
                decimal lastTemplateKey = -1;

                // If Holiday - there is no modality tempalte resolution, the entire day is colored by the holiday indicator
                if (dr.Length != 0)
                {
                    AvailabilityIndicator.AVAILABILITY_INDICATORRow dRow = null;
                    // The holiday color comes from the configured default holiday indicator. If
                    // that indicator row is missing, the day falls back to unavailable with an
                    // open-ended span.
                    dRow = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY((decimal)GUIConfiguration.getInstance().DefHolidayIndKey);
                    if (dRow != null)
                    {
                        colorNew = GetColor(dRow);
                        // The holiday runs from midnight of this day to midnight of the next. The
                        // rest of the day's slots are therefore covered by the continuation path.
                        prevTimeOfDay = dtCurr;
                        endOfColor = prevTimeOfDay.AddDays(1);
                        if (endOfColor.CompareTo(smallestEnd) < 0)
                        {
                            smallestEnd = endOfColor;
                        }
                        indKeyStr = dRow.DESCRIPTION;
                        colorTemp = colorNew;
                    }
                }
                else
                {
                    //If it's an Exception, just close of at the exceptions TO, that's all we need to do.
                    DateSpan dateSpan = GetDateSpanByModalityException(modalityKey, timeOfDay);
                    // The same exception handling as the continuation path. Here it runs only on
                    // non-holiday days, before any template is read.
                    if (dateSpan != null)
                    {
                        Color colorTemp2 = prevColor;
                        var retVal = CacheTimeSlotEntry(timeOfDay, dateSpan.End, dateSpan, modalityKey);
                        if (retVal != TransparentColor) return retVal;
                        foundIndCreationFilterFits = true;
                        prevColor = colorTemp2;
                        if (mColorDescriptionMap.ContainsKey(prevColor.ToString())) LastIndicatorDesc = mColorDescriptionMap[prevColor.ToString()];
                    }

                    List<KeyValuePair> studyFromSPSCodeKeys = GetStudiesForModality(Convert.ToDecimal(modalityKey));
                    DateSpan scheduleDateSpan = null;

                    // in one-to-many scheduling studies is not a valid concept: only one SPS exception needs to be respected
                    //   when building the schedule/choosing time slots - not the one per study in study list
                    // however we can simplify the building of the schedule by observing this if there is only one
                    //   study (which we do SPS Modality Templates - which assures a one-to-many association.)
                    if (studyFromSPSCodeKeys.Count > 0)
                    {
                        scheduleDateSpan = GetDateSpanByScheduleException(Convert.ToDecimal(modalityKey), mPatientScheduleSchemaKey, (decimal)studyFromSPSCodeKeys[0].Key, timeOfDay);
                    }

                    // The schedule exception is found here from the first study only, as in the
                    // continuation path above.
                    if (scheduleDateSpan != null)
                    {
                        ColorOwnerHeaderBackground(decimal.Parse(modalityKey));
                        Color colorTemp2 = CacheTimeSlotEntry(timeOfDay, scheduleDateSpan.End, scheduleDateSpan, modalityKey);
                        return colorTemp2;
                    }

                    // whatever you do don't meddle with this . . . it works without PatientSchedSchemaKey matching
                    Owner owTemp = ultraCalendarInfo1.Owners[modalityKey];
                    // Clearing the header colors here undoes any tint from an earlier slot, unless
                    // a schedule exception on this path tints it again.
                    owTemp.HeaderAppearance.BackColor = Color.Transparent;
                    owTemp.HeaderAppearance.BorderColor = Color.Transparent;
                    
                    // Merges the color of each template that has a version in effect at timeOfDay.
                    // Any available color wins over the unavailable one. For example, template 1
                    // gives green until 10:00 and template 2 gives unavailable until 9:30.
                    // colorNew becomes green, the second step keeps green, and smallestEnd becomes
                    // 9:30.
                    foreach (decimal templateKey in listTemplateKeys)
                    {
                        // A version of -1 means the template has no version covering this time, so
                        // it adds neither a color nor an end.
                        decimal TemplateVer = FindTemplateVersion(templateKey, timeOfDay);
                        if (TemplateVer > -1)
                        {
                            endOfColor = timeOfDay;
                            // GetColor returns the template's color for this weekday and time.
                            // Through endOfColor it also returns the time at which that color
                            // stops.
                            Color tempColor = GetColor(mPatientScheduleSchemaKey, TemplateVer, dayOfWeek, timeOfDay, out endOfColor);

                            // When colorTemp is WhiteSmoke, this template's color is adopted if
                            // its study list contains the currently selected SPS code.
                            if (colorTemp == Color.WhiteSmoke)
                            {
                                decimal sKey = GetSelectedSpsCodeKey();
                                List<KeyValuePair> series = (List<KeyValuePair>)mStudiesByTemplate[templateKey];
                                foreach (KeyValuePair kvp in series)
                                {
                                    if (kvp.key.Equals(sKey))
                                    {
                                        colorTemp = tempColor;
                                        break;
                                    }
                                }
                            }

                            // The first template visited sets colorNew directly. After that, a
                            // differing color either keeps the earlier color, when the new one is
                            // unavailable, or replaces an unavailable colorTemp.
                            if (tempColor != colorNew && lastTemplateKey != -1)
                            {
                                if (tempColor == GetColorByIndicatorKey(mUnavailableIndicatorKey))
                                {
                                    colorTemp = colorNew;

                                }
                                else if (colorTemp == GetColorByIndicatorKey(mUnavailableIndicatorKey))
                                {
                                    colorTemp = tempColor;
                                }
                                colorNew = colorTemp;
                            }
                            else
                            {
                                colorNew = tempColor;
                            }
                            if (endOfColor.CompareTo(smallestEnd) < 0)
                            {
                                smallestEnd = endOfColor;
                            }
                        }
                        // Recorded even when the template had no version, so a later template is
                        // still treated as not being the first.
                        lastTemplateKey = templateKey;
                    }// end of caclylation loop

                    // An exception that starts later in the span cuts it off where it begins, as a booking does below,
                    // so a caller that steps from span to span (the month view's summary) meets it.
                    List<DateSpan> laterExceptions = new List<DateSpan>(mAvailabilityExceptionsByModality[modalityKey]);
                    // The list joins this modality's availability exceptions with the schedule
                    // exceptions of the first study. It does so only when the current schedule
                    // schema has entries for that study.
                    Dictionary<decimal, List<DateSpan>> exceptionsByCode;
                    if (studyFromSPSCodeKeys.Count > 0 && ScheduleExceptionsByModality[decimal.Parse(modalityKey)].TryGetValue(mPatientScheduleSchemaKey, out exceptionsByCode) && exceptionsByCode.ContainsKey((decimal)studyFromSPSCodeKeys[0].Key))
                        laterExceptions.AddRange(exceptionsByCode[(decimal)studyFromSPSCodeKeys[0].Key]);
                    // Only exceptions that start after the slot and before the current end can
                    // shorten the span. One that already covers the slot was handled earlier.
                    foreach (DateSpan exception in laterExceptions)
                        if (exception.Start > timeOfDay && exception.Start < smallestEnd)
                            smallestEnd = exception.Start;
                }// the if can have more than one template

                // Resources are checked only while the slot is still available. ResourceAvailable
                // may move smallestEnd through its ref parameter, and when it returns false the
                // slot becomes unavailable.
                if (colorNew != mColorUnavailable)
                {
                    List<decimal> SPSCodeKeys = GetOneToOneSpsCodeKeys(Convert.ToDecimal(modalityKey));
                    if (AreResourcesRequired(SPSCodeKeys))
                    {
                        if (!ResourceAvailable(timeOfDay, ref smallestEnd, Convert.ToDecimal(modalityKey)))
                        {
                            indKeyStr = GUIIntercept.ApplyTranslation("Resource is Unavailable");
                            colorNew = mColorUnavailable;
                            colorTemp = colorNew;
                        }
                    }
                }

                // Timeslots were incorrectly setting time away from patient with overlapping appointments
                // They should check every timeslot and set the time away appropriately.
                // Original code was only checking the start of a timeslot
                DateTime timeOfDayStart = DT_MakeStartOfDay(timeOfDay);
                // Only the days on which this patient already has appointments are checked for
                // overlap.
                if (mThisPatientsAptsByDate.ContainsKey(timeOfDayStart))
                {
                    // If an earlier source set the end before the slot start, the end is moved to
                    // 23:59:59 of that day. This gives the overlap test a span that runs forward
                    // from the slot.
                    if (timeOfDay.CompareTo(smallestEnd) > 0)
                    {
                        smallestEnd = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, 23, 59, 59);
                    }
                    // Overlaps are found by intersecting the slot's span with each booking that
                    // day. Empty or zero-length intersections are ignored, and the first real
                    // overlap ends the loop, so the order of the list matters.
                    DateSpan dsTs = new DateSpan(timeOfDay, smallestEnd);
                    foreach (DateSpan dsSameDay in mThisPatientsAptsByDate[timeOfDayStart])
                    {
                        DateSpan intersect = dsTs.Intersect(dsSameDay);
                        if (intersect != DateSpan.NoValueDateSpan && intersect.Start.CompareTo(intersect.End) != 0)
                        {
                            // A booking that begins within one minute of the slot start marks the
                            // slot as already booked until the booking ends. For example, a slot
                            // at 9:00 and a booking from 9:00:30 to 9:45 give the booked color up
                            // to 9:45.
                            if (intersect.Start <= dsTs.Start.AddMinutes(1))
                            {
                                colorNew = SchColors.GetInstance().SchedulePatientAlreadyBooked;
                                indKeyStr = GUIIntercept.ApplyTranslation("Patient is already booked");
                                smallestEnd = intersect.End;
                                break;
                            }
                            else
                            {
                                // A booking that begins later only cuts the current color off
                                // where that booking starts. The slot that starts there will then
                                // meet the booking at its own start.
                                smallestEnd = intersect.Start;
                                break;
                            }
                        }
                    }
                }// if patient has appointments on the this day

                colorTemp = colorNew;
                // The final span carries the chosen color in Tag. Its end is smallestEnd, which
                // can still be MaxValue when nothing set an end.
                DateSpan ts = DateSpan.CreateSpanWithMinMax(timeOfDay, smallestEnd);
                ts.Tag = colorNew;
                if (!foundIndCreationFilterFits)
                    ts.Description = indKeyStr;
                else
                    ts.Description = prevColourExcpetionString;
                // The cached entry decides the returned color and the block that later slots
                // continue.
                return CacheTimeSlotEntry(timeOfDay, smallestEnd, ts, modalityKey);
            }
        }

        /// <summary>
        /// Tints the owner header with a fixed RGB color when any study of the modality has a
        /// schedule exception under the current schedule schema that starts on the calendar's
        /// active day. The first match stops the search. The schedule-exception cache for this
        /// modality must already be populated, because it is indexed directly.
        /// </summary>
        void ColorOwnerHeaderBackground(decimal dmodalityKey)
        {
            List<KeyValuePair> Studylist = GetStudiesForModality(dmodalityKey);
            Owner owne = ultraCalendarInfo1.Owners[dmodalityKey.ToString()];
            foreach (KeyValuePair kvp in Studylist)
            {
                decimal kvKey = kvp.key;
                // Each study is checked in three steps: the schema entry exists, the study entry
                // exists, and at least one of its spans starts on the active day.
                if (ScheduleExceptionsByModality[dmodalityKey].ContainsKey(mPatientScheduleSchemaKey) &&
                ScheduleExceptionsByModality[dmodalityKey][mPatientScheduleSchemaKey].ContainsKey(kvKey) &&
                ScheduleExceptionsByModality[dmodalityKey][mPatientScheduleSchemaKey][kvKey].Where(t => DT_MakeStartOfDay(t.Start.Date).Equals(DT_MakeStartOfDay(ultraCalendarInfo1.ActiveDay.Date))).Count() > 0)
                {
                    owne.HeaderAppearance.BackColor = Color.FromArgb(203, 169, 171);
                    owne.HeaderAppearance.BorderColor = Color.FromArgb(203, 169, 171);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the color for the slot at timeOfDay, like calTimeSlots_SetupBackgroundColor, but
        /// for the one SPS code in spsCodeKey. This handler has no one-to-N early return. One-to-N
        /// mode only changes how templates are found, and this path never shortens the span at
        /// later exceptions or tints the owner header.
        /// </summary>
        Color calTimeSlots_AvailabilitySetupBackgroundColor(object sender, string modalityKey, DateTime timeOfDay, string spsCodeKey)
        {

            // As in the other handler, this marks that an exception was found but gave a
            // transparent result, so the final description comes from prevColourExcpetionString.
            bool foundIndCreationFilterFits = false;
            Color colorTemp = GetColorByIndicatorKey(mUnavailableIndicatorKey);
            if (!ScheduleExceptionsByModality.ContainsKey(decimal.Parse(modalityKey)))
            {
                PopulateListOfScheduleExceptions(decimal.Parse(modalityKey));
            }
            if (!mAvailabilityExceptionsByModality.ContainsKey(modalityKey))
            {
                PopulateListOfAvailabilityExceptions(modalityKey);
            }
            // When the sender is an UltraDayView without a creation filter, it gets an
            // ExceptionIndicatorDay on the availability exceptions. An existing
            // ExceptionIndicatorDay has its dictionary refreshed, and any other filter is left
            // alone.
            if (sender is UltraDayView)
            {
                UltraDayView udv = sender as UltraDayView;
                if (udv.CreationFilter == null)
                {
                    udv.CreationFilter = new ExceptionIndicatorDay(mAvailabilityExceptionsByModality);
                }
                else
                {
                    if (udv.CreationFilter is ExceptionIndicatorDay)
                        (udv.CreationFilter as ExceptionIndicatorDay).AvailibilityExceptions = mAvailabilityExceptionsByModality;
                }
            }
            // The continuation path, as in the other handler, except that the schedule exception
            // is looked up for spsCodeKey instead of the modality's first study.
            if (isStillInPreviousTimeBlock(modalityKey, timeOfDay))
            {
                //If it's an Exception, just close of at the exceptions TO, that's all we need to do.
                DateSpan ds = GetDateSpanByModalityException(modalityKey, timeOfDay);
                if (ds != null)
                {
                    Color colorTemp2 = prevColor;
                    var retVal = CacheTimeSlotEntry(timeOfDay, ds.End, ds, modalityKey);
                    if (retVal!=TransparentColor) return retVal;
                    foundIndCreationFilterFits = true;
                    prevColor = colorTemp2;
                    if (mColorDescriptionMap.ContainsKey(prevColor.ToString())) LastIndicatorDesc = mColorDescriptionMap[prevColor.ToString()];
                }

                DateSpan scheduleDs = GetDateSpanByScheduleException(Convert.ToDecimal(modalityKey), mPatientScheduleSchemaKey, decimal.Parse(spsCodeKey), timeOfDay);

                //If it's an Exception, just close of at the exceptions TO, that's all we need to do.
                if (scheduleDs != null)
                {
                    Color colorTemp2 = CacheTimeSlotEntry(timeOfDay, scheduleDs.End, scheduleDs, modalityKey);
                    return colorTemp2;
                }
                else
                    //SKIP TO IT!
                    return prevColor;
            }

            //Break the Color codes into Calendar Entries . . .
            DateTime dtCurr = System.DateTime.Parse(timeOfDay.ToShortDateString());

            //Check if it is a holiday . . . if it is . . . get the holiday color . . . .and keep it until the next day and ignore everything else until then
            //I need the Calendar ProcedureCodePickerCtr to be ready when the program starts, not wait for someone to bring it up on-screen before the 1st population of the calendar. . .
            //especially since the rest of the tabs don't need the Calendar to be loaded to set up

            Velneto.RISr2.Datastore.WebReference.Holiday dh = ProcedureCodePickerCtr.mHolidayReadOnly;

            System.Data.DataRow[] dr = null;
            string datefieldname = dh.HOLIDAY.HOLIDAY_DATEColumn.ColumnName;
            string ActiveFldName = dh.HOLIDAY.ACTIVEColumn.ColumnName;
            try
            {
                dr = dh.HOLIDAY.Select(datefieldname + " = '" + dtCurr + "'" + " AND " + ActiveFldName + " = 'Y'");
            }
            catch
            {
                try
                {
                    DateTime fnd = dtCurr;
                    dr = dh.HOLIDAY.Select(datefieldname + " = '" + fnd.ToString(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.SortableDateTimePattern) + "'" + " AND " + ActiveFldName + " = 'Y'");
                }
                catch { throw; }                    
            }

            // The holiday lookup and the open and close date checks repeat the other handler's
            // steps with the same results.
            string indKeyStr = "";
            Modality.MODALITYRow mRow = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(decimal.Parse(modalityKey));
            if (mRow != null)
            {
                if (!mRow.IsOPEN_DATENull())
                {
                    DateTime currentTime = DT_MakeStartOfDay(timeOfDay);
                    DateTime openTime = DT_MakeStartOfDay(mRow.OPEN_DATE);
                    // Get IndicatorColor for ModalityOpenTime and ModalityCloseTime
                    if (currentTime.CompareTo(openTime) < 0)
                    {
                        DateSpan ds = DateSpan.CreateSpanWithMinMax(currentTime, openTime);
                        ds.Tag = mColorUnavailable;
                        ds.Description = GUIIntercept.ApplyTranslation("Open Date:") + mRow.OPEN_DATE.ToLongDateString();
                        return CacheTimeSlotEntry(timeOfDay, new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 23, 59, 59), ds, modalityKey);
                    }
                }

                if (!mRow.IsCLOSE_DATENull())
                {
                    DateTime currentTime = DT_MakeStartOfDay(timeOfDay);
                    DateTime closeTime = DT_MakeStartOfDay(mRow.CLOSE_DATE);
                    if (currentTime.CompareTo(closeTime) >= 0)
                    {
                        DateSpan ds = DateSpan.CreateSpanWithMinMax(currentTime, closeTime);
                        ds.Tag = mColorUnavailable;
                        ds.Description = GUIIntercept.ApplyTranslation("Close Date:") + mRow.CLOSE_DATE.ToLongDateString();
                        return CacheTimeSlotEntry(timeOfDay, new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 23, 59, 59), ds, modalityKey);
                    }
                }
            }

            // The template list starts empty. If no template is found for the SPS code, the merge
            // loop does nothing and the slot stays unavailable unless a holiday applies.
            List<decimal> listTemplateKeys = new List<decimal>();
            Hashtable mStudiesByTemplate = new Hashtable();

            // In one-to-N mode, templates come from the SPS code's modality-template entries. The
            // first entry whose owner modality equals modalityKey supplies the templates through
            // GetMultipleTemplatesByStudies.
            if (OneToN)
            {
                if (SPSToModalityTemplateDict.ContainsKey(spsCodeKey))
                {
                    foreach (string ms in SPSToModalityTemplateDict[spsCodeKey])
                    {
                        string ownersMod, templateKey;
                        // Each entry is split into an owner modality key and a template key. Both
                        // are compared as strings.
                        SchedulingUtilities.getOwnerParts(ms, out ownersMod, out templateKey);
                        if (ownersMod == modalityKey)
                        {
                            mStudiesByTemplate = GetMultipleTemplatesByStudies(listTemplateKeys, modalityKey, templateKey);
                            break;
                        }// if this modality is in the studies SPS's modality templates and associated owner
                        ownersMod = templateKey = null;
                    }// foreach modalityTemplates to SPS code
                    // This debug line is written after the loop whether or not a matching owner
                    // was found.
                    VSDebug.WriteLine($"there is no owner of modality {modalityKey} to spsCodeKey - {spsCodeKey}");
                }// we have this SPS code
                else
                {
                    VSDebug.WriteLine($"there is no owner to spsCodeKey - {spsCodeKey}");
                }
            }// OneToN processing
            else
            {
                // One-to-one mode uses every template of the modality, as
                // calTimeSlots_SetupBackgroundColor does.
                mStudiesByTemplate = GetStudiesByTemplate(listTemplateKeys, modalityKey);
            }// OneToOne processing test done.
            listTemplateKeys.Sort();

            int dayOfWeek = (int)timeOfDay.DayOfWeek;
            DateTime smallestEnd = System.DateTime.MaxValue;
            Color colorNew = GetColorByIndicatorKey(mUnavailableIndicatorKey);
            decimal lastTemplateKey = -1;
            // If Holiday - there is no modality tempalte resolution, the entire day is colored by the holiday indicator
            if (dr.Length != 0)
            {
                
                // On a holiday, the default holiday indicator colors the day through midnight of
                // the next day, as in the other handler.
                AvailabilityIndicator.AVAILABILITY_INDICATORRow dRow = null;
                dRow = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY((decimal)GUIConfiguration.getInstance().DefHolidayIndKey);
                if (dRow != null)
                {
                    colorNew = GetColor(dRow);
                    prevTimeOfDay = dtCurr;
                    endOfColor = prevTimeOfDay.AddDays(1);
                    if (endOfColor.CompareTo(smallestEnd) < 0)
                    {
                        smallestEnd = endOfColor;
                    }
                    indKeyStr = dRow.DESCRIPTION;
                    colorTemp = colorNew;
                }
            }
            else
            {
                //If it's an Exception, just close of at the exceptions TO, that's all we need to do.
                DateSpan dateSpan = GetDateSpanByModalityException(modalityKey, timeOfDay);
                if (dateSpan != null)
                {
                    Color colorTemp2 = prevColor;
                    var retVal = CacheTimeSlotEntry(timeOfDay, dateSpan.End, dateSpan, modalityKey);
                    if (retVal != TransparentColor) return retVal;
                    foundIndCreationFilterFits = true;
                    prevColor = colorTemp2;
                    if (mColorDescriptionMap.ContainsKey(prevColor.ToString())) LastIndicatorDesc = mColorDescriptionMap[prevColor.ToString()];
                }

                // A schedule exception for this SPS code ends the slot at the exception's end and
                // skips the templates.
                DateSpan scheduleDs = GetDateSpanByScheduleException(Convert.ToDecimal(modalityKey), mPatientScheduleSchemaKey, Convert.ToDecimal(spsCodeKey), timeOfDay);

                if (scheduleDs != null)
                {
                    Color colorTemp2 = CacheTimeSlotEntry(timeOfDay, scheduleDs.End, scheduleDs, modalityKey);
                    return colorTemp2;
                }
                // Merges template colors with the same rule as the other handler: the first
                // template sets the color and any available color wins over unavailable. Here,
                // though, nothing limits the end other than each template's end.
                foreach (decimal templateKey in listTemplateKeys)
                {
                    decimal TemplateVer = FindTemplateVersion(templateKey, timeOfDay);
                    if (TemplateVer > -1)
                    {
                        endOfColor = timeOfDay;
                        Color tempColor = GetColor(mPatientScheduleSchemaKey, TemplateVer, dayOfWeek, timeOfDay, out endOfColor);

                        if (colorTemp == Color.WhiteSmoke)
                        {
                            decimal sKey = GetSelectedSpsCodeKey();
                            List<KeyValuePair> series = (List<KeyValuePair>)mStudiesByTemplate[templateKey];
                            foreach (KeyValuePair kvp in series)
                            {
                                if (kvp.key.Equals(sKey))
                                {
                                    colorTemp = tempColor;
                                    break;
                                }
                            }
                        }

                        if (tempColor != colorNew && lastTemplateKey != -1)
                        {
                            if (tempColor == GetColorByIndicatorKey(mUnavailableIndicatorKey))
                            {
                                colorTemp = colorNew;

                            }
                            else if (colorTemp == GetColorByIndicatorKey(mUnavailableIndicatorKey))
                            {
                                colorTemp = tempColor;
                            }
                            colorNew = colorTemp;
                        }
                        else
                        {
                            colorNew = tempColor;
                        }
                        if (endOfColor.CompareTo(smallestEnd) < 0)
                        {
                            smallestEnd = endOfColor;
                        }
                    }
                    lastTemplateKey = templateKey;
                }
            }

            // The resource check and the patient-booking overlap that follow use the same rules as
            // in the other handler.
            if (colorNew != mColorUnavailable)
            {
                List<decimal> SPSCodeKeys = GetOneToOneSpsCodeKeys(Convert.ToDecimal(modalityKey));
                if (AreResourcesRequired(SPSCodeKeys))
                {
                    if (!ResourceAvailable(timeOfDay, ref smallestEnd, Convert.ToDecimal(modalityKey)))
                    {
                        indKeyStr = GUIIntercept.ApplyTranslation("Resource is Unavailable");
                        colorNew = mColorUnavailable;
                        colorTemp = colorNew;
                    }
                }
            }

            // Timeslots were incorrectly setting time away from patient with overlapping appointments
            // They should check every timeslot and set the time away appropriately.
            // Original code was only checking the start of a timeslot
            DateTime timeOfDayStart = DT_MakeStartOfDay(timeOfDay);
            // Moves smallestEnd to the end of the day if it falls before the slot. The first
            // booking that overlaps the slot then either marks it as booked or cuts it off where
            // the booking begins.
            if (mThisPatientsAptsByDate.ContainsKey(timeOfDayStart))
            {
                if (timeOfDay.CompareTo(smallestEnd) > 0)
                {
                    smallestEnd = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, 23, 59, 59);
                }
                DateSpan dsTs = new DateSpan(timeOfDay, smallestEnd);
                foreach (DateSpan dsSameDay in mThisPatientsAptsByDate[timeOfDayStart])
                {
                    DateSpan intersect = dsTs.Intersect(dsSameDay);
                    if (intersect != DateSpan.NoValueDateSpan && intersect.Start.CompareTo(intersect.End) != 0)
                    {
                        if (intersect.Start <= dsTs.Start.AddMinutes(1))
                        {
                            colorNew = SchColors.GetInstance().SchedulePatientAlreadyBooked;
                            indKeyStr = GUIIntercept.ApplyTranslation("Patient is already booked");
                            smallestEnd = intersect.End;
                            break;
                        }
                        else
                        {
                            smallestEnd = intersect.Start;
                            break;
                        }
                    }
                }
            }// if patient has appointments on the this day

            colorTemp = colorNew;
            DateSpan ts = DateSpan.CreateSpanWithMinMax(timeOfDay, smallestEnd);
            ts.Tag = colorNew;
            if (!foundIndCreationFilterFits)
                ts.Description = indKeyStr;
            else
                ts.Description = prevColourExcpetionString;

            // The final span is cached with colorNew as its Tag, and with its description taken
            // from indKeyStr or prevColourExcpetionString.
            return CacheTimeSlotEntry(timeOfDay, smallestEnd, ts, modalityKey);
        }


        /// <summary>
		/// Gets the date span by schedule exception.
		/// </summary>
		/// <param name="modalityKey">The modality key.</param>
		/// <param name="scheduleSchemeKey">The schedule scheme key.</param>
		/// <param name="spsCodeKey">The SPS code key.</param>
		/// <param name="timeOfDay">The time of day.</param>
		protected DateSpan GetDateSpanByScheduleException(decimal modalityKey, decimal scheduleSchemeKey, decimal spsCodeKey, DateTime timeOfDay)
        {
            // Returns null unless the modality, the schedule schema and the SPS code all have
            // entries in the nested exception cache. Any missing level therefore means there is no
            // exception.
            if (!ScheduleExceptionsByModality.ContainsKey(modalityKey) || !ScheduleExceptionsByModality[modalityKey].ContainsKey(scheduleSchemeKey) ||
                !ScheduleExceptionsByModality[modalityKey][scheduleSchemeKey].ContainsKey(spsCodeKey))
                return null;

            DateSpan toReturn;
            // The first span in list order that contains timeOfDay is used. Both ends count as
            // inside.
            foreach (DateSpan ds in ScheduleExceptionsByModality[modalityKey][scheduleSchemeKey][spsCodeKey])
            {
                if (ds.Start <= timeOfDay && ds.End >= timeOfDay)
                {
                    // A copy is returned, so shortening its End leaves the cached exception
                    // unchanged.
                    toReturn = DateSpan.CreateSpanWithMinMax(ds.Start, ds.End);
                    toReturn.Tag = ds.Tag;
                    toReturn.Description = ds.Description;
                    // Only spans that come before the match in the list are scanned for one nested
                    // inside it and ending at or after timeOfDay. The first such span ends the
                    // copy where that span starts. For example, with [9:00–9:30, 8:00–12:00] and a
                    // timeOfDay of 8:15, the result is 8:00–9:00.
                    foreach (DateSpan ds2 in ScheduleExceptionsByModality[modalityKey][scheduleSchemeKey][spsCodeKey])
                    {
                        if (ds2 == ds)
                        {
                            break;
                        }
                        // A nested earlier span that contained timeOfDay would already have been
                        // returned by the outer loop. Any span that passes here therefore starts
                        // after timeOfDay.
                        if (ds2.Start >= ds.Start && ds2.End < ds.End && ds2.End >= timeOfDay)
                        {
                            toReturn.End = ds2.Start;
                            break;
                        }
                    }
                    return toReturn;
                }
            }
            return null;
        }

        /// <summary>
        /// Works like GetDateSpanByScheduleException, but on the availability exceptions of a
        /// single modality. It indexes the cache directly, so the modality's list must already be
        /// loaded, as both handlers ensure before calling it.
        /// </summary>
        private DateSpan GetDateSpanByModalityException(string modalityKey, DateTime timeOfDay)
        {
            DateSpan toReturn = null;
            foreach (DateSpan ds in mAvailabilityExceptionsByModality[modalityKey])
            {
                if (ds.Start <= timeOfDay && ds.End >= timeOfDay)
                {
                    toReturn = DateSpan.CreateSpanWithMinMax(ds.Start, ds.End);
                    toReturn.Tag = ds.Tag;
                    toReturn.Description = ds.Description;
                    foreach (DateSpan ds2 in mAvailabilityExceptionsByModality[modalityKey])
                    {
                        if (ds2 == ds)
                        {
                            break;
                        }
                        // The copy is cut at the start of the first earlier, nested exception that
                        // ends at or after timeOfDay. Later code can then handle that inner
                        // exception in its own span.
                        if (ds2.Start >= ds.Start && ds2.End < ds.End && ds2.End >= timeOfDay)
                        {
                            toReturn.End = ds2.Start;
                            break;
                        }// if
                    }// foreach
                    return toReturn;
                }// if
            }// foreach
            return null;
        }// GetDateSpanByModalityException

    }
}
