using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Scanning;

namespace Velneto.RISr2.Lib.Scanning
{
    /// <summary>A scanner attached to this machine, as listed in the designer.</summary>
    public class ScanDevice
    {
        public ScanDevice(Scanner.ScannerDevice device) { Device = device; }
        public Scanner.ScannerDevice Device { get; }
        public string Name => Device.Name;
        public override string ToString() => Name;
    }

    /// <summary>A scan document type: the paper AREA and the part kept (CROP_AREA), in inches.</summary>
    public class ScanDocType
    {
        public decimal Key;
        public string NAME;
        public RectangleF AREA;
        public RectangleF CROP_AREA;
    }

    /// <summary>The SCAN_DOC_LEVEL keys a document type is filed under.</summary>
    public static class ScanDocTypeHelper
    {
        public static readonly decimal patientDocLevel = 1;
        public static readonly decimal orderDocLevel = 2;
        public static readonly decimal studyDocLevel = 3;
    }

    /// <summary>
    /// Runs the scans that scanning buttons ask for: takes the page from the scanner, cut to the document
    /// type's area and raises ScanAccepted, or ScanFailed when nothing was scanned.
    /// </summary>
    public class ScanningController
    {
        private static ScanningController mInstance;

        public static ScanningController getInstance()
        {
            if (mInstance == null)
                mInstance = new ScanningController();
            return mInstance;
        }

        private ScanningController()
        {
            foreach (Scanner.ScannerDevice device in Scanner.ScannerDevice.Attached)
                Devices.Add(new ScanDevice(device));
            ScanningButton.AquireScanButtonClick += ScanningButton_AquireScanButtonClick;
        }

        public event EventHandler ScanAccepted;
        public event EventHandler ScanFailed;

        public List<ScanDevice> Devices { get; } = new List<ScanDevice>();

        /// <summary>The device scans go to; the first attached one when not set.</summary>
        public ScanDevice SelectedDevice { get; set; }

        /// <summary>The import-study row the running scan belongs to (a button linked to a grid).</summary>
        public DataRow ScanningButtonLinkedToGrid { get; set; }

        private void ScanningButton_AquireScanButtonClick(object sender, AquireScanButtonClickedEventArgs e)
        {
            ScanningButtonLinkedToGrid = e.LinkedToGridRow;
            // The button listens for the outcome only once it has raised the click, so the scan runs after it.
            Control button = sender as Control;
            if (button != null && button.IsHandleCreated)
                button.BeginInvoke(new Action(() => Scan(e)));
            else
                Scan(e);
        }

        public bool Scan(AquireScanButtonClickedEventArgs e)
        {
            ScanDocType docType = FindDocType(e.ScanDocType);
            ScanDevice device = SelectedDevice ?? (Devices.Count > 0 ? Devices[0] : null);
            RectangleF area = docType == null ? RectangleF.Empty : (docType.CROP_AREA.IsEmpty ? docType.AREA : docType.CROP_AREA);
            Bitmap image = device == null ? null : device.Device.Acquire(area);
            if (image == null)
            {
                ScanFailed?.Invoke(this, EventArgs.Empty);
                return false;
            }
            ScanAccepted?.Invoke(this, EventArgs.Empty);
            return true;
        }

        private static ScanDocType FindDocType(string name)
        {
            if (name == null)
                return null;
            ScanDocTypeDetail types = (ScanDocTypeDetail)RISDataStore.getInstance().getLookupTable(new ScanDocTypeDetail().DataSetName);
            foreach (ScanDocTypeDetail.SCAN_DOC_TYPESRow row in types.SCAN_DOC_TYPES)
            {
                if (row.SCAN_DOC_TYPE_NAME != name)
                    continue;
                ScanDocType docType = new ScanDocType { Key = row.SCAN_DOC_TYPE_KEY, NAME = row.SCAN_DOC_TYPE_NAME, AREA = new RectangleF(0, 0, (float)row.DOC_WIDTH, (float)row.DOC_HEIGHT) };
                if (!row.IsCROP_ORIGIN_XNull() && !row.IsCROP_ORIGIN_YNull() && !row.IsCROP_WIDTHNull() && !row.IsCROP_HEIGHTNull())
                    docType.CROP_AREA = new RectangleF((float)row.CROP_ORIGIN_X, (float)row.CROP_ORIGIN_Y, (float)row.CROP_WIDTH, (float)row.CROP_HEIGHT);
                return docType;
            }
            return null;
        }
    }
}
