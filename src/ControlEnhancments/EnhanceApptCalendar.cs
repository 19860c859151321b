/*
 * Swaps a placeholder appointment calendar panel for the working calendar control, moving its
 * children and copying its properties. The result is mirrored when the user prefers right-to-left
 * layout.
 */
using System;
using System.Collections.Generic;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using System.Windows.Forms;
using System.Collections;
using Microsoft.ExceptionMessageBox;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments
{
    class EnhanceApptCalendar : IEnhance
	{
		public Type ControlType
		{
            get { return typeof(AppointmentCalendarPnl); }
		}
		/// <summary>
		/// Mirroring runs on the new control, after the replacement.
		/// </summary>
		public Control DoEnhanement(Control ctr, DataWindow dw)
		{
            ctr = Replace((AppointmentCalendarPnl)ctr, dw);
            if (UserPreferenceContainer.getInstance().RightToLeftSetting)
            {
                MirrorSubContainers(ctr);
            }
            return ctr;
		}

        /// <summary>
        /// Collects every Panel, GroupBox and UltraGroupBox inside the control, plus the control
        /// itself, and mirrors them together.
        /// </summary>
        private static void MirrorSubContainers(Control ctr)
        {
            ArrayList childControls = ControlHelper.GetControlsByType(ctr, typeof(System.Windows.Forms.Panel));
            childControls.AddRange(ControlHelper.GetControlsByType(ctr, typeof(System.Windows.Forms.GroupBox)));
            childControls.AddRange(ControlHelper.GetControlsByType(ctr, typeof(Infragistics.Win.Misc.UltraGroupBox)));
            childControls.Add(ctr);
            MirrorHelper.MirrorContainerList(childControls);
        }

		private static Control Replace(AppointmentCalendarPnl pnl, DataWindow dw)
		{
			AppointmentCalendarCtr newPnl = new AppointmentCalendarCtr();

			//Make all the subControls become subcontroted to the new control.
			for (int i = pnl.Controls.Count - 1; i >= 0; i--)
			{
				Control childCtr = pnl.Controls[i];
                newPnl.AddChildControl(childCtr);
			}

            // A panel with no parent is rejected here, after its children have already been moved
            // to newPnl.
            if (pnl.Parent == null)
            {
                throw new Exception("Datawindow Error: Appointment Calendar cannot be inside another appointment calendar.");
            }

			RuntimeConfigurableControlEnhancement.CopyOverProperties(pnl, newPnl, dw);
            // Marks the new calendar so validation does not shrink it.
            dw.fieldInfoProvider.SetDontShrinkOnValidation(newPnl, true);
			pnl.Dispose();

			return newPnl;
		}
	}
}
