using System;
using Stubs.Notifications;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>
    /// Notifications pushed by the RIS notification server: LookupTableChanged is raised with the
    /// data set name of a lookup table that changed on the server. The connection is made on first use.
    /// </summary>
    public static class RSNotifications
    {
        static RSNotifications()
        {
            NotificationServer.LookupTableChanged += lookup => LookupTableChanged?.Invoke(lookup);
        }

        public static event Action<string> LookupTableChanged;
    }
}
