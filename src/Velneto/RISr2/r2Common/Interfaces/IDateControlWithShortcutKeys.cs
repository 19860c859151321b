namespace Velneto.RISr2.r2Common.Interfaces
{
    /// <summary>Marks a date control that takes date shortcut keys (such as "t" for today) typed into it.</summary>
    public interface IDateControlWithShortcutKeys
    {
    }
}
