using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>
    /// Keeps the protocol rows (ProtocolDetail.PROTOCOL) of an order in step with its studies: a
    /// row belongs to one ordered study (order, requested procedure, study, series and sequence)
    /// and, once scheduled, to its SPS; it records the protocol chosen and the organisation
    /// structure that protocols it. Protocols offered for a study and organisation come from the
    /// Protocols lookup (PROTOCOL: PROTOCOL_KEY, SPS_CODE_KEY, ORG_STRUCTURE_KEY, DESCRIPTION, IS_FAVORITE).
    /// Every change is logged with its reason.
    /// </summary>
    public static class ProtocolHelper
    {
        private const string Org = "ORG_STRUCTURE_KEY", Pps = "PPS_KEY";
        private static readonly log4net.ILog mLog = Lib.LogWriter.LogManager.GetCachedLogger("Protocols");

        private static IEnumerable<ProtocolDetail.PROTOCOLRow> Live(ProtocolDetail protocols)
        {
            return protocols == null ? Enumerable.Empty<ProtocolDetail.PROTOCOLRow>()
                : protocols.PROTOCOL.Rows.Cast<ProtocolDetail.PROTOCOLRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
        }

        private static bool Same(DataRow row, string column, decimal? value)
        {
            return !value.HasValue || (!row.IsNull(column) && (decimal)row[column] == value.Value);
        }

        private static void Log(string reason, ProtocolDetail.PROTOCOLRow row)
        {
            mLog.Info(reason + ": protocol row of SPS " + (row.IsNull("SPS_ID") ? "-" : row["SPS_ID"].ToString()));
        }

        /// <summary>Whether the protocol lists start with only the user's favourites (the ShowFavoriteProtocols preference).</summary>
        public static bool IsShowFavoriteByDefault()
        {
            return UserPreferenceContainer.getInstance().GetValue("ShowFavoriteProtocols", "N") == "Y";
        }

        /// <summary>The organisation, its parents and everything below it: where protocols for it may come from.</summary>
        public static List<decimal> GetProtocolChildAndParentOrgStructures(decimal orgStructureKey)
        {
            List<decimal> keys = OrganizationStructureHelper.PathToRoot(orgStructureKey).Select(r => r.ORG_STRUCTURE_KEY).ToList();
            List<string> sons = new List<string>();
            OrganizationStructureHelper.GetSonsOrgStructures(orgStructureKey, OrganizationStructureHelper.Orgs(), ref sons);
            keys.AddRange(sons.Select(decimal.Parse).Where(k => !keys.Contains(k)));
            return keys;
        }

        /// <summary>The protocols offered for the studies in the organisations (only favourites when asked): one table with PROTOCOL_KEY first.</summary>
        public static System.Data.DataSet GetProtocolsByStudiesAndLocation(List<decimal> spsCodeKeys, List<decimal> orgStructureKeys, bool onlyFavorites)
        {
            System.Data.DataSet catalog = RISDataStore.getInstance().getLookupTable("Protocols");
            System.Data.DataSet result = new System.Data.DataSet("Protocols");
            if (catalog == null || !catalog.Tables.Contains("PROTOCOL"))
            {
                result.Tables.Add("PROTOCOL").Columns.Add("PROTOCOL_KEY", typeof(decimal));
                return result;
            }
            DataTable table = catalog.Tables["PROTOCOL"];
            DataTable rows = table.Clone();
            foreach (DataRow r in table.Rows)
                if (spsCodeKeys.Contains(Convert.ToDecimal(r["SPS_CODE_KEY"])) && orgStructureKeys.Contains(Convert.ToDecimal(r[Org]))
                    && (!onlyFavorites || (table.Columns.Contains("IS_FAVORITE") && "Y".Equals(r["IS_FAVORITE"] as string))))
                    rows.ImportRow(r);
            result.Tables.Add(rows);
            return result;
        }

        /// <summary>The requested procedure the SPS belongs to.</summary>
        public static SPSDetail.REQUESTED_PROCEDURERow GetRequestedProcedureRow(SPSDetail.SPSRow sps, SPSDetail spsDetail)
        {
            return spsDetail.REQUESTED_PROCEDURE.Rows.Cast<SPSDetail.REQUESTED_PROCEDURERow>()
                .FirstOrDefault(r => r.RowState != DataRowState.Deleted && r.REQUESTED_PROCEDURE_ID == sps.REQUESTED_PROCEDURE_ID);
        }

        /// <summary>The organisation recorded on the SPS's protocol row, or null.</summary>
        public static decimal? GetOrgStructure(ProtocolDetail protocols, decimal spsId)
        {
            ProtocolDetail.PROTOCOLRow row = Live(protocols).FirstOrDefault(r => Same(r, "SPS_ID", spsId));
            return row == null || row.IsNull(Org) ? (decimal?)null : (decimal)row[Org];
        }

        /// <summary>
        /// The organisation that protocols a study: the one recorded on the protocol row matching
        /// the keys given (null keys match anything), else the default protocoling organisation of
        /// the order's organisation, else that of the modality's.
        /// </summary>
        public static decimal GetOrgStructure(ProtocolDetail protocols, decimal orderOrgStructure, decimal? ppsOrganizationalRoleKey, decimal? modalityKey,
            decimal? sps_id, decimal? requestedProcedureId, decimal? ppsKey, decimal? rpcodekey, decimal? spsCodeKey, decimal? studySeriesKey, decimal? sequenceId)
        {
            ProtocolDetail.PROTOCOLRow row = Live(protocols).FirstOrDefault(r => !r.IsNull(Org) && Same(r, "SPS_ID", sps_id) && Same(r, Pps, ppsKey)
                && Same(r, "RP_CODE_KEY", rpcodekey) && Same(r, "SPS_CODE_KEY", spsCodeKey) && Same(r, "STUDY_SERIES_KEY", studySeriesKey)
                && Same(r, "SERIES_SEQUENCE_ID", sequenceId));
            if (row != null)
                return (decimal)row[Org];
            decimal org = OrganizationStructureHelper.GetDefaultProtocolingOrgStructute(null, orderOrgStructure, null, null);
            if (org == -1 && modalityKey.HasValue)
                org = OrganizationStructureHelper.GetDefaultProtocolingOrgStructute(null, null, modalityKey, null);
            return org;
        }

        /// <summary>Gives the protocol rows of the ordered study the SPS it was scheduled as.</summary>
        public static void UpdateSPSIDInProtocolDataRows(ProtocolDetail protocols, decimal spsId, decimal orderKey, decimal rpCodeKey, decimal spsCodeKey,
            decimal? studySeriesKey, decimal? sequenceId)
        {
            foreach (ProtocolDetail.PROTOCOLRow r in Live(protocols).Where(r => Same(r, "ORDER_KEY", orderKey) && Same(r, "RP_CODE_KEY", rpCodeKey)
                && Same(r, "SPS_CODE_KEY", spsCodeKey) && (studySeriesKey.HasValue ? Same(r, "STUDY_SERIES_KEY", studySeriesKey) : r.IsNull("STUDY_SERIES_KEY"))
                && (sequenceId.HasValue ? Same(r, "SERIES_SEQUENCE_ID", sequenceId) : r.IsNull("SERIES_SEQUENCE_ID"))))
                r.SPS_ID = spsId;
        }

        /// <summary>Deletes the protocol rows of a deleted ordered procedure item (its keys are read from its original version).</summary>
        public static void DeleteProtocolDataRow(ProtocolDetail protocols, OrderDetail.ORDERED_PROCEDURE_ITEMRow item, OrderDetail order, string reason)
        {
            DataRowVersion v = item.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current;
            Func<string, decimal?> key = c => item[c, v] is decimal ? (decimal?)(decimal)item[c, v] : null;
            foreach (ProtocolDetail.PROTOCOLRow r in Live(protocols).Where(r => Same(r, "ORDER_KEY", key("ORDER_KEY")) && Same(r, "RP_CODE_KEY", key("RP_CODE_KEY"))
                && Same(r, "SPS_CODE_KEY", key("SPS_CODE_KEY")) && Same(r, "STUDY_SERIES_KEY", key("STUDY_SERIES_KEY")) && Same(r, "SERIES_SEQUENCE_ID", key("SERIES_SEQUENCE_ID"))))
            {
                Log(reason, r);
                r.Delete();
            }
        }

        /// <summary>Deletes the protocol row of the SPS.</summary>
        public static void DeleteProtocolDataRow(ProtocolDetail protocols, SPSDetail spsDetail, SPSDetail.SPSRow sps, string reason)
        {
            if (sps == null)
                return;
            foreach (ProtocolDetail.PROTOCOLRow r in Live(protocols).Where(r => Same(r, "SPS_ID", sps.SPS_ID)))
            {
                Log(reason, r);
                r.Delete();
            }
        }

        /// <summary>Deletes the protocol rows whose SPS is no longer among the SPS rows.</summary>
        public static void DeleteDetachedProtocolDataRows(ProtocolDetail protocols, SPSDetail spsDetail)
        {
            HashSet<decimal> spsIds = new HashSet<decimal>(spsDetail.SPS.Rows.Cast<SPSDetail.SPSRow>().Where(s => s.RowState != DataRowState.Deleted).Select(s => s.SPS_ID));
            foreach (ProtocolDetail.PROTOCOLRow r in Live(protocols).Where(r => !r.IsNull("SPS_ID") && !spsIds.Contains(r.SPS_ID)))
            {
                Log("SPS no longer scheduled", r);
                r.Delete();
            }
        }

        private static ProtocolDetail.PROTOCOLRow RowFor(ProtocolDetail protocols, decimal spsId)
        {
            ProtocolDetail.PROTOCOLRow row = Live(protocols).FirstOrDefault(r => Same(r, "SPS_ID", spsId));
            if (row == null)
            {
                row = protocols.PROTOCOL.NewPROTOCOLRow();
                row.SPS_ID = spsId;
                protocols.PROTOCOL.AddPROTOCOLRow(row);
            }
            return row;
        }

        /// <summary>Records on the SPS's protocol row its study, protocol and the protocoling organisation (adding the row when missing).</summary>
        public static void UpdateProtocolDataRow(ProtocolDetail protocols, SPSDetail spsDetail, SPSDetail.SPSRow sps, decimal orgStructureKey, string reason)
        {
            ProtocolDetail.PROTOCOLRow row = RowFor(protocols, sps.SPS_ID);
            row.SPS_CODE_KEY = sps.SPS_CODE_KEY;
            if (!sps.IsPROTOCOL_KEYNull())
                row.PROTOCOL_KEY = sps.PROTOCOL_KEY;
            SPSDetail.REQUESTED_PROCEDURERow rp = GetRequestedProcedureRow(sps, spsDetail);
            if (rp != null)
            {
                row.RP_CODE_KEY = rp.RP_CODE_KEY;
                if (!rp.IsORDER_KEYNull())
                    row.ORDER_KEY = rp.ORDER_KEY;
            }
            row[Org] = orgStructureKey;
            Log(reason, row);
        }

        /// <summary>Records on the SPS's protocol row the performed step's study, protocol, order and protocoling organisation.</summary>
        public static void UpdateProtocolDataRow(ProtocolDetail protocols, PPSDetail ppsDetail, SPSDetail spsDetail, PPSDetail.PPSRow pps, decimal spsId,
            decimal orderKey, decimal orgStructureKey, string reason)
        {
            ProtocolDetail.PROTOCOLRow row = RowFor(protocols, spsId);
            row.SPS_CODE_KEY = pps.PPS_CODE_KEY;
            row.ORDER_KEY = orderKey;
            row[Pps] = pps.PPS_KEY;
            if (!pps.IsPROTOCOL_KEYNull())
                row.PROTOCOL_KEY = pps.PROTOCOL_KEY;
            row[Org] = orgStructureKey;
            Log(reason, row);
        }
    }
}
