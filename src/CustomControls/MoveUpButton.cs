/*
 * Moves the selected row of a linked grid up or down by editing a sequence column rather than the
 * rows themselves. On grid load, header sorting is turned off and the bound DataView is sorted on
 * SeqField. A click renumbers the rows, swaps the selected row's value with its neighbour's so the
 * sorted view reorders them, then moves the current position to follow.
 */
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Logging;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// UpDown is the up down move button.  That wold be used to tag a grid object that will move the selected item in a child grid 
    /// up or down.  This control should only be used with a control that has a DISPLAY_SORT_ORDER or a SEQUENCE_ID field.
    /// </summary>
    [ToolboxBitmap(typeof(Button))]
    public class MoveUpButton : GridButtonBase
    {     
        bool mReverseSeqOrder = false;
        [Category("_MainConfig")]
        [Description("By default the data in the up/down's grid is sorted assending, if you want them sorted desending change this to true.")]
        public virtual bool ReverseSeqOrder
        {
            get { return mReverseSeqOrder; }
            set { mReverseSeqOrder = value; }
        }
        string mSeqField = "DISPLAY_SORT_ORDER";
        [Category("_MainConfig")]
        public virtual string SeqField
        {
            get { return mSeqField; }
            set { mSeqField = value; }
        }
        /// <summary>
        /// This is the row offset applied per click: -1 moves toward the top of the view.
        /// </summary>
        internal int mStep = -1;
        public MoveUpButton()
            : base()
        {
            InitializeComponent();
            Text = "";
            EventHelper.RegisterEvent(this, "Click", new EventHandler(MoveUpButton_Click));
            EventHelper.RegisterEvent(this, "LinkedDataGridLoaded", new EventHandler(MoveUpButton_LinkedDataGridLoaded));
        }
        /// <summary>
        /// Header sorting is turned off so the sequence field is the only order. The
        /// DataSourceChanged hook and the direct call apply that sort to the current data source
        /// and to any later one.
        /// </summary>
        void MoveUpButton_LinkedDataGridLoaded(object sender, EventArgs e)
        {
            if (mLinkedDataGrid.TableStyles.Count > 0)
                mLinkedDataGrid.TableStyles[0].AllowSorting = false;
            EventHelper.RegisterEvent(mLinkedDataGrid, "DataSourceChanged", new EventHandler(mLinkedDataGrid_DataSourceChanged));
            mLinkedDataGrid_DataSourceChanged(null, null);
        }
        void mLinkedDataGrid_DataSourceChanged(object sender, EventArgs e)
        {
            if (mLinkedDataGrid.DataSource != null)
            {
                DataTable tbl = (mLinkedDataGrid.DataSource as DataView).Table;
                bool allowSort = true;
                // A DataGridTable with AllowDefaultSort off keeps its own order and also
                // suppresses the designer error below.
                if (mLinkedDataGrid is DataGridTable && !((DataGridTable)mLinkedDataGrid).AllowDefaultSort)
                    allowSort = false;
                if (tbl.Columns.Contains(SeqField) && allowSort)
                {
                    CurrencyManager cm = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;
                    if (ReverseSeqOrder)
                    {
                        (cm.List as DataView).Sort = SeqField + " DESC";
                    }
                    else
                    {
                        (cm.List as DataView).Sort = SeqField + " ASC";
                    }
                }
                else if (allowSort)
                {
                    DataWindow dw = ControlHelper.FindParentDataWindow(this);
                    using (Form owner = new Form() { TopMost = true })
                        MessageBox.Show(owner,
                            string.Format("Designer Error: " + Name + " button is invalid, Move Up/Down buttons only work on tables that have a SEQUENCE_ID column in the dw '{0}'", dw.Name), "Vue RIS");
                }
            }
        }

        /// <summary>
        /// This flag is shared by all instances and is true only while MoveSelection rewrites
        /// sequence values. The finally block resets it even on the early returns.
        /// </summary>
        static public bool InMoveCode = false;

        void MoveUpButton_Click(object sender, EventArgs e)
        {
            Logger.Log(102116M);
            if (mLinkedDataGrid.TableStyles.Count > 0)
                mLinkedDataGrid.TableStyles[0].AllowSorting = false;
            MoveSelection(mStep);
        }

        void MoveSelection(int step)
        {
            // With a descending view the on-screen direction is inverted, so the offset is
            // negated.
            if (ReverseSeqOrder)
                step = step * -1;
            DataRow r2 = null;
            object r1Orginal = 0;
            int r1Position = 0;
            InMoveCode = true;
            try
            {
                if (mLinkedDataGrid.DataSource == null)
                    return;
                CurrencyManager cm = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;
                if (cm == null || cm.List.Count == 0)
                    return;
                r1Position = cm.Position;
                // A move past either end becomes a swap of the row with itself. For example, at
                // position 0 with step -1, step becomes 0 and nothing moves.
                if (
                    !(cm.Position >= 0 && cm.Position + step >= 0) ||
                    !(cm.Position + step < cm.Count))
                    step = 0;
                //I need all the rows in order to renumber the sequences so I can get the first row sequence to lead things off.
                List<DataRow> l = new List<DataRow>();
                // Rows are copied out first because, with the view sorted on SeqField, each write
                // below can reorder theView mid-loop.
                DataView theView = (DataView)cm.List;
                for (int i = 0; i < cm.Count; i++)
                    l.Add(theView[i].Row);
                
                int lastGoodSeq = 0;
                // Every row is renumbered 1..n in the current view order, so gaps or duplicates in
                // the stored values are gone before the swap.
                foreach (DataRow r in l)
                {
                    r[SeqField] = ++lastGoodSeq;
                }
                //ok all of our sequences are set now.  Lets get ours going.
                DataRowView tempSelectedRow = cm.List[r1Position] as DataRowView;
                DataRow r1 = tempSelectedRow.Row;
                object r1orginal = r1[SeqField];
                DataRowView tempOtherRow = cm.List[r1Position + step] as DataRowView;
                r2 = tempOtherRow.Row;
                object r2orginal = r2[SeqField];



                // Example: the row at position 2 of 5 moves up. After renumbering, r1 holds 3 and
                // r2 holds 2. r2 is parked at long.MinValue, then r1 gets 2 and r2 gets 3, so the
                // two rows never share a value mid-swap.
                r2[SeqField] = long.MinValue;
                r1[SeqField] = r2orginal;
                r2[SeqField] = r1orginal;
                



            }
            finally
            {
                InMoveCode = false;
            }
            // This is reached only when the try block did not return early; the selection follows
            // the moved row to its new index.
            mLinkedDataGrid.Select(r1Position + step);
            CurrencyManager cm2 = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;
            cm2.Position = r1Position + step;
        }



        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MoveUpButton));
            this.SuspendLayout();
            // 
            // MoveUpButton
            // 
            this.Image = ((global::System.Drawing.Image)(resources.GetObject("$this.Image")));
            this.ResumeLayout(false);

        }
    }
}
