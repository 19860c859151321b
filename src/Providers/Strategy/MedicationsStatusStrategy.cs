using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy
{
    // If STOP_DATE = null then show it as Active
    // If STOP_DATE < currentDate then show on Grid its status as Discontinued

    [RequiredParameter("MedicationsDataGrid", typeof(DataGridTable))]
    class MedicationsStatusStrategy : IStrategy
    {
        private Dictionary<string, Control> mParameters;

        #region IStrategy

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            // sender is passed as the event source; the handler reads the grid from the
            // parameters, not from sender.
            setMedicationsStatus(sender, null);
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;

            DataGridTable dataGridTable = mParameters["MedicationsDataGrid"] as DataGridTable;

            // Status is worked out again whenever the grid gets a new data source.
            EventHelper.RegisterEvent(dataGridTable, "DataSourceChanged", new EventHandler(setMedicationsStatus));
        }
        #endregion

        public void setMedicationsStatus(object sender, System.EventArgs e)
        {
            //We need to make sure that the control is not null before we start using it
            DataGridTable dataGridTable = mParameters["MedicationsDataGrid"] as DataGridTable;
            if (dataGridTable != null && dataGridTable.DataSource != null) 
            {
                CurrencyManager myCurrencyManager = dataGridTable.BindingContext[dataGridTable.DataSource] as CurrencyManager;

                //Get the MEDICATION STATUS keys
                MedicationStatus ms = new MedicationStatus();

                ms = (MedicationStatus)Datastore.RISDataStore.getInstance().getLookupTable(ms.DataSetName);

                // Each lookup needs at least one status row with that CODE, or indexing [0]
                // throws.
                decimal statusDiscontinuedKey = ((MedicationStatus.MEDIACATION_STATUSRow[])
                    ms.MEDIACATION_STATUS.Select("CODE= 'Discontinued'"))[0].MEDICATION_STATUS_KEY;

                decimal statusActiveKey = ((MedicationStatus.MEDIACATION_STATUSRow[])
                    ms.MEDIACATION_STATUS.Select("CODE= 'Active'"))[0].MEDICATION_STATUS_KEY;

                foreach (DataRowView rowView in myCurrencyManager.List)
                {
                    //Set the MEDICATION STATUS to "Active" as the default value
                    rowView["STATUS_KEY"] = statusActiveKey;

                    //If there is a stop date
                    if (rowView["STOP_DATE"].ToString() != String.Empty)
                    {
                        //If the stop date is less than the current date
                        if (((DateTime)rowView["STOP_DATE"]).Date < DateTime.Today)
                        {
                            //Update the MEDICATION STATUS to "Discontinued"
                            rowView["STATUS_KEY"] = statusDiscontinuedKey;
                        }
                    }

                }
            }
        }
    }
}
