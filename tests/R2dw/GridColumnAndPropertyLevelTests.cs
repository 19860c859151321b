/*
 * Tests three pieces of the data window framework: the roles grid of a user's data window, the
 * property grid's display levels, and the filter-value lookup. The roles test builds a container
 * from the UserRoles type below. The constructor registers both assemblies, and GetNewInstance
 * then finds that type under the name it is given. The property test hooks the display-level
 * change event and records, for each level, the property names TypeDescriptor then reports for one
 * TextBox. The lookup test reads values straight from a static call and checks them in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests.R2dw
{
    using Velneto.RISr2.Datastore;
    using Velneto.RISr2.DataWindow.DataWindowBase;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
    using Velneto.RISr2.r2Common.Controls.CustomTypDescriptor;
    using Velneto.RISr2.r2Common.DataGrid;
    using Velneto.RISr2.r2Common.Utils;

    /// <summary>The user's roles on one tab.</summary>
    public class UserRoles : DWContainer
    {
        public UserRoles()
        {
            Name = "UserRoles";
            // One tab entry. The \r separators split it into the caption 'Roles' and the data
            // window type the tab loads, and \n ends the entry.
            dwTabs1.DWCTabs = "Roles\rDataWindow.dw.CoreUserRoles\rN\n";
        }
    }

    public class GridColumnAndPropertyLevelTests : FormTest
    {
        public GridColumnAndPropertyLevelTests()
        {
            CachableDWContainer.RegisterDLL(typeof(global::DataWindow.dw.CoreUserInfo).Assembly, "DataWindow.dll");
            // Registered under 'Tests.dll', the name GetNewInstance is given below, so the test
            // assembly's UserRoles can be created by its full type name.
            CachableDWContainer.RegisterDLL(typeof(UserRoles).Assembly, "Tests.dll");
        }

        [Fact]
        public void TheRolesGridShowsTheRoleOfEachRowByItsDescription()
        {
            CachableDWContainer c = CachableDWContainer.GetNewInstance("Tests.dll", typeof(UserRoles).FullName);
            mForm.Controls.Add(c);
            // Loads the admin user's details as the container's data; the roles grid is expected
            // to hold one row for that user.
            c.DataWindowLoadData(new ArrayList { RISDataStore.getInstance().getUserDetailByUserID("admin", true) });
            DataWindow roles = CachableDWContainer.FindDWContainer(c).dwTabs1.GetDataWindows()[0];

            // The grid is found by control name inside the first tab's data window.
            DataGridTable grid = (DataGridTable)Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.FindControlByName("dgRESOURCE_ID", roles);
            DataGridLinkedControlColumn role = (DataGridLinkedControlColumn)grid.TableStyles[0].GridColumnStyles["RESOURCE_ROLE_KEY"];
            // Taken from the grid's own BindingContext with the same DataSource and DataMember, so
            // these are exactly the rows the grid shows.
            CurrencyManager rows = (CurrencyManager)grid.BindingContext[grid.DataSource, grid.DataMember];

            Assert.Equal(1, rows.Count);
            Assert.Equal("Radiologist", role.GetColumnValueAtRowPublic(rows, 0));
            // a new row begun on the new-row line of an editable grid does not empty the other rows
            ((System.Data.DataView)rows.List).AllowNew = true;
            // The form is shown before the new row is begun, so the grid is on screen when AddNew
            // runs.
            mForm.Show();
            rows.AddNew();
            Assert.Equal("Radiologist", role.GetColumnValueAtRowPublic(rows, 0));
        }

        [Fact]
        public void ThePropertyGridShowsTheMinimumTheBasicOrAllPropertiesOfAControl()
        {
            TextBox box = new TextBox { Name = "txtUsername", MaxLength = 60 };
            Dictionary<string, List<string>> seen = new Dictionary<string, List<string>>();
            // On each level change, stores the property names TypeDescriptor now reports for the
            // box under the current level key; a level reached twice keeps only its last list.
            EventHandler onChange = (s, e) => seen[MinimumTypeDescriptionProvider.level] =
                TypeDescriptor.GetProperties(box).Cast<PropertyDescriptor>().Select(p => p.Name).ToList();
            PropertyGridDisplayLevel.ProperyGridDisplayLevelChanged += onChange;
            try
            {
                // Min, basic, then raw. The raw level is stored under the empty key, which is read
                // back below as all.
                PropertyGridDisplayLevel.ShowMin();
                PropertyGridDisplayLevel.ShowBasic();
                Assert.Equal("basic", PropertyGridDisplayLevel.GetLevel());
                PropertyGridDisplayLevel.ShowRaw();
            }
            finally
            {
                // Unhooked in finally, so a failing assertion leaves no handler on the static
                // event for later tests.
                PropertyGridDisplayLevel.ProperyGridDisplayLevelChanged -= onChange;
            }

            List<string> min = seen["min"], basic = seen["basic"], all = seen[""];
            Assert.Contains("MaxLength", min);           // set away from its default
            Assert.DoesNotContain("Multiline", min);     // left at its default
            Assert.Contains("Multiline", basic);
            Assert.DoesNotContain("AccessibleName", basic);
            Assert.Contains("AccessibleName", all);
            // Each level must strictly widen the one before it.
            Assert.True(min.Count < basic.Count && basic.Count < all.Count);
        }

        [Fact]
        public void AFilterValueIsOfferedFromTheLookupTheForeignKeyPointsTo()
        {
            // The values for ADDRESS_USAGE_KEY of ADDRESS, expected as code and description joined
            // by ' - ', in this order.
            ArrayList values = Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters.FilterValueLookupDenormilized.GetValues("ADDRESS", "ADDRESS_USAGE_KEY");

            Assert.Equal(new[] { "HOME - Home", "WORK - Work" }, values.Cast<string>().ToArray());
        }
    }
}
