using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search;
using Velneto.RISr2.r2Common.Login;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>
    /// The user's details from the server. Setting them fills in the person, the active
    /// resource id and the default schedule group; Login also reads the user's group and name.
    /// </summary>
    public partial class UserContext
    {
        private ApplicationUser mUserDetail;

        public ApplicationUser userDetail
        {
            get { return mUserDetail; }
            set
            {
                mUserDetail = value;
                if (value == null || value.APPLICATION_USER.Count == 0)
                    return;
                ApplicationUser.APPLICATION_USERRow user = value.APPLICATION_USER[0];
                if (!user.IsPERSON_KEYNull())
                    userPersonKey = user.PERSON_KEY;
                ApplicationUser.RESOURCE_IDRow resource = value.RESOURCE_ID.Rows.Cast<ApplicationUser.RESOURCE_IDRow>()
                    .FirstOrDefault(r => r.IsACTIVENull() || r.ACTIVE == "Y");
                if (resource != null)
                    resourceID_key = resource.RESOURCE_ID_KEY;
                ApplicationUser.USER_X_MOD_SCHED_GROUPRow group = value.USER_X_MOD_SCHED_GROUP.Rows.Cast<ApplicationUser.USER_X_MOD_SCHED_GROUPRow>()
                    .FirstOrDefault(r => !r.IsIS_DEFAULTNull() && r.IS_DEFAULT == "Y");
                DefaultModalityScheduleGroupKey = group == null ? -1 : group.MODALITY_SCHEDULE_GROUP_KEY;
            }
        }

        /// <summary>
        /// Opens the user's session: reads the user's details, user group and name from the
        /// server, gives the user the rights of the user's group, and raises LoginSuccessful. False when the server knows no such user.
        /// </summary>
        public bool Login(string userId, string password)
        {
            ApplicationUser detail = RISDataStore.getInstance().getUserDetailByUserID(userId, true);
            if (detail == null || detail.APPLICATION_USER.Count == 0)
                return false;
            userID = userId;
            PlainTextPassword = password;
            RISDataStore.getInstance().UserName = userId;
            RISDataStore.getInstance().Credentials = new System.Net.NetworkCredential(userId, password); // as the proxy's client signs its calls
            mModalityScheduleGroupKey = null;
            userDetail = detail;

            UserGroup groups = new UserGroup();
            RISDataStore.getInstance().loadLookupTable(groups);
            UserGroup.USER_X_USER_GROUPRow membership = groups.USER_X_USER_GROUP.Rows.Cast<UserGroup.USER_X_USER_GROUPRow>()
                .FirstOrDefault(r => r.PERSON_KEY == userPersonKey);
            RoleGroupKey = membership == null ? -1 : membership.USER_GROUP_KEY;

            // The user's rights are those given to the user's group (the UserRights lookup:
            // USER_RIGHT rows of USER_GROUP_KEY, RIGHT_NAME and AUTH_LEVEL).
            Dictionary<string, AuthLevelEnum> rights = new Dictionary<string, AuthLevelEnum>();
            System.Data.DataSet rightsLookup = RISDataStore.getInstance().getLookupTable("UserRights");
            if (rightsLookup != null && rightsLookup.Tables.Contains("USER_RIGHT"))
                foreach (DataRow r in rightsLookup.Tables["USER_RIGHT"].Rows)
                {
                    AuthLevelEnum level;
                    if (Convert.ToDecimal(r["USER_GROUP_KEY"], CultureInfo.InvariantCulture) == RoleGroupKey && Enum.TryParse(Convert.ToString(r["AUTH_LEVEL"]), true, out level))
                        rights[Convert.ToString(r["RIGHT_NAME"])] = level;
                }
            AuthorizationManager.SetRights(userPersonKey, rights);

            PersonResource persons = new PersonResource();
            RISDataStore.getInstance().loadLookupTable(persons);
            PersonResource.PERSONRow person = persons.PERSON.Rows.Cast<PersonResource.PERSONRow>().FirstOrDefault(r => r.PERSON_KEY == userPersonKey);
            FullName = person == null ? userId : (person.FIRST_NAME + " " + person.LAST_NAME).Trim();

            // The search boxes' flat table of person resources is built once a user is in; when
            // that fails, the first search retries it (BaseDataSetSearch.FailedOnLoginInit).
            try
            {
                BaseDataSetSearch.InitPersonResourceFlatTable();
            }
            catch (Exception)
            {
                BaseDataSetSearch.FailedOnLoginInit = true;
            }

            OnLoginSuccessful();
            return true;
        }
    }
}
