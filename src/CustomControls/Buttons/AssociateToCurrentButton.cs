/*
 * Enables a grid button only while its linked grid has a current row, and on click opens a popup
 * that associates the selected imported study with a reviewed study. When the base class raises
 * LinkedDataGridLoaded, the button subscribes to the grid's DataSourceChanged. Each data source
 * change stores the grid's CurrencyManager and subscribes to its PositionChanged, which toggles
 * both the button and its toolstrip item. The click handler re-reads the current row and checks
 * that the imported row has a performed date and study code. It also checks that the
 * reviewed-study table has at least one usable row before showing the dialog.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.ControlIntercept;
using System.ComponentModel.Design.Serialization;



using log4net;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    public class AssociateToCurrentButton : GridButtonBase
    {
        #region Attributes
        public static readonly ILog Logger =
			Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("DataWindowBase.AssociateToCurrent");
        /// <summary>
        /// CurrencyManager of the linked grid's current data source; it is replaced on every
        /// non-null data source change.
        /// </summary>
        private CurrencyManager mCm = null;
        #endregion
        #region Constructors
        public AssociateToCurrentButton()
        {
            if (Logger.IsDebugEnabled) Logger.Debug(String.Format("AssociateToCurrentButton c'tor"));
            // Grid-specific wiring waits for LinkedDataGridLoaded, because the handler below
            // dereferences mLinkedDataGrid.
            EventHelper.RegisterEvent(this, "LinkedDataGridLoaded", new EventHandler(AssociateToCurrentButton_LinkedDataGridLoaded));
            EventHelper.RegisterEvent(this, "Click", new EventHandler(AssociateToCurrentButton_Click));
        }
        #endregion
        #region Event Handlers

        private void AssociateToCurrentButton_LinkedDataGridLoaded(object sender, EventArgs e)
        {
            if (Logger.IsDebugEnabled) Logger.Debug(String.Format("AssociateToCurrentButton AssociateToCurrentButton_LinkedDataGridLoaded"));
            EventHelper.RegisterEvent(mLinkedDataGrid,"DataSourceChanged", new EventHandler(mLinkedDataGrid_DataSourceChanged));
            if (mLinkedDataGrid.DataSource != null)
            {
                // A data source set before this subscription raised no event here, so the handler
                // is run directly; it never reads sender or e.
                mLinkedDataGrid_DataSourceChanged(null, null);
            }
        }
        private void AssociateToCurrentButton_Click(object sender, EventArgs e)
        {
            if (Logger.IsDebugEnabled) Logger.Debug(String.Format("AssociateToCurrentButton AssociateToCurrentButton_Click"));
            CurrencyManager cm = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;
            // Position -1 means the list has no current row, so there is nothing to associate.
            if (cm == null || cm.Position == -1)
                return;
            // Current is a DataRowView; rows of any other table cast to null, and the next check
            // returns on them.
            OrderDetail.IMPORTED_STUDYRow importDR =
            (cm.Current as DataRowView).Row as OrderDetail.IMPORTED_STUDYRow;
            if (importDR == null)
                return;
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            // The parent data window's dataset stored under the key "OrderDetail" supplies the
            // REVIEWED_STUDY candidates for the popup.
            OrderDetail dataSet = (OrderDetail)dw.mHashDataSets["OrderDetail"];
            // The imported row is checked first, so its message wins when both checks fail.
            if (!ValidImportStudy(importDR))
                MessageBoxCS.Show("Fill Date/Time and choose Study before associating this Study", true);
            else if (!ValidReviewStudies(dataSet.REVIEWED_STUDY))
                MessageBoxCS.Show("No current studies to select from", true);
            else
            {
                AssociateToCurrentStudyPopup frm =
                    new AssociateToCurrentStudyPopup(dataSet.REVIEWED_STUDY, importDR);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Counts rows that are not deleted and have SPS_CODE_KEY set. Example: three rows, one
        /// deleted and one with a null code, give counter 1 and return true. Deleted rows are
        /// skipped before IsNull, because reading a deleted row's current values throws.
        /// </summary>
        private bool ValidReviewStudies(OrderDetail.REVIEWED_STUDYDataTable reviewStudies)
        {
            if (Logger.IsDebugEnabled) Logger.Debug(String.Format("AssociateToCurrentButton ValidReviewStudies"));
            int counter=0;
            foreach (OrderDetail.REVIEWED_STUDYRow reviewDR in reviewStudies)
            {
                if (reviewDR.RowState == DataRowState.Deleted)
                    continue;
                if (reviewDR.IsNull("SPS_CODE_KEY"))  
                    continue;
                counter++;
            }
            return counter > 0;

        }

        /// <summary>
        /// Returns false when either PERFORMED_DATE or SPS_CODE_KEY is null; those are the fields
        /// the association message asks the user to fill.
        /// </summary>
        private bool ValidImportStudy(OrderDetail.IMPORTED_STUDYRow importedDR)
        {
            if (Logger.IsDebugEnabled) Logger.Debug(String.Format("AssociateToCurrentButton ValidImportStudy"));
            OrderDetail.IMPORTED_STUDYDataTable importDT = (importedDR).Table as OrderDetail.IMPORTED_STUDYDataTable;
            if (importedDR == null||
                importedDR.IsNull(importDT.PERFORMED_DATEColumn)||
                importedDR.IsNull(importDT.SPS_CODE_KEYColumn))
                return false;
            return true;
        }

        private void mLinkedDataGrid_DataSourceChanged(object sender, EventArgs e)
        {
            if (Logger.IsDebugEnabled) Logger.Debug(String.Format("AssociateToCurrentButton mLinkedDataGrid_DataSourceChanged"));
            // A null source keeps the previous manager and enabled state unchanged.
            if (mLinkedDataGrid.DataSource == null)
                return;

            CurrencyManager newCm = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;

            EventHelper.UnRegisterEvent("PositionChanged", this);

            mCm = newCm;

            // Sets the initial state from the row count, because PositionChanged fires only when
            // the position later moves.
            this.Enabled = (mCm.Count > 0);

            EventHelper.RegisterEvent(mCm, "PositionChanged", new EventHandler(cm_PositionChanged));

        }
        private void cm_PositionChanged(object sender, System.EventArgs e)
        {
            if (Logger.IsDebugEnabled) Logger.Debug(String.Format("AssociateToCurrentButton cm_PositionChanged"));
            CurrencyManager cm = sender as CurrencyManager;

            DataWindow dw = ControlHelper.FindParentDataWindow(this);

            // A negative position (-1) means no current row, so both the button and its toolstrip
            // item are disabled.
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
    }
}
