namespace Velneto.RISr2.DataWindow.DataWindowBase.DWContainerClass
{
    /// <summary>
    /// The container of the "Test in RIS" mode that shows every window listed as active, one tab
    /// each; CachableDWContainer fills its DWTabs from the active window list.
    /// </summary>
    public class ActiveDWTestContainer : DWContainer
    {
        public ActiveDWTestContainer()
        {
            Name = "ActiveDWTestContainer";
        }
    }
}
