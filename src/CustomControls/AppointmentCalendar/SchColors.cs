/*
 * Holds one shared set of appointment-state colours that matches the user's alternate-colour
 * preference. Values come from GUIConfiguration strings, or from fixed colours in the designer.
 * GetInstance lazily creates the single instance, whose constructor runs Init and subscribes to
 * login and lookup-table changes. Init picks either the normal or the alternate colour set and the
 * matching indicator column for LegendCtr. It pushes the valid, warning and error colours into
 * static fields of Appointment and AppointmentCalendarCtr, then raises SchColorsChanged. When the
 * relevant lookup tables change, FireChange reruns Init, but only if someone listens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.r2Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public class SchColors
    {
        #region Members
        /// <summary>
        /// Used only for its column names, which identify the normal and alternate colour columns.
        /// </summary>
        private static AvailabilityIndicator dsIndicators = new AvailabilityIndicator();
        private static ApplicationUser applicationUser = new ApplicationUser();
        private static ConfigurationDetail ConfigurationDetail = new ConfigurationDetail();
        private string mIndicatorColorColumn = dsIndicators.AVAILABILITY_INDICATOR.COLORColumn.ColumnName;
        /// <summary>
        /// The static defaults apply until Init runs and replaces them with the preference-based
        /// set.
        /// </summary>
        private static Color mScheduleAptWarning = DesignTime.Check ? Color.Yellow : ColorFromString(GUIConfiguration.getInstance().ScheduleAptWarningColor);
        private static Color mScheduleAptError = DesignTime.Check ? Color.Red : ColorFromString(GUIConfiguration.getInstance().ScheduleAptErrorColor);
        private static Color mScheduleAptPreviouslyBooked = DesignTime.Check ? Color.Yellow : ColorFromString(GUIConfiguration.getInstance().ScheduleAptPreviouslyBookedColor);
        private static Color mSchedulePatientAlreadyBooked = DesignTime.Check ? Color.Black : ColorFromString(GUIConfiguration.getInstance().SchedulePatientAlreadyBookedColor);
        private static Color mSchedulingSettingsWarningColor = DesignTime.Check ? Color.PeachPuff : ColorFromString(GUIConfiguration.getInstance().SchedulingSettingsWarningColor);
        public string IndicatorColorColumn
        {
            get { return mIndicatorColorColumn; }
        }
        private Color mScheduleAptValid = DesignTime.Check ? Color.Green : ColorFromString(GUIConfiguration.getInstance().ScheduleAptValidColor);
        public Color ScheduleAptError
        {
            get { return mScheduleAptError; }
        }
        public Color ScheduleAptValid
        {
            get { return mScheduleAptValid; }
        }
        public Color ScheduleAptWarning
        {
            get { return mScheduleAptWarning; }
        }
        public Color ScheduleAptPreviouslyBooked
        {
            get { return mScheduleAptPreviouslyBooked; }
        }
        public Color SchedulePatientAlreadyBooked
        {
            get { return mSchedulePatientAlreadyBooked; }
        }
        public Color SchedulingSettingsWarningColor
        {
            get { return mSchedulingSettingsWarningColor; }
        }
        #endregion

        #region Construction

        static object obj = new object();

        static SchColors mInstance = null;
        private SchColors()
        {
            Init();

            UserContext.getInstance().LoginSuccessful += new EventHandler(SchColors_LoginSuccessful);
            RISDataStore.getInstance().LookupTableChanged += new RISDataStore.LookupTableChangedHandler(SchColors_LookupTableChanged);
        }

        /// <summary>
        /// Refreshes only when the changed lookups include the application-user or configuration
        /// dataset names, compared in upper case.
        /// </summary>
        void SchColors_LookupTableChanged(List<string> lookups)
        {
            if(lookups.Contains(applicationUser.DataSetName.ToUpper()) || lookups.Contains(ConfigurationDetail.DataSetName.ToUpper()))
                FireChange();
        }

        /// <summary>
        /// A new login can bring a different colour preference, so the colours are chosen again.
        /// </summary>
        void SchColors_LoginSuccessful(object sender, EventArgs e)
        {
            Init();
        }

        #endregion
        #region Methods

        public event EventHandler SchColorsChanged;
        private void Init()
        {
            if (!DesignTime.Check && UserPreferenceContainer.getInstance().SchedulingAlternateColor)
            {
                mIndicatorColorColumn = dsIndicators.AVAILABILITY_INDICATOR.ALTERNATE_COLORColumn.ColumnName;
                mScheduleAptValid = ColorFromString(GUIConfiguration.getInstance().ScheduleAptValidAlternate_Color);
                mScheduleAptWarning = ColorFromString(GUIConfiguration.getInstance().ScheduleAptWarningAlternate_Color);
                mScheduleAptError = ColorFromString(GUIConfiguration.getInstance().ScheduleAptErrorAlternate_Color);
                mScheduleAptPreviouslyBooked = ColorFromString(GUIConfiguration.getInstance().ScheduleAptPreviouslyBookedAlternate_Color);
                mSchedulePatientAlreadyBooked = ColorFromString(GUIConfiguration.getInstance().SchedulePatientAlreadyBookedAlternate_Color);
                mSchedulingSettingsWarningColor = ColorFromString(GUIConfiguration.getInstance().SchedulingSettingsWarningAlternateColor);
            }
            else
            {
                mIndicatorColorColumn = dsIndicators.AVAILABILITY_INDICATOR.COLORColumn.ColumnName;
                mScheduleAptValid = DesignTime.Check ? Color.Green : ColorFromString(GUIConfiguration.getInstance().ScheduleAptValidColor);
                mScheduleAptWarning = DesignTime.Check ? Color.Yellow : ColorFromString(GUIConfiguration.getInstance().ScheduleAptWarningColor);
                mScheduleAptError = DesignTime.Check ? Color.Red : ColorFromString(GUIConfiguration.getInstance().ScheduleAptErrorColor);
                mScheduleAptPreviouslyBooked = DesignTime.Check ? Color.Yellow : ColorFromString(GUIConfiguration.getInstance().ScheduleAptPreviouslyBookedColor);
                mSchedulePatientAlreadyBooked = DesignTime.Check ? Color.Black : ColorFromString(GUIConfiguration.getInstance().SchedulePatientAlreadyBookedColor);
                mSchedulingSettingsWarningColor = DesignTime.Check ? Color.PeachPuff : ColorFromString(GUIConfiguration.getInstance().SchedulingSettingsWarningColor);
            }
            // These static fields are set here on every Init, so the calendar picks up the current
            // valid, warning and error colours.
            Appointment.barColorDefault = mScheduleAptValid; // Initialize to "Valid" color
            AppointmentCalendarCtr.mActiveItemGoodBarColor = mScheduleAptValid;
            AppointmentCalendarCtr.mActiveItemWarningBarColor = mScheduleAptWarning;
            AppointmentCalendarCtr.mActiveItemErrorBarColor = mScheduleAptError;

            if (SchColorsChanged != null)
                SchColorsChanged(this, null);
        }
        /// <summary>
        /// Double-checked locking: the inner null test stops a second instance when two threads
        /// pass the outer test together.
        /// </summary>
        public static SchColors GetInstance()
        {
            if (mInstance == null)
            {
                lock (obj)
                {
                    if (mInstance == null)
                    {
                        mInstance = new SchColors();
                    }
                }
            }
            return mInstance;
        }


        /// <summary>
        /// Unlike the legend's version, this does not clamp. Parts outside 0..255 make
        /// Color.FromArgb throw, and anything other than three parts gives Transparent.
        /// </summary>
        private static Color ColorFromString(string p)
        {
            string[] arr = p.Split(',');

            Color c = Color.Transparent;

            if (arr.Length == 3)
                c = Color.FromArgb(int.Parse(arr[0]), int.Parse(arr[1]), int.Parse(arr[2]));

            return c;
        }

        /// <summary>
        /// Does nothing while SchColorsChanged has no subscribers. Errors from Init are caught and
        /// reported through VSDebug instead of being thrown to the caller.
        /// </summary>
        public void FireChange()
        {
            if (SchColorsChanged != null)
            {
                try
                {
                    Init();
                }
                catch (Exception ex)
                {
                    VSDebug.DisplayErrorToVSDeveloper("Error fireing schColorChanges", ex);
                }
            }
        }

        #endregion
    }

}
