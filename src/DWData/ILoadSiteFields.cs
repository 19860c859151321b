namespace Velneto.RISr2.DataWindow.DataWindowBase.DWData
{
    /// <summary>
    /// A data set that adds the site's own columns to its tables when asked; DataTableHelper asks
    /// each time it hands the data set out.
    /// </summary>
    public interface ILoadSiteFields
    {
        void LoadSiteFields();
    }
}
