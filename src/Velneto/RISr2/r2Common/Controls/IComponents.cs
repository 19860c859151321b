using System.ComponentModel;

namespace Velneto.RISr2.r2Common.Controls
{
    /// <summary>A control that hands out its designer component container.</summary>
    public interface IComponents
    {
        IContainer Components { get; }
    }
}
