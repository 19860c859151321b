/*
 * A button that, when GoToControlName is set, advances the named linked grid one row if it is not
 * on its last row, then focuses the named control. Both names are resolved within the parent data
 * window at each click.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    /// <summary>
    /// A button that moves the linked data grid to the next row and focuses a control.
    /// </summary>
    public class GoToControlButton : Button
    {
        protected string _goToControlName = null;
        protected string _linkedDataGridName = null;

        [Category("_MainConfig")]
        [Description("The name of the control to go to when the button is clicked.")]
        public string GoToControlName
        {
            get
            {
                return _goToControlName;
            }
            set
            {
                _goToControlName = value;
            }
        }

        [Category("_MainConfig"), TypeConverter(typeof(DataGridConverter)),
        Description("The name of the linked data grid. The current row of the data grid will be changed to the next row.")]
        public string LinkedDataGridName
        {
            get
            {
                return _linkedDataGridName;
            }
            set
            {
                _linkedDataGridName = value;
            }
        }

        public GoToControlButton()
        {            
        }

        protected override void OnClick(EventArgs e)
        {
            // Without a target control name, the grid is not advanced either; only the base click
            // runs.
            if(GoToControlName != null)
            {
                DataWindow dw = DWHelpers.ControlHelper.FindParentDataWindow(this);
                Control goToControl = DWHelpers.ControlHelper.FindControlByName(GoToControlName, dw);
                
                DataGrid linkedDataGrid = DWHelpers.ControlHelper.FindControlByName(LinkedDataGridName, dw) as DataGrid;
                if (linkedDataGrid != null)
                {
                    if (linkedDataGrid.DataSource != null)
                    {
                        CurrencyManager cm = linkedDataGrid.BindingContext[linkedDataGrid.DataSource, linkedDataGrid.DataMember] as CurrencyManager;

                        if (cm != null)
                        {
                            // Moves only when a next row exists. Example: 3 rows and current index
                            // 2 gives 3, not below 3, so the grid stays put.
                            if (linkedDataGrid.CurrentRowIndex + 1 < cm.Count)
                            {
                                // The old row's highlight is cleared before the current index
                                // moves, and the new row is selected after.
                                linkedDataGrid.UnSelect(linkedDataGrid.CurrentRowIndex);
                                linkedDataGrid.CurrentRowIndex = linkedDataGrid.CurrentRowIndex + 1;
                                linkedDataGrid.Select(linkedDataGrid.CurrentRowIndex);
                            }
                        }
                    }
                }
            
                if(goToControl != null)
                {
                    goToControl.Focus();
                }
            }

            // Click handlers run last, after the row has moved and focus has changed.
            base.OnClick(e);
        }
    }
}
