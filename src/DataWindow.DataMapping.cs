/*
 * Moves values between the window's controls and its mapped data sets, validates those controls,
 * and paints the window background. When a control loses focus, its value is compared with the
 * stored value, and only a real change reaches commit, validation and reload. A commit writes the
 * control into its data set or linked grid row, then inserts any pending new rows with key and
 * non-null defaults filled in. It then applies default values to dependent controls and runs their
 * strategies. The shared flags mBlnInChange and mBlnInDefaultValueCode, and the dependency
 * counter, keep these nested commits from re-entering without limit.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using log4net;
using r2lib;

using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.DataWindow.DataWindowBase.DefaultValues;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.WorklistOrganizations;

// ReSharper disable once CheckNamespace
namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    public partial class DataWindow : UserControl, IValidate, ILoadData, IComponents, INotMirrorable
    {
        #region data mapping

        /// <summary>
        /// Lost-focus handler that turns an edit into a commit. The order is fixed: compare with
        /// the stored value, then commit and validate, then reload. The reload runs after the
        /// commit, so it shows what was just saved.
        /// </summary>
        public void ctr_LostFocus(object sender, EventArgs e)
        {
            // Returns early unless the window has been cleared and is not loading from its parent
            // control. A tab switch (mTabControlUsed) lets the handler run even then, and that
            // flag is consumed here.
            if (supressLostFocus) return;
            if ((!mBlnCleared || mBlnLoadingDataFromParentControl) && !mTabControlUsed)
                return;
            mTabControlUsed = false;
            // A null sender comes from callers that commit the control that last had focus, so
            // mPrevControl is used in its place.
            if (sender == null)
            {
                sender = mPrevControl;
            }
            TimeDiffHelper.Mark(this.Name);
            // Check boxes, radio buttons, Combobox and the drawing tool skip the unchanged-value
            // test, so they always go on to the commit below.
            if (!(sender is CheckBox) && !(sender is RadioButton) && !(sender is Combobox) && !(sender is  DrawingControlFinal.DrawingToolControl)) 
            {
                if (mHashDataSets.Count == 0)
                    return;
                // mBlnInChange is true while a commit from this handler is running. A focus change
                // caused by that commit's reload is ignored here.
                if (mBlnInChange)
                    return;

                // A null value becomes "", so an empty control and a null or missing stored value
                // both compare as equal below.
                object oCurValue = ControlHelper.GetValueFromControl((Control) sender);
                if (oCurValue == null)
                    oCurValue = "";
                string sCurValue = oCurValue.ToString();
		        int iRow;
		        bool bIgnore = fieldInfoProvider.GetIgnoreCompareToPreviousValue((Control) sender);
                if (!bIgnore)
                {
                    object oPrevValue = null;

                    // For controls linked to a grid row, the previous value is read from a one-row
                    // clone of that row. The clone is put under the control's data-set name in a
                    // temporary store, which is why row 0 is read.
                    if (fieldInfoProvider.GetLinkedToDataGridRow((Control) sender) != String.Empty)
                    {
                        DataSet ds = mLinkedDataTable.GetCloneDSRow(this, ((Control) sender));
                        if (ds != null)
                        {
                            DataSetStore tempDataSetStore = new DataSetStore();
                            String sDataSet;
                            sDataSet = fieldInfoProvider.GetDataSet((Control) sender);
                            if (sDataSet != String.Empty)
                            {
                                tempDataSetStore[sDataSet] = ds;
                                oPrevValue = DataTableHelper.GetValueFromDataSet((Control) sender, this, tempDataSetStore, 0, out iRow);
                            }
                        }
                    } else
                        oPrevValue = DataTableHelper.GetValueFromDataSet((Control) sender, this, mHashDataSets, 0, out iRow);

                    if (oPrevValue == null) oPrevValue = "";

                    // When the stored value is a list of rows and the control returns a list,
                    // nothing here returns, so list-valued controls always go on to commit.
                    if (oPrevValue is DataRow[] && oCurValue is object[])
                    {
                        DataRow[] prevValueList = (DataRow[]) oPrevValue;
                        object[] curValueList = (object[]) oCurValue;
                        foreach (DataRow prevRow in prevValueList)
                            foreach (object curVal in curValueList)
                                if (curVal is DataRowView)
                                    if (((DataRowView) curVal)[""] == prevRow[""])
                                        continue;
                    }
                    else if (sCurValue == oPrevValue.ToString())
                        return;
                }
            }
            // The flag is cleared in the finally block, so an exception during commit or reload
            // does not leave later lost-focus events blocked.
            mBlnInChange = true;
            try
            {
                //modalitytree reloaded when accessing the modalities results in previously defaulted verification code being blanked
                if (fieldInfoProvider.GetOnChangePopulateModalityTree((Control) sender) == false)
                {
                    // Only the first AppointmentCalendarCtr found in this window has its
                    // modality-tree reload switched off.
                    ArrayList ctrs = ControlHelper.GetControlsByType((Control) this, typeof(AppointmentCalendarCtr));
                    if (ctrs[0] is AppointmentCalendarCtr)
                    {
                        var acc = (AppointmentCalendarCtr)ctrs[0];
                        acc.PopulateModalityTree = false;
                    }
                }
                // Only trigger the committing changes if the control is not part of any data grid or text box
                if (!(sender is DataGrid) && !(sender is DataGridTextBox)) 
                {
                    // With forced validation, an invalid value is not committed. Without it, the
                    // value is committed first and validated afterwards. In both paths, a control
                    // marked OnSaveLoseFocus is not committed here.
                    if (validationiProvider1.GetForceValidation((Control) sender))
                    {
                        if (validationiProvider1.DoValidation((Control) sender))
                        {
                            if (fieldInfoProvider.GetOnSaveLoseFocus((Control) sender) == false)
                            {
                                CommitChanges((Control) sender);
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfoProvider.GetOnSaveLoseFocus((Control)sender) == false)
                        {
                            CommitChanges((Control) sender);
                        }
                        validationiProvider1.DoValidation((Control) sender);
                    }

                    // When validation says other tabs need reloading, a dialog host reloads this
                    // window, and a DWTabs three parents up refreshes its visible tabs. Any
                    // exception from this parent walk or the reload is swallowed.
                    if (validationiProvider1.mBlnReloadOnOtherTabsRequired)
                    {
                        try
                        {
                            if (this.Parent is DataWindowDialog)
                            {
                                LoadData();
                            }
                            else if (this.Parent.Parent.Parent is DWTabs)
                            {
                                ((DWTabs)this.Parent.Parent.Parent).RefreshVisableTabs();
                            }
                            else
                            {
                                LoadData();
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // After a normal commit the window reloads its own controls, except for
                        // the drawing tool.
                        if (!(sender is DrawingControlFinal.DrawingToolControl))
                        {
                            LoadData();
                        }
                    }
                    // Checks Parent.Parent for null before reaching DWTabs, so a window without
                    // that parent chain skips tab activation.
                    if (this.Parent.Parent != null && this.Parent.Parent.Parent is DWTabs)
                    {
                        ((DWTabs)this.Parent.Parent.Parent).TabActivation();
                    }
                }
            }
            finally
            {
                mBlnInChange = false;
            }
            TimeDiffHelper.Mark(this.Name);
        }

        /// <summary>
        /// Raises AfterDoValidation for a single control. DoValidation raises the same event with a
        /// null sender once the whole window has been checked.
        /// </summary>
        public void FireAfterDoValidationEvent(Control ctr)
        {
            if (AfterDoValidation != null)
            {
                AfterDoValidation(ctr, new System.EventArgs());
            }
        }

        /// <summary>
        /// Read-only windows raise no ChangesMade. If building the field mapping or running a
        /// handler throws, the handlers are called again with plain EventArgs. Handlers must
        /// therefore accept both argument types, and may run twice for one change.
        /// </summary>
        public void FireChangesMadeEvent(Control ctr)
        {
            if (ChangesMade != null && !ReadOnly)
                try
                {
                    FieldMapping fieldMapping = new FieldMapping(fieldInfoProvider.GetDataSet(ctr), fieldInfoProvider.GetDataTable(ctr), fieldInfoProvider.GetField(ctr));
                    ChangesMade(ctr, new ChangesMadeEventArgs(ctr, fieldMapping));
                }
                catch (Exception e)
                {
                    VSDebug.WriteLine(e.ToString());
                    ChangesMade(ctr, new EventArgs());
                }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Paints a vertical gradient from BgColor1 at the top to BgColor2 at the bottom, a solid
        /// BgColor2 fill, or the default background. The fill rectangle starts one pixel above and
        /// to the left of the control's edge.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = Statics.Smothing;

            if (BgColor1 != Color.Transparent && BgColor2 != Color.Transparent
                && !(BgColor2 == BgColor1) && !BgColor2.IsEmpty && !BgColor1.IsEmpty)
            {
                // LinearGradientBrush throws on a zero-width or zero-height rectangle, so nothing
                // is painted while the control has no size.
                if (Width == 0 || Height == 0)
                    return;

                LinearGradientBrush backBrush = null;
                backBrush = new LinearGradientBrush(new Rectangle(-1, -1, Width + 1, Height + 1), BgColor1, BgColor2,
                                                    LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(backBrush, new Rectangle(-1, -1, Width + 1, Height + 1));
                if (backBrush != null)
                    backBrush.Dispose();
            }
            else if ((BgColor1.IsEmpty && !BgColor2.IsEmpty) || BgColor2 == BgColor1)
            {
                var backBrush = new SolidBrush(BgColor2);
                e.Graphics.FillRectangle(backBrush, new Rectangle(-1, -1, Width + 1, Height + 1));
                if (backBrush != null)
                {
                    backBrush.Dispose();
                }
            }
            else
            {
                base.OnPaintBackground(e);
            }
        }

        /// <summary>
        /// Connects the window's error, info, required, left-error and alert providers to the
        /// validation provider. This happens once: a non-null errProvider marks it as done, and
        /// Init runs only after all the providers are assigned.
        /// </summary>
        private void InitValidator()
        {
            TimeDiffHelper.Mark(this.Name);
            if (validationiProvider1.errProvider == null)
            {
                validationiProvider1.errProvider = errProvider;
                validationiProvider1.infoProvider = infoProvider;
                validationiProvider1.reqProvider = requiredProvider;
                validationiProvider1.errProviderLeft = errProviderLeft;
                validationiProvider1.alertProvider = alertProvider;
                validationiProvider1.Init(this);
            }
            TimeDiffHelper.Mark(this.Name);
        }

        /// <summary>
        /// Validates every cached control and returns false if any fails. It does not stop at the
        /// first failure, so every invalid control gets its mark. A read-only window, or one
        /// without validation rules, is always valid.
        /// </summary>
        public bool DoValidation()
        {
            if (ReadOnly || !HasValidationRules)
                return true;

            InitValidator();

            TimeDiffHelper.Mark(this.Name);

            bool valid = true;
            List<MetadataTreeView> metaDataTreeViewCache = new List<MetadataTreeView>();
            foreach (Control ctr in mControlsCached)
            {
                // Because && binds tighter than ||, an UltraGroupBox is skipped only when it is
                // not required. Labels, GroupBoxes, check boxes and radio buttons are always
                // skipped.
                if (ctr is Label || ctr is GroupBox || ctr is Infragistics.Win.Misc.UltraGroupBox && validationiProvider1.GetIsRequired(ctr) == false || ctr is CheckBox || ctr is RadioButton)
                    continue;

                // Metadata trees are collected here and validated after the loop against the whole
                // window.
                if (ctr is MetadataTreeView)
                {
                    metaDataTreeViewCache.Add((MetadataTreeView)ctr);
                }

                // A VelnetoDateTimePicker uses its own validation instead of the provider's. A
                // WorklistOrganizationsButton gets its own check on top of the provider's.
                if (ctr is VelnetoDateTimePicker && !((VelnetoDateTimePicker)ctr).DoValidation())
                    valid = false;
                else if (validationiProvider1.DoValidation(ctr) == false)
                    valid = false;

                if (ctr is WorklistOrganizationsButton && !((WorklistOrganizationsButton) ctr).DoValidation())
                    valid = false;
            }

            foreach (MetadataTreeView ctr in metaDataTreeViewCache)
            {
                if (!ctr.DoValidation(this))
                    valid = false;
            }

            if (AfterDoValidation != null)
            {
                AfterDoValidation(null, new EventArgs());

                // After the handlers run, an icon on the parent tab means the data is invalid.
                // This applies only when Parent is a TabPage.
                if (Parent is TabPage && ((TabPage)Parent).ImageIndex != -1)
                    return false;
            }

            TimeDiffHelper.Mark(this.Name);

            return valid;
        }

        /// <summary>
        /// Commits every control that has a default value. mBlnInDefaultValueCode stays set for the
        /// whole loop, so CommitChanges skips dependency propagation while defaults are applied in
        /// bulk.
        /// </summary>
        public void CommitChangesOnAllDefaultValueFields()
        {
            mBlnInDefaultValueCode = true;
            try
            {
                foreach (Control ctr in ControlsWithDefault)
                    CommitChanges(ctr);
            }
            finally
            {
                mBlnInDefaultValueCode = false;
            }
        }

        public void CommitChanges(Control ctr)
        {
            CommitChanges(ctr, new List<Control>()); //allocate list of previously processed controls
        }

        /// <summary>
        /// Writes ctr to its data, inserts pending new rows, sets default values on dependent
        /// controls, and runs strategies. The shared previouslyProcessed list stops A-to-B-to-A
        /// chains from looping.
        /// </summary>
        private void CommitChanges(Control ctr, List<Control> previouslyProcessed)
        {
            if (previouslyProcessed.Contains(ctr))
                return; //bail out- avoid looping
            // The control is recorded before the null test, so a null sender is recorded as null
            // and not as mPrevControl.
            previouslyProcessed.Add(ctr); //keep track of the controls that fire twice

            if (ctr == null)
            {
                ctr = mPrevControl;
            }
            if (ctr == null)
                return;
            if (!(ctr is RichTextBox) && !OverrideControlsDoNotSave)
            {
                // A control with saving enabled and no grid-row link is written to the data set. A
                // grid-linked control is written to its row unless it is marked OnSaveLoseFocus.
                if (fieldInfoProvider.GetDataSavingEnabled(ctr) && fieldInfoProvider.GetLinkedToDataGridRow(ctr).Length == 0)
                    SaveControlToDataset(ctr);
                else if (fieldInfoProvider.GetLinkedToDataGridRow(ctr).Length > 0)
                {
                    if(fieldInfoProvider.GetOnSaveLoseFocus(ctr) == false) mLinkedDataTable.SaveControlToDataRow(ctr);
                }
            }

            // Whether rows were pending is read before AddNewRowsToDataSet clears the lookup,
            // because afterwards the count is always zero.
            bool rowAdded = mNewRowLookup.Count > 0;

            AddNewRowsToDataSet();

            if (rowAdded)
            {
                if (GUIConfiguration.getInstance().ReloadGridAfterDefaultRowAdded)
                {
                    String sDataSet = fieldInfoProvider.GetDataSet(ctr);
                    String sDataTable = fieldInfoProvider.GetDataTable(ctr);

                    // Every grid mapped to the same data set and table as ctr is reloaded, so the
                    // newly inserted row shows up.
                    List<DataGridTable> dataGrids = ControlHelper.GetDataGridsByMapping(this, sDataSet, sDataTable);
                    foreach (DataGridTable dgt in dataGrids)
                    {
                        LoadControl(dgt);
                    } 
                }
            }

            // The counter grows by one for each dependent set in this call and is reset to zero at
            // the end. It can reach 200 only when commits nest inside one another before that
            // reset, and then an exception is thrown.
            if (!mBlnInDefaultValueCode && mIntDependencyCommitChangesCount < 200)
            {
                //logic for when a default value gets set on a control.  We have a list of record pairs (control, value).  
                if (DefaultDependencies.Contains(ctr))
                {
                    List<Control> strategies = new List<Control>();
                    Dictionary<Control, Control> ctr2DependentLookup = new Dictionary<Control, Control>();
                    foreach (Control dependentctr in (List<Control>)DefaultDependencies[ctr])
                    {
                        if (previouslyProcessed.Contains(dependentctr))
                            continue; //avoid infinite recursion

                        // Strategy controls are not given a value. They are run after every value
                        // dependent has been set.
                        if (dependentctr is StrategyControl)
                        {
                            strategies.Add(dependentctr);
                            continue;
                        }
                        string dependentValue = DefaultValueHelper.FindDefaultValue(this, dependentctr).ToString();
                        if (dependentctr is Combobox)
                        {
                            // A dependent combo whose lookup filter mentions ctr's name is filled
                            // again first, so the new default can be found among its items.
                            if (fieldInfoProvider.GetLookupFilterValue((ComboBox)dependentctr).Contains(ctr.Name))
                            {
                                ControlHelper.DoPopulateCombo((ComboBox)dependentctr, mHashDataSets, true); //get a fresh list
                            }
                        }
                        // The dependent is set, validated and saved in that order, so the data set
                        // receives the value that was just validated.
                        ControlHelper.SetValue(dependentctr, dependentValue);
                        validationiProvider1.DoValidation(dependentctr);
                        SaveControlToDataset(dependentctr);

                        // Starting a new cycle. There could be chance that dependent control is
                        // an dependent control's too  (A<->B). Loop within loop.
                        if (DefaultDependencies[dependentctr] != null)
                        {
                            var strategyControls = ((List<Control>)DefaultDependencies[dependentctr]).Where(strCtr => strCtr is StrategyControl && strategyProvider.GetStrategyRunOnParentChange(strCtr)).ToList();
                            foreach (var strCtrl in strategyControls)
                            {
                                // If several dependents share a strategy, the first dependent
                                // found stays its sender.
                                if (!ctr2DependentLookup.ContainsKey(strCtrl))
                                    ctr2DependentLookup.Add(strCtrl, dependentctr);
                            }
                        }

                        mIntDependencyCommitChangesCount++;
                    }

                    //sort through the strategies.  The effected one, such as RCOAdmissionDuration will get a sender of AdmissionDuration, which is also an effected control
                    foreach (Control strategy in strategies)
                    {
                        // Strategies marked to run on commit are left to ExecuteStrategies below,
                        // so they are not run twice here.
                        if (strategyProvider.GetStrategyOnCommit(strategy) == false)
                        {
                            strategyProvider.ExecuteStrategy(strategy, ctr);
                        }
                    }
                    foreach (Control strategyCtr in ctr2DependentLookup.Keys)
                    {
                        if (strategyProvider.GetStrategyOnCommit(strategyCtr) == false)
                        {
                            strategyProvider.ExecuteStrategy(strategyCtr, ctr2DependentLookup[strategyCtr]);
                        }
                    }
                }
            }
            else if (!(mIntDependencyCommitChangesCount < 200))
            {
                throw new Exception("Dependent controls in datawindows cause recursion.");
            }
            mIntDependencyCommitChangesCount = 0;

            strategyProvider.ExecuteStrategies(ctr);
        }

        /// <summary>
        /// Inserts each pending new row into its data set. Each lookup key has the form
        /// "DataSet.Table". Before inserting, empty key and non-null columns are filled in. The
        /// lookup is always cleared, so each pending row is inserted at most once.
        /// </summary>
        private void AddNewRowsToDataSet()
        {
            // A window with no grandparent that is not hosted directly in a Form drops its pending
            // rows without inserting them.
            if (Parent.Parent == null && !(Parent is Form))
            {
                mNewRowLookup.Clear();
                return;
            }
            foreach (string key in mNewRowLookup.Keys)
            {
                string[] tableNames = key.Split(new[] { '.' });
                DataSet dataSet = DataTableHelper.GetDataSet(tableNames[0], tableNames[1], mHashDataSets);
                // Fallback for site tables: for a key such as "SITE_X.SITE_X" (same data-set and
                // table name, starting with SITE_), the table is looked up in the
                // SiteSpecificLookup data set.
                if (dataSet == null)
                    if ((tableNames[0] != null && tableNames[0] == tableNames[1]) && tableNames[0].StartsWith("SITE_"))
                        dataSet = DataTableHelper.GetDataSet("SiteSpecificLookup", tableNames[1], mHashDataSets);
                if (dataSet != null)
                {
                    try
                    {
                        DataRow newRow = (DataRow)mNewRowLookup[key];
                        foreach (DataColumn src_col in newRow.Table.Columns)
                        {
                            // An empty PPS_KEY is taken from the current PPS key, unless that key
                            // is -1.
                            if (src_col.ColumnName == "PPS_KEY")
                            {
                                if (newRow.IsNull(src_col) )
                                {
                                    if (dwc != null && dwc.CurrentPPSKey != -1)
                                    {
                                        newRow[src_col] = dwc.CurrentPPSKey;
                                    }
                                }
                            }
                            if (newRow[src_col] == DBNull.Value)
                                if (!src_col.AllowDBNull)
                                {
                                    // A non-null decimal gets a new negative value one below the
                                    // table's lowest one. For example, existing values -3 and 5
                                    // give -4, and an empty table gives -2.
                                    if (src_col.DataType.Equals(typeof (decimal)))
                                    {
                                        decimal min = FindMin(dataSet.Tables[tableNames[1]], src_col);
                                        newRow[src_col] = min - 1;
                                    }
                                    else if (src_col.DataType.Equals(typeof(DateTime)))
                                        newRow[src_col] = DateTime.Now;
                                    else if (src_col.DataType.Equals(typeof(string)))
                                    {
                                        // A single-character text column gets "N", except an
                                        // ACTIVE column outside MEDICAL_ALERT, which gets "Y".
                                        // Longer text columns get "".
                                        if ((src_col.MaxLength == 1) && ((tableNames[1].Equals("MEDICAL_ALERT")) || !src_col.ColumnName.Equals("ACTIVE")))
                                            newRow[src_col] = "N";
                                        else if (src_col.MaxLength == 1)
                                            newRow[src_col] = "Y";
                                        else
                                            newRow[src_col] = "";
                                    }
                                }
                        }
                        //Newly added and defaulted records may not be from lead table...assigning parent's PPS_KEY...
                        if (newRow.Table.DataSet.DataSetName == DSDetails.PPSDetail.DataSetName)
                        {
                            if (newRow.Table.TableName != DSDetails.PPSDetail.PPS.TableName)
                            {
                                if (newRow.Table.DataSet.Tables[DSDetails.PPSDetail.PPS.TableName].Rows.Count > 0)
                                {
                                    if (newRow.Table.Columns.Contains(DSDetails.PPSDetail.PPS.PPS_KEYColumn.ColumnName))
                                    {
#region Set PPS_KEY equal to Parent's Current Key ( -1 for Scheduling, Actual PPS_KEY for Registation and Results being executed)
                                        newRow[DSDetails.PPSDetail.PPS.PPS_KEYColumn.ColumnName] = (dwc != null && dwc.CurrentPPSKey != -1) ? dwc.CurrentPPSKey : newRow.Table.DataSet.Tables[DSDetails.PPSDetail.PPS.TableName].Rows[0][DSDetails.PPSDetail.PPS.PPS_KEYColumn.ColumnName];
#endregion
                                    }
                                }
                            }
                        }
                        // A child row of the patient data set gets PATIENT_PERSON_KEY from the
                        // first PATIENT row, when that row exists.
                        if (newRow.Table.DataSet.DataSetName == DSDetails.PatientDetail.DataSetName)
                        {
                            if (newRow.Table.TableName != DSDetails.PatientDetail.PATIENT.TableName)
                            {
                                if (newRow.Table.DataSet.Tables[DSDetails.PatientDetail.PATIENT.TableName].Rows.Count > 0)
                                {
                                    if (newRow.Table.Columns.Contains(DSDetails.PatientDetail.PATIENT.PATIENT_PERSON_KEYColumn.ColumnName))
                                    {
                                        newRow[DSDetails.PatientDetail.PATIENT.PATIENT_PERSON_KEYColumn.ColumnName] = newRow.Table.DataSet.Tables[DSDetails.PatientDetail.PATIENT.TableName].Rows[0][DSDetails.PatientDetail.PATIENT.PATIENT_PERSON_KEYColumn.ColumnName];
                                    }
                                }
                            }
                        }

                        // The row goes in as a pending insert, so that saving the data set sends it.
                        // A LocalLookupTable always receives the row in its first table.
                        if (dataSet is LocalLookupTable)
                            dataSet.Tables[0].LoadDataRow(newRow.ItemArray, false);
                        else
                            dataSet.Tables[tableNames[1]].LoadDataRow(newRow.ItemArray, false);
                    }
                    catch (NoNullAllowedException ex)
                    {
                        // A row that still breaks a column rule is skipped with a debug message,
                        // and the remaining keys are still processed.
                        VSDebug.WriteLine("debug info: Unable to insert new row: " + ex.Message);
                    }
                    catch (ArgumentException ex)
                    {
                        VSDebug.WriteLine("debug info: Unable to insert new row: " + ex.Message);
                    }
                }
            }
            mNewRowLookup.Clear();
        }

        /// <summary>
        /// Returns the smallest non-deleted value in dc, capped at -1 because it starts from -1.
        /// Generated keys built from it therefore stay negative. A DBNull value in dc makes the
        /// cast throw.
        /// </summary>
        private decimal FindMin(DataTable dataTable, DataColumn dc)
        {
            decimal min = -1;
            foreach (DataRow dr in dataTable.Rows)
            {
                if (dr.RowState == DataRowState.Deleted)
                    continue;
                if ((decimal)dr[dc] < min)
                    min = (decimal)dr[dc];
            }
            return min;
        }

        /// <summary>
        /// Returns true only when the control's mapped column is missing from its table or is
        /// marked read-only. An incomplete mapping, no loaded data sets, or a data set that cannot
        /// be found all give false.
        /// </summary>
        public bool IsControlsDataReadonly(Control ctr)
        {
            string datasetName = fieldInfoProvider.GetDataSet(ctr);
            string datatableName = fieldInfoProvider.GetDataTable(ctr);
            string fieldName = fieldInfoProvider.GetField(ctr);
            if (TypeHelper.IsNullOrEmpty(new object[] { datasetName, datatableName, fieldName }) || mHashDataSets.Count == 0)
                return false;

            DataSet ds = DataTableHelper.GetDataSet(datasetName, datatableName, mHashDataSets);
            if (ds == null)
                return false;

            DataTable dt = ds.Tables[datatableName];

            DataColumn dc = dt.Columns[fieldName];
            if (dc == null || dc.ReadOnly == true)
                return true;

            return false;
        }

        public void SaveControlToDataset(Control ctr)
        {
            SaveControlToDataset(ctr, false);
        }
        #endregion
    }
}
