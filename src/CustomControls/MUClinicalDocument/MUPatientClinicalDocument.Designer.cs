namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MUClinicalDocument
{
    partial class MUPatientClinicalDocument
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblNoResultsIndicator = new System.Windows.Forms.Label();
            this.pPatientClinicalDocuments = new System.Windows.Forms.Panel();
            this.lstPatientClinicalDocuments = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.tsActions = new System.Windows.Forms.ToolStrip();
            this.tsbUpload = new System.Windows.Forms.ToolStripButton();
            this.tbsGenerate = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.tbsTransmit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbForceReload = new System.Windows.Forms.ToolStripButton();
            this.tsbShowGroups = new System.Windows.Forms.ToolStripButton();
            this.pDocumentPreview = new System.Windows.Forms.Panel();
            this.webBrowserControl = new System.Windows.Forms.WebBrowser();
            this.msWebActions = new System.Windows.Forms.MenuStrip();
            this.msiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.msiPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.msiExport = new System.Windows.Forms.ToolStripMenuItem();
            this.XMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HTMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pPatientClinicalDocuments.SuspendLayout();
            this.tsActions.SuspendLayout();
            this.pDocumentPreview.SuspendLayout();
            this.msWebActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblNoResultsIndicator
            // 
            this.lblNoResultsIndicator.BackColor = System.Drawing.Color.Transparent;
            this.lblNoResultsIndicator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNoResultsIndicator.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoResultsIndicator.Location = new System.Drawing.Point(0, 24);
            this.lblNoResultsIndicator.Name = "lblNoResultsIndicator";
            this.lblNoResultsIndicator.Size = new System.Drawing.Size(593, 495);
            this.lblNoResultsIndicator.TabIndex = 33;
            this.lblNoResultsIndicator.Text = "There are no clinical documents for the patient.";
            this.lblNoResultsIndicator.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pPatientClinicalDocuments
            // 
            this.pPatientClinicalDocuments.Controls.Add(this.lstPatientClinicalDocuments);
            this.pPatientClinicalDocuments.Controls.Add(this.tsActions);
            this.pPatientClinicalDocuments.Dock = System.Windows.Forms.DockStyle.Left;
            this.pPatientClinicalDocuments.Location = new System.Drawing.Point(0, 0);
            this.pPatientClinicalDocuments.Name = "pPatientClinicalDocuments";
            this.pPatientClinicalDocuments.Size = new System.Drawing.Size(250, 519);
            this.pPatientClinicalDocuments.TabIndex = 0;
            // 
            // lstPatientClinicalDocuments
            // 
            this.lstPatientClinicalDocuments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lstPatientClinicalDocuments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstPatientClinicalDocuments.FullRowSelect = true;
            this.lstPatientClinicalDocuments.HideSelection = false;
            this.lstPatientClinicalDocuments.Location = new System.Drawing.Point(0, 39);
            this.lstPatientClinicalDocuments.MultiSelect = false;
            this.lstPatientClinicalDocuments.Name = "lstPatientClinicalDocuments";
            this.lstPatientClinicalDocuments.Size = new System.Drawing.Size(254, 480);
            this.lstPatientClinicalDocuments.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstPatientClinicalDocuments.TabIndex = 0;
            this.lstPatientClinicalDocuments.TileSize = new System.Drawing.Size(240, 40);
            this.lstPatientClinicalDocuments.UseCompatibleStateImageBehavior = false;
            this.lstPatientClinicalDocuments.View = System.Windows.Forms.View.Tile;
            this.lstPatientClinicalDocuments.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstPatientClinicalDocuments_ItemSelectionChanged);
            // 
            // tsActions
            // 
            this.tsActions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsActions.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbUpload,
            this.tbsGenerate,
            this.tsbDelete,
            this.tbsTransmit,
            this.toolStripSeparator1,
            this.tsbForceReload,
            this.tsbShowGroups});
            this.tsActions.Location = new System.Drawing.Point(0, 0);
            this.tsActions.Name = "tsActions";
            this.tsActions.Size = new System.Drawing.Size(254, 39);
            this.tsActions.TabIndex = 1;
            // 
            // tsbUpload
            // 
            this.tsbUpload.AccessibleName = "UI.Patient.ClinicalDocument.Upload";
            this.tsbUpload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbUpload.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.red_folder_open;
            this.tsbUpload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUpload.Name = "tsbUpload";
            this.tsbUpload.Size = new System.Drawing.Size(36, 36);
            this.tsbUpload.ToolTipText = "Upload new MU patient clinical document.";
            this.tsbUpload.Click += new System.EventHandler(this.tsbUpload_Click);
            // 
            // tbsGenerate
            // 
            this.tbsGenerate.AccessibleName = "UI.Patient.ClinicalDocument.Delete";
            this.tbsGenerate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbsGenerate.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.red_add_plus;
            this.tbsGenerate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbsGenerate.Name = "tbsGenerate";
            this.tbsGenerate.Size = new System.Drawing.Size(36, 36);
            this.tbsGenerate.ToolTipText = "Generate new clinical document.";
            this.tbsGenerate.Click += new System.EventHandler(this.tbsGenerate_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.AccessibleName = "UI.Patient.ClinicalDocument.Delete";
            this.tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDelete.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.red_delete_cross;
            this.tsbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new System.Drawing.Size(36, 36);
            this.tsbDelete.ToolTipText = "Delete the clinical document.";
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // tbsTransmit
            // 
            this.tbsTransmit.AccessibleName = "UI.Patient.ClinicalDocument.Delete";
            this.tbsTransmit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbsTransmit.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.red_send_mail;
            this.tbsTransmit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbsTransmit.Name = "tbsTransmit";
            this.tbsTransmit.Size = new System.Drawing.Size(36, 36);
            this.tbsTransmit.ToolTipText = "Send the clinical document.";
            this.tbsTransmit.Click += new System.EventHandler(this.tbsTransmit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // tsbForceReload
            // 
            this.tsbForceReload.AccessibleName = "UI.Patient.ClinicalDocument.Reload";
            this.tsbForceReload.CheckOnClick = true;
            this.tsbForceReload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbForceReload.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.red_star;
            this.tsbForceReload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbForceReload.Name = "tsbForceReload";
            this.tsbForceReload.Size = new System.Drawing.Size(36, 36);
            this.tsbForceReload.ToolTipText = "Force to generate the clinical document when viewed.";
            // 
            // tsbShowGroups
            // 
            this.tsbShowGroups.CheckOnClick = true;
            this.tsbShowGroups.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbShowGroups.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.red_notes;
            this.tsbShowGroups.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbShowGroups.Name = "tsbShowGroups";
            this.tsbShowGroups.Size = new System.Drawing.Size(36, 36);
            this.tsbShowGroups.ToolTipText = "Groups the clinical document list by document type.";
            this.tsbShowGroups.Click += new System.EventHandler(this.tspShowGroups_Click);
            // 
            // pDocumentPreview
            // 
            this.pDocumentPreview.Controls.Add(this.webBrowserControl);
            this.pDocumentPreview.Controls.Add(this.lblNoResultsIndicator);
            this.pDocumentPreview.Controls.Add(this.msWebActions);
            this.pDocumentPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pDocumentPreview.Location = new System.Drawing.Point(254, 0);
            this.pDocumentPreview.Name = "pDocumentPreview";
            this.pDocumentPreview.Size = new System.Drawing.Size(593, 519);
            this.pDocumentPreview.TabIndex = 1;
            // 
            // webBrowserControl
            // 
            this.webBrowserControl.AllowWebBrowserDrop = false;
            this.webBrowserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserControl.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserControl.Location = new System.Drawing.Point(0, 24);
            this.webBrowserControl.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserControl.Name = "webBrowserControl";
            this.webBrowserControl.Size = new System.Drawing.Size(593, 495);
            this.webBrowserControl.TabIndex = 2;
            // 
            // msWebActions
            // 
            this.msWebActions.AllowMerge = false;
            this.msWebActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiFile});
            this.msWebActions.Location = new System.Drawing.Point(0, 0);
            this.msWebActions.Name = "msWebActions";
            this.msWebActions.Size = new System.Drawing.Size(593, 24);
            this.msWebActions.TabIndex = 3;
            this.msWebActions.Text = "menuStrip1";
            // 
            // msiFile
            // 
            this.msiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msiPrintPreview,
            this.msiPrint,
            this.msiExport});
            this.msiFile.Name = "msiFile";
            this.msiFile.Size = new System.Drawing.Size(37, 20);
            this.msiFile.Text = "File";
            // 
            // msiPrintPreview
            // 
            this.msiPrintPreview.Name = "msiPrintPreview";
            this.msiPrintPreview.Size = new System.Drawing.Size(152, 22);
            this.msiPrintPreview.Text = "Print Preview...";
            this.msiPrintPreview.Visible = false;
            this.msiPrintPreview.Click += new System.EventHandler(this.msiPrintPreview_Click);
            // 
            // msiPrint
            // 
            this.msiPrint.Name = "msiPrint";
            this.msiPrint.Size = new System.Drawing.Size(152, 22);
            this.msiPrint.Text = "Print...";
            this.msiPrint.Click += new System.EventHandler(this.msiPrint_Click);
            // 
            // msiExport
            // 
            this.msiExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.XMLToolStripMenuItem,
            this.HTMLToolStripMenuItem});
            this.msiExport.Name = "msiExport";
            this.msiExport.Size = new System.Drawing.Size(152, 22);
            this.msiExport.Text = "Export";
            // 
            // XMLToolStripMenuItem
            // 
            this.XMLToolStripMenuItem.Name = "XMLToolStripMenuItem";
            this.XMLToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.XMLToolStripMenuItem.Text = "Machine Readable (XML)";
            this.XMLToolStripMenuItem.Click += new System.EventHandler(this.XMLToolStripMenuItem_Click);
            // 
            // HTMLToolStripMenuItem
            // 
            this.HTMLToolStripMenuItem.Name = "HTMLToolStripMenuItem";
            this.HTMLToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.HTMLToolStripMenuItem.Text = "Human Readable (HTML)";
            this.HTMLToolStripMenuItem.Click += new System.EventHandler(this.HTMLToolStripMenuItem_Click);
            // 
            // MUPatientClinicalDocument
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pDocumentPreview);
            this.Controls.Add(this.pPatientClinicalDocuments);
            this.Name = "MUPatientClinicalDocument";
            this.Size = new System.Drawing.Size(847, 519);
            this.Load += new System.EventHandler(this.MUPatientClinicalDocument_Load);
            this.pPatientClinicalDocuments.ResumeLayout(false);
            this.pPatientClinicalDocuments.PerformLayout();
            this.tsActions.ResumeLayout(false);
            this.tsActions.PerformLayout();
            this.pDocumentPreview.ResumeLayout(false);
            this.pDocumentPreview.PerformLayout();
            this.msWebActions.ResumeLayout(false);
            this.msWebActions.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblNoResultsIndicator;
        private System.Windows.Forms.Panel pPatientClinicalDocuments;
        private System.Windows.Forms.Panel pDocumentPreview;
        private System.Windows.Forms.ListView lstPatientClinicalDocuments;
        private System.Windows.Forms.ToolStrip tsActions;
        private System.Windows.Forms.ToolStripButton tsbUpload;
        private System.Windows.Forms.ToolStripButton tsbForceReload;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ToolStripButton tsbShowGroups;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private System.Windows.Forms.WebBrowser webBrowserControl;
        private System.Windows.Forms.MenuStrip msWebActions;
        private System.Windows.Forms.ToolStripMenuItem msiFile;
        private System.Windows.Forms.ToolStripMenuItem msiPrintPreview;
        private System.Windows.Forms.ToolStripMenuItem msiPrint;
        private System.Windows.Forms.ToolStripButton tbsGenerate;
        private System.Windows.Forms.ToolStripButton tbsTransmit;
        private System.Windows.Forms.ToolStripMenuItem msiExport;
        private System.Windows.Forms.ToolStripMenuItem XMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HTMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
