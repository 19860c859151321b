/*
 * Stores per-control settings for a DataWindow extender provider. mLookup holds one Hashtable of
 * values per control, created on first access, and each getter falls back to a fixed default when
 * nothing of the right type is stored. AutoTranslate alone goes to the FieldInfoProvider once fi
 * is assigned, so a value set in mLookup before then is no longer read afterwards. Dispose clears
 * mLookup and drops fi.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// Extender provider for the settings every control of a DataWindow shares: translation,
    /// group style, tooltip text and, for buttons, read-only exemption and translated text.
    /// AutoTranslate is kept in the window's FieldInfoProvider (fi) once the window has set it.
    /// </summary>
    [ProvideProperty("AutoTranslate", typeof(Control))]
    [ProvideProperty("UseGroupStyle", typeof(Control))]
    [ProvideProperty("ToolTipText", typeof(Control))]
    [ProvideProperty("IgnoreReadonly", typeof(Button))]
    [ProvideProperty("AutoTranslateButton", typeof(Button))]
    public sealed class CommonProvider : Component, IExtenderProvider
    {
        public FieldInfoProvider fi = null;
        private Hashtable mLookup = new Hashtable();

        /// <summary>
        /// Any Control qualifies, buttons included; the Button-only properties are narrowed by
        /// their ProvideProperty attributes.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            return extendee is Control;
        }

        /// <summary>
        /// The control itself is the Hashtable key, so each control instance has its own settings.
        /// </summary>
        private Hashtable GetData(object ctr)
        {
            Hashtable h = mLookup[ctr] as Hashtable;
            if (h == null)
            {
                h = new Hashtable();
                mLookup[ctr] = h;
            }
            return h;
        }

        /// <summary>
        /// Returns def for a null control, a missing value or a non-bool value. For example, an
        /// unset UseGroupStyle reads true and an unset IgnoreReadonly reads false.
        /// </summary>
        private bool Bool(object ctr, string key, bool def)
        {
            if (ctr == null) return def;
            object v = GetData(ctr)[key];
            return v is bool ? (bool)v : def;
        }

        public bool GetAutoTranslate(Control c)
        {
            return fi != null ? fi.GetAutoTranslate(c) : Bool(c, "AutoTranslate", true);
        }

        public void SetAutoTranslate(Control c, bool v)
        {
            if (fi != null)
                fi.SetAutoTranslate(c, v);
            else
                GetData(c)["AutoTranslate"] = v;
        }

        public bool GetUseGroupStyle(Control c) { return Bool(c, "UseGroupStyle", true); }
        public void SetUseGroupStyle(Control c, bool v) { GetData(c)["UseGroupStyle"] = v; }

        /// <summary>
        /// A null control, or a missing or non-string value, reads as the empty string and never as
        /// null.
        /// </summary>
        public string GetToolTipText(Control c) { return c == null ? "" : GetData(c)["ToolTipText"] as string ?? ""; }
        public void SetToolTipText(Control c, string v) { GetData(c)["ToolTipText"] = v; }

        public bool GetIgnoreReadonly(Button c) { return Bool(c, "IgnoreReadonly", false); }
        public void SetIgnoreReadonly(Button c, bool v) { GetData(c)["IgnoreReadonly"] = v; }

        public bool GetAutoTranslateButton(Button c) { return Bool(c, "AutoTranslateButton", false); }
        public void SetAutoTranslateButton(Button c, bool v) { GetData(c)["AutoTranslateButton"] = v; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mLookup.Clear();
                fi = null;
            }
            base.Dispose(disposing);
        }
    }
}
