/*
 * Computes a control's default value by turning the rows of its default-value data set into a
 * JScript if/else chain and evaluating it with Evaluator. Each "{c:Name}" or "{c:Name.Text}" tag
 * in the rows is replaced by a JScript literal for that control's value, and any custom functions
 * from the expression-editor lookup table that the text names are placed before the script.
 * FindDefaultValue and Run drive the chain GetJSString, getValuesByControlText, GetCtrValue or
 * ResolveControls, ResolveStr and FormatStringForJScript, then add the prelude from
 * GetJSFunctionText. ApplyDefaultsIfApplicable decides whether a data row's column receives the
 * computed value and records the source controls' text. Static caches are shared by all data
 * windows and are cleared by time, size, lookup-table updates or control disposal.
 */
#region using...
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.StandardInput;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using System.Text.RegularExpressions;
#endregion

namespace Velneto.RISr2.DataWindow.DataWindowBase.DefaultValues
{
    /// <summary>
    /// Every member is static, so the caches and reentrancy lists below are shared across all data
    /// windows and controls in the process.
    /// </summary>
    public class DefaultValueHelper
    {
        /// <summary>
        /// Fixed en-US culture so that English day and month abbreviations in JScript date strings
        /// parse regardless of the user's culture.
        /// </summary>
        public static IFormatProvider USFormatProvider = new System.Globalization.CultureInfo("en-US");
        /// <summary>
        /// Controls whose default is being computed right now; a nested request for one of these
        /// returns its current value instead of recursing.
        /// </summary>
        public static List<Control> controlsInFindDefaultValue = new List<Control>();
        /// <summary>
        /// Evaluation results keyed by the full generated script; the whole cache is dropped once
        /// more than 400 ms pass without an evaluation.
        /// </summary>
        static Dictionary<string, object> jScriptCache = new Dictionary<string, object>();
        /// <summary>
        /// Time of the last evaluation or cache clear, compared against the 400 ms window in
        /// FindDefaultValue.
        /// </summary>
        static DateTime mLastjScriptCache = DateTime.MinValue;
        /// <summary>
        /// Builds the script for aControl, evaluates it (or reuses a recent result), and returns a
        /// string, a DateTime for JScript date text with a "UTC-" offset, "" on evaluation failure,
        /// or null when the control has no default-value data set.
        /// </summary>
        public static object FindDefaultValue(DataWindow aDW, Control aControl)
        {
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            try
            {
                // Reentrancy guard: a default that refers back to a control already being
                // computed, directly or through another control, gets that control's present value
                // rather than an endless loop.
                if (controlsInFindDefaultValue.Contains(aControl))
                {
                    return ControlHelper.GetValueFromControl(aControl);
                }
                else
                {
                    // Added before any work; the finally further down removes it on every exit
                    // path, including the early returns.
                    controlsInFindDefaultValue.Add(aControl);
                    try
                    {
                        DefaultValuesDS lDefaultValues = aDW.fieldInfoProvider.GetDefaultValueDataSet(aControl);
                        if (lDefaultValues == null) return null;

                        // js stays empty if GetJSString throws, so the retry below evaluates only
                        // the function prelude.
                        string js = "";
                        object val = null;
                        string JSbeforeEvaluate = string.Empty;
                        try
                        {
                            // JSbeforeEvaluate receives the raw row text with tags still in place;
                            // GetJSFunctionText searches that text for custom function names.
                            js = GetJSString(aControl, lDefaultValues, aDW, false, ref JSbeforeEvaluate);
                            // This is the exact script GetJSString emits for one conditional row
                            // followed by a fallback row whose parts all resolve to empty quotes,
                            // so the result is known to be empty without evaluating.
                            if (js == "if ('' == '') \n{''\n}\nelse  \n{ '' \n} ")
                            {
                                return "";
                            }

                            // The window slides: each evaluation resets the clock, so calls 100 ms
                            // apart keep sharing results, while a call 500 ms after the last
                            // evaluation starts with an empty cache.
                            if (DateTime.Now.Subtract(mLastjScriptCache).TotalMilliseconds > 400)
                            {
                                mLastjScriptCache = DateTime.Now;
                                jScriptCache.Clear();
                            }

                            if (jScriptCache.ContainsKey(js))
                            {
                                val = jScriptCache[js];
                            }
                            else
                            {
                                // The custom-function prelude must come first so that the script
                                // can call the functions it defines.
                                string jsParsed = GetJSFunctionText(aControl, JSbeforeEvaluate, js) + js;
                                val = Evaluator.Eval(jsParsed);
                                mLastjScriptCache = DateTime.Now;
                                jScriptCache[js] = val;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            try
                            {
                                // One retry with a fresh evaluator after any failure; only a
                                // second failure is reported to the user.
                                Evaluator.Dispose();
                                string jsParsed = GetJSFunctionText(aControl, JSbeforeEvaluate, js) + js;
                                val = Evaluator.Eval(jsParsed);
                                mLastjScriptCache = DateTime.Now;
                                jScriptCache[js] = val;
                            }
                            catch (System.Exception ex2)
                            {
                                // After reporting, the default becomes an empty string, so a
                                // failing rule leaves the field blank rather than throwing to the
                                // caller.
                                MessageBoxCS.ShowException(null, new Exception("Eval failed with: \r\n" + js + "\r\n\r\n\r\nusing the custom functions: \r\n" + GetJSFunctionText(aControl, js, js), ex2), "Vue RIS", "Default value calculation failed for: " + aDW.Name + "." + aControl.Name);
                                return "";
                            }
                        }
                        string strval = "";
                        if (val != null)
                        {
                            strval = val.ToString();
                        }
                        // JScript date text carries an offset token such as "UTC-hhmm"; removing
                        // everything from "UTC-" through the next space leaves the "ddd MMM d
                        // HH:mm:ss yyyy" layout parsed below. The offset is dropped, not applied,
                        // and text with a "UTC+" offset stays a string.
                        if (strval.ToString().Contains("UTC-") && strval.IndexOf(' ', strval.IndexOf("UTC-")) >= 0)
                        {
                            var cs = strval.ToString();
                            int i = cs.IndexOf("UTC-");
                            int j = cs.IndexOf(' ', i);
                            string zoneOffSet = cs.Substring(i, j - i + 1);

                            cs = cs.Replace(zoneOffSet, string.Empty);
                            DateTime dt = new DateTime();
                            try
                            {
                                // If the remainder does not match the exact layout, the unmodified
                                // string is returned instead of a date.
                                dt = DateTime.ParseExact(cs, "ddd MMM d HH:mm:ss yyyy", USFormatProvider);
                            }
                            catch { return strval; }
                            return dt;
                        }
                        return strval;
                    }
                    finally
                    {
                        // Runs after the returns above as well, so a control is never left marked
                        // as in progress.
                        controlsInFindDefaultValue.Remove(aControl);
                    }
                }
            }
            finally
            {
                sw.Stop();
                // Calls slower than 3 ms are logged with the stack depth, but only when GUI
                // performance debugging is enabled.
                if (sw.ElapsedMilliseconds > 3 && Velneto.RISr2.Lib.PerformanceLogger.GUIPerformanceLogger.IsDebugEnabled)
                {
                    System.Diagnostics.StackTrace c = new System.Diagnostics.StackTrace();
                    GlobalVars.logString.AppendLine(DateTime.Now.ToString() + "\tFindDefaultValue-Finished\t" + aControl.Name + "\tTime(ms):\t" + sw.ElapsedMilliseconds + "\tStackTrace Frame Count:\t" + c.FrameCount);
                }
            }
        }

