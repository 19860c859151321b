using System;
using System.Collections.Generic;
using System.Data;

namespace Scheduling.DataModel.SearchDM
{
    /// <summary>How the persons of a resource requirement are chosen; the names are the SELECTION_TEXT values.</summary>
    public enum ResourceSelectionType
    {
        Undefined, OR, OTHER, All, Single, Multiple, Specific, Manual
    }

    /// <summary>One resource (role) a study needs, with the persons that may fill it.</summary>
    public class ResourceRequirement
    {
        public decimal SPSID { get; set; }
        public decimal SPSCodeKey { get; set; }
        public decimal RequirementKey { get; set; }
        public decimal ResourceRoleTypeKey { get; set; }
        public decimal RequiredPersonKey { get; set; } = -1;
        public List<decimal> SubsetPersonKeys { get; set; } = new List<decimal>();
        public ResourceSelectionType ResourceSelectionType { get; set; }
    }

    /// <summary>A room with how many of the studies it takes and their summed priority, for ordering rooms.</summary>
    public class ModalityIdentifier
    {
        public decimal Key { get; set; }
        public int Priority { get; set; }
        public int SpsCount { get; set; }
        public string Name { get; set; }
    }

    /// <summary>Thrown when a study's duration after its modifier is not positive.</summary>
    public class NegativeDurationException : Exception
    {
        public decimal Duration { get; private set; }
        public NegativeDurationException(decimal duration) : base("Duration " + duration + " is not positive") { Duration = duration; }
    }

    /// <summary>The lookup data sets the search reads, handed over in one piece.</summary>
    public class SearchDataSets
    {
        public DataSet ModalityScheduleGroupSet, ScheduleTemplateSet, SPSDetailSet, SPSCodesSet, ModalityDurationSet, ModalitySet,
            HolidaySet, AvailabilityIndicatorSet, ResourceScheduleSet, ResourceAvailableExceptionSet, ScheduleExceptionSet, ResourceLocationsSet;
        public DataView TemplateItemsForModalities, TemplateItemsForResources, ResourceScheduleView;

        public SearchDataSets(DataSet modalityScheduleGroup, DataSet scheduleTemplate, DataSet spsDetail, DataSet spsCodes, DataSet modalityDuration,
            DataSet modality, DataSet holiday, DataSet availabilityIndicator, DataSet resourceSchedule, DataSet resourceAvailableException,
            DataSet scheduleException, DataSet resourceLocations, DataView templateItemsForModalities, DataView templateItemsForResources, DataView resourceScheduleView)
        {
            ModalityScheduleGroupSet = modalityScheduleGroup; ScheduleTemplateSet = scheduleTemplate; SPSDetailSet = spsDetail; SPSCodesSet = spsCodes;
            ModalityDurationSet = modalityDuration; ModalitySet = modality; HolidaySet = holiday; AvailabilityIndicatorSet = availabilityIndicator;
            ResourceScheduleSet = resourceSchedule; ResourceAvailableExceptionSet = resourceAvailableException; ScheduleExceptionSet = scheduleException;
            ResourceLocationsSet = resourceLocations; TemplateItemsForModalities = templateItemsForModalities;
            TemplateItemsForResources = templateItemsForResources; ResourceScheduleView = resourceScheduleView;
        }
    }
}
