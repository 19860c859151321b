/*
 * Swaps a placeholder procedure code picker for the working control, copying its configured
 * properties across.
 */
using System;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System.Windows.Forms;
using Microsoft.ExceptionMessageBox;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments
{
	class EnhanceProcedureCodePicker : IEnhance
	{
		public Type ControlType
		{
			get { return typeof(ProcedureCodePickerTool); }
		}
		public Control DoEnhanement(Control ctr, DataWindow dw)
		{
			ctr = Replace((ProcedureCodePickerTool)ctr, dw);
			return ctr;
		}

		/// <summary>
		/// The placeholder is disposed after its properties are copied, so callers must use the
		/// returned control.
		/// </summary>
		private static Control Replace(ProcedureCodePickerTool pnl, DataWindow dw)
		{
			ProcedureCodePickerCtr newPnl = new ProcedureCodePickerCtr();
            RuntimeConfigurableControlEnhancement.CopyOverProperties(pnl, newPnl, dw);
            pnl.Dispose();
			return newPnl;
		}
	}
}
