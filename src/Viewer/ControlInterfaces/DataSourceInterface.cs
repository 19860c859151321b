namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces
{
    /// <summary>
    /// A list or grid control whose data source is bound to a controller field. ControlInfoProvider extends the controls that implement it.
    /// </summary>
    public interface DataSourceInterface
    {
    }
}
