/*
 * Lists references to the other named controls in the same data window as brace tokens, for a
 * property whose value names another control. GetStandardValues finds the parent DataWindow
 * through ControlHelper, walks its controls, and skips the edited control and plain Labels. Grids
 * contribute one token per key-like column of their bound table, and other controls one token
 * each. The list is sorted, then a blank entry is put first.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Schema;

using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters.LookupTablePopulate;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters
{
    public sealed class OtherValueConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList allControls = new ArrayList();
            // Get the Parent DW of the Control
            Control curControl = context.Instance as Control;
            DataWindow parentDW = ControlHelper.FindParentDataWindow(curControl);
            foreach (Control ctrl in ControlHelper.GetControls((Control)parentDW))
            {
                // GetType().Equals(typeof(Label)) matches only Label itself, so controls of types
                // derived from Label are still listed.
                if (ctrl != context.Instance && !ctrl.GetType().Equals(typeof(Label)))
                {
                    // Unnamed controls are skipped because the token is built from the name.
                    if (ctrl.Name.Length > 0)
                    {
                        if (ctrl is DataGrid)
                        {
                            string dataSet = parentDW.fieldInfoProvider.GetDataSet(ctrl);
                            string dataTable = parentDW.fieldInfoProvider.GetDataTable(ctrl);
                            // Column names come from the grid's dataset and table as held by the
                            // window's fieldInfoProvider.
                            foreach (string dcName in TablesAndFields.GetDataFieldsByTable(dataSet, dataTable))
                            {
                                // A column qualifies when its upper-cased name ends in _KEY, _CODE
                                // or _ID; e.g. a grid gridOrders with column PATIENT_ID gives
                                // {c:gridOrders:PATIENT_ID}.
                                if (dcName.ToUpper().EndsWith("_KEY") || dcName.ToUpper().EndsWith("_CODE") || dcName.ToUpper().EndsWith("_ID"))
                                {
                                    allControls.Add("{c:" + ctrl.Name + ":" + dcName + "}");
                                }  
                            }
                        }
                        else
                        {
                            // Non-grid controls give a single token, e.g. {c:txtAge}.
                            allControls.Add("{c:" + ctrl.Name + "}");
                        }
                    }
                }
            }
            // Sorting before inserting the blank keeps the blank at the top.
            allControls.Sort();
            allControls.Insert(0, "");
            return new StandardValuesCollection(allControls);
        }

    };
}
