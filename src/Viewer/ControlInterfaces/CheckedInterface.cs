namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces
{
    /// <summary>
    /// A check box or radio button whose checked state is bound to a controller field. ControlInfoProvider extends the controls that implement it.
    /// </summary>
    public interface CheckedInterface
    {
    }
}
