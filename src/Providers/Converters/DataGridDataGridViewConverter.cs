/*
 * Lists the site names of the other DataGrid and DataGridView components in the same designer
 * container, for a property that links one grid to another. GetStandardValues passes
 * context.Container and the edited instance to GetGrids, which walks the container's components
 * and adds each matching one's Site.Name after a blank first entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Schema;

using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters.LookupTablePopulate;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters
{
    public sealed class DataGridDataGridViewConverter : StringConverter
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
            return new StandardValuesCollection(GetGrids(context.Container, context.Instance));
        }

        private ICollection GetGrids(System.ComponentModel.IContainer iContainer, object srcObject)
        {
            ArrayList combos = new ArrayList();
            // The blank entry lets the user clear the link even though the list is exclusive.
            combos.Add("");

            foreach (System.ComponentModel.Component C in iContainer.Components)
            {
                // Comparing with srcObject keeps a grid from being offered as its own partner;
                // both grid types qualify.
                if ((C is DataGridView || C is DataGrid) && C != srcObject)
                {
                    // Site.Name is the name the component has in the designer, which may differ
                    // from any runtime Name.
                    combos.Add(C.Site.Name);
                }
            }
            return combos;
        }
    };
}
