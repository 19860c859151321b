/*
 * Builds a scrollable column of buttons, one per modality key passed in, each key being looked up
 * in the shared modality table held by the procedure code picker. Rows are sorted by description.
 * The walk-in display-name setting chooses each caption. Every button carries its modality key in
 * Tag and raises the one click handler passed in. The inner panel grows as buttons are stacked,
 * and the control takes the panel's size plus one vertical scroll bar's width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using SystemConfiguration = Velneto.RISr2.Configuration.SystemConfiguration;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    public partial class ModalitiesBySPSButtonsList : UserControl
    {
        public ModalitiesBySPSButtonsList(List<decimal> modalityKeyList, EventHandler cliakHandler)
        {
            InitializeComponent();

            // Keys are resolved against this shared table in the order given, but that order is
            // lost by the description sort below.
            var modality = UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr.mModality;
            var modalityRows = new List<Modality.MODALITYRow>();
            foreach (var mk in modalityKeyList)
            {
                var modalityRow = modality.MODALITY.FindByMODALITY_KEY(mk);
                modalityRows.Add(modalityRow);
            }

            // Starts 74 by 5 pixels and only ever grows: the loop widens it to the widest button
            // and adds each button's height.
            var vertPanel = new Panel();
            vertPanel.AutoSize = true;
            vertPanel.AutoSizeMode = AutoSizeMode.GrowOnly;
            vertPanel.Size = new System.Drawing.Size(74, 5);

            // Point is a struct, so each button keeps its own copy of loc; moving loc.Y down
            // afterwards places the next button directly below without shifting earlier ones.
            System.Drawing.Point loc = new System.Drawing.Point(-1, 1);

            var modalityDisplayName = GUIConfiguration.getInstance().ModalityDisplayNameForWalkIn;

            // TabIndex follows this sorted order, so keyboard order matches the on-screen order.
            modalityRows = modalityRows.OrderBy(x=>x.DESCRIPTION).ToList();
            for (int i = 0; i < modalityRows.Count; i++)
            {
                Button mButton = new Button();
                mButton.AutoSize = true;
                mButton.AutoSizeMode = AutoSizeMode.GrowOnly;
                mButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                mButton.TabIndex = i;
                mButton.Location = loc;
                mButton.Click += new System.EventHandler(cliakHandler);

                // The setting is matched case-insensitively, so "AE_Title" and "ae_title" both
                // pick the AE title caption.
                if (modalityDisplayName.ToLower() == "ae_title")
                {
                    // Unlike the default branch, a null AE title here gives an empty caption
                    // rather than falling back to the description.
                    mButton.Text = !modalityRows[i].IsAE_TITLENull() ? modalityRows[i].AE_TITLE : string.Empty;
                }
                else if (modalityDisplayName.ToLower() == "code")
                {
                    mButton.Text = modalityRows[i].CODE;
                }
                else if (modalityDisplayName.ToLower() == "description")
                {
                    mButton.Text = modalityRows[i].DESCRIPTION;
                }
                else
                {
                    // Default is to use AE Title if it exists.
                    mButton.Text = !modalityRows[i].IsAE_TITLENull() ? modalityRows[i].AE_TITLE : modalityRows[i].DESCRIPTION;
                }

                // The click handler can read the chosen modality's key back from the sender's Tag.
                mButton.Tag = modalityRows[i].MODALITY_KEY;
                // A long caption can still make the auto-sized button wider than this. The panel
                // is then widened to match, and earlier buttons, anchored left and right, stretch
                // with it.
                mButton.Width = vertPanel.Width;
                vertPanel.Controls.Add(mButton);
                loc.Y += mButton.Height;
                if (vertPanel.Width < mButton.Width)
                {
                    vertPanel.Width = mButton.Width;
                }
                // Example: starting from 5, three buttons 23 pixels high leave the panel 74 high.
                vertPanel.Height += mButton.Height;
            }

            // set the size of the UserControl to the size of the panel, and then add the panel to the control
            this.Size = vertPanel.Size;
            // Add some extra room for the vertical scroll bar.
            this.Width = this.Width + System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
            // AutoScroll, set in InitializeComponent, lets the buttons scroll once a parent makes
            // the control smaller than the panel.
            this.Controls.Add(vertPanel);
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
			base.Dispose( disposing );
		}


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ModalitiesBySPSButtonsList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Name = "ModalitiesBySPSButtonsList";
            this.Size = new System.Drawing.Size(16, 13);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Stays null unless designer components are added, which is why Dispose checks it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }

}
