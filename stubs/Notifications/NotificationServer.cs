// Stand-in for the RIS notification server (a SignalR hub; a host, not rebuilt). It lives in the
// process: whoever changes server data publishes the change here, and every connected client
// (RSNotifications) hears it.
using System;

namespace Stubs.Notifications
{
    public static class NotificationServer
    {
        /// <summary>Raised for every client when a lookup table changed on the server (the table's data set name).</summary>
        public static event Action<string> LookupTableChanged;

        /// <summary>Tells the connected clients that a lookup table changed.</summary>
        public static void PublishLookupTableChanged(string lookup)
        {
            LookupTableChanged?.Invoke(lookup);
        }
    }
}
