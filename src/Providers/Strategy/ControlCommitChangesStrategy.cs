/*
 * Commits a control's edits to its enclosing data window on every text change. LoadParameters
 * subscribes to the CONTROL parameter's TextChanged event, and the handler finds the parent data
 * window and commits that control; PerformStrategy does nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy
{
    [RequiredParameter("CONTROL", typeof(Control))]
    class ControlCommitChangesStrategy : IStrategy
    {
        private Control ctr;

        public void PerformStrategy(DataWindow dw, Control sender)
        {
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
             // A missing CONTROL key throws KeyNotFoundException here, before any event is
             // registered.
             ctr = (Control)parameters["CONTROL"];

             EventHelper.RegisterEvent(ctr, "TextChanged", new EventHandler(CommitChanges));
        }

        private void CommitChanges(object sender, EventArgs e)
        {
            DataWindow dw =  ControlHelper.FindParentDataWindow(ctr);
            dw.CommitChanges(ctr);
        }
        
    }
}
