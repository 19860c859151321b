/*
 * Internal hook giving a control its new dirty state along with the DataWindow.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Interface
{
    internal interface IDirtinessVisualizer
    {
        void SetDirty( bool newDirtyState, DataWindow dw );
    }
}
