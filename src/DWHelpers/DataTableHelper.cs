/*
 * Static helpers that move values between DataWindow controls and the DataSets in a DataSetStore,
 * and convert scheduling data between ordered procedure, PPS, SPS and imported-study rows. A
 * control read runs from GetValueFromDataSet into the control-level GetValueFromDataSetImp. That
 * method asks the window's fieldInfoProvider for the dataset, table, field and filter, then calls
 * the string-level GetValueFromDataSetImp, which finds the DataSet through GetDataSet, selects
 * rows, applies defaults and caches non-core results in RecentDataSetLookupCache. TextBoxes bound
 * to decimal columns get key and text-change handlers that keep their text numeric for the current
 * culture. Default-value flags are kept per row in the table's ExtendedProperties under
 * DefaultRowFlags. Most conversion methods build a fresh dataset, and the SPSDetail builders add
 * requested procedure rows before SPS rows and SPS rows before their items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker;
using Velneto.RISr2.DataWindow.DataWindowBase.DWData;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DefaultValues;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using System.Runtime.CompilerServices;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.ControlIntercept;
using System.Linq;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.r2Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    /// <summary>
    /// Helper class for DataTable Interaction
    /// </summary>
    public sealed class DataTableHelper
    {
        /// <summary>
        /// Strictly speaking, no need to loop through the table. A single delete call 
        /// should synchronize the changes across all data sets.
        /// Actually, need to handle changes for rows which were 'added' previously
        /// </summary>
        /// <param name="dt">DataTable in which rows have to be deleted</param>
        public static void DeleteRows(DataTable dt)
        {
            // Rows are first gathered into a list because removing or deleting them inside the
            // foreach over dt.Rows would change the collection being enumerated. The first test
            // adds Added rows and the second adds every other row that is not already Deleted, so
            // rows already marked Deleted are left out.
            ArrayList lstAddedRows = new ArrayList();

            foreach (DataRow dr in dt.Rows)
            {
                if (dr.RowState == DataRowState.Added)
                    lstAddedRows.Add(dr);

                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Added)
                    lstAddedRows.Add(dr);
            }

            // Rows still in Added state are taken out with Remove. All other rows get Delete,
            // which keeps them in the table as Deleted so the removal can be sent on a later
            // update. Example: a table with one Unchanged and one Added row ends with a single
            // row, in Deleted state.
            foreach (DataRow dr in lstAddedRows)
            {
                if (dr.RowState == DataRowState.Added)
                    dt.Rows.Remove(dr);
                else
                    dr.Delete();
            }
        }

        /// <summary>
        /// Returns the largest value in the column at intOrdinal, skipping Deleted rows and DBNull
        /// values. The start value is 0, so an empty table or a column of only negative values
        /// gives 0. Each value is unboxed straight to decimal, so the column must hold decimals.
        /// Example: 3, DBNull and 7.5 give 7.5.
        /// </summary>
        public static decimal GetMax(DataTable dataTable, int intOrdinal)
        {
            decimal max = 0;

            foreach (DataRow dr in dataTable.Rows)
            {
                // Reading ItemArray from a Deleted row throws, so these rows have to be skipped
                // before the value is touched.
                if (dr.RowState == DataRowState.Deleted)
                    continue;

                if (dr.ItemArray[intOrdinal] is DBNull)
                    continue;

                decimal value = (decimal)dr.ItemArray[intOrdinal];

                if (value > max)
                    max = value;
            }
            return max;
        }

        /// <summary>
        /// Gets a dataset form the hash table.
        /// Also loads the relevant table, if a request is made for one.
        /// If no tableName is specified, the function would return the
        /// dataset only if it has already been stored in the hashtable
        /// thru custom logic
        /// </summary>
        /// <param name="strSetName"></param>
        /// <param name="strTableName"></param>
        /// <param name="hashDataSets"></param>
        /// <returns></returns>
        public static DataSet GetDataSet(string strSetName, string strTableName, DataSetStore hashDataSets)
        {
            // Same name mapping as in IsDataSet, so the two agree on the store key. For the
            // site-specific lookup dataset name, compared without case, the table name becomes the
            // store key and the table sought becomes LOCAL_LOOKUPTABLE. Otherwise a leading SITE
            // prefix is cut, so SITEX is looked up as X.
            if (strSetName.ToUpper().Equals(TablesAndFields.SITE_SPECIFIC_LOOKUP_DATASET_NAME.ToUpper()))
            {
                strSetName = strTableName;
                strTableName = "LOCAL_LOOKUPTABLE";
            }
            else
            {
                //pick up site specific table
                if (strSetName.StartsWith("SITE"))
                {
                    strSetName = strSetName.Substring(4);
                }
            }
            DataSet ds = hashDataSets[strSetName] as DataSet;
            if (ds != null)
            {
                // Datasets that implement ILoadSiteFields get LoadSiteFields called on every
                // lookup, before the table check, even when the table later turns out to be
                // missing.
                if (ds is ILoadSiteFields)
                {
                    (ds as ILoadSiteFields).LoadSiteFields();
                }
                // The dataset is returned only when it holds the requested table. A dataset
                // present in the store without that table gives null, the same as an absent one.
                if (ds.Tables != null && ds.Tables.Contains(strTableName))
                {
                    return ds;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the value from the specified dataset, based on the hints
        /// provided by the DataWindow to this control, to fetch data.
        /// It takes care of row and filter stuff too
        /// </summary>
        /// <param name="ctr"></param>
        /// <param name="dw"></param>
        /// <param name="rowIndex"></param>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        public static object GetValueFromDataSet(Control ctr, DataWindow dw, DataSetStore arrDataSets, int rowIndex, out int rowCount)
        {
            // This overload always asks for default evaluation.
            return GetValueFromDataSet(ctr, dw, arrDataSets, rowIndex, out rowCount, true);
        }

        public static object GetValueFromDataSet(Control ctr, DataWindow dw, DataSetStore arrDataSets, int rowIndex, out int rowCount, bool allowDefaultEvaluation)
        {
            bool blnIsRowANewRow;
            // The new-row flag from the implementation is dropped here. Callers that need it call
            // GetValueFromDataSetImp directly.
            return DataTableHelper.GetValueFromDataSetImp(ctr, dw, arrDataSets, rowIndex, out rowCount, allowDefaultEvaluation, out blnIsRowANewRow);
        }
        public static object GetValueFromDataSetImp(Control ctr, DataWindow dw, DataSetStore arrDataSets, int rowIndex, out int rowCount, bool allowDefaultEvaluation, out bool blnIsRowANewRow)
        {
            // The mapping hints all come from dw.fieldInfoProvider for this control. The out flag
            // starts false and is set true on the early exits below and whenever the row that is
            // read is in Added state.
            blnIsRowANewRow = false;
            string strDataSet = dw.fieldInfoProvider.GetDataSet(ctr);
            string strDataTable = dw.fieldInfoProvider.GetDataTable(ctr);
            string strField = dw.fieldInfoProvider.GetField(ctr);

            string strFilterField = dw.fieldInfoProvider.GetFilterField(ctr);
            string strFilterValue = dw.fieldInfoProvider.GetFilterValue(ctr);

            rowCount = 0;

            // The filter value is resolved through the DataWindow before any test, so the check
            // below sees the resolved value, not the raw hint.
            strFilterValue = dw.ResolveFilterValue(strFilterValue);

            // For a Panel whose resolved filter value is the literal -99999, that string is
            // returned as the value with rowCount 0, and no dataset is touched.
            if (ctr is Panel && strFilterValue == "-99999")
            {
                return strFilterValue;
            }

            string strFilterValueLookup = dw.fieldInfoProvider.GetFilterValueLookupTable(ctr);

            object objRet = null;

            //string for showing date/times as Weeks,Days format or Dynamic format.
            bool include = !dw.fieldInfoProvider.GetDateToNumConversionType(ctr).ToUpper().Trim().Equals("NONE");
            // When TypeHelper.IsNullOrEmpty flags the three mapping names, null is returned. A
            // null store, or a dataset name the store does not know, gives a Skip object instead.
            // Each of these exits sets the new-row flag and leaves rowCount at 0.
            if (TypeHelper.IsNullOrEmpty(strDataSet, strDataTable, strField))
            {
                blnIsRowANewRow = true; //getting a default value
                return null;
            }
            if (arrDataSets == null)
            {
                blnIsRowANewRow = true; //getting a default value
                return new Skip();
            }
            if (!IsDataSet(strDataSet, strDataTable, arrDataSets))
            {
                blnIsRowANewRow = true; //getting a default value
                return new Skip();
            }
            // A DataMappedLabel can show several values: its own mapping plus the comma-separated
            // extra mappings from GetMoreMappings. Each mapping is read on its own, and the
            // results come back together as an object array in mapping order.
            if (ctr is DataMappedLabel)
            {
                string field = "";
                // A mapping is dot-separated as dataset.table.field, optionally followed by filter
                // field, filter value and a lookup name. Example: own mapping A.T.F with filter K
                // and value 5, plus more mappings A.T.G, gives A.T.F.K.5,A.T.G.
                if (strFilterField != null && strFilterField.Length > 0)
                    field = strDataSet + "." + strDataTable + "." + strField + "." + strFilterField + "." + strFilterValue + "," + dw.fieldInfoProvider.GetMoreMappings((DataMappedLabel)ctr).Trim();
                else
                {
                    String moreMappings = dw.fieldInfoProvider.GetMoreMappings((DataMappedLabel)ctr).Trim();
                    field = strDataSet + "." + strDataTable + "." + strField + "," + moreMappings;
                }

                // An empty more-mappings string leaves a trailing comma. It is cut so that Split
                // does not produce an empty last mapping.
                if (field.EndsWith(","))
                {
                    field = field.Substring(0, field.Length - 1);
                }

                string[] dslArr = field.Split(',');
                object[] objArr = new object[dslArr.Length];

                int i = 0;
                string[] dslArrUsingFirstItem = dslArr[0].Split('.');
                // Override the first item in the sequence of datasets, tables, fields, etc.,
                // with items in the secondary mapping set if both items are the dataset and table.
                foreach (string dsl in dslArr)
                {
                    string[] dsl2 = dsl.Split('.');
                    // Example: for A.T.F.K.5,A.T.G the second item has three parts and the same
                    // dataset and table as the first, so it becomes A.T.G.K.5 and takes the
                    // filtered branch. A three-part item from another dataset or table stays
                    // unfiltered.
                    if (dslArrUsingFirstItem.Length > 3 && dsl2.Length == 3)
                    {
                        if (dsl2[0] == dslArrUsingFirstItem[0] &&
                            dsl2[1] == dslArrUsingFirstItem[1])
                        {
                            // When both the dataset and table - the first and
                            // second items - are equal to each other, then use the
                            // filter and default from the asBuilt providing the filter and default.
                            // In particular, filter and default (the last 2 in the full form of the 
                            // mapping) from the first sequence entry are used for this secondary mapping.
                            // This provides the override that we want.
                            dsl2 = new string[]
                           {
                               dsl2[0], dsl2[1], dsl2[2], 
                               dslArrUsingFirstItem[3], dslArrUsingFirstItem[4]
                           };
                        }
                    }

                    // For unfiltered items, a label listed in ControlsWithDefault uses
                    // FindDefaultValue. Otherwise row 0 is read with no filter, and its row count
                    // goes to a local so the out rowCount is not changed. The default test is made
                    // on the label, not the item, so a label with a default uses that same default
                    // for every three-part item.
                    if (dsl2.Length == 3)
                    {
                        objRet = null;
                        if (ctr is DataMappedLabel)
                        {
                            if (dw.ControlsWithDefault != null && dw.ControlsWithDefault.Contains(ctr))
                            {
                                objRet = DefaultValueHelper.FindDefaultValue(dw, ctr);
                            }
                        }
                        if (objRet == null)
                        {
                            int innerRowCount = 0;
                            objRet = DataTableHelper.GetValueFromDataSetImp(ctr, arrDataSets, dsl2[0].Trim(), dsl2[1].Trim(), dsl2[2].Trim(), null, null, null, 0, out innerRowCount, allowDefaultEvaluation, out blnIsRowANewRow);
                        }
                        // include is true for any conversion type other than NONE, ignoring case
                        // and surrounding spaces. When it is false, a DateTime is passed through
                        // TypeHelper.ConvertToProperType as a DateTime and kept.
                        if (objRet is DateTime && include)
                        {
                            objRet = DataTableHelper.ConvertDateTimeToNum(objRet, ctr, dw);
                        }
                        //I was getting a 'Garbage' date which was crashing my program.
                        else if (objRet is DateTime)
                        {
                            DateTime dret = (DateTime)TypeHelper.ConvertToProperType(objRet, typeof(DateTime));
                            objRet = dret;
                        }
                        objArr[i] = objRet;
                    }
                    else
                    {
                        //handle alterNative values is value contains a string with {}, look to other values.
                        if (dsl2[4].ToString().Contains("{") && dsl2[4].ToString().Contains("}"))
                        {
                            // Each placeholder {n} in the filter value is replaced with the string
                            // of the n-th value already read in this loop, so a later mapping can
                            // filter on an earlier one. Example: with A.T.F,B.U.G.ID.{0}, F is
                            // read first; if it is 42, the second filter value becomes 42.
                            for (int x = 0; x < objArr.Length; x++)
                            {
                                string search = "{" + x + "}";
                                if (dsl2[4].ToString().Contains(search))
                                {
                                    dsl2[4] = dsl2[4].ToString().Replace(search, objArr[x].ToString());
                                }
                            }
                        }
                        // A sixth part, when present, names the lookup dataset used to translate
                        // the filter value. rowIndex and the out rowCount are passed through, so
                        // the count reported is the one from the last filtered mapping read.
                        string filterValueLookup = "";
                        if (dsl2.Length > 5)
                            filterValueLookup = dsl2[5].Trim();

                        objRet = DataTableHelper.GetValueFromDataSetImp(ctr, arrDataSets, dsl2[0].Trim(), dsl2[1].Trim(), dsl2[2].Trim(), dsl2[3].Trim(), dsl2[4].Trim(), filterValueLookup, rowIndex, out rowCount, allowDefaultEvaluation, out blnIsRowANewRow);
                        if (objRet is DateTime && include)
                        {
                            objRet = DataTableHelper.ConvertDateTimeToNum(objRet, ctr, dw);
                        }

                        objArr[i] = objRet;
                    }
                    i++;
                }
                return objArr;
            }
            else
            {
                // All other controls read one value through the string-level overload, using the
                // control's own mapping, filter and filter lookup.
                objRet = DataTableHelper.GetValueFromDataSetImp(ctr, arrDataSets, strDataSet, strDataTable, strField, strFilterField, strFilterValue, strFilterValueLookup, rowIndex, out rowCount, allowDefaultEvaluation, out blnIsRowANewRow);
                if (objRet is DateTime && include)
                {
                    objRet = DataTableHelper.ConvertDateTimeToNum(objRet, ctr, dw);
                }
                return objRet;
            }
        }
        /// <summary>
        /// Applies the same name mapping as GetDataSet but checks only that the store holds the set
        /// name. The table is not checked, so GetDataSet can still return null after this returns
        /// true.
        /// </summary>
        public static bool IsDataSet(string strSetName, string strTableName, DataSetStore hashDataSets)
        {
            if (strSetName.ToUpper().Equals(TablesAndFields.SITE_SPECIFIC_LOOKUP_DATASET_NAME.ToUpper()))
            {
                strSetName = strTableName;
                strTableName = "LOCAL_LOOKUPTABLE";
            }
            else
            {
                //pick up site specific table
                if (strSetName.StartsWith("SITE"))
                {
                    strSetName = strSetName.Substring(4);
                }
            }
            if (hashDataSets.Contains(strSetName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Slightly different implementation than the general GetValueFromDataSet
        /// method, in that this method breaks up the dataset and table name into
        /// two parts. This allows us to pass a list of datasets easily
        /// </summary>
        /// <param name="showCondition">The condition we are building for</param>
        /// <param name="dataWindow">The parent datawindow</param>
        /// <param name="dataSets">A list of datasets</param>
        /// <returns></returns>
        internal static object[] GetAllValuesFromDataSet(ShowCondition showCondition, Velneto.RISr2.DataWindow.DataWindowBase.DataWindow dataWindow, DataSetStore dataSets)
        {
            // Row 0 is read first because that call sets rowCount. The loop then reads rows 1 to
            // rowCount-1, and each call rewrites rowCount, so the bound follows the latest count.
            // Example: three matching rows give three entries, while no rows still give the single
            // entry from the first call.
            int rowCount = 0;
            var arr = new List<object>();
            arr.Add(DataTableHelper.GetValueFromDataSet(showCondition, dataWindow, dataSets, 0, out rowCount, true));
            for (int i = 1; i < rowCount; ++i)
            {
                arr.Add(DataTableHelper.GetValueFromDataSet(showCondition, dataWindow, dataSets, i, out rowCount, true));
            }
            return arr.ToArray();
        }
        #region Date to Num Conversion Methods

        /// <summary>
        /// converts the date to a string containing the number for the selected format.
        /// </summary>
        /// <param name="ctr"></param>
        /// <param name="objRet"></param>
        /// <returns></returns>
        private static object ConvertDateTimeToNum(object objRet, Control ctr, DataWindow dw)
        {
            // The stored date is measured against DateTime.Now. Each flag re-reads the conversion
            // type, upper-cased and trimmed, so at most one flag is true. A type that matches none
            // of them ends in the final else and returns years.
            DateTime DateofBirth = (DateTime)objRet;
            bool blnDynamic = (dw.fieldInfoProvider.GetDateToNumConversionType(ctr).ToUpper().Trim().Equals("DYNAMIC"));
            bool blnWeeksDays = (dw.fieldInfoProvider.GetDateToNumConversionType(ctr).ToUpper().Trim().Equals("WEEKS, DAYS"));
            bool blnYears = (dw.fieldInfoProvider.GetDateToNumConversionType(ctr).ToUpper().Trim().Equals("YEARS"));
            bool blnMonths = (dw.fieldInfoProvider.GetDateToNumConversionType(ctr).ToUpper().Trim().Equals("MONTHS"));
            bool blnWeeks = (dw.fieldInfoProvider.GetDateToNumConversionType(ctr).ToUpper().Trim().Equals("WEEKS"));
            bool blnDays = (dw.fieldInfoProvider.GetDateToNumConversionType(ctr).ToUpper().Trim().Equals("DAYS"));

            // All units come from the absolute span, so past and future dates give the same
            // numbers. Years and months come from placing the span's ticks on the calendar that
            // starts at 1 January of year 1. Example: 400 days lands on 5 February of year 2, so
            // years = 1, months = 2 - 1 + 12 = 13, days = 400 and weeks = 400/7, about 57.14.
            TimeSpan ageSpan = DateTime.Now.Subtract(DateofBirth);
            int CurrentAgeINYears = new DateTime(Math.Abs(ageSpan.Ticks)).Year - 1;
            int CurrentAgeINDays = (int)Math.Abs(ageSpan.TotalDays);
            int CurrentAgeINMonths = new DateTime(Math.Abs(ageSpan.Ticks)).Month - 1 + (CurrentAgeINYears * 12);
            Decimal CurrentAgeINWeeks = (Decimal)(Math.Abs(ageSpan.TotalDays) / 7);

            if (blnDynamic) //a single unit, picked by the configured day, week and month cutoffs
            {
                // The cutoffs are tested in the order days, weeks, months, and the first cutoff
                // the age is below picks the unit. An age past all three is shown in years.
                // Example: with cutoffs 30, 12 and 24, an age of 400 days is 57 weeks and 13
                // months, so the result is 13 followed by the month unit description.
                if (CurrentAgeINDays < dw.fieldInfoProvider.GetDateToNumDynamicDayCutoff(ctr))
                {
                    return CurrentAgeINDays.ToString() + GetTimeUnit(1);//"Days"
                }
                else if ((int)CurrentAgeINWeeks < dw.fieldInfoProvider.GetDateToNumDynamicWeekCutoff(ctr))
                {
                    return ((int)CurrentAgeINWeeks).ToString() + GetTimeUnit(2);//"Weeks"
                }
                else if (CurrentAgeINMonths < dw.fieldInfoProvider.GetDateToNumDynamicMonthCutoff(ctr))
                {
                    return CurrentAgeINMonths.ToString() + GetTimeUnit(3);//"Months"
                }
                else
                {
                    return CurrentAgeINYears.ToString() + GetTimeUnit(4);//"Years";
                }

            }
            else if (blnWeeksDays)
            {
                // Shows whole weeks and leftover days using unit codes, not descriptions, and
                // leaves out a zero part. Example: 400 days gives 57 weeks and 1 day, so the text
                // is 57 with the week code, a comma, then 1 with the day code. 14 days gives only
                // 2 with the week code, and 3 days gives only 3 with the day code.
                int weeks = (int)CurrentAgeINWeeks;
                int days = CurrentAgeINDays % 7;
                if (weeks == 0)
                {
                    return days + GetTimeUnitCode(1);
                }
                else
                {
                    if (days == 0)
                    {
                        return weeks + GetTimeUnitCode(2);
                    }
                    else
                    {
                        return weeks + GetTimeUnitCode(2) + ", " + days + GetTimeUnitCode(1);
                    }
                }
            }
            else //return only required values
            {
                // The single-unit types return numbers, not strings: months and days as int, weeks
                // as the fractional decimal, and years as int for YEARS or any unmatched type.
                if (blnMonths)
                    return CurrentAgeINMonths;//"Months";
                else if (blnDays)
                    return CurrentAgeINDays;//"Days";
                else if (blnWeeks)
                    return CurrentAgeINWeeks;//"Weeks";
                else
                    return CurrentAgeINYears;//"Years";
            }
        }
        /// <summary>
        /// Loads the whole UNIT_OF_MEASURE lookup from the data store and returns the DESCRIPTION
        /// of the row whose key is p. The row must exist, because FindBy returns null for an
        /// unknown key.
        /// </summary>
        private static string GetTimeUnit(int p)
        {
            Velneto.RISr2.Datastore.WebReference.UnitOfMeasure u = new UnitOfMeasure();
            u = (Velneto.RISr2.Datastore.WebReference.UnitOfMeasure)(RISDataStore.getInstance().getLookupTable(u.DataSetName));
            return u.UNIT_OF_MEASURE.FindByUNIT_OF_MEASURE_KEY(p).DESCRIPTION;
        }

        /// <summary>
        /// Passes a new UnitOfMeasure, its table, its key column and p to getLookupTable, then
        /// reads CODE from row 0 of that table. The call must therefore have put a row for key p
        /// there.
        /// </summary>
        private static string GetTimeUnitCode(int p)
        {
            Velneto.RISr2.Datastore.WebReference.UnitOfMeasure u = new UnitOfMeasure();
            RISDataStore.getInstance().getLookupTable(u, u.UNIT_OF_MEASURE, u.UNIT_OF_MEASURE.UNIT_OF_MEASURE_KEYColumn, p);
            return u.UNIT_OF_MEASURE[0].CODE.ToString();
        }

        #endregion

        /// <summary>
        /// Accepts direct values for the dataset, table, field, filter and filter value
        /// The rowIndex is used when for extracting extra rows, which way exist.
        /// If required, for performance can return the recently cached value for
        /// the given values, this caching should again be a customised function
        /// </summary>
        /// <param name="ctr"></param>
        /// <param name="arrDataSets"></param>
        /// <param name="dataSet"></param>
        /// <param name="dataTable"></param>
        /// <param name="field"></param>
        /// <param name="filter"></param>
        /// <param name="value"></param>
        /// <param name="strFilterValueLookup"></param>
        /// <param name="rowIndex"></param>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        public static object GetValueFromDataSet(Control ctr, DataSetStore arrDataSets, string dataSet, string dataTable, string field, string filter, string value, string strFilterValueLookup, int rowIndex, out int rowCount, bool allowDefaultEvaluation)
        {
            // Same as GetValueFromDataSetImp, with the new-row flag discarded.
            bool blnIsRowANewRow;
            return DataTableHelper.GetValueFromDataSetImp(ctr, arrDataSets, dataSet, dataTable, field, filter, value, strFilterValueLookup, rowIndex, out rowCount, allowDefaultEvaluation, out blnIsRowANewRow);
        }

        public static object GetValueFromDataSetImp(Control ctr, DataSetStore arrDataSets, string dataSet, string dataTable, string field, string filter, string value, string strFilterValueLookup, int rowIndex, out int rowCount, bool allowDefaultEvaluation, out bool blnIsRowANewRow)
        {
            // objRet starts as Skip.Value and keeps it for core datasets, as judged by the store's
            // IsCoreDS, or when the recent-lookup cache has no entry. Only then is the dataset
            // read. Core datasets bypass the cache both for reading and for storing.
            blnIsRowANewRow = false;
            object objRet = Skip.Value;
            rowCount = 0;
            DataWindow parentDW = ControlHelper.FindParentDataWindow(ctr);

            if (!arrDataSets.IsCoreDS(dataSet, dataTable))
            {
                // Values from non-core data sets may be served from the recent lookup cache.
                objRet = RecentDataSetLookupCache.GetValue(dataSet, dataTable, field, filter, value, strFilterValueLookup, rowIndex);
            }

            if (objRet == Skip.Value)
            {
                // The dataset is looked up first in the given store and then in the parent
                // DataWindow's own store. With no dataset or no parent DataWindow the result is an
                // empty string, and rowCount stays 0.
                DataSet ds = DataTableHelper.GetDataSet(dataSet, dataTable, arrDataSets);
                if (ds == null && parentDW != null)
                {
                    ds = DataTableHelper.GetDataSet(dataSet, dataTable, parentDW.mHashDataSets);
                }
                if (ds == null || parentDW == null)
                {
                    return "";
                }

                LocalLookupTable lt = DSDetails.LocalLookupTable;
                DataColumn dc = null;

                DataTable dtArr = null;

                // A SITE_ table name is served by the dataset's first table when that table is the
                // local lookup table. Otherwise the table is taken by name.
                if (dataTable.StartsWith("SITE_") && ds.Tables[0].TableName.Equals(DSDetails.LocalLookupTable.LOCAL_LOOKUPTABLE.TableName))
                {
                    dtArr = ds.Tables[0];
                }
                else
                {
                    dtArr = ds.Tables[dataTable];
                }
                // A field missing from the table is logged to the console and gives an empty
                // string, before any filtering or caching.
                dc = dtArr.Columns[field];
                if (dc == null)
                {
                    Console.WriteLine("Couldn't find the field '" + field + "' in the table '" + dataTable + "' (" + parentDW.Name + "." + ctr.Name);
                    return "";
                }
                // With a lookup name and a non-empty value, the value is treated as a CODE in the
                // lookup dataset's first table and replaced with that row's first primary key
                // value. String codes are quoted and escaped, and other types go in bare. Example:
                // value CT matching a row keyed 17 turns the filter value into 17. With no match
                // the value is left as it was.
                if (strFilterValueLookup != null && strFilterValueLookup.Length > 0 && value != null && value.Length > 0)
                {
                    DataSet dsLookup = (DataSet)arrDataSets[strFilterValueLookup];
                    DataRow[] arr = null;

                    if (dsLookup.Tables[0].Columns[lt.LOCAL_LOOKUPTABLE.CODEColumn.ColumnName].DataType == typeof(String))
                    {
                        arr = dsLookup.Tables[0].Select(lt.LOCAL_LOOKUPTABLE.CODEColumn.ColumnName + " = '" + Velneto.RISr2.UI.Utils.UtilsLib.EscapeChars(value.ToString()) + "'");
                    }
                    else
                    {
                        arr = dsLookup.Tables[0].Select(lt.LOCAL_LOOKUPTABLE.CODEColumn.ColumnName + " = " + value);
                    }

                    if (arr != null && arr.Length > 0)
                    {
                        value = arr[0][dsLookup.Tables[0].PrimaryKey[0]].ToString();
                    }
                }

                // TypeHelper builds the select expression from the filter field, the value, the
                // table and the parent window's current PPS key and SPS ID.
                string filterString = TypeHelper.GetFilterString(filter, value, dtArr, parentDW.CurrentPPSKey, parentDW.CurrentSpsID);
                try
                {
                    // For a MultiSelectDropDown an empty row array is returned at once, so
                    // rowCount stays 0 and neither defaults nor caching run.
                    DataRow[] dr = new DataRow[0];

                    if (ctr is MultiSelectDropDown)
                    {
                        //don't do the defaulting/selects, because this control handles it itself.
                        return dr;
                    }

                    try
                    {
                        // Any failure from Select is rethrown as a plain Exception that names the
                        // filter, the control and the window.
                        dr = dtArr.Select(filterString);
                        rowCount = dr.Length;
                    }
                    catch
                    {
                        throw new Exception(String.Format("Error in select filter {0} on the dw control {1} in the datawindow {2}", filterString, ctr.Name, parentDW.Name));
                    }

                    // rowIndex must be below the number of matching rows. The row's Added state
                    // sets the new-row flag, defaults may be written into the row when allowed,
                    // and then the value is read by the column's ordinal.
                    if (dr.Length > 0)
                    {
                        if (dr[rowIndex].RowState == DataRowState.Added)
                        {
                            blnIsRowANewRow = true;//this is a new row
                        }
                        if (allowDefaultEvaluation)
                        {
                            Velneto.RISr2.DataWindow.DataWindowBase.DefaultValues.DefaultValueHelper.ApplyDefaultsIfApplicable(ctr, parentDW, dr[rowIndex], dc);
                        }
                        objRet = dr[rowIndex].ItemArray[dc.Ordinal];
                        // For a Panel set up for multiple values with more than one match, the
                        // single value is replaced by an array holding the field from every
                        // matching row, in Select order.
                        if (dr.Length > 1 && ctr is Panel)
                        {
                            //multiple rows, if so desireable display all rows in panel
                            if (parentDW.fieldInfoProvider.GetMultipleValuesPanel((Panel)ctr))
                            {
                                object[] objLines = new object[rowCount];
                                for (int i = 0; i < rowCount; i++)
                                {
                                    objLines[i] = dr[i].ItemArray[dc.Ordinal];
                                }
                                objRet = objLines;
                            }
                        }
                    }
                    else //not finding any rows 
                    {
                        // With no matching rows, a control that has a default reports one row,
                        // sets the new-row flag and returns FindDefaultValue. Otherwise the value
                        // stays Skip and becomes null below.
                        if (parentDW.ControlsWithDefault != null && parentDW.ControlsWithDefault.Contains(ctr))
                        {
                            blnIsRowANewRow = true;//this is a new row
                            rowCount = 1;
                            objRet = DefaultValueHelper.FindDefaultValue(parentDW, ctr);
                        }
                    }

                }
                catch (SyntaxErrorException exc)
                {
                    //because of how we handle auto relationship between PROC_CODES and RP_CODES calculated fields dont work in some
                    //broken cases, so we also auto get the first row here when that happens.
                    if (exc.Message.Contains("after '='") == false)
                    {
                        // Syntax errors are swallowed. Those whose message contains after '=' are
                        // not even logged, and the result falls back to whatever objRet held.
                        VSDebug.WriteLine("Invalid Filter: '" + filterString + "'");
                    }
                }

                // A remaining Skip becomes null here, so null rather than Skip is what gets
                // cached. It becomes an empty string only at the very end.
                if (objRet == Skip.Value)
                    objRet = null;

                // A NumericUpDown over a string column only logs a developer warning, except for
                // table SPS_Sumary. The value is returned unchanged.
                if (ctr is NumericUpDown)
                {
                    if (dc.DataType.Equals(typeof(String)))
                    {
                        if (dc.Table.TableName != "SPS_Sumary")
                        {
                            //remind developers
                            VSDebug.WriteLine(String.Format("Numeric Input {0}, on dw {1} is mapped to a string datafield.  Data will be lost if you switch your local settings for things such as the decimal seperator.", ctr.Name, parentDW.Name));
                        }
                    }
                }

                if (ctr is TextBox && !(ctr is TextBoxSearch))//search text boxes are excluded
                {
                    // A TextBox over a decimal column gets the numeric-only handlers, each removed
                    // first so it is never attached twice, and its MaxLength is set to the length
                    // of decimal.MaxValue as text. While MaxLength still equals that length, this
                    // wiring is skipped.
                    if (dc.DataType.Equals(typeof(decimal)) && ((TextBox)ctr).MaxLength != (decimal.MaxValue.ToString().Length))
                    {
                        ((TextBox)ctr).KeyPress -= txtBoxNumericOnly;
                        ((TextBox)ctr).KeyPress += txtBoxNumericOnly;
                        ((TextBox)ctr).TextChanged -= txtBoxNumOnlyTextChange;
                        ((TextBox)ctr).TextChanged += txtBoxNumOnlyTextChange;
                        ((TextBox)ctr).MaxLength = decimal.MaxValue.ToString().Length;
                    }
                    // A column without a MaxLength (-1) takes one from the table metadata, and a
                    // result of -1 leaves the box limit alone. The TextBox limit is then lowered
                    // to the column length but never raised. Example: the default limit of 32767
                    // and a 10-character column give MaxLength 10.
                    if (dc.MaxLength == -1)
                    {
                        dc.MaxLength = GetMaxLength(dataTable, field);
                    }
                    if (dc.MaxLength != -1)
                    {
                        if (dc.MaxLength < ((TextBox)ctr).MaxLength)
                        {
                            ((TextBox)ctr).MaxLength = dc.MaxLength;
                        }
                    }
                }
                // The value is cached before null is turned into an empty string. A later cache
                // hit for the same arguments then returns null and is converted the same way at
                // the end.
                if (!arrDataSets.IsCoreDS(dataSet, dataTable))
                {
                    RecentDataSetLookupCache.PutValue(objRet, dataSet, dataTable, field, filter, value, strFilterValueLookup, rowIndex);
                }
            }

            if (objRet == null)
            {
                objRet = "";
            }
            return objRet;
        }

        /// <summary>
        /// Holds the senders whose TextChanged handler is running. Setting Text inside
        /// FixNumericText raises TextChanged again, and this set stops that nested call from fixing
        /// the text a second time. It is static, so it is shared by every wired text box.
        /// </summary>
        private static Hashtable txtBoxNumOnlyAssignmentRecursiveCheck = new Hashtable();
        private static void txtBoxNumOnlyTextChange(object sender, EventArgs e)
        {
            // A nested call for the same sender only reports the stack trace to the developer
            // channel and the debug log, then returns without changing anything.
            if (sender != null && txtBoxNumOnlyAssignmentRecursiveCheck.Contains(sender))
            {
                //recursive call, post some debug info and return.
                StackTrace stackTrace = new StackTrace();     // get call stack

                string stackTraceDebugMsg = "fyi: recursive call detected in txtBoxNumOnlyTextChange on control {0} in dw {1} setting the value of {2} with stack trace {3}";
                string parentDWnameDebag = "", senderCtrlName = "";
                if (sender is Control)
                {
                    senderCtrlName = ((Control)sender).Name;

                    DataWindow parentDW = ControlHelper.FindParentDataWindow((Control)sender);
                    if (parentDW != null)
                    {
                        parentDWnameDebag = parentDW.Name;
                    }

                }

                stackTraceDebugMsg = String.Format(stackTraceDebugMsg, senderCtrlName, parentDWnameDebag, ((Control)sender).Text, stackTrace.ToString());

                VSDebug.DisplayErrorToVSDeveloper("devteam: item to continue work on into B104.  " + stackTraceDebugMsg, null);
                VSDebug.WriteLine(stackTraceDebugMsg);

                return;
            }
            else
            {
                // The sender is added before fixing and removed in finally, so an exception from
                // FixNumericText cannot leave it marked as busy.
                txtBoxNumOnlyAssignmentRecursiveCheck.Add(sender, "");
                try
                {
                    //add it to the list of controls we are actively editing so we dont recurse below.
                    FixNumericText(sender);
                }
                finally
                {
                    //and guarrenteed to come off the list.
                    txtBoxNumOnlyAssignmentRecursiveCheck.Remove(sender);
                }
            }
        }

        /// <summary>
        /// Cleans the text using the current culture's decimal, group and negative signs. It keeps
        /// the characters IsNumericInput accepts with no text box, then keeps only the first
        /// decimal sign, a negative sign only at the start, and no leading group signs. Example
        /// with '.', ',' and '-': 1a2.3.4- filters to 12.3.4-, then becomes 12.34- and finally
        /// 12.34.
        /// </summary>
        public static void FixNumericText(object sender)
        {
            String txt = "", currentStr = ((TextBox)sender).Text;
            System.Globalization.NumberFormatInfo x = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            string dSep = x.NumberDecimalSeparator;
            string gsep = x.NumberGroupSeparator;
            string negSep = x.NegativeSign;

            foreach (char ch in currentStr)
            {
                if (IsNumericInput(null, ch))
                {
                    txt += ch;
                }
            }

            //65228 - use the last decimal char, remove all other decimals
            for (; txt.LastIndexOf(dSep) != txt.IndexOf(dSep); txt = txt.Remove(txt.LastIndexOf(dSep), dSep.Length)) ;

            //remove - on all but the first char of text
            for (; txt.LastIndexOf(negSep) > 0; txt = txt.Remove(txt.LastIndexOf(negSep), negSep.Length)) ;

            //remove , on the leftmost spot only
            for (; txt.StartsWith(gsep); txt = txt.Substring(1)) ;

            // One group sign after the last decimal sign is dropped, so 1.2,3 becomes 1.23. Only
            // the last such sign goes, so 1.2,3,4 becomes 1.2,34.
            if (txt.LastIndexOf(dSep) > -1 && txt.LastIndexOf(dSep) < txt.LastIndexOf(gsep))
            {
                txt = txt.Remove(txt.LastIndexOf(gsep), gsep.Length);
            }

            //sync the .Text if we have to.
            if (txt.Length != currentStr.Length)
            {
                // Text is written back only when cleaning changed its length. The caret stays
                // where it was, or moves to the new end if the text became shorter than that
                // position. Writing Text raises TextChanged again, which the recursion guard
                // absorbs.
                int start = ((TextBox)sender).SelectionStart;
                ((TextBox)sender).Text = txt;
                if (start > txt.Length) { start = txt.Length; }
                ((TextBox)sender).SelectionStart = start;
            }
        }

        /// <summary>
        /// With Control held every key passes, so clipboard shortcuts work. Otherwise a character
        /// that IsNumericInput rejects for this box is marked handled and is not typed.
        /// </summary>
        private static void txtBoxNumericOnly(object sender, KeyPressEventArgs e)
        {
            if (r2Common.Utils.Keyboard.IsKeyPressed(r2Common.Utils.Keyboard.VirtualKeyStates.VK_CONTROL))
            {
                //don't block ctrl+v/x/c
            }
            else if (!IsNumericInput((TextBox)sender, e.KeyChar))
            {
                e.Handled = true;
            }
        }
        #region static Is AcceptableNumber
        /// <summary>
        /// Checks whether the character is an acceptable number
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        public static bool IsNumericInput(TextBox tb, char ch)
        {
            // Digits, group signs and backspace are accepted. With a text box, a negative sign is
            // refused when the text already has one or the caret is not at position 0, and a
            // decimal sign is refused when the text already has one. With tb null both signs are
            // accepted, which lets FixNumericText filter a whole string. Any other character is
            // refused.
            System.Globalization.NumberFormatInfo x = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            string dSep = x.NumberDecimalSeparator;
            string gsep = x.NumberGroupSeparator;
            string negSep = x.NegativeSign;
            string charInput = ch.ToString();
            if (Char.IsDigit(ch))
            {
                return true;
            }
            else if (charInput.Equals(gsep))
            {
                return true;
            }
            else if (charInput.Equals(negSep))
            {
                if (tb != null && tb.Text.Contains(negSep))
                {
                    return false;
                }
                else if (tb != null && tb.SelectionStart != 0)
                {
                    // only allow at spot 0
                    return false;
                }
                return true;
            }
            else if (charInput.Equals(dSep))
            {
                if (tb != null && tb.Text.Contains(dSep))
                {
                    return false;
                }
                return true;
            }
            else if (ch == 8) //backspace
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Gets the maximum field length as defined in the tables_extensions_metadata datatable
        /// </summary>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        private static int GetMaxLength(string table, string field)
        {
            // Site metadata for the table comes first. When it has any rows, only those are
            // searched, and the general table details are read only when it has none. A column
            // matches by its name or by that name with a leading underscore. The first match gives
            // DATA_LENGTH, and a null length or no match gives -1.
            DataRowView[] drvSite = RISDataStore.getInstance().getSiteTableDetails(table);
            DataRowView[] drvRis = null;

            if (drvSite.Length == 0)
            {
                drvRis = RISDataStore.getInstance().getTableDetails(table);

                foreach (DataRowView drv in drvRis)
                {
                    TablesExtensionsMetaData.VWTABLES_EXTENSIONS_METADATARow r =
                        (TablesExtensionsMetaData.VWTABLES_EXTENSIONS_METADATARow)drv.Row;
                    if (r.COLUMN_NAME == field || r.COLUMN_NAME == "_" + field)
                    {
                        if (r.IsDATA_LENGTHNull())
                        {
                            return -1;
                        }
                        return (int)r.DATA_LENGTH;
                    }
                }
            }
            else
            {
                foreach (DataRowView drv in drvSite)
                {
                    TablesExtensionsMetaData.VWTABLES_EXTENSIONS_METADATARow r =
                        (TablesExtensionsMetaData.VWTABLES_EXTENSIONS_METADATARow)drv.Row;

                    if (r.COLUMN_NAME == field || r.COLUMN_NAME == "_" + field)
                    {
                        if (r.IsDATA_LENGTHNull())
                        {
                            return -1;
                        }
                        return (int)r.DATA_LENGTH;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Adds the default procedure items to every SPS that has no items yet.
        /// </summary>
        /// <param name="sPSDetail"></param>
        /// <returns></returns>
        public static SPSDetail SelectDefaultProcedureItemsForStudy(Velneto.RISr2.Datastore.WebReference.SPSDetail sPSDetail)
        {
            // Nothing changes unless the configured procedure code level at schedule is
            // Requested_Procedures. The same dataset is returned either way, changed in place.
            if (GUIConfiguration.getInstance().ProcedureCodeLevelAtSchedule == SystemConfiguration.ProcedureCodeLevel.Requested_Procedures)
            {
                Velneto.RISr2.Datastore.WebReference.ProcedurePlan pp = new ProcedurePlan();
                pp = (Velneto.RISr2.Datastore.WebReference.ProcedurePlan)RISDataStore.getInstance().getLookupTable(pp.DataSetName);

                foreach (SPSDetail.SPSRow sr in sPSDetail.SPS.Select())
                {
                    // check that there are no sps_items linked with the current SPS
                    SPSDetail.SPS_ITEMRow[] sir = (SPSDetail.SPS_ITEMRow[])sPSDetail.SPS_ITEM.Select(sPSDetail.SPS_ITEM.SPS_IDColumn.ColumnName + " = " + sr.SPS_ID);
                    // Only an SPS with no items gets defaults. Every SPS_PLAN row for its SPS code
                    // with USE_AS_DEFAULT = 'Y' becomes a new item with the plan's procedure code,
                    // and its laterality when set. A requested procedure row for the SPS must
                    // exist, since rpr[0] is read.
                    if (sir.Length == 0)
                    {
                        // find the requested procedure of the current SPS
                        SPSDetail.REQUESTED_PROCEDURERow[] rpr = (SPSDetail.REQUESTED_PROCEDURERow[])sPSDetail.REQUESTED_PROCEDURE.Select(sPSDetail.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName + " = " + sr.REQUESTED_PROCEDURE_ID);

                        decimal rpCodeKey = rpr[0].RP_CODE_KEY;
                        decimal spsCodeKey = sr.SPS_CODE_KEY;

                        ProcedurePlan.SPS_PLANRow[] plans = (ProcedurePlan.SPS_PLANRow[])
                            pp.SPS_PLAN.Select(pp.SPS_PLAN.SPS_CODE_KEYColumn.ColumnName + " = " + spsCodeKey +
                            " AND " + pp.SPS_PLAN.USE_AS_DEFAULTColumn.ColumnName + " = 'Y'");

                        foreach (ProcedurePlan.SPS_PLANRow plan in plans)
                        {
                            // for each procedure that has use as default checked, add to SPS_ITEMS
                            SPSDetail.SPS_ITEMRow spsItemRow = sPSDetail.SPS_ITEM.NewSPS_ITEMRow();
                            spsItemRow.PROCEDURE_CODE_KEY = plan.PROCEDURE_CODE_KEY;
                            if (!plan.IsLATERALITY_KEYNull())
                            {
                                spsItemRow.LATERALITY_KEY = plan.LATERALITY_KEY;
                            }
                            spsItemRow.SPS_ID = sr.SPS_ID;
                            sPSDetail.SPS_ITEM.AddSPS_ITEMRow(spsItemRow);
                        }
                    }
                }
            }
            return sPSDetail;
        }

        /// <summary>
        /// copies from ordered procedure table to spsdetail.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="protocolDetail"></param>
        public static SPSDetail ConvertOrderedProcedureItemsToSPSDetail(OrderDetail ds, ProtocolDetail protocolDetail = null)
        {
            // Builds a new SPSDetail from the order's procedure items, skipping Deleted items and
            // items with no RP code. Each item maps to a requested procedure, an SPS under it, and
            // at most one SPS item. Rows created for earlier items are reused, so items that share
            // keys end up under shared parents. The picker lookup tables are loaded first because
            // mSpCodes is read for SPS descriptions.
            ProcedureCodePickerCtr.LookupTables_Load();
            SPSDetail spsD = new SPSDetail();
            StudySeries ss2 = new StudySeries();
            ss2 = (StudySeries)RISDataStore.getInstance().getLookupTable(ss2.DataSetName);

            foreach (OrderDetail.ORDERED_PROCEDURE_ITEMRow dr in ds.ORDERED_PROCEDURE_ITEM.Rows)
            {
                if (dr.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                if (dr.IsRP_CODE_KEYNull())
                {
                    continue;//a study was merged here, but no protocol/procedures were ordered for it 59730
                }

                decimal reqProcID = -1;
                decimal seqID = -1;
                decimal durationModifier;
                durationModifier = 0;

                if (!dr.IsSERIES_SEQUENCE_IDNull())
                {
                    seqID = dr.SERIES_SEQUENCE_ID;
                }

                // Requested procedures are keyed by study series when the item has one, and by RP
                // code otherwise. The row is re-selected after a possible add, so reqProcID comes
                // from the row held in the table whether it was just added or already there.
                // Example: two items with study series 12 share one requested procedure.
                if (!dr.IsSTUDY_SERIES_KEYNull())
                {
                    DataRow[] arr = spsD.REQUESTED_PROCEDURE.Select(spsD.REQUESTED_PROCEDURE.STUDY_SERIES_KEYColumn.ColumnName + " = " + dr.STUDY_SERIES_KEY);
                    if (arr.Length == 0)
                    {
                        SPSDetail.REQUESTED_PROCEDURERow rpRow = spsD.REQUESTED_PROCEDURE.NewREQUESTED_PROCEDURERow();
                        rpRow.STUDY_SERIES_KEY = dr.STUDY_SERIES_KEY;
                        rpRow.RP_CODE_KEY = dr.RP_CODE_KEY;
                        spsD.REQUESTED_PROCEDURE.AddREQUESTED_PROCEDURERow(rpRow);
                    }
                    reqProcID = (decimal)spsD.REQUESTED_PROCEDURE.Select(spsD.REQUESTED_PROCEDURE.STUDY_SERIES_KEYColumn.ColumnName + " = " + dr.STUDY_SERIES_KEY)[0][spsD.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName];
                }
                else if (!dr.IsRP_CODE_KEYNull())
                {
                    DataRow[] arr = spsD.REQUESTED_PROCEDURE.Select(spsD.REQUESTED_PROCEDURE.RP_CODE_KEYColumn.ColumnName + " = " + dr.RP_CODE_KEY);
                    if (arr.Length == 0)
                    {
                        SPSDetail.REQUESTED_PROCEDURERow rpRow = spsD.REQUESTED_PROCEDURE.NewREQUESTED_PROCEDURERow();
                        rpRow.RP_CODE_KEY = dr.RP_CODE_KEY;
                        spsD.REQUESTED_PROCEDURE.AddREQUESTED_PROCEDURERow(rpRow);
                    }
                    reqProcID = (decimal)spsD.REQUESTED_PROCEDURE.Select(spsD.REQUESTED_PROCEDURE.RP_CODE_KEYColumn.ColumnName + " = " + dr.RP_CODE_KEY)[0][spsD.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName];
                }

                // SPS_CODE_KEY keeps 999999999 when the item's code is null or equals that value,
                // and then no description or duration is looked up. Otherwise the duration
                // modifier is the item's duration minus the code's: 45 against 30 gives 15.
                decimal SPS_CODE_KEY = 999999999;
                decimal PROCEDURE_CODE_KEY = -1;
                string SPSDescription = "";
                if (!dr.IsSPS_CODE_KEYNull() && dr.SPS_CODE_KEY != 999999999)
                {
                    SPS_CODE_KEY = dr.SPS_CODE_KEY;
                    SPSCodes SPSCodes = ProcedureCodePickerCtr.mSpCodes;
                    SPSCodes.SPS_CODERow sRow = SPSCodes.SPS_CODE.FindBySPS_CODE_KEY(dr.SPS_CODE_KEY);
                    SPSDescription = sRow.DESCRIPTION;
                    if (!dr.IsDURATIONNull() && !sRow.IsDURATIONNull())
                    {
                        decimal duration = sRow.DURATION;
                        durationModifier = dr.DURATION - duration;
                    }
                }

                if (!dr.IsPROCEDURE_CODE_KEYNull())
                {
                    PROCEDURE_CODE_KEY = dr.PROCEDURE_CODE_KEY;
                }

                // An SPS is matched on SPS code, requested procedure and series sequence. The test
                // uses 'is null' when the item has no sequence, so items without one group
                // together.
                DataRow[] x = null;
                if (!dr.IsSERIES_SEQUENCE_IDNull())
                {
                    x = spsD.SPS.Select(spsD.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + SPS_CODE_KEY + " AND " + spsD.SPS.REQUESTED_PROCEDURE_IDColumn
                    + " = " + reqProcID + " AND " + spsD.SPS.SERIES_SEQUENCE_IDColumn + "  = " + seqID);
                }
                else
                {
                    x = spsD.SPS.Select(spsD.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + SPS_CODE_KEY + " AND " + spsD.SPS.REQUESTED_PROCEDURE_IDColumn
                    + " = " + reqProcID + " AND " + spsD.SPS.SERIES_SEQUENCE_IDColumn + " is null");
                }

                if (x.Length == 0) //no sps were created for this row, so we create one.
                {
                    // A new SPS gets the current user as scheduler, the SPS code, the description
                    // and the requested procedure, plus sequence, a non-zero duration modifier and
                    // protocol when present. For a study series with REPORT_TOGETHER = 'Y',
                    // LINKED_ID is the negated series key, for example -12 for key 12, so every
                    // new SPS of that series shares it.
                    SPSDetail.SPSRow sr = spsD.SPS.NewSPSRow();
                    sr.SCHEDULED_BY_RESOURCE_ID_KEY = UserContext.getInstance().resourceID_key;
                    sr.SPS_CODE_KEY = SPS_CODE_KEY;
                    if (!dr.IsSTUDY_SERIES_KEYNull())
                    {
                        StudySeries.STUDY_SERIESRow firstStudySeriesRow = ss2.STUDY_SERIES.FindBySTUDY_SERIES_KEY(dr.STUDY_SERIES_KEY);
                        if (firstStudySeriesRow.REPORT_TOGETHER == "Y")
                        {
                            sr.LINKED_ID = (0 - dr.STUDY_SERIES_KEY);
                        }
                    }
                    if (!dr.IsSERIES_SEQUENCE_IDNull())
                    {
                        sr.SERIES_SEQUENCE_ID = seqID;
                    }

                    sr.DESCRIPTION = SPSDescription;
                    sr.REQUESTED_PROCEDURE_ID = reqProcID;
                    if (durationModifier != 0)
                    {
                        sr.DURATION_MODIFIER = durationModifier;
                    }
                    if (!dr.IsPROTOCOL_KEYNull())
                    {
                        sr.PROTOCOL_KEY = dr.PROTOCOL_KEY;
                    }
                    spsD.SPS.AddSPSRow(sr);

                    // update SPS ID on any newly added protocol data
                    UpdateProtocolData(protocolDetail, ds, sr, dr);

                    // Protocol rows and role assignments are handled only for a newly created SPS,
                    // after it is in the table. An SPS reused by a later item therefore does not
                    // get a second set of multi-resource rows.
                    InsertMultiResAssignments(spsD, sr);

                }

                // The SPS is selected again with the same test, so a row created just now and one
                // found earlier are handled alike. x[0] is the first match.
                if (!dr.IsSERIES_SEQUENCE_IDNull())
                {
                    x = spsD.SPS.Select(spsD.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + SPS_CODE_KEY + " AND " + spsD.SPS.REQUESTED_PROCEDURE_IDColumn
                    + " = " + reqProcID + " AND " + spsD.SPS.SERIES_SEQUENCE_IDColumn + " = " + seqID);
                }
                else
                {
                    x = spsD.SPS.Select(spsD.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + SPS_CODE_KEY + " AND " + spsD.SPS.REQUESTED_PROCEDURE_IDColumn
                        + " = " + reqProcID + " AND " + spsD.SPS.SERIES_SEQUENCE_IDColumn + " is null");
                }

                decimal SPS_ID = (decimal)x[0][spsD.SPS.SPS_IDColumn.ColumnName];

                // An item without a procedure code adds no SPS item, which leaves its SPS empty.
                // SPS_ITEM_KEY takes the ordered procedure key, which SetKey later reads back as
                // the original value when converting back to ordered items.
                if (PROCEDURE_CODE_KEY != -1)
                {
                    SPSDetail.SPS_ITEMRow spsitem = spsD.SPS_ITEM.NewSPS_ITEMRow();
                    spsitem.PROCEDURE_CODE_KEY = PROCEDURE_CODE_KEY;
                    spsitem.SPS_ID = SPS_ID;
                    spsitem.SPS_ITEM_KEY = dr.ORDERED_PROCEDURE_KEY;
                    if (!dr.IsLATERALITY_KEYNull())
                    {
                        spsitem.LATERALITY_KEY = dr.LATERALITY_KEY;
                    }
                    spsD.SPS_ITEM.AddSPS_ITEMRow(spsitem);
                }
            }
            return spsD;
        }

        //NOTE: do not call this function if the DS is additive.
        public static SPSDetail ConvertPPSDetailToSPSDetail(PPSDetail ppSDetail,
            SPSDetail spsDetail,
            PPSDetail.PPSRow[] ppsRowsToConvert,
            bool ignoreSeries,
            ProtocolDetail protocolDetail = null,
            Dictionary<string, decimal> protocolToOrgStructureMap = null,
            decimal orderOrgStructure = -1)
        {
            // Builds a new SPSDetail with one new SPS per PPS row, using spsDetail only to find
            // the SPS and requested procedure each PPS belongs to. With ppsRowsToConvert null,
            // every PPS row is converted. A PPS links to its SPS through Multi_SPS_PPS, or failing
            // that through the first SPS_X_PPS row, and a PPS with neither is skipped.
            ProcedureCodePickerCtr.LookupTables_Load();
            SPSDetail spsD = new SPSDetail();
            StudySeries ss2 = new StudySeries();
            ss2 = (StudySeries)RISDataStore.getInstance().getLookupTable(ss2.DataSetName);
            if (ppsRowsToConvert == null)
            {
                ppsRowsToConvert = ppSDetail.PPS.Select() as PPSDetail.PPSRow[];
            }
            foreach (PPSDetail.PPSRow dr in ppsRowsToConvert)
            {
                if (dr.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                //kinda hack-ey, during import order sometimes some studies and open and ppses won't be linked right/at all.
                //just don't import this ppses.
                PPSDetail.Multi_SPS_PPSRow[] mspPpsrArr = (PPSDetail.Multi_SPS_PPSRow[])ppSDetail.Multi_SPS_PPS.Select(String.Format("{0} = {1}", ppSDetail.Multi_SPS_PPS.PPS_KEYColumn.ColumnName, dr.PPS_KEY));

                decimal SPSID;
                if (mspPpsrArr.Length > 0)
                {
                    SPSID = mspPpsrArr[0].SPS_ID;
                }
                else if (ppSDetail.SPS_X_PPS.Count > 0)
                {
                    SPSID = ppSDetail.SPS_X_PPS[0].SPS_ID;
                }
                else
                {
                    continue;
                }

                // The SPS must exist in spsDetail, since element 0 of the select is read. Its
                // requested procedure comes from GetRequestedProcedureRow.
                SPSDetail.SPSRow sr = spsDetail.SPS.Select(String.Format("{0} = {1}", spsDetail.SPS.SPS_IDColumn.ColumnName, SPSID))[0]
                                        as SPSDetail.SPSRow;

                SPSDetail.REQUESTED_PROCEDURERow rpr = GetRequestedProcedureRow(sr, spsDetail);

                decimal reqProcID = -1;
                decimal? seqID = null;
                decimal? StudySeriesKey = null;


                decimal RPCODEKEY = rpr.RP_CODE_KEY;

                if (!sr.IsSERIES_SEQUENCE_IDNull())
                {
                    seqID = sr.SERIES_SEQUENCE_ID;
                }

                // The requested procedure is imported into the new dataset once, keyed by study
                // series when present and by RP code otherwise. ImportRow copies the row with its
                // values and row state, and reqProcID is read back from the imported row.
                if (!rpr.IsSTUDY_SERIES_KEYNull())
                {
                    StudySeriesKey = rpr.STUDY_SERIES_KEY;

                    DataRow[] tmp = spsD.REQUESTED_PROCEDURE.Select(String.Format("{0} = {1}",
                        spsD.REQUESTED_PROCEDURE.STUDY_SERIES_KEYColumn.ColumnName, StudySeriesKey));

                    if (tmp.Length == 0)
                    {
                        spsD.REQUESTED_PROCEDURE.ImportRow(rpr);
                    }
                    reqProcID = (decimal)spsD.REQUESTED_PROCEDURE.Select(String.Format("{0} = {1}",
                        spsD.REQUESTED_PROCEDURE.STUDY_SERIES_KEYColumn.ColumnName, StudySeriesKey))[0][
                        spsD.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName];
                }
                else if (!rpr.IsRP_CODE_KEYNull())
                {
                    DataRow[] arr = spsD.REQUESTED_PROCEDURE.Select(String.Format("{0} = {1}", spsD.REQUESTED_PROCEDURE.RP_CODE_KEYColumn.ColumnName, RPCODEKEY));
                    if (arr.Length == 0)
                    {
                        spsD.REQUESTED_PROCEDURE.ImportRow(rpr);
                    }
                    reqProcID = (decimal)spsD.REQUESTED_PROCEDURE.Select(String.Format("{0} = {1}",
                        spsD.REQUESTED_PROCEDURE.RP_CODE_KEYColumn.ColumnName, RPCODEKEY))[0][
                        spsD.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName];
                }

                //add sps row after RP so that foreign keys are not violated
                decimal SPS_CODE_KEY_SPS = sr.SPS_CODE_KEY;

                SPSDetail.SPSRow sr2;
                // The new SPS takes the PPS code as its SPS code. The series sequence is copied
                // only when ignoreSeries is false.
                sr2 = spsD.SPS.NewSPSRow();
                sr2.REQUESTED_PROCEDURE_ID = reqProcID;
                sr2.SPS_CODE_KEY = dr.PPS_CODE_KEY;
                if (null != seqID)
                {
                    if (ignoreSeries == false)
                    {
                        sr2.SERIES_SEQUENCE_ID = (decimal)seqID;
                    }
                }
                // When both protocol data and the map are given, ProtocolHelper works out the org
                // structure for this PPS, and it is stored under SPS_ID|RP code|PPS code|study
                // series|sequence, with empty text for null parts. Example: SPS_ID 5, RP code 10,
                // PPS code 20 and no series or sequence give 5|10|20||. Dictionary.Add throws if
                // two PPS rows produce the same key.
                if (protocolDetail != null && protocolToOrgStructureMap != null)
                {
                    decimal? modality = null;

                    if (!dr.IsMODALITY_KEYNull())
                    {
                        modality = dr.MODALITY_KEY;
                    }

                    decimal tempOrgStructure = ProtocolHelper.GetOrgStructure(
                            protocolDetail,
                            orderOrgStructure,
                            ppsOrganizationalRoleKey: null,
                            modalityKey: modality,
                            sps_id: null,
                            requestedProcedureId: null,
                            ppsKey: dr.PPS_KEY,
                            rpcodekey: RPCODEKEY,
                            spsCodeKey: dr.PPS_CODE_KEY,
                            studySeriesKey: StudySeriesKey,
                            sequenceId: seqID);

                    // Populate the dictionary that tells us what orgStructure
                    // to assign when we link this up later
                    var structureKey = string.Format(
                       "{0}|{1}|{2}|{3}|{4}",
                       sr2.SPS_ID.ToString(),
                       RPCODEKEY,
                       dr.PPS_CODE_KEY,
                       StudySeriesKey.ToString(),
                       seqID.ToString());

                    protocolToOrgStructureMap.Add(structureKey, tempOrgStructure);
                }
                if (!dr.IsPROTOCOL_KEYNull())
                {
                    sr2.PROTOCOL_KEY = dr.PROTOCOL_KEY;
                }
                spsD.SPS.AddSPSRow(sr2);

                // Each PPS item with a procedure code becomes an SPS item under the new SPS, with
                // its laterality when set. Items without a procedure code are skipped.
                foreach (PPSDetail.PPS_ITEMRow item in ((PPSDetail.PPS_ITEMDataTable)ppSDetail.PPS_ITEM).Select(String.Format("{0} = {1}", ppSDetail.PPS_ITEM.PPS_KEYColumn.ColumnName, dr.PPS_KEY)))
                {
                    SPSDetail.SPS_ITEMRow spsitem = spsD.SPS_ITEM.NewSPS_ITEMRow();
                    if (!item.IsNull(ppSDetail.PPS_ITEM.PROCEDURE_CODE_KEYColumn.ColumnName))
                    {
                        spsitem.PROCEDURE_CODE_KEY = item.PROCEDURE_CODE_KEY;
                    }
                    else
                    {
                        continue;
                    }

                    if (!item.IsLATERALITY_KEYNull())
                    {
                        spsitem.LATERALITY_KEY = item.LATERALITY_KEY;
                    }

                    spsitem.SPS_ID = sr2.SPS_ID;
                    spsD.SPS_ITEM.AddSPS_ITEMRow(spsitem);
                }
            }
            return spsD;
        }

        /// <summary>
        /// Does nothing without protocol data. Otherwise it passes the SPS_ID with the item's order
        /// key, RP code, SPS code and its nullable study series and sequence to ProtocolHelper,
        /// which ties the matching protocol rows to this SPS.
        /// </summary>
        private static void UpdateProtocolData(ProtocolDetail protocolDetail, OrderDetail ds, SPSDetail.SPSRow spsRow, OrderDetail.ORDERED_PROCEDURE_ITEMRow dr)
        {
            if (protocolDetail != null)
            {
                decimal? studyKey = null;
                string sStudyKey = string.Empty;

                if (!dr.IsSTUDY_SERIES_KEYNull())
                {
                    studyKey = dr.STUDY_SERIES_KEY;
                    sStudyKey = studyKey.ToString();
                }

                decimal? sequenceId = null;
                string sSequenceID = string.Empty;
                if (!dr.IsSERIES_SEQUENCE_IDNull())
                {
                    sequenceId = dr.SERIES_SEQUENCE_ID;
                    sSequenceID = sequenceId.ToString();
                }

                // tie the parent row ID to the protocol rows
                ProtocolHelper.UpdateSPSIDInProtocolDataRows(protocolDetail, spsRow.SPS_ID,
                    dr.ORDER_KEY, dr.RP_CODE_KEY, dr.SPS_CODE_KEY, studyKey, sequenceId);
            }
        }

        /// <summary>
        /// Builds one ordered procedure item per SPS item. A live item copies its procedure code,
        /// laterality, protocol, SPS code, the SPS code's duration, sequence, RP code and study
        /// series from itself, its SPS and its requested procedure. A procedure code of 999999999
        /// is stored as null. A deleted item becomes a deleted stub that carries only the key.
        /// </summary>
        internal static OrderDetail.ORDERED_PROCEDURE_ITEMDataTable ConvertSPSDetailToOrderedProcedureItems(SPSDetail spsDetail, ProtocolDetail protocolDetail = null, Dictionary<string, decimal> protocolOrgStructure = null, decimal selectedOrgStructure = -1)
        {
            OrderDetail oDetail = new OrderDetail();
            foreach (SPSDetail.SPS_ITEMRow spsItem in spsDetail.SPS_ITEM)
            {
                if (spsItem.RowState != DataRowState.Deleted)
                {
                    SPSDetail.SPSRow spsr = spsDetail.SPS.FindBySPS_ID(spsItem.SPS_ID);
                    SPSDetail.REQUESTED_PROCEDURERow reqdP = spsDetail.REQUESTED_PROCEDURE.FindByREQUESTED_PROCEDURE_ID(spsr.REQUESTED_PROCEDURE_ID);
                    OrderDetail.ORDERED_PROCEDURE_ITEMRow dr = oDetail.ORDERED_PROCEDURE_ITEM.NewORDERED_PROCEDURE_ITEMRow();
                    dr.PROCEDURE_CODE_KEY = spsItem.PROCEDURE_CODE_KEY;
                    if (!spsItem.IsLATERALITY_KEYNull())
                    {
                        dr.LATERALITY_KEY = spsItem.LATERALITY_KEY;
                    }

                    if (!spsr.IsPROTOCOL_KEYNull())
                    {
                        dr.PROTOCOL_KEY = spsr.PROTOCOL_KEY;
                    }

                    dr.SPS_CODE_KEY = spsr.SPS_CODE_KEY;
                    // SPSCodes is fetched from the store for every item. When the code has no row,
                    // DURATION stays unset.
                    SPSCodes spsCodes = (SPSCodes)RISDataStore.getInstance().getLookupTable("SPSCodes");
                    SPSCodes.SPS_CODERow[] arr = (SPSCodes.SPS_CODERow[])spsCodes.SPS_CODE.Select("SPS_CODE_KEY = " + spsr.SPS_CODE_KEY);
                    if (arr.Count() > 0) dr.DURATION = arr[0].DURATION;
                    if (!spsr.IsSERIES_SEQUENCE_IDNull())
                    {
                        dr.SERIES_SEQUENCE_ID = spsr.SERIES_SEQUENCE_ID;
                    }

                    if (dr.PROCEDURE_CODE_KEY == 999999999)
                    {
                        dr.SetPROCEDURE_CODE_KEYNull();
                    }

                    if (reqdP.IsSTUDY_SERIES_KEYNull())
                    {
                        dr.RP_CODE_KEY = reqdP.RP_CODE_KEY;
                    }
                    else
                    {
                        dr.STUDY_SERIES_KEY = reqdP.STUDY_SERIES_KEY;
                        dr.RP_CODE_KEY = reqdP.RP_CODE_KEY;
                    }

                    // SetKey copies the key only for items not in Added state. New SPS items leave
                    // ORDERED_PROCEDURE_KEY as the new row has it.
                    SetKey(dr, spsItem);
                    oDetail.ORDERED_PROCEDURE_ITEM.AddORDERED_PROCEDURE_ITEMRow(dr);
                }
                else
                {
                    // A stub row carrying only the original key is added. AcceptChanges then makes
                    // it Unchanged so that Delete marks it Deleted instead of removing it, as
                    // Delete does on an Added row. The table therefore carries a delete for that
                    // key.
                    OrderDetail.ORDERED_PROCEDURE_ITEMRow item = oDetail.ORDERED_PROCEDURE_ITEM.NewORDERED_PROCEDURE_ITEMRow();
                    SetKey(item, spsItem);
                    oDetail.ORDERED_PROCEDURE_ITEM.AddORDERED_PROCEDURE_ITEMRow(item);

                    // The ordered procedure item is deleted, and so must be the matching rows in
                    // the ProtocolDetail; otherwise they cause a foreign key failure when the
                    // protocols are uploaded.
                    item.AcceptChanges();
                    item.Delete();

                    // Keep the data between the tables consistent for the deleted item.
                    ProtocolHelper.DeleteProtocolDataRow(protocolDetail, item, oDetail, "Ordered procedure was deleted");
                }
            }
            return oDetail.ORDERED_PROCEDURE_ITEM;
        }

        /// <summary>
        /// Gets a new container from the data store and flags every column of the first patient
        /// identifier, patient and visit rows as needing defaults. Each of those tables must hold a
        /// row.
        /// </summary>
        public static DataSetContainer generatePatientDSC()
        {
            DataSetContainer myContainer = null;
            myContainer = RISDataStore.getInstance().generatePatientDSC();
            DataTableHelper.SetDefaultValueFlag(myContainer.patientDetail.PATIENT_ID_LIST[0], null, true);
            DataTableHelper.SetDefaultValueFlag(myContainer.patientDetail.PATIENT[0], null, true);
            DataTableHelper.SetDefaultValueFlag(myContainer.visitDetail.VISIT[0], null, true);
            return myContainer;
        }

        /// <summary>
        ///Assumes that the newRow().ORDERED_PROCEDUE_KEY==ordered_procedure_key
        /// </summary>
        /// <param name="newRow"></param>
        /// <param name="spsItem"></param>
        private static void SetKey(OrderDetail.ORDERED_PROCEDURE_ITEMRow newRow, SPSDetail.SPS_ITEMRow spsItem)
        {
            // The SPSDetail instance only supplies the column name. The Original version is read
            // because a Deleted row's current values cannot be read, and an Added row has no
            // Original version, which is why Added rows are skipped.
            SPSDetail ds = new SPSDetail();
            if (spsItem.RowState != DataRowState.Added)
            {
                newRow.ORDERED_PROCEDURE_KEY = (decimal)spsItem[ds.SPS_ITEM.SPS_ITEM_KEYColumn.ColumnName, DataRowVersion.Original];
            }
        }

        /// <summary>
        /// Flags are kept in the table's ExtendedProperties under DefaultRowFlags, as a map from
        /// row to flagged column names. Nothing happens when IsDefaultValueNeeded already gives the
        /// wanted answer, which also keeps a name from being listed twice. Example: flagging all
        /// columns of a row with none flagged lists every column, and a later call to flag one
        /// column returns early.
        /// </summary>
        public static void SetDefaultValueFlag(DataRow dr, String columnName, bool blnDefaultsNeeded)
        {
            bool oldVal = DataTableHelper.IsDefaultValueNeeded(dr, columnName);
            if (oldVal == blnDefaultsNeeded) //nothing should be done in this case
                return;

            //if blnDefaultsNeeded=true and columnname is not null just update the list
            //if blnDefaultsNeeded=false and ColumnName is not null remove that item from the list
            //if blnDefaultsNeeded=true and columnName is null add all the columns
            //if blnDefaultsNeeded=false and columnName is null, clear the list

            if (!dr.Table.ExtendedProperties.ContainsKey("DefaultRowFlags"))
            {
                dr.Table.ExtendedProperties.Add("DefaultRowFlags", new Dictionary<DataRow, List<string>>());
            }
            Dictionary<DataRow, List<string>> rowDefaultsDict = dr.Table.ExtendedProperties["DefaultRowFlags"] as Dictionary<DataRow, List<string>>;
            // A DefaultRowFlags entry of another type is replaced with a new empty map.
            if (rowDefaultsDict == null)
            {
                rowDefaultsDict = new Dictionary<DataRow, List<string>>();
                dr.Table.ExtendedProperties.Remove("DefaultRowFlags");
                dr.Table.ExtendedProperties.Add("DefaultRowFlags", rowDefaultsDict);
            }
            if (!rowDefaultsDict.ContainsKey(dr))
            {
                rowDefaultsDict[dr] = new List<String>();
            }
            List<string> arrColumns = rowDefaultsDict[dr];

            if (blnDefaultsNeeded)
            {
                if (columnName == null)
                {
                    foreach (DataColumn dc in dr.Table.Columns)
                    {
                        arrColumns.Add(dc.ColumnName);
                    }
                }
                else
                {
                    arrColumns.Add(columnName);
                }
            }
            else
            {
                if (columnName == null)
                {
                    arrColumns.Clear();
                }
                else
                {
                    arrColumns.Remove(columnName);
                }
            }
        }

        /// <summary>
        /// Returns false when the table has no DefaultRowFlags map or the row is not in it. With
        /// columnName null the answer is whether any column is flagged, otherwise whether that
        /// column is. An entry of another type counts as an empty map.
        /// </summary>
        public static bool IsDefaultValueNeeded(DataRow dr, string columnName)
        {
            if (!dr.Table.ExtendedProperties.ContainsKey("DefaultRowFlags"))
                return false;

            Dictionary<DataRow, List<string>> rowDefaultsDict = dr.Table.ExtendedProperties["DefaultRowFlags"] as Dictionary<DataRow, List<string>>;
            if (rowDefaultsDict == null)
                rowDefaultsDict = new Dictionary<DataRow, List<string>>();

            if (!rowDefaultsDict.ContainsKey(dr))
                return false;

            List<string> arrColumns = rowDefaultsDict[dr];

            if (columnName == null)
            {
                if (arrColumns.Count > 0)
                    return true;
            }

            return arrColumns.Contains(columnName);
        }

        /// <summary>
        /// When a requested procedure is added, insert something into the multi_res table for each role, too
        /// </summary>
        private static void InsertMultiResAssignments(SPSDetail spsD, SPSDetail.SPSRow spsRow)
        {
            // Without an SPS code nothing is added.
            if (spsRow.IsSPS_CODE_KEYNull())
            {
                // this should never happen...
                return;
            }

            // Each ROLE_X_STUDY row for the SPS code adds DEFAULT_RESOURCE_NUMBER rows to the
            // multi-resource table, which CustomViewFactory builds first when the dataset lacks
            // it. LoadDataRow with true accepts each row as it is loaded. Example: a role with
            // default number 2 gives two rows for this SPS.
            RoleXStudy rs = new RoleXStudy();
            rs = (RoleXStudy)RISDataStore.getInstance().getLookupTable(rs.DataSetName);

            DataRow[] drs = null;

            drs = rs.ROLE_X_STUDY.Select(rs.ROLE_X_STUDY.STUDYColumn.ColumnName + " = " + spsRow.SPS_CODE_KEY);

            if (drs != null && drs.Length > 0)
            {
                if (!spsD.Tables.Contains(TableMultiResourceAssignments.TableName))
                {
                    CustomViewFactory.PopulateCustomViews(spsD);
                }

                foreach (DataRow dr in drs)
                {
                    RoleXStudy.ROLE_X_STUDYRow rxsRow = (RoleXStudy.ROLE_X_STUDYRow)(dr);

                    //Write rows into the custom view for the multi-resource assignment,
                    //with sync and refresh operations suspended meanwhile.
                    DSCustomView.EnableSync = false;
                    TableMultiResourceAssignments.SuspendRefreshOperations = true;

                    PersonReferenceType prt = new PersonReferenceType();
                    prt = (PersonReferenceType)RISDataStore.getInstance().getLookupTable(prt.DataSetName);

                    // A role whose person reference type is not shown in the scheduler adds no
                    // rows and shows a translated message instead.
                    DataRow[] checkicheck = prt.PERSON_REFERENCE_TYPE.Select(prt.PERSON_REFERENCE_TYPE.SHOW_IN_SCHEDULERColumn.ColumnName + "= 'Y'  AND " + prt.PERSON_REFERENCE_TYPE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName + " = " + rxsRow.RESOURCE_ROLE);
                    if (checkicheck == null || checkicheck.Count() == 0)
                    {
                        MessageBoxCS.Show(GUIIntercept.ApplyTranslation("Resource removed - change resource SHOW_IN_SCHEDULER state in person_reference_type lookup"));
                    }
                    else
                    {
                        for (int i = 0; i < rxsRow.DEFAULT_RESOURCE_NUMBER; ++i)
                        {
                            DataRow r = spsD.Tables[TableMultiResourceAssignments.TableName].NewRow();
                            r[TableMultiResourceAssignments.ColName_SPS_ID] = spsRow.SPS_ID;
                            r[TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY] = rxsRow.RESOURCE_ROLE;
                            r[TableMultiResourceAssignments.ColName_DEFAULT_RES_NUM] = rxsRow.DEFAULT_RESOURCE_NUMBER;
                            r[TableMultiResourceAssignments.ColName_MINIMUM_RES_NUM] = rxsRow.MINIMUM_RESOURCE_NUMBER;
                            spsD.Tables[TableMultiResourceAssignments.TableName].LoadDataRow(r.ItemArray, true);
                        }
                    }

                    // Turn sync back on.
                    DSCustomView.EnableSync = true;
                    TableMultiResourceAssignments.SuspendRefreshOperations = false;
                }
            }
        }

        /// <summary>
        /// Looks only in the parent DataWindow's own store and returns null when the dataset or the
        /// table is absent. The control must have a parent DataWindow.
        /// </summary>
        public static DataTable GetRelevantDataTable(Control ctr, string requiredDS, string requiredDT)
        {
            DataTable dt = null;

            DataWindow dw = ControlHelper.FindParentDataWindow(ctr);
            if (dw.mHashDataSets.Contains(requiredDS))
            {
                DataSet ds = (DataSet)dw.mHashDataSets[requiredDS];

                if (ds != null && ds.Tables.Contains(requiredDT))
                {
                    return ds.Tables[requiredDT];
                }
            }
            return dt;
        }

        /// <summary>
        /// copies from ordered procedure table to spsdetail dataset
        /// </summary>
        /// <param name="currentAssociatedOrderRow"></param>
        internal static DataSet ConvertImportedStudiesToSPSDetail(System.Data.DataRow currentAssociatedOrderRow)
        {
            // Builds an SPSDetail from one untyped row read by column name: a requested procedure
            // for RP_CODE_KEY, one SPS with no series sequence, and one SPS item when
            // PROCEDURE_CODE_KEY is set. A Deleted row, or one without RP_CODE_KEY, gives an empty
            // dataset.
            ProcedureCodePickerCtr.LookupTables_Load();
            SPSDetail spsD = new SPSDetail();
            if (currentAssociatedOrderRow.RowState == DataRowState.Deleted || currentAssociatedOrderRow.IsNull("RP_CODE_KEY"))
            {
                return spsD;
            }

            decimal reqProcID = -1;

            if (!currentAssociatedOrderRow.IsNull("RP_CODE_KEY"))
            {
                DataRow[] arr = spsD.REQUESTED_PROCEDURE.Select(spsD.REQUESTED_PROCEDURE.RP_CODE_KEYColumn.ColumnName + " = " + currentAssociatedOrderRow["RP_CODE_KEY"].ToString());
                if (arr.Length == 0)
                {
                    SPSDetail.REQUESTED_PROCEDURERow rpRow = spsD.REQUESTED_PROCEDURE.NewREQUESTED_PROCEDURERow();
                    rpRow.RP_CODE_KEY = (decimal)currentAssociatedOrderRow["RP_CODE_KEY"];
                    spsD.REQUESTED_PROCEDURE.AddREQUESTED_PROCEDURERow(rpRow);
                }
                reqProcID = (decimal)spsD.REQUESTED_PROCEDURE.Select(spsD.REQUESTED_PROCEDURE.RP_CODE_KEYColumn.ColumnName + " = " + currentAssociatedOrderRow["RP_CODE_KEY"].ToString())[0][spsD.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName];
            }

            decimal SPS_CODE_KEY = 999999999;
            decimal PROCEDURE_CODE_KEY = -1;
            string SPSDescription = "";
            if (!currentAssociatedOrderRow.IsNull("SPS_CODE_KEY") && (decimal)currentAssociatedOrderRow["SPS_CODE_KEY"] != 999999999)
            {
                SPS_CODE_KEY = (decimal)currentAssociatedOrderRow["SPS_CODE_KEY"];
                SPSCodes SPSCodes = ProcedureCodePickerCtr.mSpCodes;
                SPSCodes.SPS_CODERow sRow = SPSCodes.SPS_CODE.FindBySPS_CODE_KEY((decimal)currentAssociatedOrderRow["SPS_CODE_KEY"]);
                SPSDescription = sRow.DESCRIPTION;
            }
            if (!currentAssociatedOrderRow.IsNull("PROCEDURE_CODE_KEY"))
            {
                PROCEDURE_CODE_KEY = (decimal)currentAssociatedOrderRow["PROCEDURE_CODE_KEY"];
            }

            //for lateralitykey
            System.Nullable<decimal> tmpLatKey = null;
            // LATERALITY_KEY is optional in the source row's table, so it is read only when the
            // column exists and its value is not null.
            if (currentAssociatedOrderRow.Table.Columns.Contains("LATERALITY_KEY"))
            {
                if (!currentAssociatedOrderRow.IsNull("LATERALITY_KEY"))
                {
                    tmpLatKey = (decimal)currentAssociatedOrderRow["LATERALITY_KEY"];
                }
            }

            DataRow[] x = null;
            x = spsD.SPS.Select(spsD.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + SPS_CODE_KEY + " AND " + spsD.SPS.REQUESTED_PROCEDURE_IDColumn
            + " = " + reqProcID + " AND " + spsD.SPS.SERIES_SEQUENCE_IDColumn + " is null");
            if (x.Length == 0) //no sps were created for this row, so we create one.
            {
                SPSDetail.SPSRow sr = spsD.SPS.NewSPSRow();
                sr.SCHEDULED_BY_RESOURCE_ID_KEY = UserContext.getInstance().resourceID_key;
                sr.SPS_CODE_KEY = SPS_CODE_KEY;
                sr.DESCRIPTION = SPSDescription;
                sr.REQUESTED_PROCEDURE_ID = reqProcID;
                spsD.SPS.AddSPSRow(sr);
            }

            x = spsD.SPS.Select(spsD.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + SPS_CODE_KEY + " AND " + spsD.SPS.REQUESTED_PROCEDURE_IDColumn
            + " = " + reqProcID + " AND " + spsD.SPS.SERIES_SEQUENCE_IDColumn + " is null");
            decimal SPS_ID = (decimal)x[0][spsD.SPS.SPS_IDColumn.ColumnName];

            if (PROCEDURE_CODE_KEY != -1)
            {
                SPSDetail.SPS_ITEMRow spsitem = spsD.SPS_ITEM.NewSPS_ITEMRow();
                spsitem.PROCEDURE_CODE_KEY = PROCEDURE_CODE_KEY;
                if (tmpLatKey != null)
                    spsitem.LATERALITY_KEY = (decimal)tmpLatKey;
                spsitem.SPS_ID = SPS_ID;
                // The item gets SPS_ITEM_KEY -1, and a laterality only when the source row had
                // one.
                spsitem.SPS_ITEM_KEY = -1;
                spsD.SPS_ITEM.AddSPS_ITEMRow(spsitem);
            }

            return spsD;
        }

        /// <summary>
        /// copies from spsdataset to imported studies table
        /// </summary>
        /// <param name="spsDetail"></param>
        /// <param name="currentAssociatedOrderRow"></param>
        internal static void ConvertSPSDetailToImportedStudyRow(SPSDetail spsDetail, DataRow currentAssociatedOrderRow)
        {
            // Writes only the first non-deleted SPS item into the row and then returns: its
            // procedure code, the SPS code from its SPS, and the RP code from its requested
            // procedure. A procedure code of 999999999 is written as DBNull. With no live items
            // the row is untouched.
            foreach (SPSDetail.SPS_ITEMRow spsItem in spsDetail.SPS_ITEM)
            {
                if (((DataRow)spsItem).RowState == DataRowState.Deleted)
                {
                    continue;
                }

                SPSDetail.SPSRow spsr = spsDetail.SPS.FindBySPS_ID(spsItem.SPS_ID);
                SPSDetail.REQUESTED_PROCEDURERow reqdP = spsDetail.REQUESTED_PROCEDURE.FindByREQUESTED_PROCEDURE_ID(spsr.REQUESTED_PROCEDURE_ID);
                currentAssociatedOrderRow["PROCEDURE_CODE_KEY"] = spsItem.PROCEDURE_CODE_KEY;
                currentAssociatedOrderRow["SPS_CODE_KEY"] = spsItem.SPSRow.SPS_CODE_KEY;

                if ((decimal)currentAssociatedOrderRow["PROCEDURE_CODE_KEY"] == 999999999)
                {//Procedure set to not apply
                    currentAssociatedOrderRow["PROCEDURE_CODE_KEY"] = DBNull.Value;
                }
                currentAssociatedOrderRow["RP_CODE_KEY"] = reqdP.RP_CODE_KEY;
                return;
            }
        }

        /// <summary>
        /// Selects by the SPS row's requested procedure ID and returns the first match, or null
        /// when there is none.
        /// </summary>
        public static SPSDetail.REQUESTED_PROCEDURERow GetRequestedProcedureRow(SPSDetail.SPSRow spsRow, SPSDetail spsDetail)
        {
            decimal tmp = spsRow.REQUESTED_PROCEDURE_ID;
            var fieldName = spsDetail.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName;
            SPSDetail.REQUESTED_PROCEDURERow[] rpr = (SPSDetail.REQUESTED_PROCEDURERow[])spsDetail.REQUESTED_PROCEDURE.Select(String.Format("{0} = {1}", fieldName, spsRow.REQUESTED_PROCEDURE_ID));

            if (rpr != null && rpr.Length > 0)
            {
                return rpr[0];
            }

            return null;
        }
    }
}