        /// <summary>
        /// Replaces each tag in str with a JScript literal for the named control's value, working
        /// on the first remaining "{c:" on every pass until none is left. A tag naming aControl
        /// itself reads its current value, so dates become DateTime(...) calls.
        /// </summary>
        public static string ResolveControls(string str, bool blnRefreshesOnDepChange, DataWindow aDW, Control aControl)
        {
            string before = "";
            string ctrString = "";
            string after = "";
            while (str.IndexOf("{c:", 0) != -1)
            {
                int start = str.IndexOf("{c:", 0);
                // The tag runs from "{c:" to the first "}" after it.
                int end = str.IndexOf("}", start);
                before = "";
                ctrString = "";
                after = "";
                if (start != 0)
                {
                    before = str.Substring(0, start);
                }
                ctrString = str.Substring(start, end - start + 1);
                // When the tag ends the string, Substring(end + 1) yields an empty string.
                if (end != str.Length)
                {
                    after = str.Substring(end + 1);
                }
                bool useText = false;
                // The ".Text" suffix is matched case-insensitively and stripped, so "{c:Age.Text}"
                // becomes "{c:Age}" with useText set and reads the control's display text instead
                // of its value.
                if (ctrString.ToUpper().EndsWith(".TEXT}"))
                {
                    useText = true;
                    ctrString = ctrString.Substring(0, ctrString.ToUpper().LastIndexOf(".TEXT}")) + "}";
                }
                if (blnRefreshesOnDepChange)
                {
                    // Dependencies are registered with the stripped tag, so ".Text" and value
                    // references to one control share a single entry.
                    RegisterDependency(aDW, ctrString, aControl);
                }
                // Drops the leading "{c:" and the closing "}", e.g. "{c:Age}" gives "Age".
                string controlName = ctrString.Substring(3, ctrString.Length - 4);
                Control sourceControl = ControlHelper.FindControlByName(controlName, aDW);
                if (sourceControl == null)
                {
                    // A tag naming no control on the window becomes an empty string literal, and
                    // the loop moves on to the next tag.
                    str = before + "''" + after;
                    continue;
                }
                // Source controls that are not loaded yet are loaded first so their value is
                // current; windows that do not track loading skip this.
                if (aDW.mHashOfControlsThatHaveBeenLoaded != null && !aDW.mHashOfControlsThatHaveBeenLoaded.ContainsKey(sourceControl))
                {
                    aDW.LoadControl(sourceControl);
                }
                if (sourceControl != aControl)
                {
                    // Only a grid's .DATA, the array the grid builds, goes in as script; any other value is a quoted literal.
                    bool isGridData = !useText && sourceControl is DataGrid && ctrString.ToUpper().Contains(".DATA");
                    if (useText)
                    {
                        ctrString = sourceControl.Text;
                    }
                    else
                    {
                        ctrString = GetControlsValue(aDW, ctrString);
                    }
                    if (aDW.SupportDefaultValueBackslash || !isGridData)
                    {
                        // Backslashes are doubled for every quoted literal; grid data keeps raw
                        // backslashes unless the window sets SupportDefaultValueBackslash.
                        ctrString = ctrString.Replace("\\", "\\\\");
                    }
                    // Literals escape carriage returns, line feeds and single quotes so the value
                    // stays one JScript string, e.g. O'Neil becomes 'O\'Neil'.
                    ctrString = isGridData ? FormatStringForJScript(ctrString) : "'" + ctrString.Replace("\r", "\\r").Replace("\n", "\\n").Replace("'", "\\'") + "'";
                }
                else
                {
                    object value = null;
                    if (useText)
                    {
                        value = sourceControl.Text;
                    }
                    else
                    {
                        // The self-reference reads the control's own value directly, not through
                        // the control-string lookup used for other controls.
                        value = ControlHelper.GetValueFromControl(aControl);
                    }
                    if (value == null)
                    {
                        value = "";
                    }
                    ctrString = value.ToString();
                    DateTime dateValue = DateTime.MinValue;
                    // Date text becomes a DateTime(...) call with a non-padded month and padded
                    // day, hour, minute and second; the DateTime helper in GetJSFunctionText
                    // subtracts one from the month for the JScript Date constructor.
                    if (TypeHelper.DateTimeParse(ctrString, ref dateValue))
                    {
                        ctrString = dateValue.ToString("yyyy,M,dd,HH,mm,ss");
                        ctrString = "DateTime(" + ctrString.Trim() + ")";
                    }
                    else
                    {
                        ctrString = "'" + ctrString.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("'", "\\'") + "'";
                    }
                }
                // The rebuilt string is scanned again from the start, so later tags are handled on
                // the following passes.
                str = before + ctrString + after;
            }
            return str;
        }

