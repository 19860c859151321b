using System;
using System.Collections.Generic;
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
    /// But it looks for a data source, and if it can't find a data source tries to find if all the data sets are
    /// the same and can find one data source
    /// </summary>
    public sealed class SourceTableNameConverter : StringConverter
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
            foreach (Component c in context.Container.Components)
            {
                if (c is FieldInfoProvider)
                {
                    string LookupDataSet = null;

                    //if we are looking at a TextBoxAutoSuggest
                    if (context.Instance is TextBoxAutoSuggest)
                    {
                        LookupDataSet = (c as FieldInfoProvider).GetLookupDataSetAS((TextBoxAutoSuggest)context.Instance);
                    }
                    //if we are looking at a control
                    else if (context.Instance is Control)
                    {
                        LookupDataSet = (c as FieldInfoProvider).GetLookupDataSet((ComboBox)context.Instance);
                    }
                    //for DG we need to get the data set name, and pass it up
                    else if (context.Instance is System.ComponentModel.Component && context.Instance is DataGridComboBoxColumn)
                    {
                        LookupDataSet = (c as FieldInfoProvider).Get_LookupDataSet((DataGridComboBoxColumn)context.Instance);
                    }                    
                    else//must be a DG, and multiselect
                    {
                        // Any other instance is assumed to be an object array; anything else
                        // throws here.
                        object[] grids = (object[])context.Instance;
                        bool first = true;
                        foreach (object d in grids)
                        {
                            string temp = "";

                            if (d is Control)
                                temp = (c as FieldInfoProvider).GetLookupDataSet((ComboBox)d);
                            else if (d is System.ComponentModel.Component && d is DataGridComboBoxColumn)
                                temp = (c as FieldInfoProvider).Get_LookupDataSet((DataGridComboBoxColumn)d);
                            
                            // A selected item of unhandled type gives "", which then has to equal
                            // all the others. Any mismatch clears the result so no list is shown.
                            if (first)
                            {
                                LookupDataSet = temp;
                                first = false;
                            }
                            else if (!string.Equals(LookupDataSet, temp))
                            {
                                LookupDataSet = null;
                                break;
                            }
                        }
                    }

                    if (LookupDataSet == null)
                        return null;

                    // The extra edit entry is offered only for a single control, not for grid
                    // columns or multi-selections.
                    if (LookupDataSet.Equals("SiteSpecificLookup") && context.Instance is System.Windows.Forms.Control)
                    {
                        List<string> temp = new List<string>(TablesAndFields.GetDataTablesBySet(LookupDataSet));
                        // Placed at index 1, or first when the set has no tables.
                        temp.Insert(Math.Min(1, temp.Count), "<Edit site specific lookups>");
                        return new StandardValuesCollection(temp.ToArray());
                    }
                    else
                    return new StandardValuesCollection(TablesAndFields.GetDataTablesBySet(LookupDataSet));
                }
            }
            return null;
        }
    }
}
