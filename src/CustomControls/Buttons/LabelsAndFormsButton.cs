/*
 * Runs a configured label or form report for exam IDs found in the parent data window. A click
 * first offers to save unsaved changes through a RISDataStore method named in _WebServiceMethod.
 * It then gets exam IDs from PopulateExamIDListDelegate and, depending on _Action, opens a
 * generated PDF in a maximized viewer, prints each exam through a printer-selection dialog, or
 * exports. PDF generation goes through CreateMenagementReportFile, which keeps the file and the
 * parameter it was built for under a lock, so a repeated request for the same exam can reuse the
 * file. Nested designer classes pick the report and limit the action to three values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.MgmtRpts;
using Velneto.RISr2.r2Common.Reporting;
using Velneto.RISr2.r2Common.Utils;
using System.Runtime.CompilerServices;
using Velneto.RISr2.Logging;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using System.Collections.Generic;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    public class LabelsAndFormsButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// Serializes CreateMenagementReportFile so that CachedFileName and _paramValue are updated
        /// together.
        /// </summary>
        private object lockObject = new object();
        /// <summary>
        /// Path of the last generated PDF. Null forces regeneration and stops the click handler
        /// from opening a viewer.
        /// </summary>
        private string _cachedFileName = null;
        private string _name = "";
        private string _filename = "";
        private string _action = PRINT_ACTION;
        private string _webServiceMethod = "";
        private bool _showPreview = false;
        /// <summary>
        /// Key into the WORKLIST_COLUMN lookup table. That row's GRID_DISPLAY_NAME names the data
        /// column that holds exam IDs.
        /// </summary>
        private decimal _wlSpecColumnKey;
        private string _wlSpecColumnName = string.Empty;
        /// <summary>
        /// When false, every PDF click clears CachedFileName, so the report is regenerated each
        /// time.
        /// </summary>
        private bool _cachePdfReportViewer = false;
        private const decimal TEMP_SPS_ID = 999999999999;
        private const string PRINT_ACTION = "Print";
        private const string EXPORT_ACTION = "Export";
        private const string VIEW_AS_PDF = "PdfReportViewer";
        private const string TEMP_REPORT_NAME = "8d35b07e-5507-4bf6-af02-a66b6f8ad512_lbl-Mon_Acti.rpt";
        /// <summary>
        /// Log category used by every LogManager call in this class.
        /// </summary>
        private string category = "RIS.UI.MenagementReport";

        /// <summary>
        /// Parameters need by a multi select report.
        /// </summary>
        private object _paramValue = null;
        /// <summary>
        /// delegate uses to find the order ids.
        /// </summary>
        public Func<ArrayList> PopulateExamIDListDelegate;
        
        [Browsable(false)]
        public string CachedFileName
        {
            get { return _cachedFileName; }
            set { _cachedFileName = value; }
        }
        /// <summary>
        /// A value of the form name;file is split, and the file part goes to _Filename; this is the
        /// format LabelsAndFormsEditor returns for instances that aren't exactly this button type.
        /// Any other value, including one with two or more semicolons, becomes the whole name.
        /// Example: "Wristband;wb.rpt" gives _name "Wristband" and _Filename "wb.rpt".
        /// </summary>
        [Editor(typeof(LabelsAndFormsEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(LabelsAndFormsStringConverter))]
        [Description("Defines the Label or Form that will be run.")]
        public string _Name { get { return _name; } set
            {
                string[] pair = value.Split(';');
                if (pair.Length == 2)
                {
                    _name = pair[0];
                    _Filename = pair[1];
                }
                else
                    _name = value;
            }
        }
        [TypeConverter(typeof(LabelsAndFormsStringConverter))]
        [Browsable(true)]
        [ReadOnly(false)]
        public string _Filename { get { return _filename; } set { _filename = value; } }
        [Browsable(true)]
        [ReadOnly(false)]
        public decimal _WorklistSpecColumnKey { get { return _wlSpecColumnKey; } set { _wlSpecColumnKey = value; } }
        [Browsable(true)]
        [ReadOnly(false)]
        public string _WorklistSpecColumnName { get { return _wlSpecColumnName; } set { _wlSpecColumnName = value; } }
        /// <summary>
        /// Name of a public RISDataStore method, looked up by reflection in
        /// SaveDataWindowBeforePrint. An empty name or a name with no matching method skips the
        /// save.
        /// </summary>
        [Browsable(true)]
        [Description("Defines the web service method used for saving the Form before the print action")]
        public string _WebServiceMethod { get { return _webServiceMethod; } set { _webServiceMethod = value; } }
        
        /**
         *  Specifies the action of the button--Export, Print or PdfReportViewer
         */
        [Category("Misc")]
        [Description("Defines the action to be performed on the Label or Form.")]
        [TypeConverter(typeof(LabelsAndFormsActionConverter))]
        public string _Action { get { return _action; } set { _action = value; } }

        /// <summary>
        /// Used only for the Print and Export actions: when true, MgmtRptsUtils shows a preview
        /// before printing or exporting.
        /// </summary>
        public bool _ShowPreview { get { return _showPreview; } set { _showPreview = value; } }

        //If this is set to true then cache file for PdfReportViewer will use file name based on datastore
        [Category("_Designer"), Browsable(true)]
        [Description("Cache file for PdfReportViewer")]
        [DefaultValue(false)]
        public bool CachePdfReportViewer
        {
            get { return _cachePdfReportViewer; }
            set { _cachePdfReportViewer = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelsAndFormsButton"/> class.
        /// </summary>
        public LabelsAndFormsButton()
        {
            InitializeComponent();
            // Defaults the exam ID source to populateExamIDList. Because the delegate is a public
            // field, callers can replace it; both the click handler and the null-parameter path of
            // CreateMenagementReportFile call through it.
            PopulateExamIDListDelegate = populateExamIDList;
        }

        /// <summary>
        /// Create the INP_4 Report
        /// </summary>
        /// <param name="paramValue"></param>
        public void CreateMenagementReportFile(object paramValue)
        {
            // Prevent this function from being called at the same time.
            lock (lockObject)
            {

                // This test is mainly for the async call.
                if (paramValue == null)
                {
                    // A null paramValue, as on the asynchronous call, falls back to the first exam
                    // ID from the delegate. An empty list throws here, while the lock is held.
                    LogManager.Info(category, string.Format("ASYNC CreateMenagementReportFile"));
                    paramValue = PopulateExamIDListDelegate()[0];
                }
                LogManager.Info(category, string.Format("CreateMenagementReportFile button '{0}' paramValue '{1}' ", this.Name, paramValue));

                // Chage the parameter and the cached file if needed.
                if (this.CachedFileName == null || paramValue.Equals(_paramValue) == false)
                {
                    // The file is rebuilt when there is no cached file or when the parameter
                    // differs from the one it was built for. For example, exam 42 requested after
                    // exam 42 reuses the file, while exam 43 rebuilds it.
                    try
                    {
                        // Get the parameters for the inp_4 report
                        MRParameter[] par = ((ServiceWse)RISDataStore.getInstance()).GetMRReportParameters(_Filename, UserContext.getInstance().userPersonKey, RISShellViewDataElements.SectionCode);

                        // Given the fixed schema and procedures required to create this report
                        // we can assume there is only one parameter and it gets the Exam Id as a value.
                        if (par != null && par.Length > 0)
                        {
                            // Only the first report parameter is set, and to a single discrete
                            // value. If the service returns no parameters, nothing is generated
                            // and CachedFileName and _paramValue are left as they were.
                            par[0].Values = new MRParameterValue[] { new MRDiscreteParameterValue { Value = paramValue } };

                            // Create a temporary report file.
                            CachedFileName = MgmtRptsUtils.SaveReportToFile(_Filename, this.Text, par, MRFormatType.Pdf);
                            LogManager.Info(category, string.Format("CreateMenagementReportFile FileName '{0}' ", CachedFileName));

                            // Balance the cached file and the paramValue
                            _paramValue = paramValue;
                        }
                    }
                    catch (Exception ex) {
                        // Clearing the cache on failure means the click handler opens no viewer.
                        // The error is written to both LogManager and Logger.
                        this.CachedFileName = null;
                        LogManager.Error(category, string.Format("ERROR CreateMenagementReportFile button '{0}' paramValue '{1}' ", this.Name, paramValue), ex);

                        Logger.Log(100914m, ex);
                    }
                }
            }
        }
        /// <summary>
        /// Attaches btnLabelsAndForms_Click to the Click event through EventHelper.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelsAndFormsButton));
            this.SuspendLayout();
            // 
            // btnLabelsAndForms
            // 
            EventHelper.RegisterEvent(this, "Click", new System.EventHandler(this.btnLabelsAndForms_Click));
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The save prompt runs before exam IDs are gathered. The click needs at least one exam ID
        /// and a non-empty action and file name; otherwise a single message lists each missing
        /// item.
        /// </summary>
        private void btnLabelsAndForms_Click(object sender, System.EventArgs e)
        {
            SaveDataWindowBeforePrint(sender);
            ArrayList examIDList = PopulateExamIDListDelegate();
            if (examIDList.Count >= 1 &&
                _action != null && _action.Length > 0 &&
                _filename != null && _filename.Length > 0)
            {
                // PdfReportViewer is actually not JasperReport related action.  It is added on top of that
                if (_Action == VIEW_AS_PDF)
                {
                    // Unless caching is on, clearing CachedFileName forces
                    // CreateMenagementReportFile to regenerate the file even for the same exam.
                    if (!CachePdfReportViewer)
                    {
                        CachedFileName = null;
                    }

                    try
                    {
                        // The wait cursor is reset in the finally block even if report creation
                        // throws.
                        Cursor.Current = Cursors.WaitCursor;
						// This call actually fills CachedFileName that is then used as file name
                        CreateMenagementReportFile(examIDList[0]);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }

                    // If report creation failed, CachedFileName is null and no viewer is opened.
                    if (CachedFileName == null)
                        return;

                    // The viewer opens the cached file, and its control fills a new maximized
                    // modal form titled with the report name. The form is disposed once it closes.
                    IPDFViewer panel = PDFViewerFactory.GetPDFViewer();
                    LogManager.Info(category, string.Format("CreateMenagementReportFile BERORE '{0}' opened", CachedFileName));
                    panel.Open(CachedFileName);
                    LogManager.Info(category, string.Format("CreateMenagementReportFile AFTER '{0}' opened", CachedFileName));

                    System.Windows.Forms.Form theForm = new System.Windows.Forms.Form();

                    theForm.Text = _Name;
                    System.Windows.Forms.Control panelControl = panel.GetControl();
                    theForm.Controls.Add(panelControl);
                    panelControl.Dock = System.Windows.Forms.DockStyle.Fill;
                    panelControl.Focus();
                    theForm.WindowState = FormWindowState.Maximized;
                    LogManager.Info(category, string.Format("CreateMenagementReportFile BERORE '{0}' show dialog", CachedFileName));
                    theForm.ShowDialog();
                    LogManager.Info(category, string.Format("CreateMenagementReportFile AFTER '{0}' show dialog", CachedFileName));
                    theForm.Dispose();
                }
                else
                {
                    // The preview runs first and does not depend on the print or export that
                    // follows.
                    if (_showPreview)
                    {
                        //This code is for SWF as JasperPrint actually prints directly to the printer
                        MgmtRptsUtils.previewFormOrLabel(_filename, examIDList);
                    }
                    if (_Action == PRINT_ACTION)
                    {
                        // The using statement covers the if below, so the selection dialog is
                        // disposed after printing ends. On OK, each exam ID is printed in its own
                        // call with the chosen printer and copy count; for example, three exams
                        // and two copies give three print calls of two copies each. Cancel prints
                        // nothing.
                        string printerSelected = null;
                        int numCopies = 1;
                        using (MgmtRprtPrinterSelectionDialog selectPrinter = new MgmtRprtPrinterSelectionDialog(_filename))

                        if (selectPrinter.ShowDialog() == DialogResult.OK)
                        {
                            printerSelected = selectPrinter.getSelectedPrinter();
                            numCopies = selectPrinter.getNumCopies();
                            //This is action called after "OK" was pressed in MgmtRprtPrinterSelectionDialog (when Vue RIS Printer is selected)
                            foreach (decimal examID in examIDList)
                            {
                                MgmtRptsUtils.PrintFormOrLabel(_filename, _filename, examID, printerSelected, numCopies);
                            }
                        }
                    }
                    else if (_Action == EXPORT_ACTION)
                    {
                        // Export passes all exam IDs in one call, together with the report name.
                        MgmtRptsUtils.SaveFormOrLabel(_filename, _name, examIDList);
                    }
                    else
                    {
                        // Any other _Action value, possible when the property is set in code
                        // rather than through the converter, shows an error box. A temporary
                        // TopMost form is used as the owner so the box appears above other
                        // windows.
                        using (System.Windows.Forms.Form owner = new System.Windows.Forms.Form { TopMost = true })
                            System.Windows.Forms.MessageBox.Show(owner, "Invalid Label and Form button Action selected.");
                    }
                }
            }
            else
            {
                // Each missing item adds a tab-indented line. For example, no exam IDs and an
                // empty file name give the base text followed by two lines.
                string m = "Missing or invalid button properties.";

                if (examIDList.Count < 1)
                {
                    m += "\n\tNo Exam ID available"; ;
                }
                if (_action == null || !(_action.Length > 0))
                {
                    m += "\n\tNo button action specified";
                }
                if (_filename == null || !(_filename.Length > 0))
                {
                    m += "\n\tNo filename specified";
                }
                using (System.Windows.Forms.Form owner = new System.Windows.Forms.Form { TopMost = true })
                    System.Windows.Forms.MessageBox.Show(owner, m, "Error");
            }
        }

        /// <summary>
        /// Save DataWindow before calling print
        /// </summary>
        /// <param name="sender"></param>
        private void SaveDataWindowBeforePrint(object sender)
        {
            // Saves only when a method is configured, RISDataStore has a method of that name, and
            // the hosting container has changes the user agrees to save. Any exception, including
            // one from the save call itself, is replaced by a generic failure message, and the
            // container's changes flag stays set.
            try
            {
                if (String.IsNullOrEmpty(_WebServiceMethod))
                    return;

                // Type.GetMethod matches public methods by name and throws AmbiguousMatchException
                // for overloaded names; the catch below turns that into the failure message.
                System.Reflection.MethodInfo saveMethod = typeof(RISDataStore).GetMethod(_WebServiceMethod);

                if (saveMethod == null)
                    return;

                DWContainer dwHosting = ControlHelper.FindDWC(sender as Button);

                if (dwHosting.HasChanges())
                {
                    if (MessageBoxCS.Show("Data window has changes, save before printing?",
                        "Vue RIS",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        DataSetContainer toSave = DataSetContainer.fromArrayList(dwHosting.HasDataSets());

                        object parameter = toSave;

                        // If the method's first parameter isn't a DataSetContainer, the first
                        // public DataSetContainer property with exactly that type is passed
                        // instead. If no property matches, the container itself is passed.
                        if (saveMethod.GetParameters().Length > 0)
                        {
                            if (!saveMethod.GetParameters()[0].ParameterType.Equals(toSave.GetType()))
                            {
                                System.Reflection.PropertyInfo[] infos = toSave.GetType().GetProperties();

                                foreach (System.Reflection.PropertyInfo info in infos)
                                {
                                    if (info.PropertyType.Equals(saveMethod.GetParameters()[0].ParameterType))
                                    {
                                        parameter = info.GetValue(toSave, null);
                                        break;
                                    }
                                }
                            }
                        }

                        List<object> parameters = new List<object> { parameter };

                        // Invoked on the data store instance. The changes flag is cleared only if
                        // the call returns without throwing.
                        saveMethod.Invoke(RISDataStore.getInstance(), parameters.ToArray());
                        dwHosting.SetHasChanges(false);
                    }
                }
            }
            catch
            {
                MessageBoxCS.Show("Failed saving changes.", "Vue RIS", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #region populateExamIDList

        /// <summary>
        /// This makes a call to find the exam ids
        /// </summary>
        /// <returns></returns>
        protected virtual ArrayList populateExamIDList()
        {
            // Determine the SPS_ID for the worklist entry
            ArrayList examIDList = new ArrayList();

            // Resolves the exam ID column through the worklist lookup table, then scans every
            // table of every parent data set that has that column. When the key has no matching
            // row, strWLScolumn stays empty.
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            WorklistSpec worklistDS = new Velneto.RISr2.Datastore.WebReference.WorklistSpec();
            worklistDS = (Velneto.RISr2.Datastore.WebReference.WorklistSpec)RISDataStore.getInstance().getLookupTable(worklistDS.DataSetName);
            #region Get Worklist Spec
            String strWLScolumn = string.Empty;
            if (worklistDS.WORKLIST_COLUMN.FindByWORKLIST_COLUMN_KEY(this._WorklistSpecColumnKey) != null)
            {
                try
                {
                    // If reading the display name throws, for instance on a DBNull value in the
                    // typed row, the user is warned and SPS_ID is used.
                    strWLScolumn = worklistDS.WORKLIST_COLUMN.FindByWORKLIST_COLUMN_KEY(this._WorklistSpecColumnKey).GRID_DISPLAY_NAME.ToString();
                }
                catch
                {
                    MessageBoxCS.Show("Labels and forms button not properly configured. Using SPS_ID by default.");
                    strWLScolumn = "SPS_ID";
                }
            }
            #endregion
            #region Populate examIDList
            //because of the way that the DW saves info, sps_id is not always in the same DataSet, the only way this seems to work is by 
            //iterating through all the dataSets it has until it finds the right info, and since it's unknown what data set it is on
            //we need a foreach to iterate through all of them
            foreach (System.Data.DataSet ds in dw.mHashDataSets.Values)
            {
                foreach (System.Data.DataTable dtable in ds.Tables)
                {
                    if (dtable.Columns.Contains(strWLScolumn))
                    {
                        //get sps_id from deep down the dataset structure
                        foreach (System.Data.DataRow dRow in dtable.Rows)
                        {
                            // Deleted rows are skipped because their current values can't be read.
                            // Each table adds at most one new ID: the break leaves the row loop
                            // after the first non-null value that isn't already listed. Example: a
                            // table with rows 11, 11, 12 adds only 11; a second table with 11 then
                            // 12 adds 12.
                            if (dRow.RowState == DataRowState.Deleted)
                            { }
                            else if (dRow[strWLScolumn] != null && dRow[strWLScolumn] != DBNull.Value)
                            {
                                if (!examIDList.Contains(dRow[strWLScolumn]))
                                {
                                    examIDList.Add(dRow[strWLScolumn]);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            #endregion
            return examIDList;
        }
        #endregion

        /// <summary>
        /// Get the list of labels and forms for management reports
        /// </summary>
        /// <returns></returns>
        private static DataView getLabelsAndForms()
        {
            // Build the DataView
            ManagementReports ds = ((ServiceWse)RISDataStore.getInstance()).getManagementReportListForSchema();
            // Report type 2 marks labels and 3 marks forms. The view keeps current rows of either
            // type, sorted by type and then by node name, using a filter of the form type = '2' OR
            // type = '3'.
            int labelReportType = 2;
            int formReportType = 3;

            // Create a DataView for the DataTable
            string repTypeCol = ds.MANAGEMENT_REPORTS.REPORT_TYPEColumn.ColumnName;
            string filterExpr = string.Format("{0} = '{1}' OR {2} = '{3}'", repTypeCol, labelReportType,
                                                                            repTypeCol, formReportType);
            string sortColumnName = repTypeCol + ", " + ds.MANAGEMENT_REPORTS.NODE_NAMEColumn.ColumnName;

            // A DataView gets a disposable resource from the associated DataTable
            return new DataView(ds.MANAGEMENT_REPORTS, filterExpr, sortColumnName, DataViewRowState.CurrentRows);
        }


        /// <summary>
        /// Labels and Forms button designtime editor
        /// </summary>
        public class LabelsAndFormsEditor : System.Drawing.Design.UITypeEditor
        {
            public LabelsAndFormsEditor() : base() { }

            /// <summary>
            /// Modal style makes the property grid show a button that opens EditValue.
            /// </summary>
            public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(
                System.ComponentModel.ITypeDescriptorContext context)
            {
                return System.Drawing.Design.UITypeEditorEditStyle.Modal;
            }

            /// <summary>
            /// Shows LabelAndFormEditor; on Cancel the value read from the property is returned
            /// unchanged. On OK, an instance whose type is exactly LabelsAndFormsButton gets its
            /// file and worklist column set directly and receives only the name. Any other
            /// instance, subclasses included, receives name;file for the _Name setter to split.
            /// </summary>
            public override object EditValue(
                System.ComponentModel.ITypeDescriptorContext context,
                IServiceProvider provider, object value)
            {
                string str = context.PropertyDescriptor.GetValue(context.Instance) as string;

                if (str == null) base.EditValue(context, provider, value);

                LabelAndFormEditor labelAndFormEditor = new LabelAndFormEditor();

                if (labelAndFormEditor.ShowDialog() == DialogResult.OK)
                {
                    str = labelAndFormEditor.Name;
                    // For the button itself, the file and worklist column are set directly on the
                    // instance and only the name is returned. A report without a worklist column
                    // leaves the column name empty.
                    if (context.Instance.GetType() == typeof(LabelsAndFormsButton))
                    {
                        LabelsAndFormsButton button = context.Instance as LabelsAndFormsButton;
                        button._Filename = labelAndFormEditor.File;
                        button._WorklistSpecColumnKey = labelAndFormEditor.WLSpecColumnKey;
                        WorklistSpec worklistDS = new Velneto.RISr2.Datastore.WebReference.WorklistSpec();
                        worklistDS = (Velneto.RISr2.Datastore.WebReference.WorklistSpec)RISDataStore.getInstance().getLookupTable(worklistDS.DataSetName);
                        string strWLScolumn = string.Empty;
                        WorklistSpec.WORKLIST_COLUMNRow column = worklistDS.WORKLIST_COLUMN.FindByWORKLIST_COLUMN_KEY(labelAndFormEditor.WLSpecColumnKey);
                        if (column != null)
                            strWLScolumn = column.GRID_DISPLAY_NAME.ToString();
                        button._WorklistSpecColumnName = strWLScolumn;
                    }
                    else
                    {
                        str = labelAndFormEditor.Name + ";" + labelAndFormEditor.File;
                    }
                }

                return str;
            }
        }

        /// <summary>
        /// Labels and Forms designtime string converter which allows only standard values
        /// </summary>
        public sealed class LabelsAndFormsStringConverter : System.ComponentModel.StringConverter
        {
            public override bool GetStandardValuesExclusive(
                System.ComponentModel.ITypeDescriptorContext context)
            {
                return true;
            }
        }

        /// <summary>
        /// Labels and Forms action designtime string converter, allows only standard values
        /// </summary>
        public sealed class LabelsAndFormsActionConverter : System.ComponentModel.StringConverter
        {
            public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>
            /// These are the three action strings the click handler compares _Action against:
            /// Print, Export and PdfReportViewer.
            /// </summary>
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
            {
                return new System.ComponentModel.TypeConverter.StandardValuesCollection(new string[] { PRINT_ACTION, EXPORT_ACTION, VIEW_AS_PDF });
            }
        }
    }
}
