/*
 * A dialog around a multiselection picker that lets the user choose rows from a resource table
 * whose first column is a decimal key. The constructor loads all resources with nothing selected;
 * SetSelected and SelectAll reload the picker with the given or all rows, and Selected reads the
 * chosen keys back; OK and Cancel only set DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.SchedulerStrategy
{
    public partial class ResourcePickerForm : Form
    {
        private DataTable mSelected;
        private DataTable mOriginalResources;
        /// <summary>
        /// Keys from the first column of the picker's selected rows, cast to decimal, so that
        /// column must hold decimals.
        /// </summary>
        public List<decimal> Selected
        { get { 
            DataTable dt = multiselectionPicker1.getSelectedDataDT();
            return dt.AsEnumerable()
                     .Select(row => (decimal)row[dt.Columns[0].ColumnName]).ToList(); }
        }
     
        public ResourcePickerForm(DataTable resources)
        {
            this.InitializeComponent();

            mOriginalResources = resources;

            // Clone copies only the schema, so the picker starts with nothing selected.
            mSelected = resources.Clone();
            mSelected.Clear();

            // Display columns skip the key column; a skipped Location column, or PRIORITY when
            // study resource priorities are on, leaves its slot null.
            string[] Columns = new string[mOriginalResources.Columns.Count - 1];
            for (int i = 1; i < mOriginalResources.Columns.Count; i++)
            {
                if (mOriginalResources.Columns[i].ColumnName == "Location" ||
                    (GUIConfiguration.getInstance().UseStudyResourcePriorities && mOriginalResources.Columns[i].ColumnName == "PRIORITY"))
                    continue;

                Columns[i - 1] = mOriginalResources.Columns[i].ColumnName;
            }
            multiselectionPicker1.loadData(resources, mSelected, Columns, true, resources.Columns[0].ColumnName);
            this.multiselectionPicker1.SetSplitterToMiddle();
        }

        private void mBtnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void mBtnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Keys with no matching resource row are dropped; unlike the constructor, this lists every
        /// non-key column.
        /// </summary>
        public void SetSelected(List<decimal> selected)
        {
            string[] Columns = new string[mOriginalResources.Columns.Count - 1];
            for (int i = 1; i < mOriginalResources.Columns.Count; i++)
                Columns[i - 1] = mOriginalResources.Columns[i].ColumnName;

            DataTable dt = mOriginalResources.Clone();
            foreach (decimal item in selected)
            {

                // For key 12 the filter is "<first column>=12".
                DataRow[] row = mOriginalResources.Select(mOriginalResources.Columns[0].ColumnName + "=" + item.ToString());
                if (row.Count() > 0)
                    dt.ImportRow(row[0]);
            }
            multiselectionPicker1.loadData(mOriginalResources, dt, Columns, true, mOriginalResources.Columns[0].ColumnName);
        }
        internal void SelectAll()
        {
            string[] Columns = new string[mOriginalResources.Columns.Count - 1];
            for (int i = 1; i < mOriginalResources.Columns.Count; i++)
                Columns[i - 1] = mOriginalResources.Columns[i].ColumnName;

            DataTable dt = mOriginalResources.Clone();
            // Merging into an empty clone selects every resource.
            dt.Merge(mOriginalResources);
            multiselectionPicker1.loadData(mOriginalResources, dt, Columns, true, mOriginalResources.Columns[0].ColumnName);
        }

    }
}
