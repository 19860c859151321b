/*
 * Parses a search-tree path string into a level name, an optional selected column, extra lookup
 * table names and an ordered list of table nodes. The string splits on '#' (the first part is the
 * path, the rest are lookup names), then on '+' (the selected column follows it), then on '-' into
 * level name, explicit path and an optional rest path, whose pieces are separated by '.'. Each
 * node piece has the form 'TABLE (parent)(current)' with an optional '|filter|'. SITE_WORKLIST
 * heads the node list of every non-empty path.
 */
#pragma warning disable 1591

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    internal class DynamicSearchTreeHelper
    {
        public class DynamicSearchTableData
        {
            public DynamicSearchTableData(string table, string parentTableColumn, string currentTableColumn, PathRole partOfTheTree = PathRole.Regular, string filter = "")
            {
                TableName = table;
                ParentTableColumn = parentTableColumn;
                CurrentTableColumn = currentTableColumn;
                PartOfTheTree = partOfTheTree;
                Filter = filter;
            }

            public string TableName { get; private set; }
            public string ParentTableColumn { get; private set; }
            public string CurrentTableColumn { get; private set; }
            public PathRole PartOfTheTree { get; private set; }
            public string Filter { get; set; }

            public string NodeText
            {
                get
                {
                    // For example TableName T2 with Filter x gives T2|x|; an empty filter gives
                    // just T2.
                    string extension = string.IsNullOrEmpty(Filter) ? string.Empty : "|" + Filter + "|";
                    return TableName + extension;
                }
            }
        }

        public enum PathRole
        {
            Irrelevant,
            Regular
        }

        public string SelectedColumn { get; private set; }

        public List<string> LookupTablesName { get; private set; }

        public List<DynamicSearchTableData> DynamicSearchTableStructure { get; private set; }

        public bool IsEmpty { get; private set; }

        public string LevelName { get; private set; }

        /// <summary>
        /// Example: "L-A.T1 (p)(c).T2 (p2)(c2)|x|-T3 (a)(b)+COL#LK1#LK2" gives LevelName L,
        /// SelectedColumn COL, lookups LK1 and LK2, and nodes SITE_WORKLIST, T1 (Irrelevant), T2
        /// (Regular, filter x) and T3 (Regular).
        /// </summary>
        public DynamicSearchTreeHelper(string path)
        {
            if (path != "")
            {
                IsEmpty = false;

                string[] allPath = path.Split('#');

                LookupTablesName = new List<string>();
                for (int i = 1; i < allPath.Length; i++)
                    LookupTablesName.Add(allPath[i]);

                string[] tmp = allPath[0].Split('+');
                if (tmp.Length > 1)
                    SelectedColumn = tmp[1];

                DynamicSearchTableStructure = new List<DynamicSearchTableData>();
                // The path must contain '-', since element 1 is read without a check; the first
                // dotted piece of the explicit path is never turned into a node.
                string[] mainLevels = tmp[0].Split('-');
                LevelName = mainLevels[0];
                string[] explicitPath = mainLevels[1].Split('.');
                DynamicSearchTableStructure.Add(new DynamicSearchTableData("SITE_WORKLIST", string.Empty, string.Empty, PathRole.Irrelevant));

                // A one-piece explicit path returns here, so any rest path after a second '-' is
                // not read.
                if (explicitPath.Length == 1)
                {
                    // only SITE_WORKLIST is needed, there is no node for the sps level
                    return;
                }
                else if (explicitPath.Length == 2)
                    AnalyzeTablePathNode(PathRole.Regular, explicitPath[1]);
                else
                {
                    // With three or more pieces, the middle ones become Irrelevant nodes and only
                    // the last is Regular.
                    for (int i = 1; i < explicitPath.Length - 1; i++)
                        AnalyzeTablePathNode(PathRole.Irrelevant, explicitPath[i]);
                    AnalyzeTablePathNode(PathRole.Regular, explicitPath[explicitPath.Length - 1]);
                }

                if (mainLevels.Length > 2)
                {
                    string[] restPath = mainLevels[2].Split('.');
                    foreach (string perTable in restPath)
                        if (perTable != string.Empty)
                            AnalyzeTablePathNode(PathRole.Regular, perTable);
                }
            }
            else
            {
                // An empty path leaves LookupTablesName and DynamicSearchTableStructure null.
                IsEmpty = true;
            }
        }
        public void AnalyzeTablePathNode(PathRole role, string path)
        {
            // The filtered form is tried first; a piece matching neither pattern adds no node.
            Match m = Regex.Match(path, @"([\w]*)\s+\(([^)]*)\)\(([^)]*)\)\|([^|]*)\|");
            if (m.Success)
                DynamicSearchTableStructure.Add(new DynamicSearchTableData(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, role, m.Groups[4].Value));
            else
            {
                m = Regex.Match(path, @"([\w]*)\s+\(([^)]*)\)\(([^)]*)\)");
                if (m.Success)
                    DynamicSearchTableStructure.Add(new DynamicSearchTableData(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, role));
            }
        }
    }

}
#pragma warning restore 1591
