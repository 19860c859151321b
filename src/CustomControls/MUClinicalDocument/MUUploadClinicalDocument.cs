/*
 * Lets staff pick one or more XML clinical documents for a patient, wraps each file that
 * MUClinicalDocument.Initialize accepts in a control stacked in pMain, and hands them back through
 * ClinicalDocuments. The file dialog opens as soon as the form loads, and cancelling it or having
 * no file accepted sets the result to Cancel so the form closes at once. OK runs each document's
 * Validate and keeps the form open while any fails. SetSize then fits the form to its contents,
 * capped near the primary screen height.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MUClinicalDocument
{
	class ListViewItemComparer : IComparer
	{
		/// <summary>
		/// Orders items by the DateTime held in their Tag, earliest first; an item whose Tag is not
		/// a DateTime throws an invalid cast.
		/// </summary>
		public int Compare(object x, object y)
		{
			return DateTime.Compare((DateTime)((ListViewItem)x).Tag, (DateTime)((ListViewItem)y).Tag);
		}
	}


	public partial class MUUploadClinicalDocument : Form
    {
        private PatientDetail.PERSONRow m_drPatient = null;

        public MUUploadClinicalDocument(PatientDetail.PERSONRow p_drPatient)
        {
            InitializeComponent();

            m_drPatient = p_drPatient;
        }

        public MUClinicalDocument[] ClinicalDocuments
        {
            get
            {
                // Every control in pMain is cast to MUClinicalDocument, so the panel must hold
                // nothing else.
                return (from c in pMain.Controls.Cast<MUClinicalDocument>()
                        select c).ToArray();
            }
        }

        private void MUUploadClinicalDocument_Load(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = true;
            ofd.Filter = "Clinical Documents (*.xml)|*.xml";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                // create a clinical document control for each file this user opend
                foreach (string filename in ofd.FileNames)
                {
                    MUClinicalDocument document = new MUClinicalDocument(m_drPatient);
                    // Files that Initialize rejects are dropped without being shown.
                    if (document.Initialize(filename))
                        pMain.Controls.Add(document);
                }

                // if no documents were added, cancel this form
                if (pMain.Controls.Count == 0)
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

                SetSize();
            }
            else
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

            ofd.Dispose();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            bool valid = true;
            for (int i = 0; i < pMain.Controls.Count && valid; i++)
            {
                Control c = pMain.Controls[i];
                valid = ((MUClinicalDocument)c).Validate();
            }

            // Clearing the result overrides the OK set by the button's DialogResult, so the form
            // stays open for corrections.
            if (!valid)
                this.DialogResult = System.Windows.Forms.DialogResult.None;
        }

        private void SetSize()
        {
            int newHeight;
            int newWidth;
            int panelHeight;
            int panelWidth;

            panelWidth = pMain.Width;
            newWidth = this.Width;

            int mHeight = SystemInformation.PrimaryMonitorSize.Height;
            // Example: on a 1000-pixel-high screen the cap is 900, so a taller form gets a panel
            // 809 high (900 less 91), a form height of 900 plus the button strip, and 17 extra
            // pixels of width on both.
            if (this.Height > (mHeight * 0.9))
            {
                // resize on to 90% of screen height.
                newHeight = Convert.ToInt32((mHeight * 0.9) - 91);
                panelHeight = Convert.ToInt32(mHeight * 0.9);
                panelWidth += 17;
                newWidth += 17;
            }
            else
            {
                newHeight = pMain.Height;
                panelHeight = this.Height;
            }

            // The designer turns AutoSize on with GrowAndShrink, so switching it off lets the
            // explicit sizes below stick.
            pMain.AutoSize = false;
            this.AutoSize = false;

            this.Height = panelHeight + pButtom.Height;
            this.Width = newWidth;

            pMain.Height = newHeight;
            pMain.Width = panelWidth;
        }
    }
}
