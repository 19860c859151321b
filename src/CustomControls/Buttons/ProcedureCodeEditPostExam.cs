/*
 * Runs the same change-study flow as ProcedureCodeEditDiagnose; the only difference is that its
 * AdjustPicker override puts the popup into post-exam mode instead of diagnose mode.
 */
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms;
using System.ComponentModel.Design;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public class ProcedureCodeEditPostExam : ProcedureCodeEditDiagnose
    {
        protected override void AdjustPicker(ChangeStudyPopupForm procedueCodePickerForm)
        {
            procedueCodePickerForm.SetPostExamMode();
        }
    }
}
