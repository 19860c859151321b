using System;
using System.Collections.Generic;

namespace SchedulingDataModel.DataModel
{
    /// <summary>A slot of the scheduling engine: when and in which room.</summary>
    public class Schedule_Item
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public decimal Modality { get; set; }
    }

    /// <summary>One study placed in a slot by the search, with the persons chosen per resource requirement.</summary>
    public class ScheduleAptItem : Schedule_Item
    {
        public decimal SPS_ID { get; set; }
        public decimal SPS_Code_Key { get; set; }
        public decimal Series_Key { get; set; } = decimal.MinusOne;
        public decimal Sequence_ID { get; set; } = decimal.MinusOne;
        public double Duration { get; set; }
        /// <summary>Requirement key (MultiResourceAssignments PK) to person key.</summary>
        public Dictionary<decimal, decimal> SelectedResourceAllocation { get; set; } = new Dictionary<decimal, decimal>();
    }

    /// <summary>One finding of the calendar's validation: 0 valid, 1 warning, 3 error.</summary>
    public class ValidationResult
    {
        public int errorLevel;
        public DateTime aptStartTime;
        public string description = "";
        public decimal modality;
    }
}
