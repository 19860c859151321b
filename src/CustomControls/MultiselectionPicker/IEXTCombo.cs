/*
 * Combo contract: set up its user interface, hold a settable close callback, and expose read-only
 * display text.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker
{
    public interface IEXTCombo
    {
        void SetUserInterface();

        CloseComboHandler CloseComboDelegate
        {
            get;
            set;
        }
        string DisplayText
        {
            get;
        }
    }
}
