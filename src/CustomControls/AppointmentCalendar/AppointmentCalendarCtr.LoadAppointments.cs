/*
 * Loads the scheduled procedure steps for one day into the appointment calendar, one modality at a
 * time. LoadApts_LoadDay picks the modality list. LoadApts_LoadDayImp then gets the day's table
 * through LoadApts_GetAllAppointmentData, which either reuses the table loaded last or reads rows
 * from the datastore cache through LoadApts_OurGetSPSList. For each row it builds a description
 * from a configured template, picks a colour and adds an appointment to an owner. Shared state
 * includes the day/modality pairs already loaded, the cached table with its day and modality list,
 * and a per-day list of merged time spans for the current patient. In one-to-N mode,
 * modalityToOwner (filled by getOwnerByModality) drives both row selection and owner assignment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Utils.DataSet;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
	public partial class AppointmentCalendarCtr : System.Windows.Forms.UserControl, ILayoutDataMaintainer
	{

		private void ug_AfterRowActivate(object sender, EventArgs e)
		{
			// Clearing the cached time colours before invalidating makes the time-slot view
			// repaint with colours worked out again, not with cached ones.
			calTimeSlots.CalendarInfo.Owners.ClearTimeColourCache();
			calTimeSlots.Invalidate();
		}

		private void LoadApts_LoadDay(DateTime dateTime)
		{
			this.ultraCalendarInfo1.Owners.ClearTimeColourCache();
			// lstOfModalities is copied so that later changes to the field don't change the list
			// used for this load.
			List<decimal> ModalityList = lstOfModalities != null ? new List<decimal>(lstOfModalities) : null;
			// A null or empty selection falls back to every valid modality, so a day is never
			// loaded with no modality filter because nothing was selected.
			if ((lstOfModalities == null) || (lstOfModalities.Count <= 0))
			{
				ModalityList = Modalities_getListOfValidModalityDecimals();
			}
			// When no modality applies, nothing is loaded and the calendar keeps what it already
			// shows.
			if (ModalityList.Count > 0)
			{
				LoadApts_LoadDayImp(dateTime, ModalityList);
			}
		}

		private void LoadApts_LoadDayImp(DateTime dateTime)
		{
			// A null modality list makes the loader fetch the booking summary and the rows without
			// a modality filter.
			LoadApts_LoadDayImp(dateTime, null);
		}

		private void LoadApts_LoadDayImp(DateTime dateTime, List<decimal> ModalityList)
		{
			// avoid reentrancy
			bool mBlnOldLoading = LoadApts_mBlnLoading;
			// The earlier flag value is saved and put back in the finally block, so a nested call
			// can't clear the flag while an outer load is still running.
			LoadApts_mBlnLoading = true;

			Cursor saveCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				DataTable dt = null;
				ArrayList modalityKeys = new ArrayList();

				if (ModalityList == null)
				{
					// The booking summary is loaded with the same day and modality filter as the
					// rows that are read next.
					RISDataStore.getInstance().LoadSPSBookingSummary(dateTime, GUIConfiguration.getInstance().DefaultScheduleSearchLength);
					dt = LoadApts_GetAllAppointmentData(dateTime);
					modalityKeys = LoadApts_GetModalityKeysInAptData(dt);
				}
				else
				{
					RISDataStore.getInstance().LoadSPSBookingSummary(dateTime, GUIConfiguration.getInstance().DefaultScheduleSearchLength, ModalityList);
					dt = LoadApts_GetAllAppointmentData(dateTime, ModalityList);
					modalityKeys = LoadApts_GetModalityKeysInAptData(dt);
				}
				if (dt != null)
					Logger.Log(decimal.Parse("101585"), "LoadApts_LoadDayImp - after LoadApts_GetAllAppointmentData() table row count: " + dt.Rows.Count);
				else
					Logger.Log(decimal.Parse("101585"), "LoadApts_LoadDayImp - after LoadApts_GetAllAppointmentData() table is null");
				// vw is used only to reach column names of the SPS list view when reading rows.
				SPSList vw = new SPSList();
				string[] indexedStrings =
				{
					"{DESCRIPTION}", "{PATIENT_LAST_NAME}",
					"{PATIENT_FIRST_NAME}",
					"{PATIENT_ID}", "{START_DATE}", "{END_DATE}",
					"{DURATION}"
				};

				SPSList spsDetail = new SPSList();
				// The configured description template is turned into a composite format string
				// whose index order matches the arguments passed to string.Format below: 0
				// description, 1 last name, 2 first name, 3 patient id, 4 start, 5 end, 6
				// duration.
				var formatedString = ConvertFromStringtoIndexForStringFormat(
					GUIConfiguration.getInstance().ScheduledStudyDescription,
					indexedStrings);

				if (modalityKeys != null)
					Logger.Log(decimal.Parse("101585"), "LoadApts_LoadDayImp() - Before modality foreach loop. Modality Count = " + modalityKeys.Count);
				else
					Logger.Log(decimal.Parse("101585"), "LoadApts_LoadDayImp() - Before modality foreach loop. Modality Count is null");
				foreach (string mKey in modalityKeys) // modalities
				{
					Logger.Log(decimal.Parse("101585"), "LoadApts_LoadDayImp() - Adding appointments for modality: " + mKey);
					DataRow[] rows;
					// The key joins the day's ticks and the modality key. Each day/modality pair
					// is loaded only once until LoadApts_mLstDatesLoaded is cleared; for example,
					// a second call for the same day skips each modality loaded before.
					if (LoadApts_mLstDatesLoaded.Contains(dateTime.Ticks.ToString() + mKey))
					{
						Logger.Log(decimal.Parse("101585"), "LoadApts_LoadDayImp() - already loaded the day information for that dateTime");
						continue;
					}

					// A null result means the modality has no owner on the calendar, so the pair
					// is not marked as loaded.
					rows = LoadApts_GetAppointmentRowsByModality(dt, mKey);

					if (rows != null)
					{
						Logger.Log(decimal.Parse("101585"), "LoadApts_LoadDayImp() - rows count: " + rows.Length);
						if (OneToNModalityTemplateSupport && OneToN)
						{
							// In one-to-N mode a modality can map to several owners. Every row is
							// offered to each of them, and the owner check below keeps a row only
							// on its own owner.
							foreach (var value in modalityToOwner[mKey])
							{
								foreach (DataRow row in rows)
								{
									Logger.Log(decimal.Parse("101585"), "LoadApts_LoadDayImp() - in foreach on datarows (OneToN)");

									DateTime start = (DateTime)row[DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName];
									// Only rows whose start falls on the date of dateTime or the
									// one before are kept, across a month's end too.
									if (start.Date != dateTime.Date && start.Date != dateTime.Date.AddDays(-1))
									{
										// Drawing these appointments leads to the last loaded day being added to.
										Logger.Log(decimal.Parse("101585"), "LoadApts_LoadDayImp() - tested the start day vs the datetime, calling continue...");
										continue;
									}

									decimal spsKey = ((decimal)row[vw.VWSPSLIST.SPS_CODE_KEYColumn.ColumnName]);
									var ownerTemp = GetOwner(spsKey, decimal.Parse(mKey));
									// A row whose owner can't be found (null) is added under every
									// owner of the modality. A row with a known owner goes only
									// under the owner with that key.
									if (ownerTemp != null && ((KeyedSubObjectBase)ownerTemp).Key != value)
									{
										continue;
									}


									// A DBNull duration becomes 10 minutes, and zero or a negative
									// value becomes the configured minimum study duration.
									DateTime end = LoadApts_CalculateEndTIme(start,
										row[DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName]);
									decimal reqID = ((decimal)row[DSDetails.SPSDetail.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName]);
									string description = row[DSDetails.SPSDetail.SPS.DESCRIPTIONColumn.ColumnName].ToString().Trim();
									string patientLN = row[vw.VWSPSLIST.PATIENT_LAST_NAMEColumn.ColumnName].ToString().Trim();
									string patientFN = row[vw.VWSPSLIST.PATIENT_FIRST_NAMEColumn.ColumnName].ToString().Trim();
									string patientID = row[vw.VWSPSLIST.PATIENT_IDColumn.ColumnName].ToString().Trim();
									string duration = row[DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName].ToString().Trim();

									string desc = string.Format(formatedString, description,
										patientLN, patientFN, patientID, start, end, duration);

									Color aptColor = LoadApts_GetColorBasedOnDesc(desc);
									decimal spsID = ((decimal)row[vw.VWSPSLIST.SPS_IDColumn.ColumnName]);
									// An SPS id already on the calendar is not added again, so
									// rows that show up for several days or owners give only one
									// appointment.
									if (!SearchSPSIDInCalendar(spsID))
									{
										Util_AddApt(start, end, value, aptColor, desc, "", reqID, spsID);

										// Appointments that start the day before, or end the day
										// after, are recorded so that code elsewhere in the
										// control can find those that cross the day boundary.
										if (start.Date == dateTime.Date.AddDays(-1) || end.Date == dateTime.Date.AddDays(1))
										{
											ListOfAptsThatStartedYesterday.Add(spsID);
										}
									}
								}
							}

							// The pair is marked as loaded only after all owners of the modality
							// have been processed.
							LoadApts_mLstDatesLoaded.Add(dateTime.Ticks.ToString() + mKey);
						}
						else
						{
							foreach (DataRow row in rows)
							{
								Logger.Log(decimal.Parse("101585"), "LoadApts_LoadDayImp() - in foreach on datarows (not OneToN)");

								DateTime start = (DateTime)row[DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName];
								if (start.Date != dateTime.Date && start.Date != dateTime.Date.AddDays(-1))
								{
									// Drawing these appointments leads to the last loaded day being added to.
									Logger.Log(decimal.Parse("101585"), "LoadApts_LoadDayImp() - tested the start day vs the datetime, calling continue...");
									continue;
								}
								DateTime end = LoadApts_CalculateEndTIme(start,
									row[DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName]);
								decimal reqID = ((decimal)row[DSDetails.SPSDetail.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName]);
								string description = row[DSDetails.SPSDetail.SPS.DESCRIPTIONColumn.ColumnName].ToString().Trim();
								string patientLN = row[vw.VWSPSLIST.PATIENT_LAST_NAMEColumn.ColumnName].ToString().Trim();
								string patientFN = row[vw.VWSPSLIST.PATIENT_FIRST_NAMEColumn.ColumnName].ToString().Trim();
								string patientID = row[vw.VWSPSLIST.PATIENT_IDColumn.ColumnName].ToString().Trim();
								string duration = row[DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName].ToString().Trim();
								string desc = string.Format(formatedString, description, patientLN, patientFN, patientID, start, end, duration);

								Color aptColor = LoadApts_GetColorBasedOnDesc(desc);
								decimal spsID = ((decimal)row[vw.VWSPSLIST.SPS_IDColumn.ColumnName]);
								if (!SearchSPSIDInCalendar(spsID))
								{
									// Outside one-to-N mode, the owner key is the row's own
									// modality key.
									Util_AddApt(start, end, row[DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName].ToString(), aptColor, desc, "", reqID, spsID);

									if (start.Date == dateTime.Date.AddDays(-1) || end.Date == dateTime.Date.AddDays(1))
									{
										ListOfAptsThatStartedYesterday.Add(spsID);
									}
								}
							}

							LoadApts_mLstDatesLoaded.Add(dateTime.Ticks.ToString() + mKey);
						}
					}
				}
			}
			finally
			{
				Cursor.Current = saveCursor;
				LoadApts_mBlnLoading = mBlnOldLoading;
			}
		}

		private bool SearchSPSIDInCalendar(decimal spsID)
		{
			try
			{
				// Sorting is suspended during the scan and resumed in finally, even when the
				// method returns early on a match. The search is linear over all appointments.
				ultraCalendarInfo1.Appointments.SuspendSort();

				foreach (Appointment app in ultraCalendarInfo1.Appointments.All)
				{
					if (app.SPS_ID == spsID)
						return true;
				}
				return false;
			}
			finally
			{
				ultraCalendarInfo1.Appointments.ResumeSort();
			}
		}

		private string ConvertFromStringtoIndexForStringFormat(string FormatedString, string[] StudyStringIndexes)
		{
			string returnString = FormatedString;
			for (int i = 0; i < StudyStringIndexes.Length; i++)
			{
				//Set up Start and End Dates
				if (StudyStringIndexes[i] == "{START_DATE}" || StudyStringIndexes[i] == "{END_DATE}")
				{
					// For a date token, the closing brace is replaced by a colon to match a token
					// that carries a format. Example: "{START_DATE:HH:mm}" becomes "{4:HH:mm}",
					// while a plain "{START_DATE}" becomes "{4}".
					string IndexRemove = StudyStringIndexes[i].Substring(0, StudyStringIndexes[i].Length - 1) + ":";
					returnString = returnString.Replace(StudyStringIndexes[i], "{" + i + "}");
					returnString = returnString.Replace(IndexRemove, "{" + i + ":");

				}
				else
				{
					returnString = returnString.Replace(StudyStringIndexes[i], "{" + i + "}");
				}
			}
			return returnString;
		}

		private Color LoadApts_GetColorBasedOnDesc(string desc)
		{
			Color col = SchColors.GetInstance().ScheduleAptPreviouslyBooked;
			// The prefix test is done on the formatted description, so its result depends on how
			// the template starts. "NA…" gives black, "Booked…" gives gray, and anything else
			// gives the scheduler's colour for previously booked appointments.
			if (desc.StartsWith("NA"))
			{
				col = Color.Black;
			}
			else if (desc.StartsWith("Booked"))
			{
				col = Color.Gray;
			}
			return col;
		}

		private DateTime LoadApts_CalculateEndTIme(DateTime start, object duration)
		{
			if (duration == System.DBNull.Value)
			{
				duration = 10m;
			}
			// Only a decimal duration of zero or less is replaced by the minimum. Other types are
			// parsed as text below.
			if (duration is Decimal && (Decimal)duration <= 0)
			{
				duration = (decimal)GUIConfiguration.getInstance().MinimumStudyDuration;
			}
			// The duration is in minutes. Example: start 09:00 with duration 15 gives 09:15.
			DateTime end = start.AddMinutes(double.Parse(duration.ToString()));
			return end;
		}

		private void getOwnerByModality()
		{
			// The map is cleared first, so outside one-to-N mode it stays empty.
			this.modalityToOwner.Clear();
			if (!this.OneToN)
				return;

			// Index 0 is skipped. Modalities_LoadPatientData hides Owners[0] and adds the modality
			// owners after it.
			for (int i = 1; i < ultraCalendarInfo1.Owners.Count; i++)
			{
				string modalityKey;
				string template;
				// An owner's key is parsed as an int to find its combined modality/template entry.
				// getOwnerParts splits that entry, and the owner key is listed under its modality
				// key.
				var modAndTemp = KeyModalityTemplateMap[int.Parse(ultraCalendarInfo1.Owners[i].Key)];
				SchedulingUtilities.getOwnerParts(modAndTemp, out modalityKey, out template);
				if (!modalityToOwner.ContainsKey(modalityKey))
				{
					modalityToOwner.Add(modalityKey, new List<string>());
				}
				modalityToOwner[modalityKey].Add(ultraCalendarInfo1.Owners[i].Key);
			}
		}

		private DataRow[] LoadApts_GetAppointmentRowsByModality(DataTable dt, string strModalityKey)
		{
			DataRow[] rows = null;
			// Without details, rows are returned only when the modality has an owner on the
			// calendar (a modalityToOwner entry in one-to-N mode, otherwise an owner with that
			// key); in all other cases the result is null. The merged rows span every date.
			if (!mBlnShowDetails)
			{
				var key = "";
				{
					//Maybe this modality isn't in the cal that was displayed
					if (OneToNModalityTemplateSupport && OneToN)
					{
						key = modalityToOwner.ContainsKey(strModalityKey) ? strModalityKey : "";
					}
					else
					{
						key = ultraCalendarInfo1.Owners.IndexOf(strModalityKey) != -1 ? strModalityKey : "";
					}
				}
				if (key != "")
				{
					rows = Util_GetMergedAptsByOwner(dt, strModalityKey, DateTime.MinValue, DateTime.MaxValue);
				}
			}
			else
			{
				List<DataRow> rowList = new List<DataRow>();
				// The modality key goes into the filter without quotes, so the column is compared
				// with it as a number. A modality with no rows gives an empty array, not null.
				foreach (DataRow aRow in dt.Select(DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName + " = " + strModalityKey))
				{
					rowList.Add(aRow);
				}
				rows = rowList.ToArray();
			}
			return rows;
		}

		private System.Collections.ArrayList LoadApts_GetModalityKeysInAptData(DataTable dt)
		{
			System.Collections.ArrayList modalityKeys = new System.Collections.ArrayList();
			if (dt != null)
				Logger.Log(decimal.Parse("101585"), "LoadApts_GetModalityKeysInAptData - row count: " + dt.Rows.Count);
			else
				Logger.Log(decimal.Parse("101585"), "LoadApts_GetModalityKeysInAptData - dt is null");
			foreach (DataRow row in dt.Rows)
			{
				// Detached and deleted rows are skipped so that rows removed from the cached table
				// add no modality.
				if (row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
				{
					Logger.Log(decimal.Parse("101585"), "LoadApts_GetModalityKeysInAptData - Detached or deleted row, continue...");
					continue;
				}
				string strModalityKey = row[DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName].ToString();
				// In one-to-N mode a modality is kept only if it has owners in modalityToOwner.
				// Otherwise it needs an owner with the same key. Each key is added once, in the
				// order it first appears in the table.
				if (OneToNModalityTemplateSupport && OneToN)
				{
					if (!modalityKeys.Contains(strModalityKey) && modalityToOwner.ContainsKey(strModalityKey))
					{
						modalityKeys.Add(row[DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName].ToString());
					}
				}
				else if (ultraCalendarInfo1.Owners.IndexOf(strModalityKey) > -1)
				// If the key exists in the Owner collection
				{
					int indexOfOwner = ultraCalendarInfo1.Owners.IndexOf(strModalityKey);
					if (indexOfOwner == -1)
					{
						Logger.Log(decimal.Parse("101585"), String.Format("LoadApts_GetModalityKeysInAptData() - The owner {0} does not exist in the owner collection", strModalityKey));
					}
					else
					{
						Logger.Log(decimal.Parse("101585"), String.Format("LoadApts_GetModalityKeysInAptData() - The owner {0} is not visible", strModalityKey));
					}

					if (modalityKeys.IndexOf(strModalityKey) == -1)
					{
						modalityKeys.Add(row[DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName].ToString());
					}
				}
			}

			if (modalityKeys != null)
				Logger.Log(decimal.Parse("101585"), "LoadApts_GetModalityKeysInAptData - modality count: " + modalityKeys.Count);
			else
				Logger.Log(decimal.Parse("101585"), "LoadApts_GetModalityKeysInAptData - modality array is null");
			return modalityKeys;
		}

		private DataTable LoadApts_GetAllAppointmentData(DateTime dateTime)
		{
			return LoadApts_GetAllAppointmentData(dateTime, null);
		}
		private DataTable LoadApts_GetAllAppointmentData(DateTime dateTime, List<decimal> ModalityList)
		{
			// is this the data we want to use (avoid reloading data that we already have in memory)?
			DataTable retVal = null;
			Boolean matchesModalityList = true;
			// A null or empty list can never count as a match. The list matches only when every
			// requested modality is already in the tracked set.
			if ((ModalityList == null) || (ModalityList.Count == 0))
			{
				matchesModalityList = false;
			}
			else
			{
				foreach (decimal value in ModalityList)
				{
					if (!ListofModalitiesofCurrentLoadedSPSData.Contains(value))
					{
						matchesModalityList = false;
						break;
					}
				}
			}
			// The cached table is considered only when the day's start equals the day loaded last
			// and the list doesn't match the tracked set. Any other case reloads below.
			if ((DT_MakeStartOfDay(dateTime).CompareTo(DateofCurrentLoadedSPSData) == 0) && !matchesModalityList)
			{
				// The == here compares object references, so the cached table is reused only when
				// its stored ModalityList entry is the same object as the list passed in, or when
				// both are null.
				if ((LoadApts_CurrentLoadedSPSAppointmentData != null) && (LoadApts_CurrentLoadedSPSAppointmentData.ExtendedProperties["ModalityList"] == ModalityList))
				{
					retVal = LoadApts_CurrentLoadedSPSAppointmentData;
				}
				else
				{
					if ((ModalityList == null) || (ModalityList.Count == 0))
					{
						retVal = GetSPSListsThreaded(dateTime);
					}
					else
					{
						// Missing modalities are added to the tracked set before fetching, so the
						// set grows to cover every modality requested for this day.
						for (var i = ModalityList.Count - 1; i >= 0; i--)
						{
							if (!ListofModalitiesofCurrentLoadedSPSData.Contains(ModalityList[i]))
							{
								ListofModalitiesofCurrentLoadedSPSData.Add(ModalityList[i]);
							}
						}
						retVal = GetSPSListsThreaded(dateTime, ModalityList);
					}
					LoadApts_CurrentLoadedSPSAppointmentData = retVal;
				}
			}
			else
			{
				// On a reload the tracked set is replaced by the requested modalities and the
				// tracked day by this day's start.
				ListofModalitiesofCurrentLoadedSPSData.Clear();
				if (ModalityList != null && ModalityList.Count > 0)
				{
					for (var i = ModalityList.Count - 1; i >= 0; i--)
					{
						if (!ListofModalitiesofCurrentLoadedSPSData.Contains(ModalityList[i]))
						{
							ListofModalitiesofCurrentLoadedSPSData.Add(ModalityList[i]);
						}
					}
				}


				DateofCurrentLoadedSPSData = DT_MakeStartOfDay(dateTime);
				if ((ModalityList == null) || (ModalityList.Count == 0))
				{
					retVal = GetSPSListsThreaded(dateTime);
				}
				else
				{
					retVal = GetSPSListsThreaded(dateTime, ModalityList);
				}
				LoadApts_CurrentLoadedSPSAppointmentData = retVal;
			}
			// The end-time column is added only once. A table that already has it, such as a
			// reused one, is stored as is.
			if (retVal.Columns.Contains("tmpEnd_DateTime"))
			{
				LoadApts_withEndDate = retVal;
			}
			else
			{
				LoadApts_withEndDate = AddEndDate(retVal);
			}

			// An invariant locale keeps later Select filters and value comparisons on this table
			// the same on every machine.
			retVal.Locale = System.Globalization.CultureInfo.InvariantCulture;
			return retVal;
		}

		private DataTable GetSPSListsThreaded(DateTime dateTime)
		{
			return GetSPSListsThreaded(dateTime, null);
		}

		private DataTable GetSPSListsThreaded(DateTime dateTime, List<decimal> ModalityList)
		{
			if (ModalityList != null)
			{
				Logger.Log(decimal.Parse("101585"), "GetSPSListsThreaded(" + dateTime.ToString() + ", ModalityList[" + ModalityList.Count + "])");
			}
			try
			{
				DataTable ourSPSList;

				// The list is fetched directly on the calling thread. A null result is returned
				// without being logged.
				ourSPSList = LoadApts_OurGetSPSList(dateTime, ModalityList);
				string output = "";
				if (ourSPSList != null)
				{
					output = "GetSPSListsThreaded() - After the call to LoadApts_OurGetSPSList()." + Environment.NewLine + "number of results: " + ourSPSList.Rows.Count;
					Logger.Log(decimal.Parse("101585"), output);
				}

				return ourSPSList;
			}
			finally
			{
			}
		}


		private void GetOurSPSListThread(out DataTable ourSPSList, DateTime dateTime)
		{
			// The out parameter gets the list loaded with no modality filter.
			ourSPSList = LoadApts_OurGetSPSList(dateTime);
		}

		public static DataTable AddEndDate(DataTable dt)
		{
			// The end column is computed only when both source columns exist. Deleted rows and
			// rows with a null start or duration keep a null end.
			if (dt.Columns.Contains("start_datetime") &&
				dt.Columns.Contains("DURATION"))
			{
				if (!dt.Columns.Contains("tmpEnd_DateTime"))
				{
					// When the column already exists, its values are overwritten for rows with
					// both inputs, and other rows keep their values.
					dt.Columns.Add("tmpEnd_DateTime", System.Type.GetType("System.DateTime"));
				}

				foreach (DataRow dr in dt.Rows)
				{
					if (dr.RowState == DataRowState.Deleted) continue;
					if (!dr.IsNull("start_datetime") && !dr.IsNull("DURATION"))
					{
						DateTime sdt = (DateTime)dr["start_datetime"];
						decimal dur =
							(decimal)dr["DURATION"];
						// Example: start 08:00 with duration 45 gives an end of 08:45. The decimal
						// is converted to double, so fractional minutes are kept.
						dr["tmpEnd_DateTime"] = sdt.AddMinutes((double)dur);
					}
				}
			}
			return dt;
		}

		private DataTable LoadApts_OurGetSPSList(DateTime dateTime)
		{
			return LoadApts_OurGetSPSList(dateTime, null);
		}

		private DataTable LoadApts_OurGetSPSList(DateTime dateTime, List<decimal> ModalityList)
		{
			Logger.Log(decimal.Parse("101585"), "LoadApts_OurGetSPSList(" + dateTime.ToString() + ", ...)");

			bool modalityCountMatches = true;

			List<decimal> listOfSPSWithPPS = null;
			// SPS ids listed in the detail dataset's extended property are protected from the
			// removal below. Without that property none are protected.
			if (mSpsDetail.ExtendedProperties.ContainsKey("ListOfSPSIDsThatHavePPS"))
			{
				listOfSPSWithPPS = (List<decimal>)mSpsDetail.ExtendedProperties["ListOfSPSIDsThatHavePPS"];
			}
			else
			{
				listOfSPSWithPPS = new List<decimal>();
			}
			var modality = new Velneto.RISr2.Datastore.WebReference.Modality();
			DataTable ourSPSList =
				RISDataStore.getInstance().getSPSListFromCache(dateTime, ModalityList);

			string output = "";
			if (ourSPSList != null)
			{
				output =
					"LoadApts_OurGetSPSList() - After the call to getSPSListFromCache()." +
					Environment.NewLine + "number of results: " + ourSPSList.Rows.Count;
				Logger.Log(decimal.Parse("101585"), output);
			}
			// When the detail dataset has SPS rows, cached rows whose id is in spsPKs and has no
			// PPS are marked deleted, and later loops skip them.
			if (mSpsDetail.SPS != null && mSpsDetail.SPS.Count > 0)
			{
				foreach (DataRow row in ourSPSList.Rows)
				{
					if (row.RowState == DataRowState.Deleted)
						continue;
					decimal key = (decimal)row[DSDetails.SPSDetail.SPS.SPS_IDColumn.ColumnName];
					if (!listOfSPSWithPPS.Contains(key))
					{
						if (spsPKs.Contains(key))
						{
							row.Delete();
						}
					}
				}
			}

			// The day's start is the key of the per-patient span list. Spans for the current
			// patient are added to it on every call.
			dateTime = DT_MakeStartOfDay(dateTime);
			foreach (DataRow row in ourSPSList.Rows)
			{
				if (row.RowState == DataRowState.Deleted)
					continue;

				// Only rows for the patient in patientKey add spans. All other rows pass through
				// unchanged.
				if ((decimal)row[DSDetails.SPSDetail.REQUESTED_PROCEDURE.PATIENT_PERSON_KEYColumn.ColumnName] == patientKey)
				{
					if (!mThisPatientsAptsByDate.ContainsKey(dateTime))
						mThisPatientsAptsByDate[dateTime] = new List<Velneto.RISr2.Lib.util.DateSpan>();

					DateTime start = (DateTime)row[DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName];
					// The duration is cast to int here, so fractional minutes are dropped. 30.9
					// gives 30 minutes. A null duration gives an empty span (end = start).
					DateTime end = row.IsNull(DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName) ? start : start.AddMinutes((int)(decimal)row[DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName]);
					mThisPatientsAptsByDate[dateTime].Add(new Velneto.RISr2.Lib.util.DateSpan(start, end));
				}
			}

			if (mThisPatientsAptsByDate.ContainsKey(dateTime))
			{
				// After sorting, when a later span intersects span i, ds.End takes the larger end
				// and the later span is removed. i is then stepped back so the same index is
				// compared again. Example: 09:00–09:30 and 09:15–10:00 give 09:00–10:00.
				mThisPatientsAptsByDate[dateTime].Sort();
				for (var i = 0; i < mThisPatientsAptsByDate[dateTime].Count; i++)
				{
					Velneto.RISr2.Lib.util.DateSpan ds = mThisPatientsAptsByDate[dateTime][i];
					for (var next = i + 1; next < mThisPatientsAptsByDate[dateTime].Count; next++)
					{
						Velneto.RISr2.Lib.util.DateSpan dsToCompare = mThisPatientsAptsByDate[dateTime][next];
						if (dsToCompare.Intersect(ds) != Velneto.RISr2.Lib.util.DateSpan.NoValueDateSpan)
						{
							if (dsToCompare.End > ds.End)
								ds.End = dsToCompare.End;

							mThisPatientsAptsByDate[dateTime].Remove(dsToCompare);
							i--;
							break;
						}
					}
				}
			}



			return ourSPSList;
		}


		internal void Modalities_LoadPatientData()
		{
			// Month-view caches are cleared before the owners are rebuilt, so no cached image or
			// slot data from the old owners stays in use.
			ClearMonthViewData();

			ControlHelper.ClearControlsWithDispose(this.ultraCalendarInfo1.Owners);

			// Make sure that the columns are resizable
			calTimeSlots.AllowColumnResizing = DefaultableBoolean.True;
			// Scroll one column at a time
			calTimeSlots.ColumnScrolling = DayViewColumnScrolling.Column;

			// Owners[0] stays as a hidden owner. getOwnerByModality starts at index 1 for that
			// reason.
			ultraCalendarInfo1.Owners[0].Visible = false;
			// This will be the hidden owner

			try
			{
				// The owners are grouped by modality type and then sorted, so owners of the same
				// type sit next to each other.
				Hashtable arrayOfOwnersByType = Modalities_GetModalitesIndexedByType();
				ArrayList arrSortedModalities = Modalites_GetSortedByModalityType(arrayOfOwnersByType);

				object typeOfLastOwnerAdded = null;
				foreach (Owner obj in arrSortedModalities)
				{
					// A new index entry is written only when the type changes. Because the owners
					// are sorted by type, each type group gets one entry at the position where it
					// starts.
					if (!obj.Tag.Equals(typeOfLastOwnerAdded))
					{
						mModalityTypeByIndex[mModalityTypeByIndex.Count] = obj.Tag;
					}
					typeOfLastOwnerAdded = obj.Tag;

					Owner tmpOwner = ultraCalendarInfo1.Owners.Add(obj.Key, obj.Name);
					tmpOwner.Tag = obj.Tag;
					tmpOwner.ToolTip = obj.ToolTip;
					// New owners start hidden, and code elsewhere decides which ones to show.
					tmpOwner.Visible = false;
				}

				// The active day is loaded at once with the new owners. DoFinalSort runs in
				// finally even when loading throws.
				LoadApts_LoadDay(ultraCalendarInfo1.ActiveDay.Date);
			}
			finally
			{
				DoFinalSort();
			}
		}

		private void ClearMonthViewData()
		{
			// The timer is disposed and set to null so that a pending month-view summary can't run
			// against data that is being cleared.
			if (tmrDelayMonthViewSummaryInfo != null)
			{
				tmrDelayMonthViewSummaryInfo.Dispose();
				tmrDelayMonthViewSummaryInfo = null;
			}

			// A new dictionary replaces the old one, so the unavailable-slot cache starts empty.
			mCacheOfUnavailableSlotsByDayForAllVisibleModalities = new Dictionary<DateTime, List<Velneto.RISr2.Lib.util.DateSpan>>();

			foreach (DateTime dt in ultraMonthViewSingle1.mCacheOfAvailableImageByDay.Keys)
			{
				Bitmap bm = ultraMonthViewSingle1.mCacheOfAvailableImageByDay[dt];
				bm.Dispose();
			}

			ultraMonthViewSingle1.mCacheOfAvailableImageByDay.Clear(); // the disposed bitmaps go too: the month view must not paint them

			// DW-10518: Force data reload for all views since some of the calendar data may no longer be relevant
			ControlHelper.ClearControlsWithDispose(ultraCalendarInfo1.Notes);

			InitListOfValidColours();

			// In month view the scroll handler is called directly to rebuild the summary data for
			// the visible range, and then the view is repainted at once.
			if (mBlnView == "Month")
			{
				MonthView_ultraMonthViewSingle1_AfterScroll(null, null);
				this.ultraMonthViewSingle1.Invalidate();
				this.ultraMonthViewSingle1.Refresh();
			}
		}

		private ArrayList Modalites_GetSortedByModalityType(Hashtable arrayOfOwnersByType)
		{

			ArrayList arrSortedModalities = new ArrayList();
			ArrayList keys = new ArrayList(arrayOfOwnersByType.Keys);
			// The type keys are sorted, so the groups come out in ascending type order.
			keys.Sort();
			
			foreach (object key in keys)
			{
				List<Owner> ownersForType = (List<Owner>)arrayOfOwnersByType[key];
				List<KeyValuePair> ownersForTypeSortedByLoc = new List<KeyValuePair>();

				foreach (Owner owner in ownersForType)
				{
					// Each owner is paired with its modality's location string. The sort then
					// orders the owners inside a type by KeyValuePair's own comparison, and only
					// the owners are copied out.
					KeyValuePair currentKeyValuePair = new KeyValuePair(owner, ModalityLocation.GetModalityLocationString(decimal.Parse(owner.Key)));
					ownersForTypeSortedByLoc.Add(currentKeyValuePair);
				}
				ownersForTypeSortedByLoc.Sort();
				foreach (KeyValuePair item in ownersForTypeSortedByLoc)
				{
					arrSortedModalities.Add(item.Key);
				}
			}
			return arrSortedModalities;
		}
	}
}
