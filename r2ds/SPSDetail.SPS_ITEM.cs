// The hand-written members of SPSDetail.SPS_ITEM that its callers use beside the generated ones.
using System.Data;

namespace Velneto.RISr2.Datastore.WebReference
{
    public partial class SPSDetail
    {
        public partial class SPS_ITEMDataTable
        {
            /// <summary>True while a new SPS item row is being added (its change events run with it set).</summary>
            public static bool InNewRowCode;

            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                bool was = InNewRowCode;
                InNewRowCode = e.Action == DataRowAction.Add;
                try { base.OnRowChanging(e); } finally { InNewRowCode = was; }
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                bool was = InNewRowCode;
                InNewRowCode = e.Action == DataRowAction.Add;
                try { base.OnRowChanged(e); } finally { InNewRowCode = was; }
            }

            /// <summary>Ends the pending edit of the row, or of every row when row is null.</summary>
            public void UpdateRow(SPS_ITEMRow row)
            {
                if (row != null) { row.EndEdit(); return; }
                foreach (SPS_ITEMRow r in this) if (r.RowState != DataRowState.Deleted) r.EndEdit();
            }
        }
    }
}
