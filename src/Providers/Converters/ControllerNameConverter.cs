/*
 * Lists the names of the CONTROLLER configuration files stored for the current user's file schema,
 * so a property can pick a controller by name. The schema is read from the first APPLICATION_USER
 * row of UserContext's user detail, and the store returns the matching file rows, whose NAME
 * values are listed after a blank entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters
{
    public sealed class ControllerNameConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> sortedList = new List<string>();
            //*************************************************** file schema *************************
            decimal fileschema = UserContext.getInstance().userDetail.APPLICATION_USER[0].FILE_SCHEMA;
            // The type string and schema select which files the store returns.
            ConfigurationFileList configFiles = RISDataStore.getInstance().getConfigurationFileListByType("CONTROLLER", fileschema);
            // Names are added in the row order the store returns; the list is not sorted.
            foreach (ConfigurationFileList.CONFIGURATION_FILERow fileRow in configFiles.CONFIGURATION_FILE.Rows)
            {
                sortedList.Add(fileRow.NAME);
            }
            // The leading empty string lets the user clear the property even though the list is
            // exclusive.
            sortedList.Insert(0, String.Empty);
            return new StandardValuesCollection(sortedList);
        }
    };
}
