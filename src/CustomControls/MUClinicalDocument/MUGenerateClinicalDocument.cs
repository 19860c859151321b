/*
 * Generates a clinical document (HL7 CDA XML) for a patient from the patient's details: the user
 * picks the document type and description, Generate writes the document and uploads it, and
 * MUClinicalDocumentRow is the uploaded row (null when nothing was generated).
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Controls;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MUClinicalDocument
{
    /// <summary>
    /// A modal dialog; the caller reads MUClinicalDocumentRow once the dialog has ended.
    /// </summary>
    public class MUGenerateClinicalDocument : Form
    {
        /// <summary>
        /// The patient's person key; the patient's details are read from the server again on each
        /// Generate.
        /// </summary>
        private readonly decimal mPersonKey;
        private readonly ComboBox mType = new ComboBox() { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox mDescription = new TextBox() { Dock = DockStyle.Top, Text = "Summary of Care" };

        /// <summary>The generated and uploaded document, null until then.</summary>
        public MUClinicalDocumentDS.MU_CLINICAL_DOCUMENTRow MUClinicalDocumentRow { get; private set; }

        public MUGenerateClinicalDocument(decimal personKey)
        {
            mPersonKey = personKey;
            Text = "Generate Clinical Document";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            // The type list comes from the lookup cache; if that lookup is not available, the
            // combo stays empty and Generate stops at the type check.
            MUClinicalDocuments types = RISDataStore.getInstance().getLookupTable(new MUClinicalDocuments().DataSetName) as MUClinicalDocuments;
            if (types != null)
            {
                // The combo shows CODE and takes the type key as its value; the shown CODE is also
                // what goes into the document as its code.
                mType.DisplayMember = types.MU_CLINICAL_DOCUMENT_TYPE.CODEColumn.ColumnName;
                mType.ValueMember = types.MU_CLINICAL_DOCUMENT_TYPE.MU_CLINICAL_DOCUMENT_TYPE_KEYColumn.ColumnName;
                mType.DataSource = types.MU_CLINICAL_DOCUMENT_TYPE;
            }
            Controls.Add(mDescription);
            Controls.Add(new Label() { Text = "Description", Dock = DockStyle.Top, Height = 16 });
            Controls.Add(mType);
            Controls.Add(new Label() { Text = "Type", Dock = DockStyle.Top, Height = 16 });
            // The Generate handler is attached to the form's AcceptButton, which the cast treats
            // as the Button set up by the line above.
            Controls.Add(Buttons.PopupForms.DialogButtons.OkCancel(this, "Generate"));
            ((Button)AcceptButton).Click += Generate_Click;
            ClientSize = new Size(320, 120);
        }

        private void Generate_Click(object sender, EventArgs e)
        {
            // The details are fetched at click time, so the document carries the patient's current
            // name and birth date.
            DataSetContainer dsc = RISDataStore.getInstance().getPatientDetails(mPersonKey);
            PatientDetail patient = dsc == null ? null : dsc.patientDetail;
            // Each check that fails shows a message and returns before anything is built or
            // uploaded.
            if (patient == null || patient.PERSON.Count == 0)
            {
                MessageBoxCS.Show("The patient was not found.");
                return;
            }
            if (mType.SelectedValue == null)
            {
                MessageBoxCS.Show("Choose the document type.");
                return;
            }
            MUClinicalDocumentDS ds = new MUClinicalDocumentDS();
            MUClinicalDocumentDS.MU_CLINICAL_DOCUMENTRow row = ds.MU_CLINICAL_DOCUMENT.NewMU_CLINICAL_DOCUMENTRow();
            // A single timestamp feeds the document's effectiveTime and both date columns, so all
            // three agree.
            DateTime now = DateTime.Now;
            row.PATIENT_PERSON_KEY = mPersonKey;
            // mType.Text is the CODE shown in the combo; MUClinicalDocument.TypeKey later matches
            // either code or displayName against CODE when the document is read back.
            row.CLINICAL_DOCUMENT = BuildDocument(patient.PERSON[0], mType.Text, mDescription.Text, now);
            row.TYPE = Convert.ToDecimal(mType.SelectedValue);
            // The same type key is stored again here as text.
            row.CLINICAL_DOCUMENT_TYPE = row.TYPE.ToString();
            row.DATE_CREATED = now;
            row.DATE_RECEIVED = now;
            row.DESCRIPTION = mDescription.Text;
            row.SOURCE = "RIS - Generated";
            ds.MU_CLINICAL_DOCUMENT.AddMU_CLINICAL_DOCUMENTRow(row);
            // The data store instance is cast to ServiceWse to reach the upload call.
            UploadMUClinicalDocumentResult result = ((ServiceWse)RISDataStore.getInstance()).UploadMUClinicalDocument(ds);
            if (!result.UploadProcessSuccessful)
            {
                MessageBoxCS.Show(result.ErrorMessage);
                return;
            }
            // The row is kept only after a successful upload, so a caller sees null unless
            // something was stored.
            MUClinicalDocumentRow = row;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A CDA header document for the patient.
        /// </summary>
        internal static string BuildDocument(PatientDetail.PERSONRow person, string type, string title, DateTime created)
        {
            // Builds only the header: code, title, effective time, and the patient's name and
            // birth date. Each text value goes through SecurityElement.Escape, which turns &, <,
            // >, quotes and apostrophes into entities so the elements and attributes stay well
            // formed.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sb.AppendLine("<ClinicalDocument xmlns=\"urn:hl7-org:v3\">");
            // Placeholder {0} is used twice, so code and displayName carry the same escaped text.
            sb.AppendFormat("  <code code=\"{0}\" displayName=\"{0}\"/>\n", SecurityElement.Escape(type));
            sb.AppendFormat("  <title>{0}</title>\n", SecurityElement.Escape(title));
            // The time is written as yyyyMMddHHmmss, the longest format ParseHl7Time accepts, so
            // reading the document back recovers the time to the second.
            sb.AppendFormat("  <effectiveTime value=\"{0}\"/>\n", created.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            sb.AppendLine("  <recordTarget><patientRole><patient>");
            // Missing names are written as empty elements; MUClinicalDocument.Validate compares
            // the family name with the patient's last name.
            sb.AppendFormat("    <name><given>{0}</given><family>{1}</family></name>\n",
                SecurityElement.Escape(person.IsFIRST_NAMENull() ? "" : person.FIRST_NAME), SecurityElement.Escape(person.IsLAST_NAMENull() ? "" : person.LAST_NAME));
            // A patient with no birth date gets no birthTime element at all.
            if (!person.IsBIRTH_DATENull())
                sb.AppendFormat("    <birthTime value=\"{0}\"/>\n", person.BIRTH_DATE.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            sb.AppendLine("  </patient></patientRole></recordTarget>");
            sb.AppendLine("</ClinicalDocument>");
            return sb.ToString();
        }
    }
}
