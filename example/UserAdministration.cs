using System.Collections;
using System.Data;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.r2Common.Utils;

namespace DataWindow.dwc
{
    /// <summary>
    /// The example's container: a user's details on the tabs of the concrete windows of DataWindow.dll.
    /// </summary>
    public class UserAdministration : DWContainer
    {
        public UserAdministration()
        {
            Name = "UserAdministration";
            dwTabs1.DWCTabs = "User Info\rDataWindow.dw.CoreUserInfo\rN\nRoles\rDataWindow.dw.CoreUserRoles\rN\n" +
                "Image viewer\rDataWindow.dw.CoreUserVMProfile\rN\nGroups\rDataWindow.dw.CoreUserGroups\rN\n" +
                "Resources\rDataWindow.dw.CoreLT_PersonResource\rN\nReport\rDataWindow.dw.CoreReportViewer\rN\nBlank report\rDataWindow.dw.CoreReportBlank\rN\n";
        }
    }
}

namespace Example
{
    /// <summary>
    /// What a host does for the library: configuration, the signed-in user, the data store, the
    /// registered DataWindow.dll, and a cached container fed with a user's data sets.
    /// </summary>
    public static class UserAdministrationHost
    {
        public const string ContainerDll = "Example.exe";
        public const string ContainerName = "DataWindow.dwc.UserAdministration";

        /// <summary>Sets up configuration, user context and data store; registers the assemblies of the windows and of the container; hands a patient picture button's click to the camera.</summary>
        public static void Start(string userId)
        {
            GUIConfiguration.getInstance();
            RISDataStore.getInstance();
            UserContext.getInstance().Login(userId, "");
            CachableDWContainer.RegisterDLL(typeof(global::DataWindow.dw.CoreUserInfo).Assembly, "DataWindow.dll");
            CachableDWContainer.RegisterDLL(typeof(UserAdministrationHost).Assembly, ContainerDll);
            // The camera takes the picture and hands its completion back to the button that was clicked.
            CapturePatientPictureButton.CapturePatientPictureButtonClick += (s, e) =>
            {
                Stubs.Camera.PatientCamera camera = new Stubs.Camera.PatientCamera();
                camera.FireCaptureCompleted += ((CapturePatientPictureButton)s).CapturingButton_CaptureCompleted;
                camera.Capture();
            };
        }

        /// <summary>The data sets of a user from the data store: the user's record, the person lookup and the seeded report (of procedure 500).</summary>
        public static ArrayList LoadUser(string userId)
        {
            ArrayList sets = new ArrayList();
            sets.Add(RISDataStore.getInstance().getUserDetailByUserID(userId, true));
            sets.Add(RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName, true).Copy());
            sets.Add(RISDataStore.getInstance().getRequestedProcedureDetails(500m).reportDetail);
            return sets;
        }

        public static CachableDWContainer Show(Form form, ArrayList sets)
        {
            CachableDWContainer c = CachableDWContainer.GetInstance(ContainerDll, ContainerName);
            c.Dock = DockStyle.Fill;
            form.Controls.Add(c);
            c.DataWindowLoadData(sets);
            return c;
        }

        /// <summary>
        /// Validates, commits the windows into the data sets and sends the changed rows of the
        /// user's record and of the person resources to the data store. False (nothing sent) when validation fails.
        /// </summary>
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
            c.SetHasChanges(false);
            return true;
        }
    }
}
