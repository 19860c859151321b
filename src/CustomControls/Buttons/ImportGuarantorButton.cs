/*
 * Imports guarantor records into the current visit from a picker dialog. A click first checks that
 * the linked grid shows the GUARANTOR table, then takes the patient key from the data window's
 * patient table and shows the dialog. On OK it audits the request, merges the dialog's table into
 * the visit's GUARANTOR table, raises the changes event and reloads the window. It then loads the
 * first imported row into the grid's table when that is another table, selects the last grid
 * position, clicks the MoveDownButton tied to the same grid if there is one, and reports the new
 * position to the linked data table.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public class ImportGuarantorButton : GridButtonBase
    {
        public ImportGuarantorButton()
        {
            // Every click, including PerformClick from code, runs the import through this handler.
            this.Click+=new EventHandler(ImportGuarantorButton_Click);
            LinkedDataGridLoaded += (s, e) => mLinkedDataGrid.DoubleClick += mLinkedDataGrid_DoubleClick;
        }

        void mLinkedDataGrid_DoubleClick(object sender, EventArgs e)
        {
            // Routes a grid double-click through the same import path as a button click.
            this.PerformClick();
        }
        private void ImportGuarantorButton_Click(object sender, EventArgs e)
        {            
            // A null DataSource passes this check; only a DataView over another table is rejected.
            if (mLinkedDataGrid == null)
                MessageBoxCS.Show("Configuration Missing: ImportGuarantor Button was configured with an empty LinkedDataGrid property");
            else if (((mLinkedDataGrid.DataSource != null) && (((DataView)mLinkedDataGrid.DataSource).Table.TableName != DSDetails.VisitDetail.GUARANTOR.TableName)))
                MessageBoxCS.Show("Configuration Invalid: ImportGuarantor Button can only be linked to the GUARANTOR table.");       
            else
            {
                // The data window's mHashDataSets supplies both the patient dataset read here and
                // the visit dataset written to below.
                DataWindow dataWindow = ControlHelper.FindParentDataWindow(this);
                DataSet ds = DataTableHelper.GetDataSet(DSDetails.PatientDetail.DataSetName, DSDetails.PatientDetail.PATIENT.TableName, dataWindow.mHashDataSets);
                // The "as" cast gives null when the table is not the typed patient table, and then
                // the click does nothing.
                PatientDetail.PATIENTDataTable localPatientTable = ds.Tables[DSDetails.PatientDetail.PATIENT.TableName] as PatientDetail.PATIENTDataTable;
                
                if (localPatientTable != null)
                {
                    // This key of the first patient row drives both the dialog's search and the
                    // audit entry.
                    decimal patientKey = localPatientTable[0].PATIENT_PERSON_KEY;
                    ImportGuarantorDialog frmImportGuarantor = new ImportGuarantorDialog(patientKey);               
                    
                    //Text the button displays comes from common text labels localization table.
                    frmImportGuarantor.Text = this.Text;
                    //The exposed dialog width for the user to drag out
                    frmImportGuarantor.Width = mLinkedDataGrid.Width + 20;
                    frmImportGuarantor.StartPosition = FormStartPosition.CenterParent;
                    // The dialog is given the linked grid itself, not a copy of its data.
                    frmImportGuarantor.mDataGrid = mLinkedDataGrid;
                    
                    // Cancelling or closing the dialog leaves the visit data unchanged and writes
                    // no audit entry.
                    if (frmImportGuarantor.ShowDialog() == DialogResult.OK)
                    {
                        //VSTS #77217/CR# audit import
                        RISDataStore.getInstance().importDataButtonAudit(patientKey,
                                                  "Import guarantor has been requested.");
                        DataSet dsGuarantor = DataTableHelper.GetDataSet(DSDetails.VisitDetail.DataSetName, DSDetails.VisitDetail.GUARANTOR.TableName, dataWindow.mHashDataSets);

                        if (dsGuarantor != null)
                        {
                            DataTable dt = dsGuarantor.Tables[DSDetails.VisitDetail.GUARANTOR.TableName];
                            System.Data.DataTable dtToImport = frmImportGuarantor.mDtToImport;
                            // DataTable.Merge appends the dialog's rows and overwrites rows whose
                            // primary key already exists.
                            dt.Merge(dtToImport);
                            dataWindow.FireChangesMadeEvent(this);
                            // The window is reloaded after the changes event, so controls rebind
                            // to the merged table before the grid position is set.
                            dataWindow.LoadData();

                            MoveDownButton moveDownButton1 = null;
                            // The search finds a MoveDownButton linked to the same grid row and
                            // the same grid; if several match, the last one found wins.
                            foreach (Control childControl in ControlHelper.GetControls(dataWindow))
                            {
                                if (childControl is MoveDownButton)
                                {
                                    if (dataWindow.fieldInfoProvider.GetLinkedToDataGridRow(childControl) ==
                                      dataWindow.fieldInfoProvider.GetLinkedToDataGridRow(this))
                                    {
                                        if (((GridButtonBase)childControl).LinkedDataGrid == this.LinkedDataGrid)
                                        {
                                            moveDownButton1 = (MoveDownButton)childControl;
                                        }
                                    }
                                }
                            }

                            // Select() with no filter returns every row, so this takes the first
                            // imported row. Only a grid on another table than the merged one needs
                            // it: LoadDataRow with acceptChanges true updates the row with the same
                            // key or adds it, leaving it Unchanged.
                            DataRow dr = dtToImport.Select().FirstOrDefault();
                            if (dr != null && ((DataView)mLinkedDataGrid.DataSource).Table != dt)
                                dr = ((DataView)mLinkedDataGrid.DataSource).Table.LoadDataRow(dr.ItemArray, true);
                            
                            CurrencyManager cm = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager; ;
                            int position = cm.Count;
                            // This selects the last row, for example Position 2 when the grid
                            // holds 3 rows.
                            cm.Position = position - 1;

                            if (moveDownButton1 != null)
                            {
                                    moveDownButton1.PerformClick();
                            }
                            // The dialog is only disposed here, after its table has been merged.
                            frmImportGuarantor?.Dispose();
                          // Calls the position handler directly, with the currency manager as
                          // sender and no event args, so the linked table picks up the new
                          // selection.
                          dataWindow.mLinkedDataTable.bmb_PositionChanged(cm, null);
                        }
                    }
                    frmImportGuarantor.Dispose();
                }
            }
        }
    }
}
