#pragma warning disable 1591
namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using Velneto.RISr2.Datastore;
    using Velneto.RISr2.Datastore.WebReference;
    using Velneto.RISr2.r2Common.Utils;

    /// <summary> DataSetStore keeps a store of DataSets.
    /// </summary>
    public class DataSetStore
    {
        /// <summary>
        /// Hash of "default" datasets contains all those datasets that are defined in a DataWindow
        /// Holds strong references to the datasets
        /// </summary>
        private Hashtable defaultStore = new Hashtable();

        /// <summary>
        /// Hash of lookup tables that will not keep strong reference
        /// </summary>
        private Hashtable lookupStore = new Hashtable();

        /// <summary>
        /// Maps each watched table to the time watching began. An entry is dropped on the first row
        /// change, which makes the next call return a newer date.
        /// </summary>
        private Dictionary<DataTable, DateTime> mXMLContentByDataTableWithChangeDateTime = new Dictionary<DataTable, DateTime>();

        /// <summary>
        /// Removing before adding keeps at most one subscription from this instance. The
        /// subscription is skipped in the designer.
        /// </summary>
        public DataSetStore()
        {
            if (DesignTime.Check) return;
            RISDataStore.getInstance().LookupTableChanged -= new RISDataStore .LookupTableChangedHandler(DataSetStore_LookupTableChanged);
            RISDataStore.getInstance().LookupTableChanged += new RISDataStore.LookupTableChangedHandler(DataSetStore_LookupTableChanged);
        }

        public void Dispose()
        {
            RISDataStore.getInstance().LookupTableChanged -= new RISDataStore.LookupTableChangedHandler(DataSetStore_LookupTableChanged);
            Clear();
        }

        /// <summary>
        /// Evicts changed lookups so the next indexer access reloads them. Keys are upper case, as
        /// in the indexer.
        /// </summary>
        void DataSetStore_LookupTableChanged(List<string> lookups)
        {
            foreach (string tableName in lookups)
            {
                if (lookupStore.ContainsKey(tableName.ToUpper()))
                {
                    lookupStore.Remove(tableName.ToUpper());
                }
            }
        }

        /// <summary>
        /// Creates a DataSet copy with no relationships retaining the tables and columns
        /// </summary>
        /// <param name="src">Source DataSet</param>
        /// <returns>DataSet</returns>
        public static System.Data.DataSet DSCopyWithoutRel(System.Data.DataSet src)
        {
            // Clone copies the schema only, and the relations are removed before the data is
            // merged.
            System.Data.DataSet res = src.Clone();
            res.Relations.Clear(); // because my merge is a hack
            res.Merge(src, false);
            return res;
        }

        /// <summary>
        /// Creates a DataTable copy with no relationships retaining only the selected columns
        /// </summary>
        /// <param name="src">Source DataTable</param>
        /// <param name="columnsToInclude">Array of column names to be included</param>
        /// <returns>DataTable</returns>
        public static System.Data.DataTable DTCopyWithoutRel(System.Data.DataTable src, string[] columnsToInclude)
        {
            System.Data.DataTable res = src.Clone();
            DataTableOnlyKeepColumns(res, columnsToInclude);
            res.ParentRelations.Clear(); // because my merge is a hack
            // the ignore helps from that the DW that uses the src may have less columns than the table we
            // clone. Since we don't add the FK constraint we don't want to add the columns. Rather we rely
            // on no constraint being needed when evaluating an expressions.
            res.Merge(src, false, MissingSchemaAction.Ignore);
            return res;
        }

        /// <summary>
        /// Removes every column not named, matched case-insensitively, except the first primary key
        /// column. This requires the table to have a primary key.
        /// </summary>
        public static void DataTableOnlyKeepColumns(System.Data.DataTable dt, string[] columnsToInclude)
        {
            ArrayList toRemove = new ArrayList();
            List<string> cols = new List<string>();
            foreach (string cToInc in columnsToInclude)
            {
                if (cToInc != null && cToInc.Length > 0)
                {
                    cols.Add(cToInc.ToUpper());
                }
            }

            foreach (DataColumn c in dt.Columns)
            {
                if (!(cols.Contains(c.ColumnName.ToUpper())))
                {
                    if (!(c == dt.PrimaryKey[0])) // do not remove PKs in case users add things to the table - might be risky in case we only extract one row or something
                    {
                        toRemove.Add(c);
                    }
                }
            }

            DataColumn keep = dt.PrimaryKey[0];
            
            // Foreign keys across the whole data set are removed first, because a column used by a
            // constraint cannot be removed.
            if (dt.DataSet != null)
            {
                foreach (DataTable aTable in dt.DataSet.Tables)
                {
                    List<Constraint> toRemoveKeys = new List<Constraint>();
                    foreach (Constraint c in aTable.Constraints)
                    {
                        if (c is ForeignKeyConstraint)
                        {
                            toRemoveKeys.Add(c);
                        }
                    }
                    foreach (Constraint c in toRemoveKeys)
                    {
                        aTable.Constraints.Remove(c);
                    }
                }
            }
            
            dt.Constraints.Clear();
            foreach (DataColumn c in toRemove)
            {
                c.Table.Columns.Remove(c);
            }

            // Restores the kept column as the primary key, since clearing the constraints removed
            // it.
            dt.Constraints.Add(new UniqueConstraint(keep, true));
        }

        /// <summary> Number of default datasets.</summary>
        public int Count
        {
            get { return defaultStore.Count; }
        }

        /// <summary> Gets a default dataset or a lookup dataset; sets a default dataset.</summary>
        public object this[object index]
        {
            // String keys are upper-cased and trimmed. Default datasets take precedence over
            // lookups. Lookups are held by weak reference and reloaded if they have been
            // collected.
            get
            {
                if (index is string)
                {
                    index = index.ToString().ToUpper().Trim();
                }
                // The result is discarded.
                Contains(index);
                if (!defaultStore.Contains(index) && !lookupStore.Contains(index))
                {
                    TryToLoad(index);
                }
                if (defaultStore.Contains(index))
                {
                    return defaultStore[index];
                }
                else
                {
                    object obj = lookupStore[index];
                    if (obj == null)
                       return null;

                    System.WeakReference weakRef = (System.WeakReference)obj;
                    if (!weakRef.IsAlive)
                    {
                        if (TryToLoad(index))
                        {
                            obj = lookupStore[index];
                            weakRef = (System.WeakReference)obj;
                        }
                    }
                    // Can still return null if the reload fails or the target is collected in the
                    // meantime.
                    return weakRef.Target;
                }
            }
            // Setting always goes to the default store, never to the lookup store.
            set
            {
                if (index is string)
                {
                    index = index.ToString().ToUpper().Trim();
                }

                defaultStore[index] = value;
            }
        }

        public bool IsCoreDS(String strSetName, String strTableName)
        {
            // The site-specific lookup set is checked under the table name itself. Other set names
            // drop a leading "SITE" before the check.
            if (strSetName.ToUpper().Equals(TablesAndFields.SITE_SPECIFIC_LOOKUP_DATASET_NAME.ToUpper()))
            {
                strSetName = strTableName;
                strTableName = "LOCAL_LOOKUPTABLE";
            }
            else
            {
                // these tables might not be in the lookup set...
                if (strSetName.StartsWith("SITE"))
                {
                    strSetName = strSetName.Substring(4);
                }
            }

            if (strSetName != null)
            {
                strSetName = strSetName.ToString().ToUpper().Trim();
            }

            if (defaultStore.Contains(strSetName))
            {
                return true;
            }

            return false;
        }
        
        /// <summary> Checks the default store, the lookup store and the lookup tables.</summary>
        public bool Contains(object key)
        {
            if (key is string)
            {
                key = key.ToString().ToUpper().Trim();
            }

            if (defaultStore.Contains(key))
            {
                return true;
            }
            else if (lookupStore.Contains(key))
            {
                return true;
            }
            else
                return RISDataStore.getInstance().IsLookupTable((string)key);
        }

        /// <summary> Clears the stores; the lookup-change registration stays (Dispose drops it), as a window reuses its cleared store.</summary>
        public void Clear()
        {
            defaultStore.Clear();
            
            //It is important to make this new Hashtable and not use the lookupStore.clear(): the GC does not know that it can free the objects so they never
            //get free. The problem manifests itself when string is converted from Unicode to Ansi and then back again. It shows as a memory leak.
            lookupStore = new Hashtable();
            
            ArrayList alKeys = new ArrayList(mXMLContentByDataTableWithChangeDateTime.Keys);
            foreach (DataTable dt in alKeys)
            {
                RemoveChangeRegistration(dt);
            }
        }

        /// <summary>
        /// Returns the time watching began for the table, or DateTime.MinValue when the names are
        /// empty or no data set is found. The first call starts watching the table.
        /// </summary>
        public DateTime PreviousChangeDate(String dataSet, String dataTable)
        {
            if (!TypeHelper.IsNullOrEmpty(dataSet, dataTable))
            {
                DataSet dsTmp = DataTableHelper.GetDataSet(dataSet, dataTable, this);
                if (dsTmp != null)
                {
                    DataTable dt =  null;
                    if (dataSet.ToUpper().Equals(TablesAndFields.SITE_SPECIFIC_LOOKUP_DATASET_NAME.ToUpper()))
                    {
                        dt = dsTmp.Tables["LOCAL_LOOKUPTABLE"];
                    }
                    else
                    {
                        dt = dsTmp.Tables[dataTable];
                    }
                    if (!mXMLContentByDataTableWithChangeDateTime.ContainsKey(dt))
                    {
                        mXMLContentByDataTableWithChangeDateTime[dt] = DateTime.Now;
                        dt.TableNewRow += new DataTableNewRowEventHandler(dt_TableNewRow);
                        dt.RowChanged += new DataRowChangeEventHandler(dt_RowChanged);
                        dt.RowDeleted += new DataRowChangeEventHandler(dt_RowChanged);
                    }
                    return mXMLContentByDataTableWithChangeDateTime[dt];
                }
            }
            return DateTime.MinValue;
        }

        void dt_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            RemoveChangeRegistration((DataTable)sender);
        }

        void dt_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            RemoveChangeRegistration((DataTable)sender);
        }

        /// <summary>
        /// Unsubscribing is harmless when no handler is attached, so this is also called for tables
        /// that are no longer tracked.
        /// </summary>
        void RemoveChangeRegistration(DataTable dt)
        {
            dt.TableNewRow -= new DataTableNewRowEventHandler(dt_TableNewRow);
            dt.RowChanged -= new DataRowChangeEventHandler(dt_RowChanged);
            dt.RowDeleted -= new DataRowChangeEventHandler(dt_RowChanged);
            if (mXMLContentByDataTableWithChangeDateTime.ContainsKey(dt))
            {
                mXMLContentByDataTableWithChangeDateTime.Remove(dt);
            }
        }

        /// <summary> The default datasets.</summary>
        public ICollection Values
        {
            get { return defaultStore.Values; }
        }

        /// <summary>
        /// Static, so names that failed the lookup check are shared by every store and never retried.
        /// "SITE_" names are not added and stay retryable.
        /// </summary>
        static ArrayList mObjectsThatAreNotLookupDataSets = new ArrayList();

        private bool TryToLoad(object name)
        {
            if (name is string)
            {
                if (mObjectsThatAreNotLookupDataSets.Contains(name))
                {
                    return false;
                }
                DataSet ds = null;
                bool isLookup = false;
                try
                {
					isLookup = RISDataStore.getInstance().IsLookupTable((string)name);
					if (isLookup)
	                    ds = RISDataStore.getInstance().getLookupTable(name.ToString());
				}
                catch (Exception) // Not all items are Lookup items.
                {
					if (!isLookup && !name.ToString().StartsWith("SITE_"))
					{
						mObjectsThatAreNotLookupDataSets.Add(name);
					}
                    return false;
                }
                if (ds != null)
                {
                    // Held weakly so lookup tables can be collected. The indexer then reloads
                    // them.
                    lookupStore[name] = new System.WeakReference(ds);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike Clear, this keeps the default datasets.
        /// </summary>
        internal void ClearLookupStore()
        {
            lookupStore.Clear();
            ArrayList alKeys = new ArrayList(mXMLContentByDataTableWithChangeDateTime.Keys);
            foreach (DataTable dt in alKeys)
            { 
                RemoveChangeRegistration(dt);
            }
        }


    }
}
#pragma warning restore 1591
