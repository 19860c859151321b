using System.Globalization;
using System.Linq;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search.DynamicFilters
{
    /// <summary>
    /// The dynamic filters a search field can name: CURRENT_USER (the user's person key),
    /// CURRENT_RESOURCE (the user's resource id), MODALITY_SCHEDULE_GROUP (the group in use),
    /// USER_MODALITY_SCHEDULE_GROUPS (all of the user's groups), CURRENT_SECTION (the shell's
    /// section), or the name of a session parameter. Any other name has no filter (null).
    /// </summary>
    public static class DynamicFilterFactory
    {
        private static string Text(decimal d) { return d.ToString(CultureInfo.InvariantCulture); }

        public static DynamicFilter GetFilter(string name)
        {
            UserContext user = UserContext.getInstance();
            switch ((name ?? "").Trim().ToUpperInvariant())
            {
                case "CURRENT_USER": return new DynamicFilter(new[] { Text(user.userPersonKey) });
                case "CURRENT_RESOURCE": return new DynamicFilter(new[] { Text(user.resourceID_key) });
                case "MODALITY_SCHEDULE_GROUP": return new DynamicFilter(new[] { Text(user.ModalityScheduleGroupKey) });
                case "USER_MODALITY_SCHEDULE_GROUPS":
                    return user.userDetail == null ? null
                        : new DynamicFilter(user.userDetail.USER_X_MOD_SCHED_GROUP.Select(r => Text(r.MODALITY_SCHEDULE_GROUP_KEY)));
                case "CURRENT_SECTION": return new DynamicFilter(new[] { Text(RISShellViewDataElements.SectionCode) });
            }
            object value;
            return name != null && RisState.GetInstance().TryGetValue(name, out value) && value != null ? new DynamicFilter(new[] { value.ToString() }) : null;
        }
    }
}
