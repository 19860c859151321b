/*
 * Wires a button to a camera-capture workflow: a click raises one static event, which is shared by
 * every instance and passes null event data, so whatever subscribes can start a capture. The
 * capture source is expected to attach CapturingButton_CaptureCompleted or
 * CapturingButton_CaptureCanceled to itself. On completion the button marks its parent DataWindow
 * as changed, reloads it on the UI thread and then detaches the handler. On cancel it only
 * detaches.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using System.ComponentModel;
using System.Design;
using System.CodeDom;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    public class CapturePatientPictureButton : Button
    {
        #region Data Members

        // Fires everytime the button is clicked
        public static event CapturePatientPictureButtonClickedEventHandler CapturePatientPictureButtonClick;

        #endregion

        #region Constructors

        public CapturePatientPictureButton() : base()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Registers the click through EventHelper and loads the button image from the
        /// "$this.Image" resource, between SuspendLayout and ResumeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CapturePatientPictureButton));
            this.SuspendLayout();
            EventHelper.RegisterEvent(this, "Click", new EventHandler(btnCapturePatientPicture_Click));
            this.Image = ((System.Drawing.Image)(resources.GetObject("$this.Image")));
            this.ResumeLayout(false);
        }

        // This method is called when the capture camera's button is pressed.
        private void btnCapturePatientPicture_Click(object sender, EventArgs e)
        {
            CapturePatientPictureButtonClick(this, null);
        }

        // Event handler for when a camera capture was completed
        public void CapturingButton_CaptureCompleted(object sender, EventArgs e)
        {
            // The parent DataWindow is located by walking up from this button, and the result is
            // cast without a check.
            DataWindow mDw = (DataWindow)ControlHelper.FindParentDataWindow(this);
            // Changes are flagged before the reload, so listeners learn of the new picture even if
            // LoadData runs later on the UI thread.
            mDw.FireChangesMadeEvent(this);

            //Note: We must catch UI-thread updates before our DataWindow closes.
            if (mDw.InvokeRequired)
                mDw.BeginInvoke(new Action(() => mDw.LoadData()));
            else
                mDw.LoadData();

            // Detaching here means a later capture from the same sender does not reload the window
            // a second time through this handler.
            EventHelper.UnRegisterEvent(sender, "FireCaptureCompleted", new EventHandler(CapturingButton_CaptureCompleted));
        }

        // Event handler for when a camera capture was canceled
        public void CapturingButton_CaptureCanceled(object sender, EventArgs e)
        {
            // A cancel only removes the completion handler from the sender's
            // "FireCaptureCompleted" event, with no reload.
            EventHelper.UnRegisterEvent(sender, "FireCaptureCompleted", new EventHandler(CapturingButton_CaptureCompleted));
        }
        #endregion
    }
}
