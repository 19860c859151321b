/*
 * Tests the blind-scan button on a data window: an accepted scan marks the window changed, and a
 * study-level scan is refused when the loaded data has no study. ScanWindow places one
 * ScanningButton for a document type. Open shows that window on the test form, loads a
 * DataSetContainer and pumps messages, so the button has refreshed against the data before it is
 * clicked. The constructor gets the scanning controller first, and the first test gives its first
 * device a page before clicking.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Tests.R2dw
{
    using Velneto.RISr2.Datastore;
    using Velneto.RISr2.Datastore.WebReference;
    using Velneto.RISr2.Lib.Scanning;
    using Velneto.RISr2.r2Common.Controls;
    using Velneto.RISr2.r2Common.Scanning;
    using Velneto.RISr2.r2Common.Utils;

    public class ScanningTests : FormTest
    {
        /// <summary>A window with a blind-scan button for one document type, as a designer lays it out.</summary>
        private class ScanWindow : Velneto.RISr2.DataWindow.DataWindowBase.DataWindow
        {
            public readonly ScanningButton Button = new ScanningButton { Name = "btnScan" };

            public ScanWindow(string docType)
            {
                // Sets the document type the button scans for; both tests use 'Technologist
                // Worksheet', which the refusal message treats as study level.
                Button._ScanDocType = docType;
                Controls.Add(Button);
            }
        }

        public ScanningTests()
        {
            // Gets the shared controller so it exists before any window or button is built.
            ScanningController.getInstance();
        }

        private ScanWindow Open(string docType, DataSetContainer dsc)
        {
            ScanWindow dw = new ScanWindow(docType);
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(dsc.toDataSetArrayList());
            // The button refreshes only after the data is loaded, and DoEvents runs the pending
            // messages, so a click meets the state the data gives it.
            dw.Button.Refresh();
            Application.DoEvents();
            return dw;
        }

        [Fact]
        public void AnAcceptedScanMarksTheWindowChanged()
        {
            ScanningController controller = ScanningController.getInstance();
            ScanWindow dw = Open("Technologist Worksheet", RISDataStore.getInstance().getSPSDetails(600));
            bool changed = false;
            dw.ChangesMade += (s, e) => changed = true;
            // A blank 850 by 1100 bitmap as the device's page, so the click has an image to
            // accept.
            controller.Devices[0].Device.Page = new Bitmap(850, 1100);

            dw.Button.PerformClick();
            Application.DoEvents();

            Assert.True(changed);
        }

        [Fact]
        public void ABlindStudyScanIsRefusedWhereThereIsNoStudy()
        {
            var shown = new System.Collections.Generic.List<string>();
            bool raised = false;
            AquireScanButtonButtonClickedEventHandler onClick = (s, e) => raised = true;
            ScanningButton.AquireScanButtonClick += onClick;
            try
            {
                DataSetContainer orderOnly = RISDataStore.getInstance().getSPSDetails(600);
                // Dropping spsDetail keeps the order but leaves no study, which a study-level scan
                // needs.
                orderOnly.spsDetail = null;
                ScanWindow dw = Open("Technologist Worksheet", orderOnly);

                // Message boxes shown during the click are collected into shown, so the test can
                // check their text.
                using (new MessageBoxes(shown))
                    dw.Button.PerformClick();

                // The refusal comes before the click event, which the test expects is never
                // raised.
                Assert.False(raised);
                Assert.Equal(new[] { "Scan documents at Study level are not supported in this context/form" }, shown);
            }
            finally
            {
                ScanningButton.AquireScanButtonClick -= onClick;
            }
        }
    }
}
