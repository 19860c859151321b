/*
 * Builds a drop-down of code and description pairs for a control's filter value, drawn from the
 * lookup table that a foreign key lookup links to the control's bound table and field.
 * GetStandardValues finds the FieldInfoProvider in the designer container, reads the control's
 * data table and filter field, or its bound field when the property is ItemValue, and passes them
 * to GetValues. GetValues asks a shared ForeignKeyLookup for dataset names, loads the first one
 * from RISDataStore, chooses code and description columns, and returns sorted strings. The list
 * stops being exclusive while Ctrl is held or when it has no real values, letting free text be
 * typed.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;
using System.Reflection;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.FormDesigner.MSWordTemplates;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters.LookupTablePopulate;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters
{
    public sealed class FilterValueLookupDenormilized : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Supported mirrors Exclusive, so the drop-down is offered only when the list would
            // also be exclusive.
            return GetStandardValuesExclusive(context);
        }

        /// <summary>
        /// Calls GetStandardValues up to twice, each call querying the data store again; any
        /// exception is swallowed and yields false.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            try
            {
                // Holding Ctrl while the grid asks makes the list non-exclusive, so a value
                // outside it can be entered.
                if (GetStandardValues(context) == null || Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL))
                    return false;

                // Count includes the blank first entry, so at least one real value is needed: a
                // list holding only the blank gives false.
                if (GetStandardValues(context).Count > 1)
                {
                    return true;
                }

            }
            catch 
            { 
            }

            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Non-control instances return null, as do containers with no FieldInfoProvider.
            if (!(context.Instance is Control))
            {
                return null;
            }

            Control ctrl = ((Control)context.Instance);
            // Returns from the first FieldInfoProvider found; any later ones are not consulted.
            foreach (System.ComponentModel.Component C in context.Container.Components)
            {
                if (C is FieldInfoProvider)
                {
                    // The wait cursor is restored in the finally block even if the lookup throws.
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        string dsName = ((FieldInfoProvider)C).GetDataSet(ctrl);
                        string strObject = ((FieldInfoProvider)C).GetDataTable(ctrl);
                        string strField = ((FieldInfoProvider)C).GetFilterField(ctrl);

                        // For the ItemValue property the control's bound field replaces the filter
                        // field.
                        if (context.PropertyDescriptor.DisplayName.Equals("ItemValue"))
                        {
                            strField = ((FieldInfoProvider)C).GetField(ctrl);
                        }

                        ArrayList alValues = GetValues(strObject, strField);
                        alValues.Insert(0, "");

                        return new StandardValuesCollection(alValues); 
                    }
                    finally
                    {
                        System.Windows.Forms.Cursor.Current = Cursors.Default;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Static, so one ForeignKeyLookup is created lazily on first use and then shared by every
        /// converter instance.
        /// </summary>
        private static ForeignKeyLookup mFkLookup=null;
        public static ArrayList GetValues(string dataTable, string columnName)
        {
            ArrayList al = new ArrayList();

            // Null or empty table or column names yield an empty list before the lookup object is
            // created.
            if (dataTable == null || dataTable.Length == 0 || columnName == null || columnName.Length==0)
                return al;

            //Get the template object
            if (mFkLookup == null)
            {
                mFkLookup = new ForeignKeyLookup();
            }

            ArrayList alDataSetList = mFkLookup.getDataSetNames(dataTable, columnName);

            if (alDataSetList != null && alDataSetList.Count > 0)
            {
                // Only the first dataset name is used when several are returned.
                DataSet ds = RISDataStore.getInstance().getLookupTable(alDataSetList[0].ToString());
                // The column names of the Gender typed dataset serve as the default code and
                // description names; a table lacking them falls back to the first primary key
                // column and the longest string column.
                string codeColumn = DSDetails.Gender.GENDER.CODEColumn.ColumnName;
                string descCol=DSDetails.Gender.GENDER.DESCRIPTIONColumn.ColumnName;

                if (ds.Tables[0].Columns.IndexOf(codeColumn) == -1)
                {
                    codeColumn = ds.Tables[0].PrimaryKey[0].ColumnName;
                }
                if (ds.Tables[0].Columns.IndexOf(descCol) == -1)
                {
                    descCol = "";
                    int maxLength=0;
                    // Picks the string column with the largest MaxLength; ties keep the earlier
                    // column, and a column with MaxLength -1, the DataColumn default, never wins,
                    // so descCol can stay empty.
                    foreach (DataColumn dc in ds.Tables[0].Columns)
                    {
                        //use the longest string column as the description column.
                        if ((dc.DataType == typeof(string)))
                        {
                            if (dc.MaxLength > maxLength)
                            {
                                descCol = dc.ColumnName;
                                maxLength = dc.MaxLength;
                            }
                        }
                    }
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Each entry is the code, a spaced dash, then the description if one was
                    // chosen, e.g. code M and description Male give M - Male; without a
                    // description the entry ends in the dash.
                    string strValue = dr[codeColumn] + " - ";
                    if (descCol.Length > 0)
                        strValue += dr[descCol];

                    al.Add(strValue);
                }
            }

            // Sorting uses the default string comparison, so entries order by their code text
            // first.
            al.Sort();
            return al; 
        }
    }
    
}
