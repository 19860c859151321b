using System;
using System.IO;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>
    /// Where the preferences live: the user's PREFERENCES text of the logged-in user's details,
    /// and a copy in the user's local application data (Velneto/RISr2/&lt;user&gt;.preferences.xml),
    /// which is read first, so preferences changed on this machine survive a restart.
    /// </summary>
    public partial class UserPreferenceContainer
    {
        private string LocalFile
        {
            get
            {
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Velneto", "RISr2");
                string name = UserName.Length == 0 ? "default" : string.Join("_", UserName.Split(Path.GetInvalidFileNameChars()));
                return Path.Combine(dir, name + ".preferences.xml");
            }
        }

        partial void LoadStored()
        {
            if (UserName.Length > 0 && File.Exists(LocalFile))
            {
                Load(File.ReadAllText(LocalFile));
                return;
            }
            UserContext user = UserContext.getInstance();
            if (user.userDetail != null && user.userDetail.APPLICATION_USER.Count > 0 && string.Equals(user.userID, UserName, StringComparison.OrdinalIgnoreCase)
                && !user.userDetail.APPLICATION_USER[0].IsPREFERENCESNull())
                Load(user.userDetail.APPLICATION_USER[0].PREFERENCES);
        }

        partial void Save()
        {
            string xml = ToXml();
            UserContext user = UserContext.getInstance();
            if (user.userDetail != null && user.userDetail.APPLICATION_USER.Count > 0 && string.Equals(user.userID, UserName, StringComparison.OrdinalIgnoreCase))
                user.userDetail.APPLICATION_USER[0].PREFERENCES = xml;
            if (UserName.Length == 0)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(LocalFile));
            File.WriteAllText(LocalFile, xml);
        }
    }
}
