/*
 * Replaces a GraphTemplate with a new UltraChart that takes over its properties, then disposes the
 * template.
 */
using System;
using Velneto.RISr2.Lib;
using System.Windows.Forms;
using Infragistics.Win.UltraWinChart;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments
{
    class EnhanceGraphTemplate : IEnhance
    {
        public Type ControlType { get { return typeof(GraphTemplate); } }

        public Control DoEnhanement(Control ctr, DataWindow dw)
        {
            // The caller receives the chart in place of the template.
            ctr = Replace((GraphTemplate)ctr, dw);
            return ctr;
        }

        static Control Replace(GraphTemplate template, DataWindow dw)
        {
            UltraChart chart = new UltraChart();

            RuntimeConfigurableControlEnhancement.CopyOverProperties(template, chart, dw);
            // Tag keeps a reference to the template even after it is disposed.
            chart.Tag = template;
            template.Dispose();
            return chart;
        }

    }
}
