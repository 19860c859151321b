#region
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
#endregion
namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.IsraelMammoStrategy
{
    [RequiredParameterAttribute("ADD_BUTTON", typeof(AddButton))]
    [RequiredParameterAttribute("GUID_TEXTBOX", typeof (TextBox))]
    [RequiredParameterAttribute("DUMMY_TEXT", typeof (Label))]
    [RequiredParameterAttribute("AUTO_ADD_ROW_COLUMN", typeof(Label))]

    // Handles:  [400-4932-6877]
    // 
    // This strategy generates a GUID and sends it to a hidden control.
    // It does this in two ways:
    // 1. Clicking the Add button generates a new GUID in the GUID textbox.
    //    Rows added automatically to the linked data grid get a GUID in the column named by AUTO_ADD_ROW_COLUMN.
    // 2. When the GUID textbox text is reset to the dummy text, a new GUID is generated.
    internal class GenerateGuidOnRowAdd : IStrategy  // the class name of this instance and the corresponding *.cs file name
    {
        private Dictionary<string, Control> mParameters;
        private DataGridTable mLinkedDG;

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            // Save the parameter list.
            mParameters = parameters;
            AddButton goButton = (AddButton)mParameters["ADD_BUTTON"]; // the parameters must match the file name attribute above
            TextBox txtGuid = (TextBox)(mParameters["GUID_TEXTBOX"]); // the parameters must match the file name attribute above

            // Generate a new GUID when the Add button is clicked.
            EventHelper.RegisterEvent(goButton, "Click", new System.EventHandler(GenerateGuid));

            // Create a reference to the GUID textbox and generate a GUID
            // when the user reloads this record.
            EventHelper.RegisterEvent(txtGuid, "TextChanged", new EventHandler(GenerateGuid));

            // If the Add button is linked to a data grid with automatic row generation,
            // fill the GUID column of automatically added rows.

            if ((goButton.LinkedDataGrid != string.Empty && parameters.ContainsKey("AUTO_ADD_ROW_COLUMN")))
            {
                // Pull the API information which knows about the data grid.
                mLinkedDG = ControlHelper.FindControlByName(goButton.LinkedDataGrid, ControlHelper.FindParentDataWindow(goButton)) as DataGridTable;

                // Only grids with auto row generation are hooked, so manually added rows rely on
                // the Add button path instead.
                if (mLinkedDG != null && ControlHelper.IsAutoRowGenerationEnabled(mLinkedDG))
                {
                    EventHelper.RegisterEvent(mLinkedDG, "DataSourceChanged", new EventHandler(dgDataSourceChanged));
                }
            }
        }
        private void dgDataSourceChanged(object sender, EventArgs e)
        {
            // Only handle our linked DG
            DataGridTable dt = sender as DataGridTable;
            // DataSourceChanged can fire with no source bound; there is then no view to subscribe
            // to.
            if (dt == null || dt.DataSource == null)
                return;

            // handle our data source
            CurrencyManager cm = (CurrencyManager)dt.BindingContext[dt.DataSource, dt.DataMember];
            // The cast assumes the grid is bound to a DataTable or DataView; any other list type
            // throws here.
            DataView dv = (DataView)cm.List;
            EventHelper.RegisterEvent(dv, "ListChanged", new ListChangedEventHandler(dataView_ListChanged));
        }

        private void dataView_ListChanged(object sender, ListChangedEventArgs e)
        {
            try
            {
                DataView data = sender as DataView;
                if (data == null)
                    return;

                // Only ItemAdded events on a non-empty view get a key; edits, deletes and resets
                // pass through untouched.
                if (data.Count == 0 || e.ListChangedType != System.ComponentModel.ListChangedType.ItemAdded)
                    return;

                // get the column name for the auto add row
                string sColumnName = mParameters["AUTO_ADD_ROW_COLUMN"].Text;

                // If the column named by AUTO_ADD_ROW_COLUMN is not in the table, the row is left
                // without a key and no error is raised.
                if(data.Table.Columns.Contains(sColumnName))
                {
                    // Make the StrategyHelper textbox change ignored during an automatic addition of a row
                    // (not user invoked).
                    mLinkedDG.IsDuringAutomaticRowAddition = true;

                    // The new row is located by e.NewIndex in the view, so this writes into the
                    // row just added rather than the current or last row.
                    data[e.NewIndex][sColumnName] = Guid.NewGuid().ToString();

                    mLinkedDG.IsDuringAutomaticRowAddition = false;
                }
            }
            finally
            {
                // Reset again in finally so an exception while writing the key cannot leave the
                // grid stuck in automatic-addition mode.
                mLinkedDG.IsDuringAutomaticRowAddition = false;
            }
        }

        public void PerformStrategy(DataWindow dw, Control sender) // called anytime control value changes
        {
            // Passing the sender through means a change from the GUID textbox itself is filtered
            // by the dummy-text check below.
            GenerateGuid(sender, null);
        }

        // Generate a new Guid in the GUID textbox.
        public void GenerateGuid(object sender, System.EventArgs e)
        {
            // A TextBox sender whose text differs from the dummy text already holds a key, so it
            // is kept; any other sender, including the Add button, always gets a new key.
            if (sender is TextBox && ((TextBox)sender).Text != ((Label)mParameters["DUMMY_TEXT"]).Text)
            {
                // do nothing -- presumably this must be a textboxstrategy helper regeneration call.
            }
            else
            {
                // Generate a new Guid
                string strGuid = System.Guid.NewGuid().ToString();

                // Update the Guid textbox with the new values.
                ControlHelper.SetValue((TextBox)mParameters["GUID_TEXTBOX"], strGuid);
            }
        }



    }
}
