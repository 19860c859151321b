/*
 * Parses one tree-path string and checks what comes out: the level name, the selected column, the
 * lookup table names and one structure entry for each table, with its role and filter. It also
 * checks that an empty path counts as empty.
 */
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Xunit;

namespace Tests
{
    public class DynamicSearchTreeHelperTests
    {
        [Fact]
        public void PathGivesLevelLookupsColumnAndNodesWithRoles()
        {
            // As the asserts read it, the level name comes before "-", the tables are separated by
            // ".", "|" starts a filter, and "+" starts the column, with the lookup names after
            // each "#".
            var h = new DynamicSearchTreeHelper("Study-W.ORDERS (a)(b).SPS (c)(d)|X=1|+NAME#LT_ONE#LT_TWO");
            Assert.Equal("Study", h.LevelName);
            Assert.Equal("NAME", h.SelectedColumn);
            Assert.Equal(new[] { "LT_ONE", "LT_TWO" }, h.LookupTablesName);
            Assert.Equal(3, h.DynamicSearchTableStructure.Count);
            Assert.Equal(DynamicSearchTreeHelper.PathRole.Irrelevant, h.DynamicSearchTableStructure[1].PartOfTheTree);
            Assert.Equal("SPS", h.DynamicSearchTableStructure[2].TableName);
            Assert.Equal("X=1", h.DynamicSearchTableStructure[2].Filter);
            Assert.True(new DynamicSearchTreeHelper("").IsEmpty);
        }
    }
}
