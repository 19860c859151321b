using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System.Drawing;
using Infragistics.Win.UltraWinGrid;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Lib.LogWriter;
using System.Data;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;

namespace Velneto.RISr2.r2Common.DataGrid
{
    /// <summary>
    /// A DataGridComboBoxColumn Hosting a Combo Box
    /// </summary>
    public class DataGridComboBoxColumn : DataGridTextBoxColumn
    {
        /// <summary>
        /// Drop-down that is laid over the current cell while it is edited, then hidden again when
        /// focus leaves or the grid scrolls.
        /// </summary>
        private Combobox comboBox;
        /// <summary>
        /// Row source captured at edit time; it stays null until a cell has been edited.
        /// </summary>
        private CurrencyManager cm;
        private int iCurrentRow;

        public bool mBlnIsBasedOnLookupTable = true;
        /// <summary>
        /// Keyboard wiring needs the parent DataWindow, so it is attempted on each layout until one
        /// is found, then done once.
        /// </summary>
        bool mBlnFirstLayout = true;

        public bool LoadingData = false;

        /// <summary>
        /// Implements the default constructor of the DataGridComboBoxColumn .
        /// </summary>
        public DataGridComboBoxColumn() : base()
        {
            cm = null;

            comboBox = new Combobox();
            // DropDownList allows only listed values, so a written value always maps to an item or
            // to null.
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            EventHelper.RegisterEvent(comboBox, "Leave", new System.EventHandler(comboBox_Leave));
            EventHelper.RegisterEvent(comboBox, "Layout", new System.Windows.Forms.LayoutEventHandler(comboBox_Layout));
        }

        void comboBox_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            if (mBlnFirstLayout)
            {
                Velneto.RISr2.DataWindow.DataWindowBase.DataWindow parentDataWindow = ControlHelper.FindParentDataWindow(DataGridTableStyle.DataGrid);

                // Not attached to a DataWindow yet; the flag stays set so a later layout tries
                // again.
                if (parentDataWindow == null)
                {
                    return;
                }

                // Any keyboard mode other than "NONE" makes the combo use the up/down style
                // keyboard.
                if (("NONE".Equals(OnScreenKeyboardType)) == false)
                {
                    parentDataWindow.fieldInfoProvider.SetOnScreenKeyboardType(comboBox, "UPDOWN");
                    EventHelper.RegisterEvent(comboBox, "MouseDown", new System.Windows.Forms.MouseEventHandler(parentDataWindow.ctrOnScreenKeyboard_MouseDown));
                }

                mBlnFirstLayout = false;
            }

        }
        /// <summary>
        /// The ComboBox the the DataGrid
        /// </summary>
        public ComboBox ComboBox
        {
            get { return comboBox; }
        }

        public string OnScreenKeyboardType
        {
            // Derived from the grid's setting on the parent DataWindow; any value other than
            // "NONE" there reports "TEXT". The setter ignores assigned values.
            get
            {
                if (DataGridTableStyle != null)
                {
                    System.Windows.Forms.DataGrid packagedDataGrid = DataGridTableStyle.DataGrid;
                    if (packagedDataGrid != null)
                    {
                        Velneto.RISr2.DataWindow.DataWindowBase.DataWindow parentDataWindow = ControlHelper.FindParentDataWindow(packagedDataGrid);

                        if (parentDataWindow != null)
                        {
                            if (("NONE".Equals(parentDataWindow.fieldInfoProvider.GetOnScreenKeyboardType(packagedDataGrid))) == false)
                            {
                                return "TEXT";
                            }
                        }
                    }
                }

                return "NONE";

            }
            set
            {

            }


        }
        /// <summary>
        /// Provides Values that you can set for the Combo Box
        /// </summary>
        public string[] ComboBoxItems
        {
            get
            {
                // Assumes every item is a string; a bound DataRowView item would make the cast in
                // the loop throw.
                string[] comboItems = new string[comboBox.Items.Count];
                int i = 0;

                foreach (string item in comboBox.Items)
                {
                    comboItems[i++] = item;
                }

                return comboItems;

            }
            set
            {
                comboBox.Items.Clear();
                foreach (string item in value)
                {
                    comboBox.Items.Add(item);
                }

            }
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            //Host the ComboBox
            base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);

