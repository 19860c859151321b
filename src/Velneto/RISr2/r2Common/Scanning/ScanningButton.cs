/*
 * A button that raises a static AquireScanButtonClick event carrying its designer-set scan
 * options, plus the table and current row of an optional linked grid, and then listens for the
 * scanning controller's accepted and failed events. On its first enabled paint it finds its parent
 * DataWindow and hooks data-load and change events. Each of those events rechecks whether the
 * configured document type's level (order or study) fits the loaded data. If it does not and no
 * dialog is to be shown, a click shows a message instead of raising the event. Two converters fill
 * designer drop-downs from the active document types and from the controller's devices.
 */
using log4net;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.Lib.Scanning;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Scanning
{
    public class ScanningButton : Button
    {
        /// <summary>
        /// Parent DataWindow, found lazily during painting. dw_AfterDataLoaded reads its datasets.
        /// </summary>
        private Velneto.RISr2.DataWindow.DataWindowBase.DataWindow dw;
        /// <summary>
        /// When non-null, a click shows this text and does not raise AquireScanButtonClick. It is
        /// recomputed on each data load or change.
        /// </summary>
        private string cantOpenMessage = null;
        string mLinkedAssociatedOrdersGrid = "";
        /// <summary>
        /// Per-component hashtables, created on first request in GetData.
        /// </summary>
        Hashtable mLookup = new Hashtable();

        public ScanningButton()
        {
            InitializeComponent();
        }
        ///<summary>
        /// DataWindow designer property
        ///</summary>
        private string _scanDocType;
        /// <summary>
        /// The converter limits designer choices to active document type names. At run time
        /// dw_AfterDataLoaded sets this to null if the name is not found in the lookup table.
        /// </summary>
        [TypeConverterAttribute(typeof(ScanDocumentTypeNameConverter))]
        [Category("_MainConfig")]
        [Browsable(true), Description("Defines what type of document will be scanned.")]
        public string _ScanDocType
        {
            get { return _scanDocType; }
            set { _scanDocType = value; }
        }
        ///<summary>
        /// DataWindow designer property
        ///</summary>
        private string _scanDocDescription;
        [Category("_MainConfig")]
        [Browsable(true), Description("Canned free form text description to save with the acquired scan.")]
        public string _DocumentDescription
        {
            get { return _scanDocDescription; }
            set { _scanDocDescription = value; }
        }
        ///<summary>
        /// Datawindow designer field
        ///</summary>
        private bool _showPreview;
        [Category("_MainConfig")]
        [Browsable(true), Description("Set to True to show an editable preview of the acquired scan before saving database.")]
        public bool _ShowPreview
        {
            get { return _showPreview; }
            set { _showPreview = value; }
        }
        ///<summary>
        /// Datawindow designer field
        ///</summary>
        private bool _showDialog;
        [Category("_MainConfig")]
        [Browsable(true), Description("Set to True to show the Scanning window.  Set to False to perform a *Blind* scan ")]
        public bool _ShowDialog
        {
            get { return _showDialog; }
            set { _showDialog = value; }
        }

        ///<summary>
        /// Datawindow designer field
        ///</summary>
        private bool _scanToPatient;
        [Category("_MainConfig")]
        [Browsable(false), Description("Set to True to scan directly to the Patient Level, and not associte to a specific Order.")]
        public bool _ScanToPatient
        {
            get { return _scanToPatient; }
            set { _scanToPatient = value; }
        }
        /// <summary>
        /// Holds a control name. It is resolved against the parent DataWindow with
        /// FindControlByName each time the linked table or row is needed.
        /// </summary>
        [TypeConverterAttribute(typeof(DataGridConverter))]
        [Category("_MainConfig")]
        [Browsable(true), Description("This is for Import Study workflow only. Set to the Linked Prior studies grid.")]
        public string LinkedAssociatedOrdersGrid
        {
            get { return mLinkedAssociatedOrdersGrid; }
            set { mLinkedAssociatedOrdersGrid = value; }
        }
        /// <summary>
        /// Static, so every subscriber receives clicks from every ScanningButton. The sender
        /// identifies which button was clicked.
        /// </summary>
        public static event AquireScanButtonButtonClickedEventHandler AquireScanButtonClick;

        /// <summary>
        /// Shared logger used to time each click in milliseconds.
        /// </summary>
        readonly static public ILog perfLogger = Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("RISActions");

        ///<summary>
        /// Method required for Designer support
        ///</summary>
        private void InitializeComponent()
        {
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ScanningButton_Paint);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanningButton));

            this.SuspendLayout();
            EventHelper.RegisterEvent(this, "Click", new System.EventHandler(this.btnScanDocument_Click));
            this.Image = ((Image)(resources.GetObject("$this.Image")));
            this.ResumeLayout(false);


        }

        /// <summary>
        /// Painting is used as deferred initialization, because the parent DataWindow may not be
        /// reachable when the constructor runs.
        /// </summary>
        private void ScanningButton_Paint(object sender, PaintEventArgs e)
        {

            //if the control is Enabled=False - put off the intialization code - will try again as needed
            if (Enabled == false)
            {
                // The handler stays attached, so the next paint after the button is enabled tries
                // again.
                return;
            }

            //exit out and will try again next paint event, if dw is null, controls don't have there
            //parent container - might not be attached to the dw yet
            if (ControlHelper.isDesigner(this))
                return;

            // The parent lookup repeats on each paint until it succeeds.
            if (dw == null)
            {
                dw = ControlHelper.FindParentDataWindow(this);

            }

            if (dw != null)
            {

                //stop catching calls
                Paint -= new PaintEventHandler(ScanningButton_Paint);
                // Removing before adding keeps a single subscription even if this block runs more
                // than once.
                dw.AfterDataLoaded -= new System.EventHandler(this.dw_AfterDataLoaded);
                dw.AfterDataLoaded += new System.EventHandler(this.dw_AfterDataLoaded);
                // Changes to the DataWindow rerun the same document-level check as a data load
                // does.
                dw.ChangesMade -= new System.EventHandler(this.dw_AfterDataLoaded);
                dw.ChangesMade += new System.EventHandler(this.dw_AfterDataLoaded);
                dw_AfterDataLoaded(null, null); //this is needed incase this button is on the Dialog and DataLoaded Event has been called yet.
            }

        }
        /// <summary>
        /// Decides whether the configured document type can be scanned in the current context. It
        /// sets cantOpenMessage when the type's level needs an order or SPS row that the loaded
        /// data lacks.
        /// </summary>
        private void dw_AfterDataLoaded(object sender, System.EventArgs e)
        {
            DataSetStore ds = dw.mHashDataSets;

            // The as casts give null when a dataset is missing. Accessing it then throws inside
            // the try blocks below, which leaves hasOrder or hasSPS false.
            OrderDetail myOrderDetails = ds[DSDetails.OrderDetail.DataSetName] as OrderDetail;
            SPSDetail mySPSDetails = ds[DSDetails.SPSDetail.DataSetName] as SPSDetail;


            // With an empty store the method returns before cantOpenMessage is reset, so any
            // earlier message remains.
            if (ds.Count == 0)
            {
                return;
            }

            bool hasOrder = false;
            decimal orderKey = 0;
            try
            {
                if (myOrderDetails.ORDERS.Count > 0)
                {
                    orderKey = myOrderDetails.ORDERS[0].ORDER_KEY;
                    hasOrder = true;
                }

            }
            catch { }

            bool hasSPS = false;
            decimal SPSKey = 0;

            try
            {
                if (mySPSDetails.SPS.Count > 0)
                {
                    SPSKey = mySPSDetails.SPS[0].SPS_ID;
                    hasSPS = true;
                }
            }
            catch { }

            // Cleared first so a message from a previous data context does not carry over.
            cantOpenMessage = null;
            // is it a valid doctype for this context?
            if (_ScanDocType != null)
            {
                ScanDocTypeDetail ds2 = new ScanDocTypeDetail();
                ds2 = (ScanDocTypeDetail)RISDataStore.getInstance().getLookupTable(ds2.DataSetName);

                // Single quotes are doubled so the name is a valid string literal in the
                // DataTable.Select filter. For example, O'Neil becomes 'O''Neil'.
                string docTypeFilter = string.Format("SCAN_DOC_TYPE_NAME = '{0}'", _ScanDocType.Replace("'", "''"));

                // An unknown type name clears _ScanDocType, so later clicks pass a null document
                // type and skip this check.
                if (ds2.SCAN_DOC_TYPES.Select(docTypeFilter).Length != 0)
                {
                    ScanDocTypeDetail.SCAN_DOC_TYPESRow doctype = (ScanDocTypeDetail.SCAN_DOC_TYPESRow)ds2.SCAN_DOC_TYPES.Select(docTypeFilter)[0];

                    decimal docLevel = doctype.DOC_LEVEL;

                    // A study-level type needs at least one SPS row, and an order-level type needs
                    // at least one order row. For example, an order-level type on a form with no
                    // ORDERS rows and _ShowDialog false sets the message. With _ShowDialog true,
                    // no message is set and the click still raises the event.
                    if ((docLevel == ScanDocTypeHelper.studyDocLevel && !hasSPS) || (docLevel == ScanDocTypeHelper.orderDocLevel && !hasOrder))
                    {
                        if (!_ShowDialog)
                        {
                            // The translated format text receives the level's display name, looked
                            // up by its key in SCAN_DOC_LEVEL.
                            cantOpenMessage = string.Format(GUIIntercept.ApplyTranslation("Scan documents at {0} level are not supported in this context/form"), ds2.SCAN_DOC_LEVEL.FindBySCAN_DOC_LEVEL_KEY(docLevel).SCAN_DOC_LEVEL);
                        }
                    }
                }
                else
                {
                    _ScanDocType = null;
                }
            }
        }
        /// <summary>
        /// Handle the button click event abstracting away the Scanning Controller
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScanDocument_Click(object sender, EventArgs e)
        {
            // Environment.TickCount gives milliseconds, and the difference at the end of the click
            // is logged as the click duration.
            int iBeforeClickMS = Environment.TickCount; ;
            if (perfLogger.IsInfoEnabled) perfLogger.Info("Scanning - Start Button Clicked,0");

            if (cantOpenMessage != null)
            {
                MessageBoxCS.Show(cantOpenMessage);
            }
            else
            {
                // The table is null when no grid is configured or the named control is not a
                // DataGridTable. The row is looked up only when a table was found.
                DataTable linkedGrid = GetLinkedDateGrid();
                // Fire and let the parent decide what to do with the event.
                AquireScanButtonClickedEventArgs args = new AquireScanButtonClickedEventArgs(_ScanDocType, _DocumentDescription, _ShowPreview, _ShowDialog, linkedGrid, linkedGrid == null ? null : GetLinkedDateGridRow());
                // Subscribers decide how to run the scan using the options in args.
                AquireScanButtonClick(this, args);

                //Listen for scan events
                EventHelper.RegisterEvent(ScanningController.getInstance(), "ScanAccepted", new System.EventHandler(ScanningButton_ScanAccepted));
                // After a scan, both handlers clear the controller's ScanningButtonLinkedToGrid,
                // and an accepted scan also notifies the parent DataWindow.
                EventHelper.RegisterEvent(ScanningController.getInstance(), "ScanFailed", new System.EventHandler(ScanningButton_ScanFailed));

                int iTotalButtonMS = Environment.TickCount - iBeforeClickMS;
                if (perfLogger.IsInfoEnabled) perfLogger.Info(string.Format("Scanning - End Button Clicked,{0}", iTotalButtonMS));

            }
        }

        /// <summary>
        /// Returns the row under the linked grid's current position. It returns null when no grid
        /// is configured, the grid is not found, the list is empty, or the current item is not a
        /// DataRowView.
        /// </summary>
        private DataRow GetLinkedDateGridRow()
        {
            if (string.IsNullOrEmpty(LinkedAssociatedOrdersGrid))
            {
                return null;
            }
            else
            {
                DataGridTable OrdersView = null;

                OrdersView = ControlHelper.FindControlByName(LinkedAssociatedOrdersGrid, ControlHelper.FindParentDataWindow(this)) as DataGridTable;

                if (OrdersView != null)
                {
                    // The currency manager is taken with both DataSource and DataMember, so it
                    // tracks the same position the grid shows.
                    CurrencyManager cm = (CurrencyManager)OrdersView.BindingContext[OrdersView.DataSource, OrdersView.DataMember];
                    if (cm.Count > 0)
                    {
                        DataRowView drv = cm.Current as DataRowView;

                        if (drv != null)
                        {
                            return drv.Row;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the DataTable behind the linked grid. The grid's DataSource must be a DataView,
        /// or the cast throws.
        /// </summary>
        private DataTable GetLinkedDateGrid()
        {
            if (string.IsNullOrEmpty(LinkedAssociatedOrdersGrid))
            {
                return null;
            }
            else
            {
                DataGridTable OrdersView = null;

                OrdersView = ControlHelper.FindControlByName(LinkedAssociatedOrdersGrid, ControlHelper.FindParentDataWindow(this)) as DataGridTable;

                if (OrdersView != null)
                {
                    return ((DataView)OrdersView.DataSource).Table;
                }
            }

            return null;
        }

        /// <summary>
        /// Firing ChangesMade makes the DataWindow's handlers run, including this button's own
        /// dw_AfterDataLoaded recheck.
        /// </summary>
        private void ScanningButton_ScanAccepted(object sender, EventArgs e)
        {
            Velneto.RISr2.DataWindow.DataWindowBase.DataWindow dw = ControlHelper.FindParentDataWindow(this);
            dw.FireChangesMadeEvent(this);

            ScanningController.getInstance().ScanningButtonLinkedToGrid = null;
        }

        private void ScanningButton_ScanFailed(object sender, EventArgs e)
        {
            ScanningController.getInstance().ScanningButtonLinkedToGrid = null;
        }

        /// <summary>
        /// The first request for a component creates an empty hashtable. Later requests for the
        /// same component return that same instance.
        /// </summary>
        public Hashtable GetData(Component control)
        {
            if (!mLookup.Contains(control))
            {
                mLookup[control] = new Hashtable();
            }
            return (Hashtable)mLookup[control];
        }
    }
#region ScanningButton Design Interface Helpers

    public sealed class ScanDocumentTypeNameConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive values make the property grid offer a fixed list with no free-text entry.
            return true;
        }

        /// <summary>
        /// Names come out in the order PopulateDocumentTypeList builds them, which is active types
        /// sorted by name.
        /// </summary>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {

            List<Velneto.RISr2.Lib.Scanning.ScanDocType> docTypeList = PopulateDocumentTypeList();

            List<string> namesList = new List<string>();
            foreach (Velneto.RISr2.Lib.Scanning.ScanDocType docType in docTypeList)
            {
                namesList.Add(docType.NAME);
            }

            return new TypeConverter.StandardValuesCollection(namesList.ToArray());
        }

        private List<Velneto.RISr2.Lib.Scanning.ScanDocType> PopulateDocumentTypeList()
        {
            List<Velneto.RISr2.Lib.Scanning.ScanDocType> docTypes = new List<Velneto.RISr2.Lib.Scanning.ScanDocType>();
            ScanDocTypeDetail scanDocTypeDS = new ScanDocTypeDetail();
            RISDataStore.getInstance().loadLookupTable(scanDocTypeDS);
            // Only rows with ACTIVE = 'Y' are kept, in ascending name order.
            ScanDocTypeDetail.SCAN_DOC_TYPESRow[] docTypeRows = scanDocTypeDS.SCAN_DOC_TYPES.Select("ACTIVE='Y'", "SCAN_DOC_TYPE_NAME ASC") as ScanDocTypeDetail.SCAN_DOC_TYPESRow[];
            foreach (ScanDocTypeDetail.SCAN_DOC_TYPESRow docTypeRow in docTypeRows)
            {
                Velneto.RISr2.Lib.Scanning.ScanDocType scanDocType = new Velneto.RISr2.Lib.Scanning.ScanDocType();

                scanDocType.Key = docTypeRow.SCAN_DOC_TYPE_KEY;
                scanDocType.NAME = docTypeRow.SCAN_DOC_TYPE_NAME;

                // AREA always starts at the origin and uses the document's width and height.
                // CROP_AREA is set only when all four crop columns are non-null, and otherwise
                // stays unset.
                scanDocType.AREA = new RectangleF(0, 0, (float)docTypeRow.DOC_WIDTH, (float)docTypeRow.DOC_HEIGHT);

                //some may be null
                if ((!docTypeRow.IsCROP_ORIGIN_XNull() && (!docTypeRow.IsCROP_ORIGIN_YNull() && (!docTypeRow.IsCROP_WIDTHNull()) && (!docTypeRow.IsCROP_HEIGHTNull()))))
                    scanDocType.CROP_AREA = new RectangleF((float)docTypeRow.CROP_ORIGIN_X, (float)docTypeRow.CROP_ORIGIN_Y, (float)docTypeRow.CROP_WIDTH, (float)docTypeRow.CROP_HEIGHT);

                docTypes.Add(scanDocType);
            }

            return docTypes;
        }
    }

#endregion
#region Scanning Device Name Converter


    /// <summary>
    /// StringConverter class required to list available scanning devices and populate
    /// the Scanning Device property in the Form Designer.
    /// </summary>
    public sealed class ScanningDeviceNameConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {

            return true;
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The controller's device list is passed to the designer as is.
            List<Velneto.RISr2.Lib.Scanning.ScanDevice> deviceList = ScanningController.getInstance().Devices;
            return new TypeConverter.StandardValuesCollection(deviceList);
        }
    }
