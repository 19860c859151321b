/*
 * Lists form and label print reports from the datastore's management report list so one can be
 * picked, and exposes the pick through Name, File and WLSpecColumnKey. On Load, getLabelsAndForms
 * filters and sorts the report table into a DataView. initializeUltraListView then turns each row
 * into a list item whose Text is the node name, Key is the configuration file name and Tag is the
 * worklist column key, with a Type sub-item reading Label or Form. OK copies those three values
 * from the selected item and closes with DialogResult.OK, while Cancel closes with
 * DialogResult.Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Infragistics.Win.UltraWinListView;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    public class LabelAndFormEditor : Form
    {
        private DataView dvLabelsForms;
        private string _name;
        private string _file;
        private decimal _wlSpecKey;
        private UltraListView ultraListView1;
        private Button btnOK;
        private Button btnCancel;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent assigns this.Name, and that assignment resolves to this property, so
        /// until OK runs it reads the designer name "LabelAndFormEditor".
        /// </summary>
        public string Name   { get {return _name;}  set {_name = value;} }
        public string File   { get {return _file;}  set {_file = value;} }
        public decimal WLSpecColumnKey { get { return _wlSpecKey; } set { _wlSpecKey = value; } }

        public LabelAndFormEditor()
        {
            InitializeComponent();
        }

        private void LabelAndFormEditor_Load(object sender, EventArgs e)
        {
            // The view has to exist before the list is filled, because initializeUltraListView
            // reads dvLabelsForms.
            dvLabelsForms = getLabelsAndForms();

            initializeUltraListView();

            // The OK button is disabled if there are no items to list.
            if (ultraListView1.Items.Count < 1)
            {
                btnOK.Enabled = false;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With nothing selected, OK does nothing and the dialog stays open.
            if (ultraListView1.SelectedItems.Count == 0)
                return;

            // The list allows only single selection, set in InitializeComponent, so the first
            // selected item is the only one.
            UltraListViewItem toAdd = ultraListView1.SelectedItems[0];

            Name = toAdd.Text;
            File = toAdd.Key;
            WLSpecColumnKey = ((decimal?)toAdd.Tag).GetValueOrDefault();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void initializeUltraListView()
        {
            WorklistSpec worklistSpec = new WorklistSpec();
            worklistSpec = (WorklistSpec)RISDataStore.getInstance().getLookupTable(worklistSpec.DataSetName);

            if (dvLabelsForms != null)
            {
                foreach (DataRowView drv in dvLabelsForms)
                {
                    ManagementReports.MANAGEMENT_REPORTSRow reportRow = (ManagementReports.MANAGEMENT_REPORTSRow)drv.Row;
                    string reportName = reportRow.NODE_NAME;
                    decimal reportType = reportRow.REPORT_TYPE;
                    string reportFile = reportRow.CONFIGURATION_FILE_NAME;

                    // This stays null when the row has no worklist column key, so that item's Tag
                    // is null.
                    decimal? reportKey = null;
                    if (!reportRow.IsWORKLIST_COLUMN_KEYNull())
                    {
                        reportKey = reportRow.WORKLIST_COLUMN_KEY;
                    }

                    // Type 3 is listed as Label and type 2 as Form, matching the filter in
                    // getLabelsAndForms. A row of any other type only raises a message box and
                    // adds no item.
                    if (reportType == 3) // label report
                    {
                        // Create the ultralistview item and add it to the list 
                        UltraListViewItem item = ultraListView1.Items.Add(reportFile, reportName);
                        // The configuration file name serves as both the add key and Key, and OK
                        // returns it as File.
                        item.Key = reportFile;
                        item.Tag = reportKey;

                        UltraListViewSubItem subItem = item.SubItems["Type"];
                        subItem.Value = "Label";
                    }
                    else if (reportType == 2) // form report
                    {
                        // Create the ultralistview item and add it to the list 
                        UltraListViewItem item = ultraListView1.Items.Add(reportFile, reportName);
                        item.Key = reportFile;
                        item.Tag = reportKey;

                        UltraListViewSubItem form = item.SubItems["Type"];
                        form.Value = "Form";
                    }
                    else
                    {
                        MessageBox.Show(new Form() { TopMost = true }, "Not a Label or Form");
                    }

                }
                // if there is at least one item the first row will be selected
                if (ultraListView1.Items.Count > 0)
                {
                    ultraListView1.SelectedItems.Add(ultraListView1.Items[0]);
                }
            }
            else
            {
                MessageBox.Show(new Form() { TopMost = true }, "No Labels or Forms found.");
            }
        }

        private static DataView getLabelsAndForms()
        {
            var managementReports = Velneto.RISr2.Datastore.RISDataStore.getInstance().getManagementReportListForSchema();

            // Build a filter to use in the dataview
            int formReportType = 2;
            int labelReportType = 3;
            string rptType = managementReports.MANAGEMENT_REPORTS.REPORT_TYPEColumn.ColumnName; //"REPORT_TYPE";
            // With the column named REPORT_TYPE this yields REPORT_TYPE = '2' OR REPORT_TYPE =
            // '3', so only form and label rows reach the view.
            string filterExpr = string.Format("{0} = '{1}' OR {2} = '{3}'", rptType, formReportType, rptType, labelReportType);

            // Build a sort expression to use in the dataview
            string rptTitle = rptType + ", " + managementReports.MANAGEMENT_REPORTS.NODE_NAMEColumn.ColumnName; //"NODE_NAME";
            // Rows sort by report type and then by node name, so forms (2) come before labels (3),
            // each group in alphabetical order. The list view also sets an ascending sort on its
            // Name column.
            string sortExpr = rptTitle;

            // CurrentRows leaves out deleted rows and shows modified rows with their current
            // values.
            return new DataView(managementReports.MANAGEMENT_REPORTS, filterExpr, sortExpr, DataViewRowState.CurrentRows);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            UltraListViewSubItemColumn typeColumn = new UltraListViewSubItemColumn("Type");
            this.ultraListView1 = new UltraListView();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.ultraListView1)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraListView1
            // 
            this.ultraListView1.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            this.ultraListView1.ItemSettings.HideSelection = false;
            this.ultraListView1.ItemSettings.SelectionType = SelectionType.Single;
            this.ultraListView1.Location = new System.Drawing.Point(15, 14);
            this.ultraListView1.MainColumn.Key = "Name";
            this.ultraListView1.MainColumn.ShowSortIndicators = Infragistics.Win.DefaultableBoolean.True;
            this.ultraListView1.MainColumn.Sorting = Sorting.Ascending;
            this.ultraListView1.MainColumn.Width = 275;
            this.ultraListView1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.ultraListView1.Name = "ultraListView1";
            this.ultraListView1.Size = new System.Drawing.Size(555, 238);
            typeColumn.Key = "Type";
            typeColumn.ShowSortIndicators = Infragistics.Win.DefaultableBoolean.True;
            typeColumn.Width = 275;
            this.ultraListView1.SubItemColumns.AddRange(new UltraListViewSubItemColumn[] { typeColumn });
            this.ultraListView1.TabIndex = 14;
            this.ultraListView1.Text = "ultraListView1";
            this.ultraListView1.View = UltraListViewStyle.Details;
            this.ultraListView1.ViewSettingsDetails.ColumnHeaderImageSize = new System.Drawing.Size(32, 16);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(361, 272);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 28);
            this.btnOK.TabIndex = 15;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(469, 272);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // LabelAndFormEditor
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(585, 315);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.ultraListView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "LabelAndFormEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Labels and Forms";
            this.Load += new System.EventHandler(this.LabelAndFormEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraListView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
