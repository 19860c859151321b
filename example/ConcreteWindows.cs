using System.Collections;
using System.Data;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.r2Common.Utils;

namespace DataWindow.dwc
{
    /// <summary>
    /// The example's second container: the other windows of DataWindow.dll, the user's image-viewer
    /// sign-in and groups, the person resources and the two report windows.
    /// </summary>
    public class ConcreteWindows : DWContainer
    {
        public ConcreteWindows()
        {
            Name = "ConcreteWindows";
            dwTabs1.DWCTabs = "Image viewer\rDataWindow.dw.CoreUserVMProfile\rN\nGroups\rDataWindow.dw.CoreUserGroups\rN\n" +
                "Resources\rDataWindow.dw.CoreLT_PersonResource\rN\nReport\rDataWindow.dw.CoreReportViewer\rN\nBlank report\rDataWindow.dw.CoreReportBlank\rN\n";
        }
    }
}

namespace Example
{
    /// <summary>Shows the ConcreteWindows container with a user's data sets and sends its edits back to the data store.</summary>
    public static class ConcreteWindowsHost
    {
        public static ArrayList LoadUser(string userId)
        {
            UserContext.getInstance().Login(userId, "");
            return new ArrayList
            {
                RISDataStore.getInstance().getUserDetailByUserID(userId, true),
                RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName, true).Copy(),
                new ReportDetail()
            };
        }

        public static CachableDWContainer Show(Form form, ArrayList sets)
        {
            CachableDWContainer.RegisterDLL(typeof(global::DataWindow.dw.CoreUserInfo).Assembly, "DataWindow.dll");
            CachableDWContainer.RegisterDLL(typeof(ConcreteWindowsHost).Assembly, "Example.exe");
            CachableDWContainer c = CachableDWContainer.GetInstance("Example.exe", typeof(global::DataWindow.dwc.ConcreteWindows).FullName);
            c.Dock = DockStyle.Fill;
            form.Controls.Add(c);
            c.DataWindowLoadData(sets);
            return c;
        }

        /// <summary>Commits the windows and sends the changed user and person-resource rows to the data store; false when validation fails.</summary>
        public static bool Save(CachableDWContainer c, ArrayList sets)
        {
            if (!c.DataWindowValidateData())
                return false;
            c.DataWindowSaveData();
            foreach (DataSet ds in sets)
            {
                if ((ds is ApplicationUser || ds is PersonResource) && ds.HasChanges())
                {
                    RISDataStore.getInstance().updateLookupTable(ds.GetChanges());
                    ds.AcceptChanges();
                }
            }
            return true;
        }
    }
}
