using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// Designer placeholder of the procedure code picker: EnhanceProcedureCodePicker replaces it at run time
    /// with a ProcedureCodePickerCtr that takes over its properties.
    /// </summary>
    public class ProcedureCodePickerTool : Control
    {
    }
}
