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
    /// Summary description for CoreReportBlank.
    /// </summary>
    public class CoreReportBlank : DataWindow
    {
        #region Fields

        private ShowCondition othReportKey1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion Fields

        #region Constructors

        public CoreReportBlank()
        {
            this.InitializeComponent();

            this.LocalizeComponent();

            this.Name = "CoreReportBlank";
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
            othReportKey1.Location = new System.Drawing.Point(239, 161);
            othReportKey1.Name = "othReportKey1";
            othReportKey1.ShowValues = null;
            fieldInfoProvider.SetShowValues(this.othReportKey1, null);
            this.othReportKey1.Size = new System.Drawing.Size(16, 16);
            this.othReportKey1.TabIndex = 0;
            this.othReportKey1.TabStop = false;
            othReportKey1.Visible = false;
            // 
            // validationiProvider1
            // 
            this.validationiProvider1.errProvider = null;
            this.validationiProvider1.errProviderLeft = null;
            // 
            // CoreReportBlank
            // 
            this.infoProvider.ContainerControl = this;
            this.errProvider.ContainerControl = this;
            this.errProviderLeft.ContainerControl = this;
            this.alertProvider.ContainerControl = this;
            this.Controls.Add(this.othReportKey1);
            fieldInfoProvider.SetDataSet(this, "ReportDetail");
            fieldInfoProvider.SetDataTable(this, "REPORT");
            fieldInfoProvider.SetDesignComment(this, "Version \'10\' updated by \'Jordan Example\' on Thursday, February 25, 2010 at 11:41:" +
                    "56 AM");
            this.Name = "CoreReportBlank";
            this.Size = new System.Drawing.Size(692, 386);
            this.ResumeLayout(false);
        }

        #endregion Methods
    }
}
