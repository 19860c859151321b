using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ProcedureCodePicker
{
    /// <summary>
    /// Converts between the scheduling dataset (REQUESTED_PROCEDURE, SPS, SPS_ITEM) and the
    /// picker's OrderSelection and Series tables. Populate builds the picker view, and MergeChanges
    /// writes picker edits back into the same dataset.
    /// </summary>
    public class PickerDataConverter
    {
        /// <summary>
        /// Returns data to populate the ProcedureCodePicker internal dataset data.
        /// </summary>
        /// <param name="spsDetail"></param>
        /// <param name="protocolOrgStructure"></param>
        /// <returns></returns>
        public static InternalPickerData Populate(SPSDetail spsDetail, Dictionary<string, decimal> protocolOrgStructure)
        {
            // Each non-deleted SPS_ITEM produces one OrderSelection row. Each SPS with no live
            // item also gets a row, so schedule steps without procedures still show up in the
            // grid.
            InternalPickerData data = new InternalPickerData();
            // This collects the SPS ids that own at least one live item. The second pass builds
            // its exclusion filter from this list.
            List<decimal> lstSpsid = new List<decimal>();

            // Loop through the SPS items
            foreach (SPSDetail.SPS_ITEMRow item in spsDetail.SPS_ITEM.Rows)
            {

                // Deleted rows throw when their current values are read, so they have to be
                // skipped before any column access.
                if (item.RowState != DataRowState.Deleted)
                {

                    InternalPickerData.OrderSelectionRow r = data.OrderSelection.NewOrderSelectionRow();
                    r.PROCEDURE_CODE_KEY = item.PROCEDURE_CODE_KEY;
                    // FindBySPS_ID returns null for an id that is not in the SPS table. Every live
                    // item is assumed to point at an existing SPS row, or this line throws.
                    r.SPS_CODE_KEY = spsDetail.SPS.FindBySPS_ID(item.SPS_ID).SPS_CODE_KEY;

                    // The check keeps each SPS id in the list once, even when one SPS holds
                    // several items.
                    if (!lstSpsid.Contains(item.SPS_ID))
                    {
                        lstSpsid.Add(item.SPS_ID);
                    }

                    SPSDetail.SPSRow  sps = spsDetail.SPS.FindBySPS_ID(item.SPS_ID);
                 
                    // F1Bugzilla441 May.11.2009 - Adding the series_Sequence_id field to the Ordered selections  
                    if (sps.IsSERIES_SEQUENCE_IDNull())
                    {
                        // A value of -1 stands for "no series sequence". MakeSureSpsItemExists
                        // treats -1 as a null SERIES_SEQUENCE_ID, so the two places must use the
                        // same value.
                        r.SERIES_SEQ_ID = -1;
                    }
                    else
                    {
                        r.SERIES_SEQ_ID = sps.SERIES_SEQUENCE_ID;
                    }

                    // This assumes the SPS's REQUESTED_PROCEDURE_ID resolves to a row. If the
                    // lookup returns null, this line throws.
                    r.RP_CODE_KEY = spsDetail.REQUESTED_PROCEDURE.FindByREQUESTED_PROCEDURE_ID(spsDetail.SPS.FindBySPS_ID(item.SPS_ID).REQUESTED_PROCEDURE_ID).RP_CODE_KEY;
                    decimal? laterality = null;
                    if (!item.IsLATERALITY_KEYNull())
                    {
                        laterality = item.LATERALITY_KEY;
                        r.LATERALITY_KEY = item.LATERALITY_KEY;
                    }

                    if (!sps.IsPROTOCOL_KEYNull())
                    {
                        r.PROTOCOL_KEY = sps.PROTOCOL_KEY;
                    }

                    data.OrderSelection.AddOrderSelectionRow(r);

                    // The plan entry is registered after the selection row is added. It is keyed
                    // by RP code, SPS code, procedure code and laterality.
                    data.MakeSureItExistsInPlan(r.RP_CODE_KEY, r.SPS_CODE_KEY, r.PROCEDURE_CODE_KEY, laterality);

                    SPSDetail.REQUESTED_PROCEDURERow rpRow = spsDetail.REQUESTED_PROCEDURE.FindByREQUESTED_PROCEDURE_ID(spsDetail.SPS.FindBySPS_ID(item.SPS_ID).REQUESTED_PROCEDURE_ID);
                    if (!rpRow.IsSTUDY_SERIES_KEYNull())
                    {
                        decimal seriesKey = rpRow.STUDY_SERIES_KEY;
                        // LoadDataRow with AcceptChanges set to true either updates a row whose
                        // primary key matches or adds a new one. Because of that, repeated series
                        // keys collapse to a single row, provided the Series table keys on its
                        // first column.
                        data.Series.LoadDataRow(new object[] { seriesKey }, true);
                    }
                    
                    // F1Bugs # 143759/146104 - setting the drDisplayItem("ORG_STRUCTURE") associated with the protocol key
                   string key = sps.SPS_ID.ToString();

                   // The protocolOrgStructure dictionary is keyed by the SPS_ID as a string, not
                   // by protocol key. A null dictionary just leaves ORG_STRUCTURE unset.
                   if(protocolOrgStructure != null && protocolOrgStructure.ContainsKey(key))
                   {
                      r.ORG_STRUCTURE = protocolOrgStructure[key];
                   }
                } // end if not deleted
            }  // end for each SPItem in Details

            // F1 Bug# 178991
            // As of now, there is no function in the incomingCodeExtract in the 
            //                             Datamanagement infrastructure that will update the SPS_ITEM table 
            // To work around this data manangement issue with the data sent in the [Orders to Group - new order] messages, 
            // when the code tries to update scheduling records for a modality that has been set to have no series
            // ( which has rows in the PS and SPS tables linking to null STUDY_SERIES_KEY's), having a presence in the PS and SPS tables),
            // following queries build the Order Selection tables (which are used to populate the scheduling grid from the plan data tables in F1).
            // Long term fix would be to NOT update the series_Sequence_id field in ( PS and SPS tables ), when the  
            //                             Datamanagement infrastructure is updating the series_Sequence_id in processing the [Orders to Group - new order] messages.

            // Build a filter for the SPS rows that have no SPS items
            string filter = "SPS_ID not in (";
            // An empty list yields an empty filter. Select("") returns every SPS row, which is
            // correct here because no SPS has items. The filter "SPS_ID not in ()" would instead
            // fail to parse.
            if (lstSpsid.Count > 0)
            {
                foreach (decimal spsId in lstSpsid)
                {
                    filter = filter + spsId;
                    filter += ",";
                }
                // This drops the trailing comma. For example, ids 5 and 7 give "SPS_ID not in
                // (5,7)".
                filter = filter.Substring(0, filter.Length - 1) + ")";
            }
            else
            {
                filter = "";
            }

            //Query the dataset spsDetails and loop thru each SPS without SPS Items
            foreach (SPSDetail.SPSRow sps in spsDetail.SPS.Select(filter))
            {
                // Select with a filter returns only current-version rows, so deleted SPS rows are
                // never visited here.
                InternalPickerData.OrderSelectionRow r = data.OrderSelection.NewOrderSelectionRow();

                // The fixed procedure code 999999999 marks a selection row for a step that has no
                // procedure item.
                r.PROCEDURE_CODE_KEY = InternalPickerData.NoProcedure;

                if (sps.IsSERIES_SEQUENCE_IDNull())
                {
                    r.SERIES_SEQ_ID = -1;
                }
                else
                {
                    r.SERIES_SEQ_ID = sps.SERIES_SEQUENCE_ID;
                }

                r.SPS_CODE_KEY = sps.SPS_CODE_KEY;
                SPSDetail.REQUESTED_PROCEDURERow rpRow = spsDetail.REQUESTED_PROCEDURE.FindByREQUESTED_PROCEDURE_ID(sps.REQUESTED_PROCEDURE_ID);
                r.RP_CODE_KEY = rpRow.RP_CODE_KEY;

                data.OrderSelection.AddOrderSelectionRow(r);

                decimal? laterality = null;
                // The row was just created and LATERALITY_KEY was never set, so laterality stays
                // null unless the column has a default value.
                if (!r.IsLATERALITY_KEYNull())
                {
                    laterality = r.LATERALITY_KEY;
                }

                if (!sps.IsPROTOCOL_KEYNull())
                {
                    r.PROTOCOL_KEY = sps.PROTOCOL_KEY;
                }

                data.MakeSureItExistsInPlan(r.RP_CODE_KEY, r.SPS_CODE_KEY, r.PROCEDURE_CODE_KEY, laterality);

                if (!rpRow.IsSTUDY_SERIES_KEYNull())
                {
                    decimal seriesKey = rpRow.STUDY_SERIES_KEY;
                    data.Series.LoadDataRow(new object[] { seriesKey }, true);
                } 
                // F1Bugs # 143759/146104 - setting the drDisplayItem("ORG_STRUCTURE") associated with the protocol key
               string key = sps.SPS_ID.ToString();

               if (protocolOrgStructure != null && protocolOrgStructure.ContainsKey(key))
               {
                   r.ORG_STRUCTURE = protocolOrgStructure[key];
               }
            }
            // Accepting changes makes every row Unchanged. Later edits by the user can then be
            // told apart through RowState.
            data.AcceptChanges();

            return data;
        }

        /// <summary>
        /// Updates the original details with the changes made in data.
        /// </summary>
        /// <param name="origDetails"></param>
        /// <param name="data"></param>
        public static void MergeChanges(SPSDetail origDetails, InternalPickerData data)
        {

            // First, remove deletes
            // Then add edits
            // Then, finally, add inserts. Be careful when inserts are the same as other inserts.
            // Capture the counts of the specific procedures.  We'll truncate down to this after
            // we add.  This is necessary, in case inserts are the same.

            //There exits a Modification Workflow Orphan bug in ROOM. That is, as additions and deletions of 
            //exam orders ocurr in a modality's  plan (MP) tab), the code needs to delete leftover SPS's if no details of the 
            // SPS exist and remove leftover RP's if no SPS's of the RP exist
            Dictionary<decimal, int> spsDetailIds = new Dictionary<decimal, int>();

            // This records each live SPS's item count before the merge. After the merge the counts
            // are compared again, and any SPS whose count changed has its duration recalculated.
            foreach (SPSDetail.SPSRow sps in origDetails.SPS.Rows)
            {
                if (sps.RowState != DataRowState.Deleted)
                {
                    spsDetailIds[sps.SPS_ID] = origDetails.SPS_ITEM.Select(origDetails.SPS_ITEM.SPS_IDColumn.ColumnName + " = " + sps.SPS_ID).Length;
                }
            }

            // These static lists are shared state. They are cleared on every merge so that each
            // one holds only the non-series RP and SPS codes added by this merge.
            ProcedureCodeEdit.lstAddedNonSeriesRP.Clear();
            ProcedureCodeEdit.lstAddedNonSeriesSPS.Clear();

            foreach (InternalPickerData.OrderSelectionRow r in data.OrderSelection.Rows)
            {
                if (r.RowState == DataRowState.Deleted)
                    continue;

                decimal? laterality = r.IsLATERALITY_KEYNull() ? (decimal?)null : r.LATERALITY_KEY;
                decimal? protocol = r.IsPROTOCOL_KEYNull() ? (decimal?)null : r.PROTOCOL_KEY;

                // Using the internalPickerData, use the hidden attributes (LATERALITY_KEY,
                // PROCEDURE_PLAN_ID, RP_PLAN_ID to populate new plans that don't have any
                // existing PK's.

                int toIndex = data.Count(r.RP_CODE_KEY, r.SPS_CODE_KEY, r.PROCEDURE_CODE_KEY, laterality, r.SERIES_SEQ_ID);

                MakeSureRpSpsItemExists(origDetails, r.RP_CODE_KEY, r.SPS_CODE_KEY,
                    r.PROCEDURE_CODE_KEY, laterality, protocol, data.Series, r.SERIES_SEQ_ID, toIndex);
            }

            // The order matters here. Items are removed first so that emptied SPS rows can be
            // found, and empty SPS rows are removed before their RPs are checked for orphans.
            RemoveProceduresThatAreNoLongerSelected(origDetails, data);
            RemoveSPSsThatHaveNoItems(origDetails);
            RemoveRPsThatHaveNoSPSs(origDetails);

            ////////////////////////////////////////////////
            // Update the sps descriptions and durations based on the SPS Items.
            //////////////////////////////////////////////////
            // This is where the group durations and times are calculated.

            int spsEstimatedDuration = 0;
            // -1 means "no previous timed step". It resets the chaining whenever a step has no
            // modality or no start time.
            decimal prevModalityKey = -1;
            DateTime prevEndTime = DateTime.MinValue;
            bool sameModality = false;
            //As a work around to WF2-50432
            //We need a new sort to sort SPS timed rows based on the start time first. Since UI needs the row
            //ids to be in the order of their start times.
            // Below we get the list of spsDetails ordered by start time for procedure ids which start time is not null
            SPSDetail.SPSRow[] spsDetailTimed = origDetails.SPS.Cast<SPSDetail.SPSRow>()
            .Where(s => s.RowState != DataRowState.Deleted && s.RowState != DataRowState.Deleted && !s.IsSTART_DATETIMENull())
            .OrderBy(s => s.START_DATETIME).ToArray();
            SPSDetail.SPSRow[] spsDetailNonTimed = origDetails.SPS.Cast<SPSDetail.SPSRow>()
            .Where(s => s.RowState != DataRowState.Deleted && s.RowState != DataRowState.Deleted && s.IsSTART_DATETIMENull()).ToArray();

            // Timed steps are grouped by modality, keeping start-time order within each group.
            // Steps without a start time form one last group. The prev* state runs across group
            // boundaries, but the modality comparison still breaks the chain where the modality
            // changes.
            List<SPSDetail.SPSRow[]> groupSpsDetails = spsDetailTimed.GroupBy(r => r["MODALITY_KEY"])
                .Select(newGroup => newGroup.ToArray()).ToList();

            groupSpsDetails.Add(spsDetailNonTimed);

            foreach (SPSDetail.SPSRow[] spsArray in groupSpsDetails)
            {
                foreach (SPSDetail.SPSRow sps in spsArray)
                {

                    // Since the above loop deletes all the SPSDetailsRow's all the time, there could be some SPSRow's with no 'SPSDetailsRow's.
                    // Such SPSRow's need to deleted, this is taken care in the same RemoveSPSsThatHaveNoItems().
                    // But because of stale records in the delete case, sometimes the SPSRow's without an SPSDetailRow don't get deleted.
                    // To handle such cases - as a workaround,
                    // when user modifies the same deleted record with different non null SPSDetail Procedure code,
                    // do not update the descrption or anything, becasue the record would still be in the processing.

                    if (sps.RowState == DataRowState.Deleted)
                        continue;

                    bool modifiedDuringEdit = false;

                    // SPS rows created during this merge have no baseline count, so they are never
                    // marked modifiedDuringEdit. They are recalculated only through the
                    // zero-duration rule.
                    if (spsDetailIds.ContainsKey(sps.SPS_ID))
                    {

                        if (spsDetailIds[sps.SPS_ID] != origDetails.SPS_ITEM.Select(origDetails.SPS_ITEM.SPS_IDColumn.ColumnName + " = " + sps.SPS_ID).Length)
                        {
                            modifiedDuringEdit = true;
                        }

                    }

                    if (!sps.IsMODALITY_KEYNull() && !sps.IsSTART_DATETIMENull())
                    {
                        sameModality = sps.MODALITY_KEY == prevModalityKey;
                        prevModalityKey = sps.MODALITY_KEY;
                        // A step continues the previous one only if it has the same modality and
                        // starts exactly where the previous step ends. For example, a step at
                        // 10:00 lasting 30 minutes chains with a step starting at 10:30, but not
                        // with one at 10:31.
                        sameModality = sameModality && prevEndTime.Equals(sps.START_DATETIME); // If the start date/time (within modality) of 'this' procedure is not equal to the end date/time of prev, then start a new sps
                        // The decimal DURATION is cast to int, so fractional minutes are
                        // truncated. This also throws if DURATION is null on a timed row.
                        prevEndTime = sps.START_DATETIME.AddMinutes((double)(int)sps.DURATION);
                    }
                    else
                    {
                        prevModalityKey = -1;
                        prevEndTime = DateTime.MinValue;
                        sameModality = false;
                    }

                    //As a work around to F1 Bug#140336, the check '|| modifiedDuringEdit' will update the duration based 
                    //on SPSDetails even if the duration is non-zero. This problem occurs because developer removed the creation 
                    //of SPS row for each individual procedure and created only one SPS row in ROOMController.BuildDataSet()
                    //method and populated SPSDetails from orderSelectionData in F1 side. When the procedure id will be used 
                    //as a key to store procedure specific addl times/duration, state, outcome etc. and user wants to modify one 
                    // the record, then 
                    //it will override the duration of all the other sps with the same procedure id.

                    if ((sps.IsDURATIONNull() || sps.DURATION == decimal.Zero) || modifiedDuringEdit)
                    {
                        // With a series, the description lookup is keyed by the series sequence id
                        // as a string. Without one, it is keyed by the requested procedure id.
                        if (!sps.IsSERIES_SEQUENCE_IDNull())
                        {
                            ProcedureCodePickerCtr.UpdateDescriptionAndDuration(origDetails,
                                sps.SPS_CODE_KEY, sps.SERIES_SEQUENCE_ID.ToString(), sameModality, ref spsEstimatedDuration);
                        }
                        else
                        {
                            ProcedureCodePickerCtr.UpdateDescriptionAndDuration(origDetails,
                                sps.SPS_CODE_KEY, sps.REQUESTED_PROCEDURE_ID, sameModality, ref spsEstimatedDuration);
                        }
                    }
                }


            }

        }

        /// <summary>
        /// Two null lateralities count as equal. A null never matches a value.
        /// </summary>
        private static bool SameLaterality(SPSDetail.SPS_ITEMRow itemRow, InternalPickerData.OrderSelectionRow drSelection)
        {
            if (itemRow.IsLATERALITY_KEYNull() && drSelection.IsLATERALITY_KEYNull())
            {
                return true;
            }
            else if (!itemRow.IsLATERALITY_KEYNull() && !drSelection.IsLATERALITY_KEYNull() && itemRow.LATERALITY_KEY.Equals(drSelection.LATERALITY_KEY))
            {
                return true;
            }
            return false;
        }


        private static void RemoveProceduresThatAreNoLongerSelected(SPSDetail origDetails, InternalPickerData selectedItems)
        {

            List<SPSDetail.SPS_ITEMRow> toDelete = new List<SPSDetail.SPS_ITEMRow>();

            foreach (SPSDetail.SPS_ITEMRow origRow in origDetails.SPS_ITEM.Rows)
            {

                if (origRow.RowState == DataRowState.Deleted)
                    continue;


                bool isItemStillSelected = false;
                foreach (InternalPickerData.OrderSelectionRow rowSelected in selectedItems.OrderSelection.Rows)
                {
                    if (rowSelected.RowState == DataRowState.Deleted)
                        continue;
                   

                    // An item stays only if some live selection matches it on procedure code,
                    // laterality, SPS code and RP code. When the picker has series, it must also
                    // match on series.
                    if (origRow.PROCEDURE_CODE_KEY.Equals(rowSelected.PROCEDURE_CODE_KEY) &&
                        SameLaterality(origRow, rowSelected))
                    {
                        if( origRow.SPSRow.SPS_CODE_KEY.Equals(rowSelected.SPS_CODE_KEY) )
                        {
                            if( origRow.SPSRow.REQUESTED_PROCEDURERow.RP_CODE_KEY.Equals(rowSelected.RP_CODE_KEY) )
                            {
                                // Only the first Series row is compared. With several series
                                // loaded, items in the other series are not treated as selected.
                                if (selectedItems.Series.Rows.Count > 0)
                                {
                                    if (!origRow.SPSRow.REQUESTED_PROCEDURERow.IsSTUDY_SERIES_KEYNull())
                                    {
                                        if (origRow.SPSRow.REQUESTED_PROCEDURERow.STUDY_SERIES_KEY.Equals(selectedItems.Series[0][selectedItems.Series.SERIES_KEYColumn.ColumnName])) //returns object
                                        {
                                            isItemStillSelected = true;
                                        }

                                    }
                                    //F1Bugzilla441 May.11.2009 - If it has no seriesSequenceID then isItemStillSelected.
                                    else if (origRow.SPSRow.IsSERIES_SEQUENCE_IDNull())
                                    {
                                        isItemStillSelected = true;
                                    }
                                }
                                else
                                {
                                    isItemStillSelected = true;
                                }
                            }
                        }

                    }
                }

                if (!isItemStillSelected)
                {
                    //After the SPS is deleted, aka No longer selected. Make sure that the plan data for that
                    //procedure in the SPS_ITEM_EXTRA should be clean
                    foreach (DataRow dr in origRow.GetSPS_ITEM_EXTRARows())
                    {
                        dr.Delete();
                    }

                    toDelete.Add(origRow);
                }
            }

            //Deleting the rows from SPS_ITEM
            //Cannot do this directly because in the above loop, we loop through this collection
            foreach (DataRow row in toDelete)
            {
                row.Delete();
            }


        }

        private static void RemoveSPSsThatHaveNoItems(SPSDetail origDetails)
        {
            List<DataRow> toDelete = new List<DataRow>();//Cannot Delete the rows in the below foreach 
            //Cannot do this directly because in the below loop, we loop through this collection.

            foreach (SPSDetail.SPSRow sps in origDetails.SPS.Rows)
            {
                if (sps.RowState != DataRowState.Deleted)
                {
                    DataRow[] rows = origDetails.SPS_ITEM.Select(origDetails.SPS_ITEM.SPS_IDColumn.ColumnName + " = " + sps.SPS_ID);
                    // Select skips deleted rows, so an SPS whose items were all deleted counts as
                    // empty.
                    if (rows == null || rows.Length == 0)
                    {
                        toDelete.Add(sps);
                    }
                }
            }

            //Find the SPSRows to delete, remove the SPS_PERSON_REFERENCEs to those SPSRows,
            //then remove the SPSRows
            foreach (DataRow item in toDelete)
            {
                if (item is SPSDetail.SPSRow)
                {
                    SPSDetail.SPSRow sps = (SPSDetail.SPSRow)item;

                    // Person references and SPS_X_PPS links are deleted before their SPS row, so
                    // no child rows are left under a deleted parent.
                    foreach (DataRow spr in sps.GetSPS_PERSON_REFERENCERows())
                    {
                        spr.Delete();
                    }
                    foreach (DataRow spp in sps.GetSPS_X_PPSRows())
                    {
                        spp.Delete();
                    }
                }
                item.Delete();
            }
        }

        private static void RemoveRPsThatHaveNoSPSs(SPSDetail origDetails)
        {
            List<DataRow> toDelete = new List<DataRow>();

            foreach (SPSDetail.REQUESTED_PROCEDURERow rp in origDetails.REQUESTED_PROCEDURE.Rows)
            {
                if (rp.RowState != DataRowState.Deleted)
                {
                    DataRow[] sps = origDetails.SPS.Select(origDetails.SPS.REQUESTED_PROCEDURE_IDColumn.ColumnName + " = " + rp.REQUESTED_PROCEDURE_ID);
                    if (sps == null || sps.Length == 0)
                    {
                        toDelete.Add(rp);
                    }
                }
            }

            foreach (DataRow rp in toDelete)
            {
                // Delete the RP
                rp.Delete();
            }
        }

        /// <summary>
        /// Synchronize the details object with the selectionitem so that it
        /// has the corresponding REQUESTED_PROCEDURE and SPS and SPS_ITEM rows
        /// 
        /// </summary>
        /// <param name="sps"></param>
        /// <param name="rpCodeKey"></param>
        /// <param name="spsCodeKey"></param>
        /// <param name="itemKey"></param>
        /// <param name="lateralityKey"></param>
        /// <param name="protocolKey"></param>
        /// <param name="seriesDataTable"></param>
        /// <param name="series_seq_id"></param>
        /// <param name="identicalRowsCount"></param>
        private static void MakeSureRpSpsItemExists(SPSDetail sps,
            decimal rpCodeKey, decimal spsCodeKey, decimal itemKey,
            decimal? lateralityKey, decimal? protocolKey,
            InternalPickerData.SeriesDataTable seriesDataTable,
            decimal series_seq_id, int identicalRowsCount)
        {
            DataRow[] rows = null;
            // An empty Series table means the whole picker has no series, so only RPs with a null
            // series key can match.
            if (seriesDataTable.Rows.Count == 0) // This procedure does not have a series.
            {
                rows = sps.REQUESTED_PROCEDURE.Select(sps.REQUESTED_PROCEDURE.RP_CODE_KEYColumn.ColumnName + " = " + rpCodeKey +
                    " and " + sps.REQUESTED_PROCEDURE.STUDY_SERIES_KEYColumn.ColumnName + " is null"); // find the corresponding RP in the mock repo
            }
            else
            {
                rows = sps.REQUESTED_PROCEDURE.Select(sps.REQUESTED_PROCEDURE.RP_CODE_KEYColumn.ColumnName + " = " + rpCodeKey +
                    " and " + sps.REQUESTED_PROCEDURE.STUDY_SERIES_KEYColumn.ColumnName + " = " + seriesDataTable.Rows[0][seriesDataTable.SERIES_KEYColumn.ColumnName].ToString()); // find the corresponding RP in the mock repo

                // F1Bugzilla481 Procedures which have no series are not getting populated in the scheduling grid
                // Querying the sps repository and testing the procedure code alone (as the series shouldn't be a factor here), if we find a row. 
                if (rows.Length == 0 && series_seq_id < 0)   // decimal.Zero is a valid series_seq_id
                {
                    rows = sps.REQUESTED_PROCEDURE.Select(sps.REQUESTED_PROCEDURE.RP_CODE_KEYColumn.ColumnName + " = " + rpCodeKey +
                            " and " + sps.REQUESTED_PROCEDURE.STUDY_SERIES_KEYColumn.ColumnName + " is null"); // find the corresponding RP in the mock repo
                }
            }

            SPSDetail.REQUESTED_PROCEDURERow rp = null;
            if (rows == null || rows.Length == 0) // the rp doesnt exist yet in our list, so add it
            {
                rp = sps.REQUESTED_PROCEDURE.NewREQUESTED_PROCEDURERow();
                rp.RP_CODE_KEY = rpCodeKey;
                // A new RP gets the picker's series key only when the sequence id is not negative.
                // Otherwise it is created without a series and its codes are recorded in the
                // static non-series lists.
                if (seriesDataTable.Rows.Count != 0 && series_seq_id >= 0)  // Bug Fix F1#98038 - When adding a new procedure with no series to an existing modality with series, the series key assigned was that of the last series
                {
                    rp.STUDY_SERIES_KEY = (decimal)seriesDataTable.Rows[0][seriesDataTable.SERIES_KEYColumn.ColumnName];
                }
                else //special case
                {
                    // When a schedulable modality that has series gets a procedure that has no requested procedure,
                    // create a requested procedure with a null modality series ID.
                    // This creates an issue is the way the REQUESTED_PROCEDURE.STUDY_SERIES_KEY column is processed.
                    // CoreInfrastructure (and WG) gets this mw2 ModalityWorklistWGPerformedProcedure mw2 message and 
                    // sends a status inquiry with the modality key, requested proc eureid, AND studyserieskey when looking for a requested procedure.
                   
                    // Here - when the before image is not known, the code doesnt know what the requested procedure Id is. So to catch and stop the spool of 
                    // the update error log messages - Mar.14.2009
                    ProcedureCodeEdit.lstAddedNonSeriesRP.Add(rpCodeKey);
                    ProcedureCodeEdit.lstAddedNonSeriesSPS.Add(spsCodeKey);
                 }
                sps.REQUESTED_PROCEDURE.AddREQUESTED_PROCEDURERow(rp);
            }
            else
            {
                // When several RPs match, the first one returned by Select is used.
                rp = (SPSDetail.REQUESTED_PROCEDURERow)rows[0];
            }

            MakeSureSpsItemExists(sps, rp.REQUESTED_PROCEDURE_ID,
                spsCodeKey, itemKey, lateralityKey, protocolKey, series_seq_id, identicalRowsCount);
        }

        private static void MakeSureSpsItemExists(SPSDetail sps,
            decimal rp_id, decimal spsCodeKey, decimal itemKey,
            decimal? lateralityKey, decimal? protocolKey, decimal study_seq_id, int identicalRowsCount)
        {
            DataRow[] rows = null;

            // -1 is the Populate marker for a null series sequence. It is matched with "is null",
            // because "= -1" would find nothing.
            if (study_seq_id != -1)
            {
                rows = sps.SPS.Select(sps.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + spsCodeKey + 
                    " AND " + sps.SPS.REQUESTED_PROCEDURE_IDColumn.ColumnName + " = " + rp_id + " AND " + 
                    sps.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " = " + study_seq_id);
            }
            else
            {
                // F1Bugzilla528 - extending the above condition for the case where the plan data for procedures and the procedure
                // data have to update the repository for procedures with no series - null SERIES_SEQUENCE_ID
                // Sample calls is "... add [update] SPS set DURATION = @DURATION, PROTOCOL_KEY = @PROTOCOL_KEY, INSTRUCTION = @INSTRUCTION 
                // where SPS_CODE_KEY = @SPS_CODE_KEY and REQUESTED_PROCEDURE_ID = @REQUESTED_PROCEDURE_ID and SERIES_SEQUENCE_ID is null"
                rows = sps.SPS.Select(sps.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + spsCodeKey + 
                    " AND " + sps.SPS.REQUESTED_PROCEDURE_IDColumn.ColumnName + " = " + rp_id + " AND " + 
                    sps.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " is null"); // F1Bugzilla528- extending it for null case
            }
            SPSDetail.SPSRow spsRow = null;
            if (rows == null || rows.Length == 0) // the sps record for this modality doesnt exist, so create a new record
            {
                spsRow = sps.SPS.NewSPSRow();
                // A new step is attributed to the current user. It starts with zero duration and
                // an empty description, which makes the recalculation in MergeChanges fill both
                // in.
                spsRow.SCHEDULED_BY_RESOURCE_ID_KEY = UserContext.getInstance().resourceID_key;
                spsRow.SPS_CODE_KEY = spsCodeKey;
                spsRow.DURATION = 0;
                if (protocolKey.HasValue)
                {
                    spsRow.PROTOCOL_KEY = protocolKey.Value;
                }
                if (study_seq_id != -1)
                {
                    spsRow.SERIES_SEQUENCE_ID = study_seq_id;
                }

                spsRow.DESCRIPTION = "";
                spsRow.REQUESTED_PROCEDURE_ID = rp_id;
                sps.SPS.AddSPSRow(spsRow);
            }
            else
            {
                spsRow = (SPSDetail.SPSRow)rows[0];
                if (protocolKey.HasValue)
                {
                    spsRow.PROTOCOL_KEY = protocolKey.Value;
                }
                else
                {
                    // For an existing step, the protocol always follows the selection, and a
                    // selection without a protocol clears it.
                    spsRow.SetPROTOCOL_KEYNull();
                }
            }

            MakeSureItemExists(sps, spsRow.SPS_ID, itemKey, lateralityKey, identicalRowsCount);
        }

        private static bool MakeSureItemExists(SPSDetail sps,
            decimal sps_id, decimal itemKey, decimal? lateralityKey, int identicalRowsCount)
        {
            string lateralityCondition = string.Empty;
            if (lateralityKey.HasValue)
            {
                // A null laterality must be tested with IS NULL, because "= null" never matches in
                // a DataTable filter.
                lateralityCondition = string.Format(" AND {0} = {1} ", sps.SPS_ITEM.LATERALITY_KEYColumn.ColumnName, lateralityKey);
            }
            else
            {
                lateralityCondition = string.Format(" AND {0} IS NULL ", sps.SPS_ITEM.LATERALITY_KEYColumn.ColumnName);
            }
            DataRow[] rows = sps.SPS_ITEM.Select(sps.SPS_ITEM.SPS_IDColumn.ColumnName + " = " + sps_id +
                " AND " + sps.SPS_ITEM.PROCEDURE_CODE_KEYColumn.ColumnName + " = " + itemKey + lateralityCondition);

            SPSDetail.SPS_ITEMRow spsItemRow = null;
            // This adds one item per call. Each selection row with the same key calls again, so
            // repeated calls build the count up to identicalRowsCount.
            if (rows == null || rows.Length < identicalRowsCount) // last time itemKey, so creat a new row
                // The edit code may need several duplicate item rows to be in the mock repo at once. 
                // We need to add 'new' rows until it has the same number of rows as the edits.
            {
                spsItemRow = sps.SPS_ITEM.NewSPS_ITEMRow();
                spsItemRow.PROCEDURE_CODE_KEY = itemKey;
                spsItemRow.SPS_ID = sps_id;
                if (lateralityKey.HasValue) spsItemRow.LATERALITY_KEY = lateralityKey.Value;
                sps.SPS_ITEM.AddSPS_ITEMRow(spsItemRow);
                return true;
            }
            else // delete the excess duplicate item rows
            {
                if (rows.Length > identicalRowsCount) // the edit removed some duplicate item rows (the edit code may need several duplicates to all keep being in place)
                {
                    // Items past the required count are deleted, keeping the first
                    // identicalRowsCount rows in the order Select returns them.
                    for (int i = identicalRowsCount; i < rows.Length; i++)
                        ((SPSDetail.SPS_ITEMRow)rows[i]).Delete();

                }
                else if (((SPSDetail.SPS_ITEMRow)rows[0]).SPS_ITEM_KEY < 0)
                // if there is only one row, and it is the row that we just added (means we negated the SPS_ITEM_KEY in ROOM)
                {
                    ((SPSDetail.SPS_ITEMRow)rows[0]).Table.Columns["SPS_ITEM_KEY"].ReadOnly = false;
                    // must set SPS_ITEM_KEY to a real value between now and save
                    // else it wont be sent to mpps out of sequence.
                    SPSDetail.SPS_ITEMRow newItemRow = sps.SPS_ITEM.NewSPS_ITEMRow();
                    ((SPSDetail.SPS_ITEMRow)rows[0])["SPS_ITEM_KEY"] = newItemRow.SPS_ITEM_KEY;
                }
                return false;
            }
        }
    }
}
