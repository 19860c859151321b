namespace Velneto.RISr2.r2Common.Login
{
    /// <summary>
    /// Access level of a right. The product's several spellings share three levels: none (0),
    /// restricted or read-only (1), and full (2).
    /// </summary>
    public enum AuthLevelEnum
    {
        DenyAccess = 0,
        Deny = 0,
        UNAUTHORIZED = 0,
        e_AuthLevelProhibited = 0,

        READ = 1,
        e_AuthLevelRestricted = 1,

        Granted = 2,
        Full = 2,
        Get = 2,
        WRITE = 2,
        e_AuthLevelNormal = 2,
    }
}
