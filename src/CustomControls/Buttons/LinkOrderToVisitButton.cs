/*
 * A user control whose button opens a pop-up grid of the current patient's visits, placed just
 * below the button inside the enclosing DataWindow. Each click first registers close-on-focus
 * handlers on every control of the form. It then loads the visit list from the data store and
 * shows the grid. Choosing a row, either by selection change or by pressing Enter, fetches that
 * visit's detail. It writes the visit key into the order and swaps the visit data set in the
 * container's active sets, then resets and reloads the container.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Lib.util;
using Infragistics.Win.UltraWinGrid;
using System.Drawing;
using Infragistics.Win.Layout;
using System.Collections;
using System.Reflection;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    public class LinkOrderToVisitButton : UserControl
    {
        private Button DropDownVisitsButton;
        /// <summary>
        /// Created hidden and never added to this control's own Controls; the click handler adds it
        /// to the DataWindow, so it is not clipped to this control's small bounds.
        /// </summary>
        private UltraGrid DropDownVisitsDataGrid;
        private int _panelWidth = 500;
        private int _panelHeight = 200;
        /// <summary>
        /// When true, every grid column whose key contains "_KEY" or "_ID" is hidden in both bands.
        /// </summary>
        private bool _hideKeyColumns = true;

        public LinkOrderToVisitButton()
        {
            InitializeComponent();
        }

        [Category("_Designer")]
        [Browsable(true)]
        [Description("Visits Panel Height")]
        [DefaultValue(200)]
        public int PanelHeight
        {
            get { return _panelHeight; }
            set { _panelHeight = value; }
        }

        [Category("_Designer")]
        [Browsable(true)]
        [Description("Visits Panel Width")]
        [DefaultValue(500)]
        public int PanelWidth
        {
            get { return _panelWidth; }
            set { _panelWidth = value; }
        }

        [Category("_Designer")]
        [Browsable(true)]
        [Description("Hide _KEY, Columns")]
        [DefaultValue(true)]
        public bool HideKeyColumns
        {
            get { return _hideKeyColumns; }
            set { _hideKeyColumns = value; }
        }

        /// <summary>
        /// Defaults to Left, the zero value of HorizontalAlignment.
        /// </summary>
        [Category("_Designer")]
        [Browsable(true)]
        [Description("Visits Panel Horizontal Alignment")]
        public HorizontalAlignment PanelAlignment { get; set; }

        [Category("_Designer")]
        [Browsable(true)]
        [Description("The text associated with the control.")]
        public string ButtonText
        {
            get { return DropDownVisitsButton.Text; }
            set { DropDownVisitsButton.Text = value; }
        }

        /// <summary>
        /// Closes the pop-up when another control is entered or clicked; the grid and the button
        /// are excluded so the click that opens it does not immediately close it.
        /// </summary>
        private void ctr_Enter(object sender, EventArgs e)
        {
            if (DropDownVisitsDataGrid.Visible && sender != DropDownVisitsDataGrid && sender != DropDownVisitsButton)
            {
                DropDownVisitsDataGrid.Visible = false;
                DropDownVisitsDataGrid_LostFocus(DropDownVisitsDataGrid, null);
            }
        }

        private void ListenForWhenToCloseVisitPopup()
        {
            foreach (Control c in ControlHelper.GetControls(FindForm()))
            {
                // Failures are swallowed per control, so one control that cannot take these events
                // does not stop registration on the rest.
                try
                {
                    EventHelper.RegisterEvent(c, "Enter", new EventHandler(ctr_Enter));
                    EventHelper.RegisterEvent(c, "Click", new EventHandler(ctr_Enter));
                }
                catch (Exception)
                {
                }
            }
        }

        private void DropDownVisitsDataGrid_LostFocus(object sender, EventArgs e)
        {
        }

        private void DropDownVisitsButton_Click(object sender, EventArgs e)
        {
            ListenForWhenToCloseVisitPopup();
            DataWindow toFind = ControlHelper.FindParentDataWindow(this);
            if (toFind != null)
            {
                DropDownVisitsDataGrid.Location = PanelLocation();
                DropDownVisitsDataGrid.Size = new Size(PanelWidth, PanelHeight);

                // Get the current person key
                PatientDetail pd = toFind.mHashDataSets["PATIENTDETAIL"] as PatientDetail;
                // Uses the first PERSON row; a missing PATIENTDETAIL set or an empty PERSON table
                // throws here before the grid is shown.
                decimal PatientKey = pd.PERSON[0].PERSON_KEY;

                // The selection handler is detached while the data source is replaced, so
                // selection changes raised by rebinding do not link the order to a visit.
                DropDownVisitsDataGrid.AfterSelectChange -= DropDownVisitsDataGrid_AfterSelectChange;
                DropDownVisitsDataGrid.DataSource = ((ServiceWse) RISDataStore.getInstance()).getPatientLinkOrderToVisitDataSet(PatientKey);
                DropDownVisitsDataGrid.AfterSelectChange += DropDownVisitsDataGrid_AfterSelectChange;
                toFind.Controls.Add(DropDownVisitsDataGrid);
                DisplayVisitsDataGrid();
            }
        }

        private Point PanelLocation()
        {
            // Starts from this control's position in its parent and adds parent offsets up to the
            // DataWindow. Example: button at (10,20) inside a panel at (100,50), height 30, width
            // 100, PanelWidth 500 gives (110,70). Left yields (110,101), Right yields (-290,101)
            // and Center yields (-90,101).
            Point location = new Point(Location.X, Location.Y);
            ChangeLocation(this, ref location);

            switch (PanelAlignment)
            {
                case HorizontalAlignment.Left:
                    location = new Point(location.X, location.Y + DropDownVisitsButton.Height + 1);
                    break;
                case HorizontalAlignment.Right:
                    location = new Point(location.X - PanelWidth + DropDownVisitsButton.Width, location.Y + DropDownVisitsButton.Height + 1);
                    break;
                case HorizontalAlignment.Center:
                    location = new Point(location.X - PanelWidth / 2 + DropDownVisitsButton.Width / 2, location.Y + DropDownVisitsButton.Height + 1);
                    break;
            }

            return location;
        }

        private void DisplayVisitsDataGrid()
        {
            DropDownVisitsDataGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;
            DropDownVisitsDataGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            DropDownVisitsDataGrid.DisplayLayout.Bands[0].Override.AllowColMoving = AllowColMoving.NotAllowed;
            DropDownVisitsDataGrid.DisplayLayout.Bands[0].Override.HeaderPlacement = HeaderPlacement.FixedOnTop;
            // Indexing Bands[1] expects the returned data set to supply a second, related band.
            DropDownVisitsDataGrid.DisplayLayout.Bands[1].Override.HeaderPlacement = HeaderPlacement.OncePerGroupedRowIsland;

            DropDownVisitsDataGrid.Visible = true;

            DealWithKeyColumns(DropDownVisitsDataGrid.DisplayLayout.Bands[0].Columns, HideKeyColumns);
            DealWithKeyColumns(DropDownVisitsDataGrid.DisplayLayout.Bands[1].Columns, HideKeyColumns);

            DropDownVisitsDataGrid.BringToFront();

            try
            {
                // Throws ArgumentException when the data has no Strikeout column; the catch then
                // leaves rows unstyled and no column hidden.
                UltraGridColumn strikeout = DropDownVisitsDataGrid.DisplayLayout.Bands[0].Columns["Strikeout"];
                foreach (UltraGridRow r in DropDownVisitsDataGrid.Rows)
                {
                    // ToUpper makes "y" and "Y" both mark a visit as struck out.
                    if (r.Cells["Strikeout"].Value.ToString().ToUpper() == "Y")
                    {
                        r.Appearance.FontData.Strikeout = Infragistics.Win.DefaultableBoolean.True;
                    }
                }
                //hide the strikeout column, otherwise this will result in hard to look at visit datagrid
                strikeout.Hidden = true;
            }
            catch (ArgumentException)
            {
                //the column doesn't exist.  Oh well.
            }
        }

        private void DropDownVisitsDataGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            if (DropDownVisitsDataGrid.Selected.Rows.Count > 0)
            {
                DataWindow dw = ControlHelper.FindParentDataWindow(this);
                ArrayList sets = dw.dwc.GetActiveSets() as ArrayList;
                // The unboxing cast needs VISIT_KEY to hold a decimal; any other type throws
                // InvalidCastException.
                decimal visitKey = (decimal) DropDownVisitsDataGrid.Selected.Rows[0].Cells["VISIT_KEY"].Value;
                VisitDetail vd = RISDataStore.getInstance().getVisitDetail(visitKey).visitDetail;

                PatchVisitAndOrder(sets, vd, visitKey);

                //do a Resetcontrol on DWC, and update the look of the datawindow
                //since we're on the datawindow thread, we should be able to do this
                dw.dwc.ResetControl();
                // Reset must come before LoadData so the container is rebuilt from the patched
                // sets rather than merged with the old ones.
                dw.dwc.LoadData(sets);
                // GetMethod with only a name finds public instance methods; if none matches, info
                // is null and the change notification is skipped.
                MethodInfo info = typeof(DWContainer).GetMethod("dwTabs1_ChangesMade");
                if (info != null)
                {
                    info.Invoke(dw.dwc, new object[] { null, new EventArgs() });
                }
            }
            // Hidden whether or not a row was selected, so Enter with no selection also closes the
            // pop-up.
            DropDownVisitsDataGrid.Visible = false;
        }

        private void PatchVisitAndOrder(ArrayList data, VisitDetail newVisit, decimal visit_key)
        {
            OrderDetail newOrder = null;
            VisitDetail oldVisit = null;

            // Only records what to change; removing and adding inside the foreach would make
            // ArrayList throw InvalidOperationException.
            foreach (DataSet ds in data)
            {
                if (ds is VisitDetail)
                {
                    // If several VisitDetail sets are present, only the last one seen is replaced.
                    oldVisit = ds as VisitDetail;
                }
                if (ds is OrderDetail)
                {
                    newOrder = ds as OrderDetail;
                    // The column is read-only, so it is unlocked just long enough to set the key
                    // and then locked again; only the first ORDERS row of each OrderDetail is
                    // changed.
                    newOrder.ORDERS.VISIT_KEYColumn.ReadOnly = false;
                    newOrder.ORDERS[0].VISIT_KEY = visit_key;
                    newOrder.ORDERS.VISIT_KEYColumn.ReadOnly = true;
                }
            }
            // With no VisitDetail found, Remove(null) matches nothing and the new visit is simply
            // appended.
            data.Remove(oldVisit);
            data.Add(newVisit);
        }

        private void DropDownVisitsDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Marking the key handled stops the grid's own Enter handling; the null event args
                // are never read by the selection handler.
                e.Handled = true;
                DropDownVisitsDataGrid_AfterSelectChange(sender, null);
            }
        }

        private void LinkOrderToVisit_Resize(object sender, EventArgs e)
        {
            // Keeps the inner button filling the whole control whenever it is resized.
            DropDownVisitsButton.Width = Width;
            DropDownVisitsButton.Height = Height;
        }

        private void ChangeLocation(Control ctr, ref Point location)
        {
            Control parent = ctr.Parent;
            // Stops at the DataWindow because the grid is added there, so coordinates must be
            // relative to it; a Form also ends the walk.
            if (parent == ControlHelper.FindParentDataWindow(ctr) || parent is Form)
            {
                return;
                //we've reached the top level - STOP!
            }
            // Each step adds the parent's offset within its own parent, accumulating until the
            // stop condition holds.
            location.X += parent.Location.X;
            location.Y += parent.Location.Y;
            ChangeLocation(parent, ref location);
        }

        private void DealWithKeyColumns(ColumnsCollection columns, bool hideColumns)
        {
            foreach (UltraGridColumn c in columns)
            {
                // Substring match, so keys such as VISIT_KEY or ORDER_ID, and any key containing
                // those anywhere, are affected; passing false shows them again.
                if (c.Key.Contains("_KEY") || c.Key.Contains("_ID"))
                {
                    c.Hidden = hideColumns;
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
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
            this.DropDownVisitsButton = new System.Windows.Forms.Button();
            this.DropDownVisitsDataGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.DropDownVisitsDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // DropDownVisitsButton
            // 
            this.DropDownVisitsButton.Location = new System.Drawing.Point(0, 0);
            this.DropDownVisitsButton.Name = "DropDownVisitsButton";
            this.DropDownVisitsButton.Size = new System.Drawing.Size(75, 25);
            this.DropDownVisitsButton.TabIndex = 0;
            this.DropDownVisitsButton.Text = "Visits Button";
            this.DropDownVisitsButton.UseVisualStyleBackColor = true;
            this.DropDownVisitsButton.Click += new System.EventHandler(this.DropDownVisitsButton_Click);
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
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.DropDownVisitsDataGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.DropDownVisitsDataGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.DropDownVisitsDataGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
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
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.WithinBand;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinBand;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowRowLayoutCellSizing = Infragistics.Win.UltraWinGrid.RowLayoutSizing.Both;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.Horizontal;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.AllowRowLayoutColMoving = Infragistics.Win.Layout.GridBagLayoutAllowMoving.AllowAll;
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
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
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
            this.DropDownVisitsDataGrid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Sychronized;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.RowSizingArea = Infragistics.Win.UltraWinGrid.RowSizingArea.EntireRow;
            appearance12.BackColor = System.Drawing.Color.RoyalBlue;
            appearance12.BorderColor = System.Drawing.Color.Fuchsia;
            appearance12.BorderColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            appearance12.BorderColor3DBase = System.Drawing.Color.Fuchsia;
            appearance12.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.SelectedRowAppearance = appearance12;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.DropDownVisitsDataGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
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
            this.DropDownVisitsDataGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.DropDownVisitsDataGrid_AfterSelectChange);
            this.DropDownVisitsDataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DropDownVisitsDataGrid_KeyDown);
            this.DropDownVisitsDataGrid.LostFocus += new System.EventHandler(this.DropDownVisitsDataGrid_LostFocus);
            // 
            // LinkOrderToVisitButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DropDownVisitsButton);
            this.Name = "LinkOrderToVisitButton";
            this.Size = new System.Drawing.Size(100, 30);
            this.Resize += new System.EventHandler(this.LinkOrderToVisit_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.DropDownVisitsDataGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container's components when disposing explicitly, then lets
            // the base class dispose this control's children.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
    }
}
