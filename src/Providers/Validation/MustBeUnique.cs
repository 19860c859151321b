/*
 * Rejects a control's value when the same bound column already holds it in a row with a different
 * primary key. The data set, table and field come from the parent data window's field info, and
 * the data set is found by name in dataItems. For lookup-table windows, the data store's lookup
 * table is searched instead. A non-empty message means the value is a duplicate; the empty string
 * means it was accepted or could not be checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.UI.Utils;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Validation
{
    internal class MustBeUnique : IDWValidator
    {
        public void Start()
        {
            ValidationFactory.Register(this);
        }

        public object Validate(System.Windows.Forms.Control ctr, object value, List<System.Data.DataSet> dataItems)
        {
            DataWindow parentDW = ControlHelper.FindParentDataWindow(ctr);
            string ctrDataSetName = parentDW.fieldInfoProvider.GetDataSet(ctr);

            string ctrDataTable = parentDW.fieldInfoProvider.GetDataTable(ctr);
            string ctrDataField = parentDW.fieldInfoProvider.GetField(ctr);

            DataSet ctrDataSet = null;

            if (!TypeHelper.IsNullOrEmpty(ctrDataSetName, ctrDataTable, ctrDataField))
            {
                foreach (DataSet dataset in dataItems)
                {
                    if (dataset.DataSetName.ToUpper().Equals(ctrDataSetName.ToUpper()))
                    {
                        ctrDataSet = dataset;
                        break;
                    }
                }
            }

            DataSet origin = ctrDataSet;

            if (ctrDataSet == null)
            {
                return "";
            }
            else
            {
                // Example: a data set named Modality shown in a window named LT_Modality or
                // CoreLT_Modality is searched in the data store's lookup table, compared
                // case-insensitively; in any other window, only the edited data set is searched.
                if (("LT_" + ctrDataSet.DataSetName.ToUpper()).Equals(parentDW.Name.ToUpper()) ||
                    ("CoreLT_" + ctrDataSet.DataSetName).ToUpper().Equals(parentDW.Name.ToUpper()))
                {
                   ctrDataSet = RISDataStore.getInstance().getLookupTable(ctrDataSet.DataSetName);
                }

                object ValueToBeSaved = ControlHelper.GetValueFromControl(ctr);

                if (ValueToBeSaved != null)
                {
                    string cond = ValueToBeSaved.ToString();

                    // Non-decimal values are escaped and quoted for the Select filter, while
                    // decimals go in bare. For example, the filters are Code = 'AB' and Rate =
                    // 12.5.
                    if (ctrDataSet.Tables[ctrDataTable].Columns[ctrDataField].DataType != typeof(decimal))
                    {
                        cond = "'" + UtilsLib.EscapeChars(cond) + "'";
                    }

                    DataRow[] rows = ctrDataSet.Tables[ctrDataTable].Select(
                        ctrDataField + " = " + cond);

                    if (rows.Length > 0)
                    {
                        // The first match from the searched data set is compared by primary key
                        // against each row in the edited data set that holds the same value.
                        DataRow duplicatedRow = rows[0]; //rows[0] this is the duplicated one from db

                        bool theSameRow = true;

                        // If any edited row holding the value has a different primary key, the
                        // value is a duplicate, and a match only with itself passes. When no
                        // edited row holds the value, or the table has no primary key, theSameRow
                        // stays true and the value passes.
                        foreach (DataRow existedRow in origin.Tables[ctrDataTable].Select(ctrDataField + " = " + cond))//this just for now looking for new rows(that's why origin's dataset not the dataset from db.)
                        {
                            theSameRow = true;

                            foreach (DataColumn column in duplicatedRow.Table.PrimaryKey)
                            {
                                //this means the rows are the same, else - duplicate field error
                                if (!existedRow[column.ColumnName].ToString().Equals(duplicatedRow[column.ColumnName].ToString()))
                                {
                                    theSameRow = false;
                                    break;
                                }
                            }

                            if (!theSameRow)
                            {
                                break;
                            }
                        }

                        if (!theSameRow)
                        {
                            // This message is returned untranslated and names the data set.
                            return "This value already exists in the table " + ctrDataSetName;
                        }
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Accepts every control; whether a check happens depends only on the control's field info.
        /// </summary>
        public bool IsSupported(object obj)
        {
            return true;
        }
    }
}
