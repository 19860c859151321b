/*
 * Keeps a lazily built catalog of every DSCustomView subclass in its own assembly, grouped by
 * upper-cased data set name. It uses that catalog to attach computed tables to a DataSet, or to
 * report their table and column names without one. PopulateCustomViews, GetTables, GetEmptyTable
 * and GetColumns all fill the catalog first through GetAllCustomViews, so the order of calls does
 * not matter. Views sit in DataTable.ExtendedProperties, where a value may come back as a view's
 * text form; FixExtendedProperties turns that text into a live instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet
{
    public class CustomViewFactory
    {
        /// <summary>
        /// Property values already proven to name a DSCustomView subclass, so later scans skip the
        /// Type.GetType check; entries are only ever added.
        /// </summary>
        private static List<string> mCustomViewTypes = new List<string>();

        /// <summary>
        /// Builds the catalog once by creating each subclass with its parameterless constructor and
        /// filing it under GetDataSetName().ToUpper(). The cached objects act only as prototypes
        /// and metadata. If no subclass is found, the cache stays empty and the next call scans the
        /// assembly again.
        /// </summary>
        private static Dictionary<string, List<DSCustomView>> GetAllCustomViews()
        {
            if (mCache != null && mCache.Count > 0)
            {
                return mCache;
            }
                    

            Type[] types = Assembly.GetAssembly(typeof(DSCustomView)).GetTypes();
            foreach (Type type in types)
            {
                if (type.IsSubclassOf(typeof(DSCustomView)))
                {
                    try
                    {
                        DSCustomView item = (DSCustomView)Activator.CreateInstance(type);
                        if (!mCache.ContainsKey(item.GetDataSetName().ToUpper()))
                        {
                            mCache[item.GetDataSetName().ToUpper()] = new List<DSCustomView>();
                        }

                        List<DSCustomView> list = mCache[item.GetDataSetName().ToUpper()];
                        list.Add(item);

                    } 
                    catch (TargetInvocationException ex)
                    {
                        // A constructor that throws is shown to the user, that type is left out of
                        // the catalog, and the scan goes on.
                        string appl_name = "Vue RIS";
                        MessageBoxCS.ShowException(null, ex, appl_name, string.Empty);
                    }
                }
            }

            return mCache;
        }

        /// <summary>
        /// Static initializers run before any static method, so the cache exists even though it is
        /// declared below its first use.
        /// </summary>
        private static Dictionary<string, List<DSCustomView>> mCache = new Dictionary<string, List<DSCustomView>>();

        /// <summary>
        /// A live view value settles the answer at once; otherwise FixExtendedProperties may still
        /// convert a text marker in place and return true.
        /// </summary>
        public static bool IsCustomView(DataRow dr)
        {
            if (dr.Table.ExtendedProperties.Count == 0)
                return false;
            foreach (object obj in dr.Table.ExtendedProperties.Values)
            {
                if (obj is DSCustomView)
                    return true;
            }
            return FixExtendedProperties(dr.Table.ExtendedProperties);
        }

        /// <summary>
        /// Special to handle the exteneded propertied for RIS Imaging,
        /// It deserilize the extended properties. This is complusory as we use the lastest version .dll as data set
        /// is serilized & de-serilize. If we do not de-serilize datatable extended properties are being nulled.
        /// This fix is for FME and not to be used in normal applications so modified the name.
        /// </summary>       
        public static bool FixExtendedProperties(PropertyCollection propCollection)
        {
            // Matches text such as "DSCustomView+X.TableLoanCurrentUser", which splits on '+' to
            // "X.TableLoanCurrentUser". Type.GetType without an assembly name only searches this
            // assembly and the core library. Only the last matching key is converted, and only
            // after the loop, because the collection cannot change while it is being enumerated.
            object keyToFix = null;
            foreach (object key in propCollection.Keys)
            {
                if (propCollection[key] is string)
                {
                    string keyValue = (string)propCollection[key];
                    if (mCustomViewTypes.Contains(keyValue))
                    {
                        keyToFix = key;
                    }
                    else if(keyValue.StartsWith("DSCustomView"))
                    {
                        string typeName = keyValue.Split('+')[1];
                        Type t = Type.GetType(typeName);
                        if (t != null && t.IsSubclassOf(typeof(DSCustomView)))
                        {
                            keyToFix = key;
                            mCustomViewTypes.Add(keyValue);
                        }
                    }
                }
            }
            if (keyToFix != null)
            {
                string typeName = ((string)propCollection[keyToFix]).Split('+')[1];
                // The replacement is a new instance from the parameterless constructor, and this
                // call registers no listeners for it.
                propCollection[keyToFix] = Activator.CreateInstance(Type.GetType(typeName));
                return true;
            }
            else
            {
                return false;
            }
        }

        //This is a kind of factory thingy
        public static void PopulateCustomViews(DataSet ds)
        {
            // A data set name with no registered views adds nothing.
            GetAllCustomViews();
            if (!mCache.ContainsKey(ds.DataSetName.ToUpper()))
                return;
            List<DSCustomView> list = mCache[ds.DataSetName.ToUpper()];
            foreach (DSCustomView view in list)
            {
                // Each prototype's type is created afresh, so every DataSet gets its own view
                // objects; PopulateTable then adds, stores and fills the table.
                DSCustomView newView = (DSCustomView)Activator.CreateInstance(view.GetType());
                newView.PopulateTable(ds);
            }
        }

        /// <summary>
        /// A throwaway empty table is built per view just to read its name; an unknown data set
        /// gives an empty list.
        /// </summary>
        public static List<string> GetTables(string DataSetName)
        {
            GetAllCustomViews();
            if (!mCache.ContainsKey(DataSetName.ToUpper()))
                return new List<string>();

            List<string> tables = new List<string>();
            List<DSCustomView> list = mCache[DataSetName.ToUpper()];
            foreach (DSCustomView view in list)
            {
                tables.Add(view.GetEmptyTable().TableName);
            }
            return tables;
        }

        /// <summary>
        /// Returns a new empty table from the first view whose table name matches ignoring case
        /// ("currentuser" matches "CurrentUser"), or null.
        /// </summary>
        public static DataTable GetEmptyTable(string DataSetName, string tablename)
        {
            GetAllCustomViews();
            if (!mCache.ContainsKey(DataSetName.ToUpper()))
                return null;

            List<string> tables = new List<string>();
            List<DSCustomView> list = mCache[DataSetName.ToUpper()];
            foreach (DSCustomView view in list)
            {
                DataTable dt = view.GetEmptyTable();
                if (tablename.ToUpper().Equals(dt.TableName.ToUpper()))
                {               
                    return dt;
                }
            }
            return null;
        }

        /// <summary>
        /// Every matching view adds its columns, so two views sharing a table name would have their
        /// columns concatenated.
        /// </summary>
        public static List<string> GetColumns(string DataSetName, string tablename)
        {
            GetAllCustomViews();
            if (!mCache.ContainsKey(DataSetName.ToUpper()))
                return new List<string>();

            List<string> columnNames = new List<string>();
            List<DSCustomView> list = mCache[DataSetName.ToUpper()];
            foreach (DSCustomView view in list)
            {
                DataTable dt = view.GetEmptyTable();
                if (tablename.ToUpper().Equals(dt.TableName.ToUpper()))
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        columnNames.Add(dc.ColumnName);
                    }
                }
            }
            return columnNames;
        }

        /// <summary>
        /// Text markers are converted first, then every view object is collected, so a table
        /// holding several views contributes each one.
        /// </summary>
        public static List<DSCustomView> GetCustomViews(DataSet ds)
        {
            List<DSCustomView> _list = new List<DSCustomView>();

            foreach (DataTable dt in ds.Tables)
            {
                FixExtendedProperties(dt.ExtendedProperties);
                foreach (object obj in dt.ExtendedProperties.Values)
                {
                    if (obj is DSCustomView)
                    {
                        _list.Add((DSCustomView)obj);
                    }
                }
            }
            return _list;      
        }

        /*
         * Uns sure when to call and how is this harmful.
         */
        public static void RemoveListners(DataSet ds)
        {
            // Only views already present as objects are disposed, since text markers are not
            // converted here.
            foreach (DataTable dt in ds.Tables)
            {
                foreach (object obj in dt.ExtendedProperties.Values)
                {
                    if (obj is DSCustomView)
                    {
                        ((DSCustomView)obj).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// The views stay attached to their tables; only their events are unhooked.
        /// </summary>
        internal static void DisableListners(DataSet ds)
        {
            foreach (DSCustomView view in CustomViewFactory.GetCustomViews(ds))
            {
                if (view != null)
                {
                    Velneto.RISr2.Lib.util.EventHelper.UnRegisterAllEvents(view);
                }
            }
        }        

        /// <summary>
        /// Which listeners come back depends on each subclass's Refresh(DataSet).
        /// </summary>
        internal static void EnableListners(DataSet ds)
        {
            foreach (DSCustomView view in CustomViewFactory.GetCustomViews(ds))
            {
                if (view != null)
                {
                    view.Refresh(ds); //Hacky
                }
            }
        }
    }
}
