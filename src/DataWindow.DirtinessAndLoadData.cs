using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.Lib.util;
using System.Diagnostics;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Lib;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker;
using System.Reflection;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.DataGrid;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using System.Linq;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using System.Xml.Schema;
using System.Xml.Serialization;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Interface;
using System.Data;
using System.Text;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// Base DataWindow class
    /// </summary>
	public partial class DataWindow : System.Windows.Forms.UserControl, IValidate, ILoadData, IComponents, INotMirrorable
	{ 

        /// <summary>
        ///  Attach control to the event that triggers modification
        /// </summary>
        /// <param name="ctr"></param>
        private void registerDirtinessChanges(System.Windows.Forms.Control ctr)
        {
            if (ctr is TextBoxSearch)
            {
                EventHelper.RegisterEvent(ctr, "SelectedKeyChanged", new EventHandler(checkDirtiness));
                EventHelper.RegisterEvent(ctr, "TextChanged", new EventHandler(checkDirtiness));
            }
            else if (ctr is ComboBox)
            {
                EventHelper.RegisterEvent(ctr, "SelectedIndexChanged", new EventHandler(checkDirtiness));
                EventHelper.RegisterEvent(ctr, "TextChanged", new EventHandler(checkDirtiness));
            }
            else if (ctr is CheckBox)
            {
                EventHelper.RegisterEvent(ctr, "CheckStateChanged", new EventHandler(checkDirtiness));
            }
            else if (ctr is RadioButton)
            {
                EventHelper.RegisterEvent(ctr, "CheckedChanged", new EventHandler(checkDirtiness));
            }
            else if (ctr is DataGridTable)
            {
                EventHelper.RegisterEvent((DataGridTable)ctr, "DataSourceChanged", new EventHandler(DataWindow_DataSourceChanged));
                // It is called once at once so a grid that already has a DataView is hooked up
                // without waiting for the next change.
                DataWindow_DataSourceChanged(ctr, null);
            }
            else
            {
                // Controls without a TextChanged event are skipped quietly, and so are never
                // tracked as dirty.
                try
                {
                    // default is text changed
                    EventHelper.RegisterEvent(ctr, "TextChanged", new EventHandler(checkDirtiness));


                }
                catch
                {
                    // no textchanged event - that is ok
                }
            }
        }

        /// <summary>
        /// A dataview as registered as the datasource, now properly register to it
        /// For dirty detections.
        /// </summary>
        private void DataWindow_DataSourceChanged(object sender, EventArgs e)
        {
            if ((sender as DataGridTable).DataSource is DataView dataview)
            {
                // Handlers are added to the underlying table, so every view over the same table
                // reports changes here.
                EventHelper.RegisterEvent(dataview.Table, "TableNewRow", new DataTableNewRowEventHandler(Table_TableNewRow));
                EventHelper.RegisterEvent(dataview.Table, "RowChanged", new DataRowChangeEventHandler(Table_RowChanged));
                EventHelper.RegisterEvent(dataview.Table, "RowDeleted", new DataRowChangeEventHandler(Table_RowChanged));
            }
        }

        private void Table_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            checkDirtiness(sender, e);

        }

        private void Table_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            checkDirtiness(sender, e);
        }

