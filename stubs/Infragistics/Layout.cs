// Stand-in for Infragistics.Win.Layout (Infragistics WinForms suite): the row-layout enums the grids set.
namespace Infragistics.Win.Layout
{
    public enum GridBagLayoutAllowMoving { Default, None, AllowAll, AllowBoth }
    public enum GridBagLayoutAllowSpanSizing { Default, None, Horizontal, Vertical, Both }
}
