/*
 * Offers an exclusive drop-down of three group box header positions. It also holds a static helper
 * that lists data window names from the "*.dw.xml" files in the working directory.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using Velneto.RISr2.r2Common;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    public sealed class GroupBoxHeaderLocationConverter : StringConverter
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
            return (new StandardValuesCollection(new string[]
            {
                "Default (Inside)", "Above", "Below"
            }));
        }

        /// <summary>
        /// Unlike the container list, this helper adds no empty entry, and it reads the working
        /// directory each time it is called.
        /// </summary>
        public static System.Collections.ICollection GetDataWindows()
        {
            string[] filePaths = System.IO.Directory.GetFiles(".", "*.dw.xml");
            System.Collections.ArrayList names = new System.Collections.ArrayList();

            foreach (string file in filePaths)
            {
                // The dot search starts after ".\" and stops before ".dw.xml", so
                // ".\Site.Name.dw.xml" finds the dot at 6 and yields "Name". With no such dot,
                // IndexOf gives -1 and start becomes 0, which is reset to 2, so ".\Name.dw.xml"
                // also yields "Name".
                int start = file.IndexOf('.', 2, file.LastIndexOf(".dw.xml") - 2) + 1;
                if (start == 0) start = 2;
                string stripted = file.Substring(start);
                stripted = stripted.Substring(0, stripted.LastIndexOf(".dw.xml"));
                names.Add(stripted);
            }
            return names;
        }
    }
}
