using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using CustomControlGrid = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Logging;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    /// <summary>
    /// Select Finding grid's row
    /// </summary>
    [
    RequiredParameter("FINDING_GRID", typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable))
    ]
    class SelectInGridStrategy : IStrategy
    {
        #region Public
        /// <summary>
        /// SelectInGridStrategy
        /// </summary>
        /// <param name="dw"></param>
        /// <param name="sender"></param>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145, "SelectInGridStrategy");

            // get finding grid

            DataGridTable grid = (DataGridTable)mParametersByParamName["FINDING_GRID"];

            // select all records
            int count = 0;
            // A DataSet source counts the first table's current rows, excluding deleted ones; a DataView
            // source counts only the rows visible in the view.
            if (grid.DataSource is DataSet)
            {
                DataSet dataSet = (DataSet)grid.DataSource;
                count = dataSet.Tables[0].Select().Length;
            }
            else if (grid.DataSource is DataView)
            {
                DataView dataView = (DataView)grid.DataSource;
                count = dataView.Count;
            }
            // Selecting row by row adds each row to the selection, so afterwards every counted row
            // is selected; any other source gives a count of 0 and selects nothing.
            for (int index = 0; index < count; index++)
            {
                grid.Select(index);
            }

            Logger.Log(124146, "SelectInGridStrategy");
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;

            //Load the dictionary that allows us to access the parameters via control name instead of parameter name
            mParametersByControl = new Dictionary<Control, string>();
            foreach (string key in mParametersByParamName.Keys)
            {
                mParametersByControl.Add(mParametersByParamName[key], key);
            }
        }

        #endregion Public

        #region Private Members

        private Dictionary<string, Control> mParametersByParamName = null;

        private Dictionary<Control, String> mParametersByControl = null;

        #endregion Private Members
    }
}