        /// <summary>
        /// Per-control cache: element 0 is the raw text the prelude was built for, element 1 is the
        /// prelude; a hit requires the same raw text.
        /// </summary>
        private static Dictionary<Control, string[]> JSFunctionsForControl = new Dictionary<Control, string[]>();
        /// <summary>
        /// Prelude cache keyed by raw text, used when no control is given, as in
        /// FormatStringForJScript's trial evaluations.
        /// </summary>
        private static Dictionary<string,string> JSFunctionsForText = new Dictionary<string,string>();
        /// <summary>
        /// Last-updated stamp of the expression-editor table when the caches were filled; any other
        /// stamp discards all three caches.
        /// </summary>
        private static DateTime lastJSFunctionChange = DateTime.MinValue;
        /// <summary>
        /// Expression-editor row index mapped to the rows its custom function needs, callees first
        /// and the row itself last.
        /// </summary>
        private static Dictionary<int, List<int>> JSDependencies = new Dictionary<int, List<int>>();
        /// <summary>
        /// Strings already found not to evaluate as script, so FormatStringForJScript quotes them
        /// without trying again; seeded with two fixed strings on first use.
        /// </summary>
        private static Dictionary<string, bool> mIsStringLiteralCache = new Dictionary<string, bool>();
        /// <summary>
        /// When the literal cache grows past this count it is cleared entirely rather than trimmed.
        /// </summary>
        private static int mMaxItemsInStringLiteralCache = 4000;
        /// <summary>
        /// Returns the JScript prelude for a script: the DateTime helper when the evaluated text
        /// uses DateTime, plus every custom function whose name appears in the raw text, each after
        /// the functions it calls. Results are cached per control and per raw text until the lookup
        /// table's update stamp changes.
        /// </summary>
        public static string GetJSFunctionText(Control sourceCtr, string JSTextBeforeEvaluation, string JSTextAfterEvaluation)
        {
            if (sourceCtr != null)
            {
                // Removing before adding keeps exactly one Disposed handler however often the
                // method runs for the same control.
                sourceCtr.Disposed -= new EventHandler(Ctr_Disposed);
                sourceCtr.Disposed += new EventHandler(Ctr_Disposed);
            }

                ExpressionEditor expEditor = new ExpressionEditor();
                // The first instance only supplies DataSetName; the shared lookup table from the
                // data store replaces it.
                expEditor = (ExpressionEditor)RISDataStore.getInstance().getLookupTable(expEditor.DataSetName);
                DateTime lastUpDate = RISDataStore.getInstance().getLookupTableLastUpdated(expEditor.DataSetName);

                // A cached prelude is reused only if the table is unchanged and its containing
                // "DateTime" matches whether the script needs the helper, so a prelude built
                // without the helper is not reused for a date script.
                if (lastUpDate.CompareTo(lastJSFunctionChange) == 0)
                {
                    if (sourceCtr != null && JSFunctionsForControl.ContainsKey(sourceCtr) && JSFunctionsForControl[sourceCtr][0] == JSTextBeforeEvaluation)
                    {
                        if ((JSFunctionsForControl[sourceCtr][1].Contains("DateTime")) == JSTextAfterEvaluation.Contains("DateTime"))
                        {
                            return JSFunctionsForControl[sourceCtr][1];
                        }
                    }
                    if (sourceCtr == null && JSFunctionsForText.ContainsKey(JSTextBeforeEvaluation))
                    {
                        if ((JSFunctionsForText[JSTextBeforeEvaluation].Contains("DateTime")) == JSTextAfterEvaluation.Contains("DateTime"))
                        {
                            return JSFunctionsForText[JSTextBeforeEvaluation];
                        }
                    }
                }
                else
                {
                    // The table changed, so cached preludes and row dependencies may name
                    // functions that no longer exist; all are rebuilt lazily.
                    JSFunctionsForText = new Dictionary<string, string>();
                    JSFunctionsForControl = new Dictionary<Control, string[]>();
                    JSDependencies = new Dictionary<int, List<int>>();
                }  
                string returnString = string.Empty;
                // The helper maps its arguments onto JScript Date: no arguments gives the current
                // time, no hour gives midnight, no seconds gives zero seconds, and the month is
                // taken as 1-based.
                if (JSTextAfterEvaluation.Contains("DateTime")) returnString+= "function DateTime(y,m,d,h,min,s) { if (y == null) return new Date(); else if (h == null) return new Date(y,m-1,d); else if (s == null) return new Date(y,m-1,d, h,min,0);  else return new Date(y,m-1,d,h,min,s);} \n";
                List<int> methodRowNumbers = new List<int>();
                for (int r = 0; r < expEditor.EXPRESSION_EDITOR.Rows.Count; r++)
                {
                    ExpressionEditor.EXPRESSION_EDITORRow functionText = (ExpressionEditor.EXPRESSION_EDITORRow)expEditor.EXPRESSION_EDITOR.Rows[r];
                    if (!functionText.IsCUSTOM_FUNCTIONNull())
                    {
                        if (functionText.CUSTOM_FUNCTION.Trim().Length > 0 && !methodRowNumbers.Contains(r))
                        {
                            // Names match by substring, so a function named "Age" is also pulled
                            // in by text containing "AgeDays".
                            if (JSTextBeforeEvaluation.Contains(functionText.NAME))
                            {
                                if (!JSDependencies.ContainsKey(r))
                                {
                                    calculateDependencies(expEditor.EXPRESSION_EDITOR, r, functionText);
                                }
                                // Merging keeps first-seen order without duplicates, so shared
                                // callees are emitted once and before the functions that call
                                // them.
                                AddNewMethods(methodRowNumbers, JSDependencies[r]);
                            }                        
                        }
                    }
                }
                foreach (int m in methodRowNumbers)
                {
                    returnString += ((ExpressionEditor.EXPRESSION_EDITORRow)expEditor.EXPRESSION_EDITOR.Rows[m]).CUSTOM_FUNCTION + "\n";
                }
                // Storing the stamp makes the caches written below valid until the table is next
                // updated.
                lastJSFunctionChange = lastUpDate;
                if (sourceCtr != null)
                    JSFunctionsForControl[sourceCtr] = new string[] { JSTextBeforeEvaluation, returnString };
                // Empty raw text is never cached by text, so a script with no row text rebuilds
                // its prelude on each call without a control.
                if (JSTextBeforeEvaluation != string.Empty)
                {
                    JSFunctionsForText[JSTextBeforeEvaluation] = returnString;
                }
                return returnString;
        }

        /// <summary>
        /// Drops a disposed control from the blank-default, prelude and dependency-state caches so
        /// the static dictionaries do not keep it alive.
        /// </summary>
        static void Ctr_Disposed(object sender, EventArgs e)
        {
            Control ctr = sender as Control;
            if (ctr != null)
            {
                if (ctrDefaultsWhenBlank.ContainsKey(ctr))
                {
                    ctrDefaultsWhenBlank.Remove(ctr);
                }
                if (JSFunctionsForControl.ContainsKey(ctr)) JSFunctionsForControl.Remove(ctr);
                if (ctrRefreshDepency.ContainsKey(ctr)) ctrRefreshDepency.Remove(ctr);
            }
        }

