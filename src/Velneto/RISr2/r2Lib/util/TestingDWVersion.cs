using System.Reflection;

namespace Velneto.RISr2.r2Lib.util
{
    /// <summary>
    /// While a DataWindow version is being tested in the RIS: TestVer is its version number (0 when
    /// none), and curTestAsm the assembly its DataWindows are loaded from.
    /// </summary>
    public static class TestingDWVersion
    {
        public static int TestVer { get; set; }
        public static Assembly curTestAsm { get; set; }
    }
}
