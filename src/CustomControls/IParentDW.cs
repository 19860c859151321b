/*
 * Lets a control hand back the DataWindow it reports as its parent.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    public interface IParentDW
    {
        DataWindow GetParentDW();
    }
}
