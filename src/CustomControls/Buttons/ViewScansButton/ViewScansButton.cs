/*
 * A data window button that asks the host to show the patient's scanned documents: a click raises
 * the static ViewScansButtonClick with the document type filter and viewing options; the host
 * (the scan viewer) subscribes to it. ViewScansDocTypeValueEditor lists the active scan document
 * types for the ScanDocType property. The class lives in the ViewScansButton namespace because that
 * name is already a namespace under Buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ViewScansButton
{
    [ToolboxBitmap(typeof(Button))]
    public class ViewScansButton : Button
    {
        public const string AllScans = "All Scans (No Filter)";

        /// <summary>
        /// Raised on every click, for the host that shows the scans.
        /// </summary>
        public static event ScanButtonButtonClickedEventHandler ViewScansButtonClick;

        private string mScanDocType = AllScans;

        [Category("_MainConfig"), TypeConverter(typeof(ViewScansDocTypeValueEditor)), DefaultValue(AllScans)]
        [Description("The ScanDocType this button is filtered by.")]
        public string ScanDocType
        {
            get { return string.IsNullOrEmpty(mScanDocType) ? AllScans : mScanDocType; }
            set { mScanDocType = value; }
        }

        [Category("_MainConfig"), Description("Shows only the scans of the current order.")]
        public bool CurrentOrderOnly { get; set; }

        [Category("_MainConfig"), Description("Shows the scans of the patient too.")]
        public bool ShowPatientScans { get; set; }

        [Category("_MainConfig"), Description("The scans can be viewed only, not changed.")]
        public bool ViewOnly { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ScanButtonButtonClickedEventHandler handler = ViewScansButtonClick;
            if (handler != null)
            {
                handler(this, new ScanButtonClickedEventArgs(ScanDocType == AllScans ? null : ScanDocType, CurrentOrderOnly, ShowPatientScans, ViewOnly));
            }
        }
    }

    /// <summary>
    /// What a view-scans click asks for: the document type (null for all) and the options.
    /// </summary>
    public class ScanButtonClickedEventArgs : EventArgs
    {
        public ScanButtonClickedEventArgs(string scanDocType, bool currentOrderOnly, bool showPatientScans, bool viewOnly)
        {
            ScanDocType = scanDocType;
            CurrentOrderOnly = currentOrderOnly;
            ShowPatientScans = showPatientScans;
            ViewOnly = viewOnly;
        }

        public string ScanDocType { get; private set; }
        public bool CurrentOrderOnly { get; private set; }
        public bool ShowPatientScans { get; private set; }
        public bool ViewOnly { get; private set; }
    }

    /// <summary>
    /// The standard values of ScanDocType: "All Scans (No Filter)" and the active document types.
    /// </summary>
    public class ViewScansDocTypeValueEditor : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> names = new List<string>() { ViewScansButton.AllScans };
            ScanDocTypeDetail lookup = new ScanDocTypeDetail();
            lookup = (ScanDocTypeDetail)RISDataStore.getInstance().getLookupTable(lookup.DataSetName);
            if (lookup != null)
            {
                foreach (DataRow r in lookup.SCAN_DOC_TYPES.Select("ACTIVE='Y'", lookup.SCAN_DOC_TYPES.SCAN_DOC_TYPE_NAMEColumn.ColumnName))
                {
                    names.Add(Convert.ToString(r[lookup.SCAN_DOC_TYPES.SCAN_DOC_TYPE_NAMEColumn]));
                }
            }
            return new StandardValuesCollection(names);
        }
    }
}
