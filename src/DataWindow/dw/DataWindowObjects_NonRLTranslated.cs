/*
 * Three subclasses that adjust their base controls once the base constructor has run: one passes
 * itself to the factory's non-translated setup, one collapses the scheduler's first split panel
 * and fixes the splitter, and one names a different child window for the top-right panel.
 */
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTabControl;


using Velneto.RISr2.DataWindow.DataWindowBase.Csr;

using Velneto.RISr2.DataWindow.DataWindowBase.Core;

namespace DataWindow.dw
{
	/*------------------------------------------------------------------*/
	/*            			  CoreLT_PersonResourceNonRLTranslated		*/
	/*------------------------------------------------------------------*/
	internal class CoreLT_PersonResourceNonRLTranslated : dw.CoreLT_PersonResource
	{
		public CoreLT_PersonResourceNonRLTranslated()
			: base()
		{
          CoreDWFactory.MakeDWNonRTTranslated(this);			
		}
	}

	public class CoreSchedulerCalendarOnly : CoreScheduler
	{
		public CoreSchedulerCalendarOnly()
			: base()
		{
            Name = "CoreSchedulerCalendarOnly";
            // Lowered first because WinForms rejects a SplitterDistance below Panel1MinSize, so
            // the next line needs this.
            splitContainer1.Panel1MinSize = 0;
            splitContainer1.SplitterDistance = 0;
            splitContainer1.SplitterWidth = 1;
            // Takes the collapsed panel's first control out of the tab order so keyboard focus
            // cannot land there.
            splitContainer1.Panel1.Controls[0].TabStop = false;
            splitContainer1.IsSplitterFixed = true;
        }
	}

    public class CoreSchedulerExtended : CoreScheduler
    {
        public CoreSchedulerExtended() : base()
        {
            // Set after base() so this name replaces any value the base constructor assigned.
            pnlCoreSchedulerTopRight.ChildDW = "Site_CoreSchedulerExtendedTopRight";
        }
    }
}
