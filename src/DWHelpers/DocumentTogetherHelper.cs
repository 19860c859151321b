/*
 * Document Together: studies of one order may be reported in one document only when their study
 * codes belong to the same Document Together group (SPS_CODE.DOCUMENT_TOGETHER_GROUP_KEY of the
 * study code lookup). A code without a group goes with any other.
 */
using System.Collections.Generic;
using System.Data;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    public static class DocumentTogetherHelper
    {
        public const string GroupColumn = "DOCUMENT_TOGETHER_GROUP_KEY";

        /// <summary>
        /// The group the studies share (0 when none of them has one), or -1 when two of them are
        /// in different groups.
        /// </summary>
        public static int HaveTheSameDocumentTogetherGroup(List<decimal> studies)
        {
            SPSCodes codes = RISDataStore.getInstance().getLookupTable(new SPSCodes().DataSetName) as SPSCodes;
            if (codes == null || !codes.SPS_CODE.Columns.Contains(GroupColumn))
                return 0;
            int group = 0;
            foreach (decimal study in studies)
            {
                DataRow code = codes.SPS_CODE.Rows.Find(study);
                if (code == null || code[GroupColumn] == System.DBNull.Value)
                    continue;
                int studyGroup = System.Convert.ToInt32(code[GroupColumn]);
                if (group != 0 && studyGroup != group)
                    return -1;
                group = studyGroup;
            }
            return group;
        }
    }
}
