/*
 * A drop-down visit picker for one patient, shown as a single button. A click fetches the
 * patient's details and then the visits for that person, and moves the hidden grid into the
 * enclosing form or data window, just below the button. Choosing a row, by mouse or with Enter,
 * copies VISIT_KEY and CREATED_ON_DATE into SelectedVisitKey and VisitDate, hides the grid and
 * raises AfterSelectedChanaged. While the grid is open, entering or clicking any other control on
 * the form hides it. PatientPersonKey must be set before the first click, because the lookup uses
 * it.
 */
using System;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;
using Velneto.RISr2.Common;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using InfraUltraGrid = Infragistics.Win.UltraWinGrid;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    public class SelectVisitButton : System.Windows.Forms.UserControl
    {
        public SelectVisitButton()
        {
            InitializeComponent();
            // -1 marks that no visit has been picked; it changes only when a grid row is selected.
            m_nSelectedVisitKey = -1;
        }

        private decimal m_nPatientPersonKey;
        private decimal m_nSelectedVisitKey;
        private DateTime m_dtVisitDate;

        private System.Windows.Forms.Button DropDownVisitsButton;

        private int _panelWidth = 500;
        private int _panelHeight = 200;
        private bool _hideKeyColumns = true;
        
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinGrid.UltraGrid DropDownVisitsDataGrid;

        public decimal SelectedVisitKey
        {
            get { return m_nSelectedVisitKey; }
        }
        public decimal PatientPersonKey
        {
            get { return m_nPatientPersonKey; }
            set { m_nPatientPersonKey = value; }
        }
        public DateTime VisitDate
        {
            get { return m_dtVisitDate; }
        }

        [System.ComponentModel.Category("_Designer"),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Visits Panel Height"),
        System.ComponentModel.DefaultValue(200)]
        public int PanelHeight
        {
            get 
            { 
                return _panelHeight; 
            }
            set 
            {
                _panelHeight = value; 
            }
        }

        [System.ComponentModel.Category("_Designer"),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Visits Panel Width"),
        System.ComponentModel.DefaultValue(500)]
        public int PanelWidth
        {
            get 
            { 
                return _panelWidth; 
            }
            set 
            {
                _panelWidth = value; 
            }
        }

        [System.ComponentModel.Category("_Designer"),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Hide _KEY, Columns"),
        System.ComponentModel.DefaultValue(true)]
        public bool HideKeyColumns
        {
            get
            {
                return _hideKeyColumns;
            }
            set
            {
                _hideKeyColumns = value;
            }
        }

        [System.ComponentModel.Category("_Designer"),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Visits Panel Horizontal Alignment")]
        public System.Windows.Forms.HorizontalAlignment PanelAlignment { get; set; }

        public delegate void SelectedChanagedDelegate(object sender, System.EventArgs e);
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("This event is raised after changing selected order.")]
        public event SelectedChanagedDelegate AfterSelectedChanaged;

        /// <summary>
        /// Wired to the Enter and Click events of every control on the form. Any control other than
        /// the grid or the button closes an open popup; the button is left out so that its own
        /// click handler does the toggling.
        /// </summary>
        private void ctr_Enter(object sender, System.EventArgs e)
        {
            if (DropDownVisitsDataGrid.Visible)
            {
                if ((sender != DropDownVisitsDataGrid) && (sender != DropDownVisitsButton))
                {
                    DropDownVisitsDataGrid.Visible = false;
                    DropDownVisitsDataGrid_LostFocus(DropDownVisitsDataGrid, null);
                }
            }
        }

        private void ListenForWhenToCloseVisitPopup()
        {
            // Runs on every opening of the popup and subscribes ctr_Enter to each control returned
            // for the owning form.
            System.Collections.IList lstControlsOnForm = ControlHelper.GetControls(FindForm());
            foreach (System.Windows.Forms.Control ctr in lstControlsOnForm)
            {
                try
                {
                    EventHelper.RegisterEvent(ctr, "Enter", new EventHandler(ctr_Enter));
                    EventHelper.RegisterEvent(ctr, "Click", new EventHandler(ctr_Enter));
                }
                catch (Exception)
                {
                    //if we have a control without an enter, or click, event, then continue on
                }
            }
        }

        private void DropDownVisitsDataGrid_LostFocus(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Acts as a toggle: a click while the grid is showing only hides it and returns.
        /// </summary>
        private void DropDownVisitsButton_Click(object sender, EventArgs e)
        {
            if (DropDownVisitsDataGrid.Visible)
            {
                DropDownVisitsDataGrid.Visible = false;
                return;
            }

            ListenForWhenToCloseVisitPopup(); //2021-11-16: RIS 9.0 (upg 9.2) VisitList no longer closes when Patient Information puspdown is launched
            // always make sure its the FormControl or the DataWindow
            var targetParent = ControlHelper.FindParentForm(this);
            DropDownVisitsDataGrid.Location = PanelLocation();
            DropDownVisitsDataGrid.Size = new System.Drawing.Size(PanelWidth, PanelHeight);
            // The visit query uses the PERSON_KEY of the first PERSON row in the patient details,
            // not m_nPatientPersonKey itself, so the details must hold at least one PERSON row.
            DataSetContainer PatientDet = RISDataStore.getInstance().getPatientDetails(m_nPatientPersonKey);
            PatientDetail Pd = PatientDet.patientDetail;

            decimal PersonKey = Pd.PERSON[0].PERSON_KEY;

            // The selection handler is detached while the data source is swapped, so no selection
            // change raised by rebinding is treated as a user's pick.
            DropDownVisitsDataGrid.AfterSelectChange -= DropDownVisitsDataGrid_AfterSelectChange;
            DropDownVisitsDataGrid.DataSource = RISDataStore.getInstance().getPatientLinkOrderToVisitDataSet(PersonKey);
            DropDownVisitsDataGrid.AfterSelectChange += DropDownVisitsDataGrid_AfterSelectChange;

            // The grid is hosted by the outer container rather than by this small control, so it
            // can extend past the button's bounds; PanelLocation gives its position in that
            // container's coordinates.
            targetParent.Controls.Add(DropDownVisitsDataGrid);
            DisplayVisitsDataGrid();
        }

        /// <summary>
        /// Starts from this control's position, adds the offsets of every ancestor below the data
        /// window or form, then places the panel one pixel under the button. Example: control at
        /// (300,50) inside a panel at (20,10), button 23x29, width 500: the point becomes (320,60);
        /// Left gives (320,90), Right gives (320-500+23, 90) = (-157,90), Center gives (320-250+11,
        /// 90) = (81,90). The default enum value is Left.
        /// </summary>
        private System.Drawing.Point PanelLocation()
        {
            var panelLocation = new System.Drawing.Point(Location.X, Location.Y);
            ChangeLocation(this, ref panelLocation);

            switch (PanelAlignment)
            {
                case System.Windows.Forms.HorizontalAlignment.Left:
                    panelLocation = new System.Drawing.Point(panelLocation.X, panelLocation.Y + DropDownVisitsButton.Height + 1);
                    break;
                case System.Windows.Forms.HorizontalAlignment.Right:
                    panelLocation = new System.Drawing.Point(panelLocation.X - PanelWidth + DropDownVisitsButton.Width, panelLocation.Y + DropDownVisitsButton.Height + 1);
                    break;
                case System.Windows.Forms.HorizontalAlignment.Center:
                    panelLocation = new System.Drawing.Point(panelLocation.X - (PanelWidth / 2) + (DropDownVisitsButton.Width / 2), panelLocation.Y + DropDownVisitsButton.Height + 1);
                    break;
            }
            return panelLocation;
        }

        /// <summary>
        /// Expects the bound data to produce a second band, since Bands[1] is indexed directly.
        /// </summary>
        private void DisplayVisitsDataGrid()
        {
            DropDownVisitsDataGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;
            DropDownVisitsDataGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

            DropDownVisitsDataGrid.DisplayLayout.Bands[0].Override.AllowColMoving = AllowColMoving.WithinBand;
            DropDownVisitsDataGrid.DisplayLayout.Bands[0].Override.HeaderPlacement = HeaderPlacement.FixedOnTop;

            // Band 1 holds the child rows, which are hidden so that only the visit rows are
            // listed.
            DropDownVisitsDataGrid.DisplayLayout.Bands[1].Hidden = true;

            DropDownVisitsDataGrid.Visible = true;

            //
            // Based on parameters hide, or show, key columns.
            //
            HideColumns(DropDownVisitsDataGrid.DisplayLayout.Bands[0].Columns, HideKeyColumns);

            // Brings the grid above the controls that the container already holds.
            DropDownVisitsDataGrid.BringToFront();

            // If there is no Strikeout column, the column lookup throws ArgumentException. The
            // catch then skips the strikeout styling and the hiding of that column, while the
            // column hiding done above still stands.
            try
            {
                // change color on those records with strikeout flag equals to Y
                InfraUltraGrid.UltraGridColumn strikeOut = DropDownVisitsDataGrid.DisplayLayout.Bands[0].Columns["Strikeout"];
                foreach (UltraGridRow row in DropDownVisitsDataGrid.Rows)
                {
                    // The flag is compared case-insensitively, so both "y" and "Y" strike the row
                    // through.
                    if (row.Cells["Strikeout"].Value.ToString().ToUpper() == "Y")
                    {
                        row.Appearance.FontData.Strikeout = Infragistics.Win.DefaultableBoolean.True;
                    }
                }
                strikeOut.Hidden = true;
            }
            catch (System.ArgumentException)
            {
            }            
        }

        /// <summary>
        /// Selection is single-row, so Rows[0] is the chosen visit. The cast requires VISIT_KEY to
        /// hold a decimal, and the date is parsed from its string form with the current culture.
        /// With no row selected, the previous key and date are kept, but the grid still hides and
        /// the event is still raised.
        /// </summary>
        private void DropDownVisitsDataGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            if (DropDownVisitsDataGrid.Selected.Rows.Count > 0)
            {
                m_nSelectedVisitKey = (decimal)DropDownVisitsDataGrid.Selected.Rows[0].Cells["VISIT_KEY"].Value;
                m_dtVisitDate = DateTime.Parse(DropDownVisitsDataGrid.Selected.Rows[0].Cells["CREATED_ON_DATE"].Value.ToString());
            }

            DropDownVisitsDataGrid.Visible = false;
            if (AfterSelectedChanaged != null) AfterSelectedChanaged(this, null);
        }

        private void DropDownVisitsDataGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter confirms the currently selected row by reusing the selection handler with null
            // arguments; Handled keeps the grid from also processing the key.
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                e.Handled = true;

                DropDownVisitsDataGrid_AfterSelectChange(sender, null);
            }
        }

        private void SelectVisit_Resize(object sender, EventArgs e)
        {
            // Keeps the button filling the whole control.
            DropDownVisitsButton.Width = Width;
            DropDownVisitsButton.Height = Height;
        }

        /// <summary>
        /// Calculates the location of the panel based on all the parents' coordinates.
        /// </summary>
        /// <param name="ctr"></param>
        /// <param name="location"></param>
        private void ChangeLocation(System.Windows.Forms.Control ctr, ref System.Drawing.Point location)
        {
            // Recursion stops at the first ancestor that is the enclosing data window or a Form.
            // That ancestor's own offset is not added, so the point ends in its client
            // coordinates, which is where the grid is placed.
            var parent = ctr.Parent;
            if ((parent == (System.Windows.Forms.Control)ControlHelper.FindParentDataWindow(ctr)) || parent is System.Windows.Forms.Form)
            {
                return;
            }

            location.X = (location.X + parent.Location.X);
            location.Y = (location.Y + parent.Location.Y);
            ChangeLocation(parent, ref location);
        }

        /// <summary>
        /// Toggle column visibility for all columns except VISIT_KEY and CREATED_ON_DATE
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="hideColumns"></param>
        private void HideColumns(ColumnsCollection columns, bool hideColumns)
        {
            // Iterate through the columns collection
            foreach (var column in columns)
            {
                // Compare the column key against two specific column names
                if ((column.Key != "VISIT_KEY") && (column.Key != "CREATED_ON_DATE"))
                {
                    // Set or unset the Hidden property of the column
                    column.Hidden = hideColumns;
                }
            }
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the button is added to this control; the grid is created hidden and stays without a
        /// parent until the first click.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            this.DropDownVisitsDataGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.DropDownVisitsButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.DropDownVisitsDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // DropDownVisitsDataGrid
            // 
            this.DropDownVisitsDataGrid.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.DropDownVisitsDataGrid.DisplayLayout.Appearance = appearance1;
            this.DropDownVisitsDataGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.DropDownVisitsDataGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.DropDownVisitsDataGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.DropDownVisitsDataGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.DropDownVisitsDataGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.DropDownVisitsDataGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.DropDownVisitsDataGrid.DisplayLayout.GroupByBox.Style = Infragistics.Win.UltraWinGrid.GroupByBoxStyle.Compact;
            this.DropDownVisitsDataGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.DropDownVisitsDataGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowRowLayoutCellSizing = Infragistics.Win.UltraWinGrid.RowLayoutSizing.Both;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.Horizontal;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowRowLayoutColMoving = Infragistics.Win.Layout.GridBagLayoutAllowMoving.AllowBoth;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowRowLayoutLabelSizing = Infragistics.Win.UltraWinGrid.RowLayoutSizing.Both;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowRowLayoutLabelSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.Horizontal;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.CellAppearance = appearance8;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.CellPadding = 0;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.ExpansionIndicator = Infragistics.Win.UltraWinGrid.ShowExpansionIndicator.CheckOnExpand;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.FilterClearButtonLocation = Infragistics.Win.UltraWinGrid.FilterClearButtonLocation.RowAndCell;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance9.BackColor = System.Drawing.Color.White;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.DropDownVisitsDataGrid.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.RowAppearance = appearance11;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.RowSizingArea = Infragistics.Win.UltraWinGrid.RowSizingArea.EntireRow;
            appearance12.BackColor = System.Drawing.Color.RoyalBlue;
            appearance12.BorderColor = System.Drawing.Color.Fuchsia;
            appearance12.BorderColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            appearance12.BorderColor3DBase = System.Drawing.Color.Fuchsia;
            appearance12.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.SelectedRowAppearance = appearance12;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag;
            appearance13.BackColor = System.Drawing.Color.White;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance13;
            this.DropDownVisitsDataGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.DropDownVisitsDataGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.DropDownVisitsDataGrid.Location = new System.Drawing.Point(0, 0);
            this.DropDownVisitsDataGrid.Name = "DropDownVisitsDataGrid";
            this.DropDownVisitsDataGrid.Size = new System.Drawing.Size(200, 100);
            this.DropDownVisitsDataGrid.TabIndex = 39;
            this.DropDownVisitsDataGrid.Text = "ultraGrid1";
            this.DropDownVisitsDataGrid.Visible = false;
            this.DropDownVisitsDataGrid.AfterSelectChange += DropDownVisitsDataGrid_AfterSelectChange;
            this.DropDownVisitsDataGrid.KeyDown += DropDownVisitsDataGrid_KeyDown;
            this.DropDownVisitsDataGrid.LostFocus += new System.EventHandler(this.DropDownVisitsDataGrid_LostFocus);
            // 
            // DropDownVisitsButton
            // 
            this.DropDownVisitsButton.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.DropDownVisitsButton.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.dropdown;
            this.DropDownVisitsButton.Location = new System.Drawing.Point(0, 0);
            this.DropDownVisitsButton.Name = "DropDownVisitsButton";
            this.DropDownVisitsButton.Size = new System.Drawing.Size(23, 29);
            this.DropDownVisitsButton.TabIndex = 0;
            this.DropDownVisitsButton.UseVisualStyleBackColor = false;
            this.DropDownVisitsButton.Click += new System.EventHandler(this.DropDownVisitsButton_Click);
            // 
            // SelectVisitButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DropDownVisitsButton);
            this.Name = "SelectVisitButton";
            this.Size = new System.Drawing.Size(64, 43);
            this.Resize += new EventHandler(this.SelectVisit_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.DropDownVisitsDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
