using System.Collections.Generic;
using System.Linq;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>Queries over the organisation structure tree (the OrganizationStructure lookup) and the modalities placed in it. A missing key answers -1.</summary>
    public static class OrganizationStructureHelper
    {
        internal static OrganizationStructure Orgs()
        {
            return (OrganizationStructure)RISDataStore.getInstance().getLookupTable(new OrganizationStructure().DataSetName);
        }

        internal static Modality Modalities()
        {
            return (Modality)RISDataStore.getInstance().getLookupTable(new Modality().DataSetName);
        }

        /// <summary>The organisation the modality is placed in.</summary>
        public static decimal GetOrgStructureByModalityKey(decimal modalityKey)
        {
            Modality.MODALITYRow row = Modalities().MODALITY.FindByMODALITY_KEY(modalityKey);
            return row == null || row.IsORG_STRUCTURE_KEYNull() ? -1 : row.ORG_STRUCTURE_KEY;
        }

        /// <summary>Adds the keys (as text) of every organisation below orgKey, depth first, that the list does not hold yet.</summary>
        public static void GetSonsOrgStructures(decimal orgKey, OrganizationStructure orgs, ref List<string> keys)
        {
            foreach (OrganizationStructure.ORG_STRUCTURERow son in orgs.ORG_STRUCTURE.Rows.Cast<OrganizationStructure.ORG_STRUCTURERow>()
                .Where(r => !r.IsPARENT_ORG_STRUCTURE_KEYNull() && r.PARENT_ORG_STRUCTURE_KEY == orgKey && r.ORG_STRUCTURE_KEY != orgKey))
            {
                string key = son.ORG_STRUCTURE_KEY.ToString();
                if (keys.Contains(key))
                    continue;
                keys.Add(key);
                GetSonsOrgStructures(son.ORG_STRUCTURE_KEY, orgs, ref keys);
            }
        }

        /// <summary>The organisation and its parents up to the root, the organisation first.</summary>
        internal static List<OrganizationStructure.ORG_STRUCTURERow> PathToRoot(decimal orgKey)
        {
            OrganizationStructure orgs = Orgs();
            List<OrganizationStructure.ORG_STRUCTURERow> path = new List<OrganizationStructure.ORG_STRUCTURERow>();
            for (OrganizationStructure.ORG_STRUCTURERow r = orgs.ORG_STRUCTURE.FindByORG_STRUCTURE_KEY(orgKey); r != null && !path.Contains(r);
                 r = r.IsPARENT_ORG_STRUCTURE_KEYNull() ? null : orgs.ORG_STRUCTURE.FindByORG_STRUCTURE_KEY(r.PARENT_ORG_STRUCTURE_KEY))
                path.Add(r);
            return path;
        }

        /// <summary>
        /// The organisation that protocols for orgStructureKey: the nearest one, itself included,
        /// whose ALLOW_PROTOCOLS is "Y". Without an organisation the modality's own is used.
        /// The SPS and SPS code are not needed for the organisation's default.
        /// </summary>
        public static decimal GetDefaultProtocolingOrgStructute(decimal? spsId, decimal? orgStructureKey, decimal? modalityKey, decimal? spsCodeKey)
        {
            decimal start = orgStructureKey ?? (modalityKey.HasValue ? GetOrgStructureByModalityKey(modalityKey.Value) : -1);
            OrganizationStructure.ORG_STRUCTURERow row = PathToRoot(start).FirstOrDefault(r => !r.IsALLOW_PROTOCOLSNull() && r.ALLOW_PROTOCOLS == "Y");
            return row == null ? -1 : row.ORG_STRUCTURE_KEY;
        }

        /// <summary>The organisation at the top of the tree (the one with no parent).</summary>
        public static decimal GetRootOrganization()
        {
            OrganizationStructure.ORG_STRUCTURERow root = Orgs().ORG_STRUCTURE.Rows.Cast<OrganizationStructure.ORG_STRUCTURERow>()
                .FirstOrDefault(r => r.IsPARENT_ORG_STRUCTURE_KEYNull() || r.PARENT_ORG_STRUCTURE_KEY == r.ORG_STRUCTURE_KEY);
            return root == null ? -1 : root.ORG_STRUCTURE_KEY;
        }

        /// <summary>The keys from the organisation up to the root, joined by ", " (the organisation first).</summary>
        public static string GetOrgHeirarchyFromSon(decimal orgKey)
        {
            return string.Join(", ", PathToRoot(orgKey).Select(r => r.ORG_STRUCTURE_KEY.ToString()));
        }
    }
}
