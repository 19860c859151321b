using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.r2Common.Login
{
    /// <summary>
    /// Answers rights from the users' rights. Right names are dotted paths
    /// ("UI.Scheduling.AllowOverbooking"): a right not held itself takes the level held on its
    /// nearest parent path ("UI.Scheduling"), and a right held nowhere on its path is denied.
    /// Controls whose AccessibleName names a right are hidden when it is denied and disabled when
    /// it is only restricted.
    /// </summary>
    public static class AuthorizationManager
    {
        private static readonly Dictionary<decimal, Dictionary<string, AuthLevelEnum>> mRights = new Dictionary<decimal, Dictionary<string, AuthLevelEnum>>();

        /// <summary>Puts in the rights of a person (right name to level), replacing those known before.</summary>
        public static void SetRights(decimal personKey, IDictionary<string, AuthLevelEnum> rights)
        {
            lock (mRights)
                mRights[personKey] = new Dictionary<string, AuthLevelEnum>(rights, StringComparer.OrdinalIgnoreCase);
        }

        public static AuthLevelEnum GetAuthLevel(string right, decimal personKey)
        {
            Dictionary<string, AuthLevelEnum> rights;
            lock (mRights)
                if (string.IsNullOrEmpty(right) || !mRights.TryGetValue(personKey, out rights))
                    return AuthLevelEnum.DenyAccess;
            for (string path = right; ; )
            {
                AuthLevelEnum level;
                if (rights.TryGetValue(path, out level))
                    return level;
                int dot = path.LastIndexOf('.');
                if (dot <= 0)
                    return AuthLevelEnum.DenyAccess;
                path = path.Substring(0, dot);
            }
        }

        public static AuthLevelEnum GetAuthLevelCurrentUser(string right)
        {
            return GetAuthLevel(right, UserContext.getInstance().userPersonKey);
        }

        /// <summary>Hides the control when the right its AccessibleName names is denied, disables it when restricted.</summary>
        public static void ApplySecurity(Control ctrl)
        {
            if (ctrl == null || string.IsNullOrEmpty(ctrl.AccessibleName) || ctrl.AccessibleName.IndexOf('.') < 0)
                return;
            AuthLevelEnum level = GetAuthLevelCurrentUser(ctrl.AccessibleName);
            if (level == AuthLevelEnum.DenyAccess)
                ctrl.Visible = false;
            else if (level == AuthLevelEnum.READ)
                ctrl.Enabled = false;
        }

        /// <summary>Applies security to every control of the form when it loads.</summary>
        public static void Register(Form form)
        {
            if (form == null)
                return;
            form.Load += (s, e) => ApplyToTree(form);
        }

        private static void ApplyToTree(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                ApplySecurity(c);
                ApplyToTree(c);
            }
        }
    }
}
