/*
 * Turns a patient's scheduled procedure steps into calendar appointments and decides which
 * modality owners the calendar shows. CalledByStep1_LoadPrevApts clears active appointments and
 * rebuilds them from the step rows, either one owner per modality or, in one-to-N mode, one owner
 * per modality-template pairing. CalledByStep1_LoadSeriesData rebuilds the shared mSeriesSearch
 * table: placeholder rules for every step first, then real timing rules from the study series. The
 * visibility methods hide an owner whose modality is outside its open and close dates, or whose
 * time slots from the start time to the end of the day have no available stretch of at least five
 * minutes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Infragistics.Win;

using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;


using RStrings = Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources;    // To force it to use Visual Studio Properties

using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System.Collections.ObjectModel;   // For making observable collection allow IEnumerable to tie together Datatable and datagridview to autoupdate




namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {
        #region Layout/Setup Screen Calls

        // Called after control is loaded to update appointments.
        public void CalledByStep1_LoadPrevApts(SPSDetail spsDetails)
        {
            // A null detail set returns at once, so the appointments already on the calendar are
            // left as they are.
            if (spsDetails == null)
                return;

            // Remove existing(old) Study Appointments from Calendar.     Otherwise, Appointments will accumulate each time a different study is selected.
            List<Appointment> ExistingAppointments = new List<Appointment>();
            // Appointments to drop are collected first and removed in a second loop, so the
            // collection is not changed while it is being enumerated.
            foreach (Appointment oApt in ultraCalendarInfo1.Appointments)
            {
                // Only appointments that Util_isActiveApt accepts are removed; any others stay on
                // the calendar next to the rebuilt ones.
                if (Util_isActiveApt(oApt))//DXI-26658
                {
                    ExistingAppointments.Add(oApt);
                }                 
            }

            foreach (Appointment oApt in ExistingAppointments)
                ultraCalendarInfo1.Appointments.Remove(oApt);

            // Read once before the loop; only the one-to-N branch uses it, to look up an exception
            // template for each schedule row.
            ScheduleException oSch = (ScheduleException)RISDataStore.getInstance().getLookupTable("ScheduleException");
           
            foreach (SPSDetail.SPSRow oSPSRow in spsDetails.SPS)
            {
                // Reading a column of a deleted DataRow throws, so such rows must be skipped
                // before any field is touched.
                if (oSPSRow.RowState == DataRowState.Deleted) // deleted row. do not process.
                    continue;

                // Stays empty when the step has no series sequence, and is passed on that way to
                // GetDurationForStudy.
                String strSeriesSeqID = "";
                if (!oSPSRow.IsSERIES_SEQUENCE_IDNull())
                {
                    strSeriesSeqID = oSPSRow.SERIES_SEQUENCE_ID.ToString();
                }


                // CONVERT this to get translated values( from studyXseries tables into the READ ONLy field INTERNAL_DURATION)
                GetDurationForStudy(oSPSRow.SPS_CODE_KEY, strSeriesSeqID);

                // Steps without a modality get no appointment and are not flagged red either; they
                // are simply passed over.
                if (!oSPSRow.IsMODALITY_KEYNull())
				{
                    // DXI-26842 - will crash if no START_DATETIME value
                    try
                    {
                        // The typed row property throws when START_DATETIME is null, which sends
                        // control to the catch below, where the summary row is marked as not
                        // booked.
                        DateTime StartTime = oSPSRow.START_DATETIME;
                        // The end time comes from LoadApts_CalculateEndTIme using the start and
                        // the row's DURATION, and the same pair is used for every appointment this
                        // step produces.
                        DateTime EndTime = LoadApts_CalculateEndTIme(StartTime,oSPSRow.DURATION);

                        //DXI-35168: Root Cause: When booking for any modality-code, we should delete All modality- templates for the modality [Means including those that represent dflt_tmpl and also that represent Exception-Templates]
                        if (OneToNModalityTemplateSupport && OneToN)
                        {
                            // In one-to-N mode a modality can map to several owners, so every
                            // schedule row in this modality's group is tried, and one step may
                            // produce zero, one or several appointments.
                            ModalityScheduleGroup mgroupChecked = ProcedureCodePickerCtr.GetModalityScheduldeGroup(oSPSRow.MODALITY_KEY.ToString(), (decimal)this.SchedulingSettingsState.ModalityScheduleGroupKey);

                            foreach (ModalityScheduleGroup.MODALITY_SCHEDULERow MLTX in mgroupChecked.MODALITY_SCHEDULE)
                            {
                                // The default template key is replaced by "sek:" plus the
                                // exception key whenever GetScheduleExcpetionKey returns anything
                                // other than -1, so the owner lookup then targets the exception
                                // template's owner.
                                string strTemplateKeyForApp = MLTX.SCHEDULE_TEMPLATE_KEY.ToString();
                                //Check for exception Templates
                                decimal schExcptionKey = GetScheduleExcpetionKey(SchedulingSettingsState.ModalityScheduleGroupKey,
                                                 oSPSRow.SPS_CODE_KEY,
                                                 oSch, MLTX.MODALITY_KEY.ToString());
                                if (schExcptionKey != -1)
                                    strTemplateKeyForApp = "sek:" + schExcptionKey;

                                // The calendar owner key is the position of the composed
                                // modality-template key in KeyModalityTemplateMap, written as a
                                // string; for example, a composed key at index 2 gives owner "2",
                                // and a key missing from the map gives "-1".
                                string OwnerKey = SchedulingUtilities.getOwnerKey(MLTX.MODALITY_KEY.ToString(), strTemplateKeyForApp);
                                string OwnerKeyForApp = KeyModalityTemplateMap.IndexOf(OwnerKey).ToString();
                                // An appointment is added only when the map has the key, that
                                // owner is visible, and the schedule row belongs to the same
                                // procedure code as the step.
                                if (!OwnerKeyForApp.Equals("-1")
                                    && ultraCalendarInfo1.Owners[OwnerKeyForApp].Visible && MLTX.SPS_CODE_KEY == oSPSRow.SPS_CODE_KEY)
                                {
                                    Appointment NewApp = new Appointment(StartTime, EndTime);
                                    // Each appointment gets its own new list that holds only this
                                    // step's procedure code key.
                                    NewApp.StudyKeys = new List<decimal>();
                                    NewApp.StudyKeys.Add(oSPSRow.SPS_CODE_KEY);
                                    NewApp.SPS_ID = oSPSRow.SPS_ID;
                                    // Left empty here; UpdateAptDescription fills it in after the
                                    // appointment has been added to the calendar.
                                    NewApp.Description = "";

                                    if (!oSPSRow.IsSERIES_SEQUENCE_IDNull())
                                    {
                                        NewApp.seriesSequenceID = oSPSRow.SERIES_SEQUENCE_ID .ToString();
                                    }
                                    // The series comes from the procedure code alone, while
                                    // seriesSequenceID above is set only when the step row has
                                    // one.
                                    NewApp.series = GetSeriesForStudy(oSPSRow.SPS_CODE_KEY);
                                    NewApp.OwnerKey = OwnerKeyForApp.ToString();
                                    // The appointment joins the calendar before
                                    // UpdateAptDescription runs, the same order as in the
                                    // one-to-one branch.
                                    ultraCalendarInfo1.Appointments.Add(NewApp);

                                    UpdateAptDescription(NewApp);
                                }
                            }
                        }
                        else
                        {
                            // In one-to-one mode the owner key is the modality key itself, and
                            // appointments are created only for owners currently visible.
                            if (ultraCalendarInfo1.Owners[oSPSRow.MODALITY_KEY.ToString()].Visible)
                            {
                                Appointment NewApp = new Appointment(StartTime, EndTime);
                                NewApp.StudyKeys = new List<decimal>();
                                NewApp.StudyKeys.Add(oSPSRow.SPS_CODE_KEY);
                                NewApp.SPS_ID = oSPSRow.SPS_ID;
                                NewApp.Description = "";

                                if (!oSPSRow.IsSERIES_SEQUENCE_IDNull())
                                {
                                    NewApp.seriesSequenceID = oSPSRow.SERIES_SEQUENCE_ID.ToString();
                                }
                                NewApp.series = GetSeriesForStudy(oSPSRow.SPS_CODE_KEY);
                                // The owner key is the raw modality key, unlike the map index used
                                // in one-to-N mode.
                                NewApp.OwnerKey = oSPSRow.MODALITY_KEY.ToString();
                                ultraCalendarInfo1.Appointments.Add(NewApp);

                                UpdateAptDescription(NewApp);
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // DXI-26842
                        // Set START_DATETIME column to null and trigger BOOKING Status Red message
                        if (spsDetails.Tables[TableSPSSummary.TableName] != null)
                        {
                            // Finds the summary rows for the failing step with a DataTable filter
                            // such as "SPS_CODE_KEY = 42", built from the step's code key.
                            DataRow[] filteredDataRow = spsDetails.Tables[TableSPSSummary.TableName].Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + oSPSRow.SPS_CODE_KEY);
                            foreach (DataRow dr in filteredDataRow)
                            {
                                // Start is cleared to an empty DateTimeObj, the modality is nulled
                                // and the booking image is set to red, so the summary grid shows
                                // the step as not booked.
                                dr[TableSPSSummary.ColName_START_DATETIME] = new DateTimeObj();
                                //START datetime because, Red message will trigger through change event
                                dr[TableSPSSummary.ColName_ModalityKey] = DBNull.Value;
                                dr[TableSPSSummary.ColName_BOOKINGStatus_Image] = TypeHelper.ImageToBytes(Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.red);
                            }
                        }
                    }
                }//(!oSPSRow.IsMODALITY_KEYNull())
            }
        }

        /// <summary>
        /// This is called from Step1 onShown
        /// </summary>
        /// <param name="dtsByModality"></param>
		internal void CalledByStep1_LoadProcedureItems(List<DataTable> dtsByModality)
		{			
			throw new Exception("remove this soon");
		}
		
        /// <summary>
        /// This is called from Step1 onShown
        /// DXI-28706
        /// </summary>
        private void CalledByStep1_LoadSeriesData()
		{
			// A fresh table is built on every call, so rules from an earlier study never carry
			// over into this one.
			mSeriesSearch = new Velneto.RISr2.Datastore.WebReference.StudySeries.STUDY_SERIES_ITEMDataTable();
				
			// Placeholders for every step must exist first, because the loop below only replaces
			// rows it can match and ignores series items that have no placeholder.
			AddAllStudiesToSeriesRules();

            // Get any studies that have series/sequences
            Velneto.RISr2.Datastore.WebReference.StudySeries StudySeries = new Velneto.RISr2.Datastore.WebReference.StudySeries();
            // The new instance above is used only for its DataSetName, which fetches the cached
            // lookup table that replaces it.
            StudySeries = (Velneto.RISr2.Datastore.WebReference.StudySeries)RISDataStore.getInstance().getLookupTable(StudySeries.DataSetName);
            string strColSTUDY_SERIES_KEY = StudySeries.STUDY_SERIES_ITEM.STUDY_SERIES_KEYColumn.ColumnName;
            string strColSEQUENCE_ID = StudySeries.STUDY_SERIES_ITEM.SEQUENCE_IDColumn.ColumnName;
            string strColSPS_CODE_KEY = StudySeries.STUDY_SERIES_ITEM.SPS_CODE_KEYColumn.ColumnName;


            /*
             * T-50606 , T-50608 : Procedures with no series associated were failing to load.
             * added a check to verify a non-null SVALUE.
             */ 


            decimal ParentStudySeriesRowKey = 0;
            // The first requested procedure that has a series key supplies the parent series; if
            // none has one, the key stays 0 and that is what gets looked up.
            if (mSpsDetail.REQUESTED_PROCEDURE.Select(strColSTUDY_SERIES_KEY + " Not is null ").Length > 0)
            {
                SPSDetail.REQUESTED_PROCEDURERow r = (SPSDetail.REQUESTED_PROCEDURERow)mSpsDetail.REQUESTED_PROCEDURE.Select(strColSTUDY_SERIES_KEY + " Not is null " )[0];
                ParentStudySeriesRowKey = r.STUDY_SERIES_KEY;
            }
           
            // The generated FindBy method returns null when no row matches, and then mSeriesSearch
            // keeps only the placeholder rules.
            Velneto.RISr2.Datastore.WebReference.StudySeries.STUDY_SERIESRow StudySeriesRow =
                StudySeries.STUDY_SERIES.FindBySTUDY_SERIES_KEY(System.Convert.ToDecimal(ParentStudySeriesRowKey));

            if (StudySeriesRow != null)
            {
                // Items of the parent series are read in ascending SEQUENCE_ID order,
                // sORDER_BY_ASCENDING_SUFFIX being added to the sort column name.
                foreach ( System.Data.DataRow dr in StudySeries.STUDY_SERIES_ITEM.Select(strColSTUDY_SERIES_KEY + " = " + StudySeriesRow.STUDY_SERIES_KEY.ToString(), strColSEQUENCE_ID + sORDER_BY_ASCENDING_SUFFIX))
				{
                    // A placeholder matches only when both the procedure code and the sequence id
                    // agree, so steps with sequence -1 never pick up a series rule.
                    DataRow[] foundrows = mSeriesSearch.Select(strColSPS_CODE_KEY + " = " + dr[strColSPS_CODE_KEY].ToString() + " AND " + strColSEQUENCE_ID + " = " + dr[strColSEQUENCE_ID]);
                    if (foundrows.Length > 0)
                    {
                        // The placeholder's item key is saved first so the replacement row keeps
                        // the same key.
                        decimal dSTUDY_SERIES_ITEM_KEY = (decimal)foundrows[0][mSeriesSearch.STUDY_SERIES_ITEM_KEYColumn.ColumnName];
                    
					    // The placeholder is removed and a new row is added instead of editing it
					    // in place, so the replacement ends up at the end of the table.
					    mSeriesSearch.Rows.Remove(foundrows[0]);
					    Velneto.RISr2.Datastore.WebReference.StudySeries.STUDY_SERIES_ITEMRow newrw = mSeriesSearch.NewSTUDY_SERIES_ITEMRow();
					    // The real minimum-before, maximum-after and normal-work-day rules from
					    // the series item replace the placeholder's zeros and "N".
					    newrw.MINIMUM_MINUTES_BEFORE = (decimal)dr[StudySeries.STUDY_SERIES_ITEM.MINIMUM_MINUTES_BEFOREColumn.ColumnName];
					    newrw.MAXIMUM_MINUTES_AFTER = (decimal)dr[StudySeries.STUDY_SERIES_ITEM.MAXIMUM_MINUTES_AFTERColumn.ColumnName];
					    newrw.ONLY_ON_NORMAL_WORK_DAY = (String)dr[StudySeries.STUDY_SERIES_ITEM.ONLY_ON_NORMAL_WORK_DAYColumn .ColumnName];
					    newrw.RP_CODE_KEY = (decimal)dr[StudySeries.STUDY_SERIES_ITEM.RP_CODE_KEYColumn.ColumnName];
					    newrw.SPS_CODE_KEY = (decimal)dr[StudySeries.STUDY_SERIES_ITEM.SPS_CODE_KEYColumn.ColumnName];
					    newrw.STUDY_SERIES_ITEM_KEY = dSTUDY_SERIES_ITEM_KEY;

					    newrw.SEQUENCE_ID = (decimal)dr[strColSEQUENCE_ID];
					    newrw.RP_CODE_KEY = -1;
					    // The parent series key links the row to its series, while placeholders
					    // keep -1.
					    newrw.STUDY_SERIES_KEY = StudySeriesRow.STUDY_SERIES_KEY;
					    mSeriesSearch.AddSTUDY_SERIES_ITEMRow(newrw);
					
				    }
				}
			}
        }
        
        /// <summary>
        /// DXI-28706: This since GetSeries will return -1 for studies which have no series.
        /// We want those studies in the SearchSeries so we can know their MIN_MAX RP  for scheduling via Calendar
        /// </summary>
        private void AddAllStudiesToSeriesRules()
        {
            // Steps with sequence -1 or null get neutral rules: zero minutes before and after, not
            // limited to work days, and -1 for sequence, RP code and series.
            DataRow[] studiesWithNoSequence = mSpsDetail.SPS.Select(mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " = -1 OR " + mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " IS NULL", mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName);
            
            foreach (DataRow dr in studiesWithNoSequence)
            {
                Velneto.RISr2.Datastore.WebReference.StudySeries.STUDY_SERIES_ITEMRow newrw = mSeriesSearch.NewSTUDY_SERIES_ITEMRow();
                newrw.MINIMUM_MINUTES_BEFORE = decimal.Zero;
                newrw.MAXIMUM_MINUTES_AFTER = decimal.Zero;
                newrw.ONLY_ON_NORMAL_WORK_DAY = "N";
                newrw.SPS_CODE_KEY = (decimal)dr[mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName];
                // Item keys follow the row count, so in a table that has just been created they
                // run 1, 2, 3 in the order rows are added; for example, with two rows already
                // present the next key is 3.
                newrw.STUDY_SERIES_ITEM_KEY = mSeriesSearch.Count + 1;
                newrw.SEQUENCE_ID = -1;
                newrw.RP_CODE_KEY = -1;
                newrw.STUDY_SERIES_KEY = -1;
                mSeriesSearch.AddSTUDY_SERIES_ITEMRow(newrw);
            }


            // Rows with a null sequence were picked up by the first query; this query takes steps
            // that have a real sequence id.
            DataRow[] studiesWithSequence = mSpsDetail.SPS.Select(mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " <> -1", mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName);

            foreach (DataRow dr in studiesWithSequence)
            {
                Velneto.RISr2.Datastore.WebReference.StudySeries.STUDY_SERIES_ITEMRow newrw = mSeriesSearch.NewSTUDY_SERIES_ITEMRow();
                newrw.MINIMUM_MINUTES_BEFORE = decimal.Zero;
                newrw.MAXIMUM_MINUTES_AFTER = decimal.Zero;
                newrw.ONLY_ON_NORMAL_WORK_DAY = "N";
                newrw.SPS_CODE_KEY = (decimal)dr[mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName];
                newrw.STUDY_SERIES_ITEM_KEY = mSeriesSearch.Count + 1;
                // The step's own sequence id is kept so CalledByStep1_LoadSeriesData can match
                // this placeholder to a series item.
                newrw.SEQUENCE_ID = (decimal)dr[mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName];
                newrw.RP_CODE_KEY = -1;
                newrw.STUDY_SERIES_KEY = -1;
                mSeriesSearch.AddSTUDY_SERIES_ITEMRow(newrw);
            }
        }

        /// <summary>
        /// This is called from Step1 onShown
        /// </summary>
        private void CalledByStep1_LimitListOfModalitiesShown()
		{
			// In one-to-one mode every owner is hidden first, so only owners that
			// limitListOfModalitiesShown shows again stay visible; in one-to-N mode the current
			// visibility is kept.
			if (!OneToN)
			{
				foreach (Owner o in ultraCalendarInfo1.Owners)
				{
					o.Visible = false;
				}
			}
			
			limitListOfModalitiesShown();
		}

        /// <summary>
        /// Will limit the list of modalities shown
        /// </summary>
        private void limitListOfModalitiesShown()
        {
            // The error label is hidden on every call and shown again below only when the
            // missing-configuration text is present.
            lblInvalidConfiguration.Visible = false;
            lblInvalidConfiguration.SendToBack();
            if (this.Enabled)
            {
                // Booking a walk-in during closed time turns off the search options and the
                // suggest button, but scheduling now stays possible.
                pnlSearhcOptions.Enabled = !AllowBookingInCloseTimeForWalkin;
                pnlScheduleNow.Enabled = true;
                btnSuggest.Enabled = !AllowBookingInCloseTimeForWalkin;
                uddSuggest.Enabled = true;
            }
            else
            {
                // When the whole control is disabled, navigation and both panels are turned off,
                // and the suggest controls keep whatever state they had.
                btnNext.Enabled = false;
                btnPrevious.Enabled = false;
                pnlSearhcOptions.Enabled = false;
                pnlScheduleNow.Enabled = false;
            }

            List<String> listOfKeys = Modalities_getListOfValidModalities();
			
            // With no valid modalities the tree is emptied; the error message and disabled buttons
            // follow only if a missing-configuration description was recorded.
            if (listOfKeys.Count == 0)
            {
                this.modalityTree1.ResetData();
				
                if (mStrSPSCodeDescMissingModalityConfiguration.Length > 0)
                {
                    btnSuggest.Enabled = false;
                    btnNext.Enabled = false;
                    btnPrevious.Enabled = false;
                    uddSuggest.Enabled = false;
					
                    if (mStrSPSCodeDescMissingModalityConfiguration.StartsWith('\u0005'.ToString()))   // Flag to translate the custom message parameter
                        lblInvalidConfiguration.Text = mStrSPSCodeDescMissingModalityConfiguration.Substring(1);    // bypasses the flag in custom message
                    else
                    {
                        //T-47589:: Root Cause:: "Your account is not configured for scheduling '{0}" this is in ADMn DB Translations as "Your account is not configured for scheduling '{0}'."
                        // -  need to store that message for later to put in translation
                        var invalidConfigurationMessage = GUIIntercept.ApplyTranslation("Your account is not configured for scheduling '{0}'.");
                        // The stored description fills the {0} slot of the translated message.
                        lblInvalidConfiguration.Text = String.Format(invalidConfigurationMessage, mStrSPSCodeDescMissingModalityConfiguration);
                    }

                    lblInvalidConfiguration.TextAlign = ContentAlignment.MiddleCenter;
                    lblInvalidConfiguration.Visible = true;
                    lblInvalidConfiguration.BringToFront();
                }
            }
            else
            {
                lblInvalidConfiguration.Visible = false;
                // Both trees receive the same key list so their checked states can be kept in
                // step.
                modalityTree1.DisplayModalities(listOfKeys);
                modalityTree2.DisplayModalities(listOfKeys);
					
                // Utilization and availability are reloaded only for the panels that are showing,
                // which saves the work when they are hidden.
                if (pnlModalityUtilization.Visible)
                {
                    loadUtilizationPercents();
                }
				
                if (pnlAvailability.Visible)
                {
                    LoadStudyList();
                    if (AppointmentAvailibityCtrl.tabControl1.Visible)
                    {
                        //DXI-17700, 16285, 17047
                        preSelectedTabIndex = AppointmentAvailibityCtrl.LastSelectedTabIndex;
                        // The saved tab index lets the range handler, called directly with null
                        // sender and arguments, come back to the tab the user had open.
                        AvailabilityOverview_btnApplyRange_Click(null, null);
                    }
                }
				
				// Running each key through the check-changed handler makes the calendar owners
				// match the tree's checked state after the reload.
				foreach(String s in listOfKeys)
					modalityTree1_ModalityCheckChanged(s, this.modalityTree1.IsModalityChecked(s));
						
				// Sorting happens once, after all visibility changes are done.
				DoFinalSort();
            }

            //T-51111
            PopulateListOfVisibleAvailabilityIndicators();
        }
        
        /// <summary>
        /// A modality is closed on any day before its open date or on or after its close date,
        /// comparing whole days only; for example, with open day 10 and close day 15, times on days
        /// 10 to 14 are open and any time on day 15 is closed.
        /// </summary>
        private bool IsModalityOpen(String modalityKey, DateTime timeOfDay)
        {
            try
            {
                Modality modalityData = ProcedureCodePickerCtr.mModality;
                Modality.MODALITYRow ModalityRow;

                // A non-numeric key makes Decimal.Parse throw, and the catch then reports the
                // modality as open; an unknown key also counts as open.
                ModalityRow = modalityData.MODALITY.FindByMODALITY_KEY(Decimal.Parse(modalityKey));
                
                //DXI-25874: Changes to account for OPEN and CLOSED modalities
                if (ModalityRow != null)
                {
                    if (!ModalityRow.IsOPEN_DATENull())
                    {
                        DateTime CurrentDate = DT_MakeStartOfDay(timeOfDay);
                        DateTime ModalityOpenDate = DT_MakeStartOfDay(ModalityRow.OPEN_DATE);

                        if (CurrentDate.CompareTo(ModalityOpenDate) < 0)
                        {
                            return false;
                        }
                    }

                    if (!ModalityRow.IsCLOSE_DATENull())
                    {
                        DateTime CurrentDate = DT_MakeStartOfDay(timeOfDay);
                        DateTime ModalityCloseDate = DT_MakeStartOfDay(ModalityRow.CLOSE_DATE);

                        //We will close a modality if it Closes on a certain date or later
                        if (CurrentDate.CompareTo(ModalityCloseDate) >= 0)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch
            {
                // Any failure in the lookup counts as open, so an error never hides a modality on
                // this check.
                return true;
            }
        }

        /// <summary>
        /// Will set the folder (Modality) to the desired visibility state
        /// </summary>
        /// <param name="modKey"></param>
        /// <param name="VisibleState"></param>
        private void ModalityVisibility(String modKey, Boolean VisibleState,Owner o   = null)
        {
            // In one-to-one mode the owner is found by the modality key and the owner argument is
            // ignored; in one-to-N mode the given owner is used and must not be null.
            if (!OneToN)
            {
                if (ultraCalendarInfo1.Owners[modKey].Visible != VisibleState)
                {
                    ultraCalendarInfo1.Owners[modKey].Visible = VisibleState;
                }
                // The second tree's check mark follows the owner's visibility in both modes.
                modalityTree2.CheckModality(modKey, VisibleState);
            }
            else
            {
                if (o.Visible != VisibleState)
                {
                    o.Visible = VisibleState;
                }
                modalityTree2.CheckModality(modKey, VisibleState);
            }
        }

        /// <summary>
        /// One-to-one check for a single modality: the day's slots are walked through
        /// calTimeSlots_SetupBackgroundColor, which returns a slot's color and sets its end time,
        /// and the owner is hidden if the walk reaches the end of the day without finding
        /// availability.
        /// </summary>
        private void HideUnAvaiableModality(String modKey, DateTime StartDate)
        {
                if (HideUnavailableRooms)
                {
                if (IsModalityOpen(modKey, StartDate))
                {
                    if (!chkShowUnavailable.Checked)
                    {
                        if (this.modalityTree1.IsModalityChecked(modKey))
                        {
                            this.calTimeSlots.SuspendLayout();

                            try
                            {
                                decimal counter = 0;
                                decimal addMin = 0;
                                DateTime startTime = StartDate;
                                DateTime EndTime = DateTime.MinValue;
                                // 23:59:59 on the start day is the marker that means no available
                                // stretch was found; the visibility decision below compares
                                // EndTime against it.
                                DateTime endOfDay = new DateTime(startTime.Year, startTime.Month, startTime.Day, 23, 59, 59);


                                //Include these colors when we execute HideUnAvailableModality
                                List<Color> UnavaibleColors = new List<Color>();

                                // The unavailable indicator row is looked up once and cached in
                                // the field, so later calls reuse it.
                                if (UnAvailIndicator == null)
                                    UnAvailIndicator = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY(mUnAvailIndKey);

                                //add unavailable color to color list
                                UnavaibleColors.Add(GetColor(UnAvailIndicator));
                                // Two colors count as unavailable: the unavailable indicator's
                                // color and the color for a patient already booked.
                                UnavaibleColors.Add(SchColors.GetInstance().SchedulePatientAlreadyBooked);

                                if (ultraCalendarInfo1.Owners.IndexOf(modKey) > -1)
                                {
                                    if (this.modalityTree1.IsModalityChecked(modKey))
                                    {
                                        // The first slot starts at StartDate, not at midnight, so
                                        // time earlier in the day is never considered.
                                        Color bkHour = calTimeSlots_SetupBackgroundColor(null, modKey, startTime, out EndTime);

                                        //Continue while the EndTime has not reached the end of the day
                                        while (EndTime.CompareTo(endOfDay) != 0 || ((EndTime.CompareTo(endOfDay) == 0) && ((EndTime.Ticks - startTime.Ticks) >= 3000000000) && counter == 0))
                                        {
                                            try
                                            {
                                                if (EndTime.CompareTo(endOfDay) == 0)
                                                {
                                                    ++counter;
                                                }

                                                //T-38435: ROOT CAUSE: exceded the maximum count (programmed) of the iteration,Trying to break explicitly if applicable(that is, query start and endtime)
                                                if (((EndTime.Ticks - startTime.Ticks) >= 3000000000) && !UnavaibleColors.Contains(bkHour))
                                                {
                                                    EndTime = startTime;//break out of the loop
                                                    break;
                                                }
                                                else
                                                {
                                                    startTime = EndTime;
                                                    bkHour = calTimeSlots_SetupBackgroundColor(null, modKey, startTime, out EndTime);

                                                    // A zero-length slot moves the start one minute
                                                    // forward, up to five times; after that, or at end
                                                    // of day, the modality counts as unavailable unless
                                                    // the empty slot sits right at StartDate in an
                                                    // available color.
                                                    if (startTime.CompareTo(EndTime) == 0)
                                                    {
                                                        if (addMin >= 5 || EndTime.CompareTo(endOfDay) == 0)
                                                        {
                                                            //this breaks us out of this loop
                                                            if (EndTime == StartDate && !UnavaibleColors.Contains(bkHour))
                                                                break;

                                                            EndTime = endOfDay;
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            addMin++;

                                                            startTime = startTime.AddMinutes(1);
                                                            bkHour = calTimeSlots_SetupBackgroundColor(null, modKey, startTime, out EndTime);
                                                        }
                                                    }

                                                    // If the end of the day is not correct (some odd cases) then break out of the select.
                                                    if (endOfDay.CompareTo(EndTime) < 0 && UnavaibleColors.Contains(bkHour))
                                                    {
                                                        EndTime = endOfDay;
                                                        break;
                                                    }
                                                }

                                            }

                                            catch
                                            {
                                                // Any error during the walk counts as no
                                                // availability, which hides the owner.
                                                EndTime = endOfDay;
                                                break;
                                            }
                                        }

                                        if (EndTime.CompareTo(endOfDay) == 0)
                                        {
                                            ModalityVisibility(modKey, false,null);
                                        }
                                        else
                                        {
                                            ModalityVisibility(modKey, true,null);
                                        }
                                    }
                                }
                            }

                            finally
                            {
                                this.calTimeSlots.ResumeLayout();
                            }
                        }
                    }
                }
                else
                {
                    // A modality that is closed on this date is hidden whatever the checkboxes
                    // say.
                    ModalityVisibility(modKey, false,null);
                }
            }
        }

        /// <summary>
        /// DXI-28961: Fix performance problem in the filtering logic to hide unavailable rooms
        /// </summary>
        /// <param name="dlstModKeys"></param>
        /// <param name="StartDate"></param>
        private void HideUnAvaiableModalities(List<decimal> dlstModKeys, DateTime StartDate)
        {
            // Converts the keys to strings and delegates; nothing happens when
            // HideUnavailableRooms is off, a check that the string overload does not make itself.
            if (HideUnavailableRooms)
            {
                List<string> strLstMod = new List<string>();
                foreach (decimal item in dlstModKeys)
                {
                    strLstMod.Add(item.ToString());
                }
                HideUnAvaiableModalities(strLstMod, StartDate);
            }
        }

        private void HideUnAvaiableModalities(List<String> lstModKeys, DateTime StartDate)
        {
            // When the user asks to see unavailable rooms, no owner is hidden or shown here.
            if (!chkShowUnavailable.Checked)
            {
                this.calTimeSlots.SuspendLayout();

                try
                {   
                    DateTime startTime = StartDate;
                    DateTime EndTime = DateTime.MinValue;
                    DateTime endOfDay = new DateTime(startTime.Year, startTime.Month, startTime.Day, 23, 59, 59);


                    //Include these colors when we execute HideUnAvailableModality
                    List<Color> UnavaibleColors = new List<Color>();

                    if (UnAvailIndicator == null)
                        UnAvailIndicator = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY(mUnAvailIndKey);
                    
                    //add unavailable color to color list
                    UnavaibleColors.Add(GetColor(UnAvailIndicator));
                    UnavaibleColors.Add(SchColors.GetInstance().SchedulePatientAlreadyBooked);

                    foreach (String modKey in lstModKeys)
                    {
                        // The counters and times are reset for each key and passed by value, so
                        // every owner's walk starts from StartDate with fresh counters.
                        decimal counter = 0;
                        decimal addMin = 0;
                        startTime = StartDate;
                        EndTime = DateTime.MinValue;
                        // In one-to-N mode every owner of the modality is judged on its own slots;
                        // in one-to-one mode only the owner keyed by the modality is, and only if
                        // it exists.
                        if (OneToN)
                        {
                            //Loop through the Owners that represent a single ModalityKey
                            List<Owner> owners = GetOwnersByModality(decimal.Parse(modKey));
                            foreach (Owner o in owners)
                            {
                                HideShowModalitiesByOwners(StartDate, startTime, EndTime, endOfDay, UnavaibleColors, modKey, counter, addMin, o);
                            }
                        }
                        else
                        {
                            if (ultraCalendarInfo1.Owners.IndexOf(modKey) > -1)  //Original Code for OneToOne
                            {
                                HideShowModalitiesByOwners(StartDate, startTime, EndTime, endOfDay, UnavaibleColors, modKey, counter, addMin, ultraCalendarInfo1.Owners[modKey]);
                            }
                        }
                    }// end of foreach
                }
                finally
                {
                    this.calTimeSlots.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Per-owner form of the slot walk in HideUnAvaiableModality: colors are queried with the
        /// owner's key in one-to-N mode and the modality key otherwise, and unchecked modalities
        /// are left as they are.
        /// </summary>
        private void HideShowModalitiesByOwners(DateTime StartDate, DateTime startTime, DateTime EndTime, DateTime endOfDay, List<Color> UnavaibleColors, string modKey, decimal counter, decimal addMin, Owner o)
        {
            if (this.modalityTree1.IsModalityChecked(modKey))
            {
                if (IsModalityOpen(modKey, StartDate))
                {
                    if (!chkShowUnavailable.Checked)
                    {
                        // Replaced before use by the first slot query in either branch.
                        Color bkHour = new Color();
                        if (OneToN)
                        {
                            bkHour =  calTimeSlots_SetupBackgroundColor(null, o.Key, startTime, out EndTime);
                        }
                        else
                        {
                            bkHour = calTimeSlots_SetupBackgroundColor(null, modKey, startTime, out EndTime);
                        }
                        //Continue while the EndTime has not reached the end of the day
                        while (EndTime.CompareTo(endOfDay) != 0 || ((EndTime.CompareTo(endOfDay) == 0) && ((EndTime.Ticks - startTime.Ticks) >= 3000000000) && counter == 0))
                        {
                            try
                            {
                                if (EndTime.CompareTo(endOfDay) == 0)
                                {
                                    ++counter;
                                }

                                //DXI-28961:exceded the maximum count (programmed) of the iteration,Trying to break explicitly if applicable(that is, query start and endtime)
                                if (((EndTime.Ticks - startTime.Ticks) >= 3000000000) && !UnavaibleColors.Contains(bkHour))
                                {
                                    EndTime = startTime;//break out of the loop
                                    break;
                                }
                                else
                                {
                                    startTime = EndTime;
                                    if (OneToN)
                                    {
                                        bkHour = calTimeSlots_SetupBackgroundColor(null, o.Key, startTime, out EndTime);
                                    }
                                    else
                                    {
                                        bkHour =  calTimeSlots_SetupBackgroundColor(null, modKey, startTime, out EndTime);
                                    }

                                    if (startTime.CompareTo(EndTime) == 0)
                                    {
                                        if (addMin >= 5 || EndTime.CompareTo(endOfDay) == 0)
                                        {
                                            //this breaks us out of this loop
                                            if (EndTime == StartDate && !UnavaibleColors.Contains(bkHour))
                                                break;

                                            EndTime = endOfDay;
                                            break;
                                        }
                                        else
                                        {
                                            addMin++;

                                            startTime = startTime.AddMinutes(1);
                                            if (OneToN)
                                            {
                                                bkHour =  calTimeSlots_SetupBackgroundColor(null, o.Key, startTime, out EndTime);
                                            }
                                            else
                                            {
                                                bkHour =  calTimeSlots_SetupBackgroundColor(null, modKey, startTime, out EndTime);
                                            }
                                        }
                                    }

                                    // If the end of the day is not correct (some odd cases) then break out of the select.
                                    if (endOfDay.CompareTo(EndTime) < 0 && UnavaibleColors.Contains(bkHour))
                                    {
                                        EndTime = endOfDay;
                                        break;
                                    }
                                }
                            }
                            catch
                            {
                                EndTime = endOfDay;
                                break;
                            }
                        }

                        // Reaching end of day hides this owner; stopping early on a stretch of
                        // five minutes or more shows it.
                        if (EndTime.CompareTo(endOfDay) == 0)
                        {
                            ModalityVisibility(modKey, false, o);
                        }
                        else
                        {
                            ModalityVisibility(modKey, true, o);
                        }
                    }
                    else
                    {
                        // With show-unavailable checked the owner is shown without walking its
                        // slots.
                        ModalityVisibility(modKey, true, o);
                    }
                }
                else
                {
                    // A closed modality hides its owner even when show-unavailable is checked.
                    ModalityVisibility(modKey, false, o);
                }
            }
        }
        
        /// <summary>
        /// Undoes the slot-based hiding: owners of checked modalities are shown when open and
        /// hidden when closed, with no slot walk, and the calendar is sorted afterwards.
        /// </summary>
        private void ShowUnAvaiableModalities(List<String> lstModKeys, DateTime StartDate)
        {
            //Root Cause:  DXI-27198, DXI-29035, 30434
            this.calTimeSlots.SuspendLayout();
            
            try
            {
                DateTime startTime = StartDate;
                DateTime EndTime = DateTime.MinValue;
                DateTime endOfDay = new DateTime(startTime.Year, startTime.Month, startTime.Day, 23, 59, 59);

                //Include these colors when we execute HideUnAvailableModality
                List<Color> UnavaibleColors = new List<Color>();

                if (UnAvailIndicator == null)
                    UnAvailIndicator = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY(mUnAvailIndKey);
                
                //Add unavailable color to list
                UnavaibleColors.Add(GetColor(UnAvailIndicator));
                UnavaibleColors.Add(SchColors.GetInstance().SchedulePatientAlreadyBooked);

                foreach (String modKey in lstModKeys)
                {
                    // Reset for each key, but the three-argument overload below does not use the
                    // start and end times.
                    startTime = StartDate;
                    EndTime = DateTime.MinValue;

                    if (OneToN)
                    {
                        //Loop through the Owners that represent a single ModalityKey
                        List<Owner> owners = GetOwnersByModality(decimal.Parse(modKey));
                        foreach (Owner o in owners)
                        {
                            HideShowModalitiesByOwners(StartDate, modKey, o);
                        }
                    }
                    else
                    {
                        if (ultraCalendarInfo1.Owners.IndexOf(modKey) > -1)
                        {
                            HideShowModalitiesByOwners(StartDate, modKey, ultraCalendarInfo1.Owners[modKey]);
                        }
                    }
                }
            }
            finally
            {
                this.calTimeSlots.ResumeLayout();
            }
            DoFinalSort();
        }

        /// <summary>
        /// Only the open-date check applies here; the second tree is checked when the owner is
        /// shown and left unchanged when it is hidden.
        /// </summary>
        private void HideShowModalitiesByOwners(DateTime StartDate, string modKey, Owner o)
        {
            if (this.modalityTree1.IsModalityChecked(modKey))
            {
                if (IsModalityOpen(modKey, StartDate))
                {
                    if (!o.Visible)
                    {
                        o.Visible = true;
                    }
                    modalityTree2.CheckModality(modKey, true);
                }
                else
                {
                    if (o.Visible)
                    {
                        o.Visible = false;
                    }
                }
            }
        }

        #endregion

        #region Tabs - DataGrids


        /// <summary>
        /// Counts the user-group rows for the current user's person key, loading the lookup table
        /// into a new UserGroup on every call.
        /// </summary>
        private int GetNumberOfGroupsForCurrentUser()
        {
            UserGroup dsus = new UserGroup();
            RISDataStore.getInstance().loadLookupTable(dsus);
            DataRow[] rows = dsus.USER_X_USER_GROUP.Select(dsus.USER_X_USER_GROUP.PERSON_KEYColumn
                + " = " + UserContext.getInstance().userPersonKey);

            return rows.Length;
        }

        private void CalledByStep1_AddTabAndUltraGridForEachModalityTabInStep1(List<DataTable> dtsByModality, UltraTabControl utc)
        {
        }

        /// <summary>
        /// Clears the grid's active row and the owners' color cache whenever the grid's visibility
        /// changes.
        /// </summary>
        private void ug_VisibleChanged(object sender, EventArgs e)
        {
            UltraGrid ug = (UltraGrid)sender;

            ug.ActiveRow = null;

            //We need to clear the timecache, otherwise mDisplayProcs
            //will not be up to date since it doesnt know that the sps has   been deleted.
            calTimeSlots.CalendarInfo.Owners.ClearTimeColourCache();
            // Forces a repaint so the slot colors are worked out again from the cleared cache.
            calTimeSlots.Invalidate();
        }
        #endregion
    }
}
