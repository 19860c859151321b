namespace Velneto.RISr2.r2Common.Utils.Scheduling
{
    /// <summary>An SPS code with the protocol chosen for it and the protocol's organisation structure (both null when none).</summary>
    public class SPSProtocolData
    {
        public SPSProtocolData(string spsCodeKey, decimal? protocolKey, decimal? orgStructure)
        {
            SpsCodeKey = spsCodeKey;
            ProtocolKey = protocolKey;
            OrgStructure = orgStructure;
        }

        public string SpsCodeKey { get; private set; }
        public decimal? ProtocolKey { get; private set; }
        public decimal? OrgStructure { get; private set; }
    }
}
