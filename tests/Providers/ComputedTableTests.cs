using System.Data;
using System.Linq;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Utils;
using Xunit;

namespace Tests.Providers
{
    public class ComputedTableTests
    {
        [Fact]
        public void EachComputedTableIsAddedToItsDataSetAndMirrorsItsSource()
        {
            RisState.GetInstance().Clear();
            RisState.GetInstance().Add("CurrentRoom", "CT-2");
            DataSet user = DSDetails.applicationUser.Clone();
            CustomViewFactory.PopulateCustomViews(user);

            DataTable session = user.Tables["UserSession"];
            Assert.Equal(new[] { "CurrentRoom=CT-2" }, session.Rows.Cast<DataRow>().Select(r => r[0] + "=" + r[1]));
            Assert.True(user.Tables.Contains("CurrentUserPreferences"));

            session.Rows.Add("Shift", "Night");
            ((DSCustomView)session.ExtendedProperties[typeof(UserSession)]).Sync(session);
            Assert.Equal("Night", RisState.GetInstance()["Shift"]);

            DataSet folder = DSDetails.PatientFolderDetail.Clone();
            CustomViewFactory.PopulateCustomViews(folder);
            Assert.Equal(UserContext.getInstance().userPersonKey, folder.Tables["CurrentUser"].Rows[0]["LoggedInPersonKey"]);
            Assert.Contains("CurrentUser", CustomViewFactory.GetTables(folder.DataSetName));
        }
    }
}
