/*
 * A button that, when clicked, resets every resource assignment in the parent DataWindow's
 * "SPSDETAIL" data set. In each row of the multi-resource assignment table, it clears the resource
 * key to DBNull and sets the selection text to Undefined. It also blanks the priority when study
 * resource priorities are configured. The rows are changed in place, and the changes are left
 * pending. The click handler is hooked up through EventHelper in the constructor.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Scheduling.DataModel.SearchDM;


namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    public class ResetResourcesButton : Button
    {
        public ResetResourcesButton()
            : base()
        {
            InitializeComponent();
            EventHelper.RegisterEvent(this, "Click", new EventHandler(ResetResourcesButton_Click));
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResetResourcesButton));
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        protected virtual void ResetResourcesButton_Click(object sender, EventArgs e)
        {
            DataWindow myDW = ControlHelper.FindParentDataWindow(this);
            // The parent DataWindow must hold an "SPSDETAIL" data set that contains the assignment
            // table.
            DataSet ds = (DataSet)myDW.mHashDataSets["SPSDETAIL"];
            DataTable dt = ds.Tables[TableMultiResourceAssignments.TableName];
            foreach (DataRow drow in dt.Rows)
            {
                if (drow.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                drow[TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] = System.DBNull.Value;
                if (r2Common.Utils.GUIConfiguration.getInstance().UseStudyResourcePriorities)
                {
                    drow[TableMultiResourceAssignments.ColName_PRIORITY] = "";
                }
                drow[TableMultiResourceAssignments.ColName_SELECTION_TEXT] = ResourceSelectionType.Undefined.ToString();
            }
        }

    }
}
