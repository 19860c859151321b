using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.r2Common.DataGrid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.Core;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore.WebReference;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// This Drop down box is when you find the field that has the list of the formating of the field in the database
    /// </summary>
    public sealed class DataSetNameConverter : StringConverter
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

            List<string> names = new List<string>(TablesAndFields.GetDataSets());

            // Holding Ctrl while opening the drop-down skips all filtering and shows every data
            // set.
            if (!Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL))
            {

                Control instance = context.Instance as Control;
                if (instance == null)
                {
                    if (context.Instance is object[])
                        instance = ((object[])context.Instance)[0] as Control;
                }

                DataWindow parentDW = ControlHelper.FindParentDataWindow(instance);

                List<string> matchLts = new List<string>();

                //find cdw name
                string cwdName = CoreDWFactory.GetCoreName(parentDW.Name);

                string dwName = parentDW.Name;

                // A core name that starts with "LT_" replaces the data window's own name for
                // matching.
                if (cwdName.ToUpper().StartsWith("LT_".ToUpper()))
                    dwName = cwdName;

                // Site_CoreLT_ names are matched here too, so the inner branch below handles
                // them.
                if (dwName.StartsWith("LT_") || dwName.StartsWith("CoreLT_") || dwName.StartsWith("Site_CoreLT_"))
                {
                       

                    // Removes everything up to and including the first "LT_", so "LT_Status" and
                    // "CoreLT_Status" give "Status". For "Site_CoreLT_StatusTop" the result is
                    // "Status".
                    string s = dwName.Substring(dwName.IndexOf("LT_") + 3);
                    if (dwName.StartsWith("Site_CoreLT_"))
                    {
                        s = dwName.Substring("Site_CoreLT_".Length);
                        if (s.ToUpper().EndsWith("TOP"))
                            s = s.Substring(0, s.Length - "TOP".Length);
                        else if (s.ToUpper().EndsWith("BOTTOM"))
                            s = s.Substring(0, s.Length - "BOTTOM".Length);
                    }

                    foreach (string d in names)
                    {
                        if (d.ToUpper().Equals(s.ToUpper().Trim()))
                        {
                            matchLts.Add(d);
                        }
                    }

                }

                RISDataStore rds = RISDataStore.getInstance();
                LookupTableControl luc = rds.getLookupTableControl();
                foreach (LookupTableControl.LOOKUPTABLE_CONTROLRow row in luc.LOOKUPTABLE_CONTROL.Rows)
                    for (int i = names.Count - 1; i >= 0; i--)
                    {
                        string entry = names[i];
                        // Both the entry and DATA_SET_NAME are upper-cased, so case is ignored.
                        // Setting i to 0 lets the loop test one more entry
                        // and then end the pass.
                        if (entry.ToUpper().Equals(row.DATA_SET_NAME.ToUpper()))
                        {
                            names.Remove(entry);
                            i = 0;
                        }
                    }

                names.Remove("SiteSpecificLookup");

                PersonDetail person = new PersonDetail();
                names.Remove(person.DataSetName);

                // A data set whose name matches the lookup-table window replaces the whole
                // filtered list.
                if (matchLts.Count > 0)
                    names = matchLts;

                // Cuts the first three characters of any name, so dwName must have at least 3
                // characters or this throws. "LT_Site_X" gives "Site_X".
                string pDwName = dwName.Substring(3);
                if (pDwName.ToUpper().StartsWith("SITE_"))
                {
                    names.Clear();
                    names.Add("SiteSpecificLookup");
                }

            }
            return (new StandardValuesCollection(names.ToArray()));
        }
    }
}
