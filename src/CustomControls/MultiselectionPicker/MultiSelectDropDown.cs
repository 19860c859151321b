using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker
{
    /// <summary>
    /// A combo box whose drop-down is a checked list: several lookup items can be picked at once.
    /// The text shows the checked items; GetCheckedRows gives them (DataRowViews when bound to
    /// a DataView). DropDownClosed and SelectionChangeCommitted are raised when the checked list closes.
    /// </summary>
    public class MultiSelectDropDown : Combobox
    {
        private readonly CheckedListBox mList = new CheckedListBox();
        private readonly ToolStripDropDown mPopup = new ToolStripDropDown();

        public MultiSelectDropDown()
        {
            mList.CheckOnClick = true;
            mList.BindingContext = new BindingContext(); // the list is bound while its drop-down is not shown
            mList.BorderStyle = BorderStyle.None;
            ToolStripControlHost host = new ToolStripControlHost(mList);
            host.Margin = Padding.Empty;
            host.Padding = Padding.Empty;
            mPopup.Padding = Padding.Empty;
            mPopup.Items.Add(host);
            mPopup.Closed += (s, e) =>
            {
                UpdateText();
                OnDropDownClosed(EventArgs.Empty);
                OnSelectionChangeCommitted(EventArgs.Empty); // a window commits a Combobox on SelectionChangeCommitted
            };
        }

        public new object DataSource
        {
            get { return mList.DataSource; }
            set { mList.DataSource = value; }
        }

        public new string DisplayMember
        {
            get { return mList.DisplayMember; }
            set { mList.DisplayMember = value; }
        }

        public new string ValueMember
        {
            get { return mList.ValueMember; }
            set { mList.ValueMember = value; }
        }

        public void ClearSelection()
        {
            for (int i = 0; i < mList.Items.Count; i++)
                mList.SetItemChecked(i, false);
            UpdateText();
        }

        public void SetItemChecked(int index, bool value)
        {
            mList.SetItemChecked(index, value);
        }

        /// <summary>The index of the item shown as display whose value is value, or -1.</summary>
        public int GetItemIndexByValueAndDisplay(string display, object value)
        {
            for (int i = 0; i < mList.Items.Count; i++)
            {
                object item = mList.Items[i];
                if (mList.GetItemText(item) != display)
                    continue;
                object itemValue = item;
                if (item is DataRowView && !string.IsNullOrEmpty(ValueMember))
                    itemValue = ((DataRowView)item)[ValueMember];
                if (Equals(itemValue == null ? null : itemValue.ToString(), value == null ? null : value.ToString()))
                    return i;
            }
            return -1;
        }

        /// <summary>Shows the checked items, comma-separated.</summary>
        public void UpdateText()
        {
            List<string> texts = new List<string>();
            foreach (object item in mList.CheckedItems)
                texts.Add(mList.GetItemText(item));
            Text = string.Join(", ", texts.ToArray());
        }

        public object[] GetCheckedRows()
        {
            object[] rows = new object[mList.CheckedItems.Count];
            mList.CheckedItems.CopyTo(rows, 0);
            return rows;
        }

        public void UpdateTxtBoxSize(Size size)
        {
            Size = size;
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            BeginInvoke(new MethodInvoker(() => DroppedDown = false));
            mList.Width = Math.Max(Width, 120);
            mList.Height = Math.Min(200, Math.Max(mList.ItemHeight * (mList.Items.Count + 1), 40));
            mPopup.Show(this, new Point(0, Height));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                mPopup.Dispose();
            base.Dispose(disposing);
        }
    }
}
