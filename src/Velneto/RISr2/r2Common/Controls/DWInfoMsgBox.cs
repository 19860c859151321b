/*
 * Shows a read-only message above a drop-down of DataSets, and displays the one chosen in a
 * read-only grid.
 */
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Controls
{
    /// <summary>Debug information about a tab or DataWindow: the message, and the rows of each of its data sets, picked from a list.</summary>
    public class DWInfoMsgBox : Form
    {
        public DWInfoMsgBox(ICollection dataSets, string title, string message, bool isTab)
        {
            // An empty title falls back to a tab or DataWindow caption, chosen by isTab.
            Text = string.IsNullOrEmpty(title) ? (isTab ? "Tab information" : "DataWindow information") : title;
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            TextBox txt = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Text = message, Dock = DockStyle.Top, Height = 160 };
            ComboBox sets = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top, DisplayMember = "DataSetName" };
            System.Windows.Forms.DataGrid grid = new System.Windows.Forms.DataGrid { Dock = DockStyle.Fill, ReadOnly = true };
            // Entries that are not DataSets are skipped.
            foreach (object o in dataSets)
                if (o is DataSet)
                    sets.Items.Add(o);
            sets.SelectedIndexChanged += (s, e) => grid.DataSource = sets.SelectedItem;
            // The grid is added first so it fills the space left over. The text box, added last,
            // docks at the very top, with the combo below it.
            Controls.Add(grid);
            Controls.Add(sets);
            Controls.Add(txt);
            // Selecting the first set raises SelectedIndexChanged, which binds the grid. With no
            // sets, the grid stays empty.
            if (sets.Items.Count > 0)
                sets.SelectedIndex = 0;
        }
    }
}
