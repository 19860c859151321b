/*
 * Offers an exclusive drop-down of field names for a filter property, taken from the data table
 * that a FieldInfoProvider in the same container maps to the edited control. The table comes from
 * one of three places: the lookup set and table of a TextBoxAutoSuggest, or those of a combo box,
 * or else the control's own data set and table. For the last, several selected controls must all
 * agree. Each list gets a "<FreeForm>" entry, and a null result shows no list.
 */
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
    /// </summary>
    public sealed class FilterNameConverter : StringConverter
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
            FieldInfoProvider TableRef = null;
            string TableName, FieldName;

            // The loop keeps overwriting TableRef, so when several providers exist the last one
            // found is used.
            foreach (Component c in context.Container.Components)
                if (c is FieldInfoProvider)
                    TableRef = c as FieldInfoProvider;

            if (TableRef == null)
                return null;
            TableName = FieldName = "";

            // This check must come first because "LookupFilterFieldAS" also contains
            // "LookupFilterField" and would otherwise reach the combo box branch.
            if (context.PropertyDescriptor.Name.Contains("LookupFilterFieldAS"))
            {
                    var control = context.Instance as TextBoxAutoSuggest;
                    if (control != null)
                    {
                        TableName = TableRef.GetLookupDataSetAS(control);
                        FieldName = TableRef.GetLookupDataTableAS(control);
                        List<string> temp = new List<string>(TablesAndFields.GetDataFieldsByTable(TableName, FieldName));
                        // Insert at index 1 keeps the first entry on top, or first when no fields
                        // are returned.
                        temp.Insert(Math.Min(1, temp.Count), "<FreeForm>");
                        return new StandardValuesCollection(temp.ToArray());

                    }
                    return null;
            }

            if (context.PropertyDescriptor.Name.Contains("LookupFilterField"))
            {
                    if (context.Instance is System.Windows.Forms.Control)
                    {
                        // This branch expects any Control here to be a ComboBox, as the direct
                        // cast throws for other control types.
                        var control = (System.Windows.Forms.ComboBox)context.Instance;
                        TableName = TableRef.GetLookupDataSet(control);
                        FieldName = TableRef.GetLookupDataTable(control);
                        List<string> temp = new List<string>(TablesAndFields.GetDataFieldsByTable(TableName, FieldName));
                        temp.Insert(Math.Min(1, temp.Count), "<FreeForm>");
                        return new StandardValuesCollection(temp.ToArray());
                    }
                    return null;
            }

            //most data tables have one data set, therfore to avoid having to go back to the web service about searching for the Data set,
            //   if we have one selected
            if (context.Instance is System.Windows.Forms.Control)
            {
                
                // A single selected control supplies its data set and data table directly.
                TableName = TableRef.GetDataSet(context.Instance as System.Windows.Forms.Control);
                FieldName = TableRef.GetDataTable(context.Instance as System.Windows.Forms.Control);
            }
            else
            {
                string ds, dt;
                ds = dt = "";
                // With several controls selected, the first pair with a non-empty data set or
                // table is kept. A later control with a different pair ends the search with no
                // list. For example, ("A","T"), ("A","T"), ("A","U") returns null at the third
                // control.
                foreach (Control c in (System.Collections.ICollection)context.Instance)
                {
                    ds = TableRef.GetDataSet(c as System.Windows.Forms.Control);
                    dt = TableRef.GetDataTable(c as System.Windows.Forms.Control);
                    if (FieldName.Length == 0 && TableName.Length == 0)
                    {
                        TableName = ds;
                        FieldName = dt;
                    }
                    else if (!dt.Equals(FieldName) || !ds.Equals(TableName))
                    {
                        TableName = FieldName = "";
                        return null;
                    }
                }
                
            }
           
            // A null data set or an empty table name gives no list; an empty data set is caught by
            // the else below.
            if (TableName == null || string.IsNullOrEmpty(FieldName))
                return null;

            if (TableName.Length > 0 && FieldName.Length > 0)
            {
                List<string> temp = new List<string>(TablesAndFields.GetDataFieldsByTable(TableName, FieldName));
                // Same index 1 placement of "<FreeForm>" as above, or first when no fields are returned.
                temp.Insert(Math.Min(1, temp.Count), "<FreeForm>");
                return new StandardValuesCollection(temp);
            }
            else
            {
                return null;
            }
        }        
    }
}
