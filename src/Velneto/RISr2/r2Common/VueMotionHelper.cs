using System;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.r2Common
{
    /// <summary>Builds the token that opens the web image viewer without a second login.</summary>
    public class VueMotionHelper
    {
        /// <summary>The parameters, stamped with the UTC time, encrypted and escaped for a URL.</summary>
        public string GetEncryptedToken(string parameters)
        {
            string stamped = parameters + "&time=" + DateTime.UtcNow.ToString("yyyyMMddHHmmss");
            return Uri.EscapeDataString(TripleDESHelper.Encrypt(stamped));
        }
    }
}
