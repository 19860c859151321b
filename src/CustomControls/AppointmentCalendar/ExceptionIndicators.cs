using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.DayView;
using Velneto.RISr2.DataWindow.DataWindowBase.Properties;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    /// <summary>
    /// Flags the day view's time slots that a room availability exception covers. The exceptions are keyed by
    /// modality key; here an owner is a room and the day is the view's active day.
    /// </summary>
    public class ExceptionIndicatorTimeSlot : IUIElementCreationFilter, IDisposable
    {
        public Dictionary<string, List<DateSpan>> AvailibilityExceptions { get; set; }

        public ExceptionIndicatorTimeSlot(Dictionary<string, List<DateSpan>> availibilityExceptions)
        {
            AvailibilityExceptions = availibilityExceptions;
        }

        public bool BeforeCreateChildElements(UIElement parent)
        {
            return false;
        }

        public void AfterCreateChildElements(UIElement parent)
        {
            var slot = parent as TimeSlotUIElement;
            string modalityKey;
            DateTime day;
            List<DateSpan> exceptions;
            if (slot == null || AvailibilityExceptions == null || !Locate(slot, out modalityKey, out day)
                || !AvailibilityExceptions.TryGetValue(modalityKey, out exceptions))
                return;
            DateTime start = day.Add(slot.StartTime.TimeOfDay), end = day.Add(slot.EndTime.TimeOfDay);
            if (exceptions.Any(e => e.Start < end && start < e.End) && !slot.ChildElements.OfType<ImageUIElement>().Any())
                slot.ChildElements.Add(new ImageUIElement(slot, new Rectangle(slot.Rect.Right - 12, slot.Rect.Top + 1, 10, Math.Max(1, Math.Min(10, slot.Rect.Height - 2))), Resources.FlagVector));
        }

        /// <summary>The room and the day of a slot.</summary>
        protected virtual bool Locate(TimeSlotUIElement slot, out string modalityKey, out DateTime day)
        {
            var view = slot.Control as UltraDayView;
            modalityKey = slot.Owner.Key;
            day = view != null && view.CalendarInfo != null ? view.CalendarInfo.ActiveDay.Date : DateTime.Today;
            return true;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The same flags where each owner is one day of one room, keyed "day ticks~modality key".</summary>
    public class ExceptionIndicatorDay : ExceptionIndicatorTimeSlot
    {
        public ExceptionIndicatorDay(Dictionary<string, List<DateSpan>> availibilityExceptions) : base(availibilityExceptions)
        {
        }

        protected override bool Locate(TimeSlotUIElement slot, out string modalityKey, out DateTime day)
        {
            string[] parts = slot.Owner.Key.Split('~');
            long ticks;
            modalityKey = parts.Length == 2 ? parts[1] : null;
            day = parts.Length == 2 && long.TryParse(parts[0], out ticks) ? new DateTime(ticks).Date : DateTime.MinValue;
            return modalityKey != null && day != DateTime.MinValue;
        }
    }
}
