using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.SchedulingSettings;

namespace Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker
{
    partial class ProcedureCodePickerCtr
    {
        protected override void Dispose(bool disposing)
        {
            Velneto.RISr2.r2Common.Utils.QuickKeys.InterceptKeys.GlobalKeyPress -= InterceptKeys_GlobalKeyPress;
            if (disposing)
            {
                tmrWaitForTextBoxSearchChange.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Left the group picture and the requested-procedure group buttons; then the requested procedure and its
        /// studies; then the procedures of the selected study with the procedure search; below, the protocols.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new SplitContainer();
            this.panel1 = new Panel();
            this.pnlStudy1 = new Panel();
            this.pnlPicForRPGrouping = new Panel();
            this.linkLableHide = new LinkLabel();
            this.lblGroup = new Label();
            this.pnlRPGroupButtons = new Panel();
            this.pnlStudy2 = new Panel();
            this.pnlStudies = new Panel();
            this.label2 = new Label();
            this.cbxRPCodes = new UltraComboEditor();
            this.schedulingSettingsBtn = new OpenSchedulingSettingsButton();
            this.lstStudies = new ListView();
            this.lstStudiesColCode = new ColumnHeader();
            this.linkLableShow = new LinkLabel();
            this.panel2 = new Panel();
            this.label4 = new Label();
            this.lstViewProcedures = new ListView();
            this.lstViewColCode = new ColumnHeader();
            this.label5 = new Label();
            this.lblAddProcedureCode = new Label();
            this.textBoxSearch1 = new TextBoxSearch();
            this.btnAddPCode = new Button();
            this.protocolsPanel = new Panel();
            this.label1 = new Label();
            this.checkBoxShowOnlyFavorites = new CheckBox();
            this.listProtocols = new ListView();
            this.lstProtocolsColCode = new ColumnHeader();
            this.protocolDetailsLabel = new Label();
            this.rTextBoxProtocolDetails = new RichTextBox();
            this.protocolsContextMenuStrip = new ContextMenuStrip(this.components);
            this.addRemoveFavoriteToolStripMenuItem = new ToolStripMenuItem();
            this.showOnlyFavoritesToolStripMenuItem = new ToolStripMenuItem();
            this.toolTip1 = new ToolTip(this.components);
            this.autoCompleteManager1 = new Skybound.AutoComplete.AutoCompleteManager(this.components);
            this.SuspendLayout();

            // group picture with the hide link and the group name
            this.pnlPicForRPGrouping.Dock = DockStyle.Fill;
            this.pnlPicForRPGrouping.Name = "pnlPicForRPGrouping";
            this.linkLableHide.Dock = DockStyle.Top;
            this.linkLableHide.Name = "linkLableHide";
            this.linkLableHide.Text = "Hide";
            this.lblGroup.Dock = DockStyle.Bottom;
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.Visible = false;
            this.pnlStudy1.Controls.Add(this.pnlPicForRPGrouping);
            this.pnlStudy1.Controls.Add(this.linkLableHide);
            this.pnlStudy1.Controls.Add(this.lblGroup);
            this.pnlStudy1.Dock = DockStyle.Left;
            this.pnlStudy1.Name = "pnlStudy1";
            this.pnlStudy1.Size = new System.Drawing.Size(0, 240);
            this.pnlStudy1.Tag = "120";

            this.pnlRPGroupButtons.AutoScroll = true;
            this.pnlRPGroupButtons.Dock = DockStyle.Left;
            this.pnlRPGroupButtons.Name = "pnlRPGroupButtons";
            this.pnlRPGroupButtons.Size = new System.Drawing.Size(90, 240);

            // requested procedure and its studies
            this.label2.Dock = DockStyle.Top;
            this.label2.Name = "label2";
            this.label2.Text = "Studies";
            this.cbxRPCodes.Location = new System.Drawing.Point(3, 24);
            this.cbxRPCodes.Name = "cbxRPCodes";
            this.cbxRPCodes.Size = new System.Drawing.Size(200, 21);
            this.schedulingSettingsBtn.Location = new System.Drawing.Point(206, 22);
            this.schedulingSettingsBtn.Name = "schedulingSettingsBtn";
            this.schedulingSettingsBtn.Size = new System.Drawing.Size(24, 24);
            this.lstStudiesColCode.Width = 220;
            this.lstStudies.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstStudies.CheckBoxes = true;
            this.lstStudies.Columns.Add(this.lstStudiesColCode);
            this.lstStudies.FullRowSelect = true;
            this.lstStudies.HeaderStyle = ColumnHeaderStyle.None;
            this.lstStudies.HideSelection = false;
            this.lstStudies.Location = new System.Drawing.Point(3, 50);
            this.lstStudies.MultiSelect = false;
            this.lstStudies.Name = "lstStudies";
            this.lstStudies.Size = new System.Drawing.Size(230, 186);
            this.lstStudies.View = View.Details;
            this.lstStudies.PreviewKeyDown += new PreviewKeyDownEventHandler(this.lstStudies_PreviewKeyDown);
            this.pnlStudies.Controls.Add(this.lstStudies);
            this.pnlStudies.Controls.Add(this.schedulingSettingsBtn);
            this.pnlStudies.Controls.Add(this.cbxRPCodes);
            this.pnlStudies.Controls.Add(this.label2);
            this.pnlStudies.Dock = DockStyle.Left;
            this.pnlStudies.Name = "pnlStudies";
            this.pnlStudies.Size = new System.Drawing.Size(236, 240);
            this.linkLableShow.Dock = DockStyle.Left;
            this.linkLableShow.Name = "linkLableShow";
            this.linkLableShow.Size = new System.Drawing.Size(36, 240);
            this.linkLableShow.Text = "Show";
            this.linkLableShow.Visible = false;

            // procedures of the selected study and the procedure search
            this.label4.Dock = DockStyle.Top;
            this.label4.Name = "label4";
            this.label4.Text = "Procedures";
            this.lstViewColCode.Width = 300;
            this.lstViewProcedures.CheckBoxes = true;
            this.lstViewProcedures.Columns.Add(this.lstViewColCode);
            this.lstViewProcedures.Dock = DockStyle.Fill;
            this.lstViewProcedures.FullRowSelect = true;
            this.lstViewProcedures.Groups.AddRange(new ListViewGroup[] { new ListViewGroup("Recommended procedures"), new ListViewGroup("Procedures") });
            this.lstViewProcedures.HeaderStyle = ColumnHeaderStyle.None;
            this.lstViewProcedures.HideSelection = false;
            this.lstViewProcedures.Name = "lstViewProcedures";
            this.lstViewProcedures.View = View.Details;
            this.label5.Dock = DockStyle.Bottom;
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 4);
            this.lblAddProcedureCode.Location = new System.Drawing.Point(3, 4);
            this.lblAddProcedureCode.Name = "lblAddProcedureCode";
            this.lblAddProcedureCode.Size = new System.Drawing.Size(90, 20);
            this.lblAddProcedureCode.Text = "Add procedure:";
            this.textBoxSearch1.Location = new System.Drawing.Point(96, 2);
            this.textBoxSearch1.Name = "textBoxSearch1";
            this.textBoxSearch1.Size = new System.Drawing.Size(180, 20);
            this.textBoxSearch1.SizeChanged += new System.EventHandler(this.textBoxSearch1_SizeChanged);
            this.textBoxSearch1.SelectedKeyChanged += new System.EventHandler(this.textBoxSearch1_SelectedKeyChanged);
            this.btnAddPCode.Location = new System.Drawing.Point(280, 1);
            this.btnAddPCode.Name = "btnAddPCode";
            this.btnAddPCode.Size = new System.Drawing.Size(50, 22);
            this.btnAddPCode.Text = "Add";
            this.btnAddPCode.Click += new System.EventHandler(this.btnAddPCode_Click);
            var searchPanel = new Panel { Dock = DockStyle.Bottom, Height = 26 };
            searchPanel.Controls.AddRange(new Control[] { this.lblAddProcedureCode, this.textBoxSearch1, this.btnAddPCode });
            this.panel2.Controls.Add(this.lstViewProcedures);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(searchPanel);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Name = "panel2";
            this.pnlStudy2.Controls.Add(this.panel2);
            this.pnlStudy2.Controls.Add(this.linkLableShow);
            this.pnlStudy2.Controls.Add(this.pnlStudies);
            this.pnlStudy2.Dock = DockStyle.Fill;
            this.pnlStudy2.Name = "pnlStudy2";
            this.pnlStudy2.Resize += new System.EventHandler(this.pnlStudy2_Resize);
            this.panel1.Controls.Add(this.pnlStudy2);
            this.panel1.Controls.Add(this.pnlRPGroupButtons);
            this.panel1.Controls.Add(this.pnlStudy1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Name = "panel1";

            // protocols of the selected study
            this.addRemoveFavoriteToolStripMenuItem.Name = "addRemoveFavoriteToolStripMenuItem";
            this.addRemoveFavoriteToolStripMenuItem.Text = "Add to Favorites";
            this.showOnlyFavoritesToolStripMenuItem.CheckOnClick = true;
            this.showOnlyFavoritesToolStripMenuItem.Name = "showOnlyFavoritesToolStripMenuItem";
            this.showOnlyFavoritesToolStripMenuItem.Text = "Show favorites by default";
            this.showOnlyFavoritesToolStripMenuItem.CheckedChanged += new System.EventHandler(this.showFavoritesByDefaultToolStripMenuItem_CheckedChanged);
            this.protocolsContextMenuStrip.Items.AddRange(new ToolStripItem[] { this.addRemoveFavoriteToolStripMenuItem, this.showOnlyFavoritesToolStripMenuItem });
            this.protocolsContextMenuStrip.Name = "protocolsContextMenuStrip";
            this.label1.Dock = DockStyle.Top;
            this.label1.Name = "label1";
            this.label1.Text = "Protocols";
            this.checkBoxShowOnlyFavorites.Dock = DockStyle.Top;
            this.checkBoxShowOnlyFavorites.Name = "checkBoxShowOnlyFavorites";
            this.checkBoxShowOnlyFavorites.Text = "Show only favorites";
            this.checkBoxShowOnlyFavorites.CheckedChanged += new System.EventHandler(this.checkBoxShowOnlyFavorites_CheckedChanged);
            this.lstProtocolsColCode.Width = 300;
            this.listProtocols.CheckBoxes = true;
            this.listProtocols.Columns.Add(this.lstProtocolsColCode);
            this.listProtocols.ContextMenuStrip = this.protocolsContextMenuStrip;
            this.listProtocols.Dock = DockStyle.Fill;
            this.listProtocols.FullRowSelect = true;
            this.listProtocols.HeaderStyle = ColumnHeaderStyle.None;
            this.listProtocols.Name = "listProtocols";
            this.listProtocols.View = View.Details;
            this.protocolDetailsLabel.Dock = DockStyle.Bottom;
            this.protocolDetailsLabel.Name = "protocolDetailsLabel";
            this.protocolDetailsLabel.Text = "Protocol details";
            this.rTextBoxProtocolDetails.Dock = DockStyle.Bottom;
            this.rTextBoxProtocolDetails.Name = "rTextBoxProtocolDetails";
            this.rTextBoxProtocolDetails.ReadOnly = true;
            this.rTextBoxProtocolDetails.Size = new System.Drawing.Size(100, 50);
            this.protocolsPanel.Controls.Add(this.listProtocols);
            this.protocolsPanel.Controls.Add(this.checkBoxShowOnlyFavorites);
            this.protocolsPanel.Controls.Add(this.label1);
            this.protocolsPanel.Controls.Add(this.protocolDetailsLabel);
            this.protocolsPanel.Controls.Add(this.rTextBoxProtocolDetails);
            this.protocolsPanel.Dock = DockStyle.Fill;
            this.protocolsPanel.Name = "protocolsPanel";

            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.protocolsPanel);
            this.splitContainer1.Size = new System.Drawing.Size(640, 400);
            this.splitContainer1.SplitterDistance = 260;

            this.Controls.Add(this.splitContainer1);
            this.Name = "ProcedureCodePickerCtr";
            this.Size = new System.Drawing.Size(640, 400);
            this.ResumeLayout(false);
        }
    }
}
