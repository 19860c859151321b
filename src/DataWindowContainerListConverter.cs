/*
 * Builds a drop-down of data window container names from the "*.dwc.xml" files in the process's
 * current working directory, with an empty entry first so that no container can be chosen.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.r2Common.DataGrid;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    public sealed class DataWindowContainerListConverter : StringConverter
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
            return (new StandardValuesCollection(GetDataWindowsContainers()));
        }

        public static System.Collections.ICollection GetDataWindowsContainers()
        {
            string[] filePaths = System.IO.Directory.GetFiles(".", "*.dwc.xml");
            System.Collections.ArrayList names = new System.Collections.ArrayList();
            names.Add("");

            foreach (string file in filePaths)
            {
                // The test is case-insensitive, so any path containing "site_core" in any case is
                // left out.
                if (file.ToUpper().Contains("SITE_CORE")) //skip Core for now
                    continue;

                // Skips past the first dot after the leading ".\", so ".\Site.Name.dwc.xml" gives
                // "Name". For ".\Name.dwc.xml" that dot is at 6, so start is 7, which is past
                // LastIndexOf(".dwc.xml") at 6. Start then falls back to 2 and the result is still
                // "Name".
                int start = file.IndexOf('.', 2) + 1;
                if (start > file.LastIndexOf(".dwc.xml"))
                    start = 2;
                string stripted = file.Substring(start);
                stripted = stripted.Substring(0, stripted.LastIndexOf(".dwc.xml"));
                names.Add(stripted);
            }
            return names;
        }
    }
}
