namespace DataWindow.dw
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Velneto.RISr2.DataWindow;
    using Velneto.RISr2.DataWindow.DataWindowBase;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer;

    /// <summary>
    /// Summary description for CoreReportViewer.
    /// </summary>
    public class CoreReportViewer : DataWindow
    {
        #region Fields

        private ShowCondition othReportKey1;
        private ReportViewerCtr othPdfDocument1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion Fields

        #region Constructors

        public CoreReportViewer()
        {
            this.InitializeComponent();

            this.LocalizeComponent();

            this.Name = "CoreReportViewer";
        }

        #endregion Constructors

        #region Methods

        private void LocalizeComponent()
        {
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.othReportKey1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional.ShowCondition();
            this.othPdfDocument1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer.ReportViewerCtr();
            this.SuspendLayout();
            Velneto.RISr2.DataWindow.DataWindowBase.DataWindow.CompatibilityCheck(1);
            // 
            // othReportKey1
            // 
            othReportKey1.BackColor = System.Drawing.Color.Transparent;
            fieldInfoProvider.SetDataSet(this.othReportKey1, "ReportDetail");
            fieldInfoProvider.SetDataTable(this.othReportKey1, "REPORT");
            fieldInfoProvider.SetField(this.othReportKey1, "REPORT_KEY");
            othReportKey1.Font = new System.Drawing.Font("Tahoma", 8.75F);
            othReportKey1.HideValues = "{BLANK}";
            othReportKey1.Location = new System.Drawing.Point(338, 185);
            othReportKey1.Name = "othReportKey1";
            othReportKey1.ShowValues = null;
            fieldInfoProvider.SetShowValues(this.othReportKey1, null);
            this.othReportKey1.Size = new System.Drawing.Size(16, 16);
            this.othReportKey1.TabIndex = 1;
            this.othReportKey1.TabStop = false;
            othReportKey1.Visible = false;
            // 
            // othPdfDocument1
            // 
            this.othPdfDocument1._Editable = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer.ReportViewerCtr.Editable.True;
            this.othPdfDocument1._ReportType = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer.ReportViewerCtr.ReportType.PDF;
            fieldInfoProvider.SetDataSet(this.othPdfDocument1, "ReportDetail");
            fieldInfoProvider.SetDataTable(this.othPdfDocument1, "REPORT");
            this.othPdfDocument1.Dock = System.Windows.Forms.DockStyle.Fill;
            fieldInfoProvider.SetField(this.othPdfDocument1, "PDF_DOCUMENT");
            this.othPdfDocument1.Font = new System.Drawing.Font("Tahoma", 8.75F);
            this.othPdfDocument1.Location = new System.Drawing.Point(0, 0);
            this.othPdfDocument1.Name = "othPdfDocument1";
            this.othPdfDocument1.Size = new System.Drawing.Size(692, 386);
            this.othPdfDocument1.TabIndex = 0;
            // 
            // validationiProvider1
            // 
            this.validationiProvider1.errProvider = null;
            this.validationiProvider1.errProviderLeft = null;
            // 
            // CoreReportViewer
            // 
            this.infoProvider.ContainerControl = this;
            this.errProvider.ContainerControl = this;
            this.errProviderLeft.ContainerControl = this;
            this.alertProvider.ContainerControl = this;
            this.Controls.Add(this.othReportKey1);
            this.Controls.Add(this.othPdfDocument1);
            fieldInfoProvider.SetDataSet(this, "ReportDetail");
            fieldInfoProvider.SetDataTable(this, "REPORT");
            fieldInfoProvider.SetDesignComment(this, "Version \'7\' updated by \'Alex Sample\' on Monday, December 07, 2009 at 12:53:" +
                    "04 PM");
            this.Name = "CoreReportViewer";
            this.Size = new System.Drawing.Size(692, 386);
            this.ResumeLayout(false);
        }

        #endregion Methods
    }
}
