/*
 * Edits the procedure codes of the linked grid's SPSDetail in the procedure code picker: the
 * picker gets the data set (PickerDataConverter.Populate), and on OK merges its choices back
 * (MergeChanges through GetSPSDetail), after which the data window is told of the change and the
 * grid is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// Button that opens the procedure code picker on the SPSDetail of its grid.
    /// </summary>
    [ToolboxBitmap(typeof(Button))]
    public class ProcedureCodeEdit : GridButtonBase
    {
        /// <summary>
        /// RP and SPS codes without series added by the last picker merge.
        /// </summary>
        public static List<decimal> lstAddedNonSeriesRP = new List<decimal>();
        public static List<decimal> lstAddedNonSeriesSPS = new List<decimal>();

        /// <summary>
        /// Inactive SPS codes already chosen, kept listed in the picker; cleared on each load.
        /// </summary>
        public List<decimal> SelectedInactiveSPSCodeKeys = new List<decimal>();

        public ProcedureCodeEdit()
        {
            EventHelper.RegisterEvent(this, "Click", new EventHandler(ProcedureCodeEdit_Click));
        }

        private void ProcedureCodeEdit_Click(object sender, EventArgs e)
        {
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            SPSDetail spsDetail = null;
            DataView view = mLinkedDataGrid == null ? null : mLinkedDataGrid.DataSource as DataView;
            if (view != null)
            {
                spsDetail = view.Table.DataSet as SPSDetail;
            }
            if (spsDetail == null && dw != null)
            {
                spsDetail = dw.GetDataSet("SPSDetail") as SPSDetail;
            }
            if (spsDetail == null)
            {
                return;
            }
            using (Form frm = new Form())
            {
                ProcedureCodePickerCtr picker = new ProcedureCodePickerCtr();
                picker.Dock = DockStyle.Fill;
                picker.SelectedInactiveSPSCodeKeys = SelectedInactiveSPSCodeKeys;
                picker.SetSPSDetail(spsDetail);
                Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                frm.Controls.Add(picker);
                frm.Controls.Add(buttons);
                frm.AcceptButton = ok;
                frm.CancelButton = cancel;
                frm.Text = Text;
                frm.Size = new Size(800, 600);
                frm.StartPosition = FormStartPosition.CenterParent;
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                picker.GetSPSDetail(true);
                SelectedInactiveSPSCodeKeys = picker.SelectedInactiveSPSCodeKeys;
            }
            if (dw != null)
            {
                dw.FireChangesMadeEvent(mLinkedDataGrid ?? (Control)this);
                if (mLinkedDataGrid != null)
                {
                    dw.LoadControl(mLinkedDataGrid);
                    dw.LoadFilterDependentControls(mLinkedDataGrid);
                }
            }
        }
    }
}