        /// <summary>
        /// Appends each new item not already present, preserving order; it changes currentList in
        /// place and also returns it.
        /// </summary>
        private static List<int> AddNewMethods(List<int> currentList, List<int> newMethods)
        {
            foreach(int newMethod in newMethods)
                if (!currentList.Contains(newMethod))
                    currentList.Add(newMethod);

            return currentList;
        }

        /// <summary>
        /// Depth-first walk filling JSDependencies for rowNumber with every custom function its
        /// text names, their own callees first and rowNumber last. If A calls B and B calls C, C's
        /// list is [C], B's is [C, B] and A's is [C, B, A].
        /// </summary>
        private static void calculateDependencies(ExpressionEditor.EXPRESSION_EDITORDataTable expressionTable, int rowNumber, ExpressionEditor.EXPRESSION_EDITORRow functionText)
        {
            List<int> dependencies = new List<int>();
            // The entry exists before recursing, so a longer cycle reaching this row again finds a
            // partial list instead of recursing forever.
            JSDependencies[rowNumber] = dependencies;
            for (int r = 0; r < expressionTable.Rows.Count; r++)
            {
                ExpressionEditor.EXPRESSION_EDITORRow currentRow = (ExpressionEditor.EXPRESSION_EDITORRow)expressionTable.Rows[r];
                if (!currentRow.IsCUSTOM_FUNCTIONNull())
                {
                    if (currentRow.CUSTOM_FUNCTION.Trim().Length > 0)
                    {
                        if (functionText.CUSTOM_FUNCTION.Contains(currentRow.NAME))
                        {
                            // Rows whose function text also names this function are skipped, so
                            // two functions that call each other do not pull each other in as
                            // dependencies.
                            if (r != rowNumber && !(currentRow.CUSTOM_FUNCTION.Contains(functionText.NAME)))
                            {  //don't double count
                                if (!JSDependencies.ContainsKey(r))
                                {
                                    calculateDependencies(expressionTable, r, currentRow);
                                }
                                AddNewMethods(dependencies, JSDependencies[r]);
                            }
                        }
                    }
                }
            }
            // The row itself goes last so that its callees are defined before it in the prelude.
            dependencies.Add(rowNumber);
            JSDependencies[rowNumber] = dependencies;
        }

