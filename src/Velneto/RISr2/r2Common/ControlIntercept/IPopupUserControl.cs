namespace Velneto.RISr2.r2Common.ControlIntercept
{
    /// <summary>A user control shown in a PopupForm, which asks it before the popup closes.</summary>
    public interface IPopupUserControl
    {
        bool AcceptPopupClosing();
    }
}
