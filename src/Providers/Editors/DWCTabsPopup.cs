/*
 * Shows a tab list string as editable grid rows and builds the string back from them. Setting
 * Value fills the grid, reading Value serializes the current rows, and OK closes the form with
 * DialogResult.OK.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    /// <summary>
    /// Edits a DWTabs.DWCTabs string ("name\rcontrol\rreadonly\n" per tab) as a grid of tab name,
    /// data window and read-only flag. Value holds the string in and out.
    /// </summary>
    public class DWCTabsPopup : Form
    {
        private readonly DataGridView grid = new DataGridView();

        public DWCTabsPopup()
        {
            Text = "DWC Tabs";
            Width = 600;
            Height = 400;
            grid.Dock = DockStyle.Fill;
            grid.Columns.Add("TabName", "Tab name");
            grid.Columns.Add("DataWindow", "Data window");
            // A check box column, so Value can read each row's flag as a bool.
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "ReadOnly", HeaderText = "Read only" });
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(grid);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public string Value
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // The new-row placeholder and rows with a blank name are left out of the
                    // result.
                    string name = Convert.ToString(row.Cells[0].Value);
                    if (row.IsNewRow || name.Trim().Length == 0)
                        continue;
                    // A cell that was never checked can hold null rather than false, so only a
                    // real true counts as read-only.
                    bool readOnly = row.Cells[2].Value is bool && (bool)row.Cells[2].Value;
                    // Each row becomes name, control and Y or N, e.g. "Main\rdwMain\rY\n".
                    sb.Append(name).Append('\r').Append(Convert.ToString(row.Cells[1].Value)).Append('\r').Append(readOnly ? "Y" : "N").Append('\n');
                }
                return sb.ToString();
            }
            set
            {
                grid.Rows.Clear();
                // A null value just clears the grid. The empty piece after the final '\n' has no
                // name and is skipped.
                foreach (string item in (value ?? "").Split('\n'))
                {
                    string[] parts = item.Split('\r');
                    if (parts[0].Trim().Length == 0)
                        continue;
                    // A missing control defaults to empty and a missing flag to not read-only.
                    // Only "Y" checks the box.
                    grid.Rows.Add(parts[0], parts.Length > 1 ? parts[1] : "", parts.Length > 2 && parts[2] == "Y");
                }
            }
        }
    }
}
