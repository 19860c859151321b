namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces
{
    /// <summary>
    /// A control a Viewer binds to its controller: enabled, visible and controller name. ControlInfoProvider extends the controls that implement it.
    /// </summary>
    public interface BaseControlInterface
    {
    }
}
