/*
 * Binds UI controller fields to cells and tables of named ADO.NET DataSets and keeps them in step
 * when values change. Data sets are registered once through SetDataToBinder. Each mapping then
 * resolves either to one cell value or to a DataView over a table, and lookup data sets are
 * fetched from RISDataStore instead. AddControllerFieldtoBinder records each field in two
 * registries, one by exact mapping and one by the table or filter column it depends on, and
 * SetBindingValue writes a value and then refreshes the fields listed in both. BoundedTableField
 * instances bound to a whole table are also notified through DataTable.ColumnChanged, new rows get
 * temporary negative keys, and JSMethodsToAddList assembles script functions with their
 * dependencies from the expression-editor lookup.
 */
using System;
using System.Collections.Generic;
using Velneto.RISr2.Lib.util;
using System.Collections;
using System.Data;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using System.Linq;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DataBinder
{
    /// <summary>
    /// The IBindMappingFormat overloads of the row, registration and list methods forward to their
    /// DSCBindMappingFormat twins when the cast succeeds. For other mapping types the void methods
    /// do nothing and the list getters return null.
    /// </summary>
    public class DSCBinder : IBinder
    {
        #region Variables

        /// <summary>
        /// Maps an exact (data set, table, field) mapping to the fields bound to it, with a null
        /// field name marking a field bound to the whole table. Keys are fresh DSCBindMappingFormat
        /// instances built from those three names, so lookups depend on how that type compares
        /// instances.
        /// </summary>
        protected Dictionary<IBindMappingFormat, List<ControllerField>> _binderHash =
            new Dictionary<IBindMappingFormat, List<ControllerField>>();
        /// <summary>
        /// Maps a dependency key to the fields that must be refreshed when it changes. The
        /// table-level key (field name null) lists every field bound to a cell of that table, and a
        /// (data set, table, filter column) key lists the fields whose row is chosen by that
        /// column.
        /// </summary>
        protected Dictionary<IBindMappingFormat, List<ControllerField>> _affectedBinderHash =
            new Dictionary<IBindMappingFormat, List<ControllerField>>();
        /// <summary>
        /// Registered data sets keyed by trimmed DataSetName; filled by SetDataSetsArray and read
        /// on the non-lookup paths.
        /// </summary>
        protected Dictionary<string, DataSet> _dataSetsDictionary = new Dictionary<string, DataSet>();
        /// <summary>
        /// Counts how many times each table-bound field has subscribed dataTableRef_ColumnChanged,
        /// so each removal unsubscribes once per earlier subscription and the entry is dropped when
        /// the count reaches zero.
        /// </summary>
        protected Dictionary<BoundedTableField, int> _registeredToColumnChangedEventDictionary =
            new Dictionary<BoundedTableField,int>();
        /// <summary>
        /// Next temporary key per "Table.Column" string; while only GetNextKey writes it, the
        /// values stay negative.
        /// </summary>
        protected Dictionary<string, decimal> _internalAutoKeyAssigner = new Dictionary<string, decimal>();

        #endregion

        #region Properies

        /// <summary>
        /// The protected setter lets a derived class replace the whole set of key counters;
        /// GetNextKey reads and writes through this property.
        /// </summary>
        protected Dictionary<string, decimal> InternalAutoKeyAssigner 
        { 
            get {return _internalAutoKeyAssigner; } 
            set { _internalAutoKeyAssigner = value; }
        }

        /// <summary>
        /// Add and Remove keep their subscription counts through this property; replacing the
        /// dictionary loses the counts while the handlers already attached to tables stay attached.
        /// </summary>
        protected Dictionary<BoundedTableField, int> RegisteredToColumnChangedEventDictionary
        {
            get { return _registeredToColumnChangedEventDictionary; }
            set { _registeredToColumnChangedEventDictionary = value; }
        }

        #endregion

        #region private/Protected: Binder data members

        protected Dictionary<IBindMappingFormat, List<ControllerField>> BinderHash
        {
            get { return _binderHash; }
        }

        protected Dictionary<IBindMappingFormat, List<ControllerField>> AffectedBinderHash
        {
            get { return _affectedBinderHash; }
        }

        protected Dictionary<string, DataSet> DataSetsDictionary
        {
            get { return _dataSetsDictionary; }
        }

        #endregion

        /// <summary>
        /// Returns the DataTable behind a DataView, which is the shape the resolver returns for
        /// table mappings; any other object, including a cell value or null, gives null.
        /// </summary>
        public object GetTableFromView(object view)
        {
            DataView dataview = view as DataView;
            if (dataview != null)
            {
                return dataview.Table;
            }
            return null;
        }

        public void AddNewRowToTable(IBindMappingFormat tableMapping, Dictionary<string, string> defaultValuesColumnValuePairsList)
        {
            DSCBindMappingFormat dscBindMappingFormat = tableMapping as DSCBindMappingFormat;
            if (dscBindMappingFormat != null)
            {
                this.AddNewRowToTable(dscBindMappingFormat, defaultValuesColumnValuePairsList);
            }
        }

        /// <summary>
        /// Resolves the mapping to its DataView, builds a detached row from the table schema, fills
        /// in the key, filter and defaults, then loads it. A mapping that resolves to a cell value
        /// or to null adds nothing.
        /// </summary>
        public void AddNewRowToTable(DSCBindMappingFormat tableMapping, Dictionary<string, string> defaultValuesColumnValuePairsList)
        {
            object tableAsObj = GetValueFromDataAccordingToBindMapping(tableMapping);
            DataView tableAsdataView = tableAsObj as DataView;
            if (tableAsdataView != null)
            {          
                // NewRow creates a row with the table's schema and column defaults but does not
                // put it in Rows, so GetMin inside InitNewDataRow does not see it.
                DataRow newRow = tableAsdataView.Table.NewRow();               
                // The generated primary key matters for LoadDataRow below: on a table with a
                // primary key, a loaded row whose key matches an existing row updates that row
                // instead of adding one, so the key has to be new.
                this.InitNewDataRow(tableAsdataView, newRow, tableMapping, defaultValuesColumnValuePairsList);
                // LoadDataRow with fAcceptChanges false adds the row in the Added state, so a save
                // inserts it. It copies the ItemArray, so newRow itself is never attached to the
                // table.
                tableAsdataView.Table.LoadDataRow(newRow.ItemArray, false);
            }

        }

        public void DeleteRowFromTable(IBindMappingFormat tableMapping, int rowPosition)
        {
            DSCBindMappingFormat dscBindMappingFormat = tableMapping as DSCBindMappingFormat;
            if (dscBindMappingFormat != null)
            {
                this.DeleteRowFromTable(dscBindMappingFormat, rowPosition);
            }
        }
        /// <summary>
        /// rowPosition indexes the DataView, so it counts rows in the view's filtered and sorted
        /// order, not in the table's order.
        /// </summary>
        public void DeleteRowFromTable(DSCBindMappingFormat tableMapping, int rowPosition)
        {
            object tableAsObj = GetValueFromDataAccordingToBindMapping(tableMapping);
            DataView tableAsdataView = tableAsObj as DataView;
            if (tableAsdataView != null)
            {
                // An empty view and any position at or past Count are ignored.
                if (tableAsdataView.Count > 0 && rowPosition < tableAsdataView.Count)
                {
                    DataRowView selectedRowView = tableAsdataView[rowPosition];
                    // Delete removes a row still in the Added state outright and marks any other
                    // row Deleted, so a later save sends the delete; a view showing current rows
                    // then drops it.
                    selectedRowView.Row.Delete();
                }
            }

        }

        /// <summary>
        /// Fills the detached row in a fixed order: temporary primary key, filter column,
        /// nullability of still-null columns, then caller defaults. The defaults come last, so they
        /// overwrite anything set earlier for the same column.
        /// </summary>
        private void InitNewDataRow(DataView currentDataView,DataRow dr, DSCBindMappingFormat tableMapping, Dictionary<string, string> defaultValuesColumnValuePairsList)
        {
            DataColumn col = null;
            // Only the first primary-key column gets a generated value; other columns of a
            // composite key are left to defaults.
            if (currentDataView.Table.PrimaryKey.Length != 0)
            {
                col = currentDataView.Table.PrimaryKey[0];
                dr[col] = this.GetNextKey(col);
            }
            foreach (DataColumn c in currentDataView.Table.Columns)
            {
                // Writing the filter value makes the new row satisfy the equality row filter the
                // view was built with, so the row shows up in that view. A "<FreeForm>" filter is
                // a whole expression with no single column to set.
                if (tableMapping.FilterField != null && tableMapping.FilterField != "<FreeForm>")
                {
                    dr[tableMapping.FilterField] = tableMapping.FilterValue;
                }
                // A column that is still DBNull at this point and is declared non-nullable is
                // handed to Statics.SetDataColumnNullable. The check runs before the defaults
                // below, so a column that a default later fills is handed over too.
                if (dr[c] == DBNull.Value)
                {
                    if (!c.AllowDBNull)
                    {
                        Statics.SetDataColumnNullable(c);
                    }
                }
            }

            foreach (KeyValuePair<string, string> keyValuePair in defaultValuesColumnValuePairsList)
            {
                // Default keys that are not column names of the table are skipped. Values arrive
                // as strings and are converted to the column's DataType by
                // TypeHelper.ConvertToProperType.
                if (currentDataView.Table.Columns.Contains(keyValuePair.Key))
                {
                    dr[keyValuePair.Key] = TypeHelper.ConvertToProperType(keyValuePair.Value, currentDataView.Table.Columns[keyValuePair.Key].DataType);
                }
            }

        }

        /// <summary>
        /// Returns a key strictly below every key now in the column, so it cannot match an existing
        /// row. With rows keyed 10 and 20, the counter starts at -1; -1 is below 10, so -1 is
        /// returned and the finally block stores -2. The next call sees the minimum -1 from the row
        /// just loaded, returns -2 and stores -3.
        /// </summary>
        private decimal GetNextKey(DataColumn dataColumn)
        {
            //we calc each field in each datatable so the key will be so
            string key = dataColumn.Table.TableName + "." + dataColumn.ColumnName;
            // The return value is captured before the finally block runs, so the caller gets the
            // counter's current value and the counter is then lowered by one for the next call.
            try
            {
                if (!InternalAutoKeyAssigner.ContainsKey(key))
                {
                    InternalAutoKeyAssigner[key] = -1;
                }

                // If the table already holds a key -5, then -1 >= -5 moves the counter to -6,
                // which is returned, and -7 is stored. An empty table gives decimal.MaxValue,
                // which leaves the counter as it is.
                decimal minValue = GetMin(dataColumn.Table, dataColumn);
                if (InternalAutoKeyAssigner[key] >= minValue)
                {
                    InternalAutoKeyAssigner[key] = minValue - 1;
                }
                return InternalAutoKeyAssigner[key];
            }
            finally
            {
                InternalAutoKeyAssigner[key] = InternalAutoKeyAssigner[key] - 1;
                // Resets the counter to -1 if it ever reaches zero or above, which keeps
                // handed-out keys negative.
                if (InternalAutoKeyAssigner[key] >= 0)   //go round
                {
                    InternalAutoKeyAssigner[key] = -1;
                }
            }
        }

        /// <summary>
        /// Smallest value of the column among rows not marked Deleted, parsed from each cell's
        /// string form. Deleted rows are skipped because reading their current value throws
        /// DeletedRowInaccessibleException; with no other rows the result is decimal.MaxValue.
        /// </summary>
        public static decimal GetMin(DataTable dt, DataColumn dc)
        {
            decimal ret = decimal.MaxValue;
            foreach (DataRow d in dt.Rows)
            {
                if (d.RowState != DataRowState.Deleted)
                {
                    if ((decimal.Parse(d[dc].ToString()) < ret))
                        ret = decimal.Parse(d[dc].ToString());
                }
            }
            return ret;
        }

        public void RemoveControllerFieldFromBinder(IBindMappingFormat bindMappingFormat, ControllerField controllerField)
        {
            if (bindMappingFormat is DSCBindMappingFormat)
            {
                this.RemoveControllerFieldFromBinder(bindMappingFormat as DSCBindMappingFormat, controllerField);
            }
        }

        /// <summary>
        /// Reverses AddControllerFieldtoBinder. It drops the field from the exact-mapping list,
        /// then from the table-level affected list or its ColumnChanged subscription, then from the
        /// filter-column list. Any list that becomes empty is deleted, so the list getters return
        /// null again.
        /// </summary>
        public void RemoveControllerFieldFromBinder(DSCBindMappingFormat bindMappingFormat, ControllerField controllerField)
        {
            DSCBindMappingFormat pureBindMappingFormat = new DSCBindMappingFormat(bindMappingFormat.DataSetName, bindMappingFormat.DataSetTableName, bindMappingFormat.DataSetFieldName);

            //link to field part - clear the direct binder part of controller
            if (BinderHash.Keys.Contains(pureBindMappingFormat))
            {
                List<ControllerField> lstOfControllerFieldToRemove = BinderHash[pureBindMappingFormat];
                // List.Remove takes out one occurrence, matching one Add; a field added twice
                // under the same mapping needs two removals.
                lstOfControllerFieldToRemove.Remove(controllerField);

                if (lstOfControllerFieldToRemove.Count == 0)
                {
                    BinderHash.Remove(pureBindMappingFormat);
                }
            }
            if (pureBindMappingFormat.DataSetFieldName != null)
            {
                DSCBindMappingFormat pureBindMappingFormatForTable = new DSCBindMappingFormat(bindMappingFormat.DataSetName, bindMappingFormat.DataSetTableName, null);
                if (AffectedBinderHash.Keys.Contains(pureBindMappingFormatForTable))
                {

                    List<ControllerField> lstOfControllerFieldToRemove = AffectedBinderHash[pureBindMappingFormatForTable];
                    lstOfControllerFieldToRemove.Remove(controllerField);

                    if (lstOfControllerFieldToRemove.Count == 0)
                    {
                        AffectedBinderHash.Remove(pureBindMappingFormatForTable);
                    }
                }
            }//link to table part - clear the direct binder part of controller
            else
            {
                // The table-level mapping is resolved again here only to reach the DataTable whose
                // ColumnChanged event was subscribed.
                object objTabel = GetValueFromDataSetAccordingToBindMapping(pureBindMappingFormat);
                DataView dataView = objTabel as DataView;
                if (dataView != null)
                {
                    DataTable dataTableRef = dataView.Table;
                    BoundedTableField boundedTableField = controllerField as BoundedTableField;
                    if (RegisteredToColumnChangedEventDictionary.Keys.Contains(boundedTableField))
                    {
                        int numOfTimeRegisterForThisEvent = RegisteredToColumnChangedEventDictionary[boundedTableField];
                        if (numOfTimeRegisterForThisEvent == 1)
                        {
                            RegisteredToColumnChangedEventDictionary.Remove(boundedTableField);
                        }
                        else
                        {
                            RegisteredToColumnChangedEventDictionary[boundedTableField] = numOfTimeRegisterForThisEvent - 1;
                        }
                        // Removes one copy of the handler from the table's ColumnChanged
                        // invocation list, balancing one += in AddControllerFieldtoBinder.
                        dataTableRef.ColumnChanged -= new DataColumnChangeEventHandler(dataTableRef_ColumnChanged);
                    }
                }
            }

            //if effect by filter
            if (bindMappingFormat.FilterField != null)
            {
                // The filter-column key is built from the caller's current FilterField, so it only
                // finds the entry if that matches the FilterField the field was added with.
                DSCBindMappingFormat filterBindMappingFormat = new DSCBindMappingFormat(bindMappingFormat.DataSetName, bindMappingFormat.DataSetTableName, bindMappingFormat.FilterField);
                if (AffectedBinderHash.Keys.Contains(filterBindMappingFormat))
                {
                    List<ControllerField> lstOfControllerFieldToRemove = AffectedBinderHash[filterBindMappingFormat];
                    lstOfControllerFieldToRemove.Remove(controllerField);
                    if (lstOfControllerFieldToRemove.Count == 0)
                    {
                        AffectedBinderHash.Remove(filterBindMappingFormat);
                    }
                }
            }
        }
        public void AddControllerFieldtoBinder(IBindMappingFormat bindMappingFormat, ControllerField controllerField)
        {
            if (bindMappingFormat is DSCBindMappingFormat)
            {
                this.AddControllerFieldtoBinder(bindMappingFormat as DSCBindMappingFormat, controllerField);
            }
        }


        /// <summary>
        /// Registers a field under its exact mapping, then under the table-level key when it binds
        /// one cell or for ColumnChanged when it binds a whole table, and finally under its
        /// filter-column key. Adding the same field again appends it again.
        /// </summary>
        public void AddControllerFieldtoBinder(DSCBindMappingFormat bindMappingFormat, ControllerField controllerField)
        {

            DSCBindMappingFormat pureBindMappingFormat = new DSCBindMappingFormat(bindMappingFormat.DataSetName, bindMappingFormat.DataSetTableName, bindMappingFormat.DataSetFieldName);
            // IsLookup is copied because the whole-table branch below resolves this mapping, and
            // lookup data sets come from RISDataStore rather than from the registered ones.
            pureBindMappingFormat.IsLookup = bindMappingFormat.IsLookup;

            if (BinderHash.Keys.Contains(pureBindMappingFormat))
            {
                List<ControllerField> lstOfControllerFieldToUpdate = BinderHash[pureBindMappingFormat];
                lstOfControllerFieldToUpdate.Add(controllerField);
            }
            else
            {
                List<ControllerField> lstOfControllerFieldToUpdate = new List<ControllerField>();
                lstOfControllerFieldToUpdate.Add(controllerField);
                BinderHash.Add(pureBindMappingFormat, lstOfControllerFieldToUpdate);
            }

            // A cell-bound field depends on its table; registering it under the table-level key
            // lets SetBindingValue refresh it when a table-level mapping is written.
            if (pureBindMappingFormat.DataSetFieldName != null)
            {
                DSCBindMappingFormat pureBindMappingFormatTable = new DSCBindMappingFormat(bindMappingFormat.DataSetName, bindMappingFormat.DataSetTableName, null);
                if (AffectedBinderHash.Keys.Contains(pureBindMappingFormatTable))
                {
                    List<ControllerField> lstOfAffectedControllerFieldToUpdate = AffectedBinderHash[pureBindMappingFormatTable];
                    lstOfAffectedControllerFieldToUpdate.Add(controllerField);
                }
                else
                {
                    List<ControllerField> lstOfAffectedControllerFieldToUpdate = new List<ControllerField>();
                    lstOfAffectedControllerFieldToUpdate.Add(controllerField);
                    AffectedBinderHash.Add(pureBindMappingFormatTable, lstOfAffectedControllerFieldToUpdate);
                }


            }
            else
            {
                // Only a mapping that resolves to a DataView can be watched. If the data set or
                // table is missing, no event is subscribed and no count is kept.
                object objTabel = GetValueFromDataSetAccordingToBindMapping(pureBindMappingFormat);
                DataView dataView = objTabel as DataView;
                if (dataView != null)
                {
                    DataTable dataTableRef = dataView.Table;
                    if (controllerField is BoundedTableField)
                    {

                        BoundedTableField boundedTableField = controllerField as BoundedTableField;

                        if (RegisteredToColumnChangedEventDictionary.Keys.Contains(boundedTableField))
                        {

                            int numOfTimeRegisterForThisEvent = RegisteredToColumnChangedEventDictionary[boundedTableField];
                            RegisteredToColumnChangedEventDictionary[boundedTableField] = numOfTimeRegisterForThisEvent + 1;
                        }
                        else
                        {
                            RegisteredToColumnChangedEventDictionary.Add(boundedTableField, 1);
                        }
                        
                        // Subscriptions add up across all table-bound fields of this table. With
                        // two registrations the handler runs twice per column change, and each run
                        // notifies every field bound to the table.
                        dataTableRef.ColumnChanged += new DataColumnChangeEventHandler(dataTableRef_ColumnChanged);

                    }
                }
            }

            // Fields whose row is picked by a filter column are listed under (data set, table,
            // filter column). A write to that column therefore refreshes them, and re-resolving
            // can select a different row.
            if (bindMappingFormat.FilterField != null)
            {
                DSCBindMappingFormat filterBindMappingFormat = new DSCBindMappingFormat(bindMappingFormat.DataSetName, bindMappingFormat.DataSetTableName, bindMappingFormat.FilterField);

                if (AffectedBinderHash.Keys.Contains(filterBindMappingFormat))
                {
                    List<ControllerField> lstOfControllerFieldToUpdate = AffectedBinderHash[filterBindMappingFormat];
                    lstOfControllerFieldToUpdate.Add(controllerField);
                }
                else
                {
                    List<ControllerField> lstOfControllerFieldToUpdate = new List<ControllerField>();
                    lstOfControllerFieldToUpdate.Add(controllerField);
                    AffectedBinderHash.Add(filterBindMappingFormat, lstOfControllerFieldToUpdate);
                }

            }
        }

        /// <summary>
        /// Runs on every change to any column of any row in a watched table. It calls NotifyChanged
        /// on each BoundedTableField bound to the whole table, finding them by the table's DataSet
        /// name and table name.
        /// </summary>
        private void dataTableRef_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            DataTable dataTableRef = sender as DataTable;
            if (dataTableRef != null)
            {
                DSCBindMappingFormat pureBindMappingFormatTable = new DSCBindMappingFormat(dataTableRef.DataSet.DataSetName, dataTableRef.TableName, null);
                List<ControllerField> controllerFields = GetListOfBindedControllerFields(pureBindMappingFormatTable);
                foreach (ControllerField controllerField in controllerFields)
                {
                    if (controllerField is BoundedTableField)
                    {
                        (controllerField as BoundedTableField).NotifyChanged();
                    }
                }
            }

        }

        public List<ControllerField> GetListOfBindedControllerFields(IBindMappingFormat bindMappingFormat)
        {
            if (bindMappingFormat is DSCBindMappingFormat)
            {
                return this.GetListOfBindedControllerFields(bindMappingFormat as DSCBindMappingFormat);
            }

            return null;
        }

        /// <summary>
        /// Returns the live list stored in BinderHash, not a copy, so adding or removing fields
        /// while a caller iterates changes what it sees; returns null when nothing is bound. Filter
        /// settings of the argument play no part in the key.
        /// </summary>
        public List<ControllerField> GetListOfBindedControllerFields(DSCBindMappingFormat bindMappingFormat)
        {
            DSCBindMappingFormat pureBindMappingFormat = new DSCBindMappingFormat(bindMappingFormat.DataSetName, bindMappingFormat.DataSetTableName, bindMappingFormat.DataSetFieldName);
            if (BinderHash.Keys.Contains(pureBindMappingFormat))
            {
                List<ControllerField> lstOfControllerFieldToUpdate = BinderHash[pureBindMappingFormat];
                return lstOfControllerFieldToUpdate;
            }
            return null;
        }

        /// <summary>
        /// Same lookup against AffectedBinderHash. A field-level argument finds the fields filtered
        /// by that column, and a table-level argument (field null) finds the fields bound to cells
        /// of that table.
        /// </summary>
        public List<ControllerField> GetListOfAffectedBindedControllerFields(DSCBindMappingFormat bindMappingFormat)
        {
            DSCBindMappingFormat pureBindMappingFormat = new DSCBindMappingFormat(bindMappingFormat.DataSetName, bindMappingFormat.DataSetTableName, bindMappingFormat.DataSetFieldName);
            if (AffectedBinderHash.Keys.Contains(pureBindMappingFormat))
            {
                List<ControllerField> lstOfControllerFieldToUpdate = AffectedBinderHash[pureBindMappingFormat];
                return lstOfControllerFieldToUpdate;
            }
            return null;
        }


        public List<ControllerField> GetListOfAffectedBindedControllerFields(IBindMappingFormat bindMappingFormat)
        {
            if (bindMappingFormat is DSCBindMappingFormat)
            {
                return this.GetListOfAffectedBindedControllerFields(bindMappingFormat as DSCBindMappingFormat);
            }

            return null;
        }


        /// <summary>
        /// Only an ArrayList of DataSets is taken; any other object is ignored.
        /// </summary>
        public void SetDataToBinder(object data)
        {
            if (data is ArrayList)
            {
                this.SetDataSetsArray(data as ArrayList);
            }
        }

        public object GetValueFromDataAccordingToBindMapping(IBindMappingFormat bindMappingForField)
        {
            return GetValueFromDataSetAccordingToBindMapping(bindMappingForField);
        }

       

        /// <summary>
        /// Null entries and unnamed data sets are skipped, and names are trimmed. Dictionary.Add
        /// throws ArgumentException on a repeated name, so registering the same set twice, or two
        /// sets with one name, fails partway through. A non-DataSet element throws
        /// InvalidCastException in the foreach.
        /// </summary>
        protected void SetDataSetsArray(ArrayList dataSetsArray)
        {
            foreach (DataSet currDataSet in dataSetsArray)
            {
                if (currDataSet == null || currDataSet.DataSetName == null)
                {
                    continue;
                }
                string dataSetName = currDataSet.DataSetName.Trim();
                DataSetsDictionary.Add(dataSetName, currDataSet);
            }
        }

        /// <summary>
        /// Resolves a mapping to a cell value when a field name is given and the table has rows, or
        /// to a DataView over the table when no field name is given. It returns null when the
        /// mapping is not a DSCBindMappingFormat or the data set, table or row cannot be found.
        /// </summary>
        protected object GetValueFromDataSetAccordingToBindMapping(IBindMappingFormat bindMappingForField)
        {
            DSCBindMappingFormat dscBindMappingField = bindMappingForField as DSCBindMappingFormat;
            if (dscBindMappingField == null)
            {
                return null;
            }

            // Because of the Count check, nothing resolves until at least one data set has been
            // registered, lookup mappings included.
            if ((DataSetsDictionary.Count > 0) && (bindMappingForField != null) && (dscBindMappingField.DataSetName != null))
            {
                DataSet wantedDataSet = null;
                // Lookup mappings bypass the registered data sets: the data set comes from
                // RISDataStore by DataSetName. For "SiteSpecificLookup" the table name is used as
                // the lookup key instead, and the first table of the result is taken.
                if (dscBindMappingField.IsLookup) //other wise i want to look also in ris data sets
                {
                    //siteSpecific will always read from the database on first call
                    if ("SiteSpecificLookup".Equals(dscBindMappingField.DataSetName) && dscBindMappingField.DataSetTableName != null)
                    {
                        //nothing
                    }
                    else
                    {
                        wantedDataSet = RISDataStore.getInstance().getLookupTable(dscBindMappingField.DataSetName);
                    }
                }
                else
                {
                    // An unknown data-set name leaves wantedDataSet null.
                    DataSetsDictionary.TryGetValue(dscBindMappingField.DataSetName, out wantedDataSet);
                }

                // Goes on when a data set was found, or in the "SiteSpecificLookup" case where
                // none has been fetched yet, and in both cases only when a table name is given.
                if ((wantedDataSet != null || (dscBindMappingField.IsLookup && "SiteSpecificLookup".Equals(dscBindMappingField.DataSetName) && dscBindMappingField.DataSetTableName!= null )) && dscBindMappingField.DataSetTableName != null)
                {                  
                    DataTable wantedDataSetTable = null;
                    if (dscBindMappingField.IsLookup && "SiteSpecificLookup".Equals(dscBindMappingField.DataSetName) && dscBindMappingField.DataSetTableName != null)
                    {
                        wantedDataSetTable = RISDataStore.getInstance().getLookupTable(dscBindMappingField.DataSetTableName).Tables[0];
                    }
                    else
                    {
                        // DataTableCollection's string indexer returns null for an unknown table
                        // name, which the check below turns into a null result.
                        wantedDataSetTable = wantedDataSet.Tables[dscBindMappingField.DataSetTableName];
                    }
                    if (wantedDataSetTable != null)
                    {
                        if (dscBindMappingField.DataSetFieldName != null && dscBindMappingField.DataSetFieldName != string.Empty && wantedDataSetTable.Rows.Count > 0)
                        {
                            DataRow wantedDataRow = null;

                            // With a filter, the row is a live one whose filter cell, as a string,
                            // equals FilterValue. For example, FilterValue "5" matches a decimal
                            // cell 5 because 5m.ToString() gives "5".
                            if (dscBindMappingField.FilterField != null && dscBindMappingField.FilterField != string.Empty)
                            {
                                foreach (DataRow dataRow in wantedDataSetTable.Rows)
                                {
                                    if (dataRow.RowState == DataRowState.Deleted)
                                        continue;
                                    object filterObj = dataRow[dscBindMappingField.FilterField];
                                    if (filterObj == null && dscBindMappingField.FilterValue == null)
                                    {
                                        wantedDataRow = dataRow;
                                    }
                                    else if (dscBindMappingField.FilterValue != null && dscBindMappingField.FilterValue.Equals(filterObj.ToString()))
                                    {
                                        wantedDataRow = dataRow;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Without a filter the first row not marked deleted is used.
                                wantedDataRow = wantedDataSetTable.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);

                            }

                            // Reached when no live row matched the filter, or when the table holds
                            // only deleted rows.
                            if (wantedDataRow == null)
                            {
                                return null;
                            }

                            // The cell may hold DBNull.Value, which is returned as it is.
                            object returnValue = wantedDataRow[dscBindMappingField.DataSetFieldName];
                            return returnValue;

                        }
                        else
                        {
                            if (dscBindMappingField.FilterField != null && wantedDataSetTable.Rows.Count > 0)
                            {
                                string filter;
                                // A "<FreeForm>" filter takes FilterValue as a complete RowFilter
                                // expression. Otherwise an equality is built with single quotes
                                // doubled: FilterField "NAME" with FilterValue "a'b" gives NAME =
                                // 'a''b', and a null FilterValue gives NAME = ''.
                                if (dscBindMappingField.FilterField == "<FreeForm>")
                                {
                                    filter = dscBindMappingField.FilterValue;
                                }
                                else
                                {
                                    filter = dscBindMappingField.FilterField + " = '" + (dscBindMappingField.FilterValue ?? string.Empty).Replace("'", "''") + "'";
                                }

                                
                                // A new view is built on each call. It keeps the default view's
                                // sort and shows only current rows, so deleted rows are hidden and
                                // edited rows show their current values; AddNew on it is turned
                                // off.
                                DataView dataView = new DataView(wantedDataSetTable, filter, wantedDataSetTable.DefaultView.Sort, DataViewRowState.CurrentRows);
                                dataView.AllowNew = false;
                                return dataView;
                            }
                            else
                            {
                                // The table's shared DefaultView is returned unfiltered, and
                                // setting AllowNew here changes it for every other user of that
                                // DefaultView as well.
                                wantedDataSetTable.DefaultView.AllowNew = false;
                                return (wantedDataSetTable.DefaultView);
                            }
                        }

                    }
                }

            }
            return null;
        }

        /// <summary>
        /// Writes newValue into the mapped cell and tells SetBindingValue whether to refresh
        /// listeners. It returns false when the mapping is not a DSCBindMappingFormat or the target
        /// cell already holds an equal value. Every other path returns true, including when no
        /// table, field or matching row is found and nothing is written.
        /// </summary>
        protected bool SetValueInDataSetAccordingToBindMapping(IBindMappingFormat bindMappingForField, object newValue)
        {
            DSCBindMappingFormat dscBindMappingField = bindMappingForField as DSCBindMappingFormat;
            if (dscBindMappingField == null)
            {
                return false;
            }

            if (dscBindMappingField.DataSetName != null)
            {
                // The indexer throws KeyNotFoundException for a data-set name that was not
                // registered through SetDataToBinder, unlike the TryGetValue used when reading.
                DataSet wantedDataSet = DataSetsDictionary[dscBindMappingField.DataSetName];
                if (wantedDataSet != null && dscBindMappingField.DataSetTableName != null)
                {
                    DataTable wantedDataSetTable = wantedDataSet.Tables[dscBindMappingField.DataSetTableName];
                    if (wantedDataSetTable != null)
                    {
                        // For a whole-table mapping no cell is written, and the method returns
                        // true so SetBindingValue refreshes the fields that depend on the table.
                        if (dscBindMappingField.DataSetFieldName == null || dscBindMappingField.DataSetFieldName == string.Empty)
                        {
                            if (newValue is DataView)
                            {   //bind table of view binding
                                wantedDataSetTable = (newValue as DataView).Table;
                            }
                        }
                        else
                        {
                            if (wantedDataSetTable.Rows.Count > 0)
                            {
                                // With a filter, the first live row whose filter cell text equals
                                // FilterValue gets the value and the loop stops. If that row
                                // already holds an equal value, the method returns false at once.
                                if (dscBindMappingField.FilterField != null && dscBindMappingField.FilterField != string.Empty)
                                {
                                    foreach (DataRow dataRow in wantedDataSetTable.Rows)
                                    {
                                        if (dataRow.RowState == DataRowState.Deleted)
                                            continue;
                                        if (dscBindMappingField.FilterValue == null && (dataRow[dscBindMappingField.FilterField] == null))
                                        {
                                            if (!IsObjectsEqual(dataRow[dscBindMappingField.DataSetFieldName], newValue))
                                            {
                                                dataRow[dscBindMappingField.DataSetFieldName] = newValue;
                                                break;
                                            }
                                            else
                                            {
                                                return false;
                                            }
                                            
                                        }
                                        else if (dscBindMappingField.FilterValue != null && dscBindMappingField.FilterValue.ToString().Equals(dataRow[dscBindMappingField.FilterField].ToString()))
                                        {
                                            if (!IsObjectsEqual(dataRow[dscBindMappingField.DataSetFieldName], newValue))
                                            {
                                                dataRow[dscBindMappingField.DataSetFieldName] = newValue;
                                                break;
                                            }
                                            else
                                            {
                                                return false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a filter, the first live row is written, the same
                                    // row the resolver reads from.
                                    DataRow wantedDataRow = wantedDataSetTable.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);
                                    if (wantedDataRow != null && !IsObjectsEqual(wantedDataRow[dscBindMappingField.DataSetFieldName], newValue))
                                    {
                                        wantedDataRow[dscBindMappingField.DataSetFieldName] = newValue;
                                    }
                                    else if (wantedDataRow != null)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                       
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// Compares with the left object's Equals, so boxed values of different types are unequal:
        /// a decimal 5 cell and an int 5 newValue differ, and the write goes ahead. A DBNull cell
        /// against a null newValue also counts as different.
        /// </summary>
        protected bool IsObjectsEqual(object leftSideObject, object rightSideObject)
        {
            if (leftSideObject == null && rightSideObject == null)
            {
                return true;
            }
            else if (leftSideObject != null && leftSideObject.Equals(rightSideObject))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes a value through its mapping, then refreshes dependants by resolving each one's
        /// own mapping again. Lookup mappings are read-only here and return at once, and nothing is
        /// refreshed when the write reports no change.
        /// </summary>
        public void SetBindingValue(IBindMappingFormat bindMappingFormat, object newValue, ControllerField currentControllerField)
        {
            if (bindMappingFormat == null)
            {
                return;
            }

            if ((bindMappingFormat as DSCBindMappingFormat).IsLookup)
            {
                return;
            }


            if (this.SetValueInDataSetAccordingToBindMapping(bindMappingFormat, newValue))
            {
                // Fields that share the exact mapping are refreshed first, each read back through
                // its own mapping.
                List<ControllerField> lstOfControllerFieldToUpdate = GetListOfBindedControllerFields(bindMappingFormat);
                if (lstOfControllerFieldToUpdate != null)
                {

                    foreach (ControllerField controllerField in lstOfControllerFieldToUpdate.ToArray()) // a copy: a label field re-registers its helpers while it recalculates
                    {
                        if (controllerField != currentControllerField) //we don't want to override ourself csince if it's thisControllerField 
                            // the details will be loss 
                        {
                            controllerField.CurrentValue = this.GetValueFromDataAccordingToBindMapping(((BoundedField)controllerField).BindMappingFormat);
                        }
                    }
                }
                // The dependency lists come next. A write to a filter column refreshes every field
                // filtered by it, and a table-level write refreshes every field bound to a cell of
                // that table; this list does not skip currentControllerField.
                List<ControllerField> lstOfAffectedControllerFieldToUpdate = GetListOfAffectedBindedControllerFields(bindMappingFormat);
                if (lstOfAffectedControllerFieldToUpdate != null)
                {

                    foreach (ControllerField controllerField in lstOfAffectedControllerFieldToUpdate)
                    {                        
                        controllerField.CurrentValue = this.GetValueFromDataAccordingToBindMapping(((BoundedField)controllerField).BindMappingFormat);
                    }
                }
            }
        }
      
        /// <summary>
        /// Returns the CUSTOM_FUNCTION text of each expression-editor row with a non-blank
        /// CUSTOM_FUNCTION whose NAME occurs in the script, plus the functions those use, each
        /// followed by a newline. Names match by plain substring containment, and dependencies come
        /// before the functions that call them.
        /// </summary>
        public string JSMethodsToAddList(string jScriptStringWithControllerFieldsValues)
        {
            string retString = string.Empty;
            // Caches, per row index, the ordered list of row indices that function needs, ending
            // with itself. It is shared with calculateDependencies, so each row's list is worked
            // out once.
            Dictionary<int, List<int>> JSDependencies = new Dictionary<int, List<int>>();
            ExpressionEditor expressionEditor = new ExpressionEditor();
            // The new instance only supplies DataSetName as the lookup key. The result of
            // getLookupTable replaces it and must be an ExpressionEditor for the cast to succeed.
            expressionEditor = (ExpressionEditor)RISDataStore.getInstance().getLookupTable(expressionEditor.DataSetName);
            List<int> methodsToAdd = new List<int>();
            for (int i = 0; i < expressionEditor.EXPRESSION_EDITOR.Rows.Count; i++)
            {
                ExpressionEditor.EXPRESSION_EDITORRow currentRowInTable = (ExpressionEditor.EXPRESSION_EDITORRow)expressionEditor.EXPRESSION_EDITOR.Rows[i];
                if (currentRowInTable.IsCUSTOM_FUNCTIONNull())
                {
                    continue;
                }
                if (currentRowInTable.CUSTOM_FUNCTION.Trim().Length <= 0)
                {
                    continue;
                }

                if (methodsToAdd.Contains(i))
                {
                    continue; // already added , no need to re add it with dependet methods.
                }
                if (jScriptStringWithControllerFieldsValues.Contains(currentRowInTable.NAME))
                {
                    if (!JSDependencies.ContainsKey(i))
                    {
                        calculateDependencies(expressionEditor.EXPRESSION_EDITOR, i, currentRowInTable.CUSTOM_FUNCTION, JSDependencies);
                    }
                    // Example: row 0 is A, whose text mentions B, and row 1 is B. A script naming
                    // A gives JSDependencies[0] = [1, 0] and methodsToAdd = [1, 0]; row 1 is then
                    // skipped as already present, and the output is B's text followed by A's.
                    this.AddNewMethods(methodsToAdd, JSDependencies[i]);
                }
            }

            foreach(int methodRowInTable in methodsToAdd)
            {
                // Text is appended in methodsToAdd order, which keeps each matched function's
                // dependencies ahead of it.
                retString += ((ExpressionEditor.EXPRESSION_EDITORRow)expressionEditor.EXPRESSION_EDITOR.Rows[methodRowInTable]).CUSTOM_FUNCTION + "\n";

            }

            return retString;
        }

        /// <summary>
        /// Appends the rows of newMethods that are missing from currentList, in their given order,
        /// and returns the same list instance.
        /// </summary>
        private List<int> AddNewMethods(List<int> currentList, List<int> newMethods)
        {
            foreach (int row in newMethods)
            {
                if (!currentList.Contains(row))
                {
                    currentList.Add(row);
                }
            }

            return currentList;
        }

        //gets the row number of method we want to test, 
        private void calculateDependencies(ExpressionEditor.EXPRESSION_EDITORDataTable expressionTable, int rowNumber,  string functionText, Dictionary<int, List<int>> JSDependencies)
        {
            // Storing the list before the scan marks the row as in progress. A cycle such as A
            // using B and B using A therefore stops at the ContainsKey check instead of recursing
            // forever, and B merges A's list as it stands at that moment, which is still empty.
            List<int> dependentRowInTableList = new List<int>();
            JSDependencies[rowNumber] = dependentRowInTableList;

            for (int i = 0; i < expressionTable.Rows.Count; i++)
            {
                ExpressionEditor.EXPRESSION_EDITORRow currentRowInTable = (ExpressionEditor.EXPRESSION_EDITORRow)expressionTable.Rows[i];
                if(currentRowInTable.IsCUSTOM_FUNCTIONNull())
                {
                    continue;
                }
                if (currentRowInTable.CUSTOM_FUNCTION.Trim().Length <= 0)
                {
                    continue;
                }

                // A function never counts as its own dependency; its own index is appended after
                // all of its dependencies once the scan ends.
                if (functionText.Contains(currentRowInTable.NAME) && i != rowNumber)
                { 
                    //we have a match which is not ourself
                    
                    if (!JSDependencies.ContainsKey(i))
                    {
                        //first time calc method
                        calculateDependencies(expressionTable, i, currentRowInTable.CUSTOM_FUNCTION, JSDependencies);
                    }
                    AddNewMethods(dependentRowInTableList, JSDependencies[i]);
                }
            }
            dependentRowInTableList.Add(rowNumber);
            JSDependencies[rowNumber] = dependentRowInTableList;
        }


        /// <summary>
        /// Sets FilterField and FilterValue on the given mapping object itself and returns it, or
        /// returns null for another mapping type. Binder registrations are not touched, so a
        /// filter-column entry made by AddControllerFieldtoBinder still carries the earlier
        /// FilterField.
        /// </summary>
        public IBindMappingFormat UpdateBindMappingFormatForLinkedToTableControllerField(IBindMappingFormat BindMappingFormat, string filterField, string filterValue)
        {
            DSCBindMappingFormat dscBindMappingFormat = BindMappingFormat as DSCBindMappingFormat;
            if (dscBindMappingFormat != null)
            {
                dscBindMappingFormat.FilterField = filterField;
                dscBindMappingFormat.FilterValue = filterValue;
            }
            return dscBindMappingFormat;
        }

      
    }
}
