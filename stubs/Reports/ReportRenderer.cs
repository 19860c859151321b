// Stand-in for the management report engine (a renderer; not rebuilt). It "renders" a report
// definition by putting the parameter values in place of its {?Name} fields and returns the text
// as the document, whatever the format asked for.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Stubs.Reports
{
    public static class ReportRenderer
    {
        public static byte[] Render(byte[] definition, IDictionary<string, string> parameters)
        {
            string text = Encoding.UTF8.GetString(definition ?? new byte[0]);
            text = Regex.Replace(text, @"\{\?(\w+)\}", m => parameters.TryGetValue(m.Groups[1].Value, out string v) ? v : "");
            return Encoding.UTF8.GetBytes(text);
        }
    }
}
