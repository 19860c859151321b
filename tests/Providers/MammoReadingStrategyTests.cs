/*
 * Checks that CheckCADStrategy, wired to a check box, copies the box's state into
 * FINAL_INTERPRETATION of the editable reading only. Committing the box checked writes "Y" and
 * unchecked writes "N" on the READ_ENABLED "Y" row, while the "N" row is left alone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Xunit;

namespace Tests.Providers
{
    public class MammoReadingStrategyTests
    {
        [Fact]
        public void TickingTheCadBoxMarksTheEditableInterpretationFinal()
        {
            var pps = new PPSDetail();
            // Row 0 is key 1 and not editable, row 1 is key 2 and editable; the assertions below
            // index by this insertion order.
            foreach (var (key, enabled) in new[] { (1m, "N"), (2m, "Y") })
            {
                var r = pps.INTERPRETATION.NewINTERPRETATIONRow();
                r.INTERPRETATION_KEY = key; r.READ_ENABLED = enabled;
                pps.INTERPRETATION.AddINTERPRETATIONRow(r);
            }
            using (var form = new Form())
            {
                var cad = new CheckBox { Name = "chkCAD" };
                var dw = StrategyEngineTests.HostedWindow(form, cad);
                dw.LoadData(new ArrayList { pps });
                StrategyEngineTests.AddStrategy(dw, "stratCAD", "CheckCADStrategy", new Dictionary<string, Control> { { "CAD_CHECK_BOX", cad } });

                cad.Checked = true;
                dw.CommitChanges(cad);
                Assert.Equal("Y", pps.INTERPRETATION[1].FINAL_INTERPRETATION);
                // The non-editable row is not written, so its column keeps the null of a new row.
                Assert.True(pps.INTERPRETATION[0].IsFINAL_INTERPRETATIONNull());

                cad.Checked = false;
                dw.CommitChanges(cad);
                Assert.Equal("N", pps.INTERPRETATION[1].FINAL_INTERPRETATION);
            }
        }
    }
}
