/*
 * A demonstration strategy that reports what it receives in message boxes. LoadParameters lists
 * each parameter key with its control's name. PerformStrategy takes the "PATIENTDETAIL" data set
 * from the data window and shows the first person's first name with the sender's name. It stops
 * with a message when the set is missing or has no person rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy
{
    [RequiredParameter("param1", typeof(TextBox))]
    [RequiredParameter("param2", typeof(Control))]
    public class SampleStrategy : IStrategy
    {
        #region IStrategy Members

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            // The cast fails if the stored entry is not a PatientDetail.
            PatientDetail dataSet = (PatientDetail)dw.mHashDataSets["PATIENTDETAIL"];

            // DataSet null? something is wrong!
            if (dataSet == null)
            {
                MessageBox.Show("DataSet null!");
                return;
            }

            if (dataSet.PERSON.Rows.Count == 0)
            {
                MessageBox.Show("No Patients in DataSet!");
                return;
            }

            MessageBox.Show(dataSet.PERSON[0].FIRST_NAME + ", Sender name: " + sender.Name);
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            String s = "received parameters: ";
            if (parameters == null)
                s += "null";
            else
                foreach (string key in parameters.Keys)
                    s += key + " - " + parameters[key].Name + "\r\n";
            MessageBox.Show(s);
        }

        #endregion
    }
}
