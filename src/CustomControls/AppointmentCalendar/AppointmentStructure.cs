/*
 * A plain data holder with public fields and no behaviour.
 */
using Infragistics.Win.UltraWinSchedule;
using System;
using System.Collections.Generic;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public class AppointmentStructure
    {
        public DateTime startDateTime;
        public DateTime endDateTime;
        /// <summary>
        /// Stays null until assigned, not an empty list.
        /// </summary>
        public List<decimal> StudyKeys = null;
        public int duration = 0;
        public string ownerKey;
        public Owner owner;
        public string modality = "";
        /// <summary>
        /// Defaults to decimal.MinValue rather than 0.
        /// </summary>
        public decimal SPS_ID = decimal.MinValue;
        public string series = "";
        public string seriesSequenceID = "";
        public int ErrorLevel = 0;
    }
}
