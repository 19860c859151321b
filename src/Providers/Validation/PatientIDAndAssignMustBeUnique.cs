/*
 * Checks the added or changed rows of the PatientDetail patient ID list and asks the data store
 * whether each ID is in use for its issuer and person key. The first conflict is returned as a
 * message naming the assigning authority. An empty string means either no conflict or a data set
 * other than PatientDetail. Static fields cache the last service answer for two seconds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Velneto.RISr2.Datastore;

using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Validation {
    class PatientIDAndAssignMustBeUnique : IDWValidator {
        /// <summary>
        /// These statics are shared by every instance and call; they hold the last triple checked,
        /// its time and its answer.
        /// </summary>
        private static DateTime mPrevValidationDateTime = DateTime.MinValue;
        private static string mPrevValue = null;
        private static bool mPrevValidation = true;

        public void Start() {
            ValidationFactory.Register(this);
        }

        public object Validate(Control ctr, object value, List<DataSet> dataItems) {
            // Collects the IDs seen in this call, lowercased with the issuer key appended, and a
            // repeat counts as in use. For example, added rows AB12 and ab12 under issuer 5 both
            // give ab125, so the second returns an error without a service call.
            List<string> lstPIDAndAssign = new List<string>();
            DataWindow dw = ControlHelper.FindParentDataWindow(ctr);
            string ds = dw.fieldInfoProvider.GetDataSet(ctr);
            DataSet dataset = null;
            // The control's data set name is matched case-insensitively against the supplied data
            // sets.
            if (!TypeHelper.IsNullOrEmpty(ds)) {
                foreach (DataSet item in dataItems) {
                    if (item.DataSetName.ToUpper().Equals(ds.ToUpper())) {
                        dataset = item;
                        break;
                    }
                }
            }

            if (dataset == null || !DSDetails.PatientDetail.DataSetName.ToUpper().Equals(ds.ToUpper())) {
                return "";
            }
            DataTable table = dataset.Tables[DSDetails.PatientDetail.PATIENT_ID_LIST.TableName];

            foreach (DataRow row in table.Select()) {
                // Unchanged rows are skipped, so only rows added or edited since changes were last
                // accepted are checked.
                if(row.RowState == DataRowState.Unchanged){//if the controlw was bound to the datset
                    continue;//it will have a row with unchanged state
                }

                //skip rows without the required values
                if (row.IsNull(DSDetails.PatientDetail.PATIENT_ID_LIST.PATIENT_IDColumn.ColumnName) || row.IsNull(DSDetails.PatientDetail.PATIENT_ID_LIST.PATIENT_PERSON_KEYColumn.ColumnName) || row.IsNull(DSDetails.PatientDetail.PATIENT_ID_LIST.ISSUER_OF_PID_KEYColumn.ColumnName)) {
                    continue;
                }
                //get the pid
                string value1 = row[DSDetails.PatientDetail.PATIENT_ID_LIST.PATIENT_IDColumn.ColumnName].ToString();
                decimal patientPersonKey = (decimal)row[DSDetails.PatientDetail.PATIENT_ID_LIST.PATIENT_PERSON_KEYColumn.ColumnName];
                decimal issuerOfPIDKey = (decimal)row[DSDetails.PatientDetail.PATIENT_ID_LIST.ISSUER_OF_PID_KEYColumn.ColumnName];
                bool blnRet = true;
                DateTime dtNow = DateTime.Now;
                TimeSpan ts = dtNow.Subtract(mPrevValidationDateTime);
                string strCurrentValue = value1 + "-" + patientPersonKey + "-" + issuerOfPIDKey;
                // A cache hit needs the same ID, person and issuer checked under two seconds ago
                // and not already seen in this call; the earlier answer is then reused and the
                // timestamp is not refreshed. For example, a triple answered false at t=0 is
                // answered false again at t=1.5 without a service call.
                if(ts.TotalSeconds < 2 && strCurrentValue == mPrevValue && !lstPIDAndAssign.Contains(value1.ToLower() +issuerOfPIDKey.ToString()))
                {
                    
                    blnRet = mPrevValidation;
                    lstPIDAndAssign.Add(value1.ToLower() +issuerOfPIDKey.ToString());
                }else{
                    if(lstPIDAndAssign.Contains(value1.ToLower() +issuerOfPIDKey.ToString())){
                        blnRet = true;
                    }else{

                        //check if it's being used for any user (except this one).
                        blnRet = ((ServiceWse)RISDataStore.getInstance()).isPatientIDInUse(value1.ToString(), issuerOfPIDKey, patientPersonKey);
                        lstPIDAndAssign.Add(value1.ToLower() +issuerOfPIDKey.ToString());
                    }
                    // The cache is refreshed on both the duplicate branch and the service branch.
                    mPrevValidationDateTime = dtNow;
                    mPrevValidation = blnRet;
                    mPrevValue = strCurrentValue;
                }
                // True means in use, and the first such row ends the check.
                if (blnRet) {
                    //its being used by another user. return the error...
                    AssigningAuthority ass = new AssigningAuthority();
                    // The authority's display name is looked up only for the message and stays
                    // empty when the key is not found.
                    ass = (AssigningAuthority)RISDataStore.getInstance().getLookupTable(ass.DataSetName);
                    AssigningAuthority.ASSIGNING_AUTHORITYRow r = ass.ASSIGNING_AUTHORITY.FindByASSIGNING_AUTHORITY_KEY(issuerOfPIDKey);
                    string assigns = "";
                    if (r != null) {
                        assigns = r.DISPLAY_NAME;
                    }
                    return String.Format("Patient ID '{0}' is already in use for {1}", value1, assigns);
                }
            }
            return "";
        }

        public bool IsSupported(object obj) {
            if (obj is DataGrid) {
                return true;
            }
            return false;
        }
    }
}
