/*
 * Opens a popup diagnosis-code search from a button and writes the chosen codes back into the
 * linked grid. On click it builds a new ICDSearchControl and seeds its AddedCodes dictionary with
 * the key, description and optional code scheme of each current row in the grid's DataView. It
 * then shows the control in an Infragistics popup. When the popup closes, codes in AddedCodes that
 * have no matching key row are loaded into the grid's table, and current rows whose key is missing
 * from AddedCodes are deleted. The column-name properties must name columns of that table, or both
 * steps do nothing.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ICD
{
    using Popup = Infragistics.Win.Misc.Popup;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
    using Velneto.RISr2.Lib;
    using Velneto.RISr2.Lib.util;

    /// <summary>
    /// Relies on mLinkedDataGrid from AddButton having a DataView as its DataSource; with any other
    /// data source the grid is left unchanged.
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public class SearchButtonICD : AddButton
    {
        #region PRIVATE MEMBERS

        /// <summary>
        /// Popup Location
        /// </summary>
        private Popup.ePlacement m_ePopupLocatin = Popup.ePlacement.BottomLeft;

        /// <summary>
        /// resource popup
        /// </summary>
        private Popup m_Popup = null;

        /// <summary>
        /// name of the key column on the datagrid as coming from the XML
        /// </summary>
        private string m_strKeyColumnName = string.Empty;

        /// <summary>
        /// name of the key Description on the datagrid as coming from the XML
        /// </summary>
        private string m_strDescriptionColumnName = string.Empty;

        /// <summary>
        /// name of the key Code Scheme on the datagrid as coming from the XML
        /// </summary>
        private string m_strCodeSchemeColumnName = string.Empty;

        /// <summary>
        /// resource search control where the user will do the searching
        /// </summary>
        private ICDSearchControl m_frmSearch = null;

        #endregion PRIVATE MEMBERS

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Gets/sets the Popup location
        /// </summary>
        [Category("_Browser Settings")]
        [Browsable(true)]
        [Description("This property describes the direction and location where the popup window for detailed searching is positioned.")]
        public Popup.ePlacement PopupPosition
        {
            // Copied to the popup's HorizontalPlacement every time it opens, so a change takes
            // effect on the next click.
            set {  m_ePopupLocatin = value; }
            get {return m_ePopupLocatin;}
        }

        /// <summary>
        /// A String property that you can set the name of the column on the datagrid to save the ICD key.
        /// </summary>
        [Category("_Browser Settings")]
        [Browsable(true)]
        [Description("Defines the KEY column from the linked data grid, to which the data will be saved")]
        public string ICDKeyColumnName
        {
            // Trimmed in place on first use; both this name and ICDDescriptionColumnName must be
            // non-blank for any reading or writing to happen.
            set { m_strKeyColumnName = value; }
            get { return m_strKeyColumnName; }
        }

        /// <summary>
        /// A String property that you can set the name of the column on the datagrid to save the resource description.
        /// </summary>
        [Category("_Browser Settings")]
        [Browsable(true)]
        [Description("Defines the DESCRIPTION column from the linked data grid, to which the data will be saved")]
        public string ICDDescriptionColumnName
        {
            // Receives the text before the first semicolon of each AddedCodes value when rows are
            // written back.
            set { m_strDescriptionColumnName = value; }
            get { return m_strDescriptionColumnName; }
        }

        /// <summary>
        /// Gets/sets the ICD code scheme column name the linked datasource grid that will be saved to
        /// </summary>
        [Category("_Browser Settings")]
        [Browsable(true)]
        [Description("Defines the DESCRIPTION column from the linked data grid, to which the data will be saved")]
        public string ICDCodeSchemeColumnName
        {
            // Optional: when it is blank or absent from the table, rows are seeded and written
            // without a scheme value. The name is trimmed at each use but stored as given.
            set { m_strCodeSchemeColumnName = value; }
            get { return m_strCodeSchemeColumnName; }
        }
        #endregion PUBLIC PROPERTIES

        #region CTOR AND DTOR
        /// <summary>
        /// Sets up the RegisterEvent.
        /// </summary>
        public SearchButtonICD()
        {
            InitializeComponent();
            // AddButton_Click is passed to EventHelper.RegisterEvent under the Click event name.
            EventHelper.RegisterEvent(this, "Click", new EventHandler(AddButton_Click));
        }
        #endregion CTOR AND DTOR

        #region PROTECTED METHODS

        /// <summary>
        /// Shows a popup search window containing the search criteria, results and the detailed information.
        /// </summary>
        protected override void AddButton_Click(object sender, EventArgs e)
        {
            // A new control per click means a popup never starts from an earlier popup's choices;
            // the field also marks the open session for m_Popup_DropDownClosed.
            m_frmSearch = new ICDSearchControl();//create new resource search every time this button is clicked.

            //populate the resource search with the codes that already exists in the view
            DataView dvData = mLinkedDataGrid.DataSource as DataView;

            //need to use a copy datatable in order not to break the CurrentRows member
            DataTable dtSourceTable = null;
            if (dvData != null)
            {
                dtSourceTable = dvData.Table;
            }
            if (dtSourceTable != null)
            {
                // Scanning a copy leaves the bound table and its views untouched while rows are
                // read.
                dtSourceTable = dtSourceTable.Copy();
                // Only current rows are taken, so rows already deleted in the grid are not seeded
                // as chosen.
                DataRow[] drBindingRows = dtSourceTable.Select("", "", DataViewRowState.CurrentRows);
                foreach (DataRow dr in drBindingRows)
                {
                    if (this.m_strDescriptionColumnName != null && this.m_strKeyColumnName != null &&
                        this.m_strKeyColumnName.Trim() != string.Empty &&
                        this.m_strDescriptionColumnName.Trim() != string.Empty)
                    {
                        this.m_strDescriptionColumnName = this.m_strDescriptionColumnName.Trim();
                        this.m_strKeyColumnName = this.m_strKeyColumnName.Trim();
                        //let's make sure the column where we need to save to, exists
                        if (dtSourceTable.Columns.Contains(this.m_strKeyColumnName) &&
                                        dtSourceTable.Columns.Contains(this.m_strDescriptionColumnName))
                        {
                            decimal decTest = -1;
                            // Rows whose key is DBNull or not numeric are skipped.
                            if (decimal.TryParse(dr[m_strKeyColumnName].ToString(), out decTest))
                            {
                                // The first row for a key wins and later rows with the same key
                                // are ignored, since Add would throw on a duplicate key.
                                if (!m_frmSearch.AddedCodes.ContainsKey(decTest))
                                {
                                    // The value is "DESCRIPTION;SCHEME" when a scheme column
                                    // exists, e.g. "Typhoid;X", and otherwise just the
                                    // description; m_Popup_DropDownClosed splits it back on the
                                    // semicolon.
                                    if (m_strCodeSchemeColumnName != null && m_strCodeSchemeColumnName.Trim() != string.Empty &&
                                         dtSourceTable.Columns.Contains(m_strCodeSchemeColumnName.Trim()))
                                        m_frmSearch.AddedCodes.Add(decTest, dr[this.m_strDescriptionColumnName].ToString()
                                                                           + ";" + dr[m_strCodeSchemeColumnName.Trim()]);
                                    else
                                        m_frmSearch.AddedCodes.Add(decTest, dr[this.m_strDescriptionColumnName].ToString());
                                }
                            }
                        }//end-if key and destination columns are actually in the table
                    }//end-if all strings are okay
                }

            }

            // A new popup per click hosts the search control and is anchored to this button.
            m_Popup = new Popup(m_frmSearch, this);
            m_Popup.AnimationSpeed = 250;
            m_Popup.BorderColor = System.Drawing.Color.DarkOliveGreen;
            m_Popup.HorizontalPlacement = this.m_ePopupLocatin;
            // The close handler is the only place where grid rows are added or removed.
            EventHelper.RegisterEvent(m_Popup, "DropDownClosed", new Popup.DropDownClosedEventHandler(m_Popup_DropDownClosed));
            m_Popup.Show();
        }

        #endregion PROTECTED METHODS

        #region PRIVATE METHODS

        /// <summary>
        /// Handles the popup drop closed event. this method updates the linked 
        /// dataView adding/removing rows as per the AddedCode list; also, updates the
        /// code parameter with the current value of the code.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="e"></param>
        private void m_Popup_DropDownClosed(object Sender, EventArgs e)
        {

            // Nothing changes if no session is open or its list is missing.
            if (m_frmSearch != null && m_frmSearch.AddedCodes != null)
            {
                DataView dvData = mLinkedDataGrid.DataSource as DataView;

                //need to use a copy datatable in order not to break the CurrentRows member
                DataTable dtSourceTable = null;
                if (dvData != null)
                {
                    dtSourceTable = dvData.Table;
                }

                if (dtSourceTable != null)
                {
                    // The copy is used to test which keys already exist and to build new rows;
                    // inserts and deletes go to the real table behind the DataView.
                    dtSourceTable = dtSourceTable.Copy();

                    if (this.m_strDescriptionColumnName != null && this.m_strKeyColumnName != null && this.m_strKeyColumnName.Trim() != string.Empty &&
                        this.m_strDescriptionColumnName.Trim() != string.Empty)
                    {
                        this.m_strDescriptionColumnName = this.m_strDescriptionColumnName.Trim();
                        this.m_strKeyColumnName = this.m_strKeyColumnName.Trim();
                        //let's make sure the column where we need to save to, exists
                        if (dtSourceTable.Columns.Contains(this.m_strKeyColumnName) &&
                                        dtSourceTable.Columns.Contains(this.m_strDescriptionColumnName))
                        {
                            //let's add the codes that are not added yet
                            foreach (KeyValuePair<decimal, string> kvPair in this.m_frmSearch.AddedCodes)
                            {
                                // Part 0 becomes the description and part 1 the scheme; any text
                                // after a second semicolon is dropped.
                                string[] mStrArray = kvPair.Value.Split(';');
                                // Select with only a filter returns current rows, so a key whose
                                // row was deleted in the grid counts as absent and is loaded
                                // again.
                                if (dtSourceTable.Select(this.m_strKeyColumnName + " = " + kvPair.Key.ToString()).Length < 1
                                        && mStrArray.Length > 0)
                                {
                                    //add the row to the binding datatable
                                    DataRow dr = dtSourceTable.NewRow();
                                    // NewRow on the copy gives a row with the same columns, so its
                                    // ItemArray lines up with the bound table when it is loaded.
                                    dr[this.m_strKeyColumnName] = kvPair.Key;
                                    dr[this.m_strDescriptionColumnName] = mStrArray[0];
                                    // After the optional scheme value is set, the item array goes
                                    // into the bound table through LoadDataRow with acceptChanges
                                    // false. That call updates a row with the same primary key if
                                    // one exists, otherwise appends a row, and leaves the change
                                    // pending so a save writes it.
                                    if (m_strCodeSchemeColumnName != null && m_strCodeSchemeColumnName.Trim() != string.Empty &&
                                        dtSourceTable.Columns.Contains(m_strCodeSchemeColumnName.Trim()) && mStrArray.Length > 1)
                                    {
                                        dr[m_strCodeSchemeColumnName.Trim()] = mStrArray[1];
                                    }
                                    ((DataView)this.mLinkedDataGrid.DataSource).Table.LoadDataRow(dr.ItemArray, false);
                                }
                            }//end-foreach

                            //let's remove the rows that user removed in this form
                            DataRow[] drBindingRows = ((DataView)this.mLinkedDataGrid.DataSource).Table.Select("", "", DataViewRowState.CurrentRows);
                            // Select returns an array, so deleting during the loop does not
                            // disturb the iteration. This pass runs on the real table, and the
                            // rows just loaded all have keys in AddedCodes, so they are kept.
                            foreach (DataRow dr in drBindingRows)
                            {
                                decimal decTest = -1;
                                // Rows with a null or non-numeric key are kept. Delete removes a
                                // newly added row outright and marks any other row as Deleted.
                                if (decimal.TryParse(dr[m_strKeyColumnName].ToString(), out decTest))
                                    if (!this.m_frmSearch.AddedCodes.ContainsKey(decTest))
                                        dr.Delete();
                            }
                        }//end-if key and destination columns are actually in the table
                    }//end-if all strings are okay
                }//end-if the datasource is non-null
            }//end-if the search control is non null
            // Clearing the field ends this popup's session; the next click builds a new control.
            m_frmSearch = null;

        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchButtonICD));
            this.SuspendLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion PRIVATE METHODS
    }

}
