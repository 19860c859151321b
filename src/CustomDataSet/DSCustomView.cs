/*
 * Base class for computed tables that live inside a DataSet. A subclass names its data set, builds
 * its empty table, rebuilds the table in Refresh and writes edits back in Sync. PopulateTable adds
 * the table and stores the view in that table's ExtendedProperties under the view's Type.
 * RegisterListners, CustomViewFactory and RefreshViews all look for that key. RegisterListners
 * wires source tables to Refresh and the view's own table to Sync, both gated by EnableSync.
 */
using System;
using System.Data;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet
{
    using Scheduling = Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;    
    public abstract class DSCustomView : IDisposable
    {
        /// <summary>
        /// One switch shared by every view. When false, it stops event-driven Refresh on new or
        /// changed rows and all event-driven Sync, but not the Refresh after a source table is
        /// cleared.
        /// </summary>
        public static bool EnableSync = true;

        public abstract string GetDataSetName();
        public abstract DataTable GetEmptyTable();
        public abstract string GetTableName();
        public abstract void Refresh(DataSet ds);
        public abstract void Sync(DataSet ds);

        /// <summary>
        /// The table overloads forward to the owning DataSet, so subclasses implement only the
        /// DataSet versions.
        /// </summary>
        public virtual void Sync(DataTable dt)
        {
            Sync(dt.DataSet);
        }

        public virtual void Refresh(DataTable dt)
        {
            Refresh(dt.DataSet);
        }

        /// <summary>
        /// A table that does not carry this view type counts as a source, and its handlers Refresh
        /// this view. The table that does carry it is the view's own table and gets the stored
        /// instance's handlers, which call Sync. Tables whose names start with "SITE_" get no
        /// handlers, and RowDeleted shares the RowChanged handler.
        /// </summary>
        protected virtual void RegisterListners(DataSet ds)
        {
            foreach (DataTable dt in ds.Tables)
            {
                // IC-1603186, [Fix] Modified to disable Registering Listener for tables starting with SITE_
                if (dt.TableName.StartsWith("SITE_"))
                    continue;
                
                // IC-1825643, [fix] condition to adding Listners so that it won't be added twice.
                if (!dt.ExtendedProperties.ContainsKey(GetType()))
                {
                    EventHelper.RegisterEvent(dt, "RowChanged", new DataRowChangeEventHandler(dt_RowChanged));
                    EventHelper.RegisterEvent(dt, "RowDeleted", new DataRowChangeEventHandler(dt_RowChanged));
                    EventHelper.RegisterEvent(dt, "TableCleared", new DataTableClearEventHandler(dt_TableCleared));
                    EventHelper.RegisterEvent(dt, "TableNewRow", new DataTableNewRowEventHandler(dt_TableNewRow));
                }
                else
                {
                    // Look up the custom view
                    DSCustomView cv = (DSCustomView)dt.ExtendedProperties[GetType()];
                    EventHelper.RegisterEvent(dt, "RowChanged", new DataRowChangeEventHandler(cv.view_RowChanged));
                    EventHelper.RegisterEvent(dt, "RowDeleted", new DataRowChangeEventHandler(cv.view_RowChanged));
                    EventHelper.RegisterEvent(dt, "TableCleared", new DataTableClearEventHandler(cv.view_TableCleared));
                    EventHelper.RegisterEvent(dt, "TableNewRow", new DataTableNewRowEventHandler(cv.view_TableNewRow));
                }
            }
        }

        void dt_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            DataTable dt = ((DataTable)sender).DataSet.Tables[GetTableName()];
            if (EnableSync)
            {
                Refresh((DataTable)sender);
            }
        }

        void dt_TableCleared(object sender, DataTableClearEventArgs e)
        {
            Refresh((DataTable)sender);
        }

        /// <summary>
        /// Commit actions, which AcceptChanges raises for each row, are ignored so that accepting a
        /// source table does not rebuild the view.
        /// </summary>
        void dt_RowChanged(object sender, DataRowChangeEventArgs e)
        {           
            if (EnableSync && e.Action != DataRowAction.Commit)
            {
                Refresh((DataTable)sender);
            }
        }
     
        void view_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            if (EnableSync)
            {
                Sync((DataTable)sender);
            }
        }

        void view_TableCleared(object sender, DataTableClearEventArgs e)
        {
            if (EnableSync)
            {
                Sync((DataTable)sender);
            }
        }

        /// <summary>
        /// There is no Commit filter here, so rows that the view's own Refresh loads and accepts
        /// also reach Sync while EnableSync is true.
        /// </summary>
        void view_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (EnableSync)
            {
                Sync((DataTable)sender);
            }
        }
        #region IDisposable Members
        /// <summary>
        /// Uses the same EventHelper call as CustomViewFactory.DisableListners.
        /// </summary>
        public virtual void Dispose()
        {
            EventHelper.UnRegisterAllEvents(this);
        }
        #endregion

        /// <summary>
        /// The table must be in the DataSet and stored under this Type before Refresh, because
        /// Refresh looks the table up by name. If the table already exists, only
        /// TableMultiResourceAssignments and ApplicationUserPreferences act: they refresh the
        /// instance already stored on that table, not this one.
        /// </summary>
        public void PopulateTable(DataSet ds)
        {
            DataTable dt = GetEmptyTable();
            
            if (!ds.Tables.Contains(dt.TableName))
            {                
                ds.Tables.Add(dt);
                dt.ExtendedProperties.Add(this.GetType(), this);                            
                Refresh(ds);                                
            }
            else {
				// Bug#200600
                // Here we are updating the reference to the table in case it is changed.
                if (this is Scheduling.TableMultiResourceAssignments)
                {
                    if (((DataTable)ds.Tables[this.GetTableName()]).ExtendedProperties[this.GetType()] != null)
                        ((Scheduling.TableMultiResourceAssignments)ds.Tables[this.GetTableName()].ExtendedProperties[this.GetType()]).Refresh(ds);
                }
                else if (this is Scheduling.ApplicationUserPreferences)
                {
                    if (((DataTable)ds.Tables[this.GetTableName()]).ExtendedProperties[this.GetType()] != null)
                        ((Scheduling.ApplicationUserPreferences)ds.Tables[this.GetTableName()].ExtendedProperties[this.GetType()]).Refresh(ds);
                }
            }
        }

        /// <summary>
        /// Text markers are converted first, then the last view object found on each table is
        /// refreshed, so each table triggers at most one Refresh.
        /// </summary>
        public static void RefreshViews(DataSet ds)
        {            
            foreach (DataTable dt in ds.Tables)
            {
                if (dt.ExtendedProperties.Count > 0)
                {
                    CustomViewFactory.FixExtendedProperties(dt.ExtendedProperties);
                    DSCustomView cv = null;
                    foreach (object obj in dt.ExtendedProperties.Values)
                    {
                        if (obj is DSCustomView)
                        {
                            cv = (DSCustomView)obj;
                        }
                    }
                    if (cv != null)
                    {
                        cv.Refresh(ds);
                    }
                }
            }
        }

        /// <summary>
        /// Yields "DSCustomView+" plus the full type name from object.ToString, which is the text
        /// FixExtendedProperties parses back into a type.
        /// </summary>
        public override string ToString()
        {
            return "DSCustomView+" +  base.ToString();
        }
    }    
}
