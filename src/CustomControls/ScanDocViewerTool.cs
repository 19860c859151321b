/*
 * A label that stands in for the scan document list in the designer and only shows placeholder
 * text. It exposes three settings under the "_MainConfig" category: the scan document type filter,
 * whether viewing is the only action allowed, and whether patient scans are shown. The ScanDocType
 * property borrows its type converter from ViewScansButton.
 */
using System;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// This is the designer tool to show the list of scandocs associated
    /// </summary>
    public class ScanDocViewerTool : Label
    {
        private string _ScanDocType = "All Scans (No Filter)";
        [Category("_MainConfig"), 
        TypeConverter(typeof(Buttons.ViewScansButton.ViewScansDocTypeValueEditor)), 
        Browsable(true),
        Description("The ScanDocType this button is filtered by."),
        DefaultValue("All Scans (No Filter)")]
        public string ScanDocType
        {
            get
            {
                // A null or empty value reads back as the default "All Scans (No Filter)", so
                // clearing the property restores the default.
                return !String.IsNullOrEmpty(_ScanDocType) ? _ScanDocType : "All Scans (No Filter)";
            }
            set
            {
                _ScanDocType = value;
            }
        }

        /// <summary>
        /// The value is only stored here. This control does not read it.
        /// </summary>
        private bool _viewOnly = false;
        [Category("_MainConfig"),
        Browsable(true),
        Description("Set to True to disallow deleting scan docs (only viewing will be allowed)")]
        public bool ViewOnly
        {
            get { return _viewOnly; }
            set { _viewOnly = value; }
        }

        /// <summary>
        /// The value is only stored here. This control does not read it.
        /// </summary>
        private bool _showPatientScans = false;
        [Category("_MainConfig"),
        Browsable(true),
        Description("Set to True to show the Associated Patient Scans.")]
        public bool ShowPatientScans
        {
            get { return _showPatientScans; }
            set { _showPatientScans = value; }
        }

        /// <summary>
        /// The label text is the only visible output. The three settings above do not change it.
        /// </summary>
        public ScanDocViewerTool()
        {
            this.Text = "Scan Doc Viewer will go here";
        }


    }

}
