
namespace Velneto.RISr2.DataWindow.DataWindowBase.DWContainerClass
{
    /// <summary>The container "Test in RIS" opens to show, one tab each, every DataWindow that is active.</summary>
    public class ActiveDWTestContainer : DWContainer
    {
        public ActiveDWTestContainer()
        {
            Name = "ActiveDWTestContainer";
        }
    }
}
