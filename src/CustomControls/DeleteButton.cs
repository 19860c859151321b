/*
 * Deletes the current row of the linked grid (the button or its grid menu entry). Rows added since
 * the load are removed, others are marked Deleted so the save sends the delete. When the row is an SPS, its SPS_ID is kept in
 * SelectedDeletedSPS_ID for the SPS summary table, which deletes the SPS items with it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// Button that deletes the current row of the grid it is linked to.
    /// </summary>
    [ToolboxBitmap(typeof(Button))]
    public class DeleteButton : GridButtonBase
    {
        /// <summary>
        /// SPS_ID of the SPS row deleted last through a delete button.
        /// </summary>
        public static decimal SelectedDeletedSPS_ID = -1;

        public DeleteButton()
        {
            EventHelper.RegisterEvent(this, "Click", new EventHandler(DeleteButton_Click));
        }

        protected virtual void DeleteButton_Click(object sender, EventArgs e)
        {
            if (mLinkedDataGrid == null || mLinkedDataGrid.DataSource == null || !Enabled)
            {
                return;
            }
            CurrencyManager cm = (CurrencyManager)mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource];
            if (cm.Position < 0 || cm.Position >= cm.Count)
            {
                return;
            }
            cm.EndCurrentEdit();
            DataRow row = ((DataRowView)cm.Current).Row;
            if (row.Table.TableName == "SPS" && row.Table.Columns.Contains("SPS_ID"))
            {
                SelectedDeletedSPS_ID = Convert.ToDecimal(row["SPS_ID"]);
            }
            DataGridTable dgt = mLinkedDataGrid as DataGridTable;
            if (dgt != null && dgt.HasAutomaticNewRow && cm.Position == cm.Count - 1)
            {
                dgt.HasAutomaticNewRow = false;
            }
            if (row.RowState == DataRowState.Added)
            {
                row.Table.Rows.Remove(row);
            }
            else
            {
                row.Delete();
            }
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            if (dw != null)
            {
                dw.FireChangesMadeEvent(mLinkedDataGrid);
                dw.LoadFilterDependentControls(mLinkedDataGrid);
            }
        }

        /// <summary>
        /// Deletes the scanned documents attached to an SPS, in both the document and list sets.
        /// </summary>
        public static void DeleteScanDocuments(decimal spsId, ScanDocumentDetail scanDocumentDetail, ScanDocumentList scanDocumentList)
        {
            foreach (DataSet ds in new DataSet[] { scanDocumentDetail, scanDocumentList })
            {
                if (ds == null)
                {
                    continue;
                }
                foreach (DataTable table in ds.Tables)
                {
                    if (!table.Columns.Contains("SPS_ID"))
                    {
                        continue;
                    }
                    foreach (DataRow row in table.Select("SPS_ID = " + spsId, "", DataViewRowState.CurrentRows))
                    {
                        row.Delete();
                    }
                }
            }
        }
    }
}
