/*
 * Keeps one control's value computed from its data table. After DoPopulate attaches to the table,
 * each RowChanged or RowDeleted event recomputes either a row count or a DataTable.Compute
 * aggregate under the control's filter, then reloads the controls that depend on it. DoPopulate
 * must run before any event fires, because it stores the DataWindow that the handler reads.
 */
#pragma warning disable 1591
namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    using System.Data;
    using System.Windows.Forms;

    public class ExpressionHandler
    {
        private Control ctr = null;
        private DataTable prevDt = null;
        private DataWindow dw = null;

        public ExpressionHandler(Control ctr)
        {
            this.ctr = ctr;
        }

        internal void DoPopulate(ExpressionHandler prev, DataSetStore mHashDataSets, DataWindow dw)
        {
            this.dw = dw;
            string dt = dw.fieldInfoProvider.GetDataTable(ctr);
            DataSet ds = DataTableHelper.GetDataSet(dw.fieldInfoProvider.GetDataSet(ctr), dt, mHashDataSets);
            if (ds != null)
            {
                DataTable currentDt = ds.Tables[dt];
                // Event handlers move only when the table changes, so repeated calls do not
                // subscribe twice to the same table.
                if (currentDt != prevDt)
                {
                    if (prevDt != null)
                    {
                        prevDt.RowChanged -= new DataRowChangeEventHandler(dtExpression_RowChanged);
                        prevDt.RowDeleted -= new DataRowChangeEventHandler(dtExpression_RowChanged);
                    }
                    prevDt = currentDt;
                    currentDt.RowChanged += new DataRowChangeEventHandler(dtExpression_RowChanged);
                    currentDt.RowDeleted += new DataRowChangeEventHandler(dtExpression_RowChanged);
                }
            }
            else
            {
                if (prevDt != null)
                {
                    prevDt.RowChanged -= new DataRowChangeEventHandler(dtExpression_RowChanged);
                    prevDt.RowDeleted -= new DataRowChangeEventHandler(dtExpression_RowChanged);
                    prevDt = null;
                }
            }
            if (prevDt != null)
            {
                // An immediate recompute with a null sender, which skips
                // LoadFilterDependentControls.
                dtExpression_RowChanged(null, null);
            }
        }

        void dtExpression_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (sender != null)
            {
                dw.LoadFilterDependentControls(ctr);
            }
            string expression = dw.fieldInfoProvider.GetFieldExpression(ctr);

            string value = dw.ResolveFilterValue(dw.fieldInfoProvider.GetFilterValue(ctr));
            string filterExp = TypeHelper.GetFilterString(dw.fieldInfoProvider.GetFilterField(ctr), value, prevDt, dw.CurrentPPSKey, dw.CurrentSpsID);
            // COUNT, in any case and with surrounding spaces, counts rows matching the filter; any
            // other text goes to Compute with the filter, such as Sum(PRICE).
            if (expression.Trim().ToUpper().Equals("COUNT"))
            {
                ControlHelper.SetValue(ctr, prevDt.Select(filterExp).Length);
            }
            else
            {
                ControlHelper.SetValue(ctr, prevDt.Compute(expression, filterExp));
            }
            // Controls listed for this one in DefaultDependencies are reloaded after the new value
            // is set.
            if (dw.DefaultDependencies.Contains(ctr))
            {
                foreach (Control controlChanged in (System.Collections.Generic.List<Control>)dw.DefaultDependencies[ctr])
                {
                    dw.LoadControl(controlChanged);
                }
            }
        }
    }
}
#pragma warning restore 1591
