/*
 * Turns a grid text column into a search-and-pick editor. A visible TextBoxSearch is laid over the
 * cell being edited, and a second, hidden TextBoxSearch translates between the key stored in the
 * row and the text shown. Edit records the currency manager and row, places the visible box, and
 * hooks its TextChanged and the grid's Scroll. Each text change goes through SetColumnValueAtRow,
 * which stores the resolved key or DBNull. Leave hides the box and unhooks both events, so Edit
 * must run before TextChanged or Leave can use the recorded row.
 */
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Velneto.RISr2.r2Common.Controls.TypeConverter;

using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Popup;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers

{
    public class DataGridBrowserColumn : System.Windows.Forms.DataGridTextBoxColumn
    {
        #region Designer Generated Code // ---------------------------------------------

        /// <summary>
        /// The editor the user types into. It is shown over the current cell only while an editable
        /// cell is being edited.
        /// </summary>
        private TextBoxSearch textBoxBrowser;
        /// <summary>
        /// Used only for conversion between stored key and display text. Edit keeps it hidden.
        /// </summary>
        private TextBoxSearch hidenTextBoxBrowser;
        /// <summary>
        /// Set by Edit. TextChanged and Leave compare its Position with iCurrentRow to ignore
        /// events once the grid has moved to another row.
        /// </summary>
        private System.Windows.Forms.CurrencyManager cm;
        private int iCurrentRow;
        /// <summary>
        /// Stays true until the first layout finds a parent data window, so the one-time setup in
        /// textBoxBrowser_Layout is retried on later layouts until then.
        /// </summary>
        private bool mBlnFirstLayout = true;
       
        /// <summary>
        /// Both search boxes are created by this column, so they are disposed here before the base
        /// column.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (textBoxBrowser != null) { textBoxBrowser.Dispose(); }
            if (hidenTextBoxBrowser != null) { hidenTextBoxBrowser.Dispose(); }

            base.Dispose(disposing);
        }

        #endregion//Designer Generated Code // ----------------------------------------


        #region Developer Properties // -----------------------------------------------
            
        [
        System.ComponentModel.Category("_Browser Settings"),
        System.ComponentModel.Browsable(true)
        ]
        public ePlacement PopupPlacement
        {
            // Only the visible box gets the placement, because the hidden box never opens a popup.
            get { return this.textBoxBrowser.PopupPlacement; }
            set { textBoxBrowser.PopupPlacement = value; }
        }

        [
        System.ComponentModel.Category("_Browser Settings"),
        System.ComponentModel.Browsable(false)
        ]
        public bool TouchScreenEnhanced
        {
            get { return textBoxBrowser.TouchScreenEnhanced; }
            set { this.textBoxBrowser.TouchScreenEnhanced = value; }
        }

        [System.ComponentModel.Category("_Browser Settings")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue("NONE")]

        [System.ComponentModel.TypeConverter(typeof(DynamicDropdownConverter))]
        [DropDownValuesAtr(new string[] { "NONE", "TEXT", "NUMERIC","UPDOWN" })]


        [System.ComponentModel.Description("OnScreenKeyboard.")]

        public string OnScreenKeyboardType
        {
            //NONE,TEXT,NUMERIC
            get {
                // The value is derived on every read from the parent data window's field info
                // provider for this grid. Any type other than "NONE" collapses to "TEXT", so
                // "NUMERIC" becomes "TEXT". No grid or no parent window gives "NONE". The setter
                // discards assigned values.
                System.Windows.Forms.DataGrid ctr = this.DataGridTableStyle.DataGrid;
                if (ctr != null)
                {
                    var parentDataWindow = ControlHelper.FindParentDataWindow(ctr);

                    if (parentDataWindow != null)
                    {
                        var type = parentDataWindow.fieldInfoProvider.GetOnScreenKeyboardType(ctr);
                        if (!"NONE".Equals(type)) { return "TEXT"; } 
                    }
                }
                return "NONE"; }
            set { }
        }

        public string SearchControl
        {
            get { return this.textBoxBrowser.SearchControl; }
            set
            {
                // Both boxes need the same search control so that the hidden box resolves keys
                // exactly as the visible one does.
                this.textBoxBrowser.SearchControl = value;
                this.hidenTextBoxBrowser.SearchControl = value;
            }
        }

        [
        System.ComponentModel.Category("_Browser Settings"),
        System.ComponentModel.TypeConverter(typeof(SearchPanelListConverter)),
        System.ComponentModel.Browsable(true)
        ]
        public string SearchPanel
        {
            get { return this.textBoxBrowser.SearchPanel; }
            set
            {
                this.textBoxBrowser.SearchPanel = value;
                this.hidenTextBoxBrowser.SearchPanel = value;
            }
        }

        #endregion //Developer Properties // -------------------------------------------
		
		
        #region Initialization and Termination // -------------------------------------
        /// <summary>
        /// Only PreviewKeyDown, Leave and Layout are hooked here. TextChanged and the grid's Scroll
        /// are added per edit in Edit and removed in textBoxBrowser_Leave.
        /// </summary>
        public DataGridBrowserColumn()
        {
            cm = null;

            textBoxBrowser = new TextBoxSearch();
            Lib.util.EventHelper.RegisterEvent(textBoxBrowser, "PreviewKeyDown", new PreviewKeyDownEventHandler(textBoxBrowser_PreviewKeyDown));
            hidenTextBoxBrowser = new TextBoxSearch();

            Lib.util.EventHelper.RegisterEvent(textBoxBrowser, "Leave", new System.EventHandler(textBoxBrowser_Leave));
            Lib.util.EventHelper.RegisterEvent(textBoxBrowser, "Layout", new LayoutEventHandler(textBoxBrowser_Layout));

            textBoxBrowser.mDgBrowserColumn = this;
            hidenTextBoxBrowser.mDgBrowserColumn = this;
        }

        #endregion

        /// <summary>
        /// Resets the search page on both boxes so that display text and key resolution start from
        /// the same state.
        /// </summary>
        public void ResetSearch()
        {
            textBoxBrowser.ResetSearchPage();
            this.hidenTextBoxBrowser.ResetSearchPage();
        }
		
		
        #region Events // -------------------------------------------------------------
		
        void textBoxBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Tab || e.KeyCode == System.Windows.Forms.Keys.Home|| e.KeyCode == System.Windows.Forms.Keys.End)
            {
            }
        }

        void textBoxBrowser_Layout(object sender, LayoutEventArgs e)
        {
            // The one-time setup copies the grid font and sets TouchScreenEnhanced from the
            // derived keyboard type. It then registers the box with the field info provider and
            // routes MouseDown to the data window's on-screen keyboard handler.
            if (this.mBlnFirstLayout)
            {
                textBoxBrowser.Font = this.DataGridTableStyle.DataGrid.Font;

                //Auto touch screen
              

                TouchScreenEnhanced = OnScreenKeyboardType == "TEXT";

                var parentDataWindow = ControlHelper.FindParentDataWindow(this.DataGridTableStyle.DataGrid);
                if (parentDataWindow == null) { return; }
                parentDataWindow.fieldInfoProvider.SetOnScreenKeyboardType(this.textBoxBrowser, this.OnScreenKeyboardType);
                Lib.util.EventHelper.RegisterEvent(textBoxBrowser, "MouseDown", new MouseEventHandler(parentDataWindow.ctrOnScreenKeyboard_MouseDown));

                this.mBlnFirstLayout = false;
            }
        }



        void DataGrid_KeyUp(object sender, KeyEventArgs e)
        {
        }

        void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
        }

        void DataGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        void DataGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
        }


		/// <summary>
		/// Nothing happens when the grid has no data source. Otherwise the box is closed only if it
		/// is still parented and the currency manager is still on the edited row.
		/// </summary>
		void textBoxBrowser_Leave(object sender, EventArgs e)
        {
			if(this.DataGridTableStyle.DataGrid.DataSource==null)
			{
			}
			else
			{
				if(ReferenceEquals(textBoxBrowser.Parent, null))
				{
					return; // ############################## RETURN//
				}

				if(this.cm.Position!=this.iCurrentRow)
				{
					return; // ############################## RETURN//
				}

                this.HideEditBox();
                this.textBoxBrowser.Hide();

                // Unhooking here means a later Edit starts with only one TextChanged and one
                // Scroll registration.
                Lib.util.EventHelper.UnRegisterEvent(this.DataGridTableStyle.DataGrid, "Scroll", new System.EventHandler(DataGrid_Scroll));
				Lib.util.EventHelper.UnRegisterEvent(textBoxBrowser, "TextChanged", new System.EventHandler(textBoxBrowser_TextChanged));
			}
			
			
			
		}

        /// <summary>
        /// Each keystroke is written straight into the bound row. The same parent and row guards as
        /// in textBoxBrowser_Leave keep a stale box from writing into another row.
        /// </summary>
        void textBoxBrowser_TextChanged(object sender, EventArgs e)
        {
            if (ReferenceEquals(textBoxBrowser.Parent, null))
            {
                return; // ############################## RETURN//
            }

            if (this.cm.Position != this.iCurrentRow)
            {
                return; // ############################## RETURN//
            }

            // make sure we set the value back into the CurrencyManager
            this.SetColumnValueAtRow(cm, this.iCurrentRow, textBoxBrowser.Text);
            this.Invalidate();
            // A new row can still be detached from its table. Adding it here keeps the value typed
            // into it, and cm.Refresh then updates the bound controls.
            DataRow row2change = ((System.Data.DataRowView)cm.Current).Row;
            if (row2change.RowState == System.Data.DataRowState.Detached)
            {
                row2change.Table.Rows.Add(row2change);
            }
            cm.Refresh();

        }

        protected override void Edit(System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // The base Edit runs first so that its TextBox has a parent and size for the overlay
            // to copy.
            base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
            this.hidenTextBoxBrowser.Hide();
            hidenTextBoxBrowser.Parent = this.TextBox.Parent;
            //Get Current column:
            int currentColumn = this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber;

            // The overlay is shown only for a visible, editable cell whose column style, looked up
            // by the grid's current column number, is not read-only. Otherwise the base text box
            // edits as usual.
            if (readOnly == false & cellIsVisible == true && this.DataGridTableStyle.GridColumnStyles[currentColumn].ReadOnly == false)
            {
                iCurrentRow = rowNum;
                cm = source;

                Lib.util.EventHelper.RegisterEvent(this.DataGridTableStyle.DataGrid, "Scroll", new System.EventHandler(DataGrid_Scroll));

                // The box is placed in the same container as the base TextBox and at the current
                // cell bounds so that it covers the cell exactly.
                textBoxBrowser.Parent = this.TextBox.Parent;  //add it to a new parent

                Rectangle newCellArea = this.DataGridTableStyle.DataGrid.GetCurrentCellBounds();

                textBoxBrowser.Location = newCellArea.Location;  //set positions to be the same
                int rowHeight = 22;

                textBoxBrowser.Size = new Size(this.TextBox.Size.Width, textBoxBrowser.Size.Height-2); // Give space for border.
                // Every editable Edit sets the table style's preferred row height to 22.
                this.DataGridTableStyle.PreferredRowHeight = rowHeight;
                
                // TextChanged is detached while the cell text is copied in, so loading the box
                // does not write back to the row. SelectedKey is cleared first so that a key from
                // the previous edit is not carried over.
                Lib.util.EventHelper.UnRegisterEvent(textBoxBrowser, "TextChanged", new System.EventHandler(textBoxBrowser_TextChanged));
                textBoxBrowser.SelectedKey = null;
                textBoxBrowser.Text = TextBox.Text;
                
                Lib.util.EventHelper.RegisterEvent(textBoxBrowser, "TextChanged", new System.EventHandler(textBoxBrowser_TextChanged));

                textBoxBrowser.Show();
                // BringToFront draws the overlay above the base TextBox that shares its parent.
                textBoxBrowser.BringToFront();
                textBoxBrowser.Focus();
            }
        }

        void DataGrid_Scroll(System.Object sender, System.EventArgs e)
        {
            // The overlay's location was fixed at edit time, so scrolling would leave it over the
            // wrong cell. It is hidden instead.
            textBoxBrowser.Hide();
        }

        protected override object GetColumnValueAtRow(System.Windows.Forms.CurrencyManager source, int rowNum)
		{
           object value = base.GetColumnValueAtRow(source, rowNum);
            // DBNull is shown as an empty string without going through the hidden box.
            if (value is System.DBNull)//Check it so the ctrControl can handle the default expressions type.
            {
                return "";
            }

            // The stored key is loaded into the hidden box, and its text becomes what the grid
            // displays, so cells show text rather than raw keys.
            ControlHelper.SetValue(hidenTextBoxBrowser, value);
            value = hidenTextBoxBrowser.Text;
            return value;
        }

        protected override void SetColumnValueAtRow(System.Windows.Forms.CurrencyManager source, int rowNum, object value)
        {
            // The text is pushed through the hidden box to resolve a key. Text that resolves to no
            // key stores DBNull rather than the typed text, so a partial entry clears the field.
            hidenTextBoxBrowser.Text = value.ToString();
            if (this.hidenTextBoxBrowser.SelectedKeyResolved == null)
            {
                base.SetColumnValueAtRow(source, rowNum, System.DBNull.Value);
            }
            else
            {
                base.SetColumnValueAtRow(source, rowNum, hidenTextBoxBrowser.SelectedKeyResolved);
            }
        }
		#endregion//Events // ---------------------------------------------------------

	}
}
