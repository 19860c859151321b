/*
 * Keeps the calendar's filter and settings state: it writes that state out as UTF-8 XML, restores
 * it from saved XML or resets it to defaults, styles the date header, and runs the
 * scheduling-settings dialog. Deserialize(byte[]) resets defaults when there is no data. Otherwise
 * it parses the XML and passes the child elements to the positional overload, which fills
 * checkboxes, day-of-week items, zoom and the modality tree. SchedulingSettingsState is shared
 * with the parent form through ISchedulingSettingsStateContainer. InitSchedulingSettingsState must
 * run before the settings button is used. On OK with Reload, the dialog flow deletes invalidated
 * studies, rechecks protocols and reloads the parent data window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using log4net;
using log4net.Core;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Properties;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTree;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.SchedulingSettings;
using System.Xml.Linq;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {
        private void FormatDateHeader()
        {
            // The header colour is configured as "r,g,b". Anything that does not split into
            // exactly three parts leaves it Transparent, and a non-numeric part makes int.Parse
            // throw.
            string[] rgb = GUIConfiguration.getInstance().ScheduleDateHeaderColor.Split(',');
            Color color = Color.Transparent;
            if (rgb.Length == 3)
            {
                color = Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
            }

            // The configured size is parsed with int.Parse, so a non-integer setting throws here
            // before any font is changed.
            int size = int.Parse(GUIConfiguration.getInstance().ScheduleDateHeaderFontSize);

            // If the size is too big for the toolstrip height, adjust it
            if (size > toolStrip1.Height - toolStripLblDateCentered.Bounds.Top - 1)
                size = toolStrip1.Height - toolStripLblDateCentered.Bounds.Top - 1;

            FontStyle style = FontStyle.Regular;
            if (GUIConfiguration.getInstance().ScheduleDateHeaderIsBold)
                style = FontStyle.Bold;

            // The Graphics object is created only to read DpiX and is disposed right after the
            // font is built.
            Graphics graphics = this.CreateGraphics();
            // The int size is divided by a float DPI, so the result is fractional. For example, a
            // size of 16 at 96 DPI gives 16*72/96 = 12, which is then used as a pixel size.
            toolStripLblDateCentered.Font = new Font(toolStripLblDateCentered.Font.FontFamily, size * 72 / graphics.DpiX, style, GraphicsUnit.Pixel);
            graphics.Dispose();
            toolStripLblDateCentered.ForeColor = color;
        }

        //Based on an XML passed in, set statuses of the various filters
        internal void Deserialize(IEnumerable<XElement> children)
        {
            //Get the modalities stored
            string[] unCheckedModalities = children.ElementAt(0).Value.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            // Children are read by position, not by name: 0 holds the unchecked modalities, 1 the
            // advanced view flag, 2 a section id, 3 to 23 seven checked/start/end triples from
            // Monday to Sunday, 40 keep-same-hospital and 41 zoom. ElementAt throws if the list is
            // too short, and each Parse throws on a malformed value.
            bool useAdvancedView = bool.Parse(children.ElementAt(1).Value);

            long dayOfWeekSectionID = long.Parse(children.ElementAt(2).Value);
            // build up list of old checked modalities. Get first item, from there the previous states
            // of the day of week check boxes are gettable
            bool isMondayChecked = bool.Parse(children.ElementAt(3).Value);
            // DateTime.Parse uses the current culture, so stored times must be in a format that
            // culture accepts.
            DateTime mondayStartTime = DateTime.Parse(children.ElementAt(4).Value);
            DateTime mondayEndTime = DateTime.Parse(children.ElementAt(5).Value);
            bool isTuesdayChecked = bool.Parse(children.ElementAt(6).Value);
            DateTime tuesdayStartTime = DateTime.Parse(children.ElementAt(7).Value);
            DateTime tuesdayEndTime = DateTime.Parse(children.ElementAt(8).Value);
            bool isWedChecked = bool.Parse(children.ElementAt(9).Value);
            DateTime wedStartTime = DateTime.Parse(children.ElementAt(10).Value);
            DateTime wedEndTime = DateTime.Parse(children.ElementAt(11).Value);
            bool isThursChecked = bool.Parse(children.ElementAt(12).Value);
            DateTime thursStartTime = DateTime.Parse(children.ElementAt(13).Value);
            DateTime thursEndTime = DateTime.Parse(children.ElementAt(14).Value);
            bool isFriChecked = bool.Parse(children.ElementAt(15).Value);
            DateTime friStartTime = DateTime.Parse(children.ElementAt(16).Value);
            DateTime friEndTime = DateTime.Parse(children.ElementAt(17).Value);
            bool isSatChecked = bool.Parse(children.ElementAt(18).Value);
            DateTime satStartTime = DateTime.Parse(children.ElementAt(19).Value);
            DateTime satEndTime = DateTime.Parse(children.ElementAt(20).Value);
            bool isSunChecked = bool.Parse(children.ElementAt(21).Value);
            DateTime sunStartTime = DateTime.Parse(children.ElementAt(22).Value);
            DateTime sunEndTime = DateTime.Parse(children.ElementAt(23).Value);
            bool keepSameHospital = bool.Parse(children.ElementAt(40).Value);
            int dsvZoom = int.Parse(children.ElementAt(41).Value);
            // Availability indicators are matched by element name "SelectedAvailabilties{n}",
            // where n is the control's index. A missing element leaves that box unchanged, and
            // every control in FlowLayoutIndicators is cast to CheckBox.
            for (int checkBoxCount = 0; checkBoxCount < FlowLayoutIndicators.Controls.Count; checkBoxCount++)
            {
                var checkBox = children.FirstOrDefault(element => element.Name == string.Format("SelectedAvailabilties{0}", checkBoxCount));
                if (checkBox != null)
                {
                    ((CheckBox)FlowLayoutIndicators.Controls[checkBoxCount]).Checked = bool.Parse(checkBox.Value);
                }
            }

            // Set settings into their respective controls
            chkAdvancedSettings.Checked = useAdvancedView;

            // Items 0 to 6 are taken as Monday to Sunday. Each Tag must be an object[] with the
            // start time at index 0 and the end time at index 1.
            lstViewDayOfWeek.Items[0].Checked = isMondayChecked;
            ((object[])lstViewDayOfWeek.Items[0].Tag)[0] = mondayStartTime;
            ((object[])lstViewDayOfWeek.Items[0].Tag)[1] = mondayEndTime;

            lstViewDayOfWeek.Items[1].Checked = isTuesdayChecked;
            ((object[])lstViewDayOfWeek.Items[1].Tag)[0] = tuesdayStartTime;
            ((object[])lstViewDayOfWeek.Items[1].Tag)[1] = tuesdayEndTime;

            lstViewDayOfWeek.Items[2].Checked = isWedChecked;
            ((object[])lstViewDayOfWeek.Items[2].Tag)[0] = wedStartTime;
            ((object[])lstViewDayOfWeek.Items[2].Tag)[1] = wedEndTime;

            lstViewDayOfWeek.Items[3].Checked = isThursChecked;
            ((object[])lstViewDayOfWeek.Items[3].Tag)[0] = thursStartTime;
            ((object[])lstViewDayOfWeek.Items[3].Tag)[1] = thursEndTime;

            lstViewDayOfWeek.Items[4].Checked = isFriChecked;
            ((object[])lstViewDayOfWeek.Items[4].Tag)[0] = friStartTime;
            ((object[])lstViewDayOfWeek.Items[4].Tag)[1] = friEndTime;

            lstViewDayOfWeek.Items[5].Checked = isSatChecked;
            ((object[])lstViewDayOfWeek.Items[5].Tag)[0] = satStartTime;
            ((object[])lstViewDayOfWeek.Items[5].Tag)[1] = satEndTime;

            lstViewDayOfWeek.Items[6].Checked = isSunChecked;
            ((object[])lstViewDayOfWeek.Items[6].Tag)[0] = sunStartTime;
            ((object[])lstViewDayOfWeek.Items[6].Tag)[1] = sunEndTime;

            chkKeepSameHospital.Checked = keepSameHospital;
            // Zoom is restored through the ZoomInLevel property like the other settings, before
            // the modality tree is updated.
            ZoomInLevel = dsvZoom;

            // Worked example: a stored value of "3;%7%;5" gives excludedButNeeded ["7"] and
            // regular ["3","5"]. The final list is every lookup modality flagged
            // EXCLUDE_FROM_SCHEDULING_MYVIEW = "Y" except 7, plus 3 and 5.
            List<string> excludedButNeededModalities = GetExcludedButNeededModalities(unCheckedModalities);
            List<string> regUncheckedModalities = GetRegUncheckedModalities(unCheckedModalities);
            List<string> allExcludedModalities = GetAllExcludedModalities(excludedButNeededModalities);
            allExcludedModalities.AddRange(regUncheckedModalities);

            // The modality tree is applied first. The day-of-week handler is then called directly
            // with a null sender so the restored day settings take effect.
            unCheckModalitiesList(allExcludedModalities.ToArray());
            Search_lstViewDayOfWeek_SelectedIndexChanged(null, new EventArgs());            
        }

        /// <summary>
        /// Keeps every key without a leading "%", in input order and with duplicates.
        /// </summary>
        private List<string> GetRegUncheckedModalities(string[] unCheckedModalities)
        {
            var regUncheckedModalities = new List<string>();
            foreach (var modalityKey in unCheckedModalities)
            {
                if (modalityKey.StartsWith("%"))
                    continue;
                regUncheckedModalities.Add(modalityKey);
            }
            return regUncheckedModalities;
        }

        /// <summary>
        /// A "%"-wrapped key marks a modality that is excluded by default but is wanted here. Its
        /// first and last characters are stripped, so "%7%" becomes "7".
        /// </summary>
        private List<string> GetExcludedButNeededModalities(string[] unCheckedModalities)
        {
            var excludedButNeeded = new List<string>();
            foreach (var modalityKey in unCheckedModalities)
            {
                if (modalityKey.StartsWith("%"))
                {
                    excludedButNeeded.Add(modalityKey.Substring(1, modalityKey.Length-2 ));
                }
            }
            return excludedButNeeded;
        }

        /// <summary>
        /// Collects the keys of modalities flagged "Y" for exclusion from the scheduling view,
        /// skipping the ones the saved layout asked to keep. Keys are compared as strings from
        /// MODALITY_KEY.ToString(), so saved keys must match that formatting exactly.
        /// </summary>
        private List<string> GetAllExcludedModalities(List<string> excludedButNeededModalities)
        {
            var allExcludedModalities = new List<string>();
            Modality modalityLookup = new Modality();
            modalityLookup = (Modality)RISDataStore.getInstance().getLookupTable(modalityLookup.DataSetName);
            foreach (var modalityRow in modalityLookup.MODALITY)
            {
                if (modalityRow.EXCLUDE_FROM_SCHEDULING_MYVIEW == "Y" && !excludedButNeededModalities.Contains(modalityRow.MODALITY_KEY.ToString()))
                {
                    allExcludedModalities.Add(modalityRow.MODALITY_KEY.ToString());
                }
            }
            return allExcludedModalities;
        }

        //Unchecks all modalities in the modality tree except for those modalities included in the input list.
        private void unCheckModalitiesList(string[] unCheckedModalities)
        {
            // We don't want the calendar to get refreshed for every modality.
            ModalityTree.CheckAllModalitiesExceptInputList(unCheckedModalities);

            // Layout stays suspended while every modality handler runs. The finally block resumes
            // it even if a handler throws.
            calTimeSlots.SuspendLayout();
            try
            {
                // Every modality in the tree gets its check handler called, not just the changed
                // ones. A modality counts as checked when it is absent from the input list.
                List<string> allModalities = modalityTree1.GetAllModalities();
                foreach (string modalityKey in allModalities)
                {
                    //It is checked if it is not contained in the unchecked
                    bool isChecked = !unCheckedModalities.Contains(modalityKey);

                    modalityTree1_ModalityCheckChanged(modalityKey, isChecked);
                }
            }
            finally
            {
                calTimeSlots.ResumeLayout();
            }
            // Now remove the loading screen since it was covered by suspend layout
            GuiHelper.RemoveLoadingScreen(this);
        }

        /// <summary>
        /// Serializes settings/filters of the Appointment Calendar to an XML and returns it as UTF-8 bytes
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            // Build XML based on settings/filters
            return System.Text.Encoding.UTF8.GetBytes(BuildXml());
        }

        /// <summary>
        /// Recreate state based on the XML passed in.
        /// </summary>
        /// <param name="data"> Scheduling settings and filter XML as an XML </param>
        public void Deserialize(byte[] data)
        {
            // Null data means there is no saved layout, so advanced settings, availability
            // indicators and zoom go back to their defaults.
            if (data == null)
            {
                ResetAdvancedSettings();
                ResetAvailabilityIndicators();
                // The zoom level is assigned only when it differs from the configured default,
                // which avoids a redundant property set.
                if (ZoomInLevel != GUIConfiguration.getInstance().DefaultScheduleZoomLevel)
                {
                    ZoomInLevel = GUIConfiguration.getInstance().DefaultScheduleZoomLevel;
                }

                // PopulateModalityTree works as a one-shot switch. When it is false, the tree is
                // left as it is for this call and the flag is set true, so the next null restore
                // checks all modalities.
                if (PopulateModalityTree)
                    ModalityTree.CheckAllModalities(true);
                else
                    PopulateModalityTree = true;
            }
            else
            {
                // The bytes are decoded as UTF-8, matching Serialize. Only the root's direct
                // children are passed on, in document order, which the positional overload relies
                // on.
                XElement deserializedElement = XElement.Parse(System.Text.Encoding.UTF8.GetString(data));
                Deserialize(deserializedElement.Elements());
            }
        }

        /// <summary>
        /// Re-checks every modality in the tree, which clears the modality filter.
        /// </summary>
        public void ClearFilters()
        {
            ModalityTree.GetAllModalities();
            ModalityTree.CheckAllModalities();
        }

        /// <summary>
        /// This is the same instance held by the parent form's container once
        /// InitSchedulingSettingsState has run, so other users of that container see changes made
        /// here.
        /// </summary>
        public SchedulingSettingsState SchedulingSettingsState { get; set; }

        public void InitSchedulingSettingsState(SPSDetail spsD)
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug($"AppointmentCalendarCtr.InitSchedulingSettingsState() started");
            // The state is set up only once. Later calls skip straight to refreshing the button
            // image.
            if (SchedulingSettingsState == null)
            {
                // The state is reused from the parent form when that form is an
                // ISchedulingSettingsStateContainer. A new state is created and stored there only
                // if the container has none.
                if (ControlHelper.FindParentForm(this) is ISchedulingSettingsStateContainer container)
                {
                    if (container.SchedulingSettingsState != null)
                    {
                        SchedulingSettingsState = container.SchedulingSettingsState;
                    }
                    else
                    {
                        SchedulingSettingsState = new SchedulingSettingsState();
                        container.SchedulingSettingsState = SchedulingSettingsState;
                    }
                }
                else
                {
                    // When no container is found, the state stays null. The error and stack trace
                    // are logged, and the study check below is skipped because it tests for null.
                    if (logAppointmentCalendarlogger.IsErrorEnabled)
                    {
                        logAppointmentCalendarlogger.Error($"AppointmentCalendarCtr.InitSchedulingSettingsState() caf is null");
                        logAppointmentCalendarlogger.Error(Environment.StackTrace);
                    }
                }

                if (spsD != null)
                {
                    // check if there is any study with modality key not with the organization key
                    bool showAccessErrorOneTime = true;
                    // Each summary row whose modality is not valid for its SPS_CODE_KEY loses its
                    // start time and modality and gets the red booking image. The message box
                    // appears at most once per call.
                    foreach (DataRow spsRow in spsD.Tables[TableSPSSummary.TableName].Rows)
                    {
                        // MinusOne stands in for a missing MODALITY_KEY, so rows with no modality
                        // are never checked.
                        decimal modalityKey = decimal.MinusOne;
                        if (!spsRow.IsNull("MODALITY_KEY"))
                        {
                            modalityKey = decimal.Parse(spsRow["MODALITY_KEY"].ToString());
                        }
                        if (modalityKey != decimal.MinusOne && this.SchedulingSettingsState != null && !this.SchedulingSettingsState.IsModalityValidForStudy(decimal.Parse(spsRow["SPS_CODE_KEY"].ToString())  , modalityKey))
                        {
                            if (showAccessErrorOneTime)
                            {
                                MessageBoxCS.Show("You do not have access to some of the original modalities used for this schedule.\n You must select a new schedule or cancel from the schedule window");
                            }
                            showAccessErrorOneTime = false;
                            spsRow["START_DATETIME"] = new DateTimeObj();
                            spsRow["MODALITY_KEY"] = System.DBNull.Value;
                            spsRow[TableSPSSummary.ColName_BOOKINGStatus_Image] = TypeHelper.ImageToBytes(Resources.red);
                        }
                    }
                }
            }
            // Runs on every call, including when the state already existed.
            SetSchedlingButtonImage();
        }

        private void SetSchedlingButtonImage()
        {
            // The button shows the filter icon only when a state exists and reports an active
            // filter; otherwise it shows the cog icon.
            if (SchedulingSettingsState != null &&
                SchedulingSettingsState.FilterExists)
            {
                btnSchedulingSettings.SetFilterImage();
            }
            else
            {
                btnSchedulingSettings.SetCogImage();
            }
        }

        private void BtnSchedulingSettings_Click(object sender, EventArgs e)
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug($"AppointmentCalendarCtr.BtnSchedulingSettings_Click() started");
            // SchedulingSettingsState must already be set by InitSchedulingSettingsState. The
            // dialog form is created once, bound to this state and reused on later clicks.
            if (SchedulingSettingsState.Form == null)
            {
                SchedulingSettingsState.Form = new SchedulingSettingsForm();
                SchedulingSettingsState.Form.State = this.SchedulingSettingsState;
            }

            if (mSpsDetail != null)
            {
                // Only the SPS_CODE_KEYs of rows that are neither deleted nor detached are handed
                // to the dialog as the selected studies.
                SchedulingSettingsState.SelectedStudies =
                    mSpsDetail.SPS.AsEnumerable()
                        .Where(row => row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        .Select(row => ((SPSDetail.SPSRow)row).SPS_CODE_KEY).ToList();
            }

            // The dialog is modal, so nothing below runs until it closes.
            DialogResult result = SchedulingSettingsState.Form.ShowDialog();

            // The refresh chain runs only when the dialog was confirmed and reports that a reload
            // is needed. Invalid studies go first so the protocol and schedule-group updates see
            // only the remaining rows.
            if (result == DialogResult.OK && SchedulingSettingsState.Form.Reload)
            {
                DeleteInvalidStudies(SchedulingSettingsState.InvalidatedStudies);
                UpdateProtocolData();
                // mStudyKeysToDelete is overwritten through the out parameter on every confirmed
                // reload.
                SchedulingSettingsState.UpdateModalityScheduleGroupKey(this.SchedulingSettingsState, mSpsDetail, out mStudyKeysToDelete);
                calTimeSlots_AfterAppointmentsDeleted(null, null);
                DataWindow dw = ControlHelper.FindParentDataWindow(this);
                // Custom views are refreshed from the parent data window's APPLICATIONUSER
                // dataset.
                DSCustomView.RefreshViews((DataSet)dw.mHashDataSets["APPLICATIONUSER"]);

                AppointmentCalendarCtr_AfterScheduleChanged(null, null);

                // activate parent tabs on save if needed. 
                dw.DoParentTabActivation();

                // First reload the data now the XML has changed
                dw.LoadData();

                // re-run validation
                dw.DoValidation();

                // Fire the changes made event since we've loaded new data into the copy data sets root
                // as opposed to the originals
                dw.FireChangesMadeEvent(this);

                // The icon is refreshed last because the dialog may have added or cleared filters.
                SetSchedlingButtonImage();
            }
        }

        private void DeleteInvalidStudies(List<decimal> spsCodeKeyToDelete)
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled)
            {
                logAppointmentCalendarlogger.Debug($"AppointmentCalendarCtr.DeleteInvalidStudies() started");
            }

            // A null or empty list is a no-op.
            if (spsCodeKeyToDelete == null || spsCodeKeyToDelete.Count == 0)
            {
                return;
            }

            if (logAppointmentCalendarlogger.IsDebugEnabled)
            {
                var spsCodeKeyList = string.Join(", ", spsCodeKeyToDelete);
                logAppointmentCalendarlogger.Debug(
                    $"AppointmentCalendarCtr.DeleteInvalidStudies() with studies key to delete = {spsCodeKeyList}");
            }

            // Select() returns a snapshot array, so deleting rows inside the loop does not disturb
            // the enumeration. Rows deleted earlier are skipped.
            foreach (SPSDetail.SPSRow spsRow in mSpsDetail.SPS.Select())
            {
                if (spsRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                if (spsCodeKeyToDelete.Contains(spsRow.SPS_CODE_KEY))
                {
                    // Child rows are removed before their SPS row. CurrentRows excludes rows that
                    // are already deleted.
                    foreach (var spsItemRow in mSpsDetail.SPS_ITEM.Select(mSpsDetail.SPS_ITEM.SPS_IDColumn.ColumnName + " = " + spsRow.SPS_ID, "", DataViewRowState.CurrentRows))
                    {
                        spsItemRow.Delete();
                    }

                    // Multi-resource assignments are removed only when that table is present in
                    // the dataset.
                    if (mSpsDetail.Tables.Contains(TableMultiResourceAssignments.TableName))
                    {
                        DataRow[] rows = mSpsDetail.Tables[TableMultiResourceAssignments.TableName].Select($"{TableMultiResourceAssignments.ColName_SPS_ID}={spsRow.SPS_ID}", "", DataViewRowState.CurrentRows);
                        foreach (DataRow spsRes in rows)
                        {
                            spsRes.Delete();
                        }
                    }

                    // Protocol data is removed while the SPS row is still current, because
                    // DeleteProtocolData looks it up by SPS_ID.
                    DeleteProtocolData(spsRow.SPS_ID);

                    var dw = ControlHelper.FindParentDataWindow(this);
                    // The scan document datasets are fetched by name from the parent data window
                    // for each deleted study.
                    var scanDocumentDetail = (ScanDocumentDetail)dw.GetDataSet("ScanDocumentDetail");
                    var scanDocumentList = (ScanDocumentList)dw.GetDataSet("ScanDocumentList");
                    DeleteButton.DeleteScanDocuments(spsRow.SPS_ID, scanDocumentDetail, scanDocumentList);

                    foreach (var spsPersonRefRow in mSpsDetail.SPS_PERSON_REFERENCE.Select(mSpsDetail.SPS_PERSON_REFERENCE.SPS_IDColumn.ColumnName + " = " + spsRow.SPS_ID, "", DataViewRowState.CurrentRows))
                    {
                        spsPersonRefRow.Delete();
                    }

                    foreach (var spsPersonRefRow in mSpsDetail.SPS_PERSON_REFERENCE.Select(mSpsDetail.SPS_PERSON_REFERENCE.SPS_IDColumn.ColumnName + " = " + spsRow.SPS_ID, "", DataViewRowState.CurrentRows))
                    {
                        spsPersonRefRow.Delete();
                    }

                    // The SPS row itself is deleted last, after everything that references its
                    // SPS_ID.
                    foreach (var s in mSpsDetail.SPS.Select(mSpsDetail.SPS.SPS_IDColumn.ColumnName + " = " + spsRow.SPS_ID, "", DataViewRowState.CurrentRows))
                    {
                        s.Delete();
                    }
                }
            }

            if (logAppointmentCalendarlogger.IsDebugEnabled)
            {
                logAppointmentCalendarlogger.Debug($"AppointmentCalendarCtr.DeleteInvalidStudies() finished");
            }
        }

        private void DeleteProtocolData(decimal spsId)
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled)
            {
                logAppointmentCalendarlogger.Debug($"AppointmentCalendarCtr.DeleteProtocolData() started");
            }

            // Without protocoling support, nothing is removed and only a debug line is logged.
            if (!SchedulingSettingsState.IsProtocolingSupported)
            {
                if (logAppointmentCalendarlogger.IsDebugEnabled)
                {
                    logAppointmentCalendarlogger.Debug($"AppointmentCalendarCtr.DeleteProtocolData() SchedulingSettingsState.IsProtocolingSupported is false");
                }
                return;
            }

            var dw = ControlHelper.FindParentDataWindow(this);
            var dsProtocols = (ProtocolDetail)dw.GetDataSet("ProtocolDetail");
            // The SPS row is looked up in the parent data window's "SPSDetail" dataset by id
            // before the protocol row is removed with a fixed reason text.
            var dsSchedule = dw.GetDataSet("SPSDetail") as SPSDetail;
            var spsDetailRow = dsSchedule.SPS.FindBySPS_ID(spsId);
            ProtocolHelper.DeleteProtocolDataRow(dsProtocols, dsSchedule, spsDetailRow, "Study was removed");
        }

        private void UpdateProtocolData()
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug($"AppointmentCalendarCtr.UpdateProtocolData() started");
            // Returns early when protocoling is unsupported, leaving every PROTOCOL_KEY untouched.
            if (!SchedulingSettingsState.IsProtocolingSupported)
            {
                if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug($"AppointmentCalendarCtr.LoadProtocolsList() protocoling is not supported");
                return;
            }

            var dw = ControlHelper.FindParentDataWindow(this);
            var dsProtocols = (ProtocolDetail)dw.GetDataSet("ProtocolDetail");

            foreach (SPSDetail.SPSRow spsRow in this.mSpsDetail.SPS)
            {
                if (spsRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                // Only active SPS rows that have a protocol are checked against the protocols
                // allowed for their study in the current protocoling organisation.
                if (!spsRow.IsPROTOCOL_KEYNull())
                {
                    // The org structure list and the protocol query are rebuilt for each row. The
                    // query covers that row's study key, the child and parent org structures, and
                    // the favourite default.
                    var orgParents = ProtocolHelper.GetProtocolChildAndParentOrgStructures(this.SchedulingSettingsState.ProtocolingOrgStructureKey);
                    var spsKeys = new List<decimal>();
                    spsKeys.Add(spsRow.SPS_CODE_KEY);
                    DataSet data = ProtocolHelper.GetProtocolsByStudiesAndLocation(spsKeys, orgParents, ProtocolHelper.IsShowFavoriteByDefault());
                    // The first result table's PROTOCOL_KEY column is read as decimal. A row whose
                    // protocol is not in that list has its protocol cleared before the protocol
                    // row is updated.
                    List<decimal> protocols = (from DataRow protocol in data.Tables[0].AsEnumerable() select (decimal)protocol["PROTOCOL_KEY"]).ToList();
                    if (!protocols.Contains(spsRow.PROTOCOL_KEY))
                    {
                        spsRow.SetPROTOCOL_KEYNull();
                    }
                    ProtocolHelper.UpdateProtocolDataRow(dsProtocols, this.mSpsDetail, spsRow, this.SchedulingSettingsState.ProtocolingOrgStructureKey, "Protocol organization changed");
                }
            }
            // Runs once after all rows are updated, with the protocol dataset and mSpsDetail.
            ProtocolHelper.DeleteDetachedProtocolDataRows(dsProtocols, mSpsDetail);
            if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug($"AppointmentCalendarCtr.UpdateProtocolData() finished");
        }
    }
}
