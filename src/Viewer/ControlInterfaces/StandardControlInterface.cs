namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces
{
    /// <summary>
    /// A control whose text is bound to a controller field. ControlInfoProvider extends the controls that implement it.
    /// </summary>
    public interface StandardControlInterface
    {
    }
}
