using System;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>
    /// The logged-in user's session: who the user is, the schedule group in use, and the
    /// LoginSuccessful event raised once a login has completed.
    /// </summary>
    public partial class UserContext
    {
        private static readonly UserContext mInstance = new UserContext();
        private decimal? mModalityScheduleGroupKey;

        public static UserContext getInstance()
        {
            return mInstance;
        }

        public event EventHandler LoginSuccessful;

        public string userID { get; set; }
        public string PlainTextPassword { get; set; }
        public decimal userPersonKey { get; set; } = -1;
        public decimal resourceID_key { get; set; } = -1;
        public string FullName { get; set; }
        public decimal RoleGroupKey { get; set; } = -1;

        /// <summary>The user's default schedule group, -1 when the user has none.</summary>
        public decimal DefaultModalityScheduleGroupKey { get; set; } = -1;

        /// <summary>The schedule group in use: the default group until one is chosen.</summary>
        public decimal ModalityScheduleGroupKey
        {
            get { return mModalityScheduleGroupKey ?? DefaultModalityScheduleGroupKey; }
            set { mModalityScheduleGroupKey = value; }
        }

        protected internal void OnLoginSuccessful()
        {
            EventHandler handler = LoginSuccessful;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
