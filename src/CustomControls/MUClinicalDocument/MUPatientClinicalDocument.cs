/*
 * Shows a patient's clinical documents in a grouped list on the left and renders the selected one
 * in a WebBrowser on the right. LoadPatientClinicalDocumentControl must run first: it takes the
 * patient from the parent data window's PATIENTDETAIL dataset, stores the row in m_drPatient, adds
 * one list group per document type code from a cached lookup table, and then fills the list. Each
 * list item's Name holds the document key as a string. Every other handler parses that key back to
 * a decimal for the web service calls that fetch, delete, transmit and stamp dates. Selecting an
 * item writes the transformed document to a temp file and points the browser at it, and the print
 * and export menu items are enabled only while a document is shown. Upload and generate refresh
 * the list and then try to reselect the item that was selected before.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Mime;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Data;

using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore;
using WebReference = Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MUClinicalDocument
{
    public partial class MUPatientClinicalDocument : UserControl
    {
        #region Member Variables

        /// <summary>
        /// Set only by LoadPatientClinicalDocumentControl and null until then. Upload, generate and
        /// the list fill all read PERSON_KEY from it.
        /// </summary>
        private WebReference.PatientDetail.PERSONRow m_drPatient = null;

        /// <summary>
        /// The temp file of the shown document, deleted when the preview is cleared or the control
        /// is disposed.
        /// </summary>
        private string m_strTempFilePath = null;

        #endregion Member Variables

        #region Constructors

        public MUPatientClinicalDocument()
        {
            InitializeComponent();
            // The list is (re)loaded each time the control's tab is shown on a data window.
            VisibleChanged += (s, e) => { if (Visible && ControlHelper.FindParentDataWindow(this) != null) LoadPatientClinicalDocumentControl(); };
            Disposed += (s, e) => { if (m_strTempFilePath != null) File.Delete(m_strTempFilePath); };
        }

        #endregion Constructors

        #region Event Handler

        private void MUPatientClinicalDocument_Load(object sender, EventArgs e)
        {
            // The designer gives the control a fixed size, so docking is applied at load to make
            // it fill its host container.
            this.Dock = DockStyle.Fill;
        }


        #endregion Event Handler

        #region Public Methods

        /// <summary>
        /// Load clinical document list that is associated to the selected patient.  Called when user selects the 
        /// clinical document tab from the patient portion of the screen.
        /// </summary>
        public void LoadPatientClinicalDocumentControl()
        {
            // Walks up the parent chain to the hosting DataWindow, whose mHashDataSets table holds
            // the shared datasets by name.
            DataWindow dataWindow = ControlHelper.FindParentDataWindow(this);
            WebReference.PatientDetail patientDetailDS = (WebReference.PatientDetail)dataWindow.mHashDataSets["PATIENTDETAIL"];

            // Check to make sure there is a patient selected...
            if (patientDetailDS != null && patientDetailDS.PERSON.Rows.Count == 1)
            {
                // The control is usable only when the detail dataset holds exactly one person row.
                // With zero or several rows it is disabled at the else branch.
                this.Enabled = true;

                // Set a module level variable to contain the patient row...
                m_drPatient = patientDetailDS.PERSON[0];

                // The new instance only supplies DataSetName as the lookup key and is then
                // replaced by the cached table the data store returns.
                WebReference.MUClinicalDocuments lookupTableDS = new WebReference.MUClinicalDocuments();
                lookupTableDS = (WebReference.MUClinicalDocuments)RISDataStore.getInstance().getLookupTable(lookupTableDS.DataSetName);

                // Starts from an empty list: only this patient's documents, under one group per type.
                lstPatientClinicalDocuments.Items.Clear();
                lstPatientClinicalDocuments.Groups.Clear();

                foreach (DataRow drCategory in lookupTableDS.MU_CLINICAL_DOCUMENT_TYPE.Rows)
                {
                    // Both the group key and the header are the type CODE. AddClinicalDocumentNode
                    // looks groups up by that same code, so the two must stay in step.
                    lstPatientClinicalDocuments.Groups.Add(drCategory["CODE"].ToString(), drCategory["CODE"].ToString());
                }

                // Resets the toolbar on every load: grouping is switched on and the force-reload
                // toggle is switched off.
                tsbShowGroups.Checked = lstPatientClinicalDocuments.ShowGroups = true;
                tsbForceReload.Checked = false;

                // Clears the preview first so a document from a previously loaded patient is not
                // left on screen.
                ClearWebBrowserControl();
                PopulatePatientClinicalDocuments();
            }
            else
            {
                this.Enabled = false;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Fills clinical document list for the selected patient.
        /// </summary>
        private void PopulatePatientClinicalDocuments()
        {
            // Fetches every document row for the current patient in one call.
            WebReference.MUClinicalDocumentDS clinicalDocumentDS = ((WebReference.ServiceWse)RISDataStore.getInstance()).GetPatientMUClinicalDocuments((decimal)m_drPatient.PERSON_KEY);


            foreach (WebReference.MUClinicalDocumentDS.MU_CLINICAL_DOCUMENTRow drClinicalDocument in clinicalDocumentDS.MU_CLINICAL_DOCUMENT.Rows)
            {
                // Items are keyed by document key, so rows already in the list are skipped. After
                // an upload, a refresh therefore adds only the new rows and leaves existing items
                // and the selection in place.
                if (!lstPatientClinicalDocuments.Items.ContainsKey(drClinicalDocument.MU_CLINICAL_DOCUMENT_KEY.ToString()))
                {

                    AddClinicalDocumentNode(drClinicalDocument);
                }
            }

            // Decided by the number of rows the service returned. With zero rows the placeholder
            // label replaces the browser in the preview panel; otherwise the browser is put back
            // and brought to the front.
            if (clinicalDocumentDS.MU_CLINICAL_DOCUMENT.Rows.Count == 0)
            {
                pDocumentPreview.Controls.Add(lblNoResultsIndicator);
                pDocumentPreview.Controls.Remove(webBrowserControl);
                lblNoResultsIndicator.BringToFront();
            }
            else
            {
                pDocumentPreview.Controls.Remove(lblNoResultsIndicator);
                pDocumentPreview.Controls.Add(webBrowserControl);
                webBrowserControl.BringToFront();
            }

            // Sorts with ListViewItemComparer in descending order after every fill, so newly added
            // items take their sorted place.
            lstPatientClinicalDocuments.ListViewItemSorter = new ListViewItemComparer();
            lstPatientClinicalDocuments.Sorting = SortOrder.Descending;
            lstPatientClinicalDocuments.Sort();
        }

        /// <summary>
        /// Handles the patient clinical document item selection changed event.  Uses the "MU_CLINICAL_DOCUMENT_KEY" to retrieve
        /// clinical document data rows and loads the transform into the web browser control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstPatientClinicalDocuments_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // When the selection moves, the list raises a deselect event for the old item before
            // the select event for the new one. That is why the preview is cleared here.
            if (!e.IsSelected)
            {
                ClearWebBrowserControl();
            }
            else
            {
                // Resets every item to regular and then bolds and underlines the chosen one, so
                // only one item looks highlighted. Each new font is derived from the item's
                // current font.
                lstPatientClinicalDocuments.Items.Cast<ListViewItem>().ToList().ForEach(lvi => lvi.Font = new Font(lvi.Font, FontStyle.Regular));

                e.Item.Font = new Font(e.Item.Font, FontStyle.Bold | FontStyle.Underline);

                // The item shows the "Loading" image while the service call blocks, and its own
                // image is restored at the end.
                string strImageKeyBackup = e.Item.ImageKey;
                e.Item.ImageKey = "Loading";

                // Remove document so it will be clear while the document is loading...
                ClearWebBrowserControl();

                // The item's Name is parsed back into the document key. The force-reload toggle is
                // passed through; its tooltip says it forces the document to be generated when
                // viewed.
                WebReference.MUClinicalDocumentDS clinicalDocumentDS = ((WebReference.ServiceWse)RISDataStore.getInstance()).GetMUClinicalDocument(decimal.Parse(e.Item.Name), tsbForceReload.Checked);

                // GetTempFileName creates a unique empty file. The transformed bytes are written
                // into it, and the browser navigates to its file URI. ClearWebBrowserControl deletes it.
                string strTempFilePath = m_strTempFilePath = System.IO.Path.GetTempFileName();
                System.IO.File.WriteAllBytes(strTempFilePath, clinicalDocumentDS.MU_CLINICAL_DOCUMENT[0].TRANSFORM_CLINICAL_DOCUMENT);

                // Process the clinical document...
                webBrowserControl.Url = new Uri(strTempFilePath);
                // Print and export are enabled only once a document is displayed.
                // ClearWebBrowserControl turns them off again, so their handlers always find a
                // selected item.
                msiPrint.Enabled = true;
                msiPrintPreview.Enabled = true;
                msiExport.Enabled = true;
                e.Item.ImageKey = strImageKeyBackup;
            }
        }

        /// <summary>
        /// Shows form used to upload the clinical document.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event Details.</param>
        private void tsbUpload_Click(object sender, EventArgs e)
        {
            // The dialog receives the patient row. Its ClinicalDocuments list is read only after
            // it closes with OK.
            MUUploadClinicalDocument uploadClinicalDocumentForm = new MUUploadClinicalDocument(m_drPatient);
            if (uploadClinicalDocumentForm.ShowDialog(this) == DialogResult.OK)
            {
                // Builds a fresh dataset with one new row per document the dialog returned.
                // DATE_RECEIVED is stamped with the current time and SOURCE is fixed for uploads
                // from this screen.
                WebReference.MUClinicalDocumentDS clinicalDocumentDS = new WebReference.MUClinicalDocumentDS();

                foreach (MUClinicalDocument clinicalDocument in uploadClinicalDocumentForm.ClinicalDocuments)
                {
                    WebReference.MUClinicalDocumentDS.MU_CLINICAL_DOCUMENTRow drClinicalDocument = clinicalDocumentDS.MU_CLINICAL_DOCUMENT.NewMU_CLINICAL_DOCUMENTRow();

                    drClinicalDocument.PATIENT_PERSON_KEY = m_drPatient.PERSON_KEY;
                    drClinicalDocument.CLINICAL_DOCUMENT = clinicalDocument.ClinicalDocument;
                    drClinicalDocument.CLINICAL_DOCUMENT_TYPE = clinicalDocument.Type.ToString();
                    drClinicalDocument.DATE_CREATED = clinicalDocument.DateCreated;
                    drClinicalDocument.DATE_RECEIVED = DateTime.Now;
                    drClinicalDocument.DESCRIPTION = clinicalDocument.Description;
                    drClinicalDocument.SOURCE = "RIS - FS";
                    drClinicalDocument.TYPE = clinicalDocument.Type;

                    clinicalDocumentDS.MU_CLINICAL_DOCUMENT.AddMU_CLINICAL_DOCUMENTRow(drClinicalDocument);
                }

                // False when the dialog returned no documents, so nothing is sent and the list is
                // not refreshed.
                if (clinicalDocumentDS.HasChanges())
                {
                    // Get a changes only dataset where all records are in new state.
                    WebReference.UploadMUClinicalDocumentResult result = ((WebReference.ServiceWse)RISDataStore.getInstance()).UploadMUClinicalDocument(clinicalDocumentDS.GetChanges() as WebReference.MUClinicalDocumentDS);

                    // On failure the service's message is shown, but the refresh below still runs.
                    if (!result.UploadProcessSuccessful)
                    {
                        MessageBoxCS.Show(result.ErrorMessage);
                    }

                    // Remembers the selected item's key so it can be reselected after the refresh
                    // repopulates the list.
                    string strSelecteClinicalDocument = string.Empty;

                    //Check existing selected items
                    if (lstPatientClinicalDocuments.SelectedItems != null &&
                        lstPatientClinicalDocuments.SelectedItems.Count == 1)
                    {
                        strSelecteClinicalDocument = lstPatientClinicalDocuments.SelectedItems[0].Name;
                    }

                    //Refresh the control
                    PopulatePatientClinicalDocuments();

                    //Selected item before refresh if available
                    if (!string.IsNullOrEmpty(strSelecteClinicalDocument))
                    {
                        ListViewItem itemClinicalDocument = lstPatientClinicalDocuments.Items.Cast<ListViewItem>().SingleOrDefault(item => item.Name == strSelecteClinicalDocument);
                        itemClinicalDocument.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// If a clinical document exists the delete clinical document routine is called.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event Details.</param>
        private void tsbDelete_Click(object sender, EventArgs e)
        {
            // The designer sets MultiSelect to false, so the count is 0 or 1 and the message
            // covers the case where nothing is selected.
            if (lstPatientClinicalDocuments.SelectedItems != null)
            {
                // Make sure only 1 item is selected...
                if (lstPatientClinicalDocuments.SelectedItems.Count != 1)
                {
                    MessageBoxCS.Show(GUIIntercept.ApplyTranslation("No Clinical Document was selected"));
                }
                else
                {
                    // Double check that the user wants to delete the selected clinical document...
                    if (MessageBoxCS.Show(this, String.Format(GUIIntercept.ApplyTranslation("Are you sure you want to delete the clinical document: {0}."), lstPatientClinicalDocuments.SelectedItems[0].Text),
                                                             GUIIntercept.ApplyTranslation("Clinical Document"),
                                                             MessageBoxButtons.OKCancel,
                                                             MessageBoxIcon.Warning,
                                                             MessageBoxDefaultButton.Button2,
                                                             false) == System.Windows.Forms.DialogResult.OK)
                    {
                        ((WebReference.ServiceWse)RISDataStore.getInstance()).DeleteMUClinicalDocument(decimal.Parse(lstPatientClinicalDocuments.SelectedItems[0].Name));
                        // After the service delete, only this item is removed from the list rather
                        // than reloading it, and the preview is cleared.
                        lstPatientClinicalDocuments.SelectedItems[0].Remove();
                        ClearWebBrowserControl();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the form to generate the clinical document and refreshes the list afterwards.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event Details.</param>
        private void tbsGenerate_Click(object sender, EventArgs e)
        {
            // The dialog's return value is not used. Whether a document was generated is read from
            // MUClinicalDocumentRow, and a null row means there is nothing to refresh.
            MUGenerateClinicalDocument generateClinicalDocument = new MUGenerateClinicalDocument(m_drPatient.PERSON_KEY);
            generateClinicalDocument.ShowDialog();

            WebReference.MUClinicalDocumentDS.MU_CLINICAL_DOCUMENTRow drClinicalDocument = generateClinicalDocument.MUClinicalDocumentRow;
            if (drClinicalDocument != null)
            {
                // Covers the parent with a loading screen during the refresh. It is removed after
                // the reselection below.
                GuiHelper.HideWithLoadingScreen(this.Parent);

                string strSelecteClinicalDocument = string.Empty;

                //Check existing selected items
                if (lstPatientClinicalDocuments.SelectedItems != null &&
                    lstPatientClinicalDocuments.SelectedItems.Count == 1)
                {
                    strSelecteClinicalDocument = lstPatientClinicalDocuments.SelectedItems[0].Name;
                }

                //Refresh the control
                PopulatePatientClinicalDocuments();

                //Selected item before refresh if available
                if (!string.IsNullOrEmpty(strSelecteClinicalDocument))
                {
                    ListViewItem itemClinicalDocument = lstPatientClinicalDocuments.Items.Cast<ListViewItem>().SingleOrDefault(item => item.Name == strSelecteClinicalDocument);
                    itemClinicalDocument.Selected = true;
                }

                GuiHelper.RemoveLoadingScreen(this.Parent);
            }
        }

        /// <summary>
        /// Transmit MU clinical document.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event Details.</param>
        private void tbsTransmit_Click(object sender, EventArgs e)
        {
            // MinusOne is the "no document" marker. A transmit can go ahead without a document if
            // the user agrees.
            decimal clinicalDocumentKey = decimal.MinusOne;
            bool controlValidation = true;
            if (lstPatientClinicalDocuments.SelectedItems == null || lstPatientClinicalDocuments.SelectedItems.Count == 0)
            {
                //// No document selected. Transmit without document?
                if (MessageBoxCS.Show(GUIIntercept.ApplyTranslation("No document selected. Transmit without document?"), "No Clinical Document was selected ", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    // Answering No stops here, and the transmit form is never opened.
                    controlValidation= false;
                }
            }
            else
            {
                // Only the first selected item is used, which matches the single-select list.
                clinicalDocumentKey = decimal.Parse(lstPatientClinicalDocuments.SelectedItems[0].Name);
            }

            if (controlValidation)
            { 
                //// opens the form to transmit the clinical document.
                MUTransmitClinicalDocument transmitMUClinicalDocumentForm = new MUTransmitClinicalDocument(clinicalDocumentKey);
                DialogResult result = transmitMUClinicalDocumentForm.ShowDialog();
                // The transmitted date is recorded only when the form returns OK and a real key
                // was chosen. For example, with no selection and a Yes answer the key stays -1:
                // the form still opens, but no date is written.
                if (result == DialogResult.OK && clinicalDocumentKey != decimal.MinusOne)
                {
                    //// Update the MU clinical document date transmitted field.
                    UpdateMUClinicalDocumentDateTransmitted();
                }

                if (transmitMUClinicalDocumentForm != null) transmitMUClinicalDocumentForm.Dispose();
            }
        }

        private void tspShowGroups_Click(object sender, EventArgs e)
        {
            // CheckOnClick flips Checked before Click fires, so the list follows the button's new
            // state.
            lstPatientClinicalDocuments.ShowGroups = tsbShowGroups.Checked;
        }


        /// <summary>
        /// Handle print preview context menu.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event Details.</param>
        private void msiPrintPreview_Click(object sender, EventArgs e)
        {
            // The viewed date is recorded whenever the preview dialog closes. This menu item is
            // hidden in the designer.
            webBrowserControl.ShowPrintPreviewDialog();
            UpdateMUClinicalDocumentDateViewed();
        }

        /// <summary>
        /// Handle print context menu.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event Details.</param>
        private void msiPrint_Click(object sender, EventArgs e)
        {
            // Only an OK answer in the print dialog stamps the viewed date; Cancel leaves it
            // unchanged.
            PrintDialog printDialog = new PrintDialog();
            DialogResult result = printDialog.ShowDialog(webBrowserControl);

            // if OK
            if (result == DialogResult.OK)
            {
                UpdateMUClinicalDocumentDateViewed();
            }
        }

        /// <summary>
        /// Update the date viewed for the clinical document.
        /// </summary>
        private void UpdateMUClinicalDocumentDateViewed()
        {
            // Reached from the print and export menus, which are enabled only while a selected
            // document is displayed, so SelectedItems[0] exists.
            decimal clinicalDocumentKey = decimal.MinusOne;

            clinicalDocumentKey = decimal.Parse(lstPatientClinicalDocuments.SelectedItems[0].Name);
            ((WebReference.ServiceWse)RISDataStore.getInstance()).UpdateMUClinicalDocumentDateViewed(clinicalDocumentKey, DateTime.Now);
        }

        /// <summary>
        /// Update the date transmitted for the clinical document.
        /// </summary>
        private void UpdateMUClinicalDocumentDateTransmitted()
        {
            // Reached from transmit only when the key is not MinusOne, which means an item was
            // selected.
            decimal clinicalDocumentKey = decimal.MinusOne;

            clinicalDocumentKey = decimal.Parse(lstPatientClinicalDocuments.SelectedItems[0].Name);
            ((WebReference.ServiceWse)RISDataStore.getInstance()).UpdateMUClinicalDocumentDateTransmitted(clinicalDocumentKey, DateTime.Now);
        }

        /// <summary>
        /// Add a clinical document item to the clinical document list.
        /// </summary>
        /// <param name="drClinicalDocument">Clinical document to add to the list.</param>
        private void AddClinicalDocumentNode(WebReference.MUClinicalDocumentDS.MU_CLINICAL_DOCUMENTRow drClinicalDocument)
        {
            // Grouping is forced on while the item is added so that it joins its group, and the
            // caller's setting is restored afterwards.
            bool showGroups = lstPatientClinicalDocuments.ShowGroups;
            lstPatientClinicalDocuments.ShowGroups = true;

            WebReference.MUClinicalDocuments lookupTableDS = new WebReference.MUClinicalDocuments();
            lookupTableDS = (WebReference.MUClinicalDocuments)RISDataStore.getInstance().getLookupTable(lookupTableDS.DataSetName);

            // Filters the type table by the row's numeric TYPE; for example, TYPE 3 gives
            // "MU_CLINICAL_DOCUMENT_TYPE_KEY = 3". The first match's CODE serves as both the group
            // key and the image key.
            DataRow[] drDocumentType = lookupTableDS.MU_CLINICAL_DOCUMENT_TYPE.Select(String.Format("MU_CLINICAL_DOCUMENT_TYPE_KEY = {0}", drClinicalDocument.TYPE));
            string strDocumentType = drDocumentType[0]["CODE"].ToString();
            // The title reads short date, a space, short time, then " [CODE]", and the description
            // is the second column. A negative key shows the "Loading" image instead of the type
            // image.
            ListViewItem newItem = new ListViewItem(new string[]{drClinicalDocument.DATE_CREATED.ToShortDateString() + ' ' + drClinicalDocument.DATE_CREATED.ToShortTimeString() + " [" + strDocumentType + "]",
                                                                               drClinicalDocument.DESCRIPTION}, drClinicalDocument.MU_CLINICAL_DOCUMENT_KEY < 0 ? "Loading" : strDocumentType, lstPatientClinicalDocuments.Groups[strDocumentType]);
            // Name carries the key that every handler parses back. Tag keeps the received date.
            newItem.Name = drClinicalDocument.MU_CLINICAL_DOCUMENT_KEY.ToString();
            newItem.Tag = drClinicalDocument.DATE_RECEIVED;

            lstPatientClinicalDocuments.Items.Add(newItem);
            lstPatientClinicalDocuments.ShowGroups = showGroups;
        }

        /// <summary>
        /// Resets webbrowser control.
        /// </summary>
        private void ClearWebBrowserControl()
        {
            // A blank page empties the browser. The print and export items are disabled with it,
            // since they act on the displayed, selected document, and its temp file is deleted.
            webBrowserControl.Navigate("about:blank");
            if (m_strTempFilePath != null) File.Delete(m_strTempFilePath);
            m_strTempFilePath = null;
            msiPrint.Enabled = false;
            msiPrintPreview.Enabled = false;
            msiExport.Enabled = false;
        }

        /// <summary>
        /// Export XML to file.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event Details.</param>
        private void XMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The XML export writes the stored CLINICAL_DOCUMENT text. The HTML export writes the
            // transformed bytes instead.
            SaveFileDialog saveClinicalDocumentDialog = new SaveFileDialog();

            saveClinicalDocumentDialog.Title = "Save Clinical Document";
            saveClinicalDocumentDialog.Filter = "XML Files (*.xml)|*.xml";

            if (saveClinicalDocumentDialog.ShowDialog(this) == DialogResult.OK)
            {
                decimal clinicalDocumentKey = decimal.Parse(lstPatientClinicalDocuments.SelectedItems[0].Name);

                // Fetched with force reload off, so the export uses the stored copy rather than
                // regenerating it.
                WebReference.MUClinicalDocumentDS clinicalDocumentDS = ((WebReference.ServiceWse)RISDataStore.getInstance()).GetMUClinicalDocument(clinicalDocumentKey, false);
               
                // WriteAllText replaces any existing file chosen in the dialog. The viewed date is
                // then stamped, just as printing does.
                File.WriteAllText(saveClinicalDocumentDialog.FileName, clinicalDocumentDS.MU_CLINICAL_DOCUMENT[0].CLINICAL_DOCUMENT);
                UpdateMUClinicalDocumentDateViewed();
            }
        }

        /// <summary>
        /// Export HTML to file.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event Details.</param>
        private void HTMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveClinicalDocumentDialog = new SaveFileDialog();

            saveClinicalDocumentDialog.Title = "Save Clinical Document";
            saveClinicalDocumentDialog.Filter = "HTML Files|*.html";

            if (saveClinicalDocumentDialog.ShowDialog(this) == DialogResult.OK)
            {
                decimal clinicalDocumentKey = decimal.Parse(lstPatientClinicalDocuments.SelectedItems[0].Name);

                // Same fetch as the XML export, with force reload off.
                WebReference.MUClinicalDocumentDS clinicalDocumentDS = ((WebReference.ServiceWse)RISDataStore.getInstance()).GetMUClinicalDocument(clinicalDocumentKey, false);
                
                // These are the same transformed bytes that the preview loads from its temp file.
                File.WriteAllBytes(saveClinicalDocumentDialog.FileName, clinicalDocumentDS.MU_CLINICAL_DOCUMENT[0].TRANSFORM_CLINICAL_DOCUMENT);
                UpdateMUClinicalDocumentDateViewed();
            }
        }

       

        #endregion Private Methods
    }
}
