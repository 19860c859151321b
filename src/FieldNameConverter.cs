/*
 * Supplies a fixed drop-down list of data field names for a control property in a property grid.
 * It finds the first FieldInfoProvider in the designer container, reads the data set and data
 * table it holds for the control, and lists that table's fields from TablesAndFields. It returns
 * null, giving no list, when the instance is not a control, no provider exists, or either name is
 * null or empty.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
  /// <summary>
  /// Summary description for FieldNameConverter.
  /// </summary>
  public sealed class FieldNameConverter : StringConverter
  {
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return true;
    }

    public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      if (!(context.Instance is Control))
      {
        return null;
      }

      foreach (Component component in context.Container.Components)
      {
        if (component is FieldInfoProvider)
        {
          // The wait cursor covers the field lookup, and the finally block restores the default
          // cursor on every return or exception.
          Cursor.Current = Cursors.WaitCursor;
          try
          {
            string dataSet = (component as FieldInfoProvider).GetDataSet(context.Instance as Control);
            string dataTable = (component as FieldInfoProvider).GetDataTable(context.Instance as Control);

            if (dataSet == null || dataSet.Length == 0 || dataTable == null || dataTable.Length == 0)
            {
              return null;
            }
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>(TablesAndFields.GetDataFieldsByTable(dataSet, dataTable));
            // Only tables whose names start with "SITE_" get the extra "<Edit fields in: ...>"
            // entry.
            if (dataTable.StartsWith("SITE_"))
            {
              // The edit entry goes in at index 1, so the first field stays first, or first when
              // the field list is empty.
              list.Insert(System.Math.Min(1, list.Count), "<Edit fields in: " + dataTable + ">");
            }
            return new TypeConverter.StandardValuesCollection(list.ToArray());

          }
          finally
          {
            Cursor.Current = Cursors.Default;
          }
        }       
      }
      // Reached only when the container holds no FieldInfoProvider.
      return null;
    }
  }
}
