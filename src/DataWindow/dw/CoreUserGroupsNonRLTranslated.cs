/*
 * Each new user-groups window is passed to the core factory after the base constructor finishes
 * setup.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

using Velneto.RISr2.DataWindow.DataWindowBase.Core;
namespace DataWindow.dw
{
    public class CoreUserGroupsNonRLTranslated : CoreUserGroups
    {
        public CoreUserGroupsNonRLTranslated()
        {
            CoreDWFactory.MakeDWNonRTTranslated(this);
        }
    }
}
