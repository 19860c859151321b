/*
 * Holds the shared colors and fonts for data-entry controls as public static fields, and repaints
 * controls when they gain focus, lose focus or change enabled state. Style(Control) paints the
 * default look and then wires the Enter, Leave and EnabledChanged handlers. Those handlers choose
 * white, the required color, an active color or the disabled color, and Style(Control, Color)
 * decides, type by type, whether and where that color lands. InitColorsFromGroupEditor reads an
 * XML style string stored on the user's group row, or on an override group, and replaces only
 * those SE_ colors the XML supplies. Because the fields are static, any change is seen by every
 * reader in the process.
 */
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using log4net;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    /// <summary>
    /// a class to manage the styles of a group control
    /// the class will search for an xml column in user group table and initialize the default color with those values
    /// </summary>
    public class StyleManager
    {
        /// <summary>
        /// The logger facility for this class.
        /// </summary>
        public static readonly ILog gsLogger = Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("r2ui.GroupStyles");

        //add the ability to initialize colors from UserGroup table
        //NOTE: DO NOT SET THESE VALUES AT DESIGN TIME
        //I have allowed public access to these controls in order to allow
        //these controls to be updated if the user has a group style
        public static Color RequiredBackColor = Color.FromArgb(248, 248, 200);
        /// <summary>
        /// A required control gets this color when focused. StyleDefault also treats it as
        /// required, so leaving focus turns it back into RequiredBackColor.
        /// </summary>
        public static Color ActiveRequiredBackColor = Color.FromArgb(225, 245, 225);
        /// <summary>
        /// Color for a focused control that is not required.
        /// </summary>
        public static Color ActiveBackColor = Color.FromArgb(228, 250, 228);
        /// <summary>
        /// Assigned directly in ctr_EnabledChanged, because Style returns early for disabled
        /// controls.
        /// </summary>
        public static Color DisabledBackColor = Color.FromArgb(233, 235, 233);
        /// <summary>
        /// Border for an UltraGroupBox while the control stored in its Tag has focus and no alert.
        /// </summary>
        public static Color ActiveBorderColor = Color.DarkOliveGreen;
        public static Color DefaultBorderColor = Color.FromArgb(170, 170, 180);
        /// <summary>
        /// Border for a group box whose own alert provider entry has error text.
        /// </summary>
        public static Color AlertBorderColor = Color.FromArgb(255, 0, 0);

        public static Font DefaultFont = new Font("Tahoma", 8.75f);
        public static Font DefaultHeaderFont = new Font("Tahoma", 10.0f);

        /// <summary>
        /// These defaults stay in force unless InitColorsFromGroupEditor finds a value for them in
        /// the group XML.
        /// </summary>
        public static Color SE_Label_ForeColor = Color.Black;
        public static Color SE_DataMappedLabel_ForeColor = Color.Black;
        public static Color SE_ToolStrip_ForeColor = Color.Black;
        /// <summary>
        /// Parsed from "R,G,B" text at static initialization by GetColorFromRGB, giving R=240,
        /// G=240, B=240.
        /// </summary>
        public static Color SE_DataGrid_BackgroundColor = GetColorFromRGB("240,240,240");
        public static Color SE_DataGrid_AlternatingBackColor = Color.White;
        public static Color SE_DataGrid_BackColor = Color.White;
        public static Color SE_DataGrid_ForeColor = Color.Black;
        public static Color SE_DataGrid_GridLineColor = GetColorFromRGB("240,240,240");
        public static Color SE_DataGrid_SelectionBackColor = GetColorFromRGB("153,180,209");
        public static Color SE_DataGrid_SelectionForeColor = Color.Black;

        /// <summary>
        /// StyleDefault runs first, so the control looks right before any focus or enabled event
        /// fires.
        /// </summary>
        public static void Style(Control ctr)
        {
            StyleDefault(ctr);

            EventHelper.RegisterEvent(ctr, "Enter", new EventHandler(ctr_Enter));
            EventHelper.RegisterEvent(ctr, "Leave", new EventHandler(ctr_Leave));
            EventHelper.RegisterEvent(ctr, "EnabledChanged", new EventHandler(ctr_EnabledChanged));
        }

        public static void InitColorsFromGroupEditor()
        {
            try
            {
                // An override theme group key other than -1 replaces the user's own role group
                // key.
                decimal dGroupKey = UserContext.getInstance().RoleGroupKey;
                if (
                    UserPreferenceContainer.getInstance().OverrideThemeUserGroupKey != -1)
                    dGroupKey =
                        UserPreferenceContainer.getInstance().OverrideThemeUserGroupKey;

                // An empty string, meaning the group has no style, skips every override below; the
                // palette is still logged.
                string sXML = GetStyleXmlByGroupKey(dGroupKey);

                if (!sXML.Equals(string.Empty))
                {
                    Color XmlColor;

                    XmlColor = new Color();

                    //Must go through each control that is supported by this feature.

                    XmlColor = GetCtrColorFromXml(sXML, "Label", "ForeColor");
                    // Color.Empty means the node was missing or could not be read, so only colors
                    // actually found overwrite a default. Each lookup parses the XML string again.
                    if (!XmlColor.Equals(Color.Empty))
                    {
                        SE_Label_ForeColor = XmlColor;
                        XmlColor = Color.Empty;
                    }

                    XmlColor = GetCtrColorFromXml(sXML, "DataMappedLabel", "ForeColor");
                    if (!XmlColor.Equals(Color.Empty))
                    {
                        SE_DataMappedLabel_ForeColor = XmlColor;
                        XmlColor = Color.Empty;
                    }

                    XmlColor = GetCtrColorFromXml(sXML, "ToolStrip", "ForeColor");
                    if (!XmlColor.Equals(Color.Empty))
                    {
                        SE_ToolStrip_ForeColor = XmlColor;
                        XmlColor = Color.Empty;
                    }

                    XmlColor = GetCtrColorFromXml(sXML, "DataGrid", "BackgroundColor");
                    if (!XmlColor.Equals(Color.Empty))
                    {
                        SE_DataGrid_BackgroundColor = XmlColor;
                        XmlColor = Color.Empty;
                    }

                    XmlColor = GetCtrColorFromXml(sXML, "DataGrid", "AlternatingBackColor");
                    if (!XmlColor.Equals(Color.Empty))
                    {
                        SE_DataGrid_AlternatingBackColor = XmlColor;
                        XmlColor = Color.Empty;
                    }
                    XmlColor = GetCtrColorFromXml(sXML, "DataGrid", "GridLineColor");
                    if (!XmlColor.Equals(Color.Empty))
                    {
                        SE_DataGrid_GridLineColor = XmlColor;
                        XmlColor = Color.Empty;
                    }

                    XmlColor = GetCtrColorFromXml(sXML, "DataGrid", "BackColor");
                    if (!XmlColor.Equals(Color.Empty))
                    {
                        SE_DataGrid_BackColor = XmlColor;
                        XmlColor = Color.Empty;
                    }

                    XmlColor = GetCtrColorFromXml(sXML, "DataGrid", "ForeColor");
                    if (!XmlColor.Equals(Color.Empty))
                    {
                        SE_DataGrid_ForeColor = XmlColor;
                        XmlColor = Color.Empty;
                    }

                    XmlColor = GetCtrColorFromXml(sXML, "DataGrid", "SelectionBackColor");
                    if (!XmlColor.Equals(Color.Empty))
                    {
                        SE_DataGrid_SelectionBackColor = XmlColor;
                        XmlColor = Color.Empty;
                    }

                    XmlColor = GetCtrColorFromXml(sXML, "DataGrid", "SelectionForeColor");
                    if (!XmlColor.Equals(Color.Empty))
                    {
                        SE_DataGrid_SelectionForeColor = XmlColor;
                        XmlColor = Color.Empty;
                    }
                }

                // Each entry puts a line break between the control name and its values, for
                // example "Label:" then " ForeColor - 0,0,0".
                if (gsLogger.IsInfoEnabled)
                {
                    System.Text.StringBuilder sbColorDump = new System.Text.StringBuilder();
                    sbColorDump.AppendFormat("Label: {0} ForeColor - {1}",
                        Environment.NewLine, GetRGBFromColor(SE_Label_ForeColor));
                    sbColorDump.AppendFormat("Data mapped Label: {0} ForeColor - {1}",
                        Environment.NewLine, GetRGBFromColor(SE_DataMappedLabel_ForeColor));
                    sbColorDump.AppendFormat("Toolstrip: {0} ForeColor - {1}",
                        Environment.NewLine, GetRGBFromColor(SE_ToolStrip_ForeColor));

                    sbColorDump.AppendFormat("DataGrid: {0} Background Color - {1}",
                        Environment.NewLine, GetRGBFromColor(SE_DataGrid_BackgroundColor));
                    sbColorDump.AppendFormat("DataGrid: {0} Alternating Back Color - {1}",
                        Environment.NewLine, GetRGBFromColor(SE_DataGrid_AlternatingBackColor));
                    sbColorDump.AppendFormat("DataGrid: {0} Back Color - {1}",
                        Environment.NewLine, GetRGBFromColor(SE_DataGrid_BackColor));
                    sbColorDump.AppendFormat("DataGrid: {0} ForeColor - {1}",
                        Environment.NewLine, GetRGBFromColor(SE_DataGrid_ForeColor));
                    sbColorDump.AppendFormat("DataGrid: {0} Grid Line Color - {1}",
                        Environment.NewLine, GetRGBFromColor(SE_DataGrid_GridLineColor));
                    sbColorDump.AppendFormat("DataGrid: {0} Selection Back Color - {1}",
                        Environment.NewLine, GetRGBFromColor(SE_DataGrid_SelectionBackColor));
                    sbColorDump.AppendFormat("DataGrid: {0} Selection Fore Color - {1}",
                        Environment.NewLine, GetRGBFromColor(SE_DataGrid_SelectionForeColor));

                    gsLogger.InfoFormat("Color palette used:{0}{1}", Environment.NewLine, sbColorDump.ToString());
                }

            }
            catch (Exception ex)
            {
                // Any exception ends the loading step, for instance a group key with no matching
                // row, where the found row is null. Colors already assigned before the failure
                // stay; the others keep their defaults.
                if (gsLogger.IsErrorEnabled)
                    gsLogger.ErrorFormat("Could not set style for this group, Default colors will be used. {0}{1}", Environment.NewLine, ex);

            }
        }

        /// <summary>
        /// Null is passed for the event args; the handler never reads them.
        /// </summary>
        public static void ResetBackColour(Control ctr)
        {
            //we can set all back colors by invoking enabled changed event.
            ctr_EnabledChanged(ctr, null);
        }

        /// <summary>
        /// Containers, user controls, labels and buttons are skipped. Radio buttons and check boxes
        /// are made transparent. Every other control gets white or the required color when enabled,
        /// and the disabled color when not.
        /// </summary>
        static void ctr_EnabledChanged(object sender, EventArgs e)
        {
            // changed from Controls collection to avoid reset background colors for controls
            //like speakerphones & nav panels that are added at runtime.
            if (sender is Control &&
               !(sender is Panel ||
                 sender is GroupBox ||
                 sender is UltraGroupBox ||
                 sender is UserControl ||
                 sender is Label ||
                 sender is RadioButton ||
                 sender is CheckBox) &&
               !(sender is Button))
            {
                Control ctr = (Control)sender;
                if (ctr.Enabled)
                {
                    // A control outside any DataWindow cannot be marked required, so it gets
                    // white.
                    DataWindow dw = ControlHelper.FindParentDataWindow(ctr);
                    if (dw == null)
                    {
                        Style(ctr, Color.White);
                    }
                    else if (dw.validationiProvider1.GetIsRequired(ctr))
                    {
                        Style(ctr, RequiredBackColor);
                    }
                    else
                    {
                        Style(ctr, Color.White);
                    }
                }
                else
                {
                    // Set directly because Style(ctr, color) does nothing for a disabled control.
                    ctr.BackColor = DisabledBackColor;
                }

            }
            else if (sender is RadioButton || sender is CheckBox)
            {
                ((Control) sender).BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Whether a control is required is read from its current back color: either required
        /// shade, normal or focused, is restored to RequiredBackColor, and any other color becomes
        /// white.
        /// </summary>
        public static void StyleDefault(Control ctr)
        {
            if (ctr.BackColor != RequiredBackColor && ctr.BackColor != ActiveRequiredBackColor)
            {
                Style(ctr, Color.White);
            }
            else
            {
                Style(ctr, RequiredBackColor);
            }
            if (ctr.Parent != null)
            {
                var dw = ControlHelper.FindParentDataWindow(ctr);
                // The custom Combobox shows its alert icon when the alert provider holds non-empty
                // error text for it; Invalidate redraws it.
                if (ctr is Combobox) //special combobox has error alert icon
                {
                    ((Combobox)ctr).DisplayAlert = dw.alertProvider.GetError(ctr).Length > 0;
                    ctr.Invalidate();
                }
                // Applies only when the control is the one stored in its UltraGroupBox parent's
                // Tag.
                if (ctr.Parent.Tag == ctr && ctr.Parent is Infragistics.Win.Misc.UltraGroupBox)
                {
                    if (dw.alertProvider.GetError(ctr).Length > 0)
                    {
                        ((Infragistics.Win.Misc.UltraGroupBox)(ctr.Parent)).ContentAreaAppearance.BorderColor = AlertBorderColor; //if any controls in a group has an alert icon, group border turns red...
                    }
                    else
                    {
                        ((Infragistics.Win.Misc.UltraGroupBox)(ctr.Parent)).ContentAreaAppearance.BorderColor = DefaultBorderColor; //if none of the controls has an alert icon... group border stays default color..
                    }
                    // The group box's own alert entry then decides the final border: red when it
                    // has error text, default otherwise.
                    if (ctr.Parent != null && ctr.Parent is Infragistics.Win.Misc.UltraGroupBox && dw.alertProvider.GetError(ctr.Parent).Length > 0)
                    {
                        ((Infragistics.Win.Misc.UltraGroupBox)(ctr.Parent)).ContentAreaAppearance.BorderColor = AlertBorderColor; //if this "group" has error - set border red.
                    }
                    else if (ctr.Parent != null && ctr.Parent is Infragistics.Win.Misc.UltraGroupBox)
                    {
                        ((Infragistics.Win.Misc.UltraGroupBox)(ctr.Parent)).ContentAreaAppearance.BorderColor = DefaultBorderColor; //set this group border as default
                    }
                }

            }
        }

        /// <summary>
        /// ctr_Enter runs StyleDefault first, so the back color here is already either white or
        /// RequiredBackColor.
        /// </summary>
        private static void StyleFocused(Control ctr)
        {
            if (ctr.BackColor != RequiredBackColor)
            {
                Style(ctr, ActiveBackColor);
            }
            else
            {
                Style(ctr, ActiveRequiredBackColor);
            }
            if (ctr.Parent.Tag == ctr && ctr.Parent is Infragistics.Win.Misc.UltraGroupBox)
            {
                if (ControlHelper.FindParentDataWindow(ctr).alertProvider.GetError(ctr).Length == 0)
                {
                    Infragistics.Win.Misc.UltraGroupBox grpBox = ((Infragistics.Win.Misc.UltraGroupBox)(ctr.Parent));
                    // The current border color is kept in BorderColor3DBase before the active
                    // color replaces it. This happens only when the control has no alert, so a red
                    // alert border is never overwritten on focus.
                    grpBox.ContentAreaAppearance.BorderColor3DBase = grpBox.ContentAreaAppearance.BorderColor;
                    grpBox.ContentAreaAppearance.BorderColor = ActiveBorderColor;
                }
            }
        }

        /// <summary>
        /// Disabled controls are never repainted. Read-only text, masked, numeric and date editors
        /// keep their color; combo boxes always take it; the listed types and the clinical
        /// document, along with its grandchild controls, are skipped. A DataGrid is handled
        /// separately, and any other control gets BackColor.
        /// </summary>
        public static void Style(Control ctr, Color bgColor)
        {
            if (!ctr.Enabled)
            {
                return;
            }
            if (ctr is System.Windows.Forms.TextBox)
            {
                if (!(((System.Windows.Forms.TextBox)ctr).ReadOnly))
                {
                    ((System.Windows.Forms.TextBox)ctr).BackColor = bgColor;
                }
            }
            else if (ctr is System.Windows.Forms.MaskedTextBox)
            {
                if (!(((System.Windows.Forms.MaskedTextBox)ctr).ReadOnly))
                {
                    ((System.Windows.Forms.MaskedTextBox)ctr).BackColor = bgColor;
                }
            }
            else if (ctr is System.Windows.Forms.ComboBox)
            {
                ((System.Windows.Forms.ComboBox)ctr).BackColor = bgColor;
            }
            else if (ctr is System.Windows.Forms.NumericUpDown)
            {
                if (!(((System.Windows.Forms.NumericUpDown)ctr).ReadOnly))
                {
                    ((System.Windows.Forms.NumericUpDown)ctr).BackColor = bgColor;
                }
            }
            else if (ctr is UltraDateTimeEditor)
            {
                if (!(((UltraDateTimeEditor)ctr).ReadOnly))
                {
                    ((UltraDateTimeEditor)ctr).BackColor = bgColor;
                }
            }
                //ignore these controls
            else if (ctr is AppointmentCalendarCtr ||
                     ctr is ProcedureCodePickerCtr ||
                     ctr is Panel ||
                     ctr is Infragistics.Win.Misc.UltraGroupBox ||
                     ctr is Label ||
                     ctr is RichTextBox ||
                     ctr is ScrollBar ||
                     ctr is Button ||
                     ctr is RadioButton ||
                     ctr is CheckBox ||
                     ctr is GroupBox)
            {
                //nothing to do.
            }
            else if (ctr is MetadataTreeView)
            {
                // nothing to do.
            }
            else if (ctr is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR.ACRCodeViewerControl)
            {
                // nothing to do.
            }
            else if (ctr is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MUClinicalDocument.MUPatientClinicalDocument ||
                (ctr.Parent != null && ctr.Parent.Parent != null && ctr.Parent.Parent is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MUClinicalDocument.MUPatientClinicalDocument))//This control due to Html Data Binding
            {
                // do not change for clinical document
            }
            else
            {
                // A grid is repainted only when it does not use the group style or is required.
                // Both its empty-area color and its back color are set.
                if (ctr is System.Windows.Forms.DataGrid)
                {
                    DataGrid dg = (DataGrid)ctr;

                    if (
                           !ControlHelper.FindParentDataWindow(dg).commonProvider.GetUseGroupStyle(dg)
                        || ControlHelper.FindParentDataWindow(dg).validationiProvider1.GetIsRequired(dg))
                    {
                        dg.BackgroundColor = bgColor;
                        dg.BackColor = bgColor;
                    }
                }
                else
                {
                    ctr.BackColor = bgColor;
                }
            }
        }

        /// <summary>
        /// Pink marks a control in error, so its color is left alone rather than reset.
        /// </summary>
        public static void ctr_Leave(object sender, EventArgs e)
        {
            if (((Control)sender).BackColor == (Color.Pink)) //pink mean default error color
                return;
            StyleDefault((Control)sender);
        }

        /// <summary>
        /// StyleDefault normalizes the color before StyleFocused picks the active shade; the order
        /// matters because StyleFocused tests for RequiredBackColor.
        /// </summary>
        static void ctr_Enter(object sender, EventArgs e)
        {
            if (((Control)sender).BackColor == (Color.Pink))//pink mean default error color
                return;
            StyleDefault((Control)sender);
            StyleFocused((Control)sender);
        }


        /// <summary>
        /// Given a group key, this method returns a string of XML elements with 
        /// style properties for known supported controls, Returns an empty string if
        /// the style element is null.
        /// </summary>
        /// <param name="dGroupKey">USER_GROUP_KEY needed to obtain the style XML.</param>
        /// <returns>An XML string.</returns>
        private static string GetStyleXmlByGroupKey(decimal dGroupKey)
        {
            // The group row comes from the data store's cached lookup table of user groups.
            UserGroup dsUserGroup = (UserGroup)RISDataStore.getInstance().getLookupTable(DSDetails.UserGroup.DataSetName);
            UserGroup.USER_GROUPRow drUserGroup = dsUserGroup.USER_GROUP.FindByUSER_GROUP_KEY(dGroupKey);

            string sResult = "";

            // A null CONTROL_STYLE column yields the empty string, which the caller treats as "no
            // group style".
            if (!(drUserGroup.IsCONTROL_STYLENull()))
            {
                sResult = drUserGroup.CONTROL_STYLE.ToString();
            }

            return sResult;

        }



        /// <summary>
        /// Given an XML string and paths to a control and property, this method
        /// returns the color portion of an XML string.
        /// </summary>
        /// <param name="sXmlString">XML string to parse.</param>
        /// <param name="sControlNodeName">Parent node / control element name.</param>
        /// <param name="sPropertyName">Node child / control property name.</param>
        /// <returns>The color built from the RGB values. Returns Color.Empty upon an error.</returns>
        private static Color GetCtrColorFromXml(string sXmlString, string sControlNodeName, string sPropertyName)
        {
            try
            {

                XmlDocument xDoc = new XmlDocument();
                // With no resolver set, LoadXml fetches no external DTDs or entities.
                xDoc.XmlResolver = null;
                xDoc.LoadXml(sXmlString);

                XmlElement xRoot = xDoc.DocumentElement;

                // Only a direct child of the root element named after the control type is
                // searched.
                XmlNode xCtrNode = xRoot.SelectSingleNode(string.Format("./{0}", sControlNodeName));

                if (xCtrNode != null)
                {
                    // The first child element whose name matches the property wins; later
                    // duplicates are ignored.
                    XmlNodeList xChildNodes = xCtrNode.SelectNodes("./*");

                    foreach (XmlNode xCtrNodeChild in xChildNodes)
                    {
                        if (xCtrNodeChild.Name.Equals(sPropertyName))
                        {
                            // Malformed RGB text throws inside GetColorFromRGB; the general catch
                            // below turns that into Color.Empty.
                            return GetColorFromRGB(xCtrNodeChild.InnerText);
                        }

                    }

                }
            }
            catch (XmlException)
            {
                // XML that cannot be parsed is logged and leaves the default color in place.
                if (gsLogger.IsErrorEnabled)
                    gsLogger.ErrorFormat("Could not parse the XML saved in the CONTROL_STYLE column, default style will be used for the {0}'s {1}.", sControlNodeName, sPropertyName);
            }
            catch (Exception ex)
            {
                if (gsLogger.IsErrorEnabled)
                    gsLogger.ErrorFormat("The following exception was thrown trying to get the color from a style XML for {0} - {1}, error was: {2}{3}{4}Default style will be used.", sControlNodeName, sPropertyName, Environment.NewLine, ex.Message, Environment.NewLine);
            }
            return Color.Empty;
        }

        /// <summary>
        /// The text is split on commas and the first three parts are read as R, G and B, so
        /// "153,180,209" gives R=153, G=180, B=209. Extra parts are ignored and spaces around
        /// numbers are allowed. Fewer than three parts, non-numeric text, or a value outside 0 to
        /// 255 throws.
        /// </summary>
        private static Color GetColorFromRGB(string sRGB)
        {
            int R = Convert.ToInt32(sRGB.Split(',')[0]);
            int G = Convert.ToInt32(sRGB.Split(',')[1]);
            int B = Convert.ToInt32(sRGB.Split(',')[2]);

            return Color.FromArgb(R, G, B);
        }

        /// <summary>
        /// Produces the same "R,G,B" form GetColorFromRGB reads; alpha is dropped.
        /// </summary>
        private static string GetRGBFromColor(Color color)
        {
            return string.Format("{0},{1},{2}", color.R, color.G, color.B);
        }
    }

}
