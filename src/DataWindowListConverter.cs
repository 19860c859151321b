/*
 * Supplies a fixed drop-down list of data window names for a string property in a property grid.
 * It lists *.dw.xml files in the current directory, skips any whose path contains SITE_CORE, and
 * appends names from CoreDWFactory.
 */
using System.Collections;
using System.ComponentModel;
using System.IO;
using Velneto.RISr2.DataWindow.DataWindowBase.Core;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
  /// <summary>
  /// Summary description for DataWindowListConverter.
  /// </summary>
  public sealed class DataWindowListConverter : StringConverter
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
      return new TypeConverter.StandardValuesCollection(GetDataWindows());
    }

    public static ICollection GetDataWindows()
    {
      string[] paths = Directory.GetFiles(".", "*.dw.xml");
      ArrayList dws = new ArrayList();

      foreach (string path in paths)
      {
        if (path.ToUpper().Contains("SITE_CORE"))
        {
          continue;
        }
        int dot = path.IndexOf('.', 2);
        // Drops everything up to the first dot after the ".\" prefix when one comes before
        // ".dw.xml". Example: ".\ABC.orders.dw.xml" gives dot 5 and "orders.dw.xml";
        // ".\orders.dw.xml" finds only the ".dw.xml" dot, so it cuts at 2.
        string dw = path.Substring((dot < path.LastIndexOf(".dw.xml") ? dot : 1) + 1);
        // Removes the ".dw.xml" suffix, leaving for example "orders".
        dw = dw.Substring(0, dw.LastIndexOf(".dw.xml"));
        dws.Add(dw);                  
      }
      dws.AddRange(CoreDWFactory.GetDWNames());

      return dws;
    }
  }
}
