/*
 * Builds a table of the modality schedules in the current user's modality schedule group, joined
 * to each modality's active flag and description. The rows come from the modality schedule group
 * and modality datasets held by ProcedureCodePickerCtr. The result is cached in static fields
 * shared by all instances. The cache is reused while the user's group is unchanged and the latest
 * change time of the modality, schedule group and application user lookup tables stays the same.
 */
using System;
using System.Data;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet
{
    public class TableUsersModalityStudyMap : DSCustomView
    {
        /// <summary>
        /// Process-wide cache holding the last built table copy, the change time it was built for
        /// and the user group it belongs to. PrevUserGroup starts at decimal.MinValue, so the first
        /// Refresh always rebuilds.
        /// </summary>
        private static DataTable CachedDt = null;
        private static DateTime CachedDtChangeDate = DateTime.MinValue;
        private static decimal PrevUserGroup = decimal.MinValue;

        #region DataSet Methods

        public override string GetDataSetName()
        {
            return DSDetails.applicationUser.DataSetName;
        }

        public override DataTable GetEmptyTable()
        {
            DataTable tbl = new DataTable();
            tbl.TableName = GetTableName();

            // MODALITY_SCHEDULE_KEY is the primary key, so LoadDataRow updates an existing row
            // with the same key instead of adding a duplicate. The column order here must match
            // the value order in Refresh.
            tbl.PrimaryKey = new DataColumn[] { tbl.Columns.Add(DSDetails.ModalityScheduleGroup.MODALITY_SCHEDULE.MODALITY_SCHEDULE_KEYColumn.ColumnName, typeof(decimal)) };

            DataColumn col = tbl.Columns.Add(DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName, typeof(decimal));
            col.ReadOnly = true;

            tbl.Columns.Add(DSDetails.ModalityScheduleGroup.MODALITY_SCHEDULE.SPS_CODE_KEYColumn.ColumnName, typeof(decimal));

            col.ReadOnly = true;
            col = tbl.Columns.Add(DSDetails.Modality.MODALITY.ACTIVEColumn.ColumnName, typeof(string));
            col.ReadOnly = true;
            col = tbl.Columns.Add(DSDetails.Modality.MODALITY.DESCRIPTIONColumn.ColumnName, typeof(string));
            col.ReadOnly = true;

            return tbl;
        }

        public override string GetTableName()
        {
            return "ModalityStudyMap";
        }

        public override void Refresh(DataSet ds)
        {
            DataTable retVal = ds.Tables[GetTableName()];

            //Checking if this similar request is being made again.
            DateTime lastChangeDateTime = LastChangeDateTime();
            // On a cache hit, a table that already has rows is left as it is, and an empty one
            // gets the cached copy merged in. Neither case reads the lookup datasets.
            if (lastChangeDateTime.CompareTo(TableUsersModalityStudyMap.CachedDtChangeDate) == 0 &&
                TableUsersModalityStudyMap.CachedDt != null)
            {
                if (retVal.Rows.Count > 0)
                {
                    return;
                }
                else
                {
                    retVal.Clear();
                    retVal.Merge(CachedDt);
                    return;
                }
            }

            if (retVal.Rows.Count > 0)
            {
                retVal.Clear();
            }

            Modality.MODALITYRow mod = null;
            ProcedureCodePickerCtr.LookupTables_Load();   // the picker's lookups, read below, load on first use (as the SPS summary loads them)
            Modality modalityTable = ProcedureCodePickerCtr.mModality;
            decimal userGrp = UserContext.getInstance().ModalityScheduleGroupKey;

            // Selects the group's schedules sorted by MODALITY_KEY, so rows of one modality come
            // together and the modality lookup below runs once per modality. For example, modality
            // keys 3, 3, 7 need only two lookups.
            foreach (ModalityScheduleGroup.MODALITY_SCHEDULERow row in ProcedureCodePickerCtr.mModalityScheduleGroup.MODALITY_SCHEDULE.Select(
                                                    DSDetails.ModalityScheduleGroup.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName + " = " + userGrp, DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName))
            {
                //Caching the modality row
                if (mod == null || mod.MODALITY_KEY != row.MODALITY_KEY)
                {
                    mod = modalityTable.MODALITY.FindByMODALITY_KEY(row.MODALITY_KEY);
                }

                try
                {

                    // Schedules whose modality is not found in the modality table are skipped.
                    if (mod != null)
                    {
                        retVal.BeginLoadData();
                        retVal.LoadDataRow(new object[] { row.MODALITY_SCHEDULE_KEY, row.MODALITY_KEY, row.SPS_CODE_KEY, mod.ACTIVE, mod.DESCRIPTION }, false);
                        retVal.EndLoadData();
                    }
                }
                catch
                {
                    throw;
                }
            }

            retVal.AcceptChanges();

            // A copy is cached so that later changes to the caller's table do not reach it. The
            // change time is stored both here and on RISDataStore.
            CachedDt = retVal.Copy();
            CachedDtChangeDate = lastChangeDateTime;
            RISDataStore.getInstance().lastUpdatedForTableUsersModalityStudyMap = lastChangeDateTime;
            PrevUserGroup = userGrp;
        }

        /// <summary>
        /// When the user's group differs from the cached one, this returns the current time, so the
        /// cache check in Refresh fails and the table is rebuilt. Otherwise it returns the latest
        /// of the three lookup tables' update times; for example, ticks of 100, 250 and 180 give
        /// 250.
        /// </summary>
        private DateTime LastChangeDateTime()
        {
            decimal userGrp = UserContext.getInstance().ModalityScheduleGroupKey;

            if (userGrp != PrevUserGroup)
            {
                return DateTime.Now;
            }
            else
            {
                return new DateTime(Math.Max(
                                        Math.Max(
                                                    RISDataStore.getInstance().getLookupTableLastUpdated(DSDetails.Modality.DataSetName, true).Ticks,
                                                    RISDataStore.getInstance().getLookupTableLastUpdated(DSDetails.ModalityScheduleGroup.DataSetName, true).Ticks
                                                ),
                                                RISDataStore.getInstance().getLookupTableLastUpdated(DSDetails.applicationUser.DataSetName, true).Ticks));
            }
        }

        public override void Sync(DataSet ds)
        {
            
        }
        #endregion DataSet Methods
    }
}
