/*
 * Builds one editable output-column row whose inputs are a caption, a source column, a type of
 * either original data or lookup, and then a lookup data set, table, key and added field.
 * LoadControl must run first: it stores the main data set and table, fills the combo boxes from
 * TablesAndFields and applies any saved values through deSerialize. Selection handlers chain into
 * each other: a data set fills the table list, a table fills the key and field lists, and the type
 * and source column decide which lookup combos are enabled. Caption checks put their message on
 * the ErrorProvider, where IsValid reads it back, and Serialize turns the current choices into an
 * XElement, or null when required fields are blank. Delete, move up and move down only raise
 * events for the owner to act on.
 */
using Velneto.RISr2.Lib.LogWriter;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    public partial class LookUpColumn : UserControl
    {
        /// <summary>
        /// Main data set and table given to LoadControl; fillLookUpColumns reads them to list the
        /// source columns.
        /// </summary>
        private string mLookupDataSet;
        private string mLookUpDataTable;

        /// <summary>
        /// Raised when the user asks to delete this column.
        /// </summary>
        public event EventHandler Delete;

        /// <summary>
        /// Raised when the user asks to move this column up.
        /// </summary>
        public event EventHandler MoveUp;

        /// <summary>
        /// Raised when the user asks to move this column down.
        /// </summary>
        public event EventHandler MoveDown;

        /// <summary>
        /// Holds the data set name last used to fill the table list, so that reselecting the same
        /// data set does not refill the tables and reset the chosen table.
        /// </summary>
        private string currentLookUpDataTable = string.Empty;

        /// <summary>
        /// The logger object
        /// </summary>
        public static log4net.ILog Logger = LogManager.GetCachedLogger("CustomizationStudio.ColumnSelector");

        /// <summary>
        /// LookUpColumn constructor.
        /// </summary>
        public LookUpColumn()
        {
            if (Logger.IsDebugEnabled) Logger.Debug("LookUpColumn constructor start.");

            InitializeComponent();

            if (Logger.IsDebugEnabled) Logger.Debug("LookUpColumn constructor end.");
        }

        /// <summary>
        /// Sets the form controls with the data it receives.
        /// </summary>
        /// <param name="lookupDataSet">The lookup dataset which is used for the report.</param>
        /// <param name="lookUpDataTable">The lookup datatable which is used for the report.</param>
        /// <param name="deSerializeData">The data that was deserialized from the column setting file.</param>
        public void LoadControl(string lookupDataSet, string lookUpDataTable, Dictionary<string, object> deSerializeData = null)
        {
            // Both names are required; if either is null or empty, every combo box is left without
            // items and no saved data is applied.
            if (String.IsNullOrEmpty(lookupDataSet) || String.IsNullOrEmpty(lookUpDataTable))
            {
                if (Logger.IsDebugEnabled) Logger.Debug("LookUpColumn LoadControl function did not run because the data set or data table invalid .");
                return;
            }

            if (Logger.IsDebugEnabled) Logger.Debug(string.Format("LookUpColumn LoadControl function start. Data set {0}. Data table {1}.", lookupDataSet, lookUpDataTable));

            mLookupDataSet = lookupDataSet;
            mLookUpDataTable = lookUpDataTable;

            // Fill the look up columns
            fillLookUpColumns();

            // Fill date sets
            this.comboBoxDataSets.Items.AddRange(TablesAndFields.GetDataSets());
            // Selecting index 1 picks the second data set returned and fires
            // comboBoxDataSets_SelectedIndexChanged, which sees a different name than the empty
            // currentLookUpDataTable and fills the table list.
            this.comboBoxDataSets.SelectedIndex = 1;
            currentLookUpDataTable = this.comboBoxDataSets.Text;

            // Index 0 is "Original Data"; selecting it fires the type handler, which disables the
            // lookup combos and reruns the caption check before any saved values are applied.
            this.comboBoxCoulmnType.SelectedIndex = 0;

            // Load saved data
            if (deSerializeData != null)
            {
                // Runs last, so saved values overwrite the defaults chosen above rather than being
                // overwritten by them.
                deSerialize(deSerializeData);
            }

            if (Logger.IsDebugEnabled) Logger.Debug("LookupExpand LookUpColumn function end.");
        }

        /// <summary>
        /// The selected index of the combo box with the available columns from the selected report main dataset table.
        /// </summary>
        /// <param name="sender">The event originator.</param>
        /// <param name="e">Any event arguments.</param>
        private void comboBoxLookUpColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler is wired only to comboBoxLookUpColumns, so the cast is expected to
            // succeed.
            if (sender is ComboBox)
            {
                if (Logger.IsDebugEnabled) Logger.Debug("comboBoxLookUpColumns_SelectedIndexChanged event start.");

                ComboBox comboBoxLookUp = sender as ComboBox;

                bool comboLookUpsActive;

                // The blank entry added by fillLookUpColumns means no source column, so the lookup
                // combos stay disabled even when the type is Lookup.
                if (comboBoxLookUp.Text == String.Empty)
                {
                    comboLookUpsActive = false;
                }
                else if (this.comboBoxCoulmnType.Text != "Lookup")
                {
                    comboLookUpsActive = false;
                }
                else
                {
                    comboLookUpsActive = true;
                }

                // Together with comboBoxCoulmnType_SelectedIndexChanged, this keeps the rule that
                // lookup inputs are enabled only when the type is Lookup and a source column is
                // chosen.
                this.comboBoxDataSets.Enabled = comboLookUpsActive;
                this.comboBoxExpandedTable.Enabled = comboLookUpsActive;
                this.comboBoxColumeToAdd.Enabled = comboLookUpsActive;
                this.comboBoxForeignKey.Enabled = comboLookUpsActive;

                if (Logger.IsDebugEnabled) Logger.Debug("comboBoxLookUpColumns_SelectedIndexChanged event end.");
            }
        }

        /// <summary>
        /// When the data set name is changed fill the lookup tables.
        /// </summary>
        /// <param name="sender">The event originator.</param>
        /// <param name="e">Any event arguments.</param>
        private void comboBoxDataSets_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The comparison skips refilling when the name has not changed, for example when
            // deSerialize assigns the data set that is already selected, so the chosen table is
            // kept.
            if (currentLookUpDataTable != (sender as ComboBox).Text)
            {
                fillcomboBoxExpandedTable();
                currentLookUpDataTable = (sender as ComboBox).Text;
            }
        }

        /// <summary>
        /// When the data table is selected fill the data fields.
        /// </summary>
        /// <param name="sender">The event originator.</param>
        /// <param name="e">Any event arguments.</param>
        private void comboBoxExpandedTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both names must be present to query fields; a blank table entry from
            // fillcomboBoxExpandedTable stops here and leaves the key and field lists as they
            // were.
            if (!String.IsNullOrEmpty(this.comboBoxDataSets.Text) && !String.IsNullOrEmpty(this.comboBoxExpandedTable.Text))
            {
                this.comboBoxColumeToAdd.Items.Clear();
                // The added field and the foreign key are both picked from the fields of the same
                // lookup table, and each list defaults to its first field.
                this.comboBoxColumeToAdd.Items.AddRange(TablesAndFields.GetDataFieldsByTable(this.comboBoxDataSets.Text, this.comboBoxExpandedTable.Text));

                this.comboBoxColumeToAdd.SelectedIndex = 0;

                this.comboBoxForeignKey.Items.Clear();
                this.comboBoxForeignKey.Items.AddRange(TablesAndFields.GetDataFieldsByTable(this.comboBoxDataSets.Text, this.comboBoxExpandedTable.Text));
                this.comboBoxForeignKey.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Depending on if the "Lookup" or "Original Data" is selected determine if the controls should be 
        /// enabled to capture user data.
        /// </summary>
        /// <param name="sender">The event originator.</param>
        /// <param name="e">Any event arguments.</param>
        private void comboBoxCoulmnType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stays false for "Original Data", and also for Lookup while no source column is
            // chosen.
            bool comboBoxesActive = false;

            // Remove any dates if the original data is selected
            if (this.comboBoxCoulmnType.Text == "Original Data")
            {
                // Clears the lookup choices so that switching back to original data leaves no
                // stale table, key or field shown.
                this.comboBoxExpandedTable.Text = String.Empty;
                this.comboBoxColumeToAdd.Text = String.Empty;
                this.comboBoxForeignKey.Text = String.Empty;
            }
            else if (!String.IsNullOrEmpty(this.comboBoxLookUpColumns.Text))
            {
                comboBoxesActive = true;
            }

            this.comboBoxDataSets.Enabled = comboBoxesActive;
            this.comboBoxExpandedTable.Enabled = comboBoxesActive;
            this.comboBoxColumeToAdd.Enabled = comboBoxesActive;
            this.comboBoxForeignKey.Enabled = comboBoxesActive;

            // Test for bad column caption names. This is required because a bad name was present for a look-up
            txtColumnCaption_TextChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// When the user enters a new column caption give the option to delete this custom column and make sure the name is not the 
        /// same as an existing column.
        /// </summary>
        /// <param name="sender">The event originator.</param>
        /// <param name="e">Any event arguments.</param>
        private void txtColumnCaption_TextChanged(object sender, EventArgs e)
        {
            // Accepts a letter or underscore followed by letters, digits, underscores, hyphens,
            // dots or whitespace, ignoring case: "Exam Date" and "_code-1" pass, while "1st" and
            // "Dose%" fail.
            Regex regX = new Regex(@"^([_a-z][\w-\.\s]*)$", RegexOptions.IgnoreCase);
            // A caption that is empty or only trailing spaces raises no format error; "   " trims
            // to empty and falls through to the checks below.
            if (!string.IsNullOrEmpty(this.txtColumnCaption.Text.TrimEnd()) && !regX.IsMatch(this.txtColumnCaption.Text))
            {
                errorProvider.SetError(this.txtColumnCaption, "Name must begin with a letter and can only contain letters and numbers");
                if (Logger.IsDebugEnabled) Logger.Debug(string.Format("An error indicator was add to column {0}. Error 'Name must begin with a letter and can only contain letters and numbers'.", this.txtColumnCaption.Text));
            }
            else if ("Lookup" == this.comboBoxCoulmnType.Text)
            {
                foreach (object lookUp in this.comboBoxLookUpColumns.Items)
                {
                    // The comparison ignores case and trailing spaces, so "patientid " clashes
                    // with a column "PatientID"; the non-empty test keeps a blank caption from
                    // matching the blank list entry.
                    if ((this.txtColumnCaption.Text.ToUpper().TrimEnd() == lookUp.ToString().ToUpper()) && !string.IsNullOrEmpty(this.txtColumnCaption.Text.ToUpper().TrimEnd()))
                    {
                        errorProvider.SetError(this.txtColumnCaption, "The column caption can’t be the same as an existing column name");
                        if (Logger.IsDebugEnabled) Logger.Debug(string.Format("An error indicator was add to column {0}. Error 'The column caption can’t be the same as an existing column name'.", this.txtColumnCaption.Text));
                        // Returns at the first clash so the error set here is not cleared below.
                        return;
                    }
                }
                // Clear removes every error on this provider; only the caption ever carries one,
                // so this marks the row as valid.
                errorProvider.Clear();
            }
            else
            {
                errorProvider.Clear();
            }
        }

        /// <summary>
        /// Provide the option to delete this expanded lookup control.
        /// </summary>
        /// <param name="sender">The event originator.</param>
        /// <param name="e">Any event arguments.</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (Logger.IsDebugEnabled) Logger.Debug("btnDelete_Click event start.");

            // The row does not remove itself; it only notifies subscribers, and nothing happens if
            // none are attached.
            if (this.Delete != null)
            {
                Delete(this, EventArgs.Empty);
            }

            if (Logger.IsDebugEnabled) Logger.Debug("btnDelete_Click event end.");
        }

        /// <summary>
        /// This expanded lookup will be moved up in the list of columns and will move if somewhere in the list.
        /// </summary>
        /// <param name="sender">The event originator.</param>
        /// <param name="e">Any event arguments.</param>
        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            if (Logger.IsDebugEnabled) Logger.Debug("btnMoveUp_Click event start.");

            // Only subscribers act on the move; the row does not change its own position.
            if (this.MoveUp != null)
            {
                MoveUp(this, EventArgs.Empty);
            }

            if (Logger.IsDebugEnabled) Logger.Debug("btnMoveUp_Click event end.");
        }

        /// <summary>
        /// This expanded lookup will be moved down in the list of columns and will move if somewhere in the list.
        /// </summary>
        /// <param name="sender">The event originator.</param>
        /// <param name="e">Any event arguments.</param>
        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            if (Logger.IsDebugEnabled) Logger.Debug("btnMoveDown_Click event start.");

            if (this.MoveDown != null)
            {
                MoveDown(this, EventArgs.Empty);
            }

            if (Logger.IsDebugEnabled) Logger.Debug("btnMoveDown_Click event end.");
        }

        /// <summary>
        /// Takes the data that was serialized from the selected file and sets them in the control.
        /// </summary>
        /// <param name="dicValues">The serialized data from the file.</param>
        private void deSerialize(Dictionary<string, object> dicValues)
        {
            if (Logger.IsDebugEnabled) Logger.Debug("deSerialize function start.");

            // Each key is optional, and values are cast to string, so a saved value of any other
            // type throws here.
            if (dicValues.ContainsKey("ColumnCaption"))
            {
                this.txtColumnCaption.Text = (string)dicValues["ColumnCaption"];
            }
            if (dicValues.ContainsKey("ColumnType"))
            {
                // Setting the type before the source column means the type handler runs while no
                // source column is selected and disables the lookup combos; the next step enables
                // them again through the source column handler.
                this.comboBoxCoulmnType.Text = (string)dicValues["ColumnType"];
            }
            if (dicValues.ContainsKey("ColumnToExtend"))
            {
                this.comboBoxLookUpColumns.Text = (string)dicValues["ColumnToExtend"];
            }
            if (dicValues.ContainsKey("ExtendedDataSet"))
            {
                // Assigning a different data set refills the table list through its handler, which
                // is why the table is restored after it.
                this.comboBoxDataSets.Text = (string)dicValues["ExtendedDataSet"];
                // Enabled is forced on for every restored lookup value, whatever the handlers
                // decided.
                this.comboBoxDataSets.Enabled = true;
            }
            if (dicValues.ContainsKey("ExtendedDataTable"))
            {
                // Assigning the table refills the key and field lists and selects their first
                // entries, so the saved key and field must be applied after this to win.
                this.comboBoxExpandedTable.Text = (string)dicValues["ExtendedDataTable"];
                this.comboBoxExpandedTable.Enabled = true;
            }
            if (dicValues.ContainsKey("ExtendedColumnForeignKey"))
            {
                this.comboBoxForeignKey.Text = (string)dicValues["ExtendedColumnForeignKey"];
                this.comboBoxForeignKey.Enabled = true;
            }
            if (dicValues.ContainsKey("ColumeToAdd"))
            {
                this.comboBoxColumeToAdd.Text = (string)dicValues["ColumeToAdd"];
                this.comboBoxColumeToAdd.Enabled = true;
            }

            if (Logger.IsDebugEnabled) Logger.Debug("deSerialize function end.");
        }

        /// <summary>
        /// Fills the look up combo box with the rt column names for the main dataset table. This function
        /// should not be used to fill the data sets and the tables.
        /// </summary>
        private void fillLookUpColumns()
        {
            if (Logger.IsDebugEnabled) Logger.Debug("fillLookUpColumns function start.");

            // The main table's fields become the source column choices; the check only skips
            // adding an empty array.
            string[] columns = TablesAndFields.GetDataFieldsByTable(mLookupDataSet, mLookUpDataTable);
            if (columns.Length != 0)
                this.comboBoxLookUpColumns.Items.AddRange(columns);
            // The blank entry is always appended and selected, so a fresh row starts with no
            // source column, and the selection fires the handler that keeps the lookup combos
            // disabled.
            this.comboBoxLookUpColumns.Items.Add(string.Empty);
            this.comboBoxLookUpColumns.SelectedItem = string.Empty;

            if (Logger.IsDebugEnabled) Logger.Debug("fillLookUpColumns function end.");
        }

        /// <summary>
        /// The name of the data table to retrieve extended data from the dataset.
        /// </summary>
        private void fillcomboBoxExpandedTable()
        {
            if (Logger.IsDebugEnabled) Logger.Debug("fillcomboBoxExpandedTable function start.");

            // With no data set selected, the table list is left untouched.
            if (this.comboBoxDataSets.SelectedItem != null)
            {
                this.comboBoxExpandedTable.Items.Clear();

                string[] lookupTables = TablesAndFields.GetDataTablesBySet(this.comboBoxDataSets.Text);
                // An empty result yields a single blank entry, so SelectedIndex 0 below is always
                // valid; that blank table then fails the guard in
                // comboBoxExpandedTable_SelectedIndexChanged.
                if (lookupTables.Length != 0)
                    this.comboBoxExpandedTable.Items.AddRange(lookupTables);
                else
                    this.comboBoxExpandedTable.Items.Add(string.Empty);
                this.comboBoxExpandedTable.SelectedIndex = 0;
            }

            if (Logger.IsDebugEnabled) Logger.Debug("fillcomboBoxExpandedTable function end.");
        }

        /// <summary>
        /// Serializes the data within the control to an XML stream.
        /// </summary>
        /// <param name="columnNumber">The original data column to expand on</param>
        /// <returns>The xml generated by serializing the user input.</returns>
        public XElement Serialize(int columnNumber)
        {
            if (Logger.IsDebugEnabled) Logger.Debug("Serialize.");

            // Save a copy of the original data but change the name if the user changes it
            if (this.comboBoxCoulmnType.Text == "Original Data")
            {
                // Without a source column there is nothing to copy, so the row is left out of the
                // output by returning null.
                if (comboBoxLookUpColumns.Text == String.Empty)
                {
                    return null;
                }

                // A blank caption falls back to the source column name: source "ExamDate" with no
                // caption saves ColumnCaption "ExamDate".
                string columnHeaderText = String.IsNullOrEmpty(txtColumnCaption.Text) ? comboBoxLookUpColumns.Text : txtColumnCaption.Text;
                XElement originalData =
                   new XElement("LookupExpand",
                       new XElement("ColumnType", comboBoxCoulmnType.Text),
                       new XElement("ColumnToExtend", comboBoxLookUpColumns.Text),
                       new XElement("ColumnCaption", columnHeaderText),
                       new XElement("ColumnNumber", columnNumber.ToString())
                   );

                return originalData;
            }
            else
            {
                // A lookup row needs all six inputs, including a caption, and a single blank one
                // returns null instead of a partial element.
                if (comboBoxLookUpColumns.Text == String.Empty ||
                   comboBoxDataSets.Text == String.Empty ||
                   comboBoxExpandedTable.Text == String.Empty ||
                   comboBoxForeignKey.Text == String.Empty ||
                   comboBoxColumeToAdd.Text == String.Empty ||
                   txtColumnCaption.Text == String.Empty)
                {
                    return null;
                }

                // The element names match the keys that deSerialize reads, so output from this
                // method can be loaded back into a row.
                XElement lookupData =
                   new XElement("LookupExpand",
                       new XElement("ColumnType", comboBoxCoulmnType.Text),
                       new XElement("ColumnCaption", txtColumnCaption.Text),
                       new XElement("ColumnToExtend", comboBoxLookUpColumns.Text),
                       new XElement("ExtendedDataSet", comboBoxDataSets.Text),
                       new XElement("ExtendedDataTable", comboBoxExpandedTable.Text),
                       new XElement("ExtendedColumnForeignKey", comboBoxForeignKey.Text),
                       new XElement("ColumeToAdd", comboBoxColumeToAdd.Text),
                       new XElement("ColumnNumber", columnNumber.ToString())
                       );

                return lookupData;
            }
        }

        /// <summary>
        /// Returns an error if the input is not valid.
        /// </summary>
        /// <returns>The data entered isn't valid.</returns>
        public string IsValid()
        {
            // ErrorProvider returns an empty string when no error is set, so an empty result means
            // the caption passed both checks.
            return errorProvider.GetError(txtColumnCaption);
        }

        /// <summary>
        /// Returns the custom column name.
        /// </summary>
        /// <returns>Returns the custom column name.</returns>
        public string GetCaption()
        {
            // Normalizes the caption for comparison: " Dose " becomes " DOSE", since only trailing
            // spaces are removed; the second ToUpper has no further effect.
            return this.txtColumnCaption.Text.ToUpper().TrimEnd().ToUpper();
        }
    }
}
