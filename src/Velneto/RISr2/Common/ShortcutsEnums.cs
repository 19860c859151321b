namespace Velneto.RISr2.Common
{
    /// <summary>The actions a user can give a shortcut key to.</summary>
    public static class ShortcutsEnums
    {
        public enum ShortcutAction
        {
            WeekView,
            DayView,
            IncreaseDate,
            DecreaseDate,
            NextAppointment,
            PreviousAppointment,
            NextSpsCategoryTab,
            PrevSpsCategoryTab,
            ShowAppointmentDetails,
            GetSuggestions,
            ExportAvailability,
        }
    }
}
