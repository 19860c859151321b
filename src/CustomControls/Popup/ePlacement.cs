namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Popup
{
    /// <summary>Where a popup opens relative to the control that opens it (one of its corners).</summary>
    public enum ePlacement
    {
        BottomLeft,
        BottomRight,
        TopLeft,
        TopRight,
    }
}
