/*
 * Lists the names of the DataGrid controls inside the data window named by a DWPopupWithGridWS's
 * DataWindowName, for choosing a grid in the designer. GetStandardValues casts the edited instance
 * to DWPopupWithGridWS and passes its window name to GetGrids. GetGrids loads that window through
 * CachableDWContainer, calls LoadData and scans its cached non-label controls. A blank entry is
 * always first.
 */
using System.Collections;
using System.Collections.Generic;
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

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters
{
    class DataGridConverterForDWPopupWS : StringConverter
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
            // The cast requires the edited instance to be a DWPopupWithGridWS.
            return new StandardValuesCollection(GetGrids(context.Container, ((DWPopupWithGridWS)context.Instance).DataWindowName));

        }

        private ICollection GetGrids(System.ComponentModel.IContainer iContainer, string dataWindowName)
        {
            ArrayList combos = new ArrayList();
            combos.Add("");

            // An empty window name returns only the blank entry without loading any window.
            if (dataWindowName == "")
            {
                return combos;
            }

            // The type name is built by prefixing the window name, e.g. a name of Orders becomes
            // DataWindow.dw.Orders looked up in DataWindow.dll; a null result returns only the
            // blank entry.
            DataWindow dw = (DataWindow)CachableDWContainer.GetSingleDWInstanceTry("DataWindow.dll", "DataWindow.dw." + dataWindowName);
            if (dw == null)
            {
                return combos;
            }

            // LoadData is called on the loaded window before its cached control list is scanned.
            dw.LoadData();

            foreach (Control ctrl in dw.mControlsCachedExcludingLables)
            {
                // Only DataGrid controls are added, by Name; DataGridView controls in the window
                // are not listed.
                if (ctrl is DataGrid)
                {
                    combos.Add(ctrl.Name);
                }
            }

            return combos;
        }
    }
}