/// <summary>
/// Capture all the initial states of controls
/// They will later be looked at to determined control dirtiness
/// </summary>
        public void saveInitialStateOfControls()
        {

            // The dictionary is rebuilt on every call, so states saved earlier are dropped. With
            // no cached controls it stays empty, and every control then reads as clean.
            mControlsInitialState = new Dictionary<Control, string>();
            if (mControlsCachedExcludingLables == null)
            {
                return;
            }

            foreach (Control ctr in mControlsCachedExcludingLables)
            {
                string ctrValue;
                if (ctr is CheckBox)
                {
                    CheckBox cb = (CheckBox)ctr;
                    ctrValue = cb.CheckState.ToString();
                }
                else if (ctr is TextBoxSearch)
                {
                    TextBoxSearch tb = (TextBoxSearch)ctr;
                    // The key and the text are stored together. A change to either one makes the
                    // control dirty. A null key is stored as "-1", so a search box with no key and
                    // the text "abc" is stored as "-1,abc".
                    var k = tb.SelectedKey == null ? "-1" : tb.SelectedKey.ToString();
                    ctrValue = k + "," + ctr.Text;
                }
                else if (ctr is ComboBox)
                {
                    // The cast is to Combobox, not to the ComboBox checked above. A ComboBox of
                    // another type would throw InvalidCastException here and in
                    // compareControlToInitialState.
                    Combobox cb = (Combobox)ctr;
                    ctrValue = cb.SelectedIndex.ToString() + "," + ctr.Text;
                }
                else if (ctr is RadioButton)
                {
                    ctrValue = ((RadioButton)ctr).Checked.ToString();
                }
                else if (ctr is DataGridTable)
                {
                    // no initial state for grids - dirtiness will be checked on Grid Events
                    checkDirtiness(ctr, null);
                    continue;
                }
               
                else
                {

                    ctrValue = ctr.Text;
                }

                mControlsInitialState[ctr] = ctrValue;
                // Checking right after the state is saved marks the control clean and refreshes
                // its visual marker and the controls that depend on it.
                checkDirtiness(ctr, null);
            }
        }

        /// <summary>
        /// Determine dirtiness of control
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e"></param>
        /// <returns></returns>
        private void checkDirtiness(object sender, EventArgs e)
        {
            System.Windows.Forms.Control ctl = sender as System.Windows.Forms.Control;
            // The null check is made on sender, not on ctl. A non-Control sender such as a
            // DataTable still gets through.
            if (sender == null)
            {
                return;
            }

            bool blnTrackDirtiness = false;

            // A DataTable sender only has its rows checked. Its result is not stored on any
            // control, so setControlDirtiness is skipped for tables below.
            if (sender is DataTable)
            {
                blnTrackDirtiness = isTableDirty(sender);
            }
            else
            {
                // do not track this - we know it
                if (mDirtyCache.ContainsKey(ctl) == false)
                {
                    // Controls without a recorded initial state, such as grids or controls added
                    // after saveInitialStateOfControls, are always reported as clean.
                    if (!mControlsInitialState.ContainsKey(ctl))
                    {
                        blnTrackDirtiness = false;

                    }
                    else
                    {
                        blnTrackDirtiness = compareControlToInitialState(ctl);
                    }
                }
                else
                {
                    // look at other properties that are dependent on the source ctr
                    foreach (System.Windows.Forms.Control dependentCtl in mDirtyCache[ctl])
                    {
                        if (fieldInfoProvider.GetDirty(dependentCtl))
                        {
                            blnTrackDirtiness = true;
                            break; // done here
                        }
                        else
                        {
                            blnTrackDirtiness = false;
                        }
                    }
                }

            }

            // intercept only data source
            if (sender is DataTable)
            {
                return;
            }

            setControlDirtiness(ctl, blnTrackDirtiness);
        }



        /// <summary>
        /// Marks a control as dirty
        /// </summary>
        /// <param name="modifiedControl"></param>
        private void setControlDirtiness(System.Windows.Forms.Control modifiedControl, bool dirty)
        {
            fieldInfoProvider.SetDirty(modifiedControl, dirty);

            // Fancy look marking
            if (modifiedControl is IDirtinessVisualizer)
            {
                ((IDirtinessVisualizer)modifiedControl).SetDirty(dirty, this);
            }

            // mark all controls dependent on this, clean or not

            if (mDirtyDependencies.ContainsKey(modifiedControl))
            {
                // Each control that depends on this one is checked again. A cycle between
                // mDirtyDependencies and mDirtyCache would make this recursion endless.
                foreach (System.Windows.Forms.Control ctrl in mDirtyDependencies[modifiedControl])
                {
                    checkDirtiness(ctrl, null);
                }
            }
        }


        /// <summary>
        /// Check if a table is dirty
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        private bool isTableDirty(object sender)
        {
            DataTable dt = (DataTable)sender;

            foreach (DataRow dr in dt.Rows)
            {
                // Any Added or Deleted row makes the table dirty at once. Detached rows never make
                // it dirty.
                if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Deleted)
                {
                    return true;
                }
                else if (dr.RowState == DataRowState.Unchanged)
                {
                    continue;
                }
                else if (dr.RowState == DataRowState.Modified)
                {
                    // Check for actual modifications 
                    foreach (DataColumn dc in dt.Columns)
                    {
                        // A Modified row counts as dirty only when some column really differs from
                        // its original value. Editing a value and setting it back therefore leaves
                        // the table clean. Equals is called on the current value, so the current
                        // value cannot be a CLR null.
                        if (dr[dc, DataRowVersion.Current].Equals(dr[dc, DataRowVersion.Original]) == false)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Provide all dirtiness states of other controls
        /// </summary>
        /// <param name="controlNames">Names of the controls</param>
        public Dictionary<string, bool> GetDirtinessStatus(IEnumerable<string> controlNames)
        {
            Dictionary<string, bool> dict = new Dictionary<string, bool>();

            foreach (string controlName in controlNames)
            {
                Control ctrl = ControlHelper.FindControlByName(controlName, this);

                if (ctrl != null)
                {
                    dict.Add(controlName, fieldInfoProvider.GetDirty(ctrl));
                }

            }

            return dict;
        }

        /// <summary>
        /// Get other dirtiness states for this control
        /// </summary>
        /// <param name="sourceCtr">The control</param>
        public Dictionary<string, bool> GetDirtinessStatus(Control sourceCtr)
        {
            Dictionary<string, bool> dict = new Dictionary<string, bool>();

            if (mDirtyCache.ContainsKey(sourceCtr))
            {
                List<Control> controls = mDirtyCache[sourceCtr];

                foreach (Control ctrl in controls)
                {
                    dict.Add(ctrl.Name, fieldInfoProvider.GetDirty(ctrl));

                }
            }

            return dict;
        }


        /// <summary>
        /// Compares control with its initial state, determining dirtiness 
        /// </summary>
        /// <param name="modifiedControl"></param>
        /// <returns></returns>
        private bool compareControlToInitialState(System.Windows.Forms.Control modifiedControl)
        {
            string oldval = mControlsInitialState[modifiedControl];

            // With this flag set, the control is compared with an empty value instead of its
            // loaded value. Any value that is not empty therefore counts as dirty.
            if (fieldInfoProvider.GetIgnoreDefaultValueOnDirtinessCheck(modifiedControl) == true)
            {
                oldval = string.Empty;
            }

            if (modifiedControl is CheckBox)
            {
                // For check boxes the neutral value is Unchecked, because an empty string would
                // never match a CheckState name.
                if (fieldInfoProvider.GetIgnoreDefaultValueOnDirtinessCheck(modifiedControl) == true)
                {
                    oldval = CheckState.Unchecked.ToString();
                }
                return ((CheckBox)modifiedControl).CheckState.ToString() != oldval;
            }
            else if (modifiedControl is ComboBox)
            {
                // This value must be built the same way as in saveInitialStateOfControls, or every
                // combo box reads as dirty.
                return (((Combobox)modifiedControl).SelectedIndex.ToString() + "," + modifiedControl.Text) != oldval;
            }
            else if (modifiedControl is TextBoxSearch)
            {
                TextBoxSearch tb = (TextBoxSearch)modifiedControl;
                var k = tb.SelectedKey == null ? "-1" : tb.SelectedKey.ToString();
                return (k + "," + modifiedControl.Text) != oldval;
            }
            else if (modifiedControl is RadioButton)
            {
                if (fieldInfoProvider.GetIgnoreDefaultValueOnDirtinessCheck(modifiedControl) == true)
                {
                    oldval = false.ToString();
                }
                //if modifiedControl is radiobutton, then ((RadioButton)modifiedControl).Checked is true and mControlsInitialState[modifiedControl] is false, 
                //then this radiobutton has been changed
                return ((RadioButton)modifiedControl).Checked.ToString() != oldval;
            }
            else
            {
                return (modifiedControl.Text != oldval);
            }
        }

        public void LoadData()
        {
            if (Velneto.RISr2.Lib.PerformanceLogger.GUIPerformanceLogger.IsDebugEnabled)
            {
                GlobalVars.logString.AppendLine(DateTime.Now.ToString() + "\tLoadData - Entered" + "\t" + this.Name);
            }
            Stopwatch sw = new Stopwatch();
            sw.Start();
            bool blnMarkWindowPerformance = false;          // Mark the LoadData method to log total time

            try
            {
                // Set this dw as a candidate for total Load tracking
                if (GlobalVars.isDWParent)
                {
                    GlobalVars.isDWParent = false;
                    blnMarkWindowPerformance = true;
                }

                DataWindow_Load(this, null);
                InitValidator();


                //Load the GridComboBox the first time the DW is loaded, otherwise check
                //if it needs to be reloaded

                FieldInfo[] fields = this.GetType().GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

                // Repopulate comboboxes on all grids
                foreach (FieldInfo field in fields)
                {

                    if (field.FieldType.Equals(typeof(DataGridComboBoxColumn)))
                    {
                        DataGridComboBoxColumn dgView = field.GetValue(this) as DataGridComboBoxColumn;

                        // If the lookup table is static and browser that cached it changes the static table on populate
                        // it would impact other browsers.
                        if (mBlnFirstLoadData || !dgView.mBlnIsBasedOnLookupTable)
                        {
                            PopulateGridComboBox(dgView);
                        }

                    }
                }

                mBlnFirstLoadData = false;

                // only activate tabs after everything is loaded to ensure FTP control is loaded
                // before activating it, so that its own load is cached.
                // The controls a show condition's filter names are loaded first, so a parked
                // window judges its condition on this record's values.
                foreach (Control ctr in mControlsCachedExcludingLables)
                    if (ctr is ShowCondition) LoadFilterDependentControls(ctr);
                TabActivation();

			// A control without a parent is still loaded
			if (this.Parent != null) {
				// A window whose parent has no parent of its own and is not a Form leaves here.
				// Layout is not suspended, validation does not run and AfterDataLoaded is not
				// raised.
				if (this.Parent.Parent == null && !(this.Parent is Form)) return;
			}

			foreach (Control ctl in mControlsCachedExcludingLables)
			{
				// When dwc gives a limited item list, only the controls it names are suspended,
				// loaded and resumed. The three loops must use the same filter so that
				// SuspendLayout and ResumeLayout calls stay paired.
				if (dwc!=null && dwc.mLimitedItemsForLoad!=null){
        			if (!dwc.mLimitedItemsForLoad.Contains(ctl.Name))
        				continue;
        		}
				ctl.SuspendLayout ();
			}

			this.SuspendLayout();

			try
			{

            // Go through the data display controls, update width, tool tip text and data bindings
            if (mControlsCached != null)
            {
                foreach (Control ctl in mControlsCachedExcludingLables)
                {
                	if (dwc!=null && dwc.mLimitedItemsForLoad!=null){
                		if (!dwc.mLimitedItemsForLoad.Contains(ctl.Name))
                			continue;
                	}
                    if (ctl is Combobox)
                    {
                        // Update combobox filter first - since the populated lookup inside here can trigger other repeating view to populate themselves
                        string strCmboFilterField = fieldInfoProvider.GetLookupFilterField(ctl as ComboBox);

                        if (strCmboFilterField != null && strCmboFilterField.Length > 0)
                        {
                            string strFilterValue = fieldInfoProvider.GetLookupFilterValue((ComboBox)ctl);

                            string strParsingFV = strFilterValue;
                            // Each {c:Name} token in the lookup filter names a control. That
                            // control is loaded first and hooked up so that a change to it reloads
                            // this combo box.
                            while (strParsingFV != null && strParsingFV.Contains("{c:"))
                            {
                                string strDependCtrl = strParsingFV.ToString().Substring(strParsingFV.ToString().IndexOf("{c:") + 3, strParsingFV.ToString().IndexOf('}') - strParsingFV.ToString().IndexOf("{c:") - 3);
                                Control ctr = ControlHelper.FindControlByName(strDependCtrl, this);

                                // Shorten the strParsing
                                if (strParsingFV.ToString().Length == strParsingFV.ToString().IndexOf('}') + 1)
                                {
                                    strParsingFV = strParsingFV.ToString().Substring(strParsingFV.ToString().IndexOf('}'), strParsingFV.ToString().Length - strParsingFV.ToString().IndexOf('}') - 1);
                                }
                                else
                                {
                                    strParsingFV = strParsingFV.ToString().Substring(strParsingFV.ToString().IndexOf('}') + 1, strParsingFV.ToString().Length - strParsingFV.ToString().IndexOf('}') - 1);
                                }

                                if (ctr == null)
                                {
                                    // When a named control cannot be found, the filter value is
                                    // cleared. Here that local is not read again.
                                    strFilterValue = "";
                                }
                                else
                                {
                                    // trigger a reload on the combobox if the value changes
                                    if (ctr is TextBoxSearch)
                                    {
                                        EventHelper.RegisterEvent((TextBoxSearch)ctr, "SelectedKeyChanged", new EventHandler(DataWindow_SelectedKeyChanged)); // dependent control
                                    }
                                    else
                                    {
                                        EventHelper.RegisterEvent(ctr, "TextChanged", new EventHandler(DataWindow_SelectedKeyChanged)); // dependent control
                                    }

                                    LoadControl(ctr);  // load the dependent control 
                                }
                            }
                            // refilter combo
                            ControlHelper.PopulateCombo(ctl as Combobox);
                        }
                    }

                    // control should have loaded databinding; do not populate controls in a repeat view template
                    // and do not populate if it is inside of a DataGridRow, let datagridview handles this
                    if (fieldInfoProvider.GetDataLoadingEnabled(ctl)
                        && !(ctl is RepeatingView) && !(ctl is DataGridTextBox)
                        && fieldInfoProvider.GetLinkedToDataGridRow(ctl) != null
                        && fieldInfoProvider.GetLinkedToDataGridRow(ctl).Length == 0)
                    {
                        LoadFilterDependentControls(ctl);  // load dependent controls
                        LoadControl(ctl); // load this control
                    }
                }

                // Enforce required fields
                    // Do not enforce special requirements for a read only DW
                    if (mFieldListLimiter == null && !ReadOnly)// GotFocusOrLostFocusEvents will handle it if limiter is enabled
                    {
                        validationiProvider1.SetRequiredFieldTabMarker();
                        validationiProvider1.UpdateTabPageErrorIcon();
                        // The flag is set only inside this branch but cleared in the finally
                        // below, so it is true only while DoValidation runs.
                        validationiProvider1.mBlnLoadingData = true;
                    }

                    if (mControlsCached != null)
                {
                    // Do a second pass for ratingviews since their filterfield depend on other control values
                    foreach (Control ctl in mControlsCachedExcludingLables)
                    {
                        if (dwc != null && dwc.mLimitedItemsForLoad != null)
                        {
                            if (!dwc.mLimitedItemsForLoad.Contains(ctl.Name))
                                continue;
                        }
                        // Repeating views are filled in a second pass, after the other controls,
                        // because their filters may use the values those controls now hold.
                        if (ctl is RepeatingView)
                        {
                            //Update the filterfield of repeating view first, since repeating view's filter values
                            //may reference control values in ANOTHER window (zielbild in msknstdn)
                            LoadFilterDependentControls(ctl);
                            ((RepeatingView)ctl).SetValue(null);
                            ProcessControlDependencies(ctl);
                        }
                    }
                }

               // Validate; the try/finally ensures that mBlnLoadingData gets reset after all controls have loaded
               try
               {
                   if (!mReadOnly)                
                    {
                        DoValidation();
                    }
               }
               finally
               {
                   validationiProvider1.mBlnLoadingData = false;
               }
            }
            }
            finally
            {
                // It is reset in the finally so that a failed load does not leave the window
                // marked as still in its first load.
                mBlnInitalDataLoad = false;

            	foreach (Control ctl in mControlsCachedExcludingLables)
				{
					if (dwc!=null && dwc.mLimitedItemsForLoad!=null){
						if (!dwc.mLimitedItemsForLoad.Contains(ctl.Name))
							continue;
					}
					ctl.ResumeLayout ();
				}

				this.ResumeLayout ();
                this.PerformLayout ();
            }

					// process the add button remaining
				foreach (Control ctl in mControlsCachedExcludingLables)
            	{
            		// Automatic rows are added only after layout has resumed, and AfterDataLoaded
            		// is raised only after that.
            		if (ctl is AddButton)
            		{
            			((AddButton)ctl).DoAddNewRowIfAutoRowEnabled();
            		}
            	}

            if (AfterDataLoaded != null)
            {
                AfterDataLoaded(this, null);
            }
            }
            finally
            {
                sw.Stop();
                if (Velneto.RISr2.Lib.PerformanceLogger.GUIPerformanceLogger.IsDebugEnabled)
                {
                    GlobalVars.logString.AppendLine(DateTime.Now.ToString() + "\tLoadData - Finished" + "\t" + this.Name + "\tTime(ms):\t" + sw.ElapsedMilliseconds);

                    if (blnMarkWindowPerformance)
                    {
                        Velneto.RISr2.Lib.PerformanceLogger.Log("GUI - PerformanceLog", GlobalVars.logString.ToString());
                        GlobalVars.isDWParent = true;  // reset
                        GlobalVars.logString = new System.Text.StringBuilder("");
                        blnMarkWindowPerformance = false;
                    }
                }
            }
        }



        /// <summary>
        ///  Loads both Repeating View and Combobox, as needed
        ///  with control dependencies and filter values
        /// </summary>
        /// <param name="ctr"></param>
        public void LoadFilterDependentControls(Control ctr)
        {
            string aFilterField = fieldInfoProvider.GetFilterField(ctr);
            string fieldFilterValue = fieldInfoProvider.GetFilterValue(ctr);

            // find any control names we need to look at
            List<string> ctrls = GetDependentControls(fieldFilterValue);

            if (ctr is RepeatingView)
            {
                string strViewLayout = ((RepeatingView)ctr).ViewLayout;
                // GetDependentControls returns null, not an empty list, when no {c: token is
                // present, so every merge checks for null first.
                if (ctrls == null)
                {
                    ctrls = GetDependentControls(strViewLayout);
                }
                else
                {
                    List<string> layoutCtrls = GetDependentControls(strViewLayout);
                    if (layoutCtrls != null)
                    {
                        ctrls.AddRange(layoutCtrls);
                    }
                }
            }

            if (ctr is MultiSelectDropDown)
            {

            }

            else //Optype gets loaded by Anatomy and vice versa so for Combobox we need to reload any dependent controls
            {
                if (ctr is ComboBox)
                {
                    string strLookupFilterValue = fieldInfoProvider.GetLookupFilterValue((Combobox)ctr);

                    if (ctrls == null)
                    {
                        ctrls = GetDependentControls(strLookupFilterValue);
                    }
                    else
                    {
                        if (strLookupFilterValue != string.Empty)
                        {
                            List<string> dependentCtrls = GetDependentControls(strLookupFilterValue);

                            if (dependentCtrls != null)
                            {
                                ctrls.AddRange(dependentCtrls);
                            }
                        }
                    }
                }

                if (ctrls != null)
                {
                    foreach (string controlName in ctrls)
                    {
                        Control ctrlFind = ControlHelper.FindControlByName(controlName, this);
                        if (ctrlFind == null) // exception of some sorts
                        {
                            VSDebug.WriteLine(string.Format("Unable to find depedent control {0} for the control {1} in the dw {2}", controlName, ctr.Name, this.Name));
                            // A missing dependent control clears the local filter value. Here that
                            // value is not read again.
                            fieldFilterValue = "";  // this is important to retrieve all records of the table
                        }
                        else
                        {
                            LoadControl(ctrlFind);
                        }
                    }
                }

                // Load the datagridview dependent to this control if any
                string strDataGridRow = fieldInfoProvider.GetLinkedToDataGridRow(ctr);
                if (strDataGridRow != null && strDataGridRow.Length > 0)
                {
                    Control gridviewFind = ControlHelper.FindControlByName(strDataGridRow, this);
                    if (gridviewFind != null)
                    {
                        LoadControl(gridviewFind);
                    }
                }

                if (ctr is RepeatingView && ((RepeatingView)ctr).LinkedDataGrid != null)
                {
                    Control ctrlFind = ControlHelper.FindControlByName(((RepeatingView)ctr).LinkedDataGrid, this);
                    if (ctrlFind != null)
                    {
                        LoadControl(ctrlFind);
                    }
                }
            }

        }


        /// <summary>
        /// Applies the group style colours to the controls whose "useGroupStyle" is set to TRUE
        /// </summary>
        /// <param name="ctr"></param>
        private void ApplyGroupStyleToControl(Control ctr)
        {
            if (ctr is DataMappedLabel)
			{
            	if (fieldInfoProvider.GetDataLoadingEnabled(ctr))
            	{
					if (commonProvider.GetUseGroupStyle(ctr))
                	{
                		ctr.ForeColor = StyleManager.SE_DataMappedLabel_ForeColor;
                	}                	
            	}
            }

            if (commonProvider.GetUseGroupStyle(ctr))
            {
                if (ctr is Label || ctr is RadioButton || ctr is CheckBox)
                {
                    ctr.ForeColor = StyleManager.SE_Label_ForeColor;
                }
            }
        }


        private List<string> GetDependentControls(string filterValue)
        {
            // find any control names we need to look at
            const string C = "{c:";
            // A null filterValue throws here, so callers must pass at least an empty string.
            int i = filterValue.IndexOf(C);
            if (i == -1)
            {
                return null;
            }
            else
            {
                var ctrls = new List<string>();
                do
                {
                    i = i + C.Length;
                    int l = filterValue.IndexOf('}', i) - i;
                    // When a {c: token has no closing brace, scanning stops. The names found so
                    // far are kept.
                    if (l < 0)  // bah! poorly formatted
                    {
                        break;
                    }
                    else
                    {
                        string tmp = filterValue.Substring(i, l);
                        // remove potential regexes
                        var p = tmp.IndexOfAny(new char[] { '.', '^', '$' });
                        if (p > -1)
                        {
                            tmp = tmp.Substring(0, p);
                        }

                        //FindControlByName() does a case insensitive search, so the name is kept as it is
                        ctrls.Add(tmp.Trim(new char[] { '\\' }));
                    }

                    i = filterValue.IndexOf(C, i);
                }
                while (i != -1);

                return ctrls;
            }
        }

        /// <summary>
        /// Updates Dependent Controls based on a changed value
        /// </summary>
        /// <param name="sender">Control that triggered the change</param>
        /// <param name="e"></param>
        private void DataWindow_SelectedKeyChanged(object sender, EventArgs e)
        {
            // Dependent combo boxes are not refilled while the window is being cleared.
            if (mBlnClearing) return;  // no population when on clearing

            // save the old control primitve value to the right dataset
            SaveControlToDataset((Control)sender);

            bool blnDataModified = false;

            // First save the control to the datasets if needed
            foreach (Control ctl in mControlsCachedExcludingLables)
            {
                if (ctl is Combobox)
                {

                    string strLookupFilterValue = fieldInfoProvider.GetLookupFilterValue((ComboBox)ctl);

                    if (strLookupFilterValue != null && strLookupFilterValue.Contains("{c:"))
                    {
                        List<string> ctrls = GetDependentControls(strLookupFilterValue);
                        foreach (string controlName in ctrls)
                        {
                            Control ctrlFind = ControlHelper.FindControlByName(controlName, this);
                            if (ctrlFind != null)
                            {
                                // check if the sender is a dependent control
                                if (ctrlFind == (Control)sender)
                                {
									// Repopulate the combo if any dependent control is changed
                                    ControlHelper.PopulateCombo((Combobox)ctl);
                                	LoadControl (ctl);
                                    //check if suppressed update due to filterfield changes programmatically
                                    if (fieldInfoProvider.GetSuppressCommitOnFilterValueChangeInPopulate( (Combobox) ctl) &&
                                        ControlHelper.controlsInDoPopulateCombo.Contains(ctl))
                                    {
                                        continue;
                                    }

                                	SaveControlToDataset(ctl);
	                                CommitChanges(ctl);
	                                blnDataModified = true;
                                }
                            }
                        }
                    }
                }


            }
        }



        /// <summary>
        /// Fills a grid combo column from its lookup.
        /// </summary>
		public void PopulateGridComboBox(DataGridComboBoxColumn dgCbx)
        {
            // The column's lookup settings fill the combo box that edits its cells.
            string lookupTable = fieldInfoProvider.Get_LookupDataTable(dgCbx);
            DataSet lookup = DataTableHelper.GetDataSet(fieldInfoProvider.Get_LookupDataSet(dgCbx), lookupTable, mHashDataSets);
            if (dgCbx == null || lookup == null || lookup.Tables[lookupTable] == null)
                return;
            dgCbx.ComboBox.DataSource = new DataView(lookup.Tables[lookupTable]);
            dgCbx.ComboBox.DisplayMember = fieldInfoProvider.GetLookupDesc(dgCbx);
            dgCbx.ComboBox.ValueMember = fieldInfoProvider.GetLookupID(dgCbx);

        }

        private bool HasExtraShowCondition()
        {
            DataRow ExtraShowConditionRow = getExtraShowConditionRow();
            return ExtraShowConditionRow != null;
        }

        private ExtraShowCondition.EXTRA_SHOW_CONDITIONRow getExtraShowConditionRow()
		{
            ExtraShowCondition.EXTRA_SHOW_CONDITIONRow showCondition = null;
            ExtraShowCondition showConditionDTO = new ExtraShowCondition();
            showConditionDTO = (ExtraShowCondition)RISDataStore.getInstance().getLookupTable(showConditionDTO.DataSetName);
            // Single quotes are doubled because the name is placed inside a quoted literal of a
            // DataTable.Select filter expression.
            string windowName = Name == null ? null : Name.Replace("'", "''");
            DataRow[] ExtraShowConditions = showConditionDTO.EXTRA_SHOW_CONDITION.Select(showConditionDTO.EXTRA_SHOW_CONDITION.DATA_WINDOW_NAMEColumn.ColumnName + " = '" + windowName + "' and " + showConditionDTO.EXTRA_SHOW_CONDITION.ACTIVEColumn + " = 'Y'");
            // When several active rows exist for this window, only the first row returned by
            // Select is used.
            if (ExtraShowConditions.Length != 0)
            {
                showCondition = (ExtraShowCondition.EXTRA_SHOW_CONDITIONRow)ExtraShowConditions[0];
            }

            return showCondition;
        }
			


		private const String Blank = "{BLANK}";
		/// <summary>
		/// Not all DW should be shown if some condition is not satisfied -- being that those DW can be deactivated in EXTRA_SHOW_CONDITION table
		/// These cases are interpolated using the ShowCondition attribute through XML tags.
		/// </summary>
		private bool ShowThisDW(ShowCondition showCondition)
		{
			// Verify that certain parameters where supplied.
			// If not, the default action is to show the item.
			string sDataSetName = fieldInfoProvider.GetDataSet(showCondition);
			string sTableName = fieldInfoProvider.GetDataTable(showCondition);
			string sFieldName = fieldInfoProvider.GetField(showCondition);
			// When the data set, table or field name is missing, the screen is shown by default.
			if (TypeHelper.IsNullOrEmpty(sDataSetName, sTableName))
			{
				return true;
			} // If not all the necessary fields where supplied, return True.
			else if (sFieldName == null || sFieldName.Trim().Length == 0)
			{
				return true;
			} // If not all the necessary fields where supplied, return True.  

			
			// Get the values "on fields" affected by the ShowCondition and analyze this values versus show/hide values.
            object[] allValuesFromDataSets = DataTableHelper.GetAllValuesFromDataSet(showCondition, this, mHashDataSets);

			string[] showValues = showCondition.ShowValuesList; // This collection will contain all the values for "I have to display this DW" condition.
			string[] hideValues = showCondition.HideValuesList; // This collection will contain all the values for "I have to hide this DW" condition.

            // Verifying if we are in the special case that we need to use {BLANK} as an additional way to check what record are we looking at
            // We need to do the following steps:
            // 1. Normalize all possible spellings of {BLANK} in the show values
            for (int i = 0; i < showValues.Length; i++)
            {
                // Spacing and letter case of {BLANK} are normalised in place, so later exact
                // matches with Array.IndexOf work. The ShowValuesList array itself is changed.
                if (showValues[i].ToUpper().Trim() == Blank)
                {
                    showValues[i] = Blank;
                }
                // The row count can be checked as a show condition, e.g.:
                // <SELECT DATA_SET="act_part" DATA_TABLE="act_part" DATA_FIELD="act_part_key" SHOW_WHEN="ROW.COUNT>0" />
                // To prevent the DataWindow to be hidden when any row in the act_part table is present.
                if (showValues[i].ToUpper().Trim().Replace(" ", "").StartsWith("ROW.COUNT>"))
                {
                    var value = showValues[i].ToUpper().Trim().Replace(" ", "").Replace("ROW.COUNT>", "");
                    // The text after "ROW.COUNT>" has to be an integer, otherwise int.Parse throws
                    // out of the show check.
                    var tryIntValue = int.Parse(value);
                    var dataSet = DataTableHelper.GetDataSet(sDataSetName, sTableName, mHashDataSets);
                    var dt = dataSet.Tables[sTableName];
                    var rowsCount = dt.Select().Length; // I know. Not the fastests, but in this 'DataSet' as defined in the XML, the tables will probably been really small
                    if (rowsCount > tryIntValue)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // 2. If we detected some of the possible strings (see Blank at the beginning of the method) replace it with the correct one ({BLANK})
			for (int i = 0; i < hideValues.Length; i++)
			{
				if (hideValues[i].ToUpper().Trim() == Blank)
				{
					hideValues[i] = Blank;
				}
			}

			// Now, let's do an evaluation on the value found by the QueryNode in the database
			bool bValuesShow = false;
			// An empty show list starts as shown, so only hide values can hide the screen.
			// Otherwise at least one value has to match a show value.
			if (showValues.Length == 0) {bValuesShow = true;} //  If no values where supplied, always show the item.

			// Loop through all the (possibly) returned values found in the TreePath.
			foreach (var valuesFromDataSetItem in allValuesFromDataSets)
			{
                var dataValueFromDataSetItem = valuesFromDataSetItem.ToString();
				// Null, DBNull, a Skip marker and empty text all count as Blank, so one {BLANK}
				// entry in the show or hide list matches every kind of missing value.
				if ((valuesFromDataSetItem is Skip || valuesFromDataSetItem == DBNull.Value) || 
                    valuesFromDataSetItem.ToString().Length == 0)
				{
                    dataValueFromDataSetItem = Blank;
				}

                // If the value is in the showValues list (built with SHOW_WHEN tags)
				if (Array.IndexOf(showValues, dataValueFromDataSetItem) > -1)
				{
					bValuesShow = true;
				} // It will be shown if there is at least one value in the showValues list.

                // If the value is in the hideValues list (built with HIDE_WHEN tags)
				if (Array.IndexOf(hideValues, dataValueFromDataSetItem) > -1)
				{
					bValuesShow = false;
					break; // It will be hidden if there is at least one value in the hideValues list, so end the loop immediately.
				}
			}
			return bValuesShow;
		}
    }

}
