using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.SchedulerStrategy;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Xunit;

namespace Tests.Scheduling
{
    public class SchedulerStrategyTests
    {
        // Two CT heads (15 minutes, 5 of them preparation) booked back to back in room 1, a third later on:
        // the second saves the shared preparation, the third is a fresh start; a modifier adds to the study.
        [Fact]
        public void DurationStrategyTakesThePreparationTimeOffAStudyThatFollowsBackToBack()
        {
            ProcedureCodePickerCtr.LookupTables_Load();
            var table = new DataTable("SPS_Sumary");
            table.Columns.Add("SPS_ID", typeof(decimal));
            table.Columns.Add("MODALITY_KEY", typeof(decimal));
            table.Columns.Add("SPS_CODE_KEY", typeof(decimal));
            table.Columns.Add("DURATION_MODIFIER", typeof(decimal));
            table.Columns.Add("START_DATETIME", typeof(DateTimeObj));
            table.Columns.Add("DURATION", typeof(string));
            DateTime nine = new DateTime(2026, 12, 21, 9, 0, 0);
            table.Rows.Add(1m, 1m, 1m, 0m, new DateTimeObj(nine), "15");
            table.Rows.Add(2m, 1m, 1m, 0m, new DateTimeObj(nine.AddMinutes(15)), "15");
            table.Rows.Add(3m, 1m, 1m, 3m, new DateTimeObj(nine.AddHours(2)), "15");
            var grid = new DataGridTable { DataSource = new DataView(table) };
            var strategy = new DurationStrategy();
            strategy.LoadParameters(new Dictionary<string, Control> { { "SelectedSPSID", new TextBox { Text = "1" } }, { "DurationModifierUpDownNumeric", new NumericUpDown() }, { "ProceduresGrid", grid } });

            strategy.PerformStrategy(null, null);

            Assert.Equal(new[] { "15", "10", "18" }, new[] { table.Rows[0]["DURATION"], table.Rows[1]["DURATION"], table.Rows[2]["DURATION"] });
        }
    }
}
