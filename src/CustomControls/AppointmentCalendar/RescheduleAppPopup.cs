/*
 * Pops up a small form at the mouse cursor that lists candidate studies and lets staff pick one or
 * several to schedule. The caller fills listOfPossibleStudies (key and description pairs) before
 * the form is shown. On load, the pairs are copied into a DataTable that is bound to the list box.
 * OK, a double-click or Schedule All appends the chosen keys to idSPSID and sets DialogResult to
 * OK. Cancel only sets DialogResult to Cancel. The caller reads idSPSID once the form closes with
 * OK.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public class RescheduleAppPopup : Form
    {
        /// <summary>
        /// Binding source for the list box. Its first column holds the study key, which the button
        /// handlers read by index 0.
        /// </summary>
        DataTable idtStudies = new DataTable();
        #region Properties
        /// <summary>
        /// Input list of key and description pairs shown as choices; its count also sets the form
        /// height on load.
        /// </summary>
        public List<Velneto.RISr2.r2Common.Utils.KeyValuePair> listOfPossibleStudies
        {
            get
            {
                return listStudies;
            }
            set
            {
                listStudies = value;
            }
        }

        /// <summary>
        /// Output list of selected study keys. Keys are appended, so it holds whatever was added
        /// before the form was closed.
        /// </summary>
        public List<decimal> idSPSID
        {
            get
            {
                return dSPSID;
            }
            set
            {
                dSPSID = value;
            }
        }
        #endregion Properties
        #region Data Members
        /// <summary>
        /// When true, sorting is turned off on load so the studies keep the order they were given
        /// in.
        /// </summary>
        public bool IsSeries = false;
        List<Velneto.RISr2.r2Common.Utils.KeyValuePair> listStudies = new List<Velneto.RISr2.r2Common.Utils.KeyValuePair>();
        private Button btnOK;
        private Button btnCancel;
        private Button btnAll;
        private ListBox listBox1;
        private List<decimal> dSPSID = new List<decimal>();
        private System.ComponentModel.IContainer components = null;
        #endregion Data Members
        #region constructor
        public RescheduleAppPopup()
        {
            InitializeComponent();
            EventHelper.RegisterEvent(this.btnOK, "Click", new EventHandler(this.btnOK_Click));
            EventHelper.RegisterEvent(this.btnCancel, "Click", new EventHandler(this.btnCancel_Click));
            EventHelper.RegisterEvent(this.btnAll, "Click", new EventHandler(this.btnAll_Click));
            EventHelper.RegisterEvent(this.listBox1, "MouseDoubleClick", new MouseEventHandler(this.listBox1_MouseDoubleClick));
            // Overrides the designer's MultiSimple, so several items can be picked with Ctrl or
            // Shift.
            listBox1.SelectionMode = SelectionMode.MultiExtended;
            btnOK.Text = r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("&OK");
            btnCancel.Text = r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("&Cancel");
            btnAll.Text = r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("&Schedule All"); // RTC 112546 Changes for Multiselect functionality for Double Click events
            this.Text = r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("Select a Study to be Scheduled");
        }


        #endregion constructor

        #region Methods
        /// <summary>
        /// A double-click only acts when something is selected, and then it runs the same path as
        /// OK.
        /// </summary>
        private void listBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {// RTC 112546 Changes for Multiselect functionality for Double Click events
            if (listBox1.SelectedItems.Count > 0)
            {
                btnOK.PerformClick();
            }
        }

        private void RescheduleAppPopup_Load(object sender, System.EventArgs e)
        {
            // RTC: 66205 Changes for RIS - Select study poop-up box partially hidden from window
            Screen scr;
            scr = Screen.FromPoint(new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y));
            // The popup opens 10 pixels below the cursor unless that would pass the screen's
            // working-area height, in which case it opens above the cursor. For example, with
            // cursor Y 900, form height 120 and working height 1040, 900+120+20 = 1040 is not
            // greater, so the form is placed below at Y 910.
            if (System.Windows.Forms.Cursor.Position.Y + this.Height + 20 > scr.WorkingArea.Height)
            {
                Location = new Point(Cursor.Position.X, Cursor.Position.Y - 20 - this.Height);
            }
            else
            {
                Location = new Point(Cursor.Position.X, Cursor.Position.Y + 10);
            }
            if (IsSeries == true)
            {
                listBox1.Sorted = false;
            }
            // RTC: 67305	Changes for RIS:UAT -  Study Name Show Empty when Schedule Series appointment event is created New and cancelled popup is launching
            idtStudies.Columns.Add(Datastore.DSDetails.SPSDetail.SPS.SPS_CODE_KEYColumn.ColumnName, typeof(decimal));
            idtStudies.Columns.Add(Datastore.DSDetails.SPSDetail.SPS.DESCRIPTIONColumn.ColumnName, typeof(string));
            foreach (r2Common.Utils.KeyValuePair stud in listOfPossibleStudies)
            {
                DataRow drnew = idtStudies.NewRow();
                drnew.ItemArray = new object[] { stud.key, stud.value };
                idtStudies.Rows.Add(drnew);
            }
            listBox1.DataSource = idtStudies;
            listBox1.DisplayMember = Datastore.DSDetails.SPSDetail.SPS.DESCRIPTIONColumn.ColumnName;
            listBox1.ValueMember = Datastore.DSDetails.SPSDetail.SPS.SPS_CODE_KEYColumn.ColumnName;
            // Resizes the form so the list fits every study. For example, with 3 studies and
            // ItemHeight 13, the list area becomes 3 * 15 = 45 pixels.
            this.Height = this.Height - listBox1.Height + (listOfPossibleStudies.Count * (listBox1.ItemHeight + 2));
        }

        /// <summary>
        /// With no selection, nothing is added and DialogResult is left unset, so the form stays
        /// open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            //RTC 112546 Changes for Multiselect functionality for Double Click events
            foreach (DataRowView row in listBox1.SelectedItems)
            {
                idSPSID.Add((decimal)row.Row[0]);
            }
            if (idSPSID.Count > 0)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Takes every bound row whatever the selection, and returns OK even when the list is
        /// empty.
        /// </summary>
        private void btnAll_Click(object sender, EventArgs e)
        {
            // Added Schedule All Button RTC 90006 Wow Issue 114 UserAlert - RIS needs option to Schedule All Studies of an appointment that spans over time from RIS Preference Setting
            foreach (DataRow stud in ((DataTable)listBox1.DataSource).Rows)
            {
                idSPSID.Add((decimal)stud[0]);
            }
            this.DialogResult = DialogResult.OK;
        }
        #endregion Methods
        #region Designer Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAll = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(113, 69);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(194, 69);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnAll
            // 
            this.btnAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAll.Location = new System.Drawing.Point(9, 69);
            this.btnAll.Name = "btnAll";
            this.btnAll.Size = new System.Drawing.Size(81, 23);
            this.btnAll.TabIndex = 12;
            this.btnAll.Text = "&Schedule All";
            this.btnAll.UseVisualStyleBackColor = true;
            // 
            // listBox1
            // 
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(12, 6);
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBox1.Size = new System.Drawing.Size(257, 56);
            this.listBox1.Sorted = true;
            this.listBox1.TabIndex = 13;
            // 
            // RescheduleAppPopup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(281, 94);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.btnAll);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "RescheduleAppPopup";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Select a Study to be Scheduled";
            this.Load += new System.EventHandler(this.RescheduleAppPopup_Load);
            this.ResumeLayout(false);

        }
        #endregion DesignerCode
    }
}