            // The read-only check uses the grid's current column rather than this style, so both
            // must refer to the same cell.
            int iCol = DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber;


            // The combo is shown only for an editable, visible cell; otherwise the plain text box
            // edit from the base call stands.
            if (!readOnly & cellIsVisible && !DataGridTableStyle.GridColumnStyles[iCol].ReadOnly)
            {

                //remember for later
                iCurrentRow = rowNum;
                cm = source;

                //register the grid scroll 
                EventHelper.RegisterEvent(DataGridTableStyle.DataGrid, "Scroll", new System.EventHandler(DataGrid_Scroll));

                // Sharing the text box's parent lets the cell rectangle, which is in grid
                // coordinates, place the combo over the cell.
                comboBox.Parent = this.TextBox.Parent;
                //set the bounds of the comboBox to Grid Cell
                Rectangle currentCellRectangle = DataGridTableStyle.DataGrid.GetCurrentCellBounds();
                comboBox.Location = currentCellRectangle.Location;
                // Width follows the cell editor but height stays the combo's own, since a
                // drop-down list has a fixed height.
                comboBox.Size = new System.Drawing.Size(TextBox.Size.Width, comboBox.Size.Height);
                //set the style to be a combobox style and set the default values

                EventHelper.UnRegisterEvent(comboBox, "SelectedIndexChanged", new System.EventHandler(comboBox_SelectedIndexChanged));
                comboBox.Text = "";
                comboBox.SelectedItem = null;


                // Preselects the item whose text matches the cell's displayed text exactly; no
                // match gives -1, leaving nothing selected.
                comboBox.SelectedIndex = comboBox.FindStringExact(TextBox.Text);
                //show and bring to the front and set the focus
                EventHelper.RegisterEvent(comboBox, "SelectedIndexChanged", new System.EventHandler(comboBox_SelectedIndexChanged));

                comboBox.Show();
                comboBox.BringToFront();
                comboBox.Focus();
            }

        }

        private void comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Set while the list is being refilled so programmatic selection changes do not write
            // into the row.
            if (LoadingData == true)
            {

                return;
            }

            string strCandidate;


            DataRowView myDataRowView;
            // Bound lists hold DataRowView items and unbound lists hold strings; both are reduced
            // to the display text, which SetColumnValueAtRow maps back to a value.
            myDataRowView = comboBox.SelectedItem as DataRowView;
            strCandidate = "";

            if (myDataRowView != null)
            {

                strCandidate = myDataRowView.Row[comboBox.DisplayMember] as string;
                SetColumnValueAtRow(cm, iCurrentRow, strCandidate);
            }
            else
            {

                strCandidate = comboBox.SelectedItem as string;
                SetColumnValueAtRow(cm, iCurrentRow, strCandidate);

            }

        }

        /// <summary>
        /// Gets the column value while performing supporting logic for using the ValueMember and DisplayMember
        /// in the comboBox
        /// </summary>
        protected override object GetColumnValueAtRow(CurrencyManager source, int rowNum)
        {
            // An empty source or a row past the end, as seen while rows are removed, yields null
            // instead of throwing.
            if (source.Count == 0 || !(rowNum < source.Count))
            {
                return null;
            }

            object value = base.GetColumnValueAtRow(source, rowNum);

            // With no lookup source the stored value is shown as is.
            if (comboBox.DataSource == null)
            {
                return value;
            }

            CurrencyManager myBoundCM;

            myBoundCM = (CurrencyManager)DataGridTableStyle.DataGrid.BindingContext[comboBox.DataSource];

            DataView ViewToBeBoundCM = (DataView)myBoundCM.List;
            int iIndex = 0;
            // Linear search of the lookup view for the stored value; with 50 lookup rows a cell
            // draw can make up to 50 comparisons.
            for (; iIndex < ViewToBeBoundCM.Count; iIndex++)
            {
                if (value.Equals(ViewToBeBoundCM[iIndex][comboBox.ValueMember]))
                {
                    break;
                }
            }
            // A stored value missing from the lookup is shown as DBNull, so the cell appears
            // blank.
            if (iIndex < ViewToBeBoundCM.Count)
                return ViewToBeBoundCM[iIndex][comboBox.DisplayMember];
            else
                return DBNull.Value;
        }

        /// <summary>
        /// Ssets the column value while performing supporting logic for using the ValueMember and DisplayMember
        /// in the comboBox
        /// </summary>
        protected override void SetColumnValueAtRow(CurrencyManager source, int rowNum, object value)
        {
            // When the value is set, the value is the Display value, and we need to set the value to the Value. You can only select from the 
            // available data, so if it is not in the list, it is error.
            object resultValue = value;

            // Unbound lists store the selected text itself.
            if (comboBox.DataSource == null)
            {
                //Not LookupTable
            }
            else
            {
                CurrencyManager myBoundCM;
                myBoundCM = (CurrencyManager)DataGridTableStyle.DataGrid.BindingContext[comboBox.DataSource];


                DataView ViewToBeBoundCM = (DataView)myBoundCM.List;
                int iIndex = 0;
                for (; iIndex < ViewToBeBoundCM.Count; iIndex++)
                {
                    // Reverse mapping, from display text to value; a null or unmatched text stores
                    // DBNull.
                    if (resultValue != null && resultValue.Equals(ViewToBeBoundCM[iIndex][comboBox.DisplayMember]))
                    {
                        break;
                    }
                }
                if (iIndex < ViewToBeBoundCM.Count)
                    resultValue = ViewToBeBoundCM[iIndex][comboBox.ValueMember];
                else
                    resultValue = DBNull.Value;
            }

            // Writes to rowNum, the row that was edited, whatever the source's current position;
            // the base call accepts only the current row, so another row is written directly.
            if (rowNum == source.Position)
                base.SetColumnValueAtRow(source, rowNum, resultValue);
            else
                PropertyDescriptor.SetValue(source.List[rowNum], resultValue);

        }

        //handle the flow if the grid did some scrolling
        private void DataGrid_Scroll(object sender, System.EventArgs e)
        {
            // The combo is positioned once at edit time, so it is hidden when scrolling would
            // leave it over the wrong cell.
            comboBox.Hide();
        }

        // handle the flow when the comboBox looses the focus

        private void comboBox_Leave(object sender, System.EventArgs e)
        {
            // The grid has been unbound, so there is no row left to write back to.
            if (DataGridTableStyle.DataGrid.DataSource == null) return;

            // The base edit box is hidden before the value is committed so it does not show over
            // the cell afterwards.
            HideEditBox();

            string strCandidate;

            DataRowView myDataRowView;
            myDataRowView = comboBox.SelectedItem as DataRowView;
            strCandidate = "";

            if (myDataRowView != null)
            {

                strCandidate = myDataRowView.Row[comboBox.DisplayMember] as string;
                SetColumnValueAtRow(cm, iCurrentRow, strCandidate);
            }
            else
            {

                strCandidate = comboBox.SelectedItem as string;
                SetColumnValueAtRow(cm, iCurrentRow, strCandidate);

            }

            //based on the above, the grid MIGHT need to be refreshed before being hidden - but wouldn't know
            //until more scenarios are known
            Invalidate();

            // Edit registers the scroll handler again each time, so it is removed here to keep one
            // handler per edit.
            comboBox.Hide();

            EventHelper.UnRegisterEvent(DataGridTableStyle.DataGrid, "Scroll", new System.EventHandler(DataGrid_Scroll));
        }





    }
}
