using System.Drawing.Design;
using System.ComponentModel;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.r2Common.DataGrid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// This Drop down box is when you find the field that has the list of the formating of the field in the database
    /// This one just looks for the Data sets
    /// 
    /// You might think you would want/be able to extend this for all control types, but we can't because it goes off of finding the
    /// ILS that is being searched for via DataFieldName in the class, which is not present in the controls (for the most part), only
    /// in DataGridCols
    /// </summary>
    public sealed class SourceDataSetNameConverter : StringConverter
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
            // All known data sets, whatever the edited instance.
            return new StandardValuesCollection(TablesAndFields.GetDataSets());
        }
    }
}
