/*
 * Shows every row of the linked grid as one section of text. ViewLayout is the text of one section,
 * with {c:NAME} tokens: for each row the grid is moved to it, so the controls linked to the grid's
 * row load that row, and each token takes the Text of control NAME (or, when no such control
 * exists, the value of column NAME of the row). The view is read-only and saves nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Interface;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    [ToolboxBitmap(typeof(RichTextBox))]
    public class RepeatingView : UserControl, IDWControl
    {
        private const string C = "{c:";

        /// <summary>
        /// The text box that shows the sections; null when sections are shown as labels.
        /// </summary>
        protected RichTextBox mTextOnlyView;
        private FlowLayoutPanel mSectionsPanel;
        protected DataGrid mLinkedDataGrid;
        private string mLinkedDataGridName;
        private string mViewLayout = "";
        private bool mReadOnly = true;

        public RepeatingView()
        {
            mTextOnlyView = new RichTextBox() { Dock = DockStyle.Fill, ReadOnly = true, BorderStyle = BorderStyle.None, TabStop = false };
            Controls.Add(mTextOnlyView);
        }

        [Category("_MainConfig"), TypeConverter(typeof(DataGridConverter))]
        [Description("The grid whose rows are shown.")]
        public string LinkedDataGrid
        {
            get { return mLinkedDataGridName; }
            set { mLinkedDataGridName = value; LinkedDataGridDataGrid = null; }
        }

        [Category("_MainConfig")]
        [Description("The text of one row: {c:ControlName} tokens take the control's text for that row.")]
        public string ViewLayout
        {
            get { return mViewLayout; }
            set { mViewLayout = value ?? ""; }
        }

        [Category("_MainConfig")]
        [Description("Shows the rows in one text box (true) or as one label per row (false).")]
        public bool TextOnlyView
        {
            get { return mTextOnlyView != null; }
            set
            {
                if (value == TextOnlyView)
                    return;
                Controls.Clear();
                mTextOnlyView = null;
                mSectionsPanel = null;
                if (value)
                {
                    mTextOnlyView = new RichTextBox() { Dock = DockStyle.Fill, ReadOnly = true, BorderStyle = BorderStyle.None, TabStop = false };
                    Controls.Add(mTextOnlyView);
                }
                else
                {
                    mSectionsPanel = new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
                    Controls.Add(mSectionsPanel);
                }
            }
        }

        /// <summary>
        /// The grid found for LinkedDataGrid; setting it (null to look it up again) relinks.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataGrid LinkedDataGridDataGrid
        {
            get { return mLinkedDataGrid; }
            set
            {
                mLinkedDataGrid = value;
                LinkedDataGridChanged();
            }
        }

        public override string Text
        {
            get { return mTextOnlyView != null ? mTextOnlyView.Text : base.Text; }
            set { if (mTextOnlyView != null) mTextOnlyView.Text = value; else base.Text = value; }
        }

        public DataWindow GetParentDW()
        {
            return (DataWindow)ControlHelper.FindParent(this, typeof(DataWindow));
        }

        /// <summary>
        /// Rebuilds the view from the rows of the linked grid; the value itself is not used.
        /// </summary>
        public void SetValue(object value)
        {
            ResetDisplayValue();
            DataWindow dw = GetParentDW();
            if (mLinkedDataGrid == null && dw != null && !string.IsNullOrEmpty(mLinkedDataGridName))
            {
                LinkedDataGridDataGrid = ControlHelper.FindControlByName(mLinkedDataGridName, dw) as DataGrid;
            }
            if (mLinkedDataGrid == null || mLinkedDataGrid.DataSource == null)
                return;
            CurrencyManager cm = (CurrencyManager)mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource];
            int position = cm.Position;
            List<string> nodes = SplitLayout(mViewLayout);
            PreSetValueInit();
            for (int i = 0; i < cm.Count; i++)
            {
                SetValueForRow(cm, dw, nodes, i);
            }
            if (cm.Count > 0 && position >= 0 && position < cm.Count)
            {
                RowPositionChanged(cm, dw, position);
            }
        }

        /// <summary>
        /// Splits a layout into plain text and {c:NAME} tokens.
        /// </summary>
        private static List<string> SplitLayout(string layout)
        {
            List<string> nodes = new List<string>();
            int start = 0;
            while (start < layout.Length)
            {
                int open = layout.IndexOf(C, start, StringComparison.OrdinalIgnoreCase);
                int close = open < 0 ? -1 : layout.IndexOf('}', open);
                if (open < 0 || close < 0)
                {
                    nodes.Add(layout.Substring(start));
                    break;
                }
                if (open > start)
                    nodes.Add(layout.Substring(start, open - start));
                nodes.Add(layout.Substring(open, close - open + 1));
                start = close + 1;
            }
            return nodes;
        }

        /// <summary>
        /// Called once before the rows are written.
        /// </summary>
        protected virtual void PreSetValueInit()
        {
        }

        /// <summary>
        /// Writes the section of the row at position.
        /// </summary>
        protected virtual void SetValueForRow(CurrencyManager cm, DataWindow dw, List<string> nodes, int position)
        {
            RowPositionChanged(cm, dw, position);
            if (mTextOnlyView == null)
                AppendSectionNoTextOnlyView(nodes);
            else
                SetValuesStr(nodes);
        }

        /// <summary>
        /// Called when the linked grid changes.
        /// </summary>
        protected virtual void LinkedDataGridChanged()
        {
        }

        /// <summary>
        /// Moves the grid to the row and reloads the controls linked to the grid's row.
        /// </summary>
        protected void RowPositionChanged(CurrencyManager cm, DataWindow dw, int position)
        {
            cm.Position = position;
            if (dw != null && dw.mLinkedDataTable != null)
            {
                dw.mLinkedDataTable.bmb_PositionChanged(cm, null);
            }
        }

        /// <summary>
        /// The text of the current row: each {c:NAME} token replaced by the control's text.
        /// </summary>
        private string ResolveRow(List<string> nodes)
        {
            StringBuilder sb = new StringBuilder();
            DataWindow dw = GetParentDW();
            CurrencyManager cm = (CurrencyManager)mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource];
            DataRowView row = cm.Count > 0 ? cm.Current as DataRowView : null;
            foreach (string node in nodes)
            {
                if (!node.StartsWith(C, StringComparison.OrdinalIgnoreCase) || !node.EndsWith("}"))
                {
                    sb.Append(node);
                    continue;
                }
                string name = node.Substring(C.Length, node.Length - C.Length - 1);
                Control ctr = dw == null ? null : ControlHelper.FindControlByName(name, dw);
                if (ctr != null)
                    sb.Append(ctr.Text);
                else if (row != null && row.Row.Table.Columns.Contains(name))
                    sb.Append(Convert.ToString(row[name]));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Appends the current row's section to the text view and returns it.
        /// </summary>
        protected string SetValuesStr(List<string> nodes)
        {
            string rowStr = ResolveRow(nodes);
            if (mTextOnlyView != null)
            {
                if (mTextOnlyView.TextLength > 0)
                    mTextOnlyView.AppendText(Environment.NewLine);
                mTextOnlyView.AppendText(rowStr);
            }
            return rowStr;
        }

        /// <summary>
        /// Adds the current row's section as a label.
        /// </summary>
        protected void AppendSectionNoTextOnlyView(List<string> nodes)
        {
            if (mSectionsPanel != null)
                mSectionsPanel.Controls.Add(new Label() { AutoSize = true, Text = ResolveRow(nodes) });
        }

        public object GetValueFromControl()
        {
            return new Skip();
        }

        public bool IsReadOnly()
        {
            return mReadOnly;
        }

        public void SetReadOnly(bool blnReadonly)
        {
            mReadOnly = blnReadonly;
        }

        public void ResetDisplayValue()
        {
            if (mTextOnlyView != null)
                mTextOnlyView.Clear();
            if (mSectionsPanel != null)
                mSectionsPanel.Controls.Clear();
        }

        public List<string> GetShowMinPropertyOverrides()
        {
            return new List<string>() { "LinkedDataGrid", "ViewLayout" };
        }

        public List<string> GetShowMorePropertyOverrides()
        {
            return new List<string>() { "TextOnlyView" };
        }
    }
}
