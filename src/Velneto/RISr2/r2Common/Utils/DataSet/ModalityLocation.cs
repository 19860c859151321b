using System.Collections.Generic;
using System.Linq;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.r2Common.Utils.DataSet
{
    /// <summary>
    /// Where a modality or organisation is: its organisation rows from below the root down to
    /// itself, their descriptions as location text, and the facility it belongs to.
    /// </summary>
    public static class ModalityLocation
    {
        /// <summary>The organisation's rows from the top (below the root) down to the organisation itself.</summary>
        public static OrganizationStructure.ORG_STRUCTURERow[] GetOrgDataRows(decimal orgKey)
        {
            List<OrganizationStructure.ORG_STRUCTURERow> path = OrganizationStructureHelper.PathToRoot(orgKey);
            if (path.Count > 1)
                path.RemoveAt(path.Count - 1);
            path.Reverse();
            return path.ToArray();
        }

        /// <summary>The descriptions of the organisation's rows, top first, joined by ", ".</summary>
        public static string GetStringForOrg(decimal orgKey)
        {
            return string.Join(", ", GetOrgDataRows(orgKey).Select(r => (r.IsDESCRIPTIONNull() ? r.CODE : r.DESCRIPTION).Trim()));
        }

        /// <summary>The location text of the modality: the organisation it is placed in, then the modality itself.</summary>
        public static string GetModalityLocationString(decimal modalityKey)
        {
            Modality.MODALITYRow room = OrganizationStructureHelper.Modalities().MODALITY.FindByMODALITY_KEY(modalityKey);
            return GetStringForOrg(OrganizationStructureHelper.GetOrgStructureByModalityKey(modalityKey)) + ", " + (room.IsDESCRIPTIONNull() ? room.CODE : room.DESCRIPTION).Trim();
        }

        /// <summary>The nearest organisation above the modality (or its own) flagged as a facility, or -1.</summary>
        public static decimal GetParentFacilityKey(decimal modalityKey)
        {
            OrganizationStructure.ORG_STRUCTURERow facility = OrganizationStructureHelper.PathToRoot(OrganizationStructureHelper.GetOrgStructureByModalityKey(modalityKey))
                .FirstOrDefault(r => !r.IsFACILITY_FLAGNull() && r.FACILITY_FLAG == "Y");
            return facility == null ? -1 : facility.ORG_STRUCTURE_KEY;
        }
    }
}
