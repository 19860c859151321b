/*
 * Shows one diagnosis-code search result as a row with an Add/Remove button, a green tick picture,
 * the code, and a description that truncates with an ellipsis and has a tooltip. A parent sets
 * IsAdded and then DataSource. The DataSource setter checks the row, looks up the coding scheme
 * code in the shared lookup table, and builds the key and packed text that will be sent later.
 * Each button click flips the added state and raises ICDCodeAdded with that key and text, so the
 * parent can keep its own list of chosen codes in step.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ICD
{
    /// <summary>
    /// Setting IsAdded after DataSource changes nothing on screen, because only RefreshData and
    /// btnAdd_Click touch the tick and the button caption.
    /// </summary>
    public class ICDSearchItemControl : UserControl
    {
        #region EVENTS

        /// <summary>
        ///  delegate method used as eventhandler for the ICD Code event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="decICDCodeKey"></param>
        /// <param name="strICDCodeConcatData"></param>
        public delegate void ICDCodeAddedEventHandler(Object sender, decimal decICDCodeKey, string strICDCodeConcatData);

        /// <summary>
        /// Event that passes the selected ICD code to the parent.
        /// </summary>
        public event ICDCodeAddedEventHandler ICDCodeAdded;

        #endregion EVENTS

        #region PRIVATE MEMBERS

        /// <summary>
        /// key column name coming from the datasource row.
        /// </summary>
        private const string KEY_COLUMN_NAME = "INDICATION_CODE_KEY";

        /// <summary>
        /// code column name coming from the datasource row.
        /// </summary>
        private const string CODE_COLUMN_NAME = "CODE";

        /// <summary>
        ///Description column name coming from the datasource row.
        /// </summary>
        private const string DESCRIPTION_COLUMN_NAME = "DESCRIPTION";

        /// <summary>
        /// Code Scheme Coulumn name as coming from the xml data row.
        /// </summary>
        private const string CODE_SCHEME_COLUMN_NAME = "CODE_SCHEME_KEY";

        /// <summary>
        /// The row being shown; its table must hold the key, code, description and code scheme
        /// columns, or RefreshData throws.
        /// </summary>
        private DataRow m_drDataSource = null;

        /// <summary>
        /// field used to store the ICD key
        /// </summary>
        private decimal m_decICDCodeKey = -1;

        /// <summary>
        /// field to store the code+description of the control.
        /// </summary>
        private string m_decICDCodeData = string.Empty;

        /// <summary>
        /// ICD item indicating if the item has been added or not
        /// </summary>
        private bool m_bIsAdded = false;

        /// <summary>
        /// Needed for designer support - no need to touch.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// btnAdd's caption and picAddedV's visibility are kept in step with m_bIsAdded by
        /// RefreshData and btnAdd_Click.
        /// </summary>
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.ToolTip ttDescription;
        private System.Windows.Forms.PictureBox picAddedV;

        #endregion PRIVATE MEMBERS

        #region PUBLIC PROPERTIES

        /// <summary>
        /// ICD item indicating if the item has been added or not
        /// </summary>
        public bool IsAdded
        {
            // Only stores the flag; assign it before DataSource so that RefreshData can show the
            // tick and the Remove caption.
            set {m_bIsAdded = value;}
            get { return m_bIsAdded; }
        }

        #endregion PUBLIC PROPERTIES

        #region CTOR AND DTOR

        public ICDSearchItemControl()
        {
            InitializeComponent();
        }

        #endregion CTOR AND DTOR

        #region PUBLIC METHODS

        /// <summary>
        /// Dataor used to store the current datarow.
        /// </summary>
        public DataRow DataSource
        {
            get { return m_drDataSource; }
            set
            {
                m_drDataSource = value;

                // Assigning a row redraws the item at once, so a row with a missing column or a
                // non-numeric key makes this setter throw.
                RefreshData();//refresh the GUi based on the new datarow
            }
        }

        #endregion PUBLIC METHODS

        #region PRIVATE METHODS

        /// <summary>
        /// This method refreshes the entire search GUI based on the new datarow DataSource.
        /// </summary>
        private void RefreshData()
        {
            //clear gui
            lblCode.Text = string.Empty;
            lblDescription.Text = string.Empty;

            //check that the datarow exists and that key,code,description and code scheme columns exist in it
            if (m_drDataSource != null &&
                                         m_drDataSource.Table.Columns.Contains(KEY_COLUMN_NAME) &&
                                         m_drDataSource.Table.Columns.Contains(CODE_COLUMN_NAME) &&
                                         m_drDataSource.Table.Columns.Contains(DESCRIPTION_COLUMN_NAME) &&
                                            m_drDataSource.Table.Columns.Contains(CODE_SCHEME_COLUMN_NAME))
            {
                //Try parsing the key column
                decimal decTest = -1;
                // The key is read through ToString, so a DBNull or text such as "abc" fails here
                // and throws, while "12" gives 12.
                if (decimal.TryParse(m_drDataSource[KEY_COLUMN_NAME].ToString(), out decTest))//parsing can be done
                {
                    CodingScheme ICDLookupTable = new CodingScheme();
                    // The instance created above only supplies the DataSet name used to fetch the
                    // shared CodingScheme lookup table from the RISDataStore singleton.
                    ICDLookupTable = (CodingScheme)RISDataStore.getInstance().getLookupTable(ICDLookupTable.DataSetName);
                    // The row's code scheme value becomes part of the filter text; when no scheme
                    // row matches, strCodeScheme stays empty and the packed text ends in a bare
                    // semicolon.
                    CodingScheme.CODING_SCHEMERow[] ICD_Row =
                            (CodingScheme.CODING_SCHEMERow[])ICDLookupTable.CODING_SCHEME.Select("CODING_SCHEME_KEY = " + m_drDataSource[CODE_SCHEME_COLUMN_NAME].ToString());

                    string strCodeScheme = string.Empty;
                    if (ICD_Row.Length > 0)
                        strCodeScheme = ICD_Row[0].CODE;

                    m_decICDCodeKey = decTest;//store the ICD code key in the text field.
                    // Packs the data as "CODE, DESCRIPTION;SCHEME", e.g. code A01, description
                    // Typhoid and scheme X give "A01, Typhoid;X"; the semicolon separates the
                    // scheme from the rest.
                    m_decICDCodeData = string.Format("{0}, {1};{2}", m_drDataSource[CODE_COLUMN_NAME].ToString(), m_drDataSource[DESCRIPTION_COLUMN_NAME].ToString(), strCodeScheme);
                    //Update the controls display

                    lblCode.Text = m_drDataSource[CODE_COLUMN_NAME].ToString();//Code.
                    lblDescription.Text = m_drDataSource[DESCRIPTION_COLUMN_NAME].ToString();//Description
                    // The label uses AutoEllipsis, so the tooltip is the only way to read a
                    // description wider than the label.
                    ttDescription.SetToolTip(lblDescription, lblDescription.Text);

                    //check if this item is already added before and mark it accordingly
                    if (m_bIsAdded == true)
                    {
                        // When the parent has marked this code as chosen, show the tick and offer
                        // removal instead of adding.
                        picAddedV.Visible = true;
                        btnAdd.Text = GUIIntercept.ApplyTranslation("Remove");//GLOBAL_TRANS//
                    }
                    else
                    {
                        picAddedV.Visible = false;
                        btnAdd.Text = GUIIntercept.ApplyTranslation("Add");//GLOBAL_TRANS//
                    }
                }
                else//parsing cannot be done
                {
                    throw new Exception("KEY column is not in the correct format");
                }
            }
            else
            {
                // Raised when the row is null or any of the four required columns, including the
                // code scheme column, is absent.
                throw new Exception("KEY, CODE or DESCRIPTION columns could not be found in the search result row");
            }
        }

        /// <summary>
        ///  Add code eventhandler - this code route this add request to the parent using delegate
        ///  and event ICDCodeAdded.
        ///  Add button is being toggled here between add and remove based on the action taken.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            //check if item has already been added - toggle if not.
            if (m_bIsAdded == true)
            {
                // Undo a previous add: hide the tick and offer Add again.
                picAddedV.Visible = false;
                m_bIsAdded = false;
                btnAdd.Text = GUIIntercept.ApplyTranslation("Add");//GLOBAL_TRANS//
            }
            else
            {
                // Mark as added: show the tick and offer Remove.
                picAddedV.Visible = true;
                m_bIsAdded = true;
                btnAdd.Text = GUIIntercept.ApplyTranslation("Remove");//GLOBAL_TRANS//
            }

            //Sting the request from this control to the parent.
            if (ICDCodeAdded != null)
                ICDCodeAdded(this, m_decICDCodeKey, m_decICDCodeData);//Emit the signal
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns ttDescription, so disposing it also releases the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lblCode = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.ttDescription = new System.Windows.Forms.ToolTip(this.components);
            this.picAddedV = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picAddedV)).BeginInit();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(3, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblCode.Location = new System.Drawing.Point(114, 3);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(61, 15);
            this.lblCode.TabIndex = 1;
            this.lblCode.Text = "A00.000D";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoEllipsis = true;
            this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblDescription.Location = new System.Drawing.Point(181, 3);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(433, 30);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "Long Description of the Code Long Description of the Code Long Description of th" +
                "e Code Long Description of the Code Long Description of the Code";
            // 
            // picAddedV
            // 
            this.picAddedV.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.green;
            this.picAddedV.InitialImage = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.green;
            this.picAddedV.Location = new System.Drawing.Point(84, 3);
            this.picAddedV.Name = "picAddedV";
            this.picAddedV.Size = new System.Drawing.Size(24, 17);
            this.picAddedV.TabIndex = 3;
            this.picAddedV.TabStop = false;
            this.picAddedV.Visible = false;
            // 
            // ICDSearchItemControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picAddedV);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.btnAdd);
            this.Name = "ICDSearchItemControl";
            this.Size = new System.Drawing.Size(614, 33);
            ((System.ComponentModel.ISupportInitialize)(this.picAddedV)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion PRIVATE METHODS
    }
}
