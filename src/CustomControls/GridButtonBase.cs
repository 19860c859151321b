/*
 * A Windows Forms button that, on a layout pass, finds the grid named by LinkedDataGrid inside its
 * parent data window and caches it. Unless it is a move button or opted out, it also inserts a
 * matching ToolStripButton into that grid's shared context menu, at a position set by
 * mOrderOfContextMenu. Clicking the menu entry goes through Button.OnClick, so the menu and the
 * button raise the same Click. Each time the menu opens, every entry copies Enabled and Visible
 * from the button stored in its Tag. OnClick first retries the lookup and, for most button types,
 * shows a warning instead of clicking when no grid is found.
 */
using System;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using System.ComponentModel;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// The buttons(s) on our data windows
    /// </summary>
    public class GridButtonBase : Button
    {
        #region Events

        /// <summary>
        /// Raised with null event args right after the named grid is found and cached; once cached,
        /// the lookup is skipped, so later layouts do not raise it again.
        /// </summary>
        public event EventHandler LinkedDataGridLoaded;

        #endregion Events

        #region Properties

        #region Public Properties

        /// <summary>
        /// Only the name is stored here; the grid is resolved by name during layout, so changing
        /// this after mLinkedDataGrid is cached does not relink the button.
        /// </summary>
        [TypeConverter(typeof(DataGridConverter))]
        [System.ComponentModel.Category("_MainConfig")]
        [System.ComponentModel.Description("Links the loading and storing of the value in the control to the selected row in a grid.")]
        public string LinkedDataGrid
        {
            get { return mStrLinkedDataGrid; }
            set { mStrLinkedDataGrid = value; }
        }

        [System.ComponentModel.Category("_MainConfig")]
        [System.ComponentModel.Description("Simply removing the image will not prevent an image from getting displayed on the button.  To make it so the default image doesn't show, set this property to 'false'.")]
        public bool ImageVisible
        {
            get { return mImageVisible; }
            set
            {
                // Setting false clears Image at once, and every layout pass clears it again, so an
                // Image assigned after this setter still ends up hidden.
                mImageVisible = value;
                if (!mImageVisible)
                {
                    Image = null;
                }
            }
        }
        /// <summary>
        /// Dictates if this button will be added to the context menu of the grid it is linked to.
        /// </summary>
        [System.ComponentModel.Category("_MainConfig")]
        [System.ComponentModel.Description("Dictates if this button will be added to the context menu of the grid it is linked to.")]
        public bool AddToGridContextMenu
        {
            // Read only while the grid is being linked, so changing it after the link neither adds
            // nor removes the menu entry.
            get { return mAddToGridContextMenu; }
            set { mAddToGridContextMenu = value; }
        }

        #endregion Public Properties

        #region Protected Properties

        protected DataGrid mLinkedDataGrid = null;
        protected string mStrLinkedDataGrid = "";
        /// <summary>
        /// The menu entry created for this button; it stays null when the button is never added to
        /// the grid's menu.
        /// </summary>
        protected ToolStripItem mToolStripItem = null;

        #endregion Protected Properties

        #region Private Properties

        private bool mImageVisible = true;
        private bool mAddToGridContextMenu = true;

        #endregion Private Properties
        #endregion Properties

        #region Constructors

        public GridButtonBase()
        {
            // Linking waits for Layout because FindParentDataWindow can only reach the data window
            // once the button sits in its parent's control tree.
            EventHelper.RegisterEvent(this, "Layout", new LayoutEventHandler(GridButtonBase_Layout));
            TextAlign = System.Drawing.ContentAlignment.TopCenter;
            ImageAlign = System.Drawing.ContentAlignment.TopLeft;
        }

        #endregion Constructors

        #region OnClick
        protected override void OnClick(EventArgs e)
        {
            //Some controls aren't in the grid tree up until load time.
            if (mLinkedDataGrid == null)
            {
                // Passing null is fine because GridButtonBase_Layout never reads its event args.
                GridButtonBase_Layout(this, null);
            }
            if (mLinkedDataGrid != null)
            {
                base.OnClick(e);
            }
            else if (typeof(CustomControls.Buttons.DWPopupButton).IsInstanceOfType(this) || typeof(CustomControls.Buttons.DWPopupWithWebSupportButton).IsInstanceOfType(this) || typeof(CustomControls.Buttons.InfoButton).IsInstanceOfType(this))
            {
                // Popup and info buttons click normally even when they have no linked grid.
                base.OnClick(e);
            }
            else
            {
                DataWindow dw = ControlHelper.FindParentDataWindow(this);
                // The message box is owned by a new top-most form so the warning shows above other
                // windows.
                using (Form owner = new Form() { TopMost = true })
                {
                    MessageBox.Show(owner, "Button " + this.Name + " on data window " + (dw != null ? dw.Name : "") + " is not linked to a data grid.", "Vue RIS");
                }
            }
        }

        #endregion OnClick

        #region GridButtonBase_Layout

        public void GridButtonBase_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            if (!mImageVisible)
            {
                Image = null;
            }
            // A null, empty or whitespace-only name means no link is made; the method returns
            // after handling the image, and ordinary buttons will warn on every click.
            if (mStrLinkedDataGrid == null || mStrLinkedDataGrid.Trim().Length == 0)
            {
                return;
            }
            // Once a grid is cached, later layouts skip all of this, so the menu entry is inserted
            // at most once per button.
            if (mLinkedDataGrid == null)
            {
                DataWindow dw = ControlHelper.FindParentDataWindow(this);
                if (dw != null)
                {
                    if (mStrLinkedDataGrid != null)
                    {
                        // The as-cast yields null when the name matches a control that is not a
                        // DataGrid, leaving the button unlinked so the next layout or click
                        // retries.
                        DataGrid grid = ControlHelper.FindControlByName(mStrLinkedDataGrid, dw) as DataGrid;
                        if (grid != null)
                        {
                            mLinkedDataGrid = grid;

                            // Move buttons still link to the grid but never get a menu entry;
                            // their places in mOrderOfContextMenu only affect where other entries
                            // are inserted.
                            if (!(this is MoveDownButton) && !(this is MoveUpButton) && AddToGridContextMenu)
                            {
                                // The first linked button on a grid creates the menu and
                                // subscribes Opening; later buttons reuse that strip, so the
                                // handler is attached once per strip. The strip is capped at 130
                                // pixels wide and holds 120-pixel items.
                                if (mLinkedDataGrid.ContextMenuStrip == null)
                                {
                                    mLinkedDataGrid.ContextMenuStrip = new ContextMenuStrip();
                                    mLinkedDataGrid.ContextMenuStrip.AutoSize = true;
                                    mLinkedDataGrid.ContextMenuStrip.ShowCheckMargin = false;
                                    mLinkedDataGrid.ContextMenuStrip.ShowImageMargin = false;
                                    mLinkedDataGrid.ContextMenuStrip.MaximumSize = new System.Drawing.Size(130, 200);
                                    mLinkedDataGrid.ContextMenuStrip.Opening += ContextMenuStrip_Opening;
                                }
                                // An empty key is never found (Mono's ContainsKey("") would match the unnamed entries).
                                if (string.IsNullOrEmpty(this.Text) || !mLinkedDataGrid.ContextMenuStrip.Items.ContainsKey(this.Text))
                                {
                                    // The entry's click runs GridButtonBase_Click, and its Tag
                                    // lets the Opening handler and GetIndex get back to this
                                    // button.
                                    mToolStripItem = new ToolStripButton(this.Text, this.Image, new EventHandler(this.GridButtonBase_Click));
                                    mToolStripItem.AutoSize = false;
                                    mToolStripItem.Width = 120;
                                    mToolStripItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                                    mToolStripItem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                                    mToolStripItem.Tag = this;

                                    int index = GetIndex(this, mLinkedDataGrid.ContextMenuStrip.Items);
                                    mLinkedDataGrid.ContextMenuStrip.Items.Insert(index, mToolStripItem);
                                }
                                mToolStripItem.AccessibleRole = AccessibleRole.None;
                                mToolStripItem.AccessibleName = this.AccessibleName;
                            }

                            if (LinkedDataGridLoaded != null)
                            {
                                LinkedDataGridLoaded(this, null);
                            }
                        }
                    }
                }
            }
        }

        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The strip holds entries from every button linked to this grid; entries whose Tag is
            // not a Button are left unchanged.
            ContextMenuStrip strip = (ContextMenuStrip)sender;
            foreach (ToolStripItem item in strip.Items)
            {
                Button b = item.Tag as Button;
                if(b!=null)
                {
                    item.Enabled = b.Enabled;
                    item.Visible = b.Visible;
                }
            }
        }
        //At this point, the context menu buttons are in a random order.  We need to order them in the order of the swim lanes.
        private int GetIndex(GridButtonBase gridButtonBase, ToolStripItemCollection toolStripItemCollection)
        {
            int retVal = 0;

            // Matching uses the exact runtime type, so a subclass of a listed button gets -1 and
            // is inserted at index 0. Example: the menu holds an AddButton entry (rank 0) and a
            // DeleteButton entry (rank 3), and an AssociateToCurrentButton (rank 2) is added.
            // AddButton counts, making 1; DeleteButton stops the loop, so the new entry is
            // inserted at index 1, between them.
            int index = Array.IndexOf(mOrderOfContextMenu, gridButtonBase.GetType());

            if (index > -1)
            {
                foreach (ToolStripItem item in toolStripItemCollection)
                {
                    // An existing entry whose type is not listed gets -1, which is below every
                    // listed rank, so it is always counted and listed entries go after it.
                    int currentItemIndex = Array.IndexOf(mOrderOfContextMenu, item.Tag.GetType());

                    if (currentItemIndex >= index)
                        break;

                    retVal++;
                }
            }
            return retVal;
        }

        private void GridButtonBase_Click(object sender, EventArgs e)
        {
            // Calls Button.OnClick directly, so menu clicks raise Click without the linked-grid
            // check in this class's OnClick.
            base.OnClick(e);
        }

        #endregion GridButtonBase_Layout

        /// <summary>
        /// An entry's position in this array sets its place in the menu, with lower positions shown
        /// higher.
        /// </summary>
        static Type[] mOrderOfContextMenu = new Type[]{typeof(AddButton),  
                                                       typeof(ProcedureCodeEdit),
                                                       typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.AssociateToCurrentButton), 
                                                       typeof(DeleteButton), 
                                                       typeof(MoveUpButton), 
                                                       typeof(MoveDownButton)};
    }
}
