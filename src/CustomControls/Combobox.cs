/*
 * A Windows Forms combo box that draws its own flat, rounded border and can swap the native list
 * for a touch-friendly pop-up list box when its parent data window gives it an on-screen keyboard
 * type. Window messages, clicks and keys go through WndProc and OnKeyDown, which pick between the
 * native behaviour and the pop-up. The first paint builds a context menu for editing the lookup
 * table behind the combo, with Insert, Modify and Remove gated by the current user's authorization
 * level. The parent DataWindow is looked up once and cached, then used for field metadata,
 * reloading and saving.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    [System.Drawing.ToolboxBitmap(typeof(ComboBox))]
    public class Combobox : System.Windows.Forms.ComboBox, IParentDW
    {
        /// <summary>
        /// Process-wide switch: while true, WndProc hands every message straight to the base class,
        /// and the static constructor skips measuring the button width.
        /// </summary>
        public static bool InSpecialCodeLoad;
        /// <summary>
        /// When true, PaintFlatControlBorder draws the border in the alert color, which overrides
        /// the focus and enabled colors.
        /// </summary>
        public bool DisplayAlert = false;

        #region Win32 API

        /// <summary>
        /// Sent to the combo before its list is drawn; lParam is the list window's handle, which
        /// WndProc repositions for right-to-left layout.
        /// </summary>
        private const UInt32 WM_CTLCOLORLISTBOX = 0x0134;
        private const int SWP_NOSIZE = 1;
        private const int WM_USER = 0x0400;
        private const int WM_REFLECT = 0x2000;
        private const int WM_COMMAND = 0x0111;
        private const int CBN_DROPDOWN = 7;

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(
          IntPtr hWnd,           // Window handle
          IntPtr hWndInsertAfter, // Placement-order handle
          int X,                  // Horizontal position
          int Y,                  // Vertical position
          int cx,                 // Width
          int cy,                 // Height
          uint uFlags);

        [DllImport("user32.dll"), System.Security.SuppressUnmanagedCodeSecurity]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, object lParam);
        public const int WM_ERASEBKGND = 0x0014;
        public const int WM_PAINT = 0xF;
        public const int WM_NC_PAINT = 0x0085;
        public const int WM_PRINTCLIENT = 0x0318;



        [DllImport("user32", CharSet = CharSet.Auto),System.Security.SuppressUnmanagedCodeSecurity]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32", CharSet = CharSet.Auto),System.Security.SuppressUnmanagedCodeSecurity]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        
        [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true), System.Security.SuppressUnmanagedCodeSecurity]
        private static extern int SetWindowTheme(IntPtr hwnd, string subAppName, string subIdList);


        /// <summary>
        /// Managed layout of the Win32 COMBOBOXINFO structure filled by GetComboBoxInfo; field
        /// order must match the native struct.
        /// </summary>
        private struct ComboBoxInfo
        {
            public int cbSize;
            public RECT rcItem;
            public RECT rcButton;
            public IntPtr stateButton;
            public IntPtr hwndCombo;
            public IntPtr hwndEdit;
            public IntPtr hwndList;
        }
        
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32", CharSet = CharSet.Auto),System.Security.SuppressUnmanagedCodeSecurity]
        static extern bool GetComboBoxInfo(IntPtr hwndCombo, ref ComboBoxInfo info);

        internal class ComboInfoHelper
        {
            /// <summary>
            /// Creates a throwaway ComboBox only to get a window handle, measures its drop-down
            /// button, and disposes it again.
            /// </summary>
            public static int GetComboDropDownWidth()
            {
                ComboBox box = new ComboBox();
                int width = GetComboDropDownWidth(box.Handle);

                box.Dispose();

                return width;
            }

            public static int GetComboDropDownWidth(IntPtr handle)
            {
                ComboBoxInfo info = new ComboBoxInfo();
                // GetComboBoxInfo expects cbSize to hold the struct's size before the call, so it
                // is set first.
                info.cbSize = Marshal.SizeOf(info);
                GetComboBoxInfo(handle, ref info);

                // The button width comes from the button rectangle; for example Left 83 and Right
                // 100 give 17.
                int dropWidth = info.rcButton.Right - info.rcButton.Left;

                return dropWidth;
            }
        }

        /// <summary>
        /// Default button width, used unless the static constructor measures the real one.
        /// </summary>
        static int DropDownButtonWidth = 17;

        /// <summary>
        /// Replaces the default with the measured button width plus 2, unless InSpecialCodeLoad is
        /// set at type initialization.
        /// </summary>
        static Combobox()
        {
            if (InSpecialCodeLoad)
            { }
            else
                DropDownButtonWidth = ComboInfoHelper.GetComboDropDownWidth() + 2;
        }


        bool mAllowDefaultsToAddInactiveItems = true;
        [Category("_Mapping")]
        [Browsable(true), Description("When false prevents default values from selecting inactive values or values that are not in the combo box's filter.")]
        public bool AllowDefaultsToAddInactiveItems
        {
            get
            {
                return mAllowDefaultsToAddInactiveItems;
            }
            set
            {
                mAllowDefaultsToAddInactiveItems = value;
            }        
        }    

        #endregion

        /// <summary>
        /// Process-wide switch: while true, OnVisibleChanged skips the base call, so no
        /// VisibleChanged event is raised by any instance.
        /// </summary>
        public static bool SupressMessagesOnDWCRemoval = false;

        protected override void OnVisibleChanged(EventArgs e)
        {

            if (SupressMessagesOnDWCRemoval)
            { }
            else
                base.OnVisibleChanged(e);
        }
        /// <summary>
        /// Type-ahead buffer for OnKeyDown; it builds up while letters arrive less than 1300 ms
        /// apart.
        /// </summary>
        private string charsPressed = "";
        private DateTime lastCharPressed = DateTime.Now;
        #region popup list stuff

        /// <summary>
        /// Pop-up list that stands in for the native list on on-screen-keyboard combos;
        /// ShowDropDown refills it from Items each time it opens.
        /// </summary>
        private ListBox lb = new ListBox();
        private System.Windows.Forms.ToolTip itemToolTip;

        private System.Windows.Forms.ToolStripButton tsbEdit = new System.Windows.Forms.ToolStripButton();
        private System.Windows.Forms.ToolStripButton tsbDel = new System.Windows.Forms.ToolStripButton();
        private System.Windows.Forms.ToolStripButton tsbAdd = new System.Windows.Forms.ToolStripButton();

        /// <summary>
        /// Wraps lb so it can sit inside the ToolStripDropDown; it is sized by hand because
        /// AutoSize is turned off in ShowDropDown.
        /// </summary>
        private System.Windows.Forms.ToolStripControlHost treeViewHost;

        private System.Windows.Forms.ToolStripDropDown dropDown;

        /// <summary>
        /// True only when the parent data window reports a keyboard type that is non-null and does
        /// not contain "NONE"; with no parent data window it is false.
        /// </summary>
        private bool IsOnScreenComboBox
        {
            get
            {
                DataWindow parentDW = GetParentDW();

                if (parentDW != null)
                {
                    string keyboardType = parentDW.fieldInfoProvider.GetOnScreenKeyboardType(this);
                    if ((keyboardType != null) && (keyboardType.Contains("NONE") == false))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Opens the custom pop-up in place of the native list. It returns early if the pop-up is
        /// already visible or the combo is not an on-screen-keyboard combo.
        /// </summary>
        private void ShowDropDown()
        {
            if (dropDown.Visible)
                return;


            if (IsOnScreenComboBox == false)
                return;


            dropDown.AutoClose = true;

            if (dropDown != null)
            {
                treeViewHost.AutoSize = false;

                dropDown.DropShadowEnabled = true;

                // With no items, lb is not refilled, so the pop-up opens with whatever lb held
                // before.
                if (Items.Count > 0)
                {
                    lb.Items.Clear();
                    lb.BackColor = StyleManager.ActiveBackColor;
                    lb.ValueMember = this.ValueMember;
                    lb.DisplayMember = this.DisplayMember;
                    lb.Font = this.Font;

                    foreach (object obj in this.Items)
                        lb.Items.Add(obj);

                    // Copies the combo's selection into the list so the current item is
                    // highlighted; -1 leaves nothing selected.
                    lb.SelectedIndex = this.SelectedIndex;

                    // Width is 3 pixels narrower than the combo; height follows DropDownHeight,
                    // e.g. a combo 120 wide gets a list 117 wide.
                    treeViewHost.Width = this.Width - 3;
                    treeViewHost.Height = this.DropDownHeight;


                    EventHelper.RegisterEvent(lb, "MouseMove", new MouseEventHandler(this.lb_MouseMove));
                    EventHelper.RegisterEvent(lb, "MouseClick", new MouseEventHandler(this.lb_MouseClick));
                }

                // Shows the pop-up just below the combo, then closes the native list so only the
                // custom one is visible.
                dropDown.Show(this, 0, this.Height);
                this.DroppedDown = false;

                dropDown.BringToFront();

                // Focus moves to the list so arrow, Enter and Escape keys reach lb_PreviewKeyDown.
                lb.Focus();           
            }
        }

        /// <summary>
        /// Hover selection: the item under the pointer becomes selected; IndexFromPoint gives -1
        /// outside any item, and then the selection stays.
        /// </summary>
        private void lb_MouseMove(object sender, MouseEventArgs e)
        {
            ListBox lsSelected = sender as ListBox;
            Int32 liIndex = lsSelected.IndexFromPoint(new Point(e.X, e.Y));

            if (liIndex > -1)
                lsSelected.SelectedIndex = liIndex;
        }

        /// <summary>
        /// Commits the hovered item: copies it to the combo only if it differs, closes the pop-up,
        /// and brings the parent form forward.
        /// </summary>
        private void lb_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.SelectedItem != lb.SelectedItem)
                this.SelectedItem = lb.SelectedItem;

            CloseList();

            DataWindow dw = ControlHelper.FindParentDataWindow(this);

            dw.ParentForm.Activate();
            dw.ParentForm.BringToFront();

            OnScreenKeyBoard.Hide();
            // Raises SelectionChangeCommitted so listeners see a user choice, the same way as the
            // Return key in OnKeyDown.
            OnSelectionChangeCommitted(null);
        }

        public void OpenList()
        {
            ShowDropDown();
        }


        public void CloseList()
        {
            // Close drop down list
            dropDown.Close(ToolStripDropDownCloseReason.CloseCalled);
        }

        /// <summary>
        /// The base call raises the DropDown event first, which hides the item tooltip;
        /// on-screen-keyboard combos then open the custom pop-up as well.
        /// </summary>
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);

            if (IsOnScreenComboBox)
            {
                ShowDropDown();
            }

            // Releases mouse capture taken by the native drop-down.
            this.Capture = false;
        }

        /// <summary>
        /// Returns bits 16–31 of n; for example 0x00070123 gives 7, the notification code in a
        /// WM_COMMAND wParam.
        /// </summary>
        public static int HIWORD(int n)
        {
            return ((n >> 16) & 0xffff);
        }

        /// <summary>
        /// Message handling in order: special-load bypass, right-to-left list placement,
        /// on-screen-keyboard click and drop-down interception, then custom border painting for
        /// non-Simple styles.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // In special code load the message is passed to the base here and the handling below
            // is skipped.
            if (Combobox.InSpecialCodeLoad)
            {
                base.WndProc(ref m);
                return;
            }

            if (m.Msg == WM_CTLCOLORLISTBOX)
            {
                // For right-to-left, moves the list so its right edge lines up with the combo's.
                // Example: combo at screen X 500, width 100, DropDownWidth 160 gives posX 440, so
                // the list spans 440–600.
                if (this.RightToLeft == RightToLeft.Yes)
                {
                    // Calculate new X position - from right size of combobox
                    Point pos = this.PointToScreen(new Point(0, this.Height));
                    int posX = pos.X;
                    posX -= DropDownWidth - this.Width;
                    int posY = pos.Y;
                    SetWindowPos(m.LParam, new IntPtr(0), posX, posY, 0, 0, SWP_NOSIZE);
                }
            }

            // 0x2111 is WM_REFLECT plus WM_COMMAND from the constants above. These checks apply
            // only to on-screen-keyboard combos.
            if ((m.Msg == 0x0201 
                || m.Msg == 0x0203 
                || m.Msg == 0x2111 
                || m.Msg == 0x2111) && IsOnScreenComboBox) 
            {
                // These mouse messages open the custom pop-up, raise a synthetic left OnMouseDown
                // and return with Result 1 without calling the base class, so the native list
                // never opens.
                if ((m.Msg == 0x0201 || m.Msg == 0x0203))
                {
                    ShowDropDown();
                    this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                    m.Result = new IntPtr(1);
                    return;
                }

                if ((m.Msg == 0x2111 || m.Msg == 0x0201 || m.Msg == 0x0202) &&
                    (dropDown != null && dropDown.AutoClose == false) &&
                    dropDown.Visible == true)
                {
                    // keeps drop down list on top when interacting with other combo boxes and system menues
                    dropDown.BringToFront();
                }
                
                // Applies only when the pop-up has AutoClose off, which differs from the setting
                // ShowDropDown applies.
                if (m.Msg == 0x2111 && dropDown != null && dropDown.AutoClose == false)
                {
                    // reflected CBN_DROPDOWN notification
                    if (HIWORD(m.WParam.ToInt32()) == 7)
                    {
                        ShowDropDown();
                        return;
                    }
                }                    
            }

            // Simple style has a visible list and no custom border, so every message goes to the
            // base class unchanged.
            if (this.DropDownStyle == ComboBoxStyle.Simple)
                base.WndProc(ref m);
            else
            {
                IntPtr hDC = IntPtr.Zero;
                Graphics g = null;
                
                switch (m.Msg)
                {
                    // The base paints first, then the context menu is built once; the border is
                    // drawn afterwards through a window DC that covers the whole control, so it
                    // lands on top of the native frame.
                    case WM_PAINT:
                        base.WndProc(ref m);
                        DoLayoutInit();
                        hDC = GetWindowDC(this.Handle);
                        g = Graphics.FromHdc(hDC);
                        // A one-pixel rectangle in the back color (or the control color when
                        // disabled) covers the native border before the flat one is drawn.
                        Pen border = new Pen(this.Enabled ? this.BackColor : SystemColors.Control, 1);
                        g.DrawRectangle(border, new Rectangle(0, 0, this.Width - 1, this.Height - 1));

                        if (!Velneto.RISr2.r2Common.Utils.DesignTime.Check)
                            PaintFlatControlBorder(this, g);

                        // The window DC is released and the pen and Graphics disposed on every
                        // paint, so no GDI handles build up.
                        ReleaseDC(m.HWnd, hDC);
                        border.Dispose();
                        g.Dispose();
                        break;
                    default:
                        base.WndProc(ref m);
                         break;
                    
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Alt)
            {
                e.Handled = true;
                return;
            }

            if (GetParentDW() != null)
            {
                DataWindow dw = GetParentDW();
                // A non-empty name means this combo edits rows of that DataGrid; the read-only
                // checks apply only while the combo is hosted inside that grid.
                string gridName = dw.fieldInfoProvider.GetLinkedToDataGridRow(this);
                if (gridName != null && gridName.Length > 0)
                {
                    DataGrid grid = (DataGrid)ControlHelper.FindControlByName(gridName, dw);

                    if (this.Parent == grid)
                    {
                        // The first table style stands for the grid's layout; a read-only grid, or
                        // a read-only first style, blocks every key.
                        if (grid.ReadOnly == true ||
                            (grid.TableStyles.Count > 0 && grid.TableStyles[0].ReadOnly == true))
                        {
                            e.SuppressKeyPress = true;
                            return;
                        }
                        else
                        {
                            string fieldName = dw.fieldInfoProvider.GetField(this);
                            if (fieldName.Length > 0)
                            {
                                if (grid.TableStyles.Count > 0)
                                {
                                    foreach (DataGridColumnStyle dgcs in grid.TableStyles[0].GridColumnStyles)
                                    {
                                        // Column match ignores case and surrounding spaces, e.g.
                                        // mapping name " code " matches field "CODE".
                                        if (dgcs.MappingName.ToUpper().Trim().Equals(fieldName.Trim().ToUpper()))
                                        {
                                            if (dgcs.ReadOnly == true)
                                            {
                                                e.SuppressKeyPress = true;
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (e.KeyCode == Keys.F5)
            {
                base.OnKeyDown(e);
            }
            else if (e.Control && e.KeyCode == Keys.I)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;

                Timer tmrInsert = new Timer();
                tmrInsert.Interval = 10;
                tmrInsert.Enabled = true;
                tmrInsert.Start();
                tmrInsert.Tick += new EventHandler(this.tmrInsert_Tick);
            }
            else if (e.Control && e.KeyCode == Keys.M)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                Timer tmrModify = new Timer();
                tmrModify.Interval = 10;
                tmrModify.Enabled = true;
                tmrModify.Start();
                tmrModify.Tick += new EventHandler(this.tmrModify_Tick);
            }
            else if (e.KeyValue == (int)Keys.F4)
            {
                base.OnKeyDown(e);
            }

            else
            {
                // Type-ahead runs only for letters and only when the style is not DropDown, so an
                // editable text box keeps normal typing.
                char pressedChar = r2Common.Utils.Keyboard.getInstance().GetCharFromKeyEventArgs(e);

                if (Char.IsLetter(pressedChar) && DropDownStyle != ComboBoxStyle.DropDown) //check if its a character
                {
                    TimeSpan ts = DateTime.Now.Subtract(lastCharPressed);
                    // The buffer restarts after a 1300 ms pause, or when nothing is selected and
                    // no text is selected.
                    if (ts.TotalMilliseconds > 1300 || (this.SelectedText == "" && this.SelectedIndex == -1))
                        charsPressed = "";

                    charsPressed += pressedChar.ToString();
                    lastCharPressed = DateTime.Now;
                    int startIndex = this.SelectedIndex;
                    // For a second or later character the search starts one item earlier so the
                    // current item can still match. E.g. on "Apple" (index 2), typing "ap"
                    // searches after index 1 and finds index 2 again.
                    if (charsPressed.Length > 1)
                        startIndex--;
                    int nextIndex = this.FindString(charsPressed, startIndex);
                    // With no match after the start point, the search runs again from the top of
                    // the list.
                    if (nextIndex == -1) {
                        
                        // these three line just to be more windowsy      
                        nextIndex = this.FindString(charsPressed, -1);
                    }

                    if (nextIndex > -1)
                    {
                        this.SelectedIndex = nextIndex;
                        OnSelectionChangeCommitted(null);
                    }
                    else
                    {
                        e.SuppressKeyPress = true;
                        // On a miss the key is swallowed and the last-key time is set to MinValue,
                        // so the next letter starts a new buffer.
                        lastCharPressed = DateTime.MinValue;
                        return;
                    }
                    e.SuppressKeyPress = true;
                }
                else if (lb.Items.Count == 0)
                    base.OnKeyDown(e);
                else
                {
                    // show drop down if not already shown
                    if ((e.KeyData == Keys.Down
                        || e.KeyData == Keys.Up
                        || e.KeyData == Keys.Next
                        || e.KeyData == Keys.Prior)
                        || (e.KeyData == Keys.Escape
                        || e.KeyData == Keys.Return))
                    {
                        // Navigation keys open the pop-up if it is closed; Escape and Return never
                        // open it, they only close or commit.
                        if (this.dropDown.Visible == false
                            && e.KeyData != Keys.Escape
                            && e.KeyData != Keys.Return)
                        {
                            ShowDropDown();			
                        }

                        e.Handled = true;
                    }

                    // handle other keys here
                    switch (e.KeyData)
                    {
                        // Tab, Page Down and Page Up return here without reaching the base class.
                        case Keys.Tab:
                            
                            return;
                        case Keys.Down:
                            // Down and Up move the pop-up selection by one and stop at the ends;
                            // from -1, Down selects the first item.
                            if (lb.SelectedIndex != lb.Items.Count - 1)
                                lb.SelectedIndex += 1;
                            return;
                        case Keys.Up:
                            if (lb.SelectedIndex > 0)
                                lb.SelectedIndex -= 1;
                            return;
                        case Keys.Next:
                            return;
                        case Keys.Prior:
                            return;
                        case Keys.Escape:
                            CloseList();
                            DataWindow dwesc = ControlHelper.FindParentDataWindow(this);
                            dwesc.ParentForm.Activate();
                            dwesc.ParentForm.BringToFront();
                            OnScreenKeyBoard.Hide();
                            return;
                        case Keys.Return:
                            // Return commits the highlighted pop-up item, closes the pop-up and
                            // raises SelectionChangeCommitted, the same path as a mouse click in
                            // lb_MouseClick.
                            this.SelectedItem = lb.SelectedItem;
                            CloseList();

                            DataWindow dwentr = ControlHelper.FindParentDataWindow(this);
                            dwentr.ParentForm.Activate();
                            dwentr.ParentForm.BringToFront();
                            OnScreenKeyBoard.Hide();
                            OnSelectionChangeCommitted(null);
                            return;
                        default:
                            base.OnKeyDown(e);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs once for Ctrl+I. The context menu holding tsbEdit means DoLayoutInit found an
        /// editable lookup; refreshing permissions through ContextMenuStrip_Opening sets
        /// tsbAdd.Enabled before the click.
        /// </summary>
        private void tmrInsert_Tick(object sender, EventArgs e)
        {
            Timer t = (Timer)sender;
            t.Dispose();
            if (this.Enabled)
            {
                if (this.ContextMenuStrip.Items.Contains(tsbEdit) ) 
                {
                    ContextMenuStrip_Opening(null, null);

                    if (tsbAdd.Enabled)
                        tsbAdd.PerformClick();
                }
            }
        }

        /// <summary>
        /// Same as tmrInsert_Tick for Ctrl+M, but clicks tsbEdit, which is enabled only for write
        /// access on an editable lookup.
        /// </summary>
        private void tmrModify_Tick(object sender, EventArgs e)
        {
            Timer t = (Timer)sender;
            t.Dispose();
            if (this.Enabled)
            {
                if (this.ContextMenuStrip.Items.Contains(tsbEdit))
                {
                    ContextMenuStrip_Opening(null, null);

                    if (tsbEdit.Enabled)
                        tsbEdit.PerformClick();
                }
            }
        }

        /// <summary>
        /// The focused list box sees Return and Escape first; they go to OnKeyDown so the pop-up
        /// commits or cancels the same way as keys typed on the combo.
        /// </summary>
        private void lb_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                this.OnKeyDown(new KeyEventArgs(e.KeyData));
            }
        }

        /// <summary>
        /// Disposes the pop-up and the tooltip; the fields are set to null so a repeated Dispose
        /// skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (dropDown != null)
                {
                    dropDown.Dispose();
                    dropDown = null;
                }

                if (itemToolTip != null)
                {
                    itemToolTip.Dispose();
                    itemToolTip = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// True until the first WM_PAINT runs DoLayoutInit; OnSelectedValueChanged repaints only
        /// after that.
        /// </summary>
        private bool blnFirstLayout = true;
        bool designTime = true;

        /// <summary>
        /// Flat style is set because the border is drawn by hand in WndProc. If any step fails, the
        /// empty catch skips the rest of the setup; layout is always resumed in finally.
        /// </summary>
        public Combobox()
        {
            itemToolTip = new Velneto.RISr2.r2Common.Utils.ToolTipLong(this);

            this.SuspendLayout();
            try
            {
					
                this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
					
                // The list fills the host with no border of its own, so the pop-up's frame is its
                // only frame.
                lb.BorderStyle = BorderStyle.None;
                lb.Dock = DockStyle.Fill;
                EventHelper.RegisterEvent(lb, "PreviewKeyDown", new PreviewKeyDownEventHandler(lb_PreviewKeyDown));

                treeViewHost = new System.Windows.Forms.ToolStripControlHost(lb);
                this.dropDown = new ToolStripDropDown();
                this.dropDown.Items.Add(treeViewHost);
                EventHelper.RegisterEvent(dropDown, "VisibleChanged", new EventHandler(this.dropDown_VisibleChanged));
                EventHelper.RegisterEvent(dropDown, "Closing", new ToolStripDropDownClosingEventHandler(this.dropDown_Closing));

                // Both native list events hide the item tooltip so it does not cover the list.
                DropDownClosed += new EventHandler(Combobox_DropDownClosed);
                DropDown += new EventHandler(Combobox_DropDown);
            }
            catch  //happens when tap out multi validation err
            {
            }
            finally
            {
                this.ResumeLayout();
            }			
        }

        private void Combobox_DropDown(object sender, EventArgs e)
        {
            itemToolTip.Hide(this);
        }

        private void Combobox_DropDownClosed(object sender, EventArgs e)
        {
            itemToolTip.Hide(this);
        }

        /// <summary>
        /// Determines if a piece of text is being truncated based on the 
        /// width of a containing rectangle.
        /// </summary>
        /// <param name="text">The text being drawn.</param>
        /// <param name="graphics">The graphics device that is being used for drawing.</param>
        /// <param name="font">The font being used for drawing.</param>
        /// <param name="destinationBounds">The bounding rectangle where the text will be drawn.</param>
        /// <returns>A boolean indicating whether the text exceeds the destination width and will require truncation.</returns>
        bool IsTruncated(string text, Graphics graphics, Font font, Rectangle destinationBounds)
        {
            SizeF size = graphics.MeasureString(text, font); // drawn size
            Rectangle rect = new Rectangle(0, 0, destinationBounds.Width, destinationBounds.Height);
            // A 20-pixel margin counts as used width. E.g. text measuring 150×15 in bounds 160×21
            // tests the point (170, 15), which is outside, so the text counts as truncated.
            return !rect.Contains((int)size.Width + 20, (int)size.Height);
        }

        /// <summary>
        /// Runs its body only once, from the first WM_PAINT, and skips data windows in designer
        /// mode. Insert, Modify and Remove are added only when a lookup table editor exists for
        /// this combo's data set and table; Refresh is always added.
        /// </summary>
        protected void DoLayoutInit()
        {
            if (blnFirstLayout)
            {
                blnFirstLayout = false;
                DataWindow dw = ControlHelper.FindParentDataWindow(this);
                if (dw != null && !dw.IsDesignerMode)
                {
                    // add context menu items
                    ContextMenuStrip cms = new ContextMenuStrip();
                    cms.ShowCheckMargin = false;
                    cms.ShowImageMargin = false;

                    if (Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Lookups.LookupTableEditor.Exists(dw.fieldInfoProvider.GetLookupDataSet(this), dw.fieldInfoProvider.GetLookupDataTable(this)))
                    {

                        tsbAdd.Text = "Insert New <Ctrl>+I";
                        tsbEdit.Text = "Modify       <Ctrl>+M";
                        tsbDel.Text = "Remove";

                        // Click handlers are attached here only, so the three buttons do nothing
                        // if this branch is skipped.
                        cms.Items.Add(tsbEdit);
                        cms.Items.Add(tsbAdd);
                        cms.Items.Add(tsbDel);
                        tsbAdd.Click += new EventHandler(this.tsbAdd_Click);
                        tsbEdit.Click += new EventHandler(this.tsbEdit_Click);
                        tsbDel.Click += new EventHandler(this.tsbDel_Click);
                        cms.Items.Add(new ToolStripSeparator());
                    }

                    ToolStripButton tsbRefresh = new ToolStripButton();
                    tsbRefresh.Text = "Refresh";
                    cms.Items.Add(tsbRefresh);
                    tsbRefresh.Click += new EventHandler(this.tsbRefresh_Click);


                    this.ContextMenuStrip = cms;
                    // Opening recomputes the buttons' visibility and enabled state from the user's
                    // permissions each time the menu is shown.
                    this.ContextMenuStrip.Opening += new CancelEventHandler(ContextMenuStrip_Opening);
                }
            }
        }

        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            foreach (ToolStripItem tsi in this.ContextMenuStrip.Items)
            {
                tsi.AutoSize = false;
                tsi.Width = 115;
                tsi.TextAlign = ContentAlignment.MiddleLeft;
            }
            // Turning AutoSize on, laying out and turning it off again fits the menu to its items;
            // it is then fixed at 130 pixels wide.
            this.ContextMenuStrip.AutoSize = true;
            this.ContextMenuStrip.PerformLayout();
            this.ContextMenuStrip.AutoSize = false;
            this.ContextMenuStrip.Width = 130;

            DataWindow dw = GetParentDW();
            string dataSetName = dw.fieldInfoProvider.GetLookupDataSet(this);
            r2Common.Login.AuthLevelEnum authlevel = r2Common.Login.AuthLevelEnum.UNAUTHORIZED;
            // The permission key uses the table name, upper-cased, for "SiteSpecificLookup" and
            // the data set name otherwise, e.g. "Studio.Menu.Data.Lookups.COUNTRIES".
            if (dataSetName == "SiteSpecificLookup")
                authlevel = r2Common.Login.AuthorizationManager.GetAuthLevelCurrentUser("Studio.Menu.Data.Lookups." + dw.fieldInfoProvider.GetLookupDataTable(this).ToUpper());
            else
                authlevel = r2Common.Login.AuthorizationManager.GetAuthLevelCurrentUser("Studio.Menu.Data.Lookups." + dataSetName.ToUpper());

            if (authlevel == r2Common.Login.AuthLevelEnum.WRITE)
            {
                tsbEdit.Visible = true;
                tsbEdit.Text = "Modify       <Ctrl>+M";
                tsbEdit.Enabled = true;
                tsbAdd.Visible = true;
                tsbAdd.Enabled = true;
                tsbDel.Visible = true;
                tsbDel.Enabled = true;
            }
            else if (authlevel == r2Common.Login.AuthLevelEnum.READ)
            {
                tsbEdit.Visible = true;
                tsbEdit.Text = "View         <Ctrl>+M";
                tsbAdd.Visible = true;
                tsbAdd.Enabled = false;
                tsbDel.Visible = true;
                tsbDel.Enabled = false;
            }
            else
            {
                tsbEdit.Visible = false;tsbAdd.Visible = false;tsbDel.Visible = false;
            }
            // A lookup that is not editable disables Modify and Remove whatever the permission
            // level; Insert keeps its state.
            if (Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Lookups.LookupTableEditor.IsEditable(dw, this) == false)
            {
                tsbEdit.Enabled = false;
                tsbDel.Enabled = false;
            }

            this.ContextMenuStrip.AutoSize = true;
            this.ContextMenuStrip.PerformLayout();
            this.ContextMenuStrip.AutoSize = false;
        }


        /// <summary>
        /// After a confirmed, successful delete the combo is cleared and the empty value saved to
        /// the dataset before the list is reloaded.
        /// </summary>
        private void tsbDel_Click(object sender, EventArgs e)
        {
            if (Velneto.RISr2.r2Common.Controls.MessageBoxCS.Show(this, "Do you want to delete this item?", "Delete Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                DataWindow dw = ControlHelper.FindParentDataWindow(this);
                if (Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Lookups.LookupTableEditor.DeleteSelection(dw, this))
                {
                    this.SelectedItem = null;
                    this.SelectedText = "";
                    dw.SaveControlToDataset(this);
                    this.tsbRefresh_Click(sender, null);
                }
            }
        }

        /// <summary>
        /// Reloads the combo's items and value. The data window's change flag is held true during
        /// the reload and restored in finally, even when reloading throws.
        /// </summary>
        public void tsbRefresh_Click(object sender, EventArgs e)
        {
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            if (dw != null)
            {
                bool inChange = dw.mBlnInChange;
                dw.mBlnInChange = true;
                try
                {
                    // The lookup store is cleared before PopulateCombo so the items are fetched
                    // again.
                    dw.mHashDataSets.ClearLookupStore();
                    ControlHelper.PopulateCombo(this);

                    // Other combos on the screen using the same data set are refreshed only when
                    // sender is non-null.
                    if (sender != null) // request indirectly from sender refesh user clicked refresh button
                        Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Lookups.LookupTableEditor.RefreshOthersOnThisScreen(this, dw.fieldInfoProvider.GetLookupDataSet(this).ToUpper());

                    dw.LoadControl(this); // Restores value and .SelectedValue/SelectedItem
                }
                finally
                {
                    dw.mBlnInChange = inChange;
                }
                // Loads the value again after the flag is restored.
                dw.LoadControl(this); // Restores value and .SelectedValue/SelectedItem
            }
        }


        /// <summary>
        /// After a successful edit the combo is reloaded and its value loaded once more.
        /// </summary>
        private void tsbEdit_Click(object sender, EventArgs e)
        {
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            if (Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Lookups.LookupTableEditor.EditDataRow(dw, this)) // Fires the RowUpdatedEvent fires the DMR /refresh combo
            {
                this.tsbRefresh_Click(sender, null);
                dw.LoadControl(this); // Restores value and .SelectedValue/SelectedItem
            }
        }

        /// <summary>
        /// AddDataRow returns the new row's key, or null when nothing was added; a non-null key is
        /// selected in the combo and saved to the dataset.
        /// </summary>
        private void tsbAdd_Click(object sender, EventArgs e)
        {
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            object siteCode = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Lookups.LookupTableEditor.AddDataRow(dw, this);

            if (siteCode != null)
            {
                this.tsbRefresh_Click(sender, null);
                ControlHelper.SetValue(this, siteCode); // Creates a DRW, sets the value and refreses the combo displayed
                dw.SaveControlToDataset(this); // Saves the combo
            }
        }

        /// <summary>
        /// Every close of the pop-up, for any reason, also hides the on-screen keyboard.
        /// </summary>
        private void dropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            OnScreenKeyBoard.Hide();
        }

        private void dropDown_VisibleChanged(object sender, EventArgs e)
        {
        }

        #region "Layout Stuff"

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            base.OnSelectedValueChanged(e);
            if (!blnFirstLayout)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Raises SelectionChangeCommitted from outside the control, with null event data.
        /// </summary>
        public void FireSelectionChangeCommitted()
        {
            base.OnSelectionChangeCommitted(null);
        }


        /// <summary>
        /// Draws the designer comment in design mode, the rounded border whose color shows alert,
        /// focus or enabled state, then updates the tooltip for truncated text.
        /// </summary>
        private void PaintFlatControlBorder(Control ctrl, Graphics g)
        {
            // draw flat borders
            Pen pn = null;

            if (GetParentDW() != null)
            {
                if (dw.IsDesignerMode)
                {
                    if (GetParentDW().fieldInfoProvider.GetDesignComment(this) is string commentString && commentString.Length > 0)
                    {
                        g.DrawString(commentString, this.Font, Brushes.Gray, 0, 0, System.Drawing.StringFormat.GenericDefault);
                    }
                }
            }

            // Alert wins over focus: an alerted combo keeps the alert color even when focused or
            // disabled.
            if (DisplayAlert == true)
                pn = new Pen(StyleManager.AlertBorderColor, 1);
            else if (!ctrl.Focused || !(ctrl.Enabled))
                pn = new Pen(StyleManager.DefaultBorderColor, 1);
            else
                pn = new Pen(StyleManager.ActiveBorderColor, 1);

            ExtendedGraphics gOverlay = new ExtendedGraphics(g);
            try
            {
                // Two rounded rectangles with radii 5 and 2 over the same bounds make the corner
                // outline.
                gOverlay.DrawRoundRectangle(pn, 0, 0, ctrl.Width - 1, ctrl.Height - 1, 5);
                gOverlay.DrawRoundRectangle(pn, 0, 0, ctrl.Width - 1, ctrl.Height - 1, 2);
            }
            finally
            {
                if (pn != null)
                    pn.Dispose();
            }

            // tooltips for truncated text 
            try
            {
                string text = this.Text.ToString();
                
                bool truncated = false;

                // Text of 4 characters or fewer never gets the tooltip.
                if (text.Length > 4)
                {
                    truncated = IsTruncated(text,g, this.Font, Bounds);
                }

                // The tooltip holds the full text only while it is truncated; otherwise it is
                // emptied and hidden.
                if (truncated)
                {
                    itemToolTip.SetToolTip(this, text);
                }
                else
                {
                    itemToolTip.SetToolTip(this, "");
                    itemToolTip.Hide(this);
                }
            }
            catch { }
        }

        /// <summary>
        /// Focus changes repaint because the border color depends on Focused.
        /// </summary>
        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            this.Invalidate();
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            this.Invalidate();
        }

        /// <summary>
        /// The border is drawn from the control's size, so a resize needs a full repaint.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            this.Invalidate();
        }

        #endregion

        #region IParentDW Members
        /// <summary>
        /// Cached parent data window, filled by GetParentDW.
        /// </summary>
        DataWindow dw = null;

        /// <summary>
        /// Returns the cached parent once found; while the search finds none it runs again on every
        /// call.
        /// </summary>
        public DataWindow GetParentDW()
        {
            if (dw != null)
                return dw;

            dw = (DataWindow)ControlHelper.FindParent(this, typeof(DataWindow));

            return dw;
        }

        #endregion
    }
}
