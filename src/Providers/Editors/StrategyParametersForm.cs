/*
 * Loads a strategy's required parameters and any saved parameter XML into a two-column grid. Each
 * row pairs a parameter name with a combo box of candidate controls. The strategy's
 * RequiredParameterAttribute list gives each parameter a control type, kept in
 * _requiredParameterNamesList. SelectionChanged uses that map to limit the current row's choices
 * to controls of that type or a subclass. Combo entries read "Name (TypeName)", and OK strips the
 * suffix and writes Name/Value pairs into the XML string exposed by StrategyParameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Linq;
using System.Text;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors {
    public partial class StrategyParametersForm : Form {
        /// <summary>
        /// Saved parameter XML passed in; load strips its spaces and line breaks before parsing.
        /// </summary>
        String _currentStrategyParameters;
        /// <summary>
        /// Candidate controls; every item is cast to Control when the choice lists are built.
        /// </summary>
        ArrayList _controlsList;     
        /// <summary>
        /// Dialog result: null until OK is pressed, empty when no row has a chosen control,
        /// otherwise the Parameters XML.
        /// </summary>
        String _strategyParameters;
        String _strategyName;
        /// <summary>
        /// Maps a parameter name to its required control Type; Add throws if the same name is added
        /// twice.
        /// </summary>
        Hashtable _requiredParameterNamesList;       
        public string StrategyParameters  {
            get { return _strategyParameters; }          
        }
        public StrategyParametersForm(String currentStrategyParameters,ArrayList controlsList,String strategyName)        
        {           
            InitializeComponent(); 
            _currentStrategyParameters = currentStrategyParameters;
            _controlsList = controlsList;
            _strategyParameters = null;
            _strategyName = strategyName;
            _requiredParameterNamesList = new Hashtable();                       
        }

        /// <summary>
        /// Rebuilds the current row's choices; a row whose name is not a known required parameter
        /// is offered every control.
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e) {

            if (_requiredParameterNamesList.Count > 0 && dataGridView1[0, dataGridView1.CurrentRow.Index] != null 
                && dataGridView1[0, dataGridView1.CurrentRow.Index].Value != null && _requiredParameterNamesList.Contains(dataGridView1[0, dataGridView1.CurrentRow.Index].Value))
            {
                Type controlType = (Type)(_requiredParameterNamesList[dataGridView1[0, dataGridView1.CurrentRow.Index].Value]);
                setValueToControlValue(controlType);                
            }
            else
            {
                setValueToControlValue(null);
            }
        }

       

        private void setValueToControlValue(Type controlType)
        {
            setValueToControlValue(controlType, null);
        }

        /// <summary>
        /// Builds a de-duplicated, sorted list of "Name (TypeName)" entries. The empty string is
        /// always included so a row can be cleared, and it sorts first.
        /// </summary>
        private void setValueToControlValue(Type controlType, DataGridViewComboBoxCell dgCell)
        {
            HashSet<String> hashSet = new HashSet<String>();
            hashSet.Add(String.Empty);
            String suffix = String.Empty;
            String[] sortedList;            
            foreach (Object control in _controlsList)
            {
                // A null type means no filter, so every listed control qualifies.
                if (controlType == null || (object.Equals(control.GetType(), controlType) || control.GetType().IsSubclassOf(controlType)))
                {
                    String controlName = ((System.Windows.Forms.Control)control).Name;
                    // Unnamed controls are skipped because the saved value is the control name.
                    if (controlName.Length > 0)
                    {
                        suffix = control.GetType().ToString();
                        // Keeps the text after the last dot, e.g. "System.Windows.Forms.TextBox"
                        // (last dot at 20, length 28) gives start 21, length 7, so a TextBox named
                        // txtId becomes "txtId (TextBox)".
                        suffix = " (" + suffix.Substring((suffix.LastIndexOf('.') + 1), (suffix.Length - 1) - suffix.LastIndexOf('.')) + ")";
                        controlName = controlName + suffix;                        
                        hashSet.Add(controlName);
                    }
                }
            }

            
            sortedList = hashSet.ToArray<String>();
            Array.Sort(sortedList);
            // Fills the given cell, else the current row's cell, else the whole column's items
            // when no row exists yet, as on first load.
            if (dgCell != null)
            {
                dgCell.DataSource = sortedList;
            }
            else if (dataGridView1.CurrentRow != null) 
            {
                DataGridViewComboBoxCell dgcell = (DataGridViewComboBoxCell)dataGridView1[1, dataGridView1.CurrentRow.Index];                
                dgcell.DataSource = sortedList;
            }
            else
            {
                controlValue.Items.Clear();
                controlValue.Items.AddRange((Object[])sortedList);
            }
        }
        
        private void StrategyParametersForm_Load(object sender, EventArgs e)
        {            
            #region init
            _strategyParameters = null;
            setValueToControlValue(null);
            #endregion

            #region get Current strategy Parameters
            String parameterName = null;
            int rowIndex = 0;
            Attribute[] Attributes = StrategyFactory.getStrategyControlAttributes(_strategyName);
            List<RequiredParameterAttribute> rpAttributes = new List<RequiredParameterAttribute>();
            if (Attributes != null)
            {
                foreach (Attribute attribute in Attributes)
                {
                    if (attribute is RequiredParameterAttribute)
                    {
                        rpAttributes.Add((RequiredParameterAttribute)attribute);
                    }
                }
            }
            // With nothing saved, one empty row is added per required parameter.
            if (_currentStrategyParameters == null || _currentStrategyParameters == String.Empty)
            {
                foreach (RequiredParameterAttribute rpAttribute in rpAttributes)
                {
                    parameterName = rpAttribute.ParameterName;
                    rowIndex = dataGridView1.Rows.Add();
                    dataGridView1[0, rowIndex].Value = parameterName;
                    _requiredParameterNamesList.Add(parameterName, rpAttribute.ControlType);
                }
            }
            else
            {
                // Removing all whitespace lets the fixed tag strings below match exactly; it also
                // removes spaces inside names and values.
                _currentStrategyParameters = _currentStrategyParameters.Replace("\r", "");
                _currentStrategyParameters = _currentStrategyParameters.Replace(" ", "");
                _currentStrategyParameters = _currentStrategyParameters.Replace("\n", "");
                // found that there might be new line ("\n") or white space (" ") in the strategyParameters used by stored procedure, need to remove them.
                String[] separator = { "<Parameters><Parameter><Name>", "</Name><Value>", "</Value></Parameter><Parameter><Name>", "</Value></Parameter></Parameters>", " ", "\r", "\n" };

                // Splitting on the tags leaves alternating name and value tokens, e.g.
                // "<Parameters><Parameter><Name>Id</Name><Value>txtId</Value></Parameter></Parameters>"
                // gives ["Id", "txtId"].
                String[] strings = _currentStrategyParameters.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                // Steps in pairs; the bound ignores a trailing token that has no partner.
                for (int i = 0; i < strings.Length - 1; i += 2)
                {
                    rowIndex = dataGridView1.Rows.Add();
                    dataGridView1[0, rowIndex].Value = strings[i];
                    DataGridViewComboBoxCell dgCell = (DataGridViewComboBoxCell)dataGridView1[1, rowIndex];
                    // A saved name matching a required parameter gets the type-filtered list and
                    // is recorded. Other saved names keep the column's full list.
                    foreach (RequiredParameterAttribute rpAttribute in rpAttributes)
                    {
                        if (rpAttribute.ParameterName == strings[i])
                        {
                            setValueToControlValue(rpAttribute.ControlType, dgCell);
                            _requiredParameterNamesList[strings[i]] = rpAttribute.ControlType;
                            break;
                        }
                    }

                    foreach (String aDGitem in dgCell.Items)
                    {
                        // The saved value is a bare control name, so it selects the entry that
                        // starts with that name followed by a space.
                        if (aDGitem.StartsWith(strings[i + 1] + " "))
                        {
                            dataGridView1[1, rowIndex].Value = aDGitem;
                            break;
                        }
                    }
                }

                // Required parameters missing from the saved XML are appended as empty rows.
                foreach (RequiredParameterAttribute rpAttribute in rpAttributes)
                {
                    parameterName = rpAttribute.ParameterName;
                    if (!_requiredParameterNamesList.Contains(parameterName))
                    {
                        rowIndex = dataGridView1.Rows.Add();
                        dataGridView1[0, rowIndex].Value = parameterName;
                        _requiredParameterNamesList.Add(parameterName, rpAttribute.ControlType);
                    }
                }

            }
            #endregion
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            
            StringBuilder strBuilder = new StringBuilder();                      
            strBuilder.Append("<Parameters>");
            String value = String.Empty;
            if (dataGridView1.RowCount > 0)
            {                
                foreach (DataGridViewRow dataRow in dataGridView1.Rows)
                {
                    // IndexOf(" ") > 0 skips the blank entry and unset rows. Only the text before
                    // the first space is saved, e.g. "txtId (TextBox)" becomes "txtId".
                    if (dataRow.Cells[0].Value != null && dataRow.Cells[1].Value != null
                        && dataRow.Cells[1].Value.ToString().IndexOf(" ") > 0)
                    {                        
                        strBuilder.Append("<Parameter>");
                        strBuilder.Append("<Name>");
                        strBuilder.Append(dataRow.Cells[0].Value.ToString());
                        strBuilder.Append("</Name><Value>");
                        value = dataRow.Cells[1].Value.ToString();
                        value = value.Substring(0, value.IndexOf(" "));
                        strBuilder.Append(value);                        
                        strBuilder.Append("</Value>");
                        strBuilder.Append("</Parameter>");                      
                    }
                }                
            }

            // When no row qualified, the result is an empty string rather than an empty Parameters
            // element.
            if ("<Parameters>" == strBuilder.ToString())
            {
                _strategyParameters = String.Empty;
            }
            else
            {
                strBuilder.Append("</Parameters>");
                _strategyParameters = strBuilder.ToString();
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Cancel leaves StrategyParameters null, as load set it.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // just close.
            DialogResult = DialogResult.Cancel;
            Close();
        }

    }
}
