/*
 * Adds a record to the linked grid, prefilled with chosen column values from the grid's current
 * row, and then runs the inherited add handling. When the linked grid loads, the button subscribes
 * to the grid's DataSourceChanged event. Each new data source supplies a CurrencyManager, whose
 * PositionChanged event turns the button and its tool strip item on or off. On click, the values
 * of ColumnsToCopy are read from the current row into keyValues before the base click handler
 * runs.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// Button that will clone the existing row in the association grid.
    /// </summary>
    [ToolboxBitmap(typeof(Button))]
    public class CloneButton : AddButton
    {


        #region properties
        /// <summary>
        /// Array of the names of columns to copy from the clone source record.
        /// </summary>
        [Category("_MainConfig")]
        [Description("ColumnsToCopy")]
        public string[] ColumnsToCopy
        {
            get { return mColsToCopy; }
            set { mColsToCopy = value; }
        }
        /// <summary>
        /// The empty array default keeps the copy loop from meeting null, so by default nothing is
        /// copied.
        /// </summary>
        private string[] mColsToCopy = new string[0];
        #endregion


        #region fields
        private CurrencyManager mCm = null;
        private bool blnFirstClick = true;

        #endregion


        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CloneButton()
        {
            InitializeComponent();

            EventHelper.RegisterEvent(this, "Click", new EventHandler(AddButton_Click));
            LinkedDataGridLoaded += new EventHandler(Button_LinkedDataGridLoaded);
        }
        #endregion


        #region event handlers
        /// <summary>
        /// LinkedDataGridLoaded event handler.
        /// </summary>
        private void Button_LinkedDataGridLoaded(object sender, EventArgs e)
        {
           EventHelper.RegisterEvent(mLinkedDataGrid, "DataSourceChanged", new EventHandler(mLinkedDataGrid_DataSourceChanged));
            if (mLinkedDataGrid.DataSource != null)
            {
                // A source bound before the grid loaded raises no DataSourceChanged, so the
                // handler is called directly to pick up its CurrencyManager.
                mLinkedDataGrid_DataSourceChanged(null, null);
            }
        }
        /// <summary>
        /// mLinkedDataGrid.DataSourceChanged event handler.
        /// </summary>
        private void mLinkedDataGrid_DataSourceChanged(object sender, EventArgs e)
        {
            if (mLinkedDataGrid.DataSource == null)
            {
                return;
            }

            CurrencyManager cm = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;

            EventHelper.UnRegisterEvent("PositionChanged", this);

            mCm = cm;

            // An empty source has Count 0, so the button starts disabled until rows exist.
            this.Enabled = mCm.Count > 0;
            EventHelper.RegisterEvent(mCm, "PositionChanged", new EventHandler(cm_PositionChanged));
        }

        /// <summary>
        /// CurrencyManager.PositionChanged event handler.
        /// </summary>
        private void cm_PositionChanged(object sender, EventArgs e)
        {
            CurrencyManager cm = sender as CurrencyManager;

            DataWindow dw = ControlHelper.FindParentDataWindow(this);

            // The position is -1 when the list has no current row.
            if (cm.Position < 0)
            {
                this.Enabled = false;
                mToolStripItem.Enabled = false;
            }
            else
            {
                this.Enabled = true;
                mToolStripItem.Enabled = true;
              
            }
        }
        #endregion


        #region methods
        /// <summary>
        /// AddButton.Click event handler.
        /// </summary>
        protected override void AddButton_Click(object sender, EventArgs e)
        {
            DataWindow dw = DWHelpers.ControlHelper.FindParentDataWindow(this);

            CurrencyManager cm =
                mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;

            // prevent an exception if the grid is empty
            if (cm.Position == -1) return;

           // The cast requires the grid to be bound to a DataView, or to a DataTable, whose
           // currency manager lists a DataView.
           DataView v = (DataView)cm.List;
            DataRowView rv = v[cm.Position];
            DataRow r = rv.Row;

            keyValues = new Dictionary<string, object>();
            // Names missing from the table are skipped: with {"A","Z"} and no column Z, only A is
            // copied.
            foreach (string s in ColumnsToCopy)
            {
                if (r.Table.Columns.Contains(s))
                {
                    keyValues[s] = r[s];
                }
            }

            // keyValues is filled before this call, so the base handler runs with the copied
            // values already set.
            base.AddButton_Click(sender, e);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
