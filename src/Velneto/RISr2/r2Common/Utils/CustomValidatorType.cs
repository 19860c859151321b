namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>The custom validations a DataWindow field can name.</summary>
    public enum CustomValidatorType
    {
        MustBeUnique,
    }
}
