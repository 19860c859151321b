/*
 * Builds a sorted, non-exclusive list of search panel names. It merges the ".dws.xml"
 * configuration files known to the server with the ".dws.xml" files in the working directory,
 * dropping the extension and skipping names already present.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.r2Common.DataGrid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.Datastore.WebReference;
using System.IO;
using log4net;
using Microsoft.ExceptionMessageBox.ToolHelp;
using CacheImplementation;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// This drop down box is when you find SearchPanelDataWindowName
    /// </summary>
    public sealed class SearchPanelListConverter : StringConverter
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
            // Stays empty when the data store has no credentials, since both the server and local
            // listings sit inside that check.
            ArrayList SearchPanelNames = new ArrayList();

            //server list
            if (RISDataStore.getInstance().Credentials != null)
            {

                ConfigurationFileList cfl = RISDataStore.getInstance().getConfigurationFileList(SimpleCache.FileSchema);

                foreach (ConfigurationFileList.CONFIGURATION_FILERow CFR in cfl.CONFIGURATION_FILE.Rows)
                {
                    if (CFR.NAME.ToLower().EndsWith(".dws.xml"))
                    {
                        // 8 is the length of ".dws.xml", so "Search.dws.xml" becomes "Search".
                        // Because the suffix test lower-cases the name, ".DWS.XML" also qualifies.
                        string searchFile = CFR.NAME.Substring(0, CFR.NAME.Length - 8);
                        if (!SearchPanelNames.Contains(searchFile))
                            SearchPanelNames.Add(searchFile);
                    }
                }

                //local list
                string[] filePaths = System.IO.Directory.GetFiles(".", "*.dws.xml");

                foreach (string file in filePaths)
                {
                    // Drops the two-character ".\" prefix and the eight-character extension, so
                    // ".\Search.dws.xml" gives "Search". The duplicate check is case-sensitive, so
                    // "search" and "Search" would both be listed.
                    string stripted = file.Substring(2, file.Length - (2 + 8));
                    if (!SearchPanelNames.Contains(stripted))
                    {
                        SearchPanelNames.Add(stripted);
                    }
                }

                // Sorts with the default string comparer, which uses the current culture.
                SearchPanelNames.Sort();
            }
            return new StandardValuesCollection(SearchPanelNames);
        }
    }
}
