using System.Collections;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Interfaces
{
    /// <summary>
    /// Takes the data sets to show: a DataWindow, the DWTabs and the containers.
    /// </summary>
    public interface ILoadData
    {
        void LoadData(ICollection arrDataSets);
    }
}
