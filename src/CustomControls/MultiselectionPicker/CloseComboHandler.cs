/*
 * Parameterless void callback, used as the close hook of IEXTCombo.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker
{
    public delegate void CloseComboHandler();
}
