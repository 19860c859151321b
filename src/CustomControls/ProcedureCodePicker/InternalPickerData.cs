/*
 * Keeps the picker's selection as rows keyed by requested procedure, study and series, and makes
 * sure the shared procedure plan lists anything a selection names. Every lookup goes through the
 * private Rows filter, which skips rows marked deleted, so a row deleted here stops counting at
 * once, before AcceptChanges. The two AddUnique overloads differ by parameter count and order
 * (seriesSeqId comes last in the six-parameter one): the seven-parameter one adds procedures and
 * replaces no-procedure placeholders, the other sets a study's protocol. RemoveProtocol and
 * RemoveSeries undo those choices, and MakeSureItExistsInPlan writes into
 * ProcedureCodePickerCtr.mProcedurePlanView, which must already be set.
 */
using System;
using System.Data;
using System.Linq;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ProcedureCodePicker
{
    /// <summary>
    /// The procedure code picker's selection: one OrderSelection row per chosen procedure (999999999 stands for a
    /// study chosen without a procedure; SERIES_SEQ_ID -1 for no series) and at most one Series row.
    /// </summary>
    public class InternalPickerData : DataSet
    {
        public const decimal NoProcedure = 999999999;

        public InternalPickerData()
        {
            Schema.Init(this, "InternalPickerData", new OrderSelectionDataTable(), new SeriesDataTable());
        }

        public OrderSelectionDataTable OrderSelection => (OrderSelectionDataTable)Tables["OrderSelection"];
        public SeriesDataTable Series => (SeriesDataTable)Tables["Series"];

        public class OrderSelectionDataTable : TypedTable<OrderSelectionRow>
        {
            public OrderSelectionDataTable() : base("OrderSelection", b => new OrderSelectionRow(b),
                "PROCEDURE_CODE_KEY:d SPS_CODE_KEY:d RP_CODE_KEY:d SERIES_SEQ_ID:d LATERALITY_KEY:d PROTOCOL_KEY:d ORG_STRUCTURE:d", "") { }
            public DataColumn SPS_CODE_KEYColumn => Columns["SPS_CODE_KEY"];
            public DataColumn RP_CODE_KEYColumn => Columns["RP_CODE_KEY"];
            public DataColumn SERIES_SEQ_IDColumn => Columns["SERIES_SEQ_ID"];
            public OrderSelectionRow NewOrderSelectionRow() => NewTypedRow();
            public void AddOrderSelectionRow(OrderSelectionRow row) => Rows.Add(row);
        }

        /// <summary>
        /// Nullable columns are read through these properties, so callers test IsLATERALITY_KEYNull
        /// or IsPROTOCOL_KEYNull before reading those two.
        /// </summary>
        public class OrderSelectionRow : TypedRow
        {
            internal OrderSelectionRow(DataRowBuilder builder) : base(builder) { }
            public decimal PROCEDURE_CODE_KEY { get => Get<decimal>("PROCEDURE_CODE_KEY"); set => this["PROCEDURE_CODE_KEY"] = value; }
            public decimal SPS_CODE_KEY { get => Get<decimal>("SPS_CODE_KEY"); set => this["SPS_CODE_KEY"] = value; }
            public decimal RP_CODE_KEY { get => Get<decimal>("RP_CODE_KEY"); set => this["RP_CODE_KEY"] = value; }
            public decimal SERIES_SEQ_ID { get => Get<decimal>("SERIES_SEQ_ID"); set => this["SERIES_SEQ_ID"] = value; }
            public decimal LATERALITY_KEY { get => Get<decimal>("LATERALITY_KEY"); set => this["LATERALITY_KEY"] = value; }
            public decimal PROTOCOL_KEY { get => Get<decimal>("PROTOCOL_KEY"); set => this["PROTOCOL_KEY"] = value; }
            public decimal ORG_STRUCTURE { get => Get<decimal>("ORG_STRUCTURE"); set => this["ORG_STRUCTURE"] = value; }
            public bool IsLATERALITY_KEYNull() => IsNull("LATERALITY_KEY");
            public bool IsPROTOCOL_KEYNull() => IsNull("PROTOCOL_KEY");
        }

        public class SeriesDataTable : TypedTable<SeriesRow>
        {
            public SeriesDataTable() : base("Series", b => new SeriesRow(b), "SERIES_KEY:d", "") { }
            public DataColumn SERIES_KEYColumn => Columns["SERIES_KEY"];
        }

        public class SeriesRow : TypedRow
        {
            internal SeriesRow(DataRowBuilder builder) : base(builder) { }
            public decimal SERIES_KEY { get => Get<decimal>("SERIES_KEY"); set => this["SERIES_KEY"] = value; }
        }

        /// <summary>The live rows of a requested procedure, study and series; a negative procedure key matches any procedure.</summary>
        public DataRow[] FindAllRowsBy(decimal rpCodeKey, decimal spsCodeKey, decimal procedureCodeKey, decimal? lateralityKey, decimal seriesSeqId)
        {
            // A row with no laterality matches only a null lateralityKey, and a row with one
            // matches only an equal key; for example, a row with laterality 2 is found for 2 but
            // not for null.
            return Rows(rpCodeKey, spsCodeKey, procedureCodeKey, seriesSeqId)
                .Where(r => r.IsLATERALITY_KEYNull() ? !lateralityKey.HasValue : lateralityKey == r.LATERALITY_KEY).ToArray();
        }

        /// <summary>
        /// Ignores laterality and returns the first live match or null; pass -1 as procedureCodeKey
        /// to ask whether the study has any row at all.
        /// </summary>
        public DataRow FindBy(decimal rpCodeKey, decimal spsCodeKey, decimal procedureCodeKey, decimal seriesSeqId)
        {
            return Rows(rpCodeKey, spsCodeKey, procedureCodeKey, seriesSeqId).FirstOrDefault();
        }

        public int Count(decimal rpCodeKey, decimal spsCodeKey, decimal procedureCodeKey, decimal? lateralityKey, decimal seriesSeqId)
        {
            return FindAllRowsBy(rpCodeKey, spsCodeKey, procedureCodeKey, lateralityKey, seriesSeqId).Length;
        }

        /// <summary>Adds a procedure to the study unless it is chosen already; it takes the place of the study's no-procedure row.</summary>
        public bool AddUnique(decimal rpCodeKey, decimal spsCodeKey, decimal procedureCodeKey, decimal? lateralityKey, decimal seriesSeqId, decimal? protocolKey, decimal? orgStructure)
        {
            // The duplicate test covers laterality too, so the same procedure may be chosen once
            // per laterality.
            if (FindAllRowsBy(rpCodeKey, spsCodeKey, procedureCodeKey, lateralityKey, seriesSeqId).Length > 0)
                return false;
            // For example, with row (rp 5, sps 7, NoProcedure) present, adding procedure 12
            // deletes it and adds (5, 7, 12); only placeholders without laterality are found and
            // removed.
            if (procedureCodeKey != NoProcedure)
                foreach (DataRow placeholder in FindAllRowsBy(rpCodeKey, spsCodeKey, NoProcedure, null, seriesSeqId))
                    placeholder.Delete();
            OrderSelectionRow row = OrderSelection.NewOrderSelectionRow();
            row.RP_CODE_KEY = rpCodeKey;
            row.SPS_CODE_KEY = spsCodeKey;
            row.PROCEDURE_CODE_KEY = procedureCodeKey;
            row.SERIES_SEQ_ID = seriesSeqId;
            // Values that are not given stay DBNull rather than being set to zero.
            if (lateralityKey.HasValue) row.LATERALITY_KEY = lateralityKey.Value;
            if (protocolKey.HasValue) row.PROTOCOL_KEY = protocolKey.Value;
            if (orgStructure.HasValue) row.ORG_STRUCTURE = orgStructure.Value;
            OrderSelection.AddOrderSelectionRow(row);
            return true;
        }

        /// <summary>Gives the study's rows the protocol, adding the study without a procedure when it has none.</summary>
        public void AddUnique(decimal rpCodeKey, decimal spsCodeKey, decimal procedureCodeKey, decimal? protocolKey, decimal? orgStructure, decimal seriesSeqId)
        {
            // procedureCodeKey is only used when the study has no live row; otherwise every row of
            // the study, whatever its procedure, gets the protocol and organisation.
            if (FindBy(rpCodeKey, spsCodeKey, -1, seriesSeqId) == null)
                AddUnique(rpCodeKey, spsCodeKey, procedureCodeKey, null, seriesSeqId, protocolKey, orgStructure);
            else
                foreach (OrderSelectionRow row in Rows(rpCodeKey, spsCodeKey, -1, seriesSeqId))
                {
                    // A null argument clears the column to DBNull instead of leaving the old
                    // value.
                    row["PROTOCOL_KEY"] = (object)protocolKey ?? DBNull.Value;
                    row["ORG_STRUCTURE"] = (object)orgStructure ?? DBNull.Value;
                }
        }

        public void RemoveProtocol(decimal rpCodeKey, decimal spsCodeKey, decimal seriesSeqId)
        {
            // The matches are copied first because deleting a newly added row takes it out of the
            // table, which would change the collection while it is enumerated.
            foreach (OrderSelectionRow row in Rows(rpCodeKey, spsCodeKey, -1, seriesSeqId).ToList())
            {
                // A placeholder exists only to carry the protocol, so it goes; a real procedure
                // stays chosen and just loses its protocol and organisation.
                if (row.PROCEDURE_CODE_KEY == NoProcedure)
                    row.Delete();
                else
                    row["PROTOCOL_KEY"] = row["ORG_STRUCTURE"] = DBNull.Value;
            }
        }

        /// <summary>Drops the series choice once no series study is chosen any more.</summary>
        public void RemoveSeries()
        {
            // SERIES_SEQ_ID -1 marks a row without a series; Series.Clear removes the rows
            // outright rather than marking them deleted.
            if (!OrderSelection.Any(r => r.RowState != DataRowState.Deleted && r.SERIES_SEQ_ID != -1))
                Series.Clear();
        }

        /// <summary>Adds the requested procedure, study and procedure to the picker's plan when the plan lacks them, so a stored order shows.</summary>
        public void MakeSureItExistsInPlan(decimal rpCodeKey, decimal spsCodeKey, decimal procedureCodeKey, decimal? lateralityKey)
        {
            ProcedurePlan plan = ProcedureCodePickerCtr.mProcedurePlanView;
            // The RP_PLAN row is added when no row pairs these two keys, whatever else the plan
            // holds.
            if (plan.RP_PLAN.Select(string.Format("RP_CODE_KEY = {0} AND SPS_CODE_KEY = {1}", rpCodeKey, spsCodeKey)).Length == 0)
            {
                DataRow rp = plan.RP_PLAN.NewRow();
                rp["RP_CODE_KEY"] = rpCodeKey;
                rp["SPS_CODE_KEY"] = spsCodeKey;
                plan.RP_PLAN.Rows.Add(rp);
            }
            // A no-procedure selection needs no SPS_PLAN row; the match here is on study and
            // procedure only, so laterality does not lead to a second row.
            if (procedureCodeKey != NoProcedure && plan.SPS_PLAN.Select(string.Format("SPS_CODE_KEY = {0} AND PROCEDURE_CODE_KEY = {1}", spsCodeKey, procedureCodeKey)).Length == 0)
            {
                DataRow sps = plan.SPS_PLAN.NewRow();
                sps["SPS_CODE_KEY"] = spsCodeKey;
                sps["PROCEDURE_CODE_KEY"] = procedureCodeKey;
                if (lateralityKey.HasValue) sps["LATERALITY_KEY"] = lateralityKey.Value;
                // When the new row has no key, it gets a negative one from the row count, for
                // example -4 when SPS_PLAN already holds 3 rows.
                if (sps.IsNull("SPS_PLAN_KEY")) sps["SPS_PLAN_KEY"] = -(plan.SPS_PLAN.Rows.Count + 1);
                sps["ACTIVE"] = "Y";
                sps["USE_AS_DEFAULT"] = "N";
                plan.SPS_PLAN.Rows.Add(sps);
            }
        }

        /// <summary>
        /// A negative procedureCodeKey, such as -1, matches every procedure; NoProcedure is
        /// positive, so it matches only placeholders.
        /// </summary>
        private System.Collections.Generic.IEnumerable<OrderSelectionRow> Rows(decimal rpCodeKey, decimal spsCodeKey, decimal procedureCodeKey, decimal seriesSeqId)
        {
            return OrderSelection.Where(r => r.RowState != DataRowState.Deleted && r.RP_CODE_KEY == rpCodeKey && r.SPS_CODE_KEY == spsCodeKey
                && (procedureCodeKey < 0 || r.PROCEDURE_CODE_KEY == procedureCodeKey) && r.SERIES_SEQ_ID == seriesSeqId);
        }
    }
}
