/*
 * Registry of the core data windows and of the extension windows that sites can place around them.
 * The static constructor fills the extension names and a list of name tokens, and GetCoreName
 * strips those tokens to reduce any window name to an upper-case core name. GetDataGridNames,
 * MakeDWNonRTTranslated and the lookups all depend on that reduction. Other methods scan the
 * executing assembly by reflection to list core window types and their DataGridTable fields.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Core
{
    public static class CoreDWFactory
    {
        /// <summary>
        /// Extension window names built by AddExtentionsFor, in registration order.
        /// </summary>
        private static List<string> ExtensionDWs = new List<string>();
        /// <summary>
        /// Upper-case prefixes and suffixes that GetCoreName removes. Each token is stored only
        /// once.
        /// </summary>
        private static List<string> toParseOut = new List<string>();
        private static List<string> coreDWs = null;
        /// <summary>
        /// Built lazily by GetDataGridNames and keyed by upper-case core name, so lookups must go
        /// through GetCoreName.
        /// </summary>
        private static Hashtable HashListOfGridsBasedOnCoreName = null;
        
        static CoreDWFactory()
        {
            AddExtentionsFor("LT_PersonResource", true, "AboveRolesGrid", "UnderRolesGrid", "UnderContactInfo"); //Grids On Core UI
            AddExtentionsFor("UserInfo", true, "UnderUserInfo", "UnderUserAccount", "UnderContactInfo"); //Grids On Core UI
            AddExtentionsFor("UserRoles", true, "UnderGrid"); //Grids On Core UI
            
            AddExtentionsFor("Scheduler", false, "TopRight"); //Grids On Core UI
            AddExtentionsFor("SchedulerWalkIn", false, "TopRight"); //Grids On Core UI
            AddExtentionsFor("SchedulerCalendarOnly", false);//*No Extended Content*/
            AddExtentionsFor("SchedulerExtended", false, "TopRight");
            
        }
       


        /// <summary>
        /// Adds "Site_Core" + dwName + "Top", one name per extension, then "Bottom". For example,
        /// ("UserRoles", true, "UnderGrid") adds Site_CoreUserRolesTop, Site_CoreUserRolesUnderGrid
        /// and Site_CoreUserRolesBottom. It then adds the same three names for
        /// "UserRolesNonRLTranslated". The recursive call passes false, so only one level of suffix
        /// is added.
        /// </summary>
        private static void AddExtentionsFor(string dwName, bool blnIncludesNonRTTranslated, params object[] extentions)
        {
            AddUnique(toParseOut, "SITE_CORE");
            AddUnique(toParseOut, "TOP");
            AddUnique(toParseOut, "BOTTOM");
            AddUnique(toParseOut, "NONRLTRANSLATED");

            ExtensionDWs.Add("Site_Core" + dwName + "Top");
            foreach (string s in extentions)
            {
                ExtensionDWs.Add("Site_Core" + dwName + s);
                // Extension names are added as parse tokens in upper case to match GetCoreName,
                // which upper-cases its input.
                AddUnique(toParseOut, s.ToUpper());
            }
            ExtensionDWs.Add("Site_Core" + dwName + "Bottom");


            if (blnIncludesNonRTTranslated)
            {
                AddExtentionsFor(dwName + "NonRLTranslated", false, extentions);
            }
        }

        private static void AddUnique(List<string> toParseOut, string p)
        {
            if (toParseOut.Contains(p) == false)
            {
                toParseOut.Add(p);
            }
        }

        /// <summary>
        /// Builds the sorted list once and returns the same list instance on every call.
        /// </summary>
        public static List<string> GetDWNames()
        {
            if (coreDWs == null)
            {
                coreDWs = new List<string>(new string[] { 
                    "CoreReportBlank", 
                    "CoreReportViewer", 
                    "CoreScheduler", 
                    "CoreSchedulerExtended",
                    "CoreSchedulerCalendarOnly",
                    "CoreSchedulerWalkIn", 
                    "CoreMUPatientClinicalDocumentWindow"
                
                });
                coreDWs.Sort();
            }
            return coreDWs;
        }

        /// <summary>
        /// Adds the "NonRLTranslated" suffix to the window name. It then rewrites each embedded
        /// child's ChildDW so the core name inside it carries the same suffix. Children that
        /// already contain the suffix, or whose name reduces to an empty core name, are left
        /// unchanged.
        /// </summary>
        public static void MakeDWNonRTTranslated(DataWindow dw)
        {            
            dw.Name = dw.Name + "NonRLTranslated";
            Control[] controls = (Control[])ControlHelper.GetControls(dw).ToArray(typeof(Control));
            foreach (Control c in controls)
            {
                if (c is DataWindowChild)
                {
                    string coreDWName = CoreDWFactory.GetCoreName(((DataWindowChild)c).ChildDW);
                    if(coreDWName.Length>0)
                    {
                        if (!((DataWindowChild)c).ChildDW.Contains("NonRLTranslated"))
                        {
                            ((DataWindowChild)c).ChildDW = ((DataWindowChild)c).ChildDW.Insert(((DataWindowChild)c).ChildDW.ToUpper().IndexOf(coreDWName, StringComparison.Ordinal) + coreDWName.Length, "NonRLTranslated");
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns the short names of all types in this assembly whose full name starts with
        /// "DataWindow.dw.".
        /// </summary>
        internal static List<string> GetCoreDataWindowNames()
        {
            // Open the assembly in observation
            List<string> returnList = new List<string>();
            Assembly assemb = Assembly.GetExecutingAssembly();

            Type[] types = assemb.GetTypes();
            foreach (Type type in types)
            {
                if (type.ToString().StartsWith("DataWindow.dw."))
                {
                    returnList.Add(type.Name);
                }
            }

            return returnList;
        }

        internal static bool Exists(string p)
        {
            bool returnVal = false;
            foreach (string s in GetCoreDataWindowNames())
            {                
                // The match is a case-insensitive substring test, so any type name that contains p
                // counts.
                if (s.ToLower().Contains(p.ToLower())) //Use Contains because Core UI W/ no Extended grids?)
                {
                    returnVal = true;
                    break;
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Windows whose names end in "NonRLTranslated" are skipped entirely. For the others, the
        /// window gets auto and right-to-left translation, and its grids, labels, check boxes,
        /// radio buttons, buttons, group boxes, mapped labels and web link labels get auto
        /// translation.
        /// </summary>
        public static void SetDWItemsToAutoTranslate(DataWindow dw)
        {
            //RLTranslated
            if (!dw.Name.EndsWith("NonRLTranslated"))
            {
                dw.fieldInfoProvider.SetAutoTranslate(dw, true);
                dw.fieldInfoProvider.SetRightToLeftTranslate(dw, true);
                Control[] controls = (Control[])ControlHelper.GetControls(dw).ToArray(typeof(Control));
                foreach (Control c in controls)
                {
                    if ( c is DataGrid ||
                        c is Label ||
                        c is CheckBox ||
                        c is RadioButton ||
                        c is Button ||
                        c is GroupBox ||
                        c is DataMappedLabel ||
                        c is WebLinkLabel )
                    {
                        dw.fieldInfoProvider.SetAutoTranslate(c, true);
                    }
                }
            }
        }

        public static string[] GetDataGridNames(string dwName)
        {
            List<string> returnList = new List<string>();

            if (HashListOfGridsBasedOnCoreName == null)
            {
                HashListOfGridsBasedOnCoreName = new Hashtable();
	            HashListOfGridsBasedOnCoreName["LT_PersonResource".ToUpper()] = new string[]{"dgRESOURCE_ID", "dgADDRESS"};
                HashListOfGridsBasedOnCoreName["UserInfo".ToUpper()] = new string[] { "dgADDRESS" };
                HashListOfGridsBasedOnCoreName["UserRoles".ToUpper()] = new string[] { "dgRESOURCE_ID" };
            }

                        
            // The name is reduced to its upper-case core name, so Site_CoreUserRolesUnderGrid
            // looks up the "USERROLES" key. Names with no entry get an empty array.
            dwName = GetCoreName(dwName);

            if (HashListOfGridsBasedOnCoreName.Contains(dwName))
            {
                return (string[])HashListOfGridsBasedOnCoreName[dwName];
            }
            else
            {
                return returnList.ToArray();
            }
           
        }


        /// <summary>
        /// Upper-cases the name and removes every token that begins or ends it. Replace removes all
        /// occurrences of a token, not only the prefix or suffix. For example,
        /// SITE_COREUSERROLESUNDERGRID loses SITE_CORE and then UNDERGRID, giving USERROLES.
        /// </summary>
        public static string GetCoreName(string name)
        {
            string retName = name.ToUpper();
            foreach (string s in toParseOut)
            {
                if (retName.StartsWith(s) || retName.EndsWith(s))
                {
                    retName = retName.Replace(s, "");
                }
            }

            // Example: SITE_COREUSERROLESNONRLTRANSLATEDUNDERGRID becomes USERROLESNONRLTRANSLATED
            // after the first pass, because NONRLTRANSLATED was still in the middle when it was
            // checked. The second pass then removes it at the end, giving USERROLES.
            foreach (string s in toParseOut) //Have to parse twice to eliminate the "NonRLTranslated" name
            {
                if (retName.StartsWith(s) || retName.EndsWith(s))
                {
                    retName = retName.Replace(s, "");
                }
            }
            return retName;
        }

        

        public static string[] GetExtensionDWs()
        {
            return ExtensionDWs.ToArray();
        }

        /// <summary>
        /// Finds the first type in this assembly with this short name and returns the names of its
        /// public fields of type DataGridTable. If no type matches, the list is empty.
        /// </summary>
        public static ArrayList GetCoreDWGrids(string coreDWName)
        {
            ArrayList returnList = new ArrayList();
            Assembly assemb = Assembly.GetExecutingAssembly();

            Type[] types = assemb.GetTypes();
            foreach (Type type in types)
            {
                if (type.Name == coreDWName)
                {
                    // Activator needs a public parameterless constructor on the matched type, and
                    // running it executes that window's constructor.
                    DataWindow coreDW = (DataWindow)Activator.CreateInstance(type.UnderlyingSystemType);
                    
                    FieldInfo[] fields = type.GetFields();
                    foreach (FieldInfo fi in fields)
                    {
                        if (fi.FieldType.Name == "DataGridTable") returnList.Add(fi.Name);
                    }

                    break;
                }
            }
            return returnList;
        }
    }
}
