/*
 * Copies prior findings into the current finding data when the strategy fires. It reads the
 * FINDINGDETAIL and PPSDETAIL data sets from the data window's shared data set table and passes
 * both to MammoHelper.CopyPriorFindings. If FINDINGDETAIL is missing, it logs and stops early.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy;
using Velneto.RISr2.Logging;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.FindingStrategy
{
	[RequiredParameter("COPY_PRIOR_BUTTON", typeof (Button))]
	public class CopyPriorFindingsStrategy : IStrategy
	{
		#region Data Members

		private Dictionary<string, Control> mParameters = null;

		#endregion

		#region IStrategy Interface Implementation

		public void PerformStrategy(DataWindow dw, Control sender)
		{
			Logger.Log(124145m, "CopyPriorFindingsStrategy");

			// A null entry passes the cast unchanged and is caught by the check below, so the
			// helper never runs without finding data.
			FindingDetail findingDetail = (FindingDetail) dw.mHashDataSets["FINDINGDETAIL"];
			if (findingDetail == null)
			{
				Logger.Log(124147m, "CopyPriorFindingsStrategy - findingDetail is null");
				return;
			}

			PPSDetail ppsDetail = (PPSDetail)dw.mHashDataSets["PPSDETAIL"];

			MammoHelper mammoHelper = new MammoHelper();
			mammoHelper.CopyPriorFindings(ppsDetail, findingDetail);

			Logger.Log(124146m, "CopyPriorFindingsStrategy");
		}

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            this.mParameters = parameters;
        }
		#endregion
	}
}
