/*
 * Attaches validation settings to form controls at design time and enforces them at run time
 * inside a DataWindow. Per-control settings live in a lookup of small hashtables, which the
 * Get/Set extender pairs read and write and which can be flattened for serialization. Init hooks
 * LostFocus on every cached control, and that handler calls DoValidation. DoValidation runs alert,
 * required, pattern, comparison, date, mask and plug-in checks in turn and reports each result
 * through MySetError. MySetError narrows controls beside an error icon and parks info text while
 * other text covers it, after which UpdateTabPageErrorIcon and SetRequiredFieldTabMarker recompute
 * the tab-page icon from the provider texts.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.DataGrid;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors;
using Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.WorklistOrganizations;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using log4net;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.r2Common.Utils;
using Infragistics.Win.UltraWinEditors;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase {
    /// <summary>
    /// Makes the class a designer extender. Each ProvideProperty name is served by the matching
    /// Get/Set method pair below, which reads or writes the per-component hashtable from GetData.
    /// CanExtend decides which components show these properties.
    /// </summary>
    [ProvideProperty("IsRequired", typeof(Component))]
    [ProvideProperty("ValidationEditor", typeof(Control))]
    [ProvideProperty("VisualAlertEditor", typeof(Control))]
    [ProvideProperty("ValidationRegEx", typeof(Component))]
    [ProvideProperty("ValidationErrorText", typeof(Component))]
    [ProvideProperty("CustomValidator", typeof(Control))]
    [ProvideProperty("ForceValidation", typeof(Control))]
    [ProvideProperty("ValidationValueAsKey", typeof(TextBoxSearch))]
    public sealed class ValidationiProvider : Component, IExtenderProvider {
        /// <summary>
        /// Named logger used by Init and the tab-icon checks to list required fields and the first
        /// control found in error or alert. It writes only when info logging is on.
        /// </summary>
        public static readonly ILog validationLogger = Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("DataWindowBase.Validation");
        /// <summary>
        /// Static, so every provider instance in the process shares it. The constructor seeds it
        /// once, and SetValidationRegEx adds each new non-null pattern, so it collects every
        /// pattern set anywhere.
        /// </summary>
        public static ArrayList UniqueRegExs = new ArrayList();
        /// <summary>
        /// Shared the same way and grown by SetValidationErrorText. Its Count being zero is also
        /// what gates the constructor's seeding of both lists.
        /// </summary>
        public static ArrayList UniqueErrorTexts = new ArrayList();
        /// <summary>
        /// Maps each extended component to its own settings hashtable, with keys such as "req",
        /// "ValidationRegEx" and "VisualAlert". GetData creates entries lazily and Merge copies
        /// them in.
        /// </summary>
        private Hashtable mLookup = new Hashtable();
        /// <summary>
        /// Main error provider. The property setters cast into these fields, so only
        /// ErrorProviderFixed instances can be assigned.
        /// </summary>
        private ErrorProviderFixed mErrProvider = null;
        /// <summary>
        /// MySetError uses this instead of the main provider for NumericUpDown and for date pickers
        /// whose MaskInput contains "{date}". hasErrors reads it alongside the main provider.
        /// </summary>
        private ErrorProviderFixed mErrProviderLeft = null;
        /// <summary>
        /// The owning DataWindow, set by Init. GetValue, DoAlertValidation, the tab-icon methods
        /// and ctr_LostFocus read its cached control list and its parent.
        /// </summary>
        private DataWindow mBaseCtr = null;
        /// <summary>
        /// While true, DoValidation runs only the alert check and skips every other rule, including
        /// the final clearing of the error text, so existing errors stay as they were.
        /// </summary>
        public bool mBlnLoadingData = false;
        /// <summary>
        /// Public fields set from outside this class. MySetError treats the info, required and
        /// alert providers as text-only providers that never resize controls.
        /// </summary>
        public ErrorProviderFixed infoProvider = null;
        public ErrorProviderFixed reqProvider = null;
        public ErrorProviderFixed alertProvider = null;
        /// <summary>
        /// Static record of the controls MySetError has narrowed, keyed by control. The value is
        /// bool.TrueString for a width change alone, or "LEFT" when the control was also moved
        /// right; Ctr_Disposed drops entries.
        /// </summary>
        private static Hashtable mHashShrunk = new Hashtable();

        /// <summary>
        /// Seeds the shared lists only while UniqueErrorTexts is empty, so creating further
        /// providers adds no duplicates. Pattern entries carry a label before the caret, such as
        /// "Money^(...)$", and GetValidationRegEx cuts that prefix off at the first '^' before use.
        /// </summary>
        public ValidationiProvider() {
            if (UniqueErrorTexts.Count == 0) {
                UniqueRegExs.Add("");
                UniqueRegExs.Add("Email^[a-zA-Z0-9._%-]+@[a-zA-Z0-9.-]+\\.[a-zA-Z]+$");
                UniqueRegExs.Add(@"Floating Point^[-+]?([0-9]*\.)?[0-9]+$");
                UniqueRegExs.Add(@"Money^([0-9]+|[0-9]{1,3}(,[0-9]{3})*)(\.[0-9]{1,2})?$");
                UniqueErrorTexts.Add("");
            }
        }

        /// <summary>
        /// Builds the tab tooltip. The "{0}" placeholder is appended only when a shortcut key is
        /// configured. Without it the translated text has no placeholder, and string.Format ignores
        /// the key argument.
        /// </summary>
        private string GetMandatoryFieldToolTipText() {
            string tooltipText = "Some mandatory fields must be filled.";
            string key = GUIConfiguration.getInstance().NextMandatoryDWFieldShortcutKey;
            if (!string.IsNullOrEmpty(key)) {
                tooltipText += " Press {0} to jump to the next mandatory field.";
            }
            return string.Format(GUIIntercept.ApplyTranslation(tooltipText), key);
        }

        /// <summary>
        /// Flattens a component's settings into alternating key and value slots for serialization.
        /// For example, a table with "req"=true and "ValidationRegEx"=null becomes ["req", true,
        /// "ValidationRegEx", ""], in hashtable enumeration order rather than the order the
        /// settings were made. Calling it for an unseen component creates an empty entry through
        /// GetData.
        /// </summary>
        public object[] GetKeysValuesByControl(Component ctr) {
            Hashtable h = GetData(ctr);
            object[] arr = new object[h.Keys.Count * 2];
            int i = 0;
            foreach (string key in h.Keys) {
                int currentIndex = i * 2;
                arr[currentIndex] = key;
                arr[currentIndex + 1] = h[key];
                i++;
            }
            //SERIALIZATION FIX: null values are not handled by the serializer so we convert them to string.empty
            for (i = 0; i < arr.Length; i++) {
                if (arr[i] == null) {
                    arr[i] = "";
                }
            }

            return arr;
        }

        /// <summary>
        /// Reverses GetKeysValuesByControl: it walks the array two slots at a time and writes each
        /// pair into the component's table, overwriting existing keys. Pairs whose value is DBNull
        /// are skipped. Integer division drops a trailing unpaired slot, so a 5-element array
        /// yields two pairs.
        /// </summary>
        public void SetKeysValuesByControl(object[] keysValues, Component ctr) {
            Hashtable h = GetData(ctr);
            for (int i = 0; i < (keysValues.Length / 2); i++) {
                int currentIndex = i * 2;
                if (keysValues[currentIndex + 1] != System.DBNull.Value) {
                    h[keysValues[currentIndex]] = keysValues[currentIndex + 1];
                }
            }
        }

        /// <summary>
        /// Exposed as the base ErrorProvider type, but the setter casts, so assigning a plain
        /// ErrorProvider throws InvalidCastException. While this is null, DoValidation returns true
        /// without checking anything.
        /// </summary>
        public System.Windows.Forms.ErrorProvider errProvider {
            get {
                return mErrProvider;
            }
            set {
                mErrProvider = (ErrorProviderFixed)value;
            }
        }

        public System.Windows.Forms.ErrorProvider errProviderLeft {
            get {
                return mErrProviderLeft;
            }
            set {
                mErrProviderLeft = (ErrorProviderFixed)value;
            }
        }

        /// <summary>
        /// Only clears the lookup and drops the references to the DataWindow and the providers. The
        /// providers themselves are not disposed here, and the static shrink table and shared lists
        /// are left as they are.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                mLookup.Clear();
                mBaseCtr = null;
                mErrProvider = null;
                mErrProviderLeft = null;
                alertProvider = null;
                reqProvider = null;
                infoProvider = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// True for any control currently narrowed, whichever of the two marker values it holds.
        /// </summary>
        public static bool IsShrunkDueToError(Control ctr) {
            if (mHashShrunk.Contains(ctr)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when the stored marker is "LEFT", meaning MySetError also moved the control 14
        /// pixels right.
        /// </summary>
        public static bool IsShrunkDueToLeftError(Control ctr) {
            if (mHashShrunk.Contains(ctr) && mHashShrunk[ctr].ToString().Equals("LEFT")) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows or clears a message on a provider for a control. It does nothing when the control
        /// has no parent DataWindow, and AfterErrorTextSet is not raised in that case. Text-only
        /// providers just set text, while the main error provider also narrows the control by 14
        /// pixels when an error appears and widens it when the error clears (width 120 becomes 106,
        /// then returns to 120). Info text is parked while another message covers it, then
        /// restored.
        /// </summary>
        public static void MySetError(ErrorProviderFixed ep, Control ctr, string message) {
            DataWindow dw = ControlHelper.FindParentDataWindow(ctr);
            bool blnSizeChanged = false;
            bool blnShiftLeft = false;
            if (dw == null) {
                return;
            }
            // The hashtable in the info provider's Tag maps controls to their hidden info text. It
            // is created on first use and shared by every call for this DataWindow.
            if (dw.infoProvider.Tag == null) {
                dw.infoProvider.Tag = new Hashtable();
            }
            try {
                //anything but the error provider only sets the text, without resizing the control
                if (!(ep == dw.errProvider && ep != dw.alertProvider) || ep == dw.infoProvider) {
                    // Alert and info icons go on an enclosing UltraGroupBox instead of the control
                    // itself, except for ComboBoxes. From here on, this branch and the
                    // AfterErrorTextSet event use the group box.
                    if ((ep == dw.alertProvider || ep == dw.infoProvider) && ctr.Parent is Infragistics.Win.Misc.UltraGroupBox && !(ctr is ComboBox)) {
                        ctr = ctr.Parent;
                    }
                    // Moves any visible info text aside before writing another provider's text, so
                    // the two icons do not show at once.
                    if (ep != dw.infoProvider && dw.infoProvider.GetError(ctr).Length > 0) {
                        Hashtable infoTexts = (Hashtable)dw.infoProvider.Tag;
                        infoTexts[ctr] = dw.infoProvider.GetError(ctr);
                        dw.infoProvider.SetErrorLongDuration(ctr, "");
                    }
                    ep.SetErrorLongDuration(ctr, message);
                    // Restores the parked info text only when neither the alert provider nor the
                    // main error provider still holds text for the control.
                    if (ep != dw.infoProvider && dw.alertProvider.GetError(ctr).Length == 0 && dw.errProvider.GetError(ctr).Length == 0) {
                        Hashtable infoTexts = (Hashtable)dw.infoProvider.Tag;
                        if (infoTexts.Contains(ctr)) {
                            dw.infoProvider.SetErrorLongDuration(ctr, infoTexts[ctr].ToString());
                        }
                    }
                    StyleManager.StyleDefault(ctr);
                    return;
                }

                // These controls get their error icon from the left provider. The control is moved
                // right as well as narrowed so the icon fits in front of it.
                if (ctr is NumericUpDown || (ctr is VelnetoDateTimePicker && ((VelnetoDateTimePicker)ctr).MaskInput != null && ((VelnetoDateTimePicker)ctr).MaskInput.Contains("{date}"))) {
                    blnShiftLeft = true;
                    ep = dw.errProviderLeft;
                }

                // The previous text on the chosen provider decides whether this call is a
                // transition. Empty to non-empty narrows, non-empty to empty widens, and
                // same-state calls leave the size alone.
                string oldError = ep.GetError(ctr);
                if (oldError != null) {
                    oldError = oldError.Trim();
                } else {
                    oldError = "";
                }

                // Controls flagged DontShrinkOnValidation keep their size and position; only the
                // text changes.
                if (!dw.fieldInfoProvider.GetDontShrinkOnValidation(ctr)) {
                    if (oldError.Length == 0 && message.Trim().Length > 0) {
                        blnSizeChanged = true;
                        // The shrink table prevents narrowing a control that is already marked.
                        // Disposed is unhooked before it is hooked, so the handler is attached
                        // once.
                        if (!IsShrunkDueToError(ctr)) {
                            ctr.Size = new Size(ctr.Size.Width - 14, ctr.Size.Height);
                            mHashShrunk[ctr] = bool.TrueString;
                            ctr.Disposed -= new EventHandler(Ctr_Disposed);
                            ctr.Disposed += new EventHandler(Ctr_Disposed);
                        }
                        // Example: a NumericUpDown at Left 10 with width 80 becomes Left 24 with
                        // width 66 and marker "LEFT". Clearing the error below reverses both
                        // changes.
                        if (blnShiftLeft) {
                            if (!IsShrunkDueToLeftError(ctr)) {
                                ctr.Left += 14;
                                mHashShrunk[ctr] = "LEFT";
                                ctr.Disposed -= new EventHandler(Ctr_Disposed);
                                ctr.Disposed += new EventHandler(Ctr_Disposed);
                            }
                        }
                    } else if (oldError.Length > 0 && message.Trim().Length == 0) {
                        blnSizeChanged = true;
                        // Widens only controls recorded as narrowed, so a control shown in error
                        // before tracking began is never grown past its designed width.
                        if (IsShrunkDueToError(ctr)) {
                            ctr.Size = new Size(ctr.Size.Width + 14, ctr.Size.Height);
                            if (blnShiftLeft) {
                                if (IsShrunkDueToLeftError(ctr)) {
                                    ctr.Left -= 14;
                                }
                            }
                            if (mHashShrunk.Contains(ctr)) {
                                mHashShrunk.Remove(ctr);
                            }
                        }
                    }
                }

                // Parks info text for the main and left providers, just as the text-only branch
                // does for the others.
                if (dw.infoProvider.GetError(ctr).Length > 0) {
                    Hashtable infoTexts = (Hashtable)dw.infoProvider.Tag;
                    infoTexts[ctr] = dw.infoProvider.GetError(ctr);
                    dw.infoProvider.SetErrorLongDuration(ctr, "");
                }
                ep.SetErrorLongDuration(ctr, message);
                // Info text comes back only when the error is cleared and no alert text remains.
                if (message.Length == 0 && dw.alertProvider.GetError(ctr).Length == 0) {
                    Hashtable infoTexts = (Hashtable)dw.infoProvider.Tag;
                    if (infoTexts.Contains(ctr)) {
                        dw.infoProvider.SetErrorLongDuration(ctr, infoTexts[ctr].ToString());
                    }
                }

                // Tab icons are recomputed only when the message actually changed.
                if (oldError != message) {
                    dw.validationiProvider1.UpdateTabPageErrorIcon();
                }

                // A size change needs the parent repainted. A control that lost its parent and is
                // linked to a grid row is first put back: into the grid if it has focus, beside
                // the grid otherwise. The flag tells other tabs they need reloading.
                if (blnSizeChanged) {
                    if (ctr.Parent == null) {
                        string linkedGridName = dw.fieldInfoProvider.GetLinkedToDataGridRow(ctr);
                        if (linkedGridName != "") {
                            Control linkedGrid = ControlHelper.FindControlByName(linkedGridName, dw);
                            if (ctr.Focused) {
                                ctr.Parent = linkedGrid;
                            } else {
                                ctr.Parent = linkedGrid.Parent;
                            }
                        }
                    }
                    ctr.Parent.Refresh();
                    dw.validationiProvider1.mBlnReloadOnOtherTabsRequired = true;
                }
            } finally {
                // Sits in the finally block, so it runs on every path through the try, including
                // the early return of the text-only branch. Subscribers therefore see each text
                // change on the control or its group box.
                if (AfterErrorTextSet != null) {
                    AfterErrorTextSet(ctr, null);
                }
            }
        }

        /// <summary>
        /// Drops the shrink record of a disposed control so the static table no longer references
        /// it.
        /// </summary>
        private static void Ctr_Disposed(object sender, EventArgs e) {
            if (mHashShrunk.Contains(sender)) {
                mHashShrunk.Remove(sender);
            }
        }

        /// <summary>
        /// Raised after every MySetError call that found a parent DataWindow, with the affected
        /// control as sender and null event args.
        /// </summary>
        public static event EventHandler AfterErrorTextSet;

        /// <summary>
        /// A control with no parent DataWindow counts as editable.
        /// </summary>
        private bool isDataWindowReadOnly(Control ctr) {
            DataWindow dw = ControlHelper.FindParentDataWindow(ctr);
            if (dw != null) {
                if (dw.ReadOnly) {
                    return true;
                }
            }
            return false;
        }
        public bool DoValidation(Control ctr) {
            return DoValidation(ctr, false);
        }
        /// <summary>
        /// Runs the rule chain for one control and returns false at the first rule that fails,
        /// leaving that rule's message on the main error provider. True means nothing failed or
        /// validation was skipped. Skips happen for read-only DataWindows, disabled or hidden
        /// controls unless ignoreEnabledStatus is set, a missing error provider, and the trailing
        /// row of a grid that supports automatic row addition. The inner finally always reconciles
        /// change handlers, info text and tab icons.
        /// </summary>
        public bool DoValidation(Control ctr, bool ignoreEnabledStatus) {
            // Set for the whole call and cleared in the outer finally, so the flag is reset even
            // if a rule throws.
            IsValidationRunning = true;
            try {
                //If the DW is read-only just exit. 
                if (isDataWindowReadOnly(ctr))
                    return true;
                if (!Enabled(ctr) && !ignoreEnabledStatus)
                    return true;
                if (errProvider == null) {
                    return true;
                }
                DataWindow dw = ControlHelper.FindParentDataWindow(ctr);
                if (dw != null) {
                    string linkedToDataGridRow = dw.fieldInfoProvider.GetLinkedToDataGridRow(ctr);
                    if (linkedToDataGridRow.Length > 0) {
                        DataGrid theGrid = ControlHelper.FindControlByName(linkedToDataGridRow, dw) as DataGrid;
                        // Example: with 5 rows in the view and the current row at index 4, the
                        // current row is the trailing one and is not validated.
                        if (theGrid != null && ((DataGridTable)theGrid).IsAutomaticRowAdditionSupported) {
                            DataView dv = theGrid.DataSource as DataView;
                            if (dv != null) {
                                if (theGrid.CurrentRowIndex + 1 == dv.Count) {
                                    return true;
                                }
                            }
                        }
                    }
                }
                // Removes any change handler left by an earlier run. The inner finally adds it
                // back only while the control is in error or alert, so handlers never stack.
                EventHelper.UnRegisterEvent(ctr, "TextChanged", new EventHandler(ctr_TextChanged));
                if (ctr is UltraDateTimeEditor) { EventHelper.UnRegisterEvent((UltraDateTimeEditor)ctr, "ValueChanged", new EventHandler(ctr_TextChanged)); }

                // Calendar controls are always treated as required. Their Text is replaced by
                // "valid" or an empty string, so the text-based required check below reflects
                // IsValid.
                if (ctr is AppointmentCalendarCtr) {
                    SetIsRequired(ctr, true);

                    if (((AppointmentCalendarCtr)ctr).IsValid()) {
                        ctr.Text = "valid";
                    } else {
                        ctr.Text = "";
                    }
                }
                string theVal = ctr.Text;

                // A radio button's value is the concatenated names of all checked sibling radio
                // buttons. For example, siblings rbA unchecked and rbB checked give "rbB"; with
                // none checked the value is empty.
                if (ctr is RadioButton) {
                    theVal = "";
                    if (ctr.Parent != null) {
                        foreach (Control rb in ctr.Parent.Controls) {
                            if (rb is RadioButton && ((RadioButton)rb).Checked) {
                                theVal += rb.Name;
                            }
                        }
                    }
                } else if (ctr is DataGrid) {
                    object o = ControlHelper.GetValueFromControl(ctr);
                    if (o.ToString() == "-99999")
                        o = "";
                    else
                        o = "has row";
                    theVal = o.ToString();
                }

                // Error state before the rules run; the inner finally compares it with the state
                // after them.
                bool blnWasInErrorStateB4NoMatterWhat = true;
                if (errProvider.GetError(ctr).Trim().Length == 0) {
                    blnWasInErrorStateB4NoMatterWhat = false;
                }

                string strValueFromEditor = null;
                string strValueFromEditorOther = null;

                bool alertValidation = false;
                try {
                // The alert check runs even while data is loading. Its result also keeps the
                // change handler registered in the inner finally.
                alertValidation = DoAlertValidation(ctr);
                if (!mBlnLoadingData) {
                    DataWindow theDW = ControlHelper.FindParentDataWindow(ctr);
                    if (theDW != null) {
                        string strLinkedToDataGridRow = theDW.fieldInfoProvider.GetLinkedToDataGridRow(ctr);
                        if (strLinkedToDataGridRow != null && strLinkedToDataGridRow.Length > 0) {
                            DataGrid theGrid = ControlHelper.FindControlByName(strLinkedToDataGridRow, theDW) as DataGrid;
                            // A control linked to a grid row first runs the grid's plug-in
                            // validator against the grid's value and all DataWindow datasets. A
                            // returned Hashtable maps row indexes to row errors, with key -1 for a
                            // grid-level message.
                            if (theGrid != null && GetCustomValidator(theGrid) != "") {
                                IDWValidator theValidator = ValidationFactory.GetValidator(GetCustomValidator(theGrid));
                                if (theValidator != null) {
                                    if (theValidator.IsSupported(theGrid)) {
                                        List<DataSet> theHashReferenceDatasets = new List<DataSet>();
                                        foreach (DataSet ds in theDW.mDataSets) {
                                            theHashReferenceDatasets.Add(ds);
                                        }
                                        object ret = theValidator.Validate(theGrid, ControlHelper.GetValueFromControl(theGrid), theHashReferenceDatasets);
                                        if (ret is Hashtable) {
                                            Hashtable retAsHash = (Hashtable)ret;
                                            //Clear the datagrid errors.
                                            foreach (DataRow dr in ((DataView)theGrid.DataSource).Table.Rows)
                                                dr.RowError = string.Empty;

                                            //If the key contains -1 The datagrid is in the error state
                                            if (retAsHash.ContainsKey(-1)) {
                                                MySetError(mErrProvider, theGrid, (string)retAsHash[-1]);
                                            } else {
                                                MySetError(mErrProvider, theGrid, "");
                                            }
                                            //direct datagrid rowerror index to datagrid row error index
                                            bool datagridInErrorState = false;
                                            // Any entry in the table, including -1, marks the grid
                                            // as failing: the grid gets the required back color
                                            // and this control's validation returns false. An
                                            // empty table clears the grid message and lets the
                                            // remaining rules run.
                                            foreach (int key in retAsHash.Keys) {
                                                if (key != -1)
                                                    ((DataView)theGrid.DataSource).Table.Rows[key].RowError = (string)retAsHash[key];
                                                if (datagridInErrorState == false)
                                                    datagridInErrorState = true;
                                            }
                                            if (datagridInErrorState) {
                                                StyleManager.Style(theGrid, StyleManager.RequiredBackColor);
                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // An empty value, an incomplete mask or a search box with no selected key all
                    // count as missing. Required failures also clear the required-marker provider,
                    // since the error icon takes its place.
                    if (GetIsRequired(ctr)) {
                        if (ctr is RadioButton) {
                            if (theVal.Trim().Length == 0) {
                                MySetError(mErrProvider, ctr, GUIIntercept.ApplyTranslation("A selection is required"));
                                MySetError(reqProvider, ctr, "");
                                return false;
                            }

                        } else if (theVal.Trim().Length == 0 || (ctr is MaskedTextBox && !((MaskedTextBox)ctr).MaskCompleted) || (ctr is TextBoxSearch && ((TextBoxSearch)ctr).SelectedKey == null)) {
                            //The above line forgets to lable the grid, that is right, bot show the mandatory pater if the input is a 
                            //grid (this is needed for reporting repitetive element)
                            if (ctr is DataGrid)
                                MySetError(mErrProvider, ctr, GUIIntercept.ApplyTranslation("This is required"));
                            else
                                MySetError(mErrProvider, ctr, GUIIntercept.ApplyTranslation("This is a required field"));
                            MySetError(reqProvider, ctr, "");
                            StyleManager.Style(ctr, StyleManager.RequiredBackColor);
                            return false;
                        }
                    }

                    // A grid also validates the linked control of each editable column in its
                    // first table style, and any failing column fails the grid.
                    if (ctr is DataGrid)
                        if (!CheckDataGridsColumnsForSelectedRow((DataGrid)ctr, errProvider)) {
                            MySetError(mErrProvider, ctr, GUIIntercept.ApplyTranslation("Errors exist in datagrid"));
                            return false;
                        }

                    // The pattern applies only when the field is required or has a value, so an
                    // optional empty field passes. Example with the seeded money pattern:
                    // "1,234.5" matches, while "12.345" fails with the configured error text.
                    string RegEx = GetValidationRegEx(ctr);
                    if (RegEx != null && RegEx.Length > 0 && (GetIsRequired(ctr) || theVal.Length != 0)) {
                        Regex regex = new Regex(RegEx);

                        if (!regex.IsMatch(theVal)) {
                            string strFmtMessage = GetValidationErrorText(ctr).Trim();
                            if (strFmtMessage.Length == 0) {
                                // A missing error text is replaced by a message naming the control
                                // and the DataWindow, so the failure still shows.
                                string strMessageFmt = GUIIntercept.ApplyTranslation("Customization Issue: Error text is blank for input {0} in dw {1}.");
                                strFmtMessage = String.Format(strMessageFmt, ctr.Name, ControlHelper.FindParentDataWindow(ctr));
                            }
                            MySetError(mErrProvider, ctr, strFmtMessage);
                            MySetError(reqProvider, ctr, "");
                            return false;
                        }
                    }

                    // The validation editor text supplies a comparator, an option, an other-value
                    // formula and a message. The rule runs only when the comparator and the
                    // formula are both non-blank. A true result from Compair means the rule's
                    // condition holds, and it is reported as an error.
                    strValueFromEditor = this.getVEComparator(ctr, "validation");
                    strValueFromEditorOther = getVEOption(ctr, "validation");
                    if ((strValueFromEditor != null) && (getVEOtherValueFormula(ctr, "validation") != null)) {
                        if (strValueFromEditor.Trim().Length > 0 && getVEOtherValueFormula(ctr, "validation").Trim().Length > 0) {
                            // The control's own value comes from its "{c:Name}" lookup. The other
                            // side comes from the formula, which may name another control or hold
                            // a date expression. A null on either side skips the rule.
                            object Value1 = GetValue("{c:" + ctr.Name + "}");
                            object Value2 = GetValue(getVEOtherValueFormula(ctr, "validation"));
                            if (Value1 != null && Value2 != null) {
                                if (getVEIgnoreCase(ctr, "validation")) {
                                    Value1 = Value1.ToString().ToUpper();
                                    Value2 = Value2.ToString().ToUpper();
                                }
                                try {
                                    if (Compair(Value1, Value2, strValueFromEditor, strValueFromEditorOther)) {
                                        string strFmtMessage = getVEErrorMsg(ctr, "validation").Trim();
                                        if (strFmtMessage.Length == 0) {
                                            string strMessageFmt = GUIIntercept.ApplyTranslation("Customization Issue: Error text is blank for input {0} in dw {1}.");
                                            strFmtMessage = String.Format(strMessageFmt, ctr.Name, ControlHelper.FindParentDataWindow(ctr));
                                        }
                                        MySetError(mErrProvider, ctr, strFmtMessage);
                                        MySetError(reqProvider, ctr, "");
                                        return false;
                                    }
                                } catch (Exception Exp) {
                                    // A comparison that throws, for example int.Parse on a
                                    // non-numeric length operand, is shown to the user and counts
                                    // as a failure.
                                    string strMessageFmt = GUIIntercept.ApplyTranslation("DW Error: unable to validate {0} in the DW {1} due to an unexpected error");
                                    MessageBoxCS.ShowException(new Exception(String.Format(strMessageFmt, ctr.Name, mBaseCtr.Name), Exp));
                                    return false;
                                }
                            }
                        }
                    }

                    // Collects the header text of each linked column, in every table style, whose
                    // IsValid is false. For example, failing "Code" and "Date" columns give
                    // "Errors exist in (Code, Date)" once the trailing ", " is cut.
                    if (ctr is DataGrid) {
                        string strErrMsg = "";
                        DataGrid dataGrid = (DataGrid)ctr;
                        foreach (System.Windows.Forms.DataGridTableStyle dgts in dataGrid.TableStyles) {
                            foreach (System.Windows.Forms.DataGridColumnStyle dgCol in dgts.GridColumnStyles) {
                                if (dgCol is DataGridLinkedControlColumn)
                                    if (!((DataGridLinkedControlColumn)dgCol).IsValid())
                                        strErrMsg += dgCol.HeaderText + ", ";
                            }
                        }
                        if (strErrMsg.Length > 0) {
                            string strMessageFmt = GUIIntercept.ApplyTranslation("Errors exist in ({0})");
                            strErrMsg = string.Format(strMessageFmt, strErrMsg.Substring(0, strErrMsg.Length - 2));

                            MySetError(mErrProvider, ctr, strErrMsg);
                            return false;
                        }
                    }

                    // Date pickers are checked against their ValidMinDateTime and
                    // ValidMaxDateTime, but only when Value currently holds a DateTime.
                    if (ctr is VelnetoDateTimePicker) {
                        VelnetoDateTimePicker dt = (VelnetoDateTimePicker)ctr;
                        {
                            if (dt.Value is DateTime) {
                                DateTime temp = (DateTime)dt.Value;
                                if (temp.CompareTo(dt.ValidMaxDateTime) > 0) {
                                    string strFmtMessage = GUIIntercept.ApplyTranslation("Value exceeds maximum date of {0}");
                                    MySetError(mErrProvider, ctr, string.Format(strFmtMessage, dt.ValidMaxDateTime.ToShortDateString()));
                                    return false;
                                } else if (temp.CompareTo(dt.ValidMinDateTime) < 0) {
                                    string strFmtMessage = GUIIntercept.ApplyTranslation("Value exceeds minimum date of {0}");
                                    MySetError(mErrProvider, ctr, string.Format(strFmtMessage, dt.ValidMinDateTime.ToShortDateString()));
                                    return false;
                                }
                            }
                        }
                    }
                    // Text is read briefly without literal or prompt characters; an all-prompt box
                    // then counts as empty and skips the completeness check.
                    if (ctr is MaskedTextBox) {
                        MaskedTextBox masked = (MaskedTextBox)ctr;
                        String theMask = masked.Mask;
                        MaskFormat theFormat = masked.TextMaskFormat;
                        try {
                            masked.TextMaskFormat = MaskFormat.ExcludePromptAndLiterals;
                            // Example: a phone-style mask with nothing typed reads as empty here
                            // and passes. With only "555" typed, MaskCompleted is false and "Value
                            // is incomplete" is set.
                            if (masked.Text.Trim().Length > 0) {
                                masked.TextMaskFormat = theFormat;
                                if (!masked.MaskCompleted) {
                                    MySetError(mErrProvider, ctr, GUIIntercept.ApplyTranslation("Value is incomplete"));
                                    MySetError(reqProvider, ctr, "");
                                    return false;
                                }
                            }
                        } finally {
                            // Restores the mask and its text format on every path, including the
                            // early return.
                            masked.Mask = theMask;
                            masked.TextMaskFormat = theFormat;
                        }
                    }

                    // Runs the control's own plug-in validator. A string result is an error
                    // message when non-empty. For a grid, a Hashtable result maps row indexes to
                    // row errors and key -1 to the grid message; {-1: "Duplicate entries", 2:
                    // "Missing code"} sets the grid message and row 2's error and returns false.
                    if (GetCustomValidator(ctr) != "") {
                        IDWValidator theValidator = ValidationFactory.GetValidator(GetCustomValidator(ctr));
                        if (theValidator != null) {
                            if (theValidator.IsSupported(ctr)) {
                                DataWindow theParentDW = ControlHelper.FindParentDataWindow(ctr);
                                if (theParentDW != null) {
                                    List<DataSet> theHashReferenceDatasets = new List<DataSet>();
                                    foreach (DataSet ds in theParentDW.mDataSets) {
                                        theHashReferenceDatasets.Add(ds);
                                    }
                                    object ret = theValidator.Validate(ctr, ControlHelper.GetValueFromControl(ctr), theHashReferenceDatasets);
                                    if (ret is string) {
                                        string message = (String)ret;
                                        if (message.Length > 0) {
                                            MySetError(mErrProvider, ctr, message);
                                            return false;
                                        }
                                    } else if (ctr is DataGrid) {
                                        Hashtable retAsHash = (Hashtable)ret;
                                        //Clear the datagrid errors.
                                        if (((DataGrid)ctr).DataSource != null)
                                            foreach (DataRow dr in ((DataView)((DataGrid)ctr).DataSource).Table.Rows) dr.RowError = string.Empty;
                                        if (retAsHash != null) {
                                            //If the key contains -1 The datagrid is in the error state
                                            if (retAsHash.ContainsKey(-1)) {
                                                MySetError(mErrProvider, ctr, (string)retAsHash[-1]);
                                            } else {
                                                MySetError(mErrProvider, ctr, "");
                                            }
                                            //direct datagrid rowerror index to datagrid row error index
                                            bool datagridInErrorState = false;
                                            foreach (int key in retAsHash.Keys) {
                                                if (key != -1)
                                                    ((DataView)((DataGrid)ctr).DataSource).Table.Rows[key].RowError = (string)retAsHash[key];
                                                if (datagridInErrorState == false)
                                                    datagridInErrorState = true;
                                            }
                                            if (datagridInErrorState)
                                                return false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Worklist organization buttons delegate to their own DoValidation and clear
                    // their error when it passes.
                    if (ctr is WorklistOrganizationsButton) {
                        if (ctr != null) {
                            if (!((WorklistOrganizationsButton)ctr).DoValidation()) {
                                MySetError(mErrProvider, ctr, GUIIntercept.ApplyTranslation("Some default work locations are missing from the worklist organizations."));
                                return false;
                            } else
                                MySetError(mErrProvider, ctr, "");
                        }
                    }
                    // Reaching this line means every rule passed, so any earlier error text is
                    // cleared.
                    MySetError(mErrProvider, ctr, "");
                }
            } finally {
                // Error state after the rules, read on every exit path including the early returns
                // above.
                bool blnIsErrorStateB4NoMatterWhat2 = true;
                if (errProvider.GetError(ctr).Trim().Length == 0) {
                    blnIsErrorStateB4NoMatterWhat2 = false;
                }
                if (ctr is UltraDateTimeEditor) { EventHelper.UnRegisterEvent((UltraDateTimeEditor)ctr, "ValueChanged", new EventHandler(ctr_TextChanged)); } else { EventHelper.UnRegisterEvent(ctr, "TextChanged", new EventHandler(ctr_TextChanged)); }

                // Re-arms the change handler while the control is in error or has an alert, so the
                // next edit re-runs validation. UltraDateTimeEditor controls use ValueChanged
                // instead of TextChanged.
                if (blnIsErrorStateB4NoMatterWhat2 | alertValidation) {
                    if (ctr is UltraDateTimeEditor) { EventHelper.RegisterEvent((UltraDateTimeEditor)ctr, "ValueChanged", new EventHandler(ctr_TextChanged)); } else { EventHelper.RegisterEvent(ctr, "TextChanged", new EventHandler(ctr_TextChanged)); }
                }

                // When a non-required control enters error, its info text is stored in ctr.Tag,
                // overwriting the Tag, and then hidden. The next block restores the text and nulls
                // the Tag once the error clears.
                if (!blnWasInErrorStateB4NoMatterWhat & blnIsErrorStateB4NoMatterWhat2) {
                    if (!GetIsRequired(ctr)) {
                        //if there is error and prev. value was of info then update that.
                        if (infoProvider.GetError(ctr).Length > 0) {
                            ctr.Tag = infoProvider.GetError(ctr);
                            MySetError(infoProvider, ctr, "");
                        }
                    }
                }

                if (!blnIsErrorStateB4NoMatterWhat2 & blnWasInErrorStateB4NoMatterWhat) {
                    if (ctr.Tag is string) {
                        if (!GetIsRequired(ctr)) {
                            if (((string)ctr.Tag).Length > 0) {
                                MySetError(infoProvider, ctr, (string)ctr.Tag);
                                ctr.Tag = null;
                            }
                        }
                    }
                }
                // Tab icons are recomputed only when the error state flipped.
                if (blnIsErrorStateB4NoMatterWhat2 != blnWasInErrorStateB4NoMatterWhat) {
                    UpdateTabPageErrorIcon();
                }
            }
            return true;
            } finally {
                IsValidationRunning = false;
            }
        }

        /// <summary>
        /// Enabled and Visible must both be true, so a hidden control is skipped even when it is
        /// enabled.
        /// </summary>
        private bool Enabled(Control ctr) {
            if (ctr.Enabled && ctr.Visible) { return true; }
            return false;
        }

        /// <summary>
        /// Returns true for a missing grid, a missing data source or an empty view. Otherwise it
        /// validates the linked control of each editable DataGridLinkedControlColumn in the first
        /// table style and stops at the first failure. DataSource is expected to be a DataView.
        /// </summary>
        public bool CheckDataGridsColumnsForSelectedRow(DataGrid dataGrid) {
            return CheckDataGridsColumnsForSelectedRow(dataGrid, errProvider);
        }

        private bool CheckDataGridsColumnsForSelectedRow(DataGrid dataGrid, ErrorProvider errProvider) {
            if (dataGrid == null || dataGrid.DataSource == null) {
                return true;
            }
            if (((DataView)dataGrid.DataSource).Count > 0) {
                if (dataGrid.TableStyles.Count > 0) {
                    foreach (object dgCol in dataGrid.TableStyles[0].GridColumnStyles) {
                        if (dgCol is DataGridLinkedControlColumn) {
                            DataGridLinkedControlColumn dglcc = (DataGridLinkedControlColumn)dgCol;
                            if (!dglcc.ReadOnly) {
                                if (dglcc.linkedControl != null) {
                                    if (!this.DoValidation(dglcc.linkedControl)) {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Evaluates the visual-alert rule the same way DoValidation evaluates the editor rule, but
        /// a match sets alert text instead of an error and returns true. A matching alert clears
        /// the main and required texts for the control and restyles it; a non-match clears only the
        /// alert. The method returns false without checking while the owning DataWindow or its
        /// control cache is missing.
        /// </summary>
        public bool DoAlertValidation(Control ctr) {

            string strValueFromEditor = null;
            string strValueFromEditorOther = null;
            bool returnval = false;

            String alertsStr = GetVisualAlertEditor(ctr);
            if (alertsStr != null && alertsStr.Length > 0) {
                strValueFromEditor = getVEComparator(ctr, "VisualAlert");
                strValueFromEditorOther = getVEOption(ctr, "VisualAlert");
                if ((strValueFromEditor != null) && (getVEOtherValueFormula(ctr, "VisualAlert") != null)) {
                    if (strValueFromEditor.Trim().Length > 0 && getVEOtherValueFormula(ctr, "VisualAlert").Trim().Length > 0) {
                        if (mBaseCtr == null || mBaseCtr.mControlsCachedExcludingLables == null) {
                            return false;
                        }
                        object Value1 = GetValue("{c:" + ctr.Name + "}");
                        object Value2 = GetValue(getVEOtherValueFormula(ctr, "VisualAlert"));
                        if (Value1 != null && Value2 != null) {
                            if (getVEIgnoreCase(ctr, "VisualAlert")) {
                                Value1 = Value1.ToString().ToUpper();
                                Value2 = Value2.ToString().ToUpper();
                            }
                            try {
                                if (Compair(Value1, Value2, strValueFromEditor, strValueFromEditorOther)) {
                                    string strFmtMessage = getVEErrorMsg(ctr, "VisualAlert").Trim();
                                    if (strFmtMessage.Length == 0) {
                                        strFmtMessage = GUIIntercept.ApplyTranslation("This field has an alert");
                                    }
                                    alertProvider.BlinkRate = 550;
                                    alertProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                                    MySetError(alertProvider, ctr, strFmtMessage);
                                    MySetError(mErrProvider, ctr, "");
                                    MySetError(reqProvider, ctr, "");
                                    StyleManager.Style(ctr);
                                    UpdateTabPageErrorIcon();
                                    returnval = true;
                                } else {
                                    MySetError(alertProvider, ctr, "");
                                    StyleManager.Style(ctr);
                                }
                            } catch (Exception Exp) {
                                // Exceptions are shown only while the DataWindow is loading data
                                // from its parent control. Otherwise they are swallowed and the
                                // method returns false.
                                if (mBaseCtr.mBlnLoadingDataFromParentControl) {
                                    string strMessageFmt = GUIIntercept.ApplyTranslation("DW Error: unable to evalute visual alert for {0} in the DW {1} due to an unexpected error");
                                    MessageBoxCS.ShowException(new Exception(String.Format(strMessageFmt, ctr.Name, mBaseCtr.Name), Exp));
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            return returnval;
        }

        /// <summary>
        /// Brings both values to a common type, then applies the comparator. If both parse as
        /// decimals they become decimals, so "10" &gt; "9" is true where a string comparison would
        /// say false. A DateTime on either side makes both DateTimes if parsing succeeds, else both
        /// strings. Any other values become decimals when both start with a digit and parse, else
        /// strings.
        /// </summary>
        private bool Compair(object val1, object val2, string comparator, string option) {
            //this is done to overcome the limitation on 4 decimal numbers (0.0001 is turn to 1E-4)
            decimal val;

            if (decimal.TryParse(val1.ToString(), out val) && decimal.TryParse(val2.ToString(), out val)) {
                decimal.TryParse(val1.ToString(), out val);
                val1 = val;
                decimal.TryParse(val2.ToString(), out val);
                val2 = val;
            }

            if (val1 is DateTime || val2 is DateTime) {
                try {
                    if (!(val1 is DateTime)) val1 = DateTime.Parse(val1.ToString());
                    if (!(val2 is DateTime)) val2 = DateTime.Parse(val2.ToString());
                } catch (Exception) {
                    val1 = val1.ToString();
                    val2 = val2.ToString();
                }
            }

            if (!(val1 is DateTime)) {
                try {
                    if (val1.ToString().Length > 0 && val2.ToString().Length > 0 && Char.IsDigit(val1.ToString()[0]) && Char.IsDigit(val2.ToString()[0])) {
                        val1 = decimal.Parse(val1.ToString());
                        val2 = decimal.Parse(val2.ToString());
                    } else {
                        val1 = val1.ToString();
                        val2 = val2.ToString();
                    }
                } catch (Exception) {
                    val1 = val1.ToString();
                    val2 = val2.ToString();
                }
            }

            // Relational comparators use IComparable.CompareTo on the converted values. For
            // example, ">=" with decimals 5 and 5 gives result 0 and returns true.
            if (">,<,==,!=,>=,<=".Contains(comparator)) {
                if (val1 is IComparable) {
                    IComparable val1Inst = (IComparable)val1;
                    IComparable val2Inst = (IComparable)val2;
                    int result = val1Inst.CompareTo(val2Inst);
                    switch (comparator) {
                        case ">": if (result > 0) return true; break;
                        case "<": if (result < 0) return true; break;
                        case ">=": if (result > 0 || result == 0) return true; break;
                        case "<=": if (result < 0 || result == 0) return true; break;

                        case "==": if (result == 0) return true; break;
                        case "!=": if (result != 0) return true; break;
                    }
                }
                return false;
            } else {
                // Text comparators are matched in lower case. A comparator containing "not"
                // inverts the result and has "does not " removed, so "does not contain" becomes
                // "contain" and returns true only when val1 lacks val2.
                bool blnNOT = false;
                if (comparator.ToLower().Contains("not")) {
                    blnNOT = true;
                    comparator = comparator.ToLower().Replace("does not ", "");
                }
                // Length rules compare val1's length with the number in val2, or with val2's own
                // length when val2 is blank. For example, "abcdef" with "length >" and "5" gives 6
                // > 5, which is true.
                if (comparator.ToLower().EndsWith("length >")) {
                    if (val2.ToString().Trim() == "")
                        return !((val1.ToString().Length > val2.ToString().Length) == blnNOT);
                    else
                        return !((val1.ToString().Length > int.Parse(val2.ToString())) == blnNOT);
                } else if (comparator.ToLower().EndsWith("length <")) {
                    if (val2.ToString().Trim() == "")
                        return !((val1.ToString().Length < val2.ToString().Length) == blnNOT);
                    else
                        return !((val1.ToString().Length < int.Parse(val2.ToString())) == blnNOT);
                } else if (comparator.ToLower().Equals("startswith") || comparator.ToLower().Equals("startwith")) // the second option is here because an badly named "startWith" might came from users
					return !(	val1.ToString().Trim().StartsWith(val2.ToString().Trim())	== blnNOT);
                else if (comparator.ToLower().Equals("endswith") || comparator.ToLower().Equals("endwith"))// the second option is here because an badly named "endWith" might came from users
                    return !(val1.ToString().Trim().EndsWith(val2.ToString().Trim()) == blnNOT);
                else if (comparator.ToLower().Equals("contains") || comparator.ToLower().Equals("contain"))// the second option is here because an badly named "contain" might came from users
                    return !(val1.ToString().Contains(val2.ToString()) == blnNOT);
            }
            // A comparator that none of the branches matches returns true, which callers treat as
            // a match.
            return true;
        }

        /// <summary>
        /// Resolves a formula to a value. For a formula starting "{c", each cached control's
        /// "{c:Name}" is tried as a prefix. Numeric, search-box and other controls return their
        /// value directly. An UltraDateTimeEditor's token is instead replaced by "year/month/day"
        /// text for the date helper below. A formula that EnhanceDateTime.GetDate reads as a date
        /// returns that date; otherwise the formula text itself is the value, so "42" compares as a
        /// literal.
        /// </summary>
        private object GetValue(string strValueFormula) {
            DataWindow theDW = null;
            DateTime dtmValue = DateTime.MinValue;
            if (strValueFormula.StartsWith("{c")) {
                string strFormulaValue = strValueFormula.Trim();
                foreach (Control c in mBaseCtr.mControlsCachedExcludingLables) {
                    string controlLookupString = "{c:" + c.Name + "}";
                    if (strFormulaValue.StartsWith(controlLookupString)) {
                        if (c is UltraDateTimeEditor) {
                            // A null date value returns null, which makes the callers skip the
                            // comparison.
                            if (((VelnetoDateTimePicker)c).Value == null) { //null included because date in mask'ed fields that do not meet max and minimum requirements will show NULL instead of being blank.
                                return null;
                            }
                            dtmValue = ((UltraDateTimeEditor)c).DateTime;
                            strFormulaValue = strFormulaValue.Replace(controlLookupString, dtmValue.Year + "/" + dtmValue.Month + "/" + dtmValue.Day);
                            theDW = ControlHelper.FindParentDataWindow(c);
                        } else if (c is NumericUpDown) {
                            return ((NumericUpDown)c).Value.ToString();
                        }
                        else if (c is TextBoxSearch) {
                            // Search boxes return their resolved key when ValidationValueAsKey is
                            // set, and their text otherwise.
                            if (GetValidationValueAsKey((TextBoxSearch)c))
                                return ((TextBoxSearch)c).SelectedKeyResolved;
                            return c.Text;
                        } else {
                            return c.Text;
                        }
                    }
                }
            }
            if (ControlEnhancments.EnhanceDateTime.GetDate(mBaseCtr, strValueFormula, ref dtmValue))
                return dtmValue;
            else
                return strValueFormula;
        }

        /// <summary>
        /// Acts as a one-shot handler: it unhooks itself, and DoValidation hooks it again only if
        /// the control is still in error or alert.
        /// </summary>
        public void ctr_TextChanged(object sender, EventArgs e) {
            Control ctr = (Control)sender;
            EventHelper.UnRegisterEvent(ctr, "TextChanged", new EventHandler(ctr_TextChanged));
            DoValidation(ctr);
        }

        /// <summary>
        /// Sets the icon of the TabPage holding the DataWindow: index 0 when any control has error
        /// text, 2 when any has alert text. Otherwise it clears the icon to -1 and lets
        /// SetRequiredFieldTabMarker decide about index 1; an icon already at -1 or 1 is left
        /// alone. The tooltip is rewritten only when the index changes.
        /// </summary>
        public void UpdateTabPageErrorIcon() {
            if (mBaseCtr == null || mBaseCtr.Parent == null)
                return;
            TabPage tabPage = mBaseCtr.Parent as TabPage;
            if (tabPage == null)
                return;
            //check if hte DW had errors
            if (hasErrors(tabPage, mBaseCtr)) {
                if (tabPage.ImageIndex != 0) {
                    tabPage.ImageIndex = 0;
                    tabPage.ToolTipText = GetMandatoryFieldToolTipText();
                }
            } else if (hasAlerts(tabPage, mBaseCtr)) {
                if (tabPage.ImageIndex != 2) {
                    tabPage.ImageIndex = 2;
                    tabPage.ToolTipText = GetMandatoryFieldToolTipText();
                }
            } else {
                if ((tabPage.ImageIndex != -1) && (tabPage.ImageIndex != 1)) {
                    tabPage.ImageIndex = -1;
                    SetRequiredFieldTabMarker();
                }
            }
        }

        /// <summary>
        /// Checks both the main and the left error provider for each cached control, and logs the
        /// first control found with text.
        /// </summary>
        private bool hasErrors(Control tabPage, DataWindow dw) {

            foreach (Control ctr in dw.mControlsCachedExcludingLables) {
                string errTxt = errProvider.GetError(ctr) + errProviderLeft.GetError(ctr);
                if (errTxt != null && errTxt.Trim().Length > 0) {
                    VSDebug.WriteLine(string.Format("The Control that has validation errors is: {0}, on DW: {1}", ctr.Name, dw));
                    if (validationLogger.IsInfoEnabled)
                        validationLogger.Info(string.Format("The Control that has validation errors is: {0}, on DW: {1}", ctr.Name, dw));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans the cached controls the same way but looks at alert text only.
        /// </summary>
        private bool hasAlerts(Control tabPage, DataWindow dw) {

            foreach (Control ctr in dw.mControlsCachedExcludingLables) {

                string errTxt = alertProvider.GetError(ctr);
                if (errTxt != null && errTxt.Trim().Length > 0) {
                    VSDebug.WriteLine(string.Format("The Control that has validation alert is: {0}, on DW: {1}", ctr.Name, dw));
                    if (validationLogger.IsInfoEnabled)
                        validationLogger.Info(string.Format("The Control that has validation alert is: {0}, on DW: {1}", ctr.Name, dw));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only these control types and their subclasses get the extender properties in the
        /// designer.
        /// </summary>
        public bool CanExtend(object extendee) {
            if (extendee is DataGrid || extendee is TextBox || extendee is RadioButton || extendee is MaskedTextBox ||
                extendee is DataGridTextBoxColumn || extendee is ComboBox || extendee is DateTimePicker || extendee is NumericUpDown || extendee is Infragistics.Win.Misc.UltraGroupBox || extendee is GroupBox) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the component's settings table, creating and storing an empty one on first
        /// access, so getters never see null.
        /// </summary>
        private Hashtable GetData(Component control) {
            Hashtable h = mLookup[control] as Hashtable;

            if (h == null) {
                h = new Hashtable();
                mLookup[control] = h;
            }
            return h;
        }

        /// <summary>
        /// Binds the provider to its DataWindow; DoAlertValidation, GetValue and the tab methods
        /// need this first. Required controls other than group boxes and radio buttons get the
        /// required back color and a tab-marker refresh. Every cached control gets a LostFocus
        /// handler that triggers validation, removed again when the control is disposed.
        /// </summary>
        internal void Init(DataWindow baseCtr) {
            string mandatoryFieldsText = Environment.NewLine + "The DW: '" + baseCtr.Name + "' has the following required fields: " + Environment.NewLine;
            mBaseCtr = baseCtr;
            foreach (Control ctr in mBaseCtr.mControlsCachedExcludingLables) {
                if (GetIsRequired(ctr)) {
                    if (ctr is Infragistics.Win.Misc.UltraGroupBox || ctr is RadioButton) { continue; }
                    SetRequiredFieldTabMarker();
                    StyleManager.Style(ctr, StyleManager.RequiredBackColor);
                    mandatoryFieldsText += ctr.Name + Environment.NewLine;
                }
                EventHelper.RegisterEvent(ctr, "LostFocus", new EventHandler(ctr_LostFocus));
                ctr.Disposed += Ctr_Disposed1;
            }
            if (validationLogger.IsInfoEnabled)
                validationLogger.Info(mandatoryFieldsText);
        }

        private void Ctr_Disposed1(object sender, EventArgs e) {
            EventHelper.UnRegisterEvent(sender, "LostFocus", new EventHandler(ctr_LostFocus));
        }

        /// <summary>
        /// Sets tab icon 1 and returns true when an enabled required control has no value. Hidden
        /// conditional DataWindows, whose TabPage has no parent, are skipped unless configuration
        /// turns that off, and read-only ones are cleared. Icons 0 and 2 are kept, because errors
        /// and alerts take precedence.
        /// </summary>
        public bool SetRequiredFieldTabMarker() {
            if (mBaseCtr == null)
                return false;
            TabPage TabControl = mBaseCtr.Parent as TabPage;
            if (TabControl == null)
                return false;

            if (TabControl.Parent == null && GUIConfiguration.getInstance().getChar("DisableValidationForHiddenConditionalDWs", 'Y') == 'Y')
                return false;

            if (mBaseCtr.ReadOnly) //no need to validate readonly DWs
            {
                TabControl.ImageIndex = -1;
                TabControl.ToolTipText = "";
                return false;
            }

            if (TabControl.ImageIndex == 0 || TabControl.ImageIndex == 2) {
                return false;
            }

            foreach (Control ctr in mBaseCtr.mControlsCachedExcludingLables) {
                if (!GetIsRequired(ctr) || !ctr.Enabled)
                    continue;
                object val = ControlHelper.GetValueFromControl(ctr);

                //bug fix #21949
                DataWindow theParentDw = ControlHelper.FindParentDataWindow(ctr);
                // With the override for linked keys, a control linked to a grid row is not counted
                // as missing while the grid's table has only deleted or detached rows, or no rows
                // at all.
                if (theParentDw.fieldInfoProvider.GetOverrideValidationForLinkedKeys(ctr) && theParentDw.fieldInfoProvider.GetLinkedToDataGridRow(ctr) != string.Empty) {
                    DataGrid dgRow = ControlHelper.FindControlByName(theParentDw.fieldInfoProvider.GetLinkedToDataGridRow(ctr), theParentDw) as DataGrid;
                    if (dgRow != null) {
                        if (((DataGrid)dgRow).DataSource != null) //added to handle this situation's error dgRow.DataSource is having no table
                        {//item key is required inside data grid but user doesnt have click grid row hence dgRow.DataSource is having no table

                            DataView dataView = dgRow.DataSource as DataView;
                            bool containsValidRows = false;
                            foreach (DataRow dr in dataView.Table.Rows) {
                                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached) {
                                    containsValidRows = true;
                                    break;
                                }
                            }
                            if (!containsValidRows) {
                                continue;
                            }
                        }
                    }
                }

                // Grids and calendars are reduced to an empty or non-empty value the same way
                // DoValidation reduces them.
                if (ctr is DataGrid)
                    val = (val.ToString() == "-99999") ? "" : "has row";
                else if (ctr is AppointmentCalendarCtr)
                    val = ((AppointmentCalendarCtr)ctr as AppointmentCalendarCtr).IsValid() ? "valid" : "";

                // A radio button counts as empty while it carries the required back color, which
                // RadioButtonInit sets when nothing in its group is checked.
                if ((val == null || val.ToString().Trim().Length == 0) ||
                  (ctr is RadioButton && ctr.BackColor == StyleManager.RequiredBackColor)) {
                    TabControl.ImageIndex = 1;//ActiveControl may descend me to this condition for racios
                    TabControl.ToolTipText = GetMandatoryFieldToolTipText();
                    mBlnReloadOnOtherTabsRequired = true;
                    return true;
                }
            }
            TabControl.ImageIndex = -1;
            TabControl.ToolTipText = "";
            return false;
        }

        /// <summary>
        /// Treats all sibling radio buttons as one group, and does nothing unless at least one of
        /// them is required. If something is checked, the whole group is cleared and made
        /// transparent; otherwise it is painted with the required back color. The tab marker is
        /// then recomputed.
        /// </summary>
        internal void RadioButtonInit(RadioButton radioButton) {
            ArrayList radioButtonGroup = new ArrayList();
            foreach (Control ctr in radioButton.Parent.Controls) {
                if (ctr is RadioButton) {
                    radioButtonGroup.Add(ctr);
                }
            }
            RadioButton MandatoryRadio = null;
            bool blnSomethingIsChecked = false;
            foreach (RadioButton rb in radioButtonGroup) {
                if (rb.Checked) { blnSomethingIsChecked = true; }
                if (GetIsRequired(rb)) {
                    MandatoryRadio = rb;
                }
            }
            if (MandatoryRadio == null) { return; }

            foreach (RadioButton rb in radioButtonGroup) {
                if (blnSomethingIsChecked) {
                    MySetError(mErrProvider, rb, "");
                    rb.BackColor = Color.Transparent;
                    //Stop showing Mandatory css on radio button once we change the tab 
                    //even though nth is selected   
                } else {
                    rb.BackColor = StyleManager.RequiredBackColor;
                }
            }
            SetRequiredFieldTabMarker();
        }

        /// <summary>
        /// Copies another provider's settings into this one, overwriting entries for the same
        /// component. The inner hashtables are shared by reference, so later changes through either
        /// provider affect both.
        /// </summary>
        internal void Merge(ValidationiProvider validationiProvider) {
            foreach (object key in validationiProvider.mLookup.Keys) {
                mLookup[key] = validationiProvider.mLookup[key];
            }
        }

        /// <summary>
        /// When true, ctr_LostFocus returns without validating.
        /// </summary>
        public bool IgnoreFocusChange = false;

        /// <summary>
        /// Validates a control when focus leaves it, unless suppression is on, focus moved into one
        /// of its children, the sender is a button, or the parent tab control is drawing an item.
        /// Afterwards it raises the DataWindow's after-validation event for the control.
        /// </summary>
        private void ctr_LostFocus(object sender, EventArgs e) {
            if (IgnoreFocusChange || ((Control)sender).ContainsFocus) {

                return;
            }
            if (sender is Button) {
                return;
            }
            //Don't do validation for tabcontrols that focus was moved to, that could be MnemonicTabControl 
            if (mBaseCtr.Parent != null && mBaseCtr.Parent.Parent != null) {
                MnemonicTabControl tab = mBaseCtr.Parent.Parent as MnemonicTabControl;
                if (tab != null && tab.IsOnDraweItem)
                    return;
            }

            DoValidation((Control)sender);
            if (mBaseCtr != null) {
                mBaseCtr.FireAfterDoValidationEvent(sender as Control);
            }
        }

        /// <summary>
        /// Set by MySetError and SetRequiredFieldTabMarker when a change may affect other tabs;
        /// nothing in this class clears it.
        /// </summary>
        public bool mBlnReloadOnOtherTabsRequired = false;

        /// <summary>
        /// True only while DoValidation is executing on this provider.
        /// </summary>
        public bool IsValidationRunning = false;

        #region properties

        /// <summary>
        /// Stored under "req"; components that were never set read as not required.
        /// </summary>
        [DefaultValue(false)]
        [Category("_Validation")]
        [Description("If this is true, a value must exisit for the selected control; otherwise, there will be an error when you leave the control or save (at runtime).")]
        public bool GetIsRequired(Component control) {
            Hashtable hData = GetData(control);
            if (hData.Contains("req"))
                return (bool)hData["req"];
            return false;
        }

        /// <summary>
        /// In the designer, setting true on a field marked DocumentTogetherSkipCopy asks for
        /// confirmation, and answering No stores false. At run time, and for false, the value is
        /// stored directly.
        /// </summary>
        public void SetIsRequired(Component control, bool value) {
            Hashtable hData = GetData(control);
            if (value != false && control is Control && this.DesignMode) {
                Control ctr = control as Control;
                DataWindow dw = ControlHelper.FindParentDataWindow(ctr);
                if (dw != null && dw.fieldInfoProvider.GetDocumentTogetherSkipCopy(ctr)) {
                    string info = String.Format("{0}.{1}.{2}", dw.fieldInfoProvider.GetDataSet(ctr), dw.fieldInfoProvider.GetDataTable(ctr), dw.fieldInfoProvider.GetField(ctr));
                    string message = "The field: " + info + " has DocumentTogetherSkipCopy=True and IsRequired=True.\nRIS users will get 'Required field' error messages if this field is not filled.\nDo you wish to keep the value for this property?";
                    hData["req"] = System.Windows.Forms.MessageBox.Show(message, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes ? value : !value;
                } else {
                    hData["req"] = value;
                }
            } else {
                hData["req"] = value;
            }
        }

        /// <summary>
        /// Example: a stored value such as a label followed by "^...$" returns the part from the
        /// caret on. A pattern that starts with '^' or contains none is returned as stored.
        /// </summary>
        [Category("_Validation")]
        [Description("")]
        [DefaultValue("")]
        public string GetValidationRegEx(Component control) {
            Hashtable hData = GetData(control);
            if (hData.Contains("ValidationRegEx")) {
                string regEx = (string)hData["ValidationRegEx"];
                //Added as part of bug 132185.
                //When RegEx details are sent through matrix and if the email details entered in 
                //matrix had existing details before it is always getting appended at the start of the RegEx
                //hence removing it and returning only the changed RegEx.
                if (regEx != null && regEx.Length > 0 && regEx[0] != '^' && regEx.IndexOf('^') > 0)
                    return regEx.Substring(regEx.IndexOf('^'));
                else
                    return regEx;
            }
            return "";
        }

        /// <summary>
        /// Also records each new non-null pattern in the shared UniqueRegExs list.
        /// </summary>
        public void SetValidationRegEx(Component control, string value) {
            Hashtable hData = GetData(control);
            hData["ValidationRegEx"] = value;

            if (!UniqueRegExs.Contains(value) && value != null)
                UniqueRegExs.Add(value);
        }

        [Category("_Validation")]
        [Description("")]
        [DefaultValue("")]
        public string GetValidationErrorText(Component control) {
            Hashtable hData = GetData(control);
            if (hData.Contains("ValidationErrorText")) {
                return (string)hData["ValidationErrorText"];
            }
            return "";
        }

        /// <summary>
        /// Also records each new non-null text in the shared UniqueErrorTexts list.
        /// </summary>
        public void SetValidationErrorText(Component control, string value) {
            Hashtable hData = GetData(control);
            hData["ValidationErrorText"] = value;

            if (!UniqueErrorTexts.Contains(value) && value != null)
                UniqueErrorTexts.Add(value);
        }

        /// <summary>
        /// Raw rule text from the validation editor; getEditorData reads its newline-separated
        /// fields.
        /// </summary>
        [Category("_Validation")]
        [Description("This property launchs a validation editor form, which will help you add validation rules for the selected control.")]
        [DefaultValue("")]
        [Editor(typeof(ValidationEditor), typeof(UITypeEditor))]
        public string GetValidationEditor(Control control) {
            Hashtable hData = GetData(control);
            if (hData.Contains("ValidationEditor")) {
                return (string)hData["ValidationEditor"];
            }
            return "";
        }

        public void SetValidationEditor(Control control, string value) {
            Hashtable hData = GetData(control);
            hData["ValidationEditor"] = value;

        }

        /// <summary>
        /// Stored under "VisualAlert". getEditorData reads it whenever the type argument is
        /// anything but "validation".
        /// </summary>
        [Category("_Validation")]
        [Description("This property launchs a alert editor form, which will help you add alert rules for the selected control.")]
        [DefaultValue("")]
        [Editor(typeof(ValidationEditor), typeof(UITypeEditor))]
        public string GetVisualAlertEditor(Control control) {
            Hashtable hData = GetData(control);
            if (hData.Contains("VisualAlert")) {
                return (string)hData["VisualAlert"];
            }
            return "";
        }

        public void SetVisualAlertEditor(Control control, string value) {
            Hashtable hData = GetData(control);
            hData["VisualAlert"] = value;

        }

        /// <summary>
        /// Always returns an empty string, and the setter below stores nothing.
        /// </summary>
        public string GetValidationFunction(Component control) {
            return "";
        }

        public void SetValidationFunction(Component control, string value) {
            //A validator is used at run time, there is no good way to return this information yet
        }

        /// <summary>
        /// The getVE accessors each read a fixed line of the editor text: 0 comparator, 1 option, 2
        /// other-value formula, 3 error message, 4 minimum date formula, 5 maximum date formula, 6
        /// ignore-case flag.
        /// </summary>
        public string getVEComparator(Control ctr, String type) {
            return this.getEditorData(ctr, 0, type);
        }
        public string getVEOption(Control ctr, String type) {
            return this.getEditorData(ctr, 1, type);
        }
        public string getVEOtherValueFormula(Control ctr, String type) {
            return this.getEditorData(ctr, 2, type);
        }
        public string getVEErrorMsg(Control ctr, String type) {
            return this.getEditorData(ctr, 3, type);
        }
        public string getVEMinDateFormula(Control ctr, String type) {
            return this.getEditorData(ctr, 4, type);
        }
        public string getVEMaxDateFormula(Control ctr, String type) {
            return this.getEditorData(ctr, 5, type);
        }
        /// <summary>
        /// An empty line means false. Any other text must parse as a boolean, or bool.Parse throws.
        /// </summary>
        public bool getVEIgnoreCase(Control ctr, String type) {
            String val = this.getEditorData(ctr, 6, type);
            if (val == null || val.Length == 0)
                return false;
            return bool.Parse(val);
        }

        /// <summary>
        /// Splits the chosen editor text on '\n' and returns line p, or an empty string when there
        /// are fewer lines. For example, "==\n\n{c:txtB}\nMust match" gives comparator "==", an
        /// empty option, formula "{c:txtB}" and message "Must match". The type is compared
        /// case-insensitively with "validation".
        /// </summary>
        private string getEditorData(Control ctr, int p, String type) {
            string[] options;
            string tempStr = this.GetValidationEditor(ctr);
            if (!type.ToLower().Equals("validation")) {
                tempStr = this.GetVisualAlertEditor(ctr);
            }
            if (tempStr != null) {
                options = tempStr.Split('\n');
                if (options.Length > p)
                    return options[p];
            }
            return "";
        }

        /// <summary>
        /// If set to true, the value of the search panel for validation purposes will be its key, otherwise - its text.
        /// </summary>
        [Category("_Validation")]
        [Description("If set to true, the value of the search panel for validation purposes will be its key, otherwise - its text.")]
        [DefaultValue(false)]
        public bool GetValidationValueAsKey(TextBoxSearch control) {
            // Stored under "ValidationValueAsKey"; GetValue reads it for search boxes, and unset
            // means false.
            Hashtable hData = GetData(control);
            if (hData.Contains("ValidationValueAsKey")) {
                return (bool)hData["ValidationValueAsKey"];
            }
            return false;
        }

        public void SetValidationValueAsKey(TextBoxSearch control, bool value) {
            Hashtable hData = GetData(control);
            hData["ValidationValueAsKey"] = value;
        }

        /// <summary>
        /// Reverts the text in the control back to the previous value if the new value does not validate.
        /// </summary>
        [Category("_Validation")]
        [Description("Reverts the text in the control back to the previous value if the new value does not validate.")]
        [DefaultValue(false)]
        public bool GetForceValidation(Control control) {
            // Stored under "ForceValidation"; defaults to false when unset.
            Hashtable hData = GetData(control);
            if (hData.Contains("ForceValidation")) {
                return (bool)hData["ForceValidation"];
            }
            return false;
        }

        public void SetForceValidation(Control control, bool value) {
            Hashtable hData = GetData(control);
            hData["ForceValidation"] = value;
        }

        /// <summary>
        /// Custom Validation as Provided by 3rd Party Plugin.
        /// </summary>
        [Category("_Mapping")]
        [Description("Custom Validation as Provided by 3rd Party Plugin.")]
        [DefaultValue("")]
        [TypeConverter(typeof(CustomValidatorConverter))]
        public string GetCustomValidator(Control control) {
            // Names the plug-in validator that DoValidation looks up through ValidationFactory,
            // both for the control itself and for the grid a linked control belongs to.
            Hashtable hData = GetData(control);
            if (hData.Contains("CustomValidator")) {
                return (string)hData["CustomValidator"];
            }
            return "";
        }

        public void SetCustomValidator(Control control, string value) {
            Hashtable hData = GetData(control);
            hData["CustomValidator"] = value;
        }

        #endregion



    }
}