        /// <summary>
        /// Converts a value into a JScript expression. Empty text gives '', whitespace is quoted, a
        /// short number stays bare, plain words are quoted and braced text is quoted. Anything else
        /// is evaluated on trial and kept as script if that succeeds, otherwise quoted and
        /// remembered as a literal; date text then becomes a DateTime(...) call.
        /// </summary>
        public static string FormatStringForJScript(string str)
        {
            if (mIsStringLiteralCache.Count == 0)
            {
                mIsStringLiteralCache.Add("'(   )    -'",true);
                mIsStringLiteralCache.Add("(   )    -",true);

            }
            

            // null, empty or an already empty literal (even with surrounding spaces) all become
            // the two-quote literal.
            if (string.IsNullOrEmpty(str) || str.Trim() == "''")
            {
                str = "''";
            }
            else if (IsOnlyBlankLines(str))
            {
                str = "'" + str + "'";
            }
            else
            {
                decimal number;
                // Only text under 10 characters without inner spaces is tried as a number, using
                // the current culture; in en-US "1,234" returns "1234" unquoted, while a 12-digit
                // account number falls through to the checks below.
                if (str.Length < 10 && !str.Trim().Contains(@" "))
                    if (Decimal.TryParse(str, out number))
                    {
                        return number.ToString();
                    }
                string trimmed = str.Trim();
                //Handle already quoted alphanumeric case explicitly (primarily from TextBoxGroup.GetFormattedValues).
                if (trimmed.Trim().Length > 2 && ((trimmed.StartsWith("\"") && trimmed.EndsWith("\"")) ||(trimmed.StartsWith("'") && trimmed.EndsWith("'"))))
            
                {
                    if (IsOnlyAlphNumeric(trimmed.Substring(1, trimmed.Length - 2)))
                    {
                        return str;
                    }
                }

                // Letters, digits, spaces, '.', '@' and ',' need no escaping, so "John Smith"
                // becomes 'John Smith' without trial evaluation.
                if (IsOnlyAlphNumeric(str))
                {
                    str = "'" + str + "'";
                }
             
                else
                {
                    string ss = str.Trim();
                    // Text wrapped in braces is always quoted as text and never evaluated.
                    if (ss.StartsWith("{") && ss.EndsWith("}"))
                    {
                        return "'" + str + "'";
                    }
                    else
                    { 
                        if (!mIsStringLiteralCache.ContainsKey(str))
                        {
                            {
                                bool isFormula = false;
                                // A leading "=" marks a formula: it is stripped and evaluated, and
                                // a failure throws with the script instead of falling back to a
                                // literal.
                                if (str.StartsWith("=")) //Formulas are flagged in Text with "=" and need to bypass "looks like a literal".
                                {
                                    isFormula = true;
                                    str = str.Substring(1);
                                }
                                try
                                {
                                    // The result is discarded; success only shows that str is
                                    // valid script, so it is kept unquoted, e.g. "30 + 1" stays an
                                    // expression.
                                    object res = Evaluator.Eval(GetJSFunctionText(null, str, str) + str); //don't care about JSTextAfterEvaluation Unless it has a custome JS fucntion which would be a Rare occaision
                                }
                                catch (Exception ex)
                                {
                                    if (isFormula)
                                    {
                                        throw new Exception("Eval failed with: \r\n" + str + "\r\n\r\n\r\nusing the custom functions: \r\n" + GetJSFunctionText(null, str, str), ex);
                                    }

                                    // Second try with line breaks escaped, for text that fails
                                    // only because it spans lines; on success the escaped form is
                                    // kept.
                                    string s2 = str.Replace("\r", "\\r").Replace("\n", "\\n");
                                    try
                                    {
                                        object res = Evaluator.Eval(GetJSFunctionText(null, s2, s2) + s2);  //don't care about JSTextAfterEvaluation Unless it has a custome JS fucntion which would be a Rare occaision
                                        str = s2;
                                    }
                                    catch (Exception ex2)
                                    {
                                        // Text that fails both tries is remembered as a literal
                                        // and quoted with line breaks and single quotes escaped.
                                        if (!mIsStringLiteralCache.ContainsKey(str))
                                        {
                                            mIsStringLiteralCache.Add(str, true);
                                        }
                                        str = "'" + str.Replace("\r", "\\r").Replace("\n", "\\n").Replace("'", "\\'") + "'";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A remembered literal is quoted directly, skipping both trial
                            // evaluations.
                            str = "'" + str.Replace("\r", "\\r").Replace("\n", "\\n").Replace("'", "\\'") + "'";
                        }
                        // Checked after adding, so the cache can hold one entry more than the
                        // limit before it is emptied.
                        if (mIsStringLiteralCache.Count > mMaxItemsInStringLiteralCache)
                        {
                            mIsStringLiteralCache.Clear();
                        }

                        DateTime v = DateTime.MinValue;
                        // Same offset removal as in FindDefaultValue, but the parsed date is
                        // turned back into text in the current culture so the date check below can
                        // convert it.
                        if (str.ToString().Contains("UTC-") && str.IndexOf(' ', str.IndexOf("UTC-")) >= 0)
                        {
                            int i = str.IndexOf("UTC-");
                            int j = str.IndexOf(' ', i);
                            string zoneOffSet = str.Substring(i, j - i + 1);

                            str = str.Replace(zoneOffSet, string.Empty);
                            str = DateTime.ParseExact(str, "ddd MMM d HH:mm:ss yyyy", USFormatProvider).ToString();
                        }
                        // Any result that parses as a date, from either branch above, is replaced
                        // by a DateTime(...) call in the yyyy,M,dd,HH,mm,ss argument order.
                        if (TypeHelper.DateTimeParse(str, ref v))
                        {
                            str = v.ToString("yyyy,M,dd,HH,mm,ss");
                            str = "DateTime(" + str.Trim() + ")";
                        }
                    }
                }                
            }
            return str;
        }
        /// <summary>
        /// Empty text counts as alphanumeric; letters and digits follow Unicode, so accented names
        /// also pass.
        /// </summary>
        static private bool IsOnlyAlphNumeric(string str)
        {
            foreach (char c in str)
            {
                if (!Char.IsLetterOrDigit(c) && c != ' ' && c != '.' && c != '@' && c != ',')
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Empty text counts as blank, though the empty case is handled earlier in
        /// FormatStringForJScript.
        /// </summary>
        static private bool IsOnlyBlankLines(string str)
        {
            foreach (char c in str)
            {
                if (c != ' ' && c != '\r' && c != '\n' && c != '\t') 
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Control mapped to its ASSIGN_VALUE_WHEN_BLANK flag, read once; controls without rule
        /// rows are stored as false.
        /// </summary>
        private static Hashtable ctrDefaultsWhenBlank = new Hashtable();
        /// <summary>
        /// Control mapped to the Text of each control named in its LHS and RHS, captured when its
        /// default was last applied.
        /// </summary>
        public static Dictionary<Control, Dictionary<Control, object>> ctrRefreshDepency = new Dictionary<Control, Dictionary<Control, object>>();

        /// <summary>
        /// Controls being loaded by RegisterDependency; loading can resolve more defaults, and this
        /// list stops the same control from being loaded recursively.
        /// </summary>
        private static List<Control> mListOfDependeniesInitilizing = new List<Control>();
        /// <summary>
        /// Loads the control named by a tag and records in aDW.DefaultDependencies that
        /// ctrCurrent's default depends on it. A name not found on the window only shows a message
        /// and records nothing.
        /// </summary>
        public static void RegisterDependency(DataWindow aDW, string ctrString, Control ctrCurrent)
        {
            string controlName = ctrString.Substring(3, ctrString.Length - 4);
            Control aControl = ControlHelper.FindControlByName(controlName, aDW);
            if (aControl == null)
            {
                // A temporary topmost owner form keeps the message above other windows; it is
                // disposed when the box closes.
                using (Form owner = new Form() { TopMost = true }) MessageBox.Show(owner, string.Format("Unable to find source control named '{0}' on the data window '{1}'", ctrString, aDW.Name), "Vue RIS");
            }
            else
            {
                // When the window limits which items load, a repeating view referenced by a
                // default is added to that list so it is loaded as well.
                if (aDW.dwc != null && aDW.dwc.mLimitedItemsForLoad != null && !aDW.dwc.mLimitedItemsForLoad.Contains(controlName))
                {
                    if (aControl is CustomControls.RepeatingView)
                    {
                        aDW.dwc.mLimitedItemsForLoad.Add(controlName);
                    }
                }
                if (!mListOfDependeniesInitilizing.Contains(aControl))
                {
                    mListOfDependeniesInitilizing.Add(aControl);
                    try
                    {
                        aDW.LoadControl(aControl);
                    }
                    finally
                    {
                        mListOfDependeniesInitilizing.Remove(aControl);
                    }
                }

                // A control referring to itself is not listed as its own dependent.
                if (aControl != ctrCurrent)
                {
                    // Each source control gets one list of dependent controls, created on first
                    // use and kept free of duplicates.
                    if (!aDW.DefaultDependencies.Contains(aControl))
                    {
                        aDW.DefaultDependencies[aControl] = new System.Collections.Generic.List<Control>();
                    }
                    System.Collections.Generic.List<Control> dependencies = (System.Collections.Generic.List<Control>)aDW.DefaultDependencies[aControl];
                    if (!dependencies.Contains(ctrCurrent))
                    {
                        dependencies.Add(ctrCurrent);
                    }
                }
            }
        }

        private static string GetControlsValue(DataWindow aDW, string ctrString)
        {
            // Delegates the tag to ControlHelper, which reads the named control's value from the
            // window.
            return ControlHelper.GetValueByControlString(aDW, ctrString);
        }

        /// <summary>
        /// Instances carry no state; every member is static.
        /// </summary>
        public DefaultValueHelper()
        {
        }

        /// <summary>
        /// True only when the control has at least one rule row and its first FLAGS row sets
        /// REFRESH_ON_DEPENDENT_CONTROL_CHANGES.
        /// </summary>
        internal static bool IsDependent(DataWindow aDW, Control aControl)
        {
            DefaultValuesDS lDefaultValues = aDW.fieldInfoProvider.GetDefaultValueDataSet(aControl);
            if (lDefaultValues == null || lDefaultValues.DEFAULT_VALUE.Rows.Count == 0)
            {
                return false;
            }
            else
            {
                bool blnRefreshesOnDepChange = false;
                if (lDefaultValues.FLAGS.Count > 0)
                {
                    blnRefreshesOnDepChange = lDefaultValues.FLAGS[0].REFRESH_ON_DEPENDENT_CONTROL_CHANGES;
                }
                return blnRefreshesOnDepChange;
            }
        }

        /// <summary>
        /// Builds the if/else chain from the rows sorted by DEFAULT_VALUE_KEY. With rows
        /// "{c:Status} == A gives Active" and a fallback "Closed" with no operator, and Status
        /// holding A, the result is "if ('A' == 'A') \n{'Active'\n}\nelse  \n{ 'Closed' \n} ".
        /// JSbeforeEvaluate returns the raw text of all rows.
        /// </summary>
        public static string GetJSString(Control srcControl, DefaultValuesDS DefaultValues, DataWindow dataWindow, bool blmPrompt, ref string JSbeforeEvaluate)
        {
            bool blnRefreshesOnDepChange = false;
            if (DefaultValues.FLAGS.Count > 0)
            {
                blnRefreshesOnDepChange = DefaultValues.FLAGS[0].REFRESH_ON_DEPENDENT_CONTROL_CHANGES;
            }

            string allText = "";
            foreach (DefaultValuesDS.DEFAULT_VALUERow ctr in DefaultValues.DEFAULT_VALUE.Rows)
            {
                // Null parts are written back into the data set as empty strings, so later string
                // operations on the rows cannot hit nulls.
                if (ctr.IsLHSNull()) ctr.LHS = "";
                if (ctr.IsRHSNull()) ctr.RHS = "";
                if (ctr.IsVALUENull()) ctr.VALUE = "";
                if (ctr.IsOPERATORNull()) ctr.OPERATOR = "";
                // All row text is joined so that tags and custom function names can be found in
                // one pass; VALUE is trimmed, LHS and RHS are not.
                allText = allText + ctr.LHS + ctr.RHS + ctr.VALUE.Trim();
            }
            JSbeforeEvaluate = allText;
                // Each distinct tag is resolved once, so prompt mode asks the user once per
                // control even when several rows use it.
                Dictionary<string, string> valuesByControlText = getValuesByControlText(srcControl, allText, dataWindow, blnRefreshesOnDepChange, blmPrompt);



                string lRetRun = "";
                foreach (DefaultValuesDS.DEFAULT_VALUERow srcRow in DefaultValues.DEFAULT_VALUE.Select("", DefaultValues.DEFAULT_VALUE.DEFAULT_VALUE_KEYColumn.ColumnName))
                {
                    string Lhs = srcRow.LHS;
                    string Rhs = srcRow.RHS;
                    string lVal = srcRow.VALUE;

                    Lhs = ResolveStr(srcRow.LHS, valuesByControlText);
                    Rhs = ResolveStr(srcRow.RHS, valuesByControlText);
                    lVal = ResolveStr(srcRow.VALUE, valuesByControlText);
                    decimal number;
                    // For equality and method operators a numeric side is quoted, so a tag holding
                    // 12 and RHS "12" compare as '12' == '12'; ordering operators keep bare
                    // numbers so 9 < 10 compares numerically.
                    bool ordering = srcRow.OPERATOR.StartsWith("<") || srcRow.OPERATOR.StartsWith(">");
                    if (!ordering && Decimal.TryParse(Lhs, out number))
                    {
                        Lhs = "'" + Lhs + "'";
                    }
                    if (!ordering && Decimal.TryParse(Rhs, out number))
                    {
                        Rhs = "'" + Rhs + "'";
                    }

                    if (lRetRun.Length > 0)
                    {
                        lRetRun = lRetRun + "\nelse ";
                    }
                    if (srcRow.OPERATOR.Length > 0)
                    {
                        // An operator beginning with "." is a method call on the left side, e.g.
                        // operator ".match" gives "if (Lhs.match(Rhs))".
                        if (srcRow.OPERATOR.StartsWith("."))
                        {
                            lRetRun = lRetRun + "if (" + Lhs + srcRow.OPERATOR + "(" + Rhs + ")) " +
                                        "\n" + "{" + lVal + "\n" + "}";
                        }
                        else
                        {
                            if (srcRow.OPERATOR == "==")
                            {
                                number = new decimal();
                                if (Decimal.TryParse(Lhs, out number))
                                {
                                    Lhs = "'" + Lhs + "'";
                                }
                                if (Decimal.TryParse(Rhs, out number))
                                {
                                    Rhs = "'" + Rhs + "'";
                                }
                            }
                            lRetRun =lRetRun + "if (" + Lhs + " " + srcRow.OPERATOR + " " + Rhs + ") " + "\n" + "{" + lVal + "\n" + "}";
                        }
                    }
                    else
                    {
                        // A row with no operator is a bare block: after "else" it is the final
                        // fallback, and as the first row it always runs.
                        lRetRun =lRetRun + " \n" + "{ " + lVal + " \n" + "} ";
                    }
                }

            return lRetRun;
        }

        /// <summary>
        /// Builds and evaluates the script like FindDefaultValue, but without the result cache or
        /// retry, optionally prompting for each source value; evaluation errors are rethrown with
        /// the script and its functions attached.
        /// </summary>
        internal static string Run(Control srcControl,DefaultValuesDS DefaultValues, DataWindow dataWindow, bool blmPrompt)
        {
            string jsText = string.Empty;
            string js = GetJSString(srcControl, DefaultValues, dataWindow, blmPrompt, ref jsText);
            string jsParsed = GetJSFunctionText(srcControl, jsText, js) + js;
            //Should never be on except for debugging. Not intended as a release feature.
            if (Keyboard.IsKeyPressed(Velneto.RISr2.r2Common.Utils.Keyboard.VirtualKeyStates.VK_CONTROL) && Keyboard.IsKeyPressed(Velneto.RISr2.r2Common.Utils.Keyboard.VirtualKeyStates.VK_RSHIFT))
            {
                //Debug WYSIWYG to see what is being parsed.
                using (Form owner = new Form() { TopMost = true }) System.Windows.Forms.MessageBox.Show(owner, jsParsed);
            }

            string lRetRun = "";
            try
            {
                // The result is converted to text; a date result therefore stays in JScript's date
                // string form.
                lRetRun = Evaluator.Eval(jsParsed).ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("Eval failed with: \r\n" + js + "\r\n\r\n\r\nusing the custom functions: \r\n" + GetJSFunctionText(srcControl, jsText, js), ex);
            }
            return lRetRun;
        }


        /// <summary>
        /// Substitutes each resolved tag found in p, then formats the whole text with
        /// FormatStringForJScript. Quoted numbers lose their quotes and dates become DateTime(...)
        /// calls, so "{c:Age} + 1" with Age as '30' becomes "30 + 1", which evaluates and stays an
        /// expression.
        /// </summary>
        private static string ResolveStr(string p, Dictionary<string, string> valuesByControlText)
        {
            string val = p;

            foreach (string key in valuesByControlText.Keys)
            {
                if (val.Contains(key))
                {
                    string retVal = valuesByControlText[key];

                    string evalVal = retVal;
                    decimal number = 0;
                    // Outer quotes are removed only to test the inner text; a value that is
                    // neither a date nor a number keeps its quotes.
                    if (evalVal.StartsWith("'") && evalVal.EndsWith("'") && evalVal.Length > 2)
                    { evalVal = evalVal.Substring(1, evalVal.Length - 2); }


                    DateTime outVar = DateTime.MinValue;
                    if (TypeHelper.DateTimeParse(evalVal, ref outVar))
                    {
                        retVal = outVar.ToString("yyyy,M,dd,HH,mm,ss");
                        retVal = "DateTime(" + retVal.Trim() + ")";
                    }
                    else if (decimal.TryParse(evalVal, out number))
                    {
                        // Invariant culture keeps the decimal point as "." in the script whatever
                        // the user's culture.
                        retVal = number.ToString(System.Globalization.CultureInfo.InvariantCulture); //remove ""'s
                    }
                    val = val.Replace(key, retVal);
                }
            }

            return FormatStringForJScript(val);
        }

        /// <summary>
        /// Splits the text on "{c" and rebuilds each tag up to its first "}": "{c:A}x{c:B.Text}"
        /// yields the keys "{c:A}" and "{c:B.Text}". Each key maps to its resolved value.
        /// </summary>
        private static Dictionary<string, string> getValuesByControlText(Control srcControl, string allText, DataWindow dataWindow, bool blnRefreshDepend, bool blmPrompt)
        {
            string[] items = allText.Split(new string[] { "{c" }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> returnString = new Dictionary<string, string>();
            foreach (string s in items)
            {
                //only interested in the tags (and we assume they're correctly formatted
                if (s.StartsWith(":") && s.Contains("}"))
                {
                    // For the piece ":A}x", IndexOf("}") is 2, so Substring(1, 2) gives "A}" and
                    // the key is "{c:A}".
                    string ctr = "{c:" + s.Substring(1, s.IndexOf("}"));
                    if (!returnString.ContainsKey(ctr)) returnString[ctr] = GetCtrValue(srcControl, ctr, dataWindow, blnRefreshDepend, blmPrompt);
                }
            }
            return returnString;
        }

        /// <summary>
        /// Returns the JScript literal for one tag: from the window's controls normally, or, in
        /// prompt mode, from a dialog suited to the control type. Values that parse as dates come
        /// back as DateTime(...) calls.
        /// </summary>
        private static string GetCtrValue(Control srcControl, string ctrStr, DataWindow dataWindow, bool blnRefreshDepend, bool blmPrompt)
        {
            string retVal = "";
            try
            {
                if (!blmPrompt)
                {
                    retVal = ResolveControls(ctrStr, blnRefreshDepend, dataWindow, srcControl);
                }
                else
                {
                    string controlName = ctrStr;
                    // Unlike ResolveControls, the ".Text}" suffix is matched case-sensitively
                    // here.
                    if (ctrStr.EndsWith(".Text}"))
                    {
                        controlName = ctrStr.Substring(0, ctrStr.Length - 6) + "}";
                    }
                    Control aControl = ControlHelper.FindControlByName(controlName, dataWindow);
                    if (aControl == null)
                    {
                        using (Form owner = new Form() { TopMost = true }) MessageBox.Show(owner, string.Format("Unable to find source control named '{0}' on the data window '{1}'", ctrStr, dataWindow.Name), "Vue RIS");
                        // An unknown control yields an empty literal so the rest of the script can
                        // still be built.
                        return "''";
                    }
                    else
                    {
                        Form frm = null;
                        if (aControl is DateTimeSlicker)
                        {
                            frm = new DateTimeInput();
                        }
                        else if (aControl is ComboBox)
                        {
                            frm = new ComboBoxSelection();
                            ((ComboBoxSelection)frm).mDWControl = aControl;
                        }
                        else if (aControl is CheckBox)
                        {
                            frm = new ComboBoxSelection();
                            ((ComboBoxSelection)frm).mBoolType = true;
                        }
                        else if (aControl is TextBoxSearch)
                        {
                            frm = new TextBoxSearchInput();
                            ((TextBoxSearchInput)frm).mDWControl = aControl;
                        }
                        else if (aControl is NumericUpDown)
                        {
                            frm = new NumericInput();
                        }
                        else
                        {
                            frm = new TextBoxInput();
                        }
                        frm.Text = "Value: " + ctrStr;
                        frm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                        Form lMain = null;
                        // If a DefaultValuesPopup is open, the dialog is owned by it and centered
                        // on it; with several open, the last one found wins.
                        foreach (Form frmOpen in Application.OpenForms)
                        {
                            if (frmOpen is DefaultValuesPopup)
                            {
                                lMain = frmOpen;
                                frm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                            }
                        }
                        if (lMain == null)
                        {
                            frm.ShowDialog();
                        }
                        else
                        {
                            frm.ShowDialog(lMain);
                        }
                        // ".Text" tags take the dialog's display text; other tags take its value.
                        if (ctrStr.EndsWith(".Text}"))
                        {
                            retVal = ((IInputResult)frm).GetText();
                        }
                        else
                        {
                            retVal = ((IInputResult)frm).GetValue();
                        }
                        DateTime outVar = DateTime.MinValue;
                        if (TypeHelper.DateTimeParse(retVal, ref outVar))
                        {
                            retVal = outVar.ToString("yyyy,M,dd,HH,mm,ss");
                            retVal = "DateTime(" + retVal.Trim() + ")";
                        }
                        else
                        {
                            // Null input becomes an empty literal; other text is escaped the same
                            // way as literals in ResolveControls.
                            retVal = "'" + (retVal ?? "").Replace("\r", "\\r").Replace("\n", "\\n").Replace("'", "\\'") + "'";
                        }
                        if (frm != null) frm.Dispose();
                    }
                }
            }
            finally
            {
                // The date conversion runs for both paths; a value already in DateTime(...) form
                // is checked again here.
                DateTime outV = DateTime.MinValue;
                if (TypeHelper.DateTimeParse(retVal, ref outV))
                {
                    retVal = outV.ToString("yyyy,M,dd,HH,mm,ss");
                    retVal = "DateTime(" + retVal.Trim() + ")";
                }
            }

            return retVal;
        }

        /// <summary>
        /// Decides whether to write the control's computed default into dataRow's column, and if so
        /// computes it, records dependency state and writes the value converted to the column type.
        /// Cached per-control flags decide whether only blank columns are filled.
        /// </summary>
        internal static void ApplyDefaultsIfApplicable(Control ctr, DataWindow dw, DataRow dataRow, DataColumn dc)
        {
            ctr.Disposed -= new EventHandler(Ctr_Disposed);
            ctr.Disposed += new EventHandler(Ctr_Disposed);
            DataSet dsDefault = dw.fieldInfoProvider.GetDefaultValueDataSet(ctr);
            if (dsDefault != null)
            {
                // With no rule rows the control is marked as not blank-only, and nothing is
                // applied below.
                if (!(dsDefault.Tables.Contains("DEFAULT_VALUE") && dsDefault.Tables["DEFAULT_VALUE"].Rows.Count > 0))
                {
                    // leave as default.
                    if (!ctrDefaultsWhenBlank.ContainsKey(ctr))
                        ctrDefaultsWhenBlank[ctr] = false;
                }

                if (!ctrDefaultsWhenBlank.ContainsKey(ctr))
                {
                    // The flag comes from the first FLAGS row and is cached, so later changes to
                    // the data set's flag are not picked up for this control.
                    if (dsDefault.Tables["FLAGS"].Columns.Contains("ASSIGN_VALUE_WHEN_BLANK"))
                    {
                        ctrDefaultsWhenBlank[ctr] = bool.Parse(dsDefault.Tables["FLAGS"].Rows[0]["ASSIGN_VALUE_WHEN_BLANK"].ToString());
                    }
                    else
                    {
                        ctrDefaultsWhenBlank[ctr] = false;
                    }
                }

                //test it
                if ((!dw.mBlnInitalDataLoad ||
                    !(DataTableHelper.IsDefaultValueNeeded(dataRow, dataRow.Table.Columns[dc.Ordinal].ColumnName))) &&
                    ((!dataRow.IsNull(dc) && !TypeHelper.IsNullOrEmpty(dataRow[dc])) || !(bool)ctrDefaultsWhenBlank[ctr])
                    &&
                    !dw.fieldInfoProvider.GetForcedPush(ctr))
                {
                }
                else
                {
                    // ok apply default;
                    bool blnGloEnableSync = DSCustomView.EnableSync;

                    if (dsDefault != null && dsDefault.Tables.Contains("DEFAULT_VALUE") && dsDefault.Tables["DEFAULT_VALUE"].Rows.Count > 0)
                    {
                        try
                        {
                            object value = DefaultValueHelper.FindDefaultValue(dw, ctr);

                            //record dependency state
                            RecordDependencyState(dsDefault, dw, ctr);

                            //enable or disable syncing on this particular add
                            if (dw.fieldInfoProvider.GetDisableCustomDSSyncForDefaultValue(ctr))
                            {
                                DSCustomView.EnableSync = false;
                            }

                            //eval the value
                            dataRow[dc.Ordinal] = value.ConvertToProperType(dc.DataType);
                        }
                        finally
                        {
                            // Restores syncing and clears the row's default-needed flag even if
                            // computing or converting throws.
                            DSCustomView.EnableSync = blnGloEnableSync;
                            DataTableHelper.SetDefaultValueFlag(dataRow, dataRow.Table.Columns[dc.Ordinal].ColumnName, false);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns true when no dependency state has been recorded for ctr.
        /// </summary>
        private static bool DependencyChanged(DataWindow dw, Control ctr)
        {
            if (!ctrRefreshDepency.ContainsKey(ctr))
            {
                return true;
            }
            else
            {
                bool ungoodResult = false;
                foreach (KeyValuePair<Control, object> kvp in ctrRefreshDepency[ctr])
                {
                    string ctrName = kvp.Key.Name;
                    Control aControl = ControlHelper.FindControlByName(ctrName, dw);
                    if (aControl != null)
                    {
                        ungoodResult = aControl.Text.Equals(kvp.Value.ToString()) && ungoodResult;
                    }
                }
                return ungoodResult;
            }
        }

        //This is used to record the state of all dependent controls that reside in the RHS or LHS section.
        //So if the value of any of the dependent changes you know the state of the orginal must be
        //stale and you can then act on it.  This is used initially by the default value.  If the conrol
        //has a dependency to another control and it's dependency changes then it must be updated.
        private static void RecordDependencyState(DataSet dsDefault, DataWindow dw, Control ctr)
        {
            if (dsDefault != null && dsDefault.Tables.Contains("DEFAULT_VALUE"))
            {
                if (!ctrRefreshDepency.ContainsKey(ctr))
                {
                    ctr.Disposed += new EventHandler(Ctr_Disposed);
                    ctrRefreshDepency[ctr] = new Dictionary<Control, object>();
                }

                // Matches "c:" then a name of letters and digits followed by "." or "}", so names
                // containing other characters are not recorded.
                Regex carats = new Regex(@"c:([0-9a-z]+)[\.}]", RegexOptions.IgnoreCase);
                DataTable dt = dsDefault.Tables["DEFAULT_VALUE"];

                foreach (DataRow dr in dt.Rows)
                {
                    string lhs = dr["LHS"].ToString();
                    string rhs = dr["RHS"].ToString();

                    // Only LHS and RHS are scanned; controls named in VALUE alone get no recorded
                    // state.
                    MatchCollection matches = carats.Matches(lhs + rhs);
                    foreach (Match m in matches)
                    {
                        string ctrName = m.Groups[1].Value;
                        Control aControl = ControlHelper.FindControlByName(ctrName, dw);
                        if (aControl != null)
                        {
                            // Stores the display text, not the value, so comparisons against this
                            // state must use Text as well.
                            ctrRefreshDepency[ctr][aControl] = aControl.Text;
                        }
                    }
                }
            }
        }
    }
}
