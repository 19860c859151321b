/*
 * Builds the content of an appointment tooltip as a two-column table of labels. Callers set
 * StartTime, EndTime and Description and then call RefreshContent, which discards the designer's
 * labels and row styles and rebuilds the table. The rebuilt table has a thin spacer, bold Start
 * and End headers with their values, another spacer, then one full-width label per description
 * line. Each Insert helper adds one row style, bumps RowCount and places labels at the row index
 * it is given, so RefreshContent's counter decides where every row lands.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    using Velneto.RISr2.r2Common.ControlIntercept;

    /// <summary>
    /// Nothing from the properties is shown until RefreshContent runs; setting them alone leaves
    /// the display as it was.
    /// </summary>
    public class CalendarTooltipItem : UserControl
    {
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region CTOR AND DTOR

        public CalendarTooltipItem()
        {
            InitializeComponent();
        }

        #endregion CTOR AND DTOR

        /// <summary>
        /// Only this control reads StartTime and EndTime; a null or empty value leaves its row out.
        /// </summary>
        public string StartTime { private get; set; }
        public string EndTime { private get; set; }
        public string Description { get; set; }
        public Appointment Appointment { get; set; }

        public void RefreshContent()
        {
            // Mirrors the panel and the control when the user prefers right-to-left; the inserted
            // labels use Inherit, so they follow.
            if (UserPreferenceContainer.getInstance().RightToLeftSetting)
            {
                tableLayoutPanel1.RightToLeft = RightToLeft.Yes;
                RightToLeft = RightToLeft.Yes;
            }

            // Layout is suspended while rows are rebuilt, so the panel is laid out once at the
            // end.
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();

            tableLayoutPanel1.Size = new Size (185, 40);
            tableLayoutPanel1.TabIndex = 0;

            this.AutoSize = true;

            this.Size = new Size (188, 40);

            // Clearing also removes the designer's label1 and label2, so only the rows inserted
            // below are shown.
            for (int i = tableLayoutPanel1.Controls.Count - 1; i >= 0; --i)
            {
                Control old = tableLayoutPanel1.Controls[i];
                Font oldFont = old.Font;
                bool ownFont = !ReferenceEquals(oldFont, tableLayoutPanel1.Font);
                old.Dispose();
                if (ownFont)
                    oldFont.Dispose();
            }
            tableLayoutPanel1.Controls.Clear ();
            tableLayoutPanel1.RowStyles.Clear ();

            int nRow = 0;
            // Row 0 is a 5-pixel spacer, so nRow is at least 1 from here on.
            InsertEmptyLine (tableLayoutPanel1, nRow++);

            if (!string.IsNullOrEmpty(StartTime))
                InsertTime(tableLayoutPanel1, nRow++, GUIIntercept.ApplyTranslation("Start:"), StartTime); //GLOBAL_TRANS

            if (!string.IsNullOrEmpty(EndTime))
                InsertTime(tableLayoutPanel1, nRow++, GUIIntercept.ApplyTranslation("End:"), EndTime);//GLOBAL_TRANS

            // Adds a spacer and then skips one more index, so description lines start two rows
            // after the last time row. Example: with both times set, row 0 is the spacer, 1 Start,
            // 2 End, 3 the spacer, and the first description line goes to row 5.
            if (nRow > 0)
            {
                InsertEmptyLine(tableLayoutPanel1, nRow++);
                ++nRow;               
            }

            if (!string.IsNullOrEmpty(Description))
            {
                // Splits only on "\r\n" or "\n\r", so a lone "\n" stays inside one label; empty
                // lines in the middle become blank rows.
                string[] lines = Description.Split(new[] {"\n\r", "\r\n"}, StringSplitOptions.None);
                if (lines.Length > 0)
                {
                    for (int i = 0; i < lines.Length - 1; ++i)
                        InsertLabel(tableLayoutPanel1, nRow++, lines[i]);

                    // A trailing line break leaves an empty last element, which is skipped; e.g.
                    // "a\r\nb\r\n" gives rows for a and b only.
                    if (!string.IsNullOrEmpty(lines[lines.Length - 1]))
                        InsertLabel(tableLayoutPanel1, nRow++, lines[lines.Length - 1]);
                }
            }

            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.ResumeLayout (performLayout: false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout (performLayout: false);
            PerformLayout();
        }

        private void InsertLabel(TableLayoutPanel tableLayoutPanel, int row, string text)
        {
            // A default RowStyle sizes the row to its content, and the label spans both columns so
            // long text is not squeezed into the header column.
            tableLayoutPanel.RowCount++;
            tableLayoutPanel.RowStyles.Add(new RowStyle ());

            Label label = new Label ();
            tableLayoutPanel.Controls.Add(label, 0, row);
            label.AutoSize = true;
            tableLayoutPanel.SetColumnSpan(label, 2);
            label.Location = new Point (1, 1);
            label.Name = "label" + row.ToString ();
            label.Size = new Size (80, 13);
            label.TabIndex = row + 1;
            label.Text = text;
            label.RightToLeft = RightToLeft.Inherit;
        }

        private void InsertTime(TableLayoutPanel tableLayoutPanel, int row, string header, string tm)
        {
            // The bold header goes in column 0 and the value in column 1, both in the given row.
            tableLayoutPanel.RowCount++;
            tableLayoutPanel.RowStyles.Add(new RowStyle ());

            Label label1 = new Label ();
            tableLayoutPanel.Controls.Add(label1, 0, row);
            label1.AutoSize = true;
            label1.Location = new Point (1, 1);
            label1.Name = "label1" + row.ToString ();
            label1.Size = new Size (40, 13);
            label1.Font = new Font (label1.Font, FontStyle.Bold);            
            label1.TabIndex = row + 1;
            label1.Text = header;
            label1.RightToLeft = RightToLeft.Inherit;

            Label label2 = new Label ();
            tableLayoutPanel.Controls.Add(label2, 1, row);
            label2.AutoSize = true;
            label2.Location = new Point (1, 1);
            label2.Name = "label2" + row.ToString ();
            label2.Size = new Size (40, 13);
            label2.TabIndex = row + 1;
            label2.Text = tm;
            label2.RightToLeft = RightToLeft.Inherit;
        }

        private void InsertEmptyLine(TableLayoutPanel tableLayoutPanel, int row)
        {
            tableLayoutPanel.RowCount++;
            // Fixed 5-pixel height; the single-space text keeps the label from being empty.
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5));
            
            Label label = new Label ();
            tableLayoutPanel.Controls.Add(label, 0, row);
            label.AutoSize = true;
            tableLayoutPanel.SetColumnSpan(label, 2);
            label.Location = new Point (1, 1);
            label.Name = "label" + row.ToString ();
            label.Size = new Size (80, 13);
            label.TabIndex = row + 1;
            label.Text = " ";
            label.RightToLeft = RightToLeft.Inherit;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 7F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(185, 123);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "label1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 2);
            this.label2.Location = new System.Drawing.Point(3, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(179, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "label2nnnnnnnnnnnnnnnnnnnnnnnn";
            // 
            // CalendarTooltipItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CalendarTooltipItem";
            this.Size = new System.Drawing.Size(188, 126);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
