/*
 * Builds a legend panel with one label per availability indicator, plus an extra "Patient Booked"
 * entry. Each label shows a small colour swatch and the indicator's description. The constructor,
 * and reset_Legend later on, load the indicator lookup table into a fresh dataset and append the
 * synthetic row. They then pass the table to AddAvailabilityIndicators, which sorts, filters and
 * lays the labels out. The swatch colour comes from the column that SchColors reports as current,
 * so the legend follows the alternate-colour preference. Colour strings are "r,g,b" text; each
 * part is clamped to 0..255 before the colour is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public class LegendCtr : UserControl
    {
        #region Designer

        /// <summary>
        /// Holds only the generated legend labels, or the placeholder label; it scrolls once the
        /// labels outgrow it.
        /// </summary>
        private Panel pnlLegendLabels;
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;
        public LegendCtr()
        {
            InitializeComponent();

            // An empty user name means there is no data to load, as in the designer, so a centred
            // placeholder label fills the panel instead of the legend.
            if (RISDataStore.getInstance().UserName.Trim().Length == 0)
            {
                Label NoUser = new Label();
                NoUser.Text = "This gets pouplated at runtime.";
                NoUser.Dock = DockStyle.Fill;
                NoUser.TextAlign = ContentAlignment.MiddleCenter;
                pnlLegendLabels.Controls.Add(NoUser);
                NoUser.BringToFront();
            }
            else
            {
                AvailabilityIndicator dsIndicators = new AvailabilityIndicator();
                RISDataStore.getInstance().loadLookupTable(dsIndicators);

                // The synthetic row gets key int.MaxValue, so it always sorts after every real
                // indicator and is drawn last.
                AvailabilityIndicator.AVAILABILITY_INDICATORRow zeroRow = dsIndicators.AVAILABILITY_INDICATOR.NewAVAILABILITY_INDICATORRow();
                zeroRow.AVAILABILITY_INDICATOR_KEY = int.MaxValue;
                zeroRow.CODE = "ptPreBooked";
                zeroRow.COLOR = GUIConfiguration.getInstance().SchedulePatientAlreadyBookedColor;
                zeroRow.ALTERNATE_COLOR = GUIConfiguration.getInstance().SchedulePatientAlreadyBookedAlternate_Color;
                zeroRow.DESCRIPTION = "Patient Booked";
                zeroRow.ALLOW_DAYS_IN_ADVANCE = 0;
                zeroRow.ALLOW_N_NEXT_DAYS = 0;
                // Constraint checking is switched off before the hand-built row is added, so the
                // add runs without constraint checks.
                dsIndicators.EnforceConstraints = false;
                dsIndicators.AVAILABILITY_INDICATOR.AddAVAILABILITY_INDICATORRow(zeroRow);

                // Passing null skips the visible-key filter, so every indicator except the
                // transparent exception one is drawn.
                AddAvailabilityIndicators(dsIndicators, null);
            }
        }

        /// <summary>
        /// The caller owns the returned 11x6 bitmap and must dispose it; reset_Legend does this for
        /// the labels' images. Reading ctr.Handle creates the control's window handle if it does
        /// not exist yet.
        /// </summary>
        public static Image CreateColoredImage(Color c, Control ctr)
        {
            // The window Graphics only supplies the resolution for the new bitmap and is disposed
            // right after; drawing is done through a Graphics on the bitmap itself.
            Graphics r = Graphics.FromHwnd(ctr.Handle);
            Image ret = new Bitmap(11, 6, r);

            r.Dispose();
            r = Graphics.FromImage(ret);

            Brush b = new SolidBrush(c);

            try
            {
                r.FillRectangle(b, new Rectangle(0, 0, ret.Width, ret.Height));
                r.Flush();
            }
            finally
            {
                b.Dispose();
                r.Dispose();
            }

            return ret;
        }

        /// <summary>
        /// Rebuilds the legend so it shows only the keys in visibleAvailabilityIndicators, when
        /// filtering is enabled in configuration. Each label's swatch image is disposed before the
        /// panel is cleared, so no bitmaps are left behind on refresh.
        /// </summary>
        public void reset_Legend(List<decimal> visibleAvailabilityIndicators)
        {
            foreach (Control ctl in pnlLegendLabels.Controls)
            {
                if (ctl is Label)
                {
                    Label label = (Label)ctl;
                    if (label.Image != null)
                    { Image image = label.Image; label.Image = null; image.Dispose(); } // the label may still paint while the panel is cleared
                }
            }
            pnlLegendLabels.Controls.Clear();

            AvailabilityIndicator dsIndicators = new AvailabilityIndicator();
            RISDataStore.getInstance().loadLookupTable(dsIndicators);

            AvailabilityIndicator.AVAILABILITY_INDICATORRow zeroRow = dsIndicators.AVAILABILITY_INDICATOR.NewAVAILABILITY_INDICATORRow();
            zeroRow.AVAILABILITY_INDICATOR_KEY = int.MaxValue;
            zeroRow.CODE = "ptPreBooked";
            zeroRow.COLOR = GUIConfiguration.getInstance().SchedulePatientAlreadyBookedColor;
            zeroRow.ALTERNATE_COLOR = GUIConfiguration.getInstance().SchedulePatientAlreadyBookedAlternate_Color;
            zeroRow.DESCRIPTION = "Patient Booked";
            zeroRow.ALLOW_DAYS_IN_ADVANCE = 0;
            zeroRow.ALLOW_N_NEXT_DAYS = 0;
            dsIndicators.EnforceConstraints = false;
            dsIndicators.AVAILABILITY_INDICATOR.AddAVAILABILITY_INDICATORRow(zeroRow);

            AddAvailabilityIndicators(dsIndicators, visibleAvailabilityIndicators);
        }

        /// <summary>
        /// Keeps a gap between swatch and text whenever a label's text changes. For example, "Open"
        /// becomes "   Open", while text already starting with two spaces is left as it is.
        /// </summary>
        void rb_TextChanged(object sender, EventArgs e)
        {
            Control rb = (Control)sender;
            // Unhooking before setting Text stops the handler from running again on its own
            // change; the finally block always rehooks it.
            rb.TextChanged -= new EventHandler(rb_TextChanged);

            try
            {
                // If the length of the text is more than one character, and the first two characters are not both spaces
                if (rb.Text.Length > 1 && (rb.Text[0] != ' ' || rb.Text[1] != ' '))
                    rb.Text = "   " + rb.Text;
            }
            finally
            {
                rb.TextChanged += new EventHandler(rb_TextChanged);
            }
        }

        /// <summary>
        /// Parses "r,g,b". For example, "300,-5,128" is clamped to 255,0,128. Any string that does
        /// not split into exactly three parts gives Transparent. A non-numeric part makes int.Parse
        /// throw.
        /// </summary>
        public System.Drawing.Color ColorFromString(string p)
        {
            string[] arr = p.Split(',');

            System.Drawing.Color c = System.Drawing.Color.Transparent;

            if (arr.Length == 3)
            {
                arr[0] = SetDefaultColorInt(arr[0]);
                arr[1] = SetDefaultColorInt(arr[1]);
                arr[2] = SetDefaultColorInt(arr[2]);

                c = System.Drawing.Color.FromArgb(int.Parse(arr[0]), int.Parse(arr[1]), int.Parse(arr[2]));
            }
            return c;
        }

        public string SetDefaultColorInt(string colorInt)
        {
            //clamp colorInt to the range 0..255
            int result = int.Parse(colorInt);
            if (result > 255)
            {
                return 255.ToString();
            }
            else if (result < 0)
            {
                return 0.ToString();
            }
            else
            {
                return result.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Rows are sorted by key ascending. A row is skipped when filtering is on and a non-null
        /// visible list lacks its key, or when the row is the configured transparent exception
        /// indicator.
        /// </summary>
        private void AddAvailabilityIndicators(AvailabilityIndicator dsIndicators, List<decimal> visibleAvailabilityIndicators)
        {
            bool _first = true; // Flag the first Availability Indicator button.

            foreach (AvailabilityIndicator.AVAILABILITY_INDICATORRow ainr in dsIndicators.AVAILABILITY_INDICATOR.Select("", dsIndicators.AVAILABILITY_INDICATOR.AVAILABILITY_INDICATOR_KEYColumn.ToString()))
            {
                if (GUIConfiguration.getInstance().FilterAvailabilityIndicators)
                    if (visibleAvailabilityIndicators != null && !visibleAvailabilityIndicators.Contains(ainr.AVAILABILITY_INDICATOR_KEY))
                        continue;

                if (ainr.AVAILABILITY_INDICATOR_KEY != GUIConfiguration.getInstance().DefTransparentExceptionIndicatorKey)
                {
                    #region Create the indicator button
                    Label rbDSA = new Label();

                    // Set the first button Tag to the AVAILABILITY_INDICATOR_KEY.
                    if (_first)
                    {
                        _first = false;
                        rbDSA.Tag = ainr.AVAILABILITY_INDICATOR_KEY;
                    }

                    rbDSA.Name = ainr.CODE.ToString();

                    // Put a couple of spaces between text and image.
                    rbDSA.Text = "      " + ainr.DESCRIPTION.ToString();

                    // The row is read by column name, so it picks COLOR or ALTERNATE_COLOR
                    // according to the user's preference as held by SchColors.
                    Color c = ColorFromString(((System.Data.DataRow)ainr)[SchColors.GetInstance().IndicatorColorColumn].ToString());
                    rbDSA.Image = CreateColoredImage(c, this);

                    rbDSA.AutoSize = true;
                    rbDSA.Tag = ainr.AVAILABILITY_INDICATOR_KEY;
                    rbDSA.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    rbDSA.TextChanged += new EventHandler(rb_TextChanged);
                    rbDSA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    rbDSA.Height = 20;
                    rbDSA.Width = 200;

                    int left = 10;
                    // Labels are stacked by the number of controls already in the panel. For
                    // example, the third label added goes at y = 20 * 2 = 40.
                    rbDSA.Location = new Point(left, rbDSA.Height * pnlLegendLabels.Controls.Count);
                    pnlLegendLabels.Controls.Add(rbDSA);
                    #endregion
                }
            }

        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlLegendLabels = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlLegendLabels
            // 
            this.pnlLegendLabels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlLegendLabels.AutoScroll = true;
            this.pnlLegendLabels.Location = new System.Drawing.Point(0, 0);
            this.pnlLegendLabels.Name = "pnlLegendLabels";
            this.pnlLegendLabels.Size = new System.Drawing.Size(273, 114);
            this.pnlLegendLabels.TabIndex = 1;
            // 
            // LegendCtr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlLegendLabels);
            this.Name = "LegendCtr";
            this.Size = new System.Drawing.Size(276, 120);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
