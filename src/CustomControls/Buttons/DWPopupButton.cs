/*
 * Opens a modal DataWindowDialog showing another data window, either filtered to the row selected
 * in a linked grid or showing the parent's core data sets. Once the linked grid is loaded, the
 * button follows that grid's CurrencyManager so it is enabled only while a row is current, and a
 * double-click on the grid acts as a click. On OK, a linked popup merges its edited copy back into
 * the parent's matching data set and applies the deletions the dialog recorded, while an unlinked
 * popup raises the parent's changes event and calls LoadData. Afterwards each grid's saved current
 * row is reapplied and the parent is validated.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using System.ComponentModel;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Infragistics.Win;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using System.Windows.Forms.Integration;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    /// <summary>
    /// Popup data window buttons are linked to a data grid if it has a
    /// link on its LinkedDataGrid parameter. It will be Enabled only if
    /// the grid has a selected row. The popup data window will be filtered
    /// to only show the child of the selected parent row.
    /// 
    /// Popup data window buttons not linked to a data grid are always enabled
    /// and display all the records which may be saved back to the parent data 
    /// window.
    /// </summary>
    public class DWPopupButton : GridButtonBase
    {		
		/// <summary>
		/// Every click opens the dialog with its Cancel button kept; the grid-specific handlers are
		/// attached later, in grd_LinkedDataGridLoaded, which is registered here through
		/// EventHelper under the name LinkedDataGridLoaded.
		/// </summary>
		public DWPopupButton()
        {
            Click += new EventHandler(PopupDataWindow_Click);

            EventHelper.RegisterEvent(this, "LinkedDataGridLoaded", 
                new EventHandler(grd_LinkedDataGridLoaded));
        }

        /// <summary>
        /// Attaches the double-click and DataSourceChanged handlers to the linked grid. If the grid
        /// already has a data source, the DataSourceChanged logic runs at once, so the enabled
        /// state and position tracking are set up without waiting for a later change.
        /// </summary>
        private void grd_LinkedDataGridLoaded(object sender, EventArgs e)
        {
            mLinkedDataGrid.DoubleClick += 
                new EventHandler(mLinkedDataGrid_DoubleClick);
            EventHelper.RegisterEvent(mLinkedDataGrid, "DataSourceChanged",
                new EventHandler(mLinkedDataGrid_DataSourceChanged));

            if (mLinkedDataGrid.DataSource != null)
            {
                mLinkedDataGrid_DataSourceChanged(null, null);
            }
        }

        /// <summary>
        /// Moves position tracking to the CurrencyManager of the grid's current data source. A null
        /// data source returns early and leaves the previous manager and enabled state as they
        /// were.
        /// </summary>
        private void mLinkedDataGrid_DataSourceChanged(object sender, EventArgs e)
        {
            if (mLinkedDataGrid.DataSource == null)
            {
                return;
            }

            CurrencyManager cmPopup = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;

            // The earlier PositionChanged registration is dropped through EventHelper before mCm
            // is replaced and a new registration is made.
            EventHelper.UnRegisterEvent("PositionChanged", this);
            mCm = cmPopup;

            // An empty list disables the button straight away. For example, a data source with
            // zero rows gives Count 0 and Enabled false until a later position change turns it on.
            Enabled = mCm.Count > 0;

            EventHelper.RegisterEvent(mCm, "PositionChanged",
                new EventHandler(cm_PositionChanged));
        }

        /// <summary>
        /// Keeps the button and mToolStripItem enabled together, and only while the manager has a
        /// current row. Position is -1 when nothing is current.
        /// </summary>
        private void cm_PositionChanged(object sender, EventArgs e)
        {
            CurrencyManager cm = sender as CurrencyManager;
            if (cm.Position < 0)
            {
                Enabled = false;
                mToolStripItem.Enabled = false;
            }
            else
            {
                Enabled = true;
                mToolStripItem.Enabled = true;
            }
        }

        /// <summary>
        /// A double-click on the grid goes through PerformClick, so it passes the same no-selection
        /// check as a button click.
        /// </summary>
        private void mLinkedDataGrid_DoubleClick(object sender, EventArgs e)
        {
            PerformClick();
        }

        /// <summary>
        /// Opens the popup with its Cancel button removed. The EventArgs passed on to BeforePopup
        /// is null here.
        /// </summary>
        public void ShowDialogOnDataWindowLoad(object sender)
        {
            PopupDataWindow_Click(sender, null, true);
        }

        /// <summary>
        /// Raised before the popup dialog is shown.
        /// </summary>
        public event EventHandler BeforePopup;

        string mDataWindowName = "";
        /// <summary>
        /// Required. Name of the data window to display in the popup.
        /// </summary>
        [Category("_MainConfig")]
        [TypeConverterAttribute(typeof(DataWindowListConverter))]
        [Description("Name of the data window to display in the popup")]
        public string DataWindowName
        {
            get { return mDataWindowName; }
            set { mDataWindowName = value; }
        }

        /// <summary>
        /// When false, the dialog's Cancel button is hidden, OK is moved into Cancel's place and
        /// the dialog's close button is disabled.
        /// </summary>
        bool _btnCancelVisible = true;
        public bool BtnCancelVisible
        {
            get { return _btnCancelVisible; }
            set { _btnCancelVisible = value; }
        }

        string mPopupTitle = "";

        /// <summary>
        /// Required. Title to display at the top of the popup dialog box.
        /// </summary>
        [Category("_MainConfig")]
        [Description("Display title for the popup dialog box")]
        public string PopupTitle
        {
            get { return mPopupTitle; }
            set { mPopupTitle = value; }
        }

        string mLinkedSessionParameter = "";
        /// <summary>
        /// Optional: The linked popup will be displayed on the parent data window
        /// load if the session parameter is not set.
        /// eg. "PRINT_COUNT"
        /// </summary>
        [Category("_MainConfig")]
        [Description("The linked popup will be displayed when the data window loads if the specified session parameter isn't set.")]
        public string LinkedSessionParameter
        {
            get { return mLinkedSessionParameter; }
            set { mLinkedSessionParameter = value; }
        }

        protected virtual void PopupDataWindow_Click(object sender, EventArgs e)
        {
            PopupDataWindow_Click(sender, e, false);
        }

        /// <summary>
        /// CurrencyManager of the linked grid's data source, replaced in
        /// mLinkedDataGrid_DataSourceChanged. The click handler reads the manager again from the
        /// grid rather than using this field.
        /// </summary>
        CurrencyManager mCm = null;
        /// <summary>
        /// BeforePopup is raised first, even when the method later returns early because no row is
        /// selected.
        /// </summary>
        protected virtual void PopupDataWindow_Click(object sender, EventArgs e, bool removeCancelButton)
        {
            if (BeforePopup != null) BeforePopup(sender, e);

            DataWindowDialog dwDialog = new DataWindowDialog();

            if (removeCancelButton)
            {
                dwDialog.RemoveCancelButton();
            }

            dwDialog.BtnCancel.Visible = BtnCancelVisible;
            if (!BtnCancelVisible)
            {
                dwDialog.BtnOK.Location = dwDialog.BtnCancel.Location;
                dwDialog.disableCloseButton();
            }
            dwDialog.Text = PopupTitle;
            dwDialog.StartPosition = FormStartPosition.CenterParent;

            dwDialog.DataWindowName = DataWindowName;
            DataWindow parentDataWindow = ControlHelper.FindParentDataWindow(this);

            // Records each parent grid's current row index so the selection can be reapplied after
            // the dialog closes and merging or reloading has moved it.
            Dictionary<System.Windows.Forms.DataGrid, int> dicGridCurrRow = new Dictionary<System.Windows.Forms.DataGrid, int>();
            List<DataSet> dsTempList = new List<DataSet>();
            // Holds the filtered copy built for a linked popup, so the finally block can detach
            // its listeners and dispose it.
            DataSet tempSubds = null;
            if (mLinkedDataGrid != null)
            {

                System.Windows.Forms.DataGrid dg;
                foreach (Control ctrl in ControlHelper.GetControls(parentDataWindow))
                {
                    if (ctrl is System.Windows.Forms.DataGrid)
                    {
                        dg = (System.Windows.Forms.DataGrid)ctrl;
                        if (dg.CurrentRowIndex >= -1)
                        {
                            dicGridCurrRow[dg] = dg.CurrentRowIndex;
                        }
                    }
                }

                CurrencyManager cmPopup = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;

                // With no manager or no current row (Position -1), the dialog is disposed and
                // nothing is shown. On this path the saved grid rows are not reapplied and
                // DoValidation does not run.
                if (cmPopup == null || cmPopup.Position == -1)
                {
                    // Note: If there's no selected row a popup dw will not
                    // display.
                    dwDialog.Dispose();
                    return;
                }

                DataRow selectedParentRow = (cmPopup.Current as DataRowView).Row;
                // Builds a copy of the parent's data set that holds only the data related to the
                // selected row. It is null when the row can't be found in the parent.
                DataSet appendDS = GetCopyOfDataSetFilteredBySelRow(parentDataWindow, selectedParentRow);
                CustomViewFactory.PopulateCustomViews(appendDS);
                tempSubds = appendDS;
                if (appendDS == null)
                {
                    dwDialog.Dispose();
                    return;
                }
                dsTempList.Add(appendDS);
            }
            else
            { // unlinked
              // Normal use will have all but the "CORE" data sets removed.
                foreach (DataSet ds in parentDataWindow.mHashDataSets.Values)
                {
                    if (parentDataWindow.mHashDataSets.IsCoreDS(ds.DataSetName, ds.Tables[0].TableName))
                    {
                        dsTempList.Add(ds);
                    }
                }
                dwDialog.LinkedToGrid = false;
            }

            // If the hash of datasets contains any datasets other than the
            // ones displayed in this popup then the UI behaves strangely.
            // A better fix would be to clone and trim the hash beforehand or
            // ensure the data window is designed well.
            dwDialog.mData = dsTempList;
            dwDialog.InitDW();

            try
            {
            // Changes are applied only when the dialog returns OK. Any other result goes straight
            // to cleanup.
            if (dwDialog.ShowDialog() == DialogResult.OK)
            {
                if (mLinkedDataGrid != null)
                {
                    foreach(DataSet dsTemp in dwDialog.mData)
                    {
                        if(parentDataWindow.mHashDataSets.Contains(dsTemp.DataSetName))
                        {
                            // The copy's listeners are removed and its custom-view tables dropped
                            // before the merge, so Merge doesn't add those view tables to the
                            // parent as ordinary tables.
                            CustomViewFactory.RemoveListners(dsTemp);
                            foreach (DSCustomView view in CustomViewFactory.GetCustomViews(dsTemp))
                            {
                                if (dsTemp.Tables.Contains(view.GetTableName()))
                                    dsTemp.Tables.Remove(view.GetTableName());
                            }
                            // The parent's listeners stay disabled during the merge and deletions,
                            // and the finally block re-enables them even if Merge throws.
                            CustomViewFactory.DisableListners((DataSet)parentDataWindow.mHashDataSets[dsTemp.DataSetName]);
                            try
                            {
                                DataSet parentDS = ((DataSet)parentDataWindow.mHashDataSets[dsTemp.DataSetName]);
                                parentDS.Merge(dsTemp);
                                List<DataRow> deleteRowList = new List<DataRow>();
                                // DeletedRowsInfo maps table names to the key values of rows
                                // deleted in the dialog. A parent row is queued for deletion when
                                // Rows.Find locates it in the parent but finds no row with that
                                // key in the popup copy. Example: key {5} is absent from dsTemp
                                // but present in the parent, so that parent row is deleted.
                                foreach (string tableName in dwDialog.DeletedRowsInfo.Keys)
                                {
                                    List<object[]> keys = dwDialog.DeletedRowsInfo[tableName];
                                    foreach (object[] cols in keys)
                                    {
                                        if (dsTemp.Tables.Contains(tableName) && parentDS.Tables.Contains(tableName))
                                        {
                                            DataRow inPopUpDataSet = dsTemp.Tables[tableName].Rows.Find(cols);
                                            Boolean notInPopUpDataSet = inPopUpDataSet != null;
                                            DataRow inParentDataSet = parentDS.Tables[tableName].Rows.Find(cols);
                                            if (inParentDataSet != null && !notInPopUpDataSet)
                                            {
                                                deleteRowList.Add(inParentDataSet);
                                            }
                                        }
                                    }
                                }
                                // Constraints are off while rows are deleted. Turning them back on
                                // checks the whole data set and throws if a constraint is broken.
                                parentDS.EnforceConstraints = false;
                                foreach (DataRow rowToDelete in deleteRowList)
                                {
                                    // Rows already marked deleted are skipped, since calling
                                    // Delete on them again throws.
                                    if(rowToDelete.RowState != DataRowState.Deleted)
                                        rowToDelete.Delete();
                                }
                                parentDS.EnforceConstraints = true;

                            }
                            finally
                            {
                                CustomViewFactory.EnableListners((DataSet)parentDataWindow.mHashDataSets[dsTemp.DataSetName]);
                            }
                            
                        }
                    }

                }
                else
                {
                    // An unlinked popup edited the parent's own data sets, so the parent reports
                    // changes and then reloads.
                    parentDataWindow.FireChangesMadeEvent(this);
                    parentDataWindow.LoadData();
                }
            }
            }
            finally
            {
            if (dwDialog != null)
                dwDialog.Dispose();

            if (tempSubds != null)
            {
                CustomViewFactory.RemoveListners(tempSubds);
                tempSubds.Dispose();

            }
            }
            // For each saved grid, clears its current selection, selects the old index again,
            // moves its currency manager back and passes the new position to the parent's linked
            // table. Failures, such as an index beyond the grid's new row count, are swallowed so
            // the other grids are still handled.
            for (int i = 0; i < dicGridCurrRow.Count; i++)
            {
                foreach (System.Windows.Forms.DataGrid dg in dicGridCurrRow.Keys)
                {
                    if (dg.CurrentRowIndex > -1)
                    {
                        dg.UnSelect(dg.CurrentRowIndex);
                    }
                    try
                    {
                        dg.Select(dicGridCurrRow[dg]);
                        CurrencyManager cm = dg.BindingContext[dg.DataSource] as CurrencyManager;
                        cm.Position = dicGridCurrRow[dg];
                        parentDataWindow.mLinkedDataTable.bmb_PositionChanged(cm, null);
                    }
                    catch
                    { }
                }
            }
            // Runs after every dialog that was shown, whether or not it ended with OK.
            parentDataWindow.DoValidation();
        }


        /// <summary>
        /// Finds the row in the parent's data set that matches drSel, then has the data store fill
        /// an empty clone of that data set with data related to it. Returns null when no row
        /// matches.
        /// </summary>
        protected DataSet GetCopyOfDataSetFilteredBySelRow(DataWindow dw, DataRow drSel)
        {
            DataSet dsFull = dw.GetDataSet(drSel.Table.DataSet.DataSetName);
            DataRow drWork = null;
            DataSet dsFilt = dsFull.Clone();

            // Rows are matched on the primary key, or on every column when the table has no key.
            // Example: with key {ID}, a drSel with ID 7 matches the first non-deleted row whose ID
            // equals 7.
            DataColumn[] colPKs = dsFull.Tables[drSel.Table.TableName].PrimaryKey;
            if (colPKs == null || colPKs.Length == 0)
            {
                List<DataColumn> lstCol = new List<DataColumn>();
                foreach (DataColumn tk in dsFull.Tables[drSel.Table.TableName].Columns)
                {
                    lstCol.Add(tk);
                }
                colPKs = lstCol.ToArray();
            }
            foreach (DataRow d in dsFull.Tables[drSel.Table.TableName].Rows)
            {
                // Deleted rows, whose current values can't be read, are skipped, and so are
                // detached rows.
                if (d.RowState == DataRowState.Deleted || d.RowState == DataRowState.Detached)
                    continue;
                bool bMatch = true;
                foreach (DataColumn c in colPKs)
                {
                    if (!d[c.ColumnName].Equals(drSel[c.ColumnName]))
                    {
                        bMatch = false;
                        break;
                    }
                }
                if (bMatch) { drWork = d; break; }
            }

            if (drWork == null) return null;
            // The fill starts from drWork, the parent's own row, rather than from drSel.
            Datastore.RISDataStore.getInstance().getParentRelatedData(dsFilt, drWork, null);

            return dsFilt;
        }

    }
}
