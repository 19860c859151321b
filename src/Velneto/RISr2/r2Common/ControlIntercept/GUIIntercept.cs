using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.r2Common.ControlIntercept
{
    /// <summary>
    /// Translation of user-interface text. The translations are read once from the file the
    /// TranslationFile setting names (beside the assembly): &lt;text original="..." context="..."&gt;translation&lt;/text&gt;
    /// entries. A text without a translation is shown as it is. Before a control is shown,
    /// BeforeGUIObjectDisplayed translates its captions and, for a right-to-left user, mirrors it,
    /// unless it is INotMirrorable or only marked for translation (AccessibleName "JustTranslate").
    /// </summary>
    public static class GUIIntercept
    {
        private const string JustTranslate = "JustTranslate";
        private static Dictionary<string, string> mTranslations;
        private static readonly object mLock = new object();

        private static Dictionary<string, string> Translations
        {
            get
            {
                if (mTranslations == null)
                    lock (mLock)
                        if (mTranslations == null)
                        {
                            string file = GUIConfiguration.getInstance().getString("TranslationFile", "Translations.xml");
                            if (!Path.IsPathRooted(file))
                                file = Path.Combine(Path.GetDirectoryName(typeof(GUIIntercept).Assembly.Location), file);
                            mTranslations = Load(file);
                        }
                return mTranslations;
            }
        }

        /// <summary>Reads a translation file; a missing file gives no translations.</summary>
        internal static Dictionary<string, string> Load(string file)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (File.Exists(file))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                foreach (XmlElement e in doc.GetElementsByTagName("text"))
                    result[Key(e.GetAttribute("original"), e.GetAttribute("context"))] = e.InnerText;
            }
            return result;
        }

        private static string Key(string text, string context)
        {
            return string.IsNullOrEmpty(context) ? text : context + "|" + text;
        }

        public static string ApplyTranslation(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            string translated;
            return Translations.TryGetValue(text, out translated) ? translated : text;
        }

        /// <summary>The translation of the text in the given context, else its plain translation.</summary>
        public static string ApplyTranslation(string text, string context)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            string translated;
            return Translations.TryGetValue(Key(text, context), out translated) ? translated : ApplyTranslation(text);
        }

        /// <summary>True when the user works right to left.</summary>
        public static bool getRightToLeft()
        {
            return UserPreferenceContainer.getInstance().RightToLeftSetting;
        }

        /// <summary>Translates the captions of the object (not of its children) and mirrors it for a right-to-left user.</summary>
        public static void BeforeGUIObjectDisplayed(object guiObject)
        {
            Control ctrl = guiObject as Control;
            if (ctrl == null)
                return;
            bool justTranslate = ctrl.AccessibleName == JustTranslate;
            if (!(ctrl is TextBoxBase || ctrl is ComboBox || ctrl is UpDownBase || ctrl is DateTimePicker || ctrl is ListControl || ctrl is WebBrowserBase))
                ctrl.Text = ApplyTranslation(ctrl.Text);
            if (ctrl is ListView)
                foreach (ColumnHeader ch in ((ListView)ctrl).Columns)
                    ch.Text = ApplyTranslation(ch.Text);
            else if (ctrl is System.Windows.Forms.DataGrid)
                ((System.Windows.Forms.DataGrid)ctrl).CaptionText = ApplyTranslation(((System.Windows.Forms.DataGrid)ctrl).CaptionText);
            else if (ctrl is ToolStrip)
                foreach (ToolStripItem item in ((ToolStrip)ctrl).Items)
                {
                    item.Text = ApplyTranslation(item.Text);
                    item.ToolTipText = ApplyTranslation(item.ToolTipText);
                }

            if (!justTranslate && !(ctrl is INotMirrorable) && getRightToLeft())
            {
                ctrl.RightToLeft = RightToLeft.Yes;
                if (ctrl is Form)
                    ((Form)ctrl).RightToLeftLayout = true;
            }
        }
    }
}
