// One empty instance of each typed data set, read for its names: DataSetName, table names and column names.
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.Datastore
{
    /// <summary>
    /// The eighteen instances are built once, by the type initializer on first use of any member,
    /// and each constructor runs Schema.Init, so every table and column name is in place from then
    /// on.
    /// </summary>
    public static class DSDetails
    {
        /// <summary>
        /// These instances are shared by every caller, so rows added to one of them would be seen
        /// by anyone else who reads it.
        /// </summary>
        public static readonly PersonResource PersonResource = new PersonResource();
        public static readonly SPSDetail SPSDetail = new SPSDetail();
        public static readonly PatientDetail PatientDetail = new PatientDetail();
        /// <summary>
        /// This field alone starts lower-case; callers reach it as DSDetails.applicationUser.
        /// </summary>
        public static readonly ApplicationUser applicationUser = new ApplicationUser();
        public static readonly VisitDetail VisitDetail = new VisitDetail();
        public static readonly PPSDetail PPSDetail = new PPSDetail();
        public static readonly SPSCodes SPSCodes = new SPSCodes();
        public static readonly Modality Modality = new Modality();
        public static readonly ModalityScheduleGroup ModalityScheduleGroup = new ModalityScheduleGroup();
        public static readonly LocalLookupTable LocalLookupTable = new LocalLookupTable();
        public static readonly Gender Gender = new Gender();
        public static readonly PersonDetail PersonDetail = new PersonDetail();
        public static readonly UserGroup UserGroup = new UserGroup();
        public static readonly PatientFolderDetail PatientFolderDetail = new PatientFolderDetail();
        public static readonly OrderDetail OrderDetail = new OrderDetail();
        public static readonly ModalityType ModalityType = new ModalityType();
        /// <summary>
        /// The field is named OrgStructure although its type is OrganizationStructure.
        /// </summary>
        public static readonly OrganizationStructure OrgStructure = new OrganizationStructure();
        public static readonly ConfigurationDetail ConfigurationDetail = new ConfigurationDetail();
    }
}
