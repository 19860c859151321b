namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>Validators a designer names for a control (ValidationFactory finds them by this name).</summary>
    public enum CustomValidatorType
    {
        MustBeUnique,
    }
}
