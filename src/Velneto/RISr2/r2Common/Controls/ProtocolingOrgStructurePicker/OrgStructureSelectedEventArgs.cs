using System;

namespace Velneto.RISr2.r2Common.Controls.ProtocolingOrgStructurePicker
{
    /// <summary>The organisation structure picked, and whether the user asked to keep it as the default.</summary>
    public class OrgStructureSelectedEventArgs : EventArgs
    {
        public OrgStructureSelectedEventArgs(decimal orgStructureKey, bool setAsDefault)
        {
            OrgStructureKey = orgStructureKey;
            SetAsDefault = setAsDefault;
        }

        public decimal OrgStructureKey { get; private set; }
        public bool SetAsDefault { get; private set; }
    }
}
