using System.Data;

namespace Velneto.RISr2.r2Common.DataSetItems.Scheduler
{
    /// <summary>The scheduler screen layout, read from SchedulerDesignScreenData.xml (its tables come from the file).</summary>
    public class ScreenDesign : System.Data.DataSet
    {
        public ScreenDesign()
        {
            DataSetName = "ScreenDesign";
        }
    }
}
