using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>
    /// The user's preferences, one container per user name: simple settings (name to value) kept
    /// as an XML document (&lt;preferences&gt;&lt;preference name="..." value="..."/&gt;...), which is the
    /// user's PREFERENCES text. A preference not set takes the default written beside it.
    /// </summary>
    public partial class UserPreferenceContainer
    {
        private static readonly Dictionary<string, UserPreferenceContainer> mInstances = new Dictionary<string, UserPreferenceContainer>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> mValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string UserName { get; private set; }

        private UserPreferenceContainer(string userName)
        {
            UserName = userName ?? string.Empty;
        }

        /// <summary>The preferences of the logged-in user.</summary>
        public static UserPreferenceContainer getInstance()
        {
            return getInstance(UserContext.getInstance().userID);
        }

        public static UserPreferenceContainer getInstance(string userName)
        {
            lock (mInstances)
            {
                UserPreferenceContainer c;
                if (!mInstances.TryGetValue(userName ?? string.Empty, out c))
                {
                    mInstances[userName ?? string.Empty] = c = new UserPreferenceContainer(userName);
                    c.LoadStored();
                }
                return c;
            }
        }

        partial void LoadStored();

        /// <summary>Reads the preferences from their XML text, replacing those held.</summary>
        public void Load(string preferencesXml)
        {
            mValues.Clear();
            if (string.IsNullOrEmpty(preferencesXml))
                return;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(preferencesXml);
            foreach (XmlElement e in doc.GetElementsByTagName("preference"))
                mValues[e.GetAttribute("name")] = e.GetAttribute("value");
        }

        /// <summary>The preferences as XML text.</summary>
        public string ToXml()
        {
            StringWriter sw = new StringWriter();
            using (XmlWriter w = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("preferences");
                foreach (KeyValuePair<string, string> p in mValues)
                {
                    w.WriteStartElement("preference");
                    w.WriteAttributeString("name", p.Key);
                    w.WriteAttributeString("value", p.Value);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return sw.ToString();
        }

        public string GetValue(string name, string defaultValue)
        {
            string v;
            return mValues.TryGetValue(name, out v) ? v : defaultValue;
        }

        public void SetValue(string name, string value)
        {
            if (value == null)
                mValues.Remove(name);
            else
                mValues[name] = value;
        }

        private bool GetBool(string name, bool defaultValue)
        {
            string v = GetValue(name, null);
            if (v == null) return defaultValue;
            return v == "Y" || v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        private decimal GetDecimal(string name, decimal defaultValue)
        {
            decimal d;
            return decimal.TryParse(GetValue(name, null), NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : defaultValue;
        }

        public bool RightToLeftSetting { get { return GetBool("RightToLeft", false); } }
        public bool ShowDebugMessages { get { return GetBool("ShowDebugMessages", false); } }
        public bool HideUnavailableModalites { get { return GetBool("HideUnavailableModalites", false); } }
        public bool SchedulingAlternateColor { get { return GetBool("SchedulingAlternateColor", false); } }
        public bool InventoryItemsShowNotice { get { return GetBool("InventoryItemsShowNotice", true); } }
        public decimal OverrideThemeUserGroupKey { get { return GetDecimal("OverrideThemeUserGroupKey", -1m); } }
        public decimal DefaultPatientClass { get { return GetDecimal("DefaultPatientClass", -1m); } }
        public string ServerPrinterName { get { return GetValue("ServerPrinterName", string.Empty); } }

        /// <summary>
        /// The size and location the user gave the popup of this button on this DataWindow
        /// ("w,h,x,y" under DWPopupSize.dataWindow.button); size and location are left as they are when none was saved.
        /// </summary>
        public void DWPopupCustomSize(string dataWindowName, string buttonName, ref Size size, ref Point location)
        {
            string v = GetValue("DWPopupSize." + dataWindowName + "." + buttonName, null);
            if (v == null)
                return;
            string[] p = v.Split(',');
            int w, h, x, y;
            if (p.Length >= 2 && int.TryParse(p[0], out w) && int.TryParse(p[1], out h))
                size = new Size(w, h);
            if (p.Length >= 4 && int.TryParse(p[2], out x) && int.TryParse(p[3], out y))
                location = new Point(x, y);
        }
    }
}
