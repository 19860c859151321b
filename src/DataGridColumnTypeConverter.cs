/*
 * Supplies a fixed drop-down of grid column type names for a string property in the designer
 * property grid. Standard values are reported as supported and exclusive, so only the names built
 * by GetStandardValues can be picked.
 */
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
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    public sealed class DataGridColumnTypeConverter : StringConverter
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
            // Each entry is the type's short Name, such as "DataGridBoolColumn", without its
            // namespace, and the order added is the order shown.
            ArrayList columns = new ArrayList();

            columns.Add((typeof(DataGridLinkedControlColumn)).Name);
            columns.Add((typeof(DataGridBoolColumn)).Name);
            columns.Add((typeof(DataGridTextBoxColumn)).Name);
            columns.Add((typeof(DataGridImageColumn)).Name);

            return (new StandardValuesCollection(columns));
        }
    }
}
