/*
 * A WinForms DataGrid for DataWindows that records each column's starting width by mapping name
 * and scales columns proportionally whenever the grid is resized. Starting widths are captured
 * when the first table style arrives and again whenever its column styles change, measured against
 * the grid width at that first moment. Delete is kept out of the grid's own key handling and
 * raises BeforeDelete instead, and Tab flags the parent DataWindow. Layout passes are dropped
 * unless a parent DataWindow exists without a field-list limiter, and that parent is looked up
 * once and cached.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase;


#endregion

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid
{
    /// <summary>
    /// Driven off of a strongly typed data set
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.DataGrid))]
    [System.ComponentModel.DisplayName("DataGrid")]
    public class DataGridTable : DataGrid, IParentDW
    {
        /// <summary>
        /// Gets or sets the IsAutomaticRowAdditionSupported.<br />
        /// Private member: <b>_isAutomaticRowAdditionSupported</b> of type <b>bool</b>.
        /// </summary>
        [System.ComponentModel.Category("_Mapping")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Enables the Data Grid to support auto added new row")]
        public bool IsAutomaticRowAdditionSupported
        {
            get { return _isAutomaticRowAdditionSupported; }
            set { _isAutomaticRowAdditionSupported = value; }
        }

        /// <summary>
        /// Gets or sets the HasAutomaticNewRow.<br />
        /// Private member: <b>_hasAutomaticNewRow</b> of type <b>bool</b>.
        /// </summary>
        [System.ComponentModel.Category("_Mapping")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Description("Indicates whether the Data Grid has a new row, that should be deleted before save")]
        public bool HasAutomaticNewRow
        {
            get { return _hasAutomaticNewRow; }
            set { _hasAutomaticNewRow = value; }
        }

        public bool IsDuringAutomaticRowAddition
        {
            get
            {
                return _isDuringAutomaticRowAddition;
            }
            set
            {
                _isDuringAutomaticRowAddition = value;
            }
        }

        public int CurrentRowForAdditionIndex
        {
            get
            {
                return _currentRowForAdditionIndex;
            }
            set
            {
                _currentRowForAdditionIndex = value;
            }
        }

        /// <summary>
        /// int.MinValue means no baseline yet; OnSizeChanged does nothing until
        /// TableStyles_CollectionChanged stores the grid width.
        /// </summary>
        private int mInitialSizeWidth = int.MinValue;

        /// <summary>
        /// Starting width per column MappingName; columns with an empty mapping name are not
        /// tracked and keep their width on resize.
        /// </summary>
        private Dictionary<string, int> mInitialColumnWidths = new Dictionary<string, int>();

        protected bool _isAutomaticRowAdditionSupported = false;
        protected bool _hasAutomaticNewRow = false;
        protected bool _isDuringAutomaticRowAddition = false;
        protected int _currentRowForAdditionIndex = 0;

        private bool mAllowDefaultSort = true;
        [System.ComponentModel.Category("_Mapping")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("When false, will ensure that no sort order can be applied to the datagrid")]
        public bool AllowDefaultSort
        {
            get { return mAllowDefaultSort; }
            set { mAllowDefaultSort = value; }
        }

        private bool _allowColumnRecalculation = true;
        [System.ComponentModel.Category("_Mapping")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("When false, will not recalculate grid column widths upon the grid resize.")]
        public bool AllowColumnRecalculation
        {
            get { return _allowColumnRecalculation; }
            set { _allowColumnRecalculation = value; }
        }

        /// <summary>
        /// This event will be triggered when the user presses the Delete key in the datagrid.  Currently, it is not possible
        /// to perform soft deletes properly unless something comes along that raises an event.  This, in turn, causes the host
        /// to save the form.  The host has been adjusted to properly mark the records as deleted in such a manner that the
        /// ReloadData call will not cause the rows to go missing.
        /// </summary>
        public event EventHandler BeforeDelete;

        /// <summary>
        /// DataGridTable
        /// </summary>
        public DataGridTable()
        {
            // This hook stays only until the first table style appears.
            this.TableStyles.CollectionChanged += new CollectionChangeEventHandler(TableStyles_CollectionChanged);
        }

        void TableStyles_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Only the first table style is tracked; the grid width at this moment becomes the
            // fixed baseline for all later scaling.
            if (this.TableStyles.Count > 0)
            {
                this.TableStyles[0].GridColumnStyles.CollectionChanged += new CollectionChangeEventHandler(GridColumnStyles_CollectionChanged);

                mInitialSizeWidth = this.Size.Width;
                this.TableStyles.CollectionChanged -= new CollectionChangeEventHandler(TableStyles_CollectionChanged);
            }
        }

        void GridColumnStyles_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Any change to the column styles captures every current width again, overwriting
            // earlier values for the same mapping name.
            BuildInitialColumnWidths();
        }

        private void BuildInitialColumnWidths()
        {
            if (this.TableStyles.Count > 0)
            {
                foreach (DataGridColumnStyle dgForeignControlColumn in this.TableStyles[0].GridColumnStyles)
                {
                    if (string.IsNullOrEmpty(dgForeignControlColumn.MappingName) == false)
                    {
                        if (mInitialColumnWidths.ContainsKey(dgForeignControlColumn.MappingName))
                        {
                            mInitialColumnWidths[dgForeignControlColumn.MappingName] = dgForeignControlColumn.Width;
                        }
                        else
                        {
                            mInitialColumnWidths.Add(dgForeignControlColumn.MappingName, dgForeignControlColumn.Width);
                        }
                    }
                }
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Exceptions from base painting are swallowed, so that paint pass simply ends early.
            try
            {
                base.OnPaint(pe);
            }
            catch
            {
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (mInitialSizeWidth != int.MinValue)
            {
                if (this.TableStyles.Count > 0)
                {
                    // The column-change handler is detached while widths are rewritten, so the
                    // scaled widths are not captured as new starting widths, and reattached
                    // afterwards.
                    this.TableStyles[0].GridColumnStyles.CollectionChanged -= new CollectionChangeEventHandler(GridColumnStyles_CollectionChanged);

                    // No scaling in the designer or when recalculation is turned off.
                    if (!ControlHelper.isDesigner(this) && AllowColumnRecalculation == true)
                    {
                        RecalculateColumnWidths();
                    }
                    this.TableStyles[0].GridColumnStyles.CollectionChanged += new CollectionChangeEventHandler(GridColumnStyles_CollectionChanged);
                }
            }

        }

        private void RecalculateColumnWidths()
        {
            foreach (DataGridColumnStyle dgForeignControlColumn in this.TableStyles[0].GridColumnStyles)
            {
                if (mInitialColumnWidths.ContainsKey(dgForeignControlColumn.MappingName))
                {
                    int initialColumnWidth = mInitialColumnWidths[dgForeignControlColumn.MappingName];
                    // Widths scale from stored starting widths, not current ones, so repeated
                    // resizes do not pile up rounding; e.g. baseline grid 400, column 100, grid
                    // now 550 gives ratio 1.375 and width floor(137.5) = 137. A baseline of 0
                    // makes the decimal division throw.
                    decimal sizeRatio = (decimal)this.Size.Width / (decimal)mInitialSizeWidth;
                    dgForeignControlColumn.Width = (int)Math.Floor(initialColumnWidth * sizeRatio);
                }
            }
        }

        private object prevDataSource = null;
        protected override void OnDataSourceChanged(EventArgs e)
        {
            // A reference check: assigning the same source again raises no DataSourceChanged, so
            // listeners such as the foreign control column do not fire.
            if (this.prevDataSource == this.DataSource)
            {
                return;
            }
            this.prevDataSource = this.DataSource;
            base.OnDataSourceChanged(e);
        }

        private bool blnAfterLayout = false;

        protected override void OnLayout(LayoutEventArgs levent)
        {
            blnAfterLayout = true;

            // Layout reaches the base only when a parent DataWindow exists and has no field-list
            // limiter; otherwise the event is dropped.
            if (GetParentDW() == null || GetParentDW().mFieldListLimiter != null)
            {
                //Reject the layout if we are not using it to modify size/position/location!
                //This is to prevent resetting the datasource to the control!
                return;
            }

            base.OnLayout(levent);
        }

        protected override void OnKeyDown(KeyEventArgs ke)
        {
            /*
             * This serves as a trap for the DataGrid pressing the Delete key, which would do funky stuff with events and everything. Since the DataGrid
             * is marked as read-only, we can just swallow the event outright and let the DataGridForeignControlColumns handle itself, which it seems to do
             * like a champ.  Sometimes, keyboard behaviors will do things a little uh, odd, but its like that sometimes.
             */
            if (ke.KeyCode == Keys.Delete)
            {
                // Delete is marked handled and never reaches the base key handling.
                ke.Handled = true;
                return;
            }
            base.OnKeyDown(ke);
        }

        /// <summary>
        /// Override the protect dialog handling of forms because this is the first
        /// event to get triggered when keydown info from the datagrid.  I would override it from the
        /// onkeydown event, but, that is too late in the deletion process, so DataGridForeignControlColumn::Edit
        /// would already have been processing when the delete key came through.  This procedure can return
        /// false to indicate that the keystream should be passed along or it can be captured here and return
        /// true to tell the control it has handled the event.
        /// </summary>
        /// <param name="keyData">Keystream codes of the key pressed.</param>
        /// <returns>False, to pass the keystream along, or true to suppress it.</returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Delete raises BeforeDelete and returns false without calling the base, so the grid's
            // own dialog-key handling never sees it.
            if (keyData == Keys.Delete)
            {
                /*
                 * We don't want to allow a forcible deletion on a grid if invoked by the user pressing the delete key.  Otherwise
                 * we will end up with the order deleted without the user having interlocked the action and interlocks or better still!
                 * Instead, we will call the BeforeDelete event which will throw the flag that something has changed and subsequently
                 * refresh the DataWindow.  THAT data window will call form.Save (probably), which will then trigger the automatic
                 * delete of data.
                 */
                if (this.BeforeDelete != null)
                {
                    // Raised with the grid as sender and null event args.
                    this.BeforeDelete(this, null);
                }

                return false;
            }

            if (keyData == Keys.Tab)
            {
                // Tab marks on the parent DataWindow that tabbing was used, then normal tab
                // handling runs.
                DataWindow dw = ControlHelper.FindParentDataWindow(this);
                if (dw != null)
                {
                    dw.mTabControlUsed = true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Qualify the processing of the keys so we don't hand off to just anything.
        /// Arrow, delete and tab keys are passed along without preview.
        /// </summary>
        /// <param name="m">The message.</param>
        /// <returns>False, to process the key (as in not suppress it) or true to suppress the stream?</returns>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            // These six key codes return false without running the base preview; every other
            // message goes through the base preview.
            if ((m.WParam.ToInt32() == 40) ||
                (m.WParam.ToInt32() == 46) ||
                (m.WParam.ToInt32() == 38) ||
                (m.WParam.ToInt32() == 37) ||
                (m.WParam.ToInt32() == 39) ||
                (m.WParam.ToInt32() == 9))
            {
                return false;
            }
            return base.ProcessKeyPreview(ref m);
        }

        private DataWindow dw = null;

        /// <summary>
        /// Used by sub-object which need to get direct access to the parent object
        /// for manipulation of underlying control state, etc.  Note - this assumes the GridTable is
        /// a child of a DW
        /// </summary>
        /// <returns></returns>
        public DataWindow GetParentDW()
        {
            // The first successful lookup is cached; a null result is looked up again on the next
            // call.
            if (dw != null) return dw;

            dw = (DataWindow)ControlHelper.FindParent(this, typeof(DataWindow));

            return dw;
        }

    }
}
