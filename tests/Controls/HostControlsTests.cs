/*
 * Most tests here build a DataWindow on the shared test form mForm, sometimes inside a
 * DWContainer, and add one host control to it: a button, list, tree or text box. They load data
 * sets from the RISDataStore singleton and then drive the control by clicks, by protected handlers
 * invoked through reflection, or through Dialogs.Answer, which performs a click and answers the
 * modal form it opens. Assertions then read back what the control touched: data rows, named fields
 * read through Field<T>, temp files, processes, native window positions or raised events. Several
 * tests change process-wide state such as Settings, RisState, static click events,
 * TestingDWVersion or the organisation table, and put it back afterwards so later tests see it
 * unchanged. The window and container classes declared around the test class are the types that
 * OrderVisitWindow's helper and the containers create by name.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MUClinicalDocument;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;
using Xunit;

namespace DataWindow.dw
{
    /// <summary>An order's window with the link-to-visit button.</summary>
    public class OrderVisitWindow : Tests.ButtonWindow<Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.LinkOrderToVisitButton> { }
}

namespace Tests.Controls
{
    using DataWindow = Velneto.RISr2.DataWindow.DataWindowBase.DataWindow;

    /// <summary>
    /// The "UI state" collection makes xUnit run these tests one after another rather than in
    /// parallel with the rest of the collection, because they share mForm, static events and
    /// singletons.
    /// </summary>
    [Collection("UI state")]
    public class HostControlsTests : FormTest
    {
        [Fact]
        public void AClinicalDocumentIsGeneratedListedViewedAndTransmitted()
        {
            // The patient is read from the store's patient 200, whose stored clinical documents
            // fill the list before anything is generated.
            PatientDetail patient = RISDataStore.getInstance().getPatientDetails(200m).patientDetail;
            // The DataWindow sits in a DWContainer docked to fill it; the container is disposed at
            // the end, which also takes it off mForm.
            DWContainer dwc = new DWContainer { Size = new System.Drawing.Size(800, 600) };
            DataWindow dw = new DataWindow { Name = "PatientDocuments", Dock = DockStyle.Fill };
            MUPatientClinicalDocument documents = new MUPatientClinicalDocument();
            dw.Controls.Add(documents);
            dwc.Controls.Add(dw);
            mForm.Controls.Add(dwc);
            mForm.Show();
            // The patient set is loaded into the window first; only then is the document control
            // told to load, so the list reflects patient 200's stored documents.
            dw.LoadData(new ArrayList { patient });
            documents.LoadPatientClinicalDocumentControl();
            ListView list = documents.Field<ListView>("lstPatientClinicalDocuments");
            // Keeping the count from before lets the next assertion check for exactly one new
            // document, however many the store already holds.
            int before = list.Items.Count;

            // Dialogs.Answer clicks Generate and, when the generate dialog comes up, clicks its
            // AcceptButton, so the document is generated with the dialog's default choices; it
            // returns true only when the dialog was answered.
            Assert.True(Dialogs.Answer<MUGenerateClinicalDocument>(documents.Field<ToolStripButton>("tbsGenerate").PerformClick,
                frm => ((Button)frm.AcceptButton).PerformClick()));
            // Item names are document keys, which the stored lookup below reuses. They are ordered
            // as decimals so the newest key comes last: with names "4" and "10", string order
            // would put "4" last but decimal order puts "10" last.
            ListViewItem item = list.Items.Cast<ListViewItem>().OrderBy(i => decimal.Parse(i.Name)).Last();
            Assert.Equal(before + 1, list.Items.Count);
            // Sub-item 1 carries the document's title, and the item is filed under the "CCD"
            // group.
            Assert.Equal("Summary of Care", item.SubItems[1].Text);
            Assert.Equal("CCD", item.Group.Name);

            // The temp folder is listed before the item is selected, so the file written on
            // selection is whatever is new afterwards. Single with the ClinicalDocument filter
            // picks it out even if other temp files appear meanwhile, and fails if there is none
            // or more than one.
            string[] temp = Directory.GetFiles(Path.GetTempPath());
            item.Selected = true;
            string shown = Directory.GetFiles(Path.GetTempPath()).Except(temp).Single(f => File.ReadAllText(f).Contains("<ClinicalDocument"));
            // The shown document carries the patient's name elements.
            Assert.Contains("<family>", File.ReadAllText(shown));
            // Selecting a document enables Export.
            Assert.True(documents.Field<ToolStripMenuItem>("msiExport").Enabled);

            // The transmit dialog's last text box takes the recipient address, and Send is the
            // button of that name inside the dialog's only panel.
            Assert.True(Dialogs.Answer<MUTransmitClinicalDocument>(documents.Field<ToolStripButton>("tbsTransmit").PerformClick, frm =>
            {
                frm.Controls.OfType<TextBox>().Last().Text = "doctor@direct.example";
                frm.Controls.OfType<Panel>().Single().Controls.OfType<Button>().First(b => b.Text == "Send").PerformClick();
            }));
            // GetMUClinicalDocument is reached through the ServiceWse cast, so the store must be
            // that concrete type; the record is looked up by the item's key.
            MUClinicalDocumentDS stored = ((ServiceWse)RISDataStore.getInstance()).GetMUClinicalDocument(decimal.Parse(item.Name), false);
            // A non-null transmission date shows that Send stored the transmission.
            Assert.False(stored.MU_CLINICAL_DOCUMENT[0].IsDATE_TRANSMITTEDNull());

            // loaded for another patient (201, without documents): none of 200's are left, one group per type,
            // and the shown document's temp file is deleted
            patient = RISDataStore.getInstance().getPatientDetails(200m).patientDetail;
            // A fresh copy of patient 200 is fetched, so the copy already loaded stays untouched,
            // and its person key is rewritten to 201 before it is loaded again.
            patient.PERSON[0].PERSON_KEY = 201m;
            dw.LoadData(new ArrayList { patient });
            documents.LoadPatientClinicalDocumentControl();
            Assert.Empty(list.Items);
            Assert.False(File.Exists(shown));
            // Both groups survive the reload even though no item is left in them.
            Assert.Equal(2, list.Groups.Count);
            // Disposing the container releases the document control before the next test.
            dwc.Dispose();
        }

        [Fact]
        public void TheInfoButtonReadsItsFeedFromTheAddressInItsControl()
        {
            DataWindow dw = new DataWindow { Name = "InfoWindow", Size = new System.Drawing.Size(400, 300) };
            TextBox txtUrl = new TextBox { Name = "txtUrl" };
            // UrlControl names txtUrl in the "{c:name}" form, so the feed address is read from
            // that box's Text at click time; the test switches feeds by changing only the text
            // box.
            InfoButton button = new InfoButton { Name = "btnInfo", UrlControl = "{c:txtUrl}", PopupTitle = "Procedure information" };
            dw.Controls.Add(txtUrl);
            dw.Controls.Add(button);
            mForm.Controls.Add(dw);
            mForm.Show();
            // FeedUrl builds an address on the local stub web host for the named feed file.
            txtUrl.Text = global::Stubs.Web.LocalWebHost.FeedUrl("procedure-info.xml");
            System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
            // Inside this block message boxes are recorded into messages, so a failure shows up as
            // text in the list rather than as a modal box.
            using (new MessageBoxes(messages))
            {
                // The feed is shown in a DataWindowDialogWithWBPrint titled with the button's
                // PopupTitle, and the dialog is dismissed with its OK button.
                bool shown = Dialogs.Answer<DataWindowDialogWithWBPrint>(button.PerformClick, frm =>
                {
                    Assert.Equal("Procedure information", frm.Text);
                    frm.BtnOK.PerformClick();
                });
                // A feed that can be read raises no message.
                Assert.Empty(messages);
                Assert.True(shown);

                // The second address names a feed the host does not have. The click is made
                // directly, not through Dialogs.Answer, because the expected outcome is one
                // message and no popup.
                txtUrl.Text = global::Stubs.Web.LocalWebHost.FeedUrl("no-such-feed.xml");
                button.PerformClick();
                Assert.Equal(new[] { "Unable to get information" }, messages);
            }
        }

        [Fact]
        public void TouchingAKeyboardFieldStartsTheOnScreenKeyboardOnce()
        {
            DataWindow dw = new DataWindow { Name = "TouchWindow", Size = new System.Drawing.Size(400, 300) };
            TextBox txtName = new TextBox { Name = "txtName" };
            dw.Controls.Add(txtName);
            // Marking txtName as an on-screen keyboard field of type "TEXT" is what makes a press
            // on it start the keyboard.
            dw.fieldInfoProvider.SetOnScreenKeyboardType(txtName, "TEXT");
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList());
            // No keyboard process may be running at the start, or Single below could find a stray
            // one from elsewhere.
            Assert.Empty(Process.GetProcessesByName("OnScreenKeyboard"));
            // OnMouseDown is protected, so it is called by reflection to simulate a touch without
            // real input.
            MethodInfo mouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
            mouseDown.Invoke(txtName, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });
            // A second press on the same field must not start a second process; Single below fails
            // if there are two.
            mouseDown.Invoke(txtName, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });
            Process keyboard = Process.GetProcessesByName("OnScreenKeyboard").Single();
            try
            {
                // started with the text keyboard's type
                Assert.Equal("0", File.ReadAllText("/proc/" + keyboard.Id + "/cmdline").Split('\0')[1]);
                // its window, found by its title once it is up, is moved under the field, and out of sight when the form is clicked
                IntPtr window = IntPtr.Zero;
                // The keyboard starts asynchronously, so its window is polled by title every 50 ms
                // for at most 5 seconds; if it never appears, window stays IntPtr.Zero and the
                // position checks fail.
                for (DateTime until = DateTime.Now.AddSeconds(5); window == IntPtr.Zero && DateTime.Now < until; System.Threading.Thread.Sleep(50))
                    window = WindowHider.FindWnd.FindWindowsHandle("OnScreen");
                // A third press, made once the window exists, has the control move it under the
                // field.
                mouseDown.Invoke(txtName, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });
                // The expected place is the field's bottom-left corner in screen coordinates.
                Assert.Equal(txtName.PointToScreen(new System.Drawing.Point(0, txtName.Height)), WindowAt(window));
                // OnClick on the form is protected as well and is called by reflection to simulate
                // a click elsewhere.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mForm, new object[] { EventArgs.Empty });
                // A click on the form parks the keyboard window off screen at (-100, -1000).
                Assert.Equal(new System.Drawing.Point(-100, -1000), WindowAt(window));
            }
            finally
            {
                // The process is killed in finally so that a failed assertion does not leave it
                // running to break the no-process check of the next run.
                keyboard.Kill();
            }
        }
    
        /// <summary>
        /// Native X11 calls used to read where a window really is on the display, independent of
        /// the WinForms coordinates.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);
        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        private static extern int XGetGeometry(IntPtr display, IntPtr window, out IntPtr root, out int x, out int y, out uint width, out uint height, out uint border, out uint depth);
        /// <summary>
        /// The display is opened once, when the type is initialised; with a null name Xlib connects
        /// to the display named by the DISPLAY environment variable. The connection is shared by
        /// every WindowAt call.
        /// </summary>
        private static readonly IntPtr Display = XOpenDisplay(null);

        /// <summary>Where a top-level window is on the display.</summary>
        private static System.Drawing.Point WindowAt(IntPtr window)
        {
            // Only x and y are kept; root, width, height, border and depth are out parameters the
            // call requires and are ignored here.
            XGetGeometry(Display, window, out IntPtr root, out int x, out int y, out uint width, out uint height, out uint border, out uint depth);
            return new System.Drawing.Point(x, y);
        }

        [Fact]
        public void ALabelOfTheExamIsRenderedAndShownAsPdf()
        {
            // Requested procedure 500's scheduled step is the exam the label is printed for.
            SPSDetail sps = RISDataStore.getInstance().getRequestedProcedureDetails(500m).spsDetail;
            DataWindow dw = new DataWindow { Name = "ExamWindow", Size = new System.Drawing.Size(400, 300) };
            // _Name holds the label's title and report file separated by ';' (the title is what
            // the viewer window is found by below); _Action "PdfReportViewer" has the result shown
            // as a PDF.
            LabelsAndFormsButton button = new LabelsAndFormsButton { Name = "btnLabel", _Name = "Patient label;PatientLabel.rpt", _Action = "PdfReportViewer", _WorklistSpecColumnKey = 1m };
            dw.Controls.Add(button);
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { sps });
            string shown = null;
            // The viewer is a plain Form, so Dialogs.Answer is told which one to answer by the
            // title "Patient label".
            Assert.True(Dialogs.Answer<Form>(button.PerformClick, frm =>
            {
                // The stub PDF viewer holds the rendered bytes, which are decoded as UTF-8 so the
                // output can be compared as text.
                shown = System.Text.Encoding.UTF8.GetString(frm.Controls.OfType<global::Stubs.Pdf.PdfViewerControl>().Single().Document);
                frm.Close();
            }, "Patient label"));
            // The stub rendering gives the report's title line and the exam number, 600, of the
            // loaded step.
            Assert.Equal("PATIENT LABEL\nExam 600\n", shown);
        }
    
        [Fact]
        public void TheOrderIsLinkedToTheVisitPickedFromThePatientsVisits()
        {
            RISDataStore store = RISDataStore.getInstance();
            OrderDetail order = store.getRequestedProcedureDetails(500m).orderDetail;
            // The sets loaded are the patient, the order of procedure 500 and visit 300, which is
            // the visit linked at the start.
            ArrayList sets = new ArrayList { store.getPatientDetails(200m).patientDetail, order, store.getVisitDetail(300m).visitDetail };
            // Open creates a container holding the OrderVisitWindow declared at the top of this
            // document and hands that window out.
            DWContainer dwc = Open(out global::DataWindow.dw.OrderVisitWindow dw);
            LinkOrderToVisitButton button = dw.Button;
            dwc.LoadData(sets);

            // Clicking the drop-down button fills the grid with the patient's visits, 300 and 302.
            // Keys are sorted before comparing because the grid's row order is not asserted.
            button.Field<Button>("DropDownVisitsButton").PerformClick();
            Infragistics.Win.UltraWinGrid.UltraGrid visits = button.Field<Infragistics.Win.UltraWinGrid.UltraGrid>("DropDownVisitsDataGrid");
            Assert.Equal(new[] { 300m, 302m }, visits.Rows.Select(r => (decimal)r.Cells["VISIT_KEY"].Value).OrderBy(k => k).ToArray());
            // Pending UI messages are processed before a row is selected, so the drop-down is
            // fully shown when the selection arrives.
            Application.DoEvents();
            // Selecting row 302 is itself the pick; no further click is made.
            visits.Rows.Single(r => (decimal)r.Cells["VISIT_KEY"].Value == 302m).Selected = true;

            // Picking writes the visit key into the order row, swaps the container's active visit
            // set for visit 302, and leaves unsaved changes on the container.
            Assert.Equal(302m, order.ORDERS[0].VISIT_KEY);
            VisitDetail linked = dwc.GetActiveSets().OfType<VisitDetail>().Single();
            Assert.Equal(302m, linked.VISIT[0].VISIT_KEY);
            Assert.True(dwc.HasChanges());
            dwc.Dispose();
        }
    
        [Fact]
        public void TheVisitPickedFromThePatientsVisitsIsSelected()
        {
            DataWindow dw = new DataWindow { Name = "VisitWindow", Size = new System.Drawing.Size(800, 600) };
            // PatientPersonKey alone gives the button the patient whose visits it lists, so the
            // window is loaded with no sets.
            SelectVisitButton button = new SelectVisitButton { Name = "btnSelectVisit", PatientPersonKey = 200m };
            dw.Controls.Add(button);
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList());
            bool changed = false;
            // The handler records that AfterSelectedChanaged fired; the event is used under its
            // declared name.
            button.AfterSelectedChanaged += (s, e) => changed = true;

            button.Field<Button>("DropDownVisitsButton").PerformClick();
            // The drop-down is let finish showing before the grid is read and a row selected.
            Application.DoEvents();
            Infragistics.Win.UltraWinGrid.UltraGrid visits = button.Field<Infragistics.Win.UltraWinGrid.UltraGrid>("DropDownVisitsDataGrid");
            visits.Rows.Single(r => (decimal)r.Cells["VISIT_KEY"].Value == 302m).Selected = true;

            Assert.True(changed);
            // After the pick the button exposes the visit's key and date, and the drop-down grid
            // is hidden again.
            Assert.Equal(302m, button.SelectedVisitKey);
            Assert.Equal(new DateTime(2026, 12, 28, 8, 0, 0), button.VisitDate);
            Assert.False(visits.Visible);
        }
    
        [Fact]
        public void TheSessionParameterTypedInThePopupIsSetForTheSession()
        {
            DataWindow dw = new DataWindow { Name = "SessionWindow", Size = new System.Drawing.Size(400, 300) };
            // SessionParameterName is the RisState key that the value typed in the popup is stored
            // under; PopupTitle is the title the popup is found by.
            SessionParameterSetButton button = new SessionParameterSetButton { Name = "btnRoom", SessionParameterName = "ROOM", PopupTitle = "Room", TextToDisplay = "Room to work in" };
            dw.Controls.Add(button);
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList());
            // The popup's single text box is filled and its AcceptButton clicked, which stores the
            // text for the session.
            Assert.True(Dialogs.Answer<Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms.SessionParameterPopupForm>(button.PerformClick, frm =>
            {
                frm.Controls.OfType<TextBox>().Single().Text = "CT 2";
                ((Button)frm.AcceptButton).PerformClick();
            }, "Room"));
            Assert.Equal("CT 2", Velneto.RISr2.Lib.util.RisState.GetInstance()["ROOM"]);
            // ROOM is removed afterwards so later tests start without it.
            Velneto.RISr2.Lib.util.RisState.GetInstance().Remove("ROOM");
        }
    
        [Fact]
        public void TheWorklistOrganisationsPickedAreStoredForTheUser()
        {
            // Per-user worklist organisations are switched on through Settings and switched off
            // again in finally.
            var settings = Settings.Values;
            settings["WorklistOrganizationsPerUser"] = "Y";
            // a section under Radiology, the user's default organisation
            OrganizationStructure.ORG_STRUCTURERow ct = OrganizationStructureHelper.Orgs().ORG_STRUCTURE.NewORG_STRUCTURERow();
            ct.ORG_STRUCTURE_KEY = 3; ct.CODE = "CT"; ct.DESCRIPTION = "CT Section"; ct.PARENT_ORG_STRUCTURE_KEY = 2;
            ct.Table.Rows.Add(ct);
            try
            {
                // The admin user is fetched with its details through the ServiceWse type, as the
                // picker reads and writes that user's row.
                ApplicationUser user = ((ServiceWse)RISDataStore.getInstance()).getUserDetailByUserID("admin", true);
                DataWindow dw = new DataWindow { Name = "UserWindow", Size = new System.Drawing.Size(600, 400) };
                Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable grid = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable { Name = "dgRoles" };
                // The grid's table style maps the RESOURCE_ID table, the same table the grid is
                // bound to below.
                grid.TableStyles.Add(new DataGridTableStyle { MappingName = "RESOURCE_ID" });
                var button = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.WorklistOrganizations.WorklistOrganizationsButton { Name = "btnOrgs", Text = "Worklists", LinkedDataGrid = "dgRoles" };
                dw.Controls.Add(grid);
                dw.Controls.Add(button);
                // The grid is bound to the whole RESOURCE_ID table of the ApplicationUser set: an
                // empty field name and no column.
                dw.fieldInfoProvider.SetDataSet(grid, "ApplicationUser");
                dw.fieldInfoProvider.SetDataTable(grid, "RESOURCE_ID");
                dw.fieldInfoProvider.SetField(grid, "");
                mForm.Controls.Add(dw);
                mForm.Show();
                dw.LoadData(new ArrayList { user });
                // The button's layout handler is run once by hand, as a layout pass would run it,
                // before the button is clicked.
                button.GridButtonBase_Layout(button, null);

                Assert.True(Dialogs.Answer<Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.WorklistOrganizations.WorklistOrganizationsPickerForm>(button.PerformClick, frm =>
                {
                    // Organisation 2 and its new section 3 start checked.
                    Assert.Equal(new[] { "2", "3" }, frm.GetAllCheckedOrgKeys());
                    // The picker's tree sits one level inside one of its controls; Radiology is
                    // the first child of the first root node.
                    TreeNode radiology = frm.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<TreeView>()).Single().Nodes[0].Nodes[0];
                    // the default organisation and its section carry the default mark
                    Assert.Equal(new[] { 1, 1 }, new[] { radiology.ImageIndex, radiology.Nodes[0].ImageIndex });
                    // Checking organisation 1 as well, then accepting, stores all three keys.
                    frm.CheckOrgKeysInTree(new System.Collections.Generic.List<string> { "1" });
                    ((Button)frm.AcceptButton).PerformClick();
                }));
                // The keys are stored comma-separated in an order that is not asserted, so they
                // are sorted first.
                Assert.Equal(new[] { "1", "2", "3" }, user.APPLICATION_USER[0].WORKLIST_ORGANIZATIONS.Split(',').OrderBy(k => k).ToArray());
                // After the pick the button's own validation passes.
                Assert.True(button.DoValidation());
            }
            finally
            {
                ct.Table.Rows.Remove(ct);
                settings.Remove("WorklistOrganizationsPerUser");
            }
        }
    
        [Fact]
        public void TheScansAndActionButtonsHandTheirRequestToTheHost()
        {
            DataWindow dw = new DataWindow { Name = "ScansWindow", Size = new System.Drawing.Size(400, 300) };
            var scans = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ViewScansButton.ViewScansButton { Name = "btnScans", ScanDocType = "Requisition", CurrentOrderOnly = true };
            var action = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.RISAction.RISActionButton { Name = "btnAction", RISAction = "OpenPatientFolder" };
            dw.Controls.Add(scans);
            dw.Controls.Add(action);
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList());
            // The value editor's list of document types starts with the no-filter entry and
            // includes the button's "Requisition".
            var docTypes = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ViewScansButton.ViewScansDocTypeValueEditor().GetStandardValues(null).Cast<string>().ToList();
            Assert.Equal("All Scans (No Filter)", docTypes[0]);
            Assert.Contains("Requisition", docTypes);

            // Both handlers add their arguments to one list, so the list's order follows the order
            // of the clicks.
            var asked = new System.Collections.Generic.List<EventArgs>();
            Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ViewScansButton.ScanButtonButtonClickedEventHandler onScans = (s, e) => asked.Add(e);
            Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.RISAction.RISActionButtonClickedEventHandler onAction = (s, e) => asked.Add(e);
            // The click events are static, so they are unsubscribed in finally; otherwise a later
            // test's clicks would still add to this list.
            Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ViewScansButton.ViewScansButton.ViewScansButtonClick += onScans;
            Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.RISAction.RISActionButton.RISActionButtonClick += onAction;
            try
            {
                scans.PerformClick();
                action.PerformClick();
            }
            finally
            {
                Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ViewScansButton.ViewScansButton.ViewScansButtonClick -= onScans;
                Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.RISAction.RISActionButton.RISActionButtonClick -= onAction;
            }
            // asked[0] comes from the scans button, which was clicked first; its arguments carry
            // the button's document type and order-only flag.
            var scansAsked = (Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ViewScansButton.ScanButtonClickedEventArgs)asked[0];
            Assert.Equal("Requisition", scansAsked.ScanDocType);
            Assert.True(scansAsked.CurrentOrderOnly);
            // The action button hands its RISAction text on as the event's Action.
            Assert.Equal("OpenPatientFolder", ((Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.RISAction.RISActionButtonClickedEventArgs)asked[1]).Action);
        }
    
        [Fact]
        public void TheModalitysRadiationDosesOfThePatientAreImportedToTheExam()
        {
            RISDataStore store = RISDataStore.getInstance();
            PatientDetail patient = store.getPatientDetails(200m).patientDetail;
            PPSDetail pps = store.getRequestedProcedureDetails(500m).ppsDetail;
            DataWindow dw = new DataWindow { Name = "DoseWindow", Size = new System.Drawing.Size(400, 300) };
            TextBox txtPatient = new TextBox { Name = "txtPatient" };
            // The query's "{c:txtPatient}" is replaced by the text box's Text, so the web method
            // is asked for patient 200's doses; with AutoImport set, the click is expected to
            // import without a dialog to answer.
            DWPopupWithGridWS button = new DWPopupWithGridWS { Name = "btnDose", WebMethod = "GetModalityRadDose", QueryString = "PATIENT_PERSON_KEY = {c:txtPatient}", AutoImport = true };
            dw.Controls.Add(txtPatient);
            dw.Controls.Add(button);
            mForm.Controls.Add(dw);
            mForm.Show();
            // The procedure step is loaded alongside the patient because the imported doses are
            // tied to its PPS key.
            dw.LoadData(new ArrayList { patient, pps });
            txtPatient.Text = "200";

            button.PerformClick();
            // The import adds the modality's two dose records, accession numbers 1001 and 1002, to
            // the patient's RADIATION_DOSE table.
            Assert.Equal(new[] { 1001m, 1002m }, patient.RADIATION_DOSE.Select(r => r.ACCESSION_NUMBER).OrderBy(a => a).ToArray());
            // Each imported row gets the loaded step's PPS key.
            Assert.All(patient.RADIATION_DOSE, r => Assert.Equal(pps.PPS[0].PPS_KEY, r.PPS_KEY));
        }
    
        [Fact]
        public void APictureTakenByTheCameraMarksThePatientsWindowChanged()
        {
            PatientDetail patient = RISDataStore.getInstance().getPatientDetails(200m).patientDetail;
            DataWindow dw = new DataWindow { Name = "PictureWindow", Size = new System.Drawing.Size(400, 300) };
            CapturePatientPictureButton button = new CapturePatientPictureButton { Name = "btnPicture" };
            dw.Controls.Add(button);
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { patient });
            bool changed = false;
            // Once changed is true it stays true; ChangesMade raised by any sender other than the
            // button leaves it unchanged.
            dw.ChangesMade += (s, e) => changed = changed || s == button;
            // the example host's start hands the click to its camera and the camera's completion back to the button
            global::Example.UserAdministrationHost.Start("admin");
            button.PerformClick();
            // Only the button's own report of the new picture counts as a change.
            Assert.True(changed);
        }
    
        [Fact]
        public void TheImportButtonCopiesTheLatestMatchingStudyOfThePatientsHistory()
        {
            PatientDetail patient = RISDataStore.getInstance().getPatientDetails(200m).patientDetail;
            // A new SPSDetail with one SPS row, keyed -1, is the current exam that the import
            // copies into.
            SPSDetail current = new SPSDetail();
            DataRow sps = current.Tables["SPS"].NewRow();
            sps["SPS_ID"] = -1m;
            current.Tables["SPS"].Rows.Add(sps);
            DataWindow dw = new DataWindow { Name = "NewExamWindow", Size = new System.Drawing.Size(400, 300) };
            Panel pnlImport = new Panel { Name = "pnlImport" };
            TextBox txtDescription = new TextBox { Name = "txtDescription" };
            TextBox txtFirstTime = new TextBox { Name = "txtFirstTime" };
            // The button filters the history to rows whose MODALITY_KEY is "1" and sorts them by
            // START_DATETIME, so the latest matching study is the one copied.
            ImportDataButton button = new ImportDataButton { Name = "btnImport", ColumnSelectString = "MODALITY_KEY", ColumnSelectStringValue = "1", SortString = "START_DATETIME" };
            pnlImport.Controls.Add(txtDescription);
            // The description box sits inside pnlImport, the panel handed to the strategy as its
            // ContainingControl.
            dw.Controls.AddRange(new Control[] { pnlImport, txtFirstTime, button });
            dw.fieldInfoProvider.SetDataSet(txtDescription, "SPSDetail");
            dw.fieldInfoProvider.SetDataTable(txtDescription, "SPS");
            dw.fieldInfoProvider.SetField(txtDescription, "DESCRIPTION");
            // The ImportDataButton strategy is attached to the button and created with the
            // controls it uses, given by name: the panel and the first-time-load box.
            dw.strategyProvider.SetStrategy(button, "ImportDataButton");
            dw.strategyProvider.CreateStrategyInstance(button, dw, new System.Collections.Generic.Dictionary<string, Control> { { "ContainingControl", pnlImport }, { "isFirstTimeLoad", txtFirstTime } });
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { patient, current });

            button.PerformClick();
            // The imported description reaches both the bound text box and the SPS row itself.
            Assert.Equal("CT Head", txtDescription.Text);
            Assert.Equal("CT Head", sps["DESCRIPTION"]);
        }
    
        [Fact]
        public void ThePrescribingPortalPageOfThePatientIsOpenedInThePopup()
        {
            // The local web host is started so the portal address the button builds can be served.
            global::Stubs.Web.LocalWebHost.Start();
            PatientDetail patient = RISDataStore.getInstance().getPatientDetails(200m).patientDetail;
            DWContainer dwc = new DWContainer { Size = new System.Drawing.Size(600, 400) };
            DataWindow dw = new DataWindow { Name = "PrescribeWindow", Dock = DockStyle.Fill };
            DWPopupWithWebSupportButton button = new DWPopupWithWebSupportButton { Name = "btnPrescribe", WebMethodName = "Prescribe", PopupTitle = "Prescribe", DataWindowName = "PortalPage" };
            dw.Controls.Add(button);
            dwc.Controls.Add(dw);
            mForm.Controls.Add(dwc);
            mForm.Show();
            ArrayList sets = new ArrayList { patient };
            dwc.LoadData(sets);
            // The sets are loaded into both the container and the window.
            dw.LoadData(sets);

            bool shown = false;
            // PerformClick blocks while the popup is modal, so a WinForms timer, whose Tick runs
            // on the UI thread inside the modal loop, watches for the popup and answers it.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // the warning about missing details is answered "continue"; the portal popup is closed
                    Form warning = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Visible && f.Text == "warning message");
                    if (warning != null)
                        warning.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "No").PerformClick();
                    DataWindowDialog popup = Application.OpenForms.OfType<DataWindowDialog>().FirstOrDefault(f => f.Visible);
                    // With no popup up yet, the timer keeps ticking.
                    if (popup == null)
                        return;
                    // The timer is stopped before the popup is closed, so the handler does not run
                    // again and find another dialog.
                    timer.Stop();
                    // the portal's browser is listed to be sent to about:blank when the dialog goes
                    shown = popup.Text == "Prescribe" && button.Field<System.Collections.Generic.List<WebBrowser>>("wbToDispose").Count == 1;
                    // Closing the popup lets PerformClick return.
                    popup.Close();
                };
                timer.Start();
                // the portal page window (a browser) is this assembly's site version
                Velneto.RISr2.r2Lib.util.TestingDWVersion.TestVer = 1;
                // TestingDWVersion points window lookup at version 1 in this assembly, which makes
                // "PortalPage" resolve to the class declared at the end of this document; both
                // values are reset in finally because they are static.
                Velneto.RISr2.r2Lib.util.TestingDWVersion.curTestAsm = typeof(HostControlsTests).Assembly;
                try
                {
                    button.PerformClick();
                }
                finally
                {
                    Velneto.RISr2.r2Lib.util.TestingDWVersion.TestVer = 0;
                    Velneto.RISr2.r2Lib.util.TestingDWVersion.curTestAsm = null;
                }
            }
            Assert.True(shown);
            // The address is built from the host prefix, the web method name, the system user and
            // the patient key 200.
            Assert.Equal(global::Stubs.Web.LocalWebHost.Prefix + "portal/Prescribe?system=admin&patient=200", button.URLName);
            dwc.Dispose();
        }
    
        [Fact]
        public void APatientStillMissingAfterTheUpdateDialogEndsThePrescribingClick()
        {
            DWContainer dwc = new DWContainer { Size = new System.Drawing.Size(600, 400) };
            DataWindow dw = new DataWindow { Name = "PrescribeWindow", Dock = DockStyle.Fill };
            // The window that asks for the missing patient's details is also PortalPage.
            DWPopupWithWebSupportButton button = new DWPopupWithWebSupportButton { Name = "btnPrescribe", WebMethodName = "Prescribe", PopupTitle = "Prescribe", DataWindowName = "PortalPage", DrFirstUpdatePatientDetailsDWName = "PortalPage" };
            dw.Controls.Add(button);
            dwc.Controls.Add(dw);
            mForm.Controls.Add(dwc);
            mForm.Show();
            // An empty PatientDetail has no patient row, so the click has to ask for the patient's
            // details first.
            ArrayList sets = new ArrayList { new PatientDetail() };
            dwc.LoadData(sets);
            dw.LoadData(sets);
            // The same version override as in the test above is used, and it is reset in finally.
            Velneto.RISr2.r2Lib.util.TestingDWVersion.TestVer = 1;
            Velneto.RISr2.r2Lib.util.TestingDWVersion.curTestAsm = typeof(HostControlsTests).Assembly;
            try
            {
                // the missing patient is to be updated now; the update dialog is closed with OK, no patient entered
                using (new MessageBoxes())
                    Assert.True(Dialogs.Answer<DataWindowDialog>(button.PerformClick, dialog => dialog.BtnOK.PerformClick(), "Update Patient Detail"));
            }
            finally
            {
                Velneto.RISr2.r2Lib.util.TestingDWVersion.TestVer = 0;
                Velneto.RISr2.r2Lib.util.TestingDWVersion.curTestAsm = null;
            }
            // Answering the update dialog with OK and no patient entered ends the click, so
            // nothing is left to close except the container.
            dwc.Dispose();
        }
    
        [Fact]
        public void ResetResourcesClearsTheResourcesAssignedToTheStudy()
        {
            // Step 600 has resource 10 assigned, which the button is to clear.
            SPSDetail sps = RISDataStore.getInstance().getSPSDetails(600m).spsDetail;
            DataWindow dw = new DataWindow { Name = "ResourcesWindow", Size = new System.Drawing.Size(400, 300) };
            ResetResourcesButton button = new ResetResourcesButton { Name = "btnReset" };
            dw.Controls.Add(button);
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { sps });
            // Populating the custom views adds the multi-resource assignment table to the set.
            Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet.CustomViewFactory.PopulateCustomViews(sps);
            DataTable assignments = sps.Tables[Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet.TableMultiResourceAssignments.TableName];
            // Before the click the first assignment holds resource 10.
            Assert.Equal(10m, assignments.Rows[0]["RESOURCE_ID_KEY"]);

            button.PerformClick();
            // Resetting leaves the assignment with no resource key and the text "Undefined".
            Assert.Equal(DBNull.Value, assignments.Rows[0]["RESOURCE_ID_KEY"]);
            Assert.Equal("Undefined", assignments.Rows[0]["SELECTION_TEXT"]);
        }
    
        [Fact]
        public void TheContainersTabsArePickedByTheirMnemonicLetter()
        {
            // Both assemblies are registered under file names so GetNewInstance can create the
            // container type by name, and that container can in turn create the DataWindow.dll
            // windows named in its tabs.
            CachableDWContainer.RegisterDLL(typeof(global::DataWindow.dw.CoreUserInfo).Assembly, "DataWindow.dll");
            CachableDWContainer.RegisterDLL(typeof(UserTabsContainer).Assembly, "Tests.dll");
            CachableDWContainer c = CachableDWContainer.GetNewInstance("Tests.dll", typeof(UserTabsContainer).FullName);
            mForm.Controls.Add(c);
            mForm.Show();
            c.DataWindowLoadData(new ArrayList { ((ServiceWse)RISDataStore.getInstance()).getUserDetailByUserID("admin", true) });
            // FindDWContainer finds the container holding the tabs, whose tab control handles the
            // mnemonics.
            MnemonicTabControl tabs = CachableDWContainer.FindDWContainer(c).dwTabs1.tabControl1;
            MethodInfo mnemonic = typeof(Control).GetMethod("ProcessMnemonic", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal(0, c.GetCurrentTabIndex());
            // 'r' is the mnemonic of "&Roles", the second tab, so it is handled and tab 1 becomes
            // current.
            Assert.True((bool)mnemonic.Invoke(tabs, new object[] { 'r' }));
            Assert.Equal(1, c.GetCurrentTabIndex());
            // Pressing 'r' again returns false because its tab is already current, and 'x' belongs
            // to no tab; neither changes the tab.
            Assert.False((bool)mnemonic.Invoke(tabs, new object[] { 'r' }));
            Assert.False((bool)mnemonic.Invoke(tabs, new object[] { 'x' }));
            Assert.Equal(1, c.GetCurrentTabIndex());
        }
    
        [Fact]
        public void TheWordTypedIsCompletedWithTheLookupsSuggestionPicked()
        {
            DataWindow dw = new DataWindow { Name = "NotesWindow", Size = new System.Drawing.Size(400, 300) };
            TextBoxAutoSuggest txtNotes = new TextBoxAutoSuggest { Name = "txtNotes", Multiline = true, Size = new System.Drawing.Size(300, 60) };
            dw.Controls.Add(txtNotes);
            // The suggestions come from the DESCRIPTION column of the AddressUsage set's
            // ADDRESS_USAGE table.
            dw.fieldInfoProvider.SetLookupDataSetAS(txtNotes, "AddressUsage");
            dw.fieldInfoProvider.SetLookupDataTableAS(txtNotes, "ADDRESS_USAGE");
            dw.fieldInfoProvider.SetLookupDescAS(txtNotes, "DESCRIPTION");
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList());

            // Each pass types a longer text with the caret at the end and raises a key-up; the
            // word under the caret, first "w" and then "wo", is what the suggestions are matched
            // against.
            foreach (string typed in new[] { "Call at w", "Call at wo" })
            {
                txtNotes.Text = typed;
                txtNotes.SelectionStart = typed.Length;
                typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(txtNotes, new object[] { new KeyEventArgs(Keys.W) });
            }
            // The text box adds its suggestion list to the DataWindow's controls; only "Work"
            // matches "wo".
            ListBox suggestions = dw.Controls.OfType<ListBox>().Single();
            Assert.True(suggestions.Visible);
            Assert.Equal(new[] { "Work" }, suggestions.Items.Cast<string>());

            suggestions.SelectedIndex = 0;
            // Clicking the picked suggestion replaces the partial word: "Call at wo" becomes "Call
            // at Work", and the list is hidden.
            txtNotes.ListBoxControl_MouseClick(suggestions, new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
            Assert.Equal("Call at Work", txtNotes.Text);
            Assert.False(suggestions.Visible);
        }

        [Fact]
        public void ASectionOfTheTreeIsMarkedInvalidUntilItsRequiredFieldIsFilled()
        {
            // A user with one APPLICATION_USER row and one PERSON row, both key 100, is built by
            // hand; AcceptChanges leaves the loaded data with no pending changes.
            ApplicationUser user = new ApplicationUser();
            DataRow u = user.Tables["APPLICATION_USER"].NewRow();
            u["USERID"] = "u100";
            u["PERSON_KEY"] = 100m;
            user.Tables["APPLICATION_USER"].Rows.Add(u);
            DataRow p = user.Tables["PERSON"].NewRow();
            p["PERSON_KEY"] = 100m;
            user.Tables["PERSON"].Rows.Add(p);
            user.AcceptChanges();
            DataWindow dw = new DataWindow { Name = "SectionsWindow", Size = new System.Drawing.Size(500, 300) };
            MetadataTreeView sections = new MetadataTreeView { Name = "tvSections" };
            sections.Nodes.Add(new TreeNode("History") { Tag = "h" });
            sections.Nodes.Add(new TreeNode("Exam") { Tag = "e" });
            TextBox txtName = new TextBox { Name = "txtName", Left = 200 };
            dw.Controls.Add(sections);
            dw.Controls.Add(txtName);
            dw.fieldInfoProvider.SetDataSet(txtName, "ApplicationUser");
            dw.fieldInfoProvider.SetDataTable(txtName, "PERSON");
            dw.fieldInfoProvider.SetField(txtName, "FIRST_NAME");
            // txtName is required, and the metadata ties node "h" (History) to it through its
            // ValidationPanel.
            dw.validationiProvider1.SetIsRequired(txtName, true);
            dw.fieldInfoProvider.SetNodesMetadata(sections, "<Nodes><Node Identifier=\"h\"><ValidationPanel>txtName</ValidationPanel></Node></Nodes>");
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { user });

            // With FIRST_NAME empty, validation fails and only the History node takes image 1;
            // Exam stays at 0.
            Assert.False(sections.DoValidation(dw));
            Assert.False(sections.DoValidation(dw));   // still failing: the node already flagged keeps it invalid
            Assert.Equal(1, sections.Nodes[0].ImageIndex);
            Assert.Equal(0, sections.Nodes[1].ImageIndex);

            txtName.Text = "Alice";
            // The lost-focus handler is called directly so the typed name is taken into the window
            // before validating again.
            dw.ctr_LostFocus(txtName, EventArgs.Empty);
            Assert.True(sections.DoValidation(dw));
            // Once the field is filled, validation passes and the node's image returns to 0.
            Assert.Equal(0, sections.Nodes[0].ImageIndex);
            // the node selected on load is refreshed on the window's next lost-focus tick (500 ms): let it run while the window is up
            for (DateTime until = DateTime.Now.AddMilliseconds(800); DateTime.Now < until; System.Threading.Thread.Sleep(20))
                Application.DoEvents();
        }

        [Fact]
        public void TheWindowHiderFindsAShownFormByItsTitleAndHidesShowsAndActivatesIt()
        {
            // The form gets a title of its own because the hider finds windows by title.
            mForm.Text = "Window hider test";
            using (Form other = new Form { Text = "Other window" })
            {
                mForm.Show();
                other.Show();
                // The lambda lists the windows again on each call, so changes of visibility show
                // up; it yields null when no listed window has the form's title.
                Func<WindowHider.Window> listed = () => new WindowHider.Windows(true, true).Cast<WindowHider.Window>().SingleOrDefault(w => w.Title == mForm.Text);
                WindowHider.Window window = listed();
                // The listed window and the title search agree on the form's handle.
                Assert.Equal(WindowHider.FindWnd.FindWindowsHandle(mForm.Text), window.hWnd);

                // A hidden window drops out of the list, and showing it again brings it back.
                window.Visible = false;
                Assert.Null(listed());
                window.Visible = true;
                Assert.NotNull(listed());
                // Activation happens asynchronously, so the test waits at most 2 seconds,
                // processing messages, for the form to become active.
                window.Activate();
                for (DateTime until = DateTime.Now.AddSeconds(2); Form.ActiveForm != mForm && DateTime.Now < until; System.Threading.Thread.Sleep(20))
                    Application.DoEvents();
                Assert.Same(mForm, Form.ActiveForm);
            }
        }
}

    /// <summary>A container of the user's info and roles windows of DataWindow.dll, one a tab.</summary>
    public class UserTabsContainer : DWContainer
    {
        /// <summary>
        /// Sets up the container whose tabs hold the user's info and roles windows.
        /// </summary>
        public UserTabsContainer()
        {
            Name = "UserTabsContainer";
            // Tab entries are separated by "\n" and their fields by "\r": the caption, whose "&"
            // marks the mnemonic letter, then the window's type name, then a flag "N".
            dwTabs1.DWCTabs = "&Info\rDataWindow.dw.CoreUserInfo\rN\n&Roles\rDataWindow.dw.CoreUserRoles\rN\n";
        }
    }
}

namespace DataWindow.v1.dw
{
    /// <summary>The prescribing portal's page: a browser.</summary>
    public class PortalPage : Velneto.RISr2.DataWindow.DataWindowBase.DataWindow
    {
        /// <summary>
        /// Creates the window the prescribing popup shows: a browser that fills it, the one the
        /// popup button lists in wbToDispose.
        /// </summary>
        public PortalPage()
        {
            Name = "PortalPage";
            Controls.Add(new System.Windows.Forms.WebBrowser { Dock = System.Windows.Forms.DockStyle.Fill });
        }
    }
}
