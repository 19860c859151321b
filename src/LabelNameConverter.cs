/*
 * Suggests the names of Label and DataMappedLabel components found in the designer container. The
 * values are not exclusive, so a name that is not in the list can still be typed.
 */
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.r2Common.DataGrid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.Datastore;
using System.Windows.Forms;



namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// This drop down box is when you find LabelName
    /// </summary>
    public sealed class LabelNameConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return (true);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return (false);
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList TableNames = new ArrayList();

            foreach (Component c in context.Container.Components)
            {
                if (c is System.Windows.Forms.Label || c is DataMappedLabel)
                {
                    // Names are added in container order, unsorted, and duplicates are not
                    // removed.
                    TableNames.Add(((Control)c).Name);
                }
            }

            return new StandardValuesCollection(TableNames);
        }
    }
}
