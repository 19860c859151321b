namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces
{
    /// <summary>
    /// A button that runs a controller field command. ControlInfoProvider extends the controls that implement it.
    /// </summary>
    public interface ButtonInterface
    {
    }
}
