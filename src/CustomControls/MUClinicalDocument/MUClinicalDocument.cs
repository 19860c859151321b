/*
 * One uploaded clinical document (HL7 CDA XML) in the upload dialog: Initialize reads the file and
 * takes its title, creation time and document code; the user can change the description, and
 * Validate checks the document belongs to the patient and has a description. The class is declared
 * inside the namespace of the same name, where its users find it.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Controls;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MUClinicalDocument
{
    public class MUClinicalDocument : UserControl
    {
        private const string Hl7 = "urn:hl7-org:v3";
        private readonly PatientDetail.PERSONRow mPatient;
        private readonly Label mFile = new Label() { Dock = DockStyle.Top, Height = 18, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label mInfo = new Label() { Dock = DockStyle.Top, Height = 18 };
        private readonly TextBox mDescription = new TextBox() { Dock = DockStyle.Top };
        private string mTypeCode;
        private string mPatientFamily;
        private string mPatientGiven;

        public MUClinicalDocument(PatientDetail.PERSONRow patient)
        {
            mPatient = patient;
            Controls.Add(mDescription);
            Controls.Add(mInfo);
            Controls.Add(mFile);
            Size = new Size(400, 64);
            Dock = DockStyle.Top;
        }

        /// <summary>The document's XML text.</summary>
        public string ClinicalDocument { get; private set; }
        /// <summary>The document type key: the MU_CLINICAL_DOCUMENT_TYPE whose CODE is the CDA header's code; -1 when none is.</summary>
        public decimal Type { get; private set; }
        /// <summary>The effectiveTime of the CDA header (now, when it has none).</summary>
        public DateTime DateCreated { get; private set; }
        /// <summary>The description, the CDA title unless the user changed it.</summary>
        public string Description { get { return mDescription.Text.Trim(); } }

        /// <summary>
        /// Reads a CDA file; false (with a message) when it is not one.
        /// </summary>
        public bool Initialize(string file)
        {
            try
            {
                string text = File.ReadAllText(file);
                XmlDocument doc = new XmlDocument() { XmlResolver = null };
                doc.LoadXml(text);
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("h", Hl7);
                XmlElement root = doc.DocumentElement;
                if (root == null || root.LocalName != "ClinicalDocument" || root.NamespaceURI != Hl7)
                {
                    MessageBoxCS.Show(Path.GetFileName(file) + " is not a clinical document.");
                    return false;
                }
                ClinicalDocument = text;
                XmlElement code = root.SelectSingleNode("h:code", ns) as XmlElement;
                mTypeCode = code == null ? "" : code.GetAttribute("code");
                Type = TypeKey(mTypeCode, code == null ? "" : code.GetAttribute("displayName"));
                XmlElement time = root.SelectSingleNode("h:effectiveTime", ns) as XmlElement;
                DateCreated = ParseHl7Time(time == null ? "" : time.GetAttribute("value"));
                XmlNode title = root.SelectSingleNode("h:title", ns);
                mDescription.Text = title == null ? Path.GetFileNameWithoutExtension(file) : title.InnerText.Trim();
                XmlNode name = root.SelectSingleNode("h:recordTarget/h:patientRole/h:patient/h:name", ns);
                mPatientFamily = name == null ? null : InnerText(name.SelectSingleNode("h:family", ns));
                mPatientGiven = name == null ? null : InnerText(name.SelectSingleNode("h:given", ns));
                mFile.Text = Path.GetFileName(file);
                mInfo.Text = mTypeCode + "  " + DateCreated;
                return true;
            }
            catch (XmlException)
            {
                MessageBoxCS.Show(Path.GetFileName(file) + " is not a clinical document.");
                return false;
            }
        }

        /// <summary>
        /// The key of the document type whose CODE is the code (or the display name).
        /// </summary>
        private static decimal TypeKey(string code, string displayName)
        {
            MUClinicalDocuments types = RISDataStore.getInstance().getLookupTable(new MUClinicalDocuments().DataSetName) as MUClinicalDocuments;
            if (types != null)
            {
                foreach (MUClinicalDocuments.MU_CLINICAL_DOCUMENT_TYPERow t in types.MU_CLINICAL_DOCUMENT_TYPE.Rows)
                {
                    if (!t.IsCODENull() && (string.Equals(t.CODE, code, StringComparison.OrdinalIgnoreCase) || string.Equals(t.CODE, displayName, StringComparison.OrdinalIgnoreCase)))
                        return t.MU_CLINICAL_DOCUMENT_TYPE_KEY;
                }
            }
            return decimal.MinusOne;
        }

        /// <summary>
        /// An HL7 time (yyyyMMdd[HHmm[ss]], any zone suffix ignored); now when it is none.
        /// </summary>
        internal static DateTime ParseHl7Time(string value)
        {
            string digits = new string(value.TakeWhile(char.IsDigit).ToArray());
            string[] formats = { "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMdd" };
            foreach (string f in formats)
            {
                DateTime dt;
                if (digits.Length >= f.Length && DateTime.TryParseExact(digits.Substring(0, f.Length), f, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    return dt;
            }
            return DateTime.Now;
        }

        private static string InnerText(XmlNode node)
        {
            return node == null ? null : node.InnerText.Trim();
        }

        /// <summary>
        /// True when the document has a description and its patient (when named) is this patient.
        /// </summary>
        public new bool Validate()
        {
            if (Type == decimal.MinusOne)
            {
                MessageBoxCS.Show(mFile.Text + " has a document type (" + mTypeCode + ") that is not known.");
                return false;
            }
            if (Description.Length == 0)
            {
                MessageBoxCS.Show("Enter a description for " + mFile.Text + ".");
                mDescription.Focus();
                return false;
            }
            if (mPatient != null && mPatientFamily != null && !mPatient.IsLAST_NAMENull()
                && !string.Equals(mPatientFamily, mPatient.LAST_NAME, StringComparison.OrdinalIgnoreCase))
            {
                MessageBoxCS.Show(mFile.Text + " is the document of another patient (" + mPatientGiven + " " + mPatientFamily + ").");
                return false;
            }
            return true;
        }
    }
}
