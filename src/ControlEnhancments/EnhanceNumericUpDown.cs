/*
 * Hides the spin part of a NumericUpDown when the field info provider asks for it. The change
 * waits until the control's first layout and runs only once.
 */
using System;
using Velneto.RISr2.DataWindow.DataWindowBase;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System.Drawing;
using Microsoft.ExceptionMessageBox;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments
{
	public class EnhanceNumericUpDown : IEnhance
	{
		public Type ControlType
		{
			get
			{
				return typeof(NumericUpDown);
			}
		}

		public Control DoEnhanement(Control ctr, DataWindow dw)
		{
			// The layout handler is attached only for controls flagged to hide their up-down part.
			if (dw.fieldInfoProvider.GetHideUpDown((NumericUpDown)ctr))
			{
				ctr.Layout += new LayoutEventHandler(ctr_Layout);
			}
			return ctr;
        
		}

		/// <summary>
		/// The handler detaches itself, so it runs only on the first layout. The first child
		/// control is hidden and moved off-screen, and the second fills the control.
		/// </summary>
		void ctr_Layout(object sender, LayoutEventArgs e)

		{
			Control control = (Control)sender;

			control.Layout -= new LayoutEventHandler(ctr_Layout);

			control.Controls[0].Visible = false;
			control.Controls[0].Location = new Point(-200, -200);
			control.Controls[1].Dock = DockStyle.Fill;
			control.Controls[1].BringToFront();
		}
	}
}
