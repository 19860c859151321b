namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker
{
    partial class MultiselectionPicker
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelAll = new System.Windows.Forms.Panel();
            this.splitter = new System.Windows.Forms.SplitContainer();
            this.lblAll = new System.Windows.Forms.Label();
            this.ugridAll = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnAddAll = new System.Windows.Forms.Button();
            this.btnRemoveAll = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lblSelected = new System.Windows.Forms.Label();
            this.ugridSeleceted = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelAll.SuspendLayout();
            this.splitter.Panel1.SuspendLayout();
            this.splitter.Panel2.SuspendLayout();
            this.splitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugridAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugridSeleceted)).BeginInit();
            this.SuspendLayout();
            // 
            // panelAll
            // 
            this.panelAll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelAll.Controls.Add(this.splitter);
            this.panelAll.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.panelAll.Location = new System.Drawing.Point(5, 5);
            this.panelAll.Name = "panelAll";
            this.panelAll.Size = new System.Drawing.Size(857, 304);
            this.panelAll.TabIndex = 9;
            // 
            // splitter
            // 
            this.splitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitter.Location = new System.Drawing.Point(0, 0);
            this.splitter.Name = "splitter";
            // 
            // splitter.Panel1
            // 
            this.splitter.Panel1.Controls.Add(this.lblAll);
            this.splitter.Panel1.Controls.Add(this.ugridAll);
            // 
            // splitter.Panel2
            // 
            this.splitter.Panel2.Controls.Add(this.btnAddAll);
            this.splitter.Panel2.Controls.Add(this.btnRemoveAll);
            this.splitter.Panel2.Controls.Add(this.btnAdd);
            this.splitter.Panel2.Controls.Add(this.btnRemove);
            this.splitter.Panel2.Controls.Add(this.lblSelected);
            this.splitter.Panel2.Controls.Add(this.ugridSeleceted);
            this.splitter.Panel2MinSize = 20;
            this.splitter.Size = new System.Drawing.Size(857, 304);
            this.splitter.SplitterDistance = 355;
            this.splitter.TabIndex = 7;
            // 
            // lblAll
            // 
            this.lblAll.AutoSize = true;
            this.lblAll.Location = new System.Drawing.Point(0, 0);
            this.lblAll.Name = "lblAll";
            this.lblAll.Size = new System.Drawing.Size(21, 13);
            this.lblAll.TabIndex = 57;
            this.lblAll.Text = "All:";
            // 
            // ugridAll
            // 
            this.ugridAll.AllowDrop = true;
            this.ugridAll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ugridAll.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.ugridAll.DisplayLayout.GroupByBox.Hidden = true;
            this.ugridAll.DisplayLayout.MaxColScrollRegions = 1;
            this.ugridAll.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugridAll.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugridAll.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugridAll.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugridAll.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ugridAll.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ugridAll.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugridAll.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugridAll.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugridAll.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugridAll.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag;
            this.ugridAll.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugridAll.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugridAll.Location = new System.Drawing.Point(3, 16);
            this.ugridAll.Name = "ugridAll";
            this.ugridAll.Size = new System.Drawing.Size(349, 278);
            this.ugridAll.TabIndex = 57;
            this.ugridAll.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.ugrid_ClickCell);
            // 
            // btnAddAll
            // 
            this.btnAddAll.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.doubleright;
            this.btnAddAll.Location = new System.Drawing.Point(1, 98);
            this.btnAddAll.Name = "btnAddAll";
            this.btnAddAll.Size = new System.Drawing.Size(36, 25);
            this.btnAddAll.TabIndex = 60;
            this.btnAddAll.UseVisualStyleBackColor = true;
            this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
            // 
            // btnRemoveAll
            // 
            this.btnRemoveAll.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.doubleleft;
            this.btnRemoveAll.Location = new System.Drawing.Point(1, 170);
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.btnRemoveAll.Size = new System.Drawing.Size(36, 25);
            this.btnRemoveAll.TabIndex = 59;
            this.btnRemoveAll.UseVisualStyleBackColor = true;
            this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.right;
            this.btnAdd.Location = new System.Drawing.Point(1, 67);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(36, 25);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.left;
            this.btnRemove.Location = new System.Drawing.Point(1, 139);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(36, 25);
            this.btnRemove.TabIndex = 6;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lblSelected
            // 
            this.lblSelected.AutoSize = true;
            this.lblSelected.Location = new System.Drawing.Point(40, 0);
            this.lblSelected.Name = "lblSelected";
            this.lblSelected.Size = new System.Drawing.Size(52, 13);
            this.lblSelected.TabIndex = 58;
            this.lblSelected.Text = "Selected:";
            // 
            // ugridSeleceted
            // 
            this.ugridSeleceted.AllowDrop = true;
            this.ugridSeleceted.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ugridSeleceted.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.ugridSeleceted.DisplayLayout.MaxColScrollRegions = 1;
            this.ugridSeleceted.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugridSeleceted.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.ugridSeleceted.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugridSeleceted.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugridSeleceted.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ugridSeleceted.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ugridSeleceted.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugridSeleceted.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugridSeleceted.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugridSeleceted.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugridSeleceted.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag;
            this.ugridSeleceted.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.CellsOnly;
            this.ugridSeleceted.Location = new System.Drawing.Point(43, 16);
            this.ugridSeleceted.Name = "ugridSeleceted";
            this.ugridSeleceted.Size = new System.Drawing.Size(442, 278);
            this.ugridSeleceted.TabIndex = 58;
            this.ugridSeleceted.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.ugrid_ClickCell);
            // 
            // MultiselectionPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelAll);
            this.Name = "MultiselectionPicker";
            this.Size = new System.Drawing.Size(865, 312);
            this.panelAll.ResumeLayout(false);
            this.splitter.Panel1.ResumeLayout(false);
            this.splitter.Panel1.PerformLayout();
            this.splitter.Panel2.ResumeLayout(false);
            this.splitter.Panel2.PerformLayout();
            this.splitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugridAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugridSeleceted)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelAll;
        private System.Windows.Forms.SplitContainer splitter;
        private System.Windows.Forms.Label lblAll;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugridAll;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Label lblSelected;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugridSeleceted;
        private System.Windows.Forms.Button btnRemoveAll;
        private System.Windows.Forms.Button btnAddAll;
    }
}
