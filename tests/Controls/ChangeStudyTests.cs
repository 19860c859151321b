/*
 * Drives grid buttons that open pickers or popups, answers those popups from code, then checks the
 * rows they write into the loaded data sets. Each test builds a window around a grid bound through
 * fieldInfoProvider and loads data sets fetched from RISDataStore or built in place. It calls
 * GridButtonBase_Layout on each button and then clicks it. A popup is answered either from a
 * WinForms timer started before the click, whose tick waits for the form to be visible, or through
 * Dialogs.Answer. The asserts run after the click has returned. The window classes in
 * DataWindow.dw are built in code, one for each button they test.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Xunit;

namespace DataWindow.dw
{
    using System.Windows.Forms;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;

    /// <summary>The performed procedure items of an exam with the change-study button.</summary>
    public class StudyItemsWindow : Velneto.RISr2.DataWindow.DataWindowBase.DataWindow
    {
        /// <summary>
        /// Named dgItems because btnChange finds its grid by that name through LinkedDataGrid,
        /// which the constructor sets.
        /// </summary>
        public DataGridTable dgItems = new DataGridTable { Name = "dgItems" };
        public ChangeStudyButton btnChange;

        /// <summary>
        /// The public constructor uses the plain change-study button; the subclasses below pass
        /// their own button through the protected constructor.
        /// </summary>
        public StudyItemsWindow() : this(new ChangeStudyButton()) { }

        protected StudyItemsWindow(ChangeStudyButton button)
        {
            // The button's name and grid link are set here rather than by the caller, so every
            // subclass button gets the same settings.
            btnChange = button;
            btnChange.Name = "btnChange";
            btnChange.LinkedDataGrid = "dgItems";
            Name = "StudyItemsWindow";
            Size = new System.Drawing.Size(600, 400);
            // The table style's MappingName matches the data table the grid is bound to below.
            dgItems.TableStyles.Add(new DataGridTableStyle { MappingName = "PPS_ITEM" });
            Controls.Add(dgItems);
            Controls.Add(btnChange);
            // Binds the grid to table PPS_ITEM of data set PPSDetail, the table whose rows the
            // change-study asserts read back.
            fieldInfoProvider.SetDataSet(dgItems, "PPSDetail");
            fieldInfoProvider.SetDataTable(dgItems, "PPS_ITEM");
            fieldInfoProvider.SetField(dgItems, "");
        }
    }

    /// <summary>
    /// The same window, with the diagnose-mode button in place of the plain one.
    /// </summary>
    public class DiagnoseItemsWindow : StudyItemsWindow { public DiagnoseItemsWindow() : base(new ProcedureCodeEditDiagnose()) { } }

    /// <summary>
    /// The same window, with the post-exam button in place of the plain one.
    /// </summary>
    public class PostExamItemsWindow : StudyItemsWindow { public PostExamItemsWindow() : base(new ProcedureCodeEditPostExam()) { } }

    /// <summary>An order's window with the require-justification button.</summary>
    public class OrderWindow : Tests.ButtonWindow<RequireJustificationButton> { }
}

namespace Tests.Controls
{
    using DataWindow = Velneto.RISr2.DataWindow.DataWindowBase.DataWindow;

    /// <summary>
    /// The same xUnit collection as the other form tests, so these classes run one after another
    /// and never in parallel.
    /// </summary>
    [Collection("UI state")]
    public class ChangeStudyTests : FormTest
    {
        [Fact]
        public void TheStudyChosenInThePickerReplacesTheStudyAndItemsOfThePPS()
        {
            ChangeStudyWith<global::DataWindow.dw.StudyItemsWindow>();
        }

        [Fact]
        public void TheStudyIsChangedInDiagnoseAndPostExamModeToo()
        {
            // Each mode runs the whole flow with freshly fetched data and its own window, so the
            // first run's edits cannot affect the second.
            ChangeStudyWith<global::DataWindow.dw.DiagnoseItemsWindow>();
            ChangeStudyWith<global::DataWindow.dw.PostExamItemsWindow>();
        }

        private void ChangeStudyWith<T>() where T : global::DataWindow.dw.StudyItemsWindow
        {
            // The picker's lookup tables are loaded before the button is clicked, so the study
            // list the tick waits for can be filled.
            ProcedureCodePickerCtr.LookupTables_Load();
            // Fetches the procedure details for key 500; its ppsDetail holds the PPS row with key
            // 700 that the asserts read.
            Velneto.RISr2.Datastore.WebReference.DataSetContainer dsc = RISDataStore.getInstance().getRequestedProcedureDetails(500m);
            DWContainer dwc = Open(out T dw);
            // The container gets the PPS, SPS and order details plus an empty ProtocolDetail, in
            // this order.
            dwc.LoadData(new ArrayList { dsc.ppsDetail, dsc.spsDetail, dsc.orderDetail, new ProtocolDetail() });
            // Places the button on its grid by calling the layout handler directly, with null
            // event args.
            dw.btnChange.GridButtonBase_Layout(dw.btnChange, null);

            // Set only inside the tick, so it stays false if the popup never showed or the study
            // was missing, and the assert after the click then fails.
            bool chosen = false;
            // A WinForms timer ticks on the UI thread, so its ticks can act on the popup while
            // PerformClick below has not yet returned.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Ticks that arrive before the popup is shown return at once, and the timer
                    // keeps running.
                    ChangeStudyPopupForm frm = Application.OpenForms.OfType<ChangeStudyPopupForm>().FirstOrDefault();
                    if (frm == null || !frm.Visible)
                        return;
                    // The study list lives in the popup's private mPicker field and is read by
                    // reflection; the tick keeps waiting until the list has items.
                    ListView studies = ((ProcedureCodePickerCtr)typeof(ChangeStudyPopupForm).GetField("mPicker", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm)).lstStudies;
                    if (studies.Items.Count == 0)
                        return;
                    // Stopped before acting, so no later tick can answer the popup a second time.
                    timer.Stop();
                    ListViewItem contrast = studies.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == "CT Head with contrast");
                    // OK is clicked even when the study is missing, so the popup closes and the
                    // test ends on the failed assert instead of hanging.
                    chosen = contrast != null;
                    if (chosen)
                        contrast.Checked = true;
                    ((Button)frm.AcceptButton).PerformClick();
                };
                timer.Start();
                dw.btnChange.PerformClick();
            }
            Assert.True(chosen);
            // PPS 700 must now carry procedure code 3 and that study's description.
            PPSDetail.PPSRow pps = (PPSDetail.PPSRow)dsc.ppsDetail.PPS.Select("PPS_KEY = 700")[0];
            Assert.Equal(3m, pps.PPS_CODE_KEY);
            Assert.Equal("CT Head with contrast", pps.DESCRIPTION);
            // Its items are replaced, not added to: exactly one PPS_ITEM row remains for PPS 700,
            // and its procedure code is 3.
            Assert.Equal(new[] { 3m }, dsc.ppsDetail.PPS_ITEM.Select("PPS_KEY = 700").Select(r => (decimal)r["PROCEDURE_CODE_KEY"]).ToArray());
            // The edit must leave the container reporting pending changes.
            Assert.True(dwc.HasChanges());
        }

        [Fact]
        public void RequireJustificationSetsTheOrderBackAndLogsTheChange()
        {
            Velneto.RISr2.Datastore.WebReference.DataSetContainer dsc = RISDataStore.getInstance().getRequestedProcedureDetails(500m);
            OrderDetail order = dsc.orderDetail;
            // Status 7 is set before loading, so the logged history row's from value can be
            // checked against it.
            order.ORDERS[0].JUSTIFICATION_STATUS_KEY = 7m;
            ArrayList sets = new ArrayList { order };
            DWContainer dwc = Open(out global::DataWindow.dw.OrderWindow dw);
            dwc.LoadData(sets);

            // The click changes the order directly; there is no popup to answer.
            dw.Button.PerformClick();
            // The target status is read from configuration, not fixed in the test; the next line
            // checks that the lookup names it as the justification-required status.
            decimal required = GUIConfiguration.getInstance().OrderJustificationRequiredStatusKey;
            Assert.Equal("Justification required", ((Status)RISDataStore.getInstance().getLookupTable("Status")).STATUS.FindBySTATUS_KEY(required).NAME);
            Assert.Equal(required, order.ORDERS[0].JUSTIFICATION_STATUS_KEY);
            // Single demands exactly one history row for the one click.
            OrderDetail.ORDER_JUSTIFICATION_HISTORYRow history = order.ORDER_JUSTIFICATION_HISTORY.Single();
            Assert.Equal(7m, history.JUSTIFICATION_STATUS_KEY_FROM);
            Assert.Equal(required, history.JUSTIFICATION_STATUS_KEY_TO);
            Assert.Equal(order.ORDERS[0].ORDER_KEY, history.ORDER_KEY);
            Assert.True(dwc.HasChanges());
        }

        [Fact]
        public void AnImportedStudyIsAssociatedToTheReviewedStudyPicked()
        {
            OrderDetail order = RISDataStore.getInstance().getRequestedProcedureDetails(500m).orderDetail;
            // An imported study with SPS_ID 650 is added before loading; the reviewed study 600 is
            // the one it is tied to.
            order.IMPORTED_STUDY.Rows.Add(Row(order.IMPORTED_STUDY, "SPS_ID", 650m, "SPS_CODE_KEY", 2m, "PERFORMED_DATE", new DateTime(2026, 11, 2)));
            order.REVIEWED_STUDY.Rows.Add(Row(order.REVIEWED_STUDY, "SPS_ID", 600m, "SPS_CODE_KEY", 1m));
            // Built inline, with the grid named dgImported so the button's LinkedDataGrid finds
            // it.
            DataWindow dw = new DataWindow { Name = "ImportedStudiesWindow", Size = new System.Drawing.Size(600, 400) };
            DataGridTable grid = new DataGridTable { Name = "dgImported" };
            grid.TableStyles.Add(new DataGridTableStyle { MappingName = "IMPORTED_STUDY" });
            AssociateToCurrentButton button = new AssociateToCurrentButton { Name = "btnAssociate", LinkedDataGrid = "dgImported" };
            dw.Controls.Add(grid);
            dw.Controls.Add(button);
            dw.fieldInfoProvider.SetDataSet(grid, "OrderDetail");
            dw.fieldInfoProvider.SetDataTable(grid, "IMPORTED_STUDY");
            dw.fieldInfoProvider.SetField(grid, "");
            // Hosted and shown in the test form before LoadData, the same order every test here
            // uses.
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { order });
            button.GridButtonBase_Layout(button, null);

            bool picked = false;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // This tick waits only for the popup to be visible; there is no list to wait
                    // for.
                    AssociateToCurrentStudyPopup frm = Application.OpenForms.OfType<AssociateToCurrentStudyPopup>().FirstOrDefault();
                    if (frm == null || !frm.Visible)
                        return;
                    // associateButton is private, so after stopping, the tick fetches it by
                    // reflection and clicks it.
                    timer.Stop();
                    picked = true;
                    ((Button)typeof(AssociateToCurrentStudyPopup).GetField("associateButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm)).PerformClick();
                };
                timer.Start();
                button.PerformClick();
            }
            Assert.True(picked);
            OrderDetail.REVIEWED_STUDYRow reviewed = order.REVIEWED_STUDY[0];
            // The reviewed study now points to imported SPS 650, and its details text starts with
            // the expected study name.
            Assert.Equal(650m, reviewed.ASSOCIATED_SPS_ID);
            Assert.StartsWith("MR Knee ", reviewed.ASSOCIATED_STUDY_DETAILS);
        }

        [Fact]
        public void TheACRCodesPickedTagThePPS()
        {
            PPSDetail pps = RISDataStore.getInstance().getRequestedProcedureDetails(500m).ppsDetail;
            // Linked to dgPPS, the grid name ShowPPSGrid uses.
            ACRCodePickerButton button = new ACRCodePickerButton { Name = "btnACR", LinkedDataGrid = "dgPPS" };
            ShowPPSGrid(pps, button);

            bool picked = false;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR.ACRPickerForm frm = Application.OpenForms.OfType<Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR.ACRPickerForm>().FirstOrDefault();
                    if (frm == null || !frm.Visible)
                        return;
                    timer.Stop();
                    picked = true;
                    // Picks anatomy 3 and pathology 3 before accepting.
                    frm.SetSelection(3m, 3m);
                    ((Button)frm.AcceptButton).PerformClick();
                };
                timer.Start();
                button.PerformClick();
            }
            Assert.True(picked);
            // Accepting writes one PPS_ACR_CODES row for PPS 700 that carries both picked keys.
            PPSDetail.PPS_ACR_CODESRow tag = pps.PPS_ACR_CODES.Single();
            Assert.Equal(700m, tag.PPS_KEY);
            Assert.Equal(3m, tag.ACR_ANATOMY_CODE_KEY);
            Assert.Equal(3m, tag.ACR_PATHOLOGY_CODE_KEY);
        }

        [Fact]
        public void AnAnatomyOfAnotherBranchDropsThePathologyPickedBefore()
        {
            PPSDetail pps = RISDataStore.getInstance().getRequestedProcedureDetails(500m).ppsDetail;
            ACRCodePickerButton button = new ACRCodePickerButton { Name = "btnACR", LinkedDataGrid = "dgPPS" };
            ShowPPSGrid(pps, button);

            Assert.True(Dialogs.Answer<Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR.ACRPickerForm>(button.PerformClick, frm =>
            {
                frm.SetSelection(3m, 3m);
                // A second pick, anatomy 1 with pathology decimal.MinusOne, replaces the first;
                // the asserts show that the earlier pathology is dropped and its column left null.
                frm.SetSelection(1m, decimal.MinusOne);
                ((Button)frm.AcceptButton).PerformClick();
            }));
            PPSDetail.PPS_ACR_CODESRow tag = pps.PPS_ACR_CODES.Single();
            Assert.Equal(1m, tag.ACR_ANATOMY_CODE_KEY);
            Assert.True(tag.IsACR_PATHOLOGY_CODE_KEYNull());
        }

        [Fact]
        public void TheAngioCodePickedTagsThePPSBesideAnACRButton()
        {
            PPSDetail pps = RISDataStore.getInstance().getRequestedProcedureDetails(500m).ppsDetail;
            ACRAngioPickerButton button = new ACRAngioPickerButton { Name = "btnAngio", LinkedDataGrid = "dgPPS" };
            // The plain ACR button sits on the same grid, yet the angio pick alone must still
            // produce exactly one tag row.
            ShowPPSGrid(pps, new ACRCodePickerButton { Name = "btnACR", LinkedDataGrid = "dgPPS" }, button);

            Assert.True(Dialogs.Answer<Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR.ACRAngioForm>(button.PerformClick, frm =>
            {
                frm.SetSelection(2m);
                ((Button)frm.AcceptButton).PerformClick();
            }));
            PPSDetail.PPS_ACR_CODESRow tag = pps.PPS_ACR_CODES.Single();
            Assert.Equal(700m, tag.PPS_KEY);
            Assert.Equal(2m, tag.ACR_ANGIO_CODE_KEY);
        }

        [Fact]
        public void TheACRPickersOnAnEmptyPPSGridTagNothing()
        {
            // A new PPSDetail has no PPS rows, so neither picker has a current row to tag.
            PPSDetail pps = new PPSDetail();
            ACRCodePickerButton acr = new ACRCodePickerButton { Name = "btnACR", LinkedDataGrid = "dgPPS" };
            ACRAngioPickerButton angio = new ACRAngioPickerButton { Name = "btnAngio", LinkedDataGrid = "dgPPS" };
            ShowPPSGrid(pps, acr, angio);

            Assert.True(Dialogs.Answer<Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR.ACRPickerForm>(acr.PerformClick, frm =>
            {
                frm.SetSelection(3m, 3m);
                ((Button)frm.AcceptButton).PerformClick();
            }));
            Assert.True(Dialogs.Answer<Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR.ACRAngioForm>(angio.PerformClick, frm =>
            {
                frm.SetSelection(2m);
                ((Button)frm.AcceptButton).PerformClick();
            }));
            // Both pickers were accepted with selections, yet no tag row may be written.
            Assert.Empty(pps.PPS_ACR_CODES);
        }

        // A window with the PPS grid of pps and the given grid buttons, shown and loaded; each button laid out on the grid.
        private void ShowPPSGrid(PPSDetail pps, params GridButtonBase[] buttons)
        {
            DataWindow dw = new DataWindow { Name = "PPSWindow", Size = new System.Drawing.Size(600, 400) };
            DataGridTable grid = new DataGridTable { Name = "dgPPS" };
            grid.TableStyles.Add(new DataGridTableStyle { MappingName = "PPS" });
            dw.Controls.Add(grid);
            dw.Controls.AddRange(buttons);
            dw.fieldInfoProvider.SetDataSet(grid, "PPSDetail");
            dw.fieldInfoProvider.SetDataTable(grid, "PPS");
            dw.fieldInfoProvider.SetField(grid, "");
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { pps });
            foreach (GridButtonBase button in buttons)
                button.GridButtonBase_Layout(button, null);
        }

        /// <summary>
        /// Builds a row that is not yet added to its table from name/value pairs: even indexes are
        /// column names and odd indexes their values. An odd argument count throws at values[i +
        /// 1], and the caller must add the row itself.
        /// </summary>
        private static DataRow Row(DataTable t, params object[] values)
        {
            DataRow r = t.NewRow();
            for (int i = 0; i < values.Length; i += 2)
                r[(string)values[i]] = values[i + 1];
            return r;
        }
    }
}
