namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MyViews
{
    partial class MyViewToolStrip
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.myViewsContextStripNewView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsMyViewToolStrip = new System.Windows.Forms.ToolStrip();
            this.tslCaption = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbNextPage = new System.Windows.Forms.ToolStripButton();
            this.tsbPreviousPage = new System.Windows.Forms.ToolStripButton();
            this.tsSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbLoadPatientHistory = new System.Windows.Forms.ToolStripButton();
            this.tsbClearFilters = new System.Windows.Forms.ToolStripButton();
            this.tsbRevealFilters = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.contextStripMyViews = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStripGroupViews = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.myViewsNewContextMenuItemAddMyView = new System.Windows.Forms.ToolStripMenuItem();
            this.systemDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuUpdateMyView = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSetDefaultMyView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuDeleteMyView = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripGridHeader = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.itmColumnPicker = new System.Windows.Forms.ToolStripMenuItem();
            this.itmGroupBy = new System.Windows.Forms.ToolStripMenuItem();
            this.itmPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuFilterRow = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearAllFiltersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.customFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.remmoveCustomFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuUpdateGroupView = new System.Windows.Forms.ToolStripMenuItem();
            this.renameGroupViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFromGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsGroupDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFromMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alwaysShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.myViewsContextStripNewView.SuspendLayout();
            this.contextStripMyViews.SuspendLayout();
            this.contextMenuStripGridHeader.SuspendLayout();
            this.contextMenuFilterRow.SuspendLayout();
            this.contextMenuStripGroupViews.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(3, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(901, 29);
            this.panel1.TabIndex = 0;
            // 
            // tsMyViewToolStrip
            // 
            this.tsMyViewToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tsMyViewToolStrip.Location = new System.Drawing.Point(0, 0);
            this.tsMyViewToolStrip.Name = "tsMyViewToolStrip";
            this.tsMyViewToolStrip.Size = new System.Drawing.Size(680, 25);
            this.tsMyViewToolStrip.TabIndex = 0;
            this.tsMyViewToolStrip.Text = "toolStrip1";
            this.tsMyViewToolStrip.AllowDrop = true;
            this.tsMyViewToolStrip.BackColor = System.Drawing.Color.Transparent;
            this.tsMyViewToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslCaption,
            this.toolStripSeparator1,
            this.tsbNextPage,
            this.tsbPreviousPage,
            this.tsSeparator2,
            this.tsbLoadPatientHistory,
            this.tsbClearFilters,
            this.tsbRevealFilters,
            this.toolStripButton1});
            this.tsMyViewToolStrip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ToolStrip1MouseDown);
            // 
            // tslCaption
            // 
            this.tslCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tslCaption.Name = "tslCaption";
            this.tslCaption.Size = new System.Drawing.Size(0, 22);
            this.tslCaption.Visible = false;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator1.Visible = false;
            // 
            // tsbNextPage
            // 
            this.tsbNextPage.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbNextPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbNextPage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbNextPage.Name = "tsbNextPage";
            this.tsbNextPage.Size = new System.Drawing.Size(23, 22);
            this.tsbNextPage.Text = "Next Page";
            this.tsbNextPage.ToolTipText = "Next Page";
            this.tsbNextPage.Visible = false;
            // 
            // tsbPreviousPage
            // 
            this.tsbPreviousPage.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbPreviousPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPreviousPage.Image = Properties.Resources.up;
            this.tsbPreviousPage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbPreviousPage.Name = "tsbPreviousPage";
            this.tsbPreviousPage.Size = new System.Drawing.Size(23, 22);
            this.tsbPreviousPage.Text = "Previous Page";
            this.tsbPreviousPage.Visible = false;
            // 
            // tsSeparator2
            // 
            this.tsSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsSeparator2.Name = "tsSeparator2";
            this.tsSeparator2.Size = new System.Drawing.Size(6, 25);
            this.tsSeparator2.Visible = false;
            // 
            // tsbLoadPatientHistory
            // 
            this.tsbLoadPatientHistory.AccessibleName = "UI.WorkList.Refresh";
            this.tsbLoadPatientHistory.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbLoadPatientHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLoadPatientHistory.Image = Properties.Resources.invent_refresh;
            this.tsbLoadPatientHistory.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            this.tsbLoadPatientHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLoadPatientHistory.Name = "tsbLoadPatientHistory";
            this.tsbLoadPatientHistory.Size = new System.Drawing.Size(23, 22);
            this.tsbLoadPatientHistory.Text = "Refresh";
            this.tsbLoadPatientHistory.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tsbLoadPatientHistory.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            // 
            // tsbClearFilters
            // 
            this.tsbClearFilters.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbClearFilters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClearFilters.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClearFilters.Name = "tsbClearFilters";
            this.tsbClearFilters.Size = new System.Drawing.Size(23, 22);
            this.tsbClearFilters.Text = "Clear Filters";
            this.tsbClearFilters.Visible = false;
            this.tsbClearFilters.Click += new System.EventHandler(this.ClearAllFilters);
            // 
            // tsbRevealFilters
            // 
            this.tsbRevealFilters.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbRevealFilters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRevealFilters.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRevealFilters.Name = "tsbRevealFilters";
            this.tsbRevealFilters.Size = new System.Drawing.Size(23, 22);
            this.tsbRevealFilters.Visible = false;
            this.tsbRevealFilters.Click += new System.EventHandler(this.TsbRevealFiltersClick);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "toolStripButton1";
            // 
            // myViewsContextStripNewView
            // 
            this.myViewsContextStripNewView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.myViewsNewContextMenuItemAddMyView,
            this.systemDefaultToolStripMenuItem});
            this.myViewsContextStripNewView.Name = "contextMenuStrip1";
            this.myViewsContextStripNewView.Size = new System.Drawing.Size(159, 48);
            this.myViewsContextStripNewView.Text = "Reception";
            this.myViewsContextStripNewView.Opened += new System.EventHandler(this.MyViewsContextStripNewViewOpened);
            // 
            // myViewsNewContextMenuItemAddMyView
            // 
            this.myViewsNewContextMenuItemAddMyView.AccessibleName = "UI";
            this.myViewsNewContextMenuItemAddMyView.Name = "myViewsNewContextMenuItemAddMyView";
            this.myViewsNewContextMenuItemAddMyView.Size = new System.Drawing.Size(158, 22);
            this.myViewsNewContextMenuItemAddMyView.Text = "Add MyView...";
            this.myViewsNewContextMenuItemAddMyView.Click += new System.EventHandler(this.MyViewsNewContextMenuItemAddMyViewClick);
            // 
            // systemDefaultToolStripMenuItem
            // 
            this.systemDefaultToolStripMenuItem.AccessibleName = "UI";
            this.systemDefaultToolStripMenuItem.Name = "systemDefaultToolStripMenuItem";
            this.systemDefaultToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.systemDefaultToolStripMenuItem.Text = "System Default";
            this.systemDefaultToolStripMenuItem.Click += new System.EventHandler(this.SystemDefaultToolStripMenuItemClick);
            // 
            // contextStripMyViews
            // 
            this.contextStripMyViews.AccessibleName = "UI.Misc.MyViews";
            this.contextStripMyViews.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuUpdateMyView,
            this.renameToolStripMenuItem,
            this.toolStripMenuItemSetDefaultMyView,
            this.toolStripMenuDeleteMyView});
            this.contextStripMyViews.Name = "contextMenuStrip1";
            this.contextStripMyViews.Size = new System.Drawing.Size(168, 92);
            this.contextStripMyViews.Text = "Reception";
            this.contextStripMyViews.Opened += new System.EventHandler(this.ContextStripMyViewsOpened);
            // 
            // toolStripMenuUpdateMyView
            // 
            this.toolStripMenuUpdateMyView.AccessibleName = "UI.Misc.MyViews";
            this.toolStripMenuUpdateMyView.Name = "toolStripMenuUpdateMyView";
            this.toolStripMenuUpdateMyView.Size = new System.Drawing.Size(167, 22);
            this.toolStripMenuUpdateMyView.Text = "Save to this View";
            this.toolStripMenuUpdateMyView.Click += new System.EventHandler(this.ToolStripMenuUpdateMyViewClick);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.AccessibleName = "UI.Misc.MyViews";
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.renameToolStripMenuItem.Text = "Rename";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.RenameMyViewToolStripMenuItemClick);
            // 
            // toolStripMenuItemSetDefaultMyView
            // 
            this.toolStripMenuItemSetDefaultMyView.AccessibleName = "UI.Misc.MyViews.SetAsDefault";
            this.toolStripMenuItemSetDefaultMyView.Name = "toolStripMenuItemSetDefaultMyView";
            this.toolStripMenuItemSetDefaultMyView.Size = new System.Drawing.Size(167, 22);
            this.toolStripMenuItemSetDefaultMyView.Text = "Set as Default";
            this.toolStripMenuItemSetDefaultMyView.Click += new System.EventHandler(this.ToolStripMenuItemSetDefaultMyViewClick);
            // 
            // toolStripMenuDeleteMyView
            // 
            this.toolStripMenuDeleteMyView.AccessibleName = "UI.Misc.MyViews";
            this.toolStripMenuDeleteMyView.Name = "toolStripMenuDeleteMyView";
            this.toolStripMenuDeleteMyView.Size = new System.Drawing.Size(167, 22);
            this.toolStripMenuDeleteMyView.Text = "Delete";
            this.toolStripMenuDeleteMyView.Click += new System.EventHandler(this.ToolStripMenuDeleteMyViewClick);
            // 
            // contextMenuStripGridHeader
            // 
            this.contextMenuStripGridHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmColumnPicker,
            this.itmGroupBy,
            this.itmPrint,
            this.exportToExcelToolStripMenuItem});
            this.contextMenuStripGridHeader.Name = "contextMenuStrip2";
            this.contextMenuStripGridHeader.Size = new System.Drawing.Size(163, 92);
            this.contextMenuStripGridHeader.Opened += new System.EventHandler(this.ContextMenuStripGridHeaderOpened);
            // 
            // itmColumnPicker
            // 
            this.itmColumnPicker.AccessibleName = "UI";
            this.itmColumnPicker.Name = "itmColumnPicker";
            this.itmColumnPicker.Size = new System.Drawing.Size(162, 22);
            this.itmColumnPicker.Text = "Column Selector";
            // 
            // itmGroupBy
            // 
            this.itmGroupBy.AccessibleName = "UI";
            this.itmGroupBy.Name = "itmGroupBy";
            this.itmGroupBy.Size = new System.Drawing.Size(162, 22);
            this.itmGroupBy.Text = "Group by";
            // 
            // itmPrint
            // 
            this.itmPrint.AccessibleName = "UI.Misc.WLPrint";
            this.itmPrint.Name = "itmPrint";
            this.itmPrint.Size = new System.Drawing.Size(162, 22);
            this.itmPrint.Text = "Print WL";
            // 
            // exportToExcelToolStripMenuItem
            // 
            this.exportToExcelToolStripMenuItem.AccessibleName = "UI.Misc.WLExport";
            this.exportToExcelToolStripMenuItem.Name = "exportToExcelToolStripMenuItem";
            this.exportToExcelToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.exportToExcelToolStripMenuItem.Text = "Export to Excel";
            // 
            // contextMenuFilterRow
            // 
            this.contextMenuFilterRow.AccessibleName = "UI.WorkList.Filters.CustomFilters";
            this.contextMenuFilterRow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearAllFiltersToolStripMenuItem,
            this.customFilterToolStripMenuItem,
            this.remmoveCustomFilterToolStripMenuItem});
            this.contextMenuFilterRow.Name = "contextMenuFilterRow";
            this.contextMenuFilterRow.Size = new System.Drawing.Size(191, 70);
            this.contextMenuFilterRow.Opened += new System.EventHandler(this.ContextMenuFilterRowOpened);
            // 
            // clearAllFiltersToolStripMenuItem
            // 
            this.clearAllFiltersToolStripMenuItem.AccessibleName = "UI";
            this.clearAllFiltersToolStripMenuItem.Name = "clearAllFiltersToolStripMenuItem";
            this.clearAllFiltersToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.clearAllFiltersToolStripMenuItem.Text = "Clear All Filters";
            this.clearAllFiltersToolStripMenuItem.Click += new System.EventHandler(this.ClearAllFilters);
            // 
            // customFilterToolStripMenuItem
            // 
            this.customFilterToolStripMenuItem.AccessibleName = "UI.WorkLists.Filters.CustomFilters";
            this.customFilterToolStripMenuItem.Name = "customFilterToolStripMenuItem";
            this.customFilterToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.customFilterToolStripMenuItem.Text = "Edit Custom Filter";
            // 
            // remmoveCustomFilterToolStripMenuItem
            // 
            this.remmoveCustomFilterToolStripMenuItem.AccessibleName = "UI.WorkLists.Filters.CustomFilters";
            this.remmoveCustomFilterToolStripMenuItem.Name = "remmoveCustomFilterToolStripMenuItem";
            this.remmoveCustomFilterToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.remmoveCustomFilterToolStripMenuItem.Text = "Remove Custom Filter";
            // 
            // contextMenuStripGroupViews
            // 
            this.contextMenuStripGroupViews.AccessibleName = "UI.Misc.MyViews.GroupViews";
            this.contextMenuStripGroupViews.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuUpdateGroupView,
            this.renameGroupViewToolStripMenuItem,
            this.deleteFromGroupToolStripMenuItem,
            this.setAsGroupDefaultToolStripMenuItem,
            this.removeFromMenuToolStripMenuItem,
            this.alwaysShowToolStripMenuItem});
            this.contextMenuStripGroupViews.Name = "contextMenuStrip1";
            this.contextMenuStripGroupViews.Size = new System.Drawing.Size(186, 136);
            this.contextMenuStripGroupViews.Text = "Reception";
            this.contextMenuStripGroupViews.Opened += new System.EventHandler(this.ContextMenuStripGroupViewsOpened);
            // 
            // toolStripMenuUpdateGroupView
            // 
            this.toolStripMenuUpdateGroupView.AccessibleName = "UI.Misc.MyViews.GroupViews";
            this.toolStripMenuUpdateGroupView.Name = "toolStripMenuUpdateGroupView";
            this.toolStripMenuUpdateGroupView.Size = new System.Drawing.Size(185, 22);
            this.toolStripMenuUpdateGroupView.Text = "Save to this View";
            this.toolStripMenuUpdateGroupView.Click += new System.EventHandler(this.ToolStripMenuUpdateGroupViewClick);
            // 
            // renameGroupViewToolStripMenuItem
            // 
            this.renameGroupViewToolStripMenuItem.AccessibleName = "UI.Misc.MyViews.GroupViews";
            this.renameGroupViewToolStripMenuItem.Name = "renameGroupViewToolStripMenuItem";
            this.renameGroupViewToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.renameGroupViewToolStripMenuItem.Text = "Rename";
            this.renameGroupViewToolStripMenuItem.Click += new System.EventHandler(this.RenameGroupViewToolStripMenuItemClick);
            // 
            // deleteFromGroupToolStripMenuItem
            // 
            this.deleteFromGroupToolStripMenuItem.AccessibleName = "UI.Misc.MyViews.GroupViews";
            this.deleteFromGroupToolStripMenuItem.Name = "deleteFromGroupToolStripMenuItem";
            this.deleteFromGroupToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.deleteFromGroupToolStripMenuItem.Text = "Delete from Group";
            this.deleteFromGroupToolStripMenuItem.Click += new System.EventHandler(this.DeleteFromGroupToolStripMenuItemClick);
            // 
            // setAsGroupDefaultToolStripMenuItem
            // 
            this.setAsGroupDefaultToolStripMenuItem.AccessibleName = "UI.Misc.MyViews.GroupViews";
            this.setAsGroupDefaultToolStripMenuItem.Name = "setAsGroupDefaultToolStripMenuItem";
            this.setAsGroupDefaultToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.setAsGroupDefaultToolStripMenuItem.Text = "Set as Group Default";
            this.setAsGroupDefaultToolStripMenuItem.Click += new System.EventHandler(this.SetAsGroupDefaultToolStripMenuItemClick);
            // 
            // removeFromMenuToolStripMenuItem
            // 
            this.removeFromMenuToolStripMenuItem.AccessibleName = "UI.Misc.MyViews.GroupViews";
            this.removeFromMenuToolStripMenuItem.Name = "removeFromMenuToolStripMenuItem";
            this.removeFromMenuToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.removeFromMenuToolStripMenuItem.Text = "Do not Always Show";
            this.removeFromMenuToolStripMenuItem.Click += new System.EventHandler(this.RemoveFromMenuToolStripMenuItemClick);
            // 
            // alwaysShowToolStripMenuItem
            // 
            this.alwaysShowToolStripMenuItem.AccessibleName = "UI.Misc.MyViews.GroupViews";
            this.alwaysShowToolStripMenuItem.Name = "alwaysShowToolStripMenuItem";
            this.alwaysShowToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.alwaysShowToolStripMenuItem.Text = "Always Show";
            this.alwaysShowToolStripMenuItem.Click += new System.EventHandler(this.AlwaysShowToolStripMenuItemClick);
            // 
            // MyViewToolStrip
            // 
            this.Controls.Add(this.tsMyViewToolStrip);
            this.Name = "MyViewToolStrip";
            this.Size = new System.Drawing.Size(680, 25);
            this.myViewsContextStripNewView.ResumeLayout(false);
            this.contextStripMyViews.ResumeLayout(false);
            this.contextMenuStripGridHeader.ResumeLayout(false);
            this.contextMenuFilterRow.ResumeLayout(false);
            this.contextMenuStripGroupViews.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStrip tsMyViewToolStrip;
        private System.Windows.Forms.ToolStripLabel tslCaption;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbClearFilters;
        private System.Windows.Forms.ToolStripButton tsbRevealFilters;
        private System.Windows.Forms.ToolStripButton tsbNextPage;
        private System.Windows.Forms.ToolStripButton tsbPreviousPage;
        private System.Windows.Forms.ToolStripSeparator tsSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        public System.Windows.Forms.ToolStripButton tsbLoadPatientHistory;
        private System.Windows.Forms.ToolStripMenuItem myViewsNewContextMenuItemAddMyView;
        private System.Windows.Forms.ContextMenuStrip contextStripMyViews;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuUpdateMyView;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuDeleteMyView;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetDefaultMyView;
        private System.Windows.Forms.ToolStripMenuItem itmColumnPicker;
        private System.Windows.Forms.ToolStripMenuItem itmGroupBy;
        private System.Windows.Forms.ToolStripMenuItem itmPrint;
        private System.Windows.Forms.ToolStripMenuItem systemDefaultToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuFilterRow;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripGroupViews;
        private System.Windows.Forms.ToolStripMenuItem clearAllFiltersToolStripMenuItem;
        public System.Windows.Forms.ContextMenuStrip contextMenuStripGridHeader;
        private System.Windows.Forms.ToolStripMenuItem customFilterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem remmoveCustomFilterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToExcelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuUpdateGroupView;
        private System.Windows.Forms.ToolStripMenuItem deleteFromGroupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAsGroupDefaultToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeFromMenuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alwaysShowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameGroupViewToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip myViewsContextStripNewView;
    }
}
