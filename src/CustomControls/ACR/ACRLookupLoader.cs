using System;
using System.Data;
using System.Linq;
using ACRCodesUCMockup;
using Velneto.RISr2.Datastore;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR
{
    /// <summary>
    /// Builds the ACR code trees from the ACRCodes lookup: anatomy codes (ACR_ANATOMY_CODE, one
    /// digit a level), the pathology codes of a first-level anatomy (ACR_PATHOLOGY_CODE, by its
    /// ACR_ANATOMY_CODE_KEY, one digit a level) and angio codes (ACR_ANGIO_CODE, dot-separated levels).
    /// Each table has its key column, CODE and DESCRIPTION; inactive rows (ACTIVE = 'N') are left out.
    /// </summary>
    public static class ACRLookupLoader
    {
        public const string LookupName = "ACRCodes";

        private static DataRow[] Rows(string table, string filter)
        {
            DataSet ds = RISDataStore.getInstance().getLookupTable(LookupName);
            if (ds == null || !ds.Tables.Contains(table))
                return new DataRow[0];
            DataTable t = ds.Tables[table];
            return t.Select(filter ?? "").Where(r => !t.Columns.Contains("ACTIVE") || !"N".Equals(r["ACTIVE"] as string)).ToArray();
        }

        private static ACRTree Build(DataRow[] rows, string keyColumn, bool dotted)
        {
            ACRTree tree = new ACRTree();
            foreach (DataRow r in rows.OrderBy(r => Convert.ToString(r["CODE"]).Length))
            {
                string code = Convert.ToString(r["CODE"]).Trim();
                if (dotted)
                    tree.AddPathAngio(code, Convert.ToString(r["DESCRIPTION"]), Convert.ToDecimal(r[keyColumn]));
                else
                    tree.AddPath(code, Convert.ToString(r["DESCRIPTION"]), Convert.ToDecimal(r[keyColumn]));
            }
            return tree;
        }

        internal static ACRTree LoadACRFromLookup()
        {
            return Build(Rows("ACR_ANATOMY_CODE", null), "ACR_ANATOMY_CODE_KEY", false);
        }

        internal static ACRTree GetPathologyByAnatomyPrefix(decimal firstLevelAnatomyKey)
        {
            return Build(Rows("ACR_PATHOLOGY_CODE", "ACR_ANATOMY_CODE_KEY = " + firstLevelAnatomyKey), "ACR_PATHOLOGY_CODE_KEY", false);
        }

        internal static ACRTree LoadAngioFromLookup()
        {
            return Build(Rows("ACR_ANGIO_CODE", null), "ACR_ANGIO_CODE_KEY", true);
        }
    }
}
