/*
 * Fills the fields of a report document with values from a data window container and keeps them
 * current as the data changes. Populate opens the document unless told it is already open,
 * unprotects it, optionally writes the preliminary warning and status, copies control values into
 * data fields, sets or removes editors, then re-protects it and marks it saved. At the end it
 * registers a change handler for the container in one of two static dictionaries. DWChangeHandler
 * waits on a timer after each ChangesMade event, and TabChangeHandler reacts when the report tab
 * is selected. Both call Refresh only when the container's change marker differs from the last one
 * seen, and aDWC_Disposed removes both handlers when the container goes away.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Text;
using System.Data;
using System.Windows.Forms;

using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.LegacyReportViewerCtr;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.Logging;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.Reporting;
using Velneto.RISr2.Lib.util;
using DWHelpers = Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.r2Common.Word
{
    public class ReportHelper
    {
        /// <summary>
        /// Placeholder written into a data field whose key has no value in the container. {0} is
        /// the field name and {1} the document's DWC name, so field "Age" with DWCName "Exam.dwc"
        /// gives "&lt;'Age' not found in Exam.dwc&gt;".
        /// </summary>
        private const string ERROR_STRING = "<'{0}' not found in {1}>";

        /// <summary>
        /// Holds at most one DW change handler per container. SubscribeOnDWChanges replaces an
        /// existing entry, and aDWC_Disposed or UnsubscribeFromDWChanges disposes and removes it.
        /// Because the dictionary is static, an entry stays alive until one of these removes it.
        /// </summary>
        internal static Dictionary<DWContainer, DWChangeHandler> mDWChangeHandler = new Dictionary<DWContainer, DWChangeHandler>();
        /// <summary>
        /// Tab change handlers per container. A container can have entries in both dictionaries at
        /// once, and both share the single Disposed hook.
        /// </summary>
        internal static Dictionary<DWContainer, TabChangeHandler> mTabChangeHandler = new Dictionary<DWContainer, TabChangeHandler>();

        /// <summary>
        /// Convenience overload that opens the document and passes PopulateSubscriptionType.Both,
        /// which the main overload routes to DW change subscription.
        /// </summary>
        public static void Populate(WordProxyInf.IReportingSystem aWP, byte[] aContents, string aFileName, DWContainer aDWC, bool aReadOnly, bool isDiagnosticReport, DataSetContainer dsc) 
        {
            Populate(aWP, aContents, aFileName, aDWC, aReadOnly, isDiagnosticReport, dsc, false);
        }
        /// <summary>
        /// Overload that lets a caller who already opened the document skip the Open call. It still
        /// subscribes with Both, which means DW change subscription.
        /// </summary>
        public static void Populate(WordProxyInf.IReportingSystem aWP, byte[] aContents, string aFileName, DWContainer aDWC, bool aReadOnly, bool isDiagnosticReport, DataSetContainer dsc, bool aWordAlreadyOpened)
        {
            Populate(aWP, aContents, aFileName, aDWC, aReadOnly, isDiagnosticReport, dsc, aWordAlreadyOpened, PopulateSubscriptionType.Both);
        }
        /// <summary>
        /// Overload with an explicit subscription type that always opens aFileName first.
        /// </summary>
        public static void Populate(WordProxyInf.IReportingSystem aWP, byte[] aContents, string aFileName, DWContainer aDWC, bool aReadOnly, bool isDiagnosticReport, DataSetContainer dsc, PopulateSubscriptionType pstSubscriptionType)
        {
            Populate(aWP, aContents, aFileName, aDWC, aReadOnly, isDiagnosticReport, dsc, false, pstSubscriptionType);
        }
        /// <summary>
        /// Step order matters. The document is unprotected before any field is written and
        /// protected again afterwards. Saved is then set to true so the automatic filling does not
        /// count as an unsaved edit, and the subscription is made only once the content is
        /// complete. Only PopulateSubscriptionType.Tabs leads to tab subscription; every other
        /// value, Both included, subscribes to DW changes. On an exception the finally block only
        /// logs the time, so protection and screen updating stay as they were at the point of
        /// failure.
        /// </summary>
        public static void Populate(WordProxyInf.IReportingSystem aWP, byte[] aContents, string aFileName, DWContainer aDWC, bool aReadOnly, bool isDiagnosticReport, DataSetContainer dsc, bool aWordAlreadyOpened, PopulateSubscriptionType pstSubscriptionType)
        {
            PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper Populate started");
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper Populate - Open doc started");
                Stopwatch openDocStopwatch = new Stopwatch();
                openDocStopwatch.Start();
                // When aWordAlreadyOpened is true the caller must already have opened aFileName in
                // aWP, because every later call works on the current document.
                if (!aWordAlreadyOpened)
                {
                    aWP.Open(aFileName);
                }
                PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper Populate - Open doc finished and took: " + openDocStopwatch.ElapsedMilliseconds);
                openDocStopwatch.Stop();
                openDocStopwatch = null;
                // Screen updating stays off while many fields are written one after another, and
                // is switched back on only after protection and Saved are set.
                aWP.ScreenUpdate = false;
                aWP.UnProtect();
                // The warning is written before the status, and both are written only for
                // diagnostic reports. Refresh later rewrites only the status.
                if (isDiagnosticReport)
                {
                    ReportHelper.PopulatePreliminaryWarning(aWP);
                    ReportHelper.PopulatePreliminaryStatus(aWP, dsc);
                }
                // With a null container the data fields keep the template text, and the
                // subscription step at the end is also skipped, because both Subscribe methods
                // ignore null.
                if (aDWC != null)
                {
                    PopulateDataFields(aWP, aWP.GetFieldNamesInDocument(), aDWC, dsc);
                }
                // A read-only report loses all editors. Otherwise the proxy places editors on the
                // user input fields, which decides what the user can type into after protection.
                if (aReadOnly)
                {
                    aWP.RemoveAllEditors();
                }
                else
                {
                    aWP.SetEditorsOnUserInputFields();
                }

                aWP.Protect();
                aWP.Saved = true;
                aWP.ScreenUpdate = true;
                if(pstSubscriptionType == PopulateSubscriptionType.Tabs)
                {
                    ReportHelper.SubscribeOnTabChanges(aDWC, aWP, dsc);
                }
                else
                {
                    ReportHelper.SubscribeOnDWChanges(aDWC, aWP, dsc);
                }
            }
            finally
            {
                PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper Populate finished and took: " + stopWatch.ElapsedMilliseconds);
                stopWatch.Stop();
                stopWatch = null;
            }
        }

        /// <summary>
        /// Disposed handler attached by both Subscribe methods. It disposes and removes whichever
        /// handlers exist for the container and detaches itself. Delegates built from the same
        /// static method compare equal, so the -= here removes the subscription that was added
        /// earlier, and a second -= on an absent delegate does nothing.
        /// </summary>
        private static void aDWC_Disposed(object sender, EventArgs e)
        {
            DWContainer aDWC = (DWContainer)sender;
            if (mDWChangeHandler.ContainsKey(aDWC))
            {
                mDWChangeHandler[aDWC].Dispose();
                mDWChangeHandler[aDWC] = null;
                mDWChangeHandler.Remove(aDWC);
                aDWC.Disposed -= new EventHandler(aDWC_Disposed);
            }
            if (mTabChangeHandler.ContainsKey(aDWC))
            {
                mTabChangeHandler[aDWC].Dispose();
                mTabChangeHandler[aDWC] = null;
                mTabChangeHandler.Remove(aDWC);
                aDWC.Disposed -= new EventHandler(aDWC_Disposed);
            }
        }

        /// <summary>
        /// Writes the configured warning text into every unapproved field named
        /// "Preliminary-Report-Warning"; approved fields keep their content. A template without
        /// such a field produces a modal warning box instead of an error.
        /// </summary>
        public static void PopulatePreliminaryWarning(WordProxyInf.IReportingSystem aWP)
        {
            PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper PopulatePreliminaryWarning started");
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                List<global::r2Common.Fields.Field> lstFields = aWP.DocumentMap.GetFieldByName("Preliminary-Report-Warning");
                if (lstFields.Count > 0)
                {
                    foreach (global::r2Common.Fields.InternalField aField in lstFields)
                    {
                        if (!aField.Approved)
                            aWP.SetFieldValue(aField, GUIConfiguration.getInstance().PreliminaryReportWarning);
                    }
                }
                else
                {
                    // The two timestamps bracket the modal dialog, so the performance log records
                    // how long the user took to dismiss it.
                    DateTime dtStart = System.DateTime.Now;

                    MessageBoxCS.Show("No Preliminary Report Warning Fields were found", "Field not Found", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    DateTime dtEnd = System.DateTime.Now;
                    Velneto.RISr2.r2Common.Logging.RISPerformanceLogManager.Log("Dialog - Missing Preliminary field", dtStart, dtEnd);  
                }
            }
            finally
            {
                PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper PopulatePreliminaryWarning finished and took: " + stopWatch.ElapsedMilliseconds);
                stopWatch.Stop();
                stopWatch = null;
            }
        }
        /// <summary>
        /// Writes the display name of the current status into each unapproved "Report-Status"
        /// field. The status key comes from the first PPS row and is looked up in the Status lookup
        /// table held by RISDataStore. If the template has no such field, there is no PPS row, or
        /// the key matches no status row, nothing is written and no message appears, unlike the
        /// warning method.
        /// </summary>
        public static void PopulatePreliminaryStatus(WordProxyInf.IReportingSystem aWP, DataSetContainer dsc)
        {
            PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper PopulatePreliminaryStatus started");
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                List<global::r2Common.Fields.Field> lstFields = aWP.DocumentMap.GetFieldByName("Report-Status");
                if (lstFields.Count > 0)
                {
                    Status.STATUSRow aStatRow = null;
                    // Only the first PPS row is consulted. dsc itself is dereferenced without a
                    // null check, so callers must pass a container.
                    if (dsc.ppsDetail != null && dsc.ppsDetail.PPS.Count > 0)
                    {
                        // This instance serves only to supply DataSetName for the lookup, and the
                        // next line replaces it with the table returned by the data store.
                        Status reportStatus = new Status();
                        reportStatus = Datastore.RISDataStore.getInstance().getLookupTable(reportStatus.DataSetName) as Status;
                        aStatRow = reportStatus.STATUS.FindBySTATUS_KEY( dsc.ppsDetail.PPS[0].STATUS_KEY);
                    }

                    if (aStatRow != null)
                    {
                        foreach (global::r2Common.Fields.InternalField aField in lstFields)
                        {
                            if (!aField.Approved)
                                aWP.SetFieldValue(aField, aStatRow.NAME);
                        }
                    }
                }
            }
            finally
            {
                PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper PopulatePreliminaryStatus finished and took: " + stopWatch.ElapsedMilliseconds);
                stopWatch.Stop();
                stopWatch = null;
            }
        }
        /// <summary>
        /// Writes aCCText into every Carbon-Copy field. Unlike the warning and status setters it
        /// does not check Approved, so approved CC fields are overwritten too.
        /// </summary>
        public static void SetCCFields(WordProxyInf.IReportingSystem aWP, string aCCText)
        {
            List<global::r2Common.Fields.Field> lstFields = aWP.DocumentMap.GetFieldByName("Carbon-Copy");
            if (lstFields.Count > 0)
            {
                foreach (global::r2Common.Fields.InternalField aField in lstFields)
                {
                    aWP.SetFieldValue(aField, aCCText);
                }
            }
        }
        /// <summary>
        /// Returns true as soon as the template has at least one Carbon-Copy field, whether or not
        /// any of them is approved.
        /// </summary>
        public static bool HasCCField(global::r2Common.Fields.DocumentMap wDocumentMap)
        {
            List<global::r2Common.Fields.Field> lstFields = wDocumentMap.GetFieldByName("Carbon-Copy");
            if (lstFields.Count > 0)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Re-fills the status, data fields and carbon copy from the current data; both change
        /// handlers call it. It does not unprotect the document itself, because PopulateDataFields
        /// unprotects before each field it writes. The finally block re-protects even when a step
        /// throws. The preliminary warning is not rewritten here.
        /// </summary>
        public static void Refresh(WordProxyInf.IReportingSystem aWP, DWContainer aDWC, DataSetContainer dsc)
        {
            PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper Refresh started");
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            try
            {
                PopulatePreliminaryStatus(aWP, dsc);
                PopulateDataFields(aWP, aWP.GetFieldNamesInDocument(), aDWC, dsc);
                // The carbon copy is filled last, after the data fields have been rewritten from
                // the container.
                PopulateCCField(aWP, dsc);
            }
            finally
            {
                aWP.Protect();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper Refresh finished and took: " + stopWatch.ElapsedMilliseconds);
                stopWatch.Stop();
                stopWatch = null;
            }
        }
        /// <summary>
        /// Fills the CC fields only when the CarbonCopy helper resolves exactly one key pair from
        /// the data set container. The pair's key and value are both passed to GetAddress. For
        /// example, two pairs or no pair leave the CC fields unchanged.
        /// </summary>
        public static void PopulateCCField(WordProxyInf.IReportingSystem aWP, DataSetContainer dsc)
        {
            PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper PopulateCCField started");
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                if (HasCCField(aWP.DocumentMap))
                {
                    DWHelpers.CarbonCopy cc = new DWHelpers.CarbonCopy(true);
                    cc.SetCCAddressKeys(dsc);

                    // Exactly one pair is required. With more than one there is no single address
                    // to write, so the existing CC text stays.
                    if (cc.GetCCAddressKeys().Count == 1)
                    {
                        KeyValuePair<decimal, decimal> kvpKey = cc.GetCCAddressKeys()[0];
                        SetCCFields(aWP, cc.GetAddress(kvpKey.Key, kvpKey.Value));
                    }
                }
            }
            finally
            {
                PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper PopulateCCField finished and took: " + stopWatch.ElapsedMilliseconds);
                stopWatch.Stop();
                stopWatch = null;
            }
        }

        /// <summary>
        /// Overload that reopens the addendum but leaves it without an editor and not editable.
        /// </summary>
        public static bool SetEditorOnAddendum(WordProxyInf.IReportingSystem aWP)
        {
            return SetEditorOnAddendum(aWP, false);
        }
        /// <summary>
        /// Reopens the single internal Addendum field. Clearing Approved lets the setters that skip
        /// approved fields write to it again. Editable follows the flag, which
        /// SetEditorsOnUserInputFields uses when placing editors on internal fields, and an editor
        /// is set at once only when editing is allowed. It returns false when the template has zero
        /// or several Addendum internal fields.
        /// </summary>
        public static bool SetEditorOnAddendum(WordProxyInf.IReportingSystem aWP, bool bAllowEditAddendum)
        {
            bool bResult = false;

            List<global::r2Common.Fields.Field> lstFields = aWP.DocumentMap.GetFieldsByName("Addendum", typeof(global::r2Common.Fields.InternalField));
            if (lstFields.Count != 1)
            {
                // The temporary topmost owner form keeps the message box in front of the report
                // window, and the using block disposes the form once the dialog closes.
                using (System.Windows.Forms.Form owner = new System.Windows.Forms.Form() { TopMost = true })
                    System.Windows.Forms.MessageBox.Show(owner, "Addendum field is not properly configured in this reports template");
                return false;
            }

            global::r2Common.Fields.InternalField addendum = (global::r2Common.Fields.InternalField)lstFields[0];
            if (addendum != null)
            {
                if (bAllowEditAddendum) 
                {
                    aWP.SetEditorOnField(addendum);
                }
                addendum.Approved = false;
                addendum.Editable = bAllowEditAddendum;
                bResult = true;
            }
            return bResult;
        }
        /// <summary>
        /// Replaces the tab handler for this container. The old one is disposed first so it stops
        /// listening before the new one registers. The Disposed hook is removed and then added, so
        /// it stays attached exactly once however often this is called. A null container does
        /// nothing.
        /// </summary>
        public static void SubscribeOnTabChanges(DWContainer DWC, WordProxyInf.IReportingSystem WP, DataSetContainer dsc)
        {
            if (DWC != null)
            {
                if (mTabChangeHandler.ContainsKey(DWC))
                {
                    mTabChangeHandler[DWC].Dispose();
                    mTabChangeHandler[DWC] = null;
                    mTabChangeHandler.Remove(DWC);
                }
                mTabChangeHandler[DWC] = new TabChangeHandler(WP, DWC, dsc);
                DWC.Disposed -= new EventHandler(aDWC_Disposed);
                DWC.Disposed += new EventHandler(aDWC_Disposed);
            }
        }
        /// <summary>
        /// Removes the tab handler. The Disposed hook is detached only when no DW change handler
        /// for the same container still depends on it.
        /// </summary>
        public static void UnsubscribeFromTabChanges(DWContainer dwc)
        {
            if (dwc != null)
            {
                if (mTabChangeHandler.ContainsKey(dwc))
                {
                    mTabChangeHandler[dwc].Dispose();
                    mTabChangeHandler[dwc] = null;
                    mTabChangeHandler.Remove(dwc);
                    if (!mDWChangeHandler.ContainsKey(dwc))
                        dwc.Disposed -= new EventHandler(aDWC_Disposed);
                }
            }
        }
        /// <summary>
        /// Same replace-then-hook pattern as SubscribeOnTabChanges, applied to the DW change
        /// dictionary.
        /// </summary>
        public static void SubscribeOnDWChanges(DWContainer DWC, WordProxyInf.IReportingSystem WP, DataSetContainer dsc)
        {
            if (DWC != null)
            {
                if (mDWChangeHandler.ContainsKey(DWC))
                {
                    mDWChangeHandler[DWC].Dispose();
                    mDWChangeHandler[DWC] = null;
                    mDWChangeHandler.Remove(DWC);
                }
                mDWChangeHandler[DWC] = new DWChangeHandler(WP, DWC, dsc);
                DWC.Disposed -= new EventHandler(aDWC_Disposed);
                DWC.Disposed += new EventHandler(aDWC_Disposed);
            }
        }
        /// <summary>
        /// Removes the DW change handler. The Disposed hook stays attached while a tab handler for
        /// the container still exists.
        /// </summary>
        public static void UnsubscribeFromDWChanges(DWContainer dwc)
        {
            if (dwc != null)
            {
                if (mDWChangeHandler.ContainsKey(dwc))
                {
                    mDWChangeHandler[dwc].Dispose();
                    mDWChangeHandler[dwc] = null;
                    mDWChangeHandler.Remove(dwc);
                    if (!mTabChangeHandler.ContainsKey(dwc))
                        dwc.Disposed -= new EventHandler(aDWC_Disposed);
                }
            }
        }

        /// <summary>
        /// Partial update that opens the document and fills only the fields tied to the controls in
        /// lstUpdatedControls. Compared with Populate it writes no status, sets no editors when not
        /// read-only, and registers no change handler. The entry log lists the arguments, with the
        /// container and list shown only as null or not.
        /// </summary>
        public static void PopulateSpecificDataFields(WordProxyInf.IReportingSystem aWP, string aFileName, DWContainer aDWC, bool aReadOnly, bool isDiagnosticReport, DataSetContainer dsc, List<System.Windows.Forms.Control> lstUpdatedControls)
        {
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("enter public, FileName=");
                sb.Append(aFileName);
                sb.Append(", DWC=");
                sb.Append(aDWC == null ? "NULL, " : "not null, ");
                sb.Append("aReadOnly=");
                sb.Append(aReadOnly ? "T, " : "F, ");
                sb.Append("isDiagnosticReport=");
                sb.Append(isDiagnosticReport ? "T, " : "F, ");
                sb.Append("lstUpdatedControls=");
                sb.Append(lstUpdatedControls == null ? "NULL" : lstUpdatedControls.Count.ToString());
                Logger.Log(124789, sb);
            }
            // The file is always opened here; there is no already-open variant of this overload.
            aWP.Open(aFileName);
            aWP.ScreenUpdate = false;
            aWP.UnProtect();
            if (isDiagnosticReport)
                ReportHelper.PopulatePreliminaryWarning(aWP);
            // A null container leaves every data field as it is, though the warning may still have
            // been written.
            if (aDWC != null)
            {
                PopulateSpecificDataFields(aWP, aDWC, lstUpdatedControls);
            }
            if (aReadOnly)
            {
                aWP.RemoveAllEditors();
            }
            aWP.Protect();
            aWP.Saved = true;
            aWP.ScreenUpdate = true;
            Logger.Log(124789, "exit public");
        }
        /// <summary>
        /// For each control, this finds the enclosing DataWindow and DWTabs. The tab's display text
        /// for that data window must equal a data field's DataWindow, and the control's Name must
        /// equal its XPathExpression. Every matching unapproved field receives the control's value.
        /// Controls without both parents, or whose tab text is empty, are only logged.
        /// lstUpdatedControls must not be null, because it is enumerated directly.
        /// </summary>
        internal static void PopulateSpecificDataFields(WordProxyInf.IReportingSystem aWP, DWContainer aDWC, List<System.Windows.Forms.Control> lstUpdatedControls)
        {
            System.Collections.ArrayList msgAL = new System.Collections.ArrayList();
            foreach (Control ctrl in lstUpdatedControls)
            {
                Velneto.RISr2.DataWindow.DataWindowBase.DataWindow tmpDWC = DWHelpers.ControlHelper.FindParentDataWindow(ctrl);
                //353876 DWC tab and list order is not in sync 
                DWTabs tabs = (DWTabs)DWHelpers.ControlHelper.FindParent(ctrl, typeof(DWTabs));
                if (tmpDWC != null && tabs != null)
                {
                    // The field's DataWindow is compared with this display text, so a renamed tab
                    // stops matching the fields written for it.
                    string strTabText = tabs.GetDisplayText(tmpDWC);
                    if (!string.IsNullOrEmpty(strTabText))
                    {
                        foreach (global::r2Common.Fields.Field aField in aWP.DocumentMap.Fields)
                        {
                            if (aField is global::r2Common.Fields.DataField)
                            {
                                global::r2Common.Fields.DataField dataField = (global::r2Common.Fields.DataField)aField;
                                if (dataField.DataWindow == strTabText && dataField.XPathExpression == ctrl.Name)
                                {
                                    Logger.Log(124789, "found matching datafield to control. tabtext:" + strTabText + ", ctrName:" + ctrl.Name + (dataField.Approved ? ", approved" : ", not approved"));
                                    // Approved fields are never overwritten by this method.
                                    if (!dataField.Approved)
                                    {
                                        //this if is a bit odd. bascially we look for manual input
                                        if (dataField.AllowUserManualUpdate && dataField.ReportText.Contains(@"{EMPTY}") == false && !((global::r2Common.Fields.Field)dataField).ReportText.IsNullEmptyOrSpaces())
                                        {
                                            // A field that allows manual updates and already holds
                                            // real text is skipped so the user's typing survives.
                                            // For example, "Normal study" is kept, while text
                                            // containing "{EMPTY}" or only spaces is replaced.
                                            continue;
                                        }
                                        string strValue = "";
                                        byte[] wImage = null;

                                        // the drawing control is different.

                                        if (ctrl is DrawingControlFinal.DrawingToolControl)
                                        {
                                            DrawingControlFinal.DrawingToolControl ctrlDrawing = ctrl as DrawingControlFinal.DrawingToolControl;
                                            //353855 & 353876 add ShowImage flag
                                            if (ctrlDrawing.DisplayInReportWhenEmpty || ctrlDrawing.ItemCount > 0)
                                            {
                                                // A drawing is serialized only when it has items or
                                                // is set to show when empty. Otherwise wImage stays
                                                // null and null is passed to the byte[] overload of
                                                // SetFieldValue.
                                                wImage = ctrlDrawing.SerializeImage();
                                            }
                                        }
                                        else
                                        {
                                            strValue = ctrl.Text;
                                        }
                                        if (ctrl is DrawingControlFinal.DrawingToolControl)
                                        {
                                            Logger.Log(124789, "ctr is DrawingToolControl. wImage=" + (wImage == null ? "NULL" : wImage.Length.ToString()));
                                            aWP.SetFieldValue(dataField, wImage);
                                        }
                                        else if (ctrl is LegacyReportViewerCtr)
                                        {
                                            Logger.Log(124789, "ctr is LegacyReportViewerCtr. Text=" + ctrl.Text);
                                            // The legacy viewer's Text is written with the RTF
                                            // content type so it is inserted as formatted content
                                            // rather than plain text.
                                            aWP.SetFieldValue(dataField, strValue, global::r2Common.Fields.DocumentMap.FieldContentType.RTF_FIELD);
                                        }
                                        else
                                        {
                                            Logger.Log(124789, "ctr Text=" + ctrl.Text);
                                            aWP.SetFieldValue(dataField, strValue);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Logger.Log(124789, "Tab display text is " + ((strTabText == null) ? "NULL" : "blank") + " for ctrName=" + ctrl.Name);
                    }
                }
                else
                {
                    Logger.Log(124789, "no parent " + ((tmpDWC == null) ? "DW" : "TAB") + " for ctrName=" + ctrl.Name);
                }
            }
        }
        /// <summary>
        /// Copies control values from the container into every unapproved data field. Values are
        /// read once through GetValues and keyed as DataWindow plus "." plus XPathExpression. A key
        /// with no entry makes the field show the ERROR_STRING placeholder. If the document was
        /// built for a different data window, a temporary container loaded with the same data takes
        /// the place of aDWC, and the method calls itself with it.
        /// </summary>
        internal static void PopulateDataFields(WordProxyInf.IReportingSystem aWP, List<string> aFieldsList, DWContainer aDWC, DataSetContainer dsc)
        {
            PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper PopulateDataFields started");
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                // For example, a container named "Exam" matches DWCName "Exam.dwc", while "Order"
                // does not and leads to the temporary container. The comparison is an ordinary
                // case-sensitive string equality.
                if (aDWC.Name + ".dwc" != aWP.DWCName)
                {
                    // A null result, meaning the data window file was missing, ends population
                    // with no data field written.
                    DWContainer tempDWC = LoadTempDWCForPopulate(aWP, aDWC, aFieldsList, dsc);
                    if (tempDWC == null)
                        return;
                    PopulateDataFields(aWP, aFieldsList, tempDWC, dsc);
                    // Clears the flag that LoadTempDWCForPopulate set to true, once the recursive
                    // call has filled the fields.
                    tempDWC.OverrideControlsDoNotSave = false;
                    return;
                }

                // Keys look like "Exam.Age". Values are checked below with is Control, and a value
                // that is not a control leaves strValue empty, so the field is written as empty
                // text.
                Hashtable htValues = aDWC.GetValues(aFieldsList);
                ArrayList apiToRemove = new ArrayList();
                ArrayList alMessage = new ArrayList();
                foreach (global::r2Common.Fields.DataField aDataField in aWP.DocumentMap.DataFields)
                {
                    if (aDataField.Approved)
                    {
                        continue;
                    }
                    // Same manual-text rule as in PopulateSpecificDataFields: user-entered text
                    // survives unless it is blank or still contains the {EMPTY} marker.
                    if (aDataField.AllowUserManualUpdate && aDataField.ReportText.Contains(@"{EMPTY}") == false && !((global::r2Common.Fields.Field)aDataField).ReportText.IsNullEmptyOrSpaces())
                    {
                        continue;
                    } //BW46122
                    // Unprotects before each write. Refresh depends on this, because it calls this
                    // method without unprotecting first.
                    aWP.UnProtect();
                    if (htValues.Contains(aDataField.DataWindow + "." + aDataField.XPathExpression))
                    {
                        string strValue = "";
                        byte[] wImage = null;
                        System.Collections.Generic.Dictionary<decimal, string> hybridRepeaterValue = null;
                        Dictionary<decimal, string> mapping = null;

                        // the drawing control is different.
                        object crl = htValues[aDataField.DataWindow + "." + aDataField.XPathExpression];
                        if (crl is Control)
                        {
                            if (crl is DrawingControlFinal.DrawingToolControl)
                            {
                                DrawingControlFinal.DrawingToolControl ctrlDrawing = crl as DrawingControlFinal.DrawingToolControl;
                                //353855 & 353876 add ShowImage flag
                                if (ctrlDrawing.DisplayInReportWhenEmpty || ctrlDrawing.ItemCount > 0)
                                {
                                    // Same rule as for single controls: an empty drawing that is
                                    // not set to show when empty writes a null image.
                                    wImage = ctrlDrawing.SerializeImage();
                                }
                            }
                            else if (crl is HybridRepeatingView)
                            {
                                //335424 - begin 
                                hybridRepeaterValue = new SerializationTools.SerializableDictionary<decimal, string>();
                                // Copies the repeating view's key-to-row-text map into a
                                // serializable dictionary. This map, together with the field's
                                // rowMapping, goes to the dictionary overload of SetFieldValue.
                                // Text is still read into strValue but is not what gets written
                                // for this control type.
                                foreach (decimal key in (crl as HybridRepeatingView).KeyToRowString.Keys)
                                {
                                    hybridRepeaterValue.Add(key, (crl as HybridRepeatingView).KeyToRowString[key]);
                                }
                                mapping = aDataField.rowMapping;
                                //335424 - end
                                strValue = ((Control)htValues[aDataField.DataWindow + "." + aDataField.XPathExpression]).Text;
                            }
                            else
                            {
                                strValue = ((Control)htValues[aDataField.DataWindow + "." + aDataField.XPathExpression]).Text;
                            }
                        }

                        string AUTOTEXT_TAG = "{autotext:";
                        if (strValue.StartsWith(AUTOTEXT_TAG) && strValue.EndsWith("}"))
                        {
                            string strcodeValueNr = strValue.Substring(AUTOTEXT_TAG.Length, strValue.Length - AUTOTEXT_TAG.Length - 1);
                            decimal aCodeValueNr = 0;
                            if (decimal.TryParse(strcodeValueNr, out aCodeValueNr))
                            {
                            }
                        }

                        if (crl is DrawingControlFinal.DrawingToolControl)
                        {
                            Logger.Log(124789, "ctr is DrawingToolControl. wImage=" + (wImage == null ? "NULL" : wImage.Length.ToString()));
                            aWP.SetFieldValue(aDataField, wImage);
                        }
                        else if (crl is LegacyReportViewerCtr)
                        {
                            aWP.SetFieldValue(aDataField, strValue, global::r2Common.Fields.DocumentMap.FieldContentType.RTF_FIELD);
                        }
                        else if (crl is HybridRepeatingView)
                        {
                            //335424 - begin 
                            aWP.SetFieldValue(aDataField, hybridRepeaterValue, mapping);
                            //335424 - end
                        }
                        else
                        {
                            aWP.SetFieldValue(aDataField, strValue);
                        }
                        // Repeating view fields are the only data fields that get an editor placed
                        // right after their value is written.
                        if (crl is HybridRepeatingView)
                        {
                            aWP.SetEditorOnField(aDataField);
                        }
                    }
                    else
                    {
                        // A missing key writes the formatted placeholder. If formatting fails, the
                        // unformatted pattern is written instead, prefixed with "~" and followed
                        // by the exception message.
                        try
                        {
                            aWP.SetFieldValue(aDataField, String.Format(ERROR_STRING, aDataField.Name, aWP.DWCName));
                        }
                        catch (Exception ex)
                        {
                            aWP.SetFieldValue(aDataField, "~" + ERROR_STRING + " - " + ex.Message);
                        }

                    }
                }
            }
            finally
            {
                PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper PopulateDataFields finished and took: " + stopWatch.ElapsedMilliseconds);
                stopWatch.Stop();
                stopWatch = null;
            }
        }
        /// <summary>
        /// Places editors on every unapproved user input field, and on every internal field marked
        /// Editable; approval is not checked for internal fields. SetEditorOnAddendum sets Editable
        /// on the addendum, so an editable addendum is picked up here.
        /// </summary>
        public static void SetEditorsOnUserInputFields(WordProxyInf.IReportingSystem aWP)
        {
            foreach (global::r2Common.Fields.UserInputField aField in aWP.DocumentMap.UserInputs)
            {
                if (aField.Approved)
                    continue;

                aWP.SetEditorOnField(aField);
            }
            foreach (global::r2Common.Fields.InternalField aField in aWP.DocumentMap.InternalFields)
            {
                if (aField.Editable)
                    aWP.SetEditorOnField(aField);
            }
        }
        private static DWContainer LoadTempDWCForPopulate(WordProxyInf.IReportingSystem aWP, DWContainer aDWC, List<string> aFieldsList, DataSetContainer dsc)
        {
            PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper LoadTempDWCForPopulate started");
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                EnsurePrimaryDWCHasBeenLoaded(aDWC, dsc);
                string thefullname = "DataWindow.dwc." + Path.GetFileNameWithoutExtension(aWP.DWCName);
                CachableDWContainer cacheableDWC = CachableDWContainer.GetInstance("DataWindow.dll", thefullname);
                if (cacheableDWC == null)
                {
                    using (Form owner = new Form() { TopMost = true })
                        MessageBox.Show(owner, "DataWindow file missing: " + thefullname);
                    return null;
                }
                // The cast assumes the first child control is the DWContainer; any other control
                // type throws here.
                DWContainer nextDWC = (DWContainer)cacheableDWC.Controls[0];
                // Setting OverrideControlsDoNotSave to true before loading is undone by
                // PopulateDataFields once the fields are filled. ReadOnly is set before
                // LoadDataFromAnotherDWC copies in the data.
                nextDWC.OverrideControlsDoNotSave = true;
                nextDWC.ReadOnly = true;
                nextDWC.LoadDataFromAnotherDWC(aDWC, aFieldsList);
                return nextDWC;
            }
            finally
            {
                PerformanceLogger.Log("CD - PerformanceLog", @"Thread ID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " ReportHelper LoadTempDWCForPopulate finished and took: " + stopWatch.ElapsedMilliseconds);
                stopWatch.Stop();
                stopWatch = null;
            }
        }
        /// <summary>
        /// Makes sure dwc holds data before another container copies from it. With no data sets it
        /// loads every data set from aDSC. Otherwise it reloads if a PatientDetail set is a
        /// different object from aDSC.patientDetail, so the container and aDSC end up sharing one
        /// patient detail instance.
        /// </summary>
        public static void EnsurePrimaryDWCHasBeenLoaded(DWContainer dwc, DataSetContainer aDSC)
        {
            ICollection datasetcoll = dwc.HasDataSets();

            if (datasetcoll == null)
            {
                dwc.LoadData(aDSC.toDataSetArrayList());
            }
            else
            {
                foreach (DataSet aDataSet in datasetcoll)
                {
                    if (aDataSet is PatientDetail)
                    {
                        // == on two DataSet references compares identity, not contents, so an
                        // equal copy still triggers the reload.
                        if (!(aDataSet == aDSC.patientDetail)) //Ensure Only One Instance
                        {
                            VSDebug.DisplayErrorToVSDeveloper("JD: let me know I don't think this should ever occur", null);
                            dwc.LoadData(aDSC.toDataSetArrayList());
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when every row is in the Deleted state, so an empty table also gives true.
        /// </summary>
        public static bool IsAllRowsDeleted(DataTable dt)
        {
            foreach (DataRow aRow in dt.Rows)
            {
                if (aRow.RowState != DataRowState.Deleted)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Index of the first row not marked Deleted. For example, rows in states Deleted, Added,
        /// Unchanged give 1. When every row is deleted, or the table is empty, it returns
        /// int.MinValue, so callers must check before using the result as an index.
        /// </summary>
        public static int GetNotDeletedRowIndex(DataTable dt)
        {
            for (int x = 0; x < dt.Rows.Count; x++)
            {
                DataRow aRow = dt.Rows[x];
                if (aRow.RowState != DataRowState.Deleted)
                {
                    return x;
                }
            }
            return System.Int32.MinValue; //Not perfect but works
        }

        /// <summary>
        /// Refreshes the report a set time after the container reports changes. Each ChangesMade
        /// restarts a WinForms timer with the configured interval, so a burst of edits leads to one
        /// tick. On the tick it compares the container's change marker with the last one and
        /// refreshes when it differs, or on the first tick. The timer's Tag marks a refresh in
        /// progress, and the handler unregisters itself once the document is gone.
        /// </summary>
        internal class DWChangeHandler
        {
            public WordProxyInf.IReportingSystem _wp = null;
            public DWContainer _dwc = null;
            public DataSetContainer _dsc = null;
            /// <summary>
            /// A WinForms timer raises Tick on the UI thread, so Refresh runs on the same thread as
            /// the document and controls.
            /// </summary>
            private System.Windows.Forms.Timer _tmr = new System.Windows.Forms.Timer();
            /// <summary>
            /// Empty means no refresh has happened yet, and the first tick then refreshes whatever
            /// the marker holds.
            /// </summary>
            private string mPrevChangesMarker = "";

            public DWChangeHandler(WordProxyInf.IReportingSystem aWP, DWContainer aDWC, DataSetContainer dsc)
            {
                _wp = aWP;
                _dwc = aDWC;
                _dsc = dsc;
                EventHelper.RegisterEvent(_dwc, "ChangesMade", new EventHandler(dwc_ChangesMade));
            }
            void dwc_ChangesMade(object sender, EventArgs e)
            {
                // Events raised off the UI thread are dropped rather than marshalled; the thread
                // check uses the first open form.
                System.Windows.Forms.Form mainform = System.Windows.Forms.Application.OpenForms[0];
                if (mainform.InvokeRequired)
                {
                    return;
                }
                // A null sender replaces the marker with "na". The next tick then refreshes only
                // if the new marker differs from "na", rather than taking the first-tick path.
                if (sender == null)
                {
                    mPrevChangesMarker = "na";
                }

                if (_wp == null || _wp.Document == null)
                {
                    EventHelper.UnRegisterEvent(_dwc, "ChangesMade", new EventHandler(dwc_ChangesMade));
                }
                else
                {
                    // While a tick's refresh is running, the Tag is set and new change events are
                    // ignored instead of restarting the timer.
                    if (_tmr.Tag != null && _tmr.Tag.ToString().Length > 0)
                    {
                        return;
                    }
                    // Stopping and re-enabling restarts the countdown, which is what merges rapid
                    // changes into a single refresh.
                    _tmr.Enabled = false;
                    _tmr.Stop();
                    _tmr.Enabled = true;
                    _tmr.Interval = GUIConfiguration.getInstance().ReportRefreshIntervalMilliSeconds; //992392
                    EventHelper.RegisterEvent(_tmr, "Tick", new EventHandler(tmr_Tick));
                    _tmr.Start();
                }
            }
            public void UnscubscribeToDataChangedEvent()
            {
                EventHelper.UnRegisterEvent(_dwc, "ChangesMade", new EventHandler(dwc_ChangesMade));
            }
            void tmr_Tick(object sender, EventArgs e)
            {
                // Each tick stops the timer, so a refresh happens only once per ChangesMade burst.
                _tmr.Enabled = false;
                _tmr.Stop();
                if (_wp == null || _wp.Document == null)
                {
                    EventHelper.UnRegisterEvent(_dwc, "ChangesMade", new EventHandler(dwc_ChangesMade));
                }
                else
                {
                    _tmr.Tag = "InProgress";
                    try
                    {
                        // The marker is compared as a string; the container decides what it
                        // contains.
                        string newChangesMarker = this._dwc.GetChangesAtThisPoint();
                        if (mPrevChangesMarker.Length == 0)
                        {
                            // On the first tick the marker is stored before refreshing, so a
                            // failed first refresh is retried only after the marker changes.
                            mPrevChangesMarker = newChangesMarker;
                            ReportHelper.Refresh(_wp, _dwc, _dsc);

                        }
                        else if (newChangesMarker != mPrevChangesMarker)
                        {
                            // Here Refresh runs before the marker is stored. If it throws, the old
                            // marker remains, and the next tick after a change event tries again.
                            ReportHelper.Refresh(_wp, _dwc, _dsc);
                            mPrevChangesMarker = newChangesMarker;
                        }
                    }
                    finally
                    {
                        // Clearing the Tag in finally lets change events restart the timer even
                        // after a failed refresh.
                        _tmr.Tag = null;
                    }
                }
            }

            /// <summary>
            /// Drops the document and data references, disposes the timer, and removes every event
            /// this handler registered through EventHelper, both ChangesMade and Tick.
            /// </summary>
            internal void Dispose()
            {
                this._dsc = null;
                this._wp = null;
                _tmr.Dispose();
                EventHelper.UnRegisterAllEvents(this);
            }
        }
        /// <summary>
        /// Refreshes the report when the user switches to the report tab, with no timer. A refresh
        /// happens only if the container's change marker differs from the one recorded at the last
        /// refresh.
        /// </summary>
        internal class TabChangeHandler
        {
            private WordProxyInf.IReportingSystem wpReportingSys = null;
            private DWContainer dwcDWContainer = null;
            private DataSetContainer dscDSContainer = null;
            /// <summary>
            /// Starts empty, so the first visit to the report tab refreshes unless the container's
            /// marker is also empty.
            /// </summary>
            private string strPrevChange = String.Empty;

            public TabChangeHandler(WordProxyInf.IReportingSystem aWP, DWContainer aDWC, DataSetContainer dsc)
            {
                this.wpReportingSys = aWP;
                this.dwcDWContainer = aDWC;
                this.dscDSContainer = dsc;
                EventHelper.RegisterEvent(this.dwcDWContainer, "TabChanged", new System.EventHandler(this.dwcDWContainer_TabChanged));
            }
            private void dwcDWContainer_TabChanged(object sender, System.EventArgs e)
            {
                if (this.wpReportingSys == null || this.wpReportingSys.Document == null)
                {
                    EventHelper.UnRegisterEvent(this.dwcDWContainer, "TabChanged", new System.EventHandler(this.dwcDWContainer_TabChanged));
                }
                else if (this.dwcDWContainer.dwTabs1.tabControl1.SelectedTab.Text.IndexOf(GUIConfiguration.getInstance().ReportDataWindowTabName) > -1)
                {
                    string strCurrentChange = this.dwcDWContainer.GetChangesAtThisPoint();
                    // The marker is stored before Refresh runs, so a failed refresh is not
                    // repeated on the next tab visit until the data changes again.
                    if (strCurrentChange != strPrevChange)
                    {
                        strPrevChange = strCurrentChange;
                        ReportHelper.Refresh(this.wpReportingSys, this.dwcDWContainer, this.dscDSContainer);
                    }
                }
            }
            public void UnscubscribeToTabChangedEvent()
            {
                EventHelper.UnRegisterEvent(this.dwcDWContainer, "TabChanged", new System.EventHandler(this.dwcDWContainer_TabChanged));
            }

            /// <summary>
            /// Drops the document and data references and removes every event registered for this
            /// handler through EventHelper.
            /// </summary>
            internal void Dispose()
            {
                this.dscDSContainer = null;
                this.wpReportingSys = null;
                EventHelper.UnRegisterAllEvents(this);
            }
        }
    }
}
