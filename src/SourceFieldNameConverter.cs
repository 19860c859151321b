using System.Drawing.Design;
using System.ComponentModel;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.r2Common.DataGrid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// This Drop down box is when you find the field that has the list of the formating of the field in the database
    /// 
    /// This one will find fields, but requires a Datasource and DataTable
    /// 
    /// You might think you would want/be able to extend this for all control types, but we can't because it goes off of finding the
    /// ILS that is being searched for via DataFieldName in the class, which is not present in the controls (for the most part), only
    /// in DataGridCols
    /// </summary>
    public sealed class SourceFieldNameConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return (true);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return (true);
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Multi-selections (arrays) are not Components and get no list.
            if (!(context.Instance is System.ComponentModel.Component))
                return null;


            foreach (Component c in context.Container.Components)
            {
                if (c is FieldInfoProvider)
                {

                    // TextBoxAutoSuggest is checked before Control, since it is presumably also a
                    // Control and would otherwise be cast to ComboBox.
                    if (context.Instance is TextBoxAutoSuggest)
                    {
                        string LookupDataSet = (c as FieldInfoProvider).GetLookupDataSetAS((TextBoxAutoSuggest)context.Instance); 
                        string LookupTable = (c as FieldInfoProvider).GetLookupDataTableAS((TextBoxAutoSuggest)context.Instance);
                        
                        // Returns no list until both the lookup data set and the table are set.
                        if (LookupTable == null || LookupDataSet == null
                            || LookupTable == "" || LookupDataSet == "")

                            return null;


                        return new StandardValuesCollection(TablesAndFields.GetDataFieldsByTable(LookupDataSet, LookupTable));


                    }


                    // Any other Control is cast to ComboBox and throws if it is not one.
                    if (context.Instance is Control)
                    {
                        string LookupDataSet = (c as FieldInfoProvider).GetLookupDataSet((ComboBox)context.Instance);
                        string LookupTable = (c as FieldInfoProvider).GetLookupDataTable((ComboBox)context.Instance);
                        
                        if (LookupTable == null || LookupDataSet == null 
                            || LookupTable == "" || LookupDataSet == "")

                            return null;


                        return new StandardValuesCollection(TablesAndFields.GetDataFieldsByTable(LookupDataSet, LookupTable));
                    }
                    //for DG we need to get the data set name, and pass it up
                    else if (context.Instance is DataGridComboBoxColumn)
                    {
                        string LookupDataSet = (c as FieldInfoProvider).Get_LookupDataSet((DataGridComboBoxColumn)context.Instance);
                        string LookupTable = (c as FieldInfoProvider).Get_LookupDataTable((DataGridComboBoxColumn)context.Instance);
                        
                        if (LookupTable == null || LookupDataSet == null
                            || LookupTable == "" || LookupDataSet == "")
                            return null;
                        
                        return new StandardValuesCollection(TablesAndFields.GetDataFieldsByTable(LookupDataSet, LookupTable));
                    }

                }

            }
            // Null when no FieldInfoProvider is on the container or the instance type is not
            // handled.
            return null;
        }
    }
}
