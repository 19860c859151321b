/*
 * Imports insurer records into the current visit, following the same path as the guarantor import.
 * A click checks that the linked grid shows the INSURER table, reads the patient key and opens the
 * picker dialog. On OK it audits the request, merges the chosen rows into the visit's INSURER
 * table, raises the changes event and reloads. It then loads the first imported row into the grid's
 * table when that is another table, moves to the last grid position, clicks the matching
 * MoveDownButton when one exists, and hands the new position to the linked data table.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public class ImportInsurerButton : GridButtonBase
    {

        public ImportInsurerButton()
        {
            // Subscribing in the constructor means PerformClick triggers the same import as a user
            // click.
            this.Click+=new EventHandler(ImportInsurerButton_Click);            
            LinkedDataGridLoaded += (s, e) => mLinkedDataGrid.DoubleClick += mLinkedDataGrid_DoubleClick;
        }

        void mLinkedDataGrid_DoubleClick(object sender, EventArgs e)
        {
            // Replays a grid double-click as a button click, reusing the import handler.
            this.PerformClick();
        }
        private void ImportInsurerButton_Click(object sender, EventArgs e)
        {

            //Check for a blank mLinkedDataGrid -- the button must be configured within a DataWindow
            if (mLinkedDataGrid == null)
                MessageBoxCS.Show("Configuration Missing: ImportInsurer Button was configured with an empty LinkedDataGrid property");
            else if ((mLinkedDataGrid.DataSource != null && ((DataView)mLinkedDataGrid.DataSource).Table.TableName != DSDetails.VisitDetail.INSURER.TableName))
                MessageBoxCS.Show("Configuration Invalid: ImportInsurer Button can only be linked to the INSURER table.");
            else
            {

                DataWindow dataWindow = ControlHelper.FindParentDataWindow(this);
                // The patient dataset is looked up by name in the parent window's dataset table.
                DataSet ds = DataTableHelper.GetDataSet(DSDetails.PatientDetail.DataSetName, DSDetails.PatientDetail.PATIENT.TableName, dataWindow.mHashDataSets);
                PatientDetail.PATIENTDataTable localPatientTable = ds.Tables[DSDetails.PatientDetail.PATIENT.TableName] as PatientDetail.PATIENTDataTable;
                // A null result from the "as" cast, meaning the table is not the typed patient
                // table, makes the click a no-op.
                if (localPatientTable != null)
                {
                    
                    // The first patient row's key is used for both the dialog and the audit call.
                    decimal patientKey = localPatientTable[0].PATIENT_PERSON_KEY;
                    ImportInsurerDialog frmImportInsurer = new ImportInsurerDialog(patientKey);

                    //Text the button displays comes from common text labels localization table.
                    frmImportInsurer.Text = this.Text;
                    //The exposed dialog width for the user to drag out
                    frmImportInsurer.Width = mLinkedDataGrid.Width + 100;
                    frmImportInsurer.StartPosition = FormStartPosition.CenterParent;
                    // Hands the dialog the grid control itself rather than its data.
                    frmImportInsurer.mDataGrid = mLinkedDataGrid;
                    
                    // Any result other than OK skips the audit and the merge.
                    if (frmImportInsurer.ShowDialog() == DialogResult.OK)
                    {
                        //VSTS #77217/CR# audit import
                        RISDataStore.getInstance().importDataButtonAudit(patientKey,
                                                  "Import insurer has been requested.");
                        DataSet dsInsurer = DataTableHelper.GetDataSet(DSDetails.VisitDetail.DataSetName, DSDetails.VisitDetail.INSURER.TableName, dataWindow.mHashDataSets);

                        if (dsInsurer != null)
                        {
                            DataTable dt = dsInsurer.Tables[DSDetails.VisitDetail.INSURER.TableName];
                            System.Data.DataTable dtToImport = frmImportInsurer.mDtToImport;
                            // Rows from the dialog are appended, or replace existing rows with the
                            // same primary key.
                            dt.Merge(dtToImport);
                            dataWindow.FireChangesMadeEvent(this);
                            // The reload follows the changes event so bindings see the merged rows
                            // before the grid selection moves.
                            dataWindow.LoadData();

                            CurrencyManager cm = null;

                            MoveDownButton moveDownButton1 = null;
                            // Only a MoveDownButton bound to the same grid row and the same linked
                            // grid is kept; the last match found is used.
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

                            // This takes the first imported row, if any, for a grid on another table
                            // than the merged INSURER table. LoadDataRow with acceptChanges true then
                            // updates or adds the matching-key row in the grid's table and marks it
                            // Unchanged.
                            DataRow dr = dtToImport.Select().FirstOrDefault();
                            if (dr != null && ((DataView)mLinkedDataGrid.DataSource).Table != dt)
                                dr = ((DataView)mLinkedDataGrid.DataSource).Table.LoadDataRow(dr.ItemArray, true);
                     
                            cm = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;
                            int position = cm.Count;
                            // Count minus one is the last row, for example index 4 of 5.
                            cm.Position = position - 1;

                            if (moveDownButton1 != null)
                            {
                                    moveDownButton1.PerformClick();
                            }
                            // Disposed only after mDtToImport has been merged, since the table is
                            // read from the dialog.
                            frmImportInsurer?.Dispose();
                           // The new position is passed straight to the linked data table's
                           // handler, with cm as sender and null args.
                           dataWindow.mLinkedDataTable.bmb_PositionChanged(cm, null);
                        }
                    }
                    frmImportInsurer.Dispose();
                }
            }
        }         
    }  
}
