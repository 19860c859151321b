using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.r2Common.DataGrid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.Core;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Datastore.WebReference;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// Exclusive list of grid names: an empty entry, grids on this container other than the edited
    /// one, and grids that core data windows provide.
    /// </summary>
    public sealed class DataGridConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return (true);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return (true);
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return (new StandardValuesCollection(GetGrids(context.Container, context.Instance)));
        }

        /// <summary>
        /// Make a List of all dgs on the local DW
        /// </summary>
        private System.Collections.ICollection GetGrids(IContainer iContainer, object srcObject)
        {
            ArrayList col = new ArrayList();

            if (srcObject is object[])
                srcObject = ((object[])srcObject)[0];

            //nothing if there is no grid
            col.Add("");

            foreach (Component c in iContainer.Components)
            {
                if (c is System.Windows.Forms.DataGrid)
                {
                    // Excludes the grid being edited so it cannot refer to itself.
                    if (c == srcObject) //skip if we are looking at this component!
                        continue;

                    // Uses the site name, so every listed grid must be sited.
                    col.Add(c.Site.Name);
                }
            }

            //extends those grids in a data window container in core dws
            foreach (string gridName in CoreDWFactory.GetDataGridNames(ControlHelper.FindParentDataWindow((Control)srcObject).Name))
                    col.Add(gridName);

            //next extends core dw grids
            foreach (string cname in CoreDWFactory.GetCoreDataWindowNames())
            {
                //check if the local dw is a core dw
                if (ControlHelper.FindParentDataWindow((Control)srcObject).Name.Contains(cname))
                {
                    col.AddRange(CoreDWFactory.GetCoreDWGrids(cname));
                }
            }      

            return col;
        }
    }
}
