namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>Marks a container that right-to-left mirroring leaves as it is.</summary>
    public interface INotMirrorable
    {
    }
}