#endregion
#region AquireScanButtonClickedEventArgs
    /// <summary>
    /// EventArgs extension for the AquireScanButtonClick event
    /// </summary>
    public class AquireScanButtonClickedEventArgs : EventArgs
    {
        private string _scanDocType;
        private string _scanDocDescription;
        private bool _showPreview;
        private bool _showDialog;

        ///<summary>
        /// The scan doc type string the Scanning Button is registered to document image under.
        ///</summary>
        public string ScanDocType
        {
            get { return _scanDocType; }
            set { _scanDocType = value; }
        }
        ///<summary>
        /// Create some free form text to associate with document image.  Future Use.
        ///</summary>
        public string ScanDocDescription
        {
            get { return _scanDocDescription; }
            set { _scanDocDescription = value; }
        }
        ///<summary>
        /// Set this to true to show a view for the client to redact and and save, or abort.
        ///</summary>
        public bool ShowPreview
        {
            get { return _showPreview; }
            set { _showPreview = value; }
        }
        ///<summary>
        /// Free form, for future use.
        ///</summary>
        public bool ShowDialog
        {
            get { return _showDialog; }
            set { _showDialog = value; }
        }

        /// <summary>
        /// Free form, Import Study use.
        /// </summary>
        public DataRow LinkedToGridRow { get; private set; }
        
        /// <summary>
        /// Free form, Import Study use.
        /// </summary>
        public DataTable LinkedToGrid { get; private set; }

        /// <summary>
        /// Default AquireScanButtonClickedEventArgs constructor
        /// </summary>
        public AquireScanButtonClickedEventArgs() { }
        /// <summary>
        /// Customized AquireScanButtonClickedEventArgs constructor.
        /// </summary>
        /// <param name="aScanDocType"></param>
        /// <param name="aScanDocDescription"></param>
        /// <param name="aShowPreview"></param>
        /// <param name="aShowDialog"></param>
        /// <param name="linkedToGridRow"></param>
        /// <param name="linkedToGrid"></param>
        public AquireScanButtonClickedEventArgs(string aScanDocType, string aScanDocDescription, bool aShowPreview, bool aShowDialog, DataTable linkedToGrid = null, DataRow linkedToGridRow = null)
        {
            // The linked grid properties have private setters, so only this constructor can set
            // them. The parameterless constructor leaves them null.
            ScanDocType = aScanDocType;
            ScanDocDescription = aScanDocDescription;
            ShowPreview = aShowPreview;
            ShowDialog = aShowDialog;
            LinkedToGrid = linkedToGrid;
            LinkedToGridRow = linkedToGridRow;
        }
    }
#endregion
}
