/*
 * Extends StrategyControl components with strategy properties at design time and, at run time,
 * creates and runs the strategy each control names. Property values live in a per-component
 * Hashtable, and created strategies live in a dictionary keyed by control Name.
 * CreateStrategyInstance must run for a control before the Invoke and Is methods, which index that
 * dictionary directly whenever the control has a strategy name. Strategies run from three paths:
 * clicks on Button parameters, ExecuteStrategy, and ExecuteStrategies for on-commit ones. All
 * three go through PerformStrategyOnce, which blocks re-entry and then revalidates the data
 * window.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.Lib.util;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Velneto.RISr2.r2Common.ControlIntercept;
using log4net;
using Velneto.RISr2.Lib.LogWriter; 

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers
{
    /// <summary>
    /// Each ProvideProperty name pairs with the Get and Set methods of the same name below, which
    /// is how the designer finds the extended properties for StrategyControl.
    /// </summary>
    [
        ProvideProperty("Strategy", typeof(StrategyControl)),
        ProvideProperty("StrategyParameters", typeof(StrategyControl)),
        ProvideProperty("StrategyOnCommit", typeof(StrategyControl)),
        ProvideProperty("StrategyExecuteForNonBoundControls", typeof(StrategyControl)),
        ProvideProperty("StrategyRunOnParentChange", typeof(StrategyControl)),
        ProvideProperty("ExecuteOnHiddenDataWindows", typeof(StrategyControl))
    ]

    public sealed class StrategyProvider : Component, IExtenderProvider
    {

        /// <summary>
        /// Shared static logger; StrategyFactory also writes its errors through it.
        /// </summary>
        public static readonly ILog Logger = Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("Vue RIS");

        /// <summary>
        /// Maps each extended component to its own Hashtable of property name to value; GetData
        /// creates that Hashtable on first access.
        /// </summary>
        private System.Collections.Hashtable mLookup = new System.Collections.Hashtable();
        /// <summary>
        /// Strategies created by CreateStrategyInstance, keyed by the StrategyControl's Name, so
        /// two controls with the same Name share one entry and the second is never created.
        /// </summary>
        private Dictionary<String, IStrategy> mStrategies = new Dictionary<String, IStrategy>();
        /// <summary>
        /// Stores a Control (e.g. Button) and the Strategies that should be invoked when that Control
        /// is interacted with.
        /// </summary>
        private Dictionary<Control, List<String>> mButtonDependencies = new Dictionary<Control, List<String>>();
        /// <summary>
        /// Strategy control names
        /// </summary>
        private List<string> mStrategiesOnCommitChanges = new List<string>();
        /// <summary>
        /// Set by the first CreateStrategyInstance call and not replaced afterwards;
        /// PerformStrategyOnce passes this, not its dw argument, to each strategy.
        /// </summary>
        private DataWindow mDW = null;

        // Used to ensure that a strategy is not executed recursively
        private HashSet<String> mCurrentlyExecuted = new HashSet<String>();

        public StrategyProvider()
        {
        }

        [TypeConverter(typeof(Converters.StrategyConverter))]
        [DefaultValue("")]
        [Category("_Strategy")]
        [Description("The IStrategy that will be executed by the StrategyControl")]
        public String GetStrategy(Control control)
        {
            // An empty string means no strategy is set; the Invoke, Is and Dispose methods below
            // treat it as nothing to do.
            Hashtable data = GetData(control);
            if (data.Contains("Strategy"))
                return (String)data["Strategy"];
            return "";
        }
        public void SetStrategy(Control control, String value)
        {
            Hashtable data = GetData(control);
            data["Strategy"] = value;
        }
        /// <summary>
        /// Matches the exact runtime type, so strategies of a subclass of the given type are not
        /// returned; yields an empty list when none match.
        /// </summary>
        public List<IStrategy> GetStrategyByType(Type strategyName)
        {
            return mStrategies.Values.Where(a => a.GetType() == strategyName).ToList();
        }

        [DefaultValue("")]
        [Category("_Strategy")]
        [Description("The parameters (in XML format) that will be sent to the Strategy.")]
        [Editor(typeof(StrategyParametersEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public String GetStrategyParameters(Control control)
        {
            // Returned as the raw stored string; it is edited through StrategyParametersEditor and
            // not parsed here.
            Hashtable data = this.GetData(control);
            if (data.Contains("StrategyParameters"))
                return (String)data["StrategyParameters"];
            return "";
        }
        public void SetStrategyParameters(Control control, String value)
        {
            Hashtable data = this.GetData(control);
            data["StrategyParameters"] = value;
        }

        [DefaultValue(false)]
        [Category("_Strategy")]
        [Description("Whether the strategy will be executed every time a CommitChanges action is performed in the data window.")]
        public bool GetStrategyOnCommit(Control control)
        {
            // Read only once, in CreateStrategyInstance, to decide whether the control joins the
            // on-commit list; setting it later has no effect on an already created strategy.
            Hashtable data = this.GetData(control);
            if (data.Contains("StrategyOnCommit"))
                return (bool)data["StrategyOnCommit"];
            return false;
        }
        public void SetStrategyOnCommit(Control control, bool value)
        {
            Hashtable data = this.GetData(control);
            data["StrategyOnCommit"] = value;
        }

        [DefaultValue(false)]
        [Category("_Strategy")]
        [Description("Determines whether the strateg will execute as a result of setting a default value to controls that aren't bound to a dataset.")]
        public bool GetStrategyExecuteForNonBoundControls(Control control)
        {
            Hashtable data = this.GetData(control);
            if (data.Contains("StrategyExecuteForNonBoundControls"))
                return (bool)data["StrategyExecuteForNonBoundControls"];
            return false;
        }
        public void SetStrategyExecuteForNonBoundControls(Control control, bool value)
        {
            Hashtable data = this.GetData(control);
            data["StrategyExecuteForNonBoundControls"] = value;
        }

        [DefaultValue(false)]
        [Category("_Strategy")]
        [Description("WARNING: if DataWindow is hidden (not shown in Context Aware Form tabs) some Strategy parameters cold be empty or null.")]
        public bool GetExecuteOnHiddenDataWindows(Control control)
        {
            Hashtable data = this.GetData(control);
            if (data.Contains("ExecuteOnHiddenDataWindows"))
                return (bool)data["ExecuteOnHiddenDataWindows"];
            return false;
        }
        public void SetExecuteOnHiddenDataWindows(Control control, bool value)
        {
            Hashtable data = this.GetData(control);
            data["ExecuteOnHiddenDataWindows"] = value;
        }


        public void SetStrategyRunOnParentChange(Control control, bool value)
        {
            Hashtable data = this.GetData(control);
            data["StrategyRunOnParentChange"] = value;
        }

        [DefaultValue(false)]
        [Category("_Strategy")]
        [Description("Whether the strategy will be executed whenever its associated control's dependency parent has changed.")]
        public bool GetStrategyRunOnParentChange(Control control)
        {
            Hashtable data = this.GetData(control);
            if (data.Contains("StrategyRunOnParentChange"))
                return (bool)data["StrategyRunOnParentChange"];
            return false;
        }

        /// <summary>
        /// The ProvideProperty attributes above name the same type, so the designer offers the
        /// properties only on StrategyControl.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            if (extendee is StrategyControl)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Creates the Hashtable on the first get or set for a component and subscribes to its
        /// Disposed event at that moment only, so the handler is attached once per component
        /// however many properties are read.
        /// </summary>
        private Hashtable GetData(Component control)
        {
            Hashtable htData = mLookup[control] as Hashtable;
            if (htData == null)
            {
                htData = new Hashtable();
                // only register if control is added
                control.Disposed += new EventHandler(Control_Disposed);
                mLookup[control] = htData;
            }
            return htData;
        }

        /// <summary>
        /// Disposes the strategy created for the control when the control itself is disposed.
        /// </summary>
        private void Control_Disposed(object sender, System.EventArgs e)
        {
            Control control = sender as Control;
            if (sender != null)
            {
                DisposeStrategy(control);
            }
        }

        /// <summary>
        /// Check whether the strategy has been loaded for this control already.
        /// </summary>
        /// <param name="ctr"></param>
        /// <returns></returns>
        public bool StrategyLoaded(System.Windows.Forms.Control ctr)
        {
            // Checked by Name, matching how mStrategies is keyed.
            if (this.mStrategies.ContainsKey(ctr.Name)) return true;
            return false;
        }

        /// <summary>
        /// Order matters: the data window is recorded, non-strategy controls and already loaded
        /// names are skipped, the factory builds the strategy, its parameter controls are wired,
        /// and only then is it stored. If the factory or RegisterDependencies throws, no strategy
        /// is stored for the name, so a later call tries again. For example, a successful call for
        /// a control named S whose StrategyOnCommit is true adds S both to mStrategies and to the
        /// on-commit list.
        /// </summary>
        public void CreateStrategyInstance(System.Windows.Forms.Control ctr, DataWindow dw, Dictionary<string, System.Windows.Forms.Control> parameters)
        {
            if (mDW == null)
                mDW = dw;
            if (!(ctr is StrategyControl))
                return;

            // Check if this strategy has already been loaded
            if(this.StrategyLoaded(ctr))
                return;

            String strategy = (String)GetStrategy(ctr);

            IStrategy istrategy = StrategyFactory.getStrategy(strategy, parameters);

            RegisterDependencies(ctr, dw, parameters);

            mStrategies.Add(ctr.Name, istrategy);

            if (GetStrategyOnCommit(ctr))
                mStrategiesOnCommitChanges.Add(ctr.Name);
        }

        /// <summary>
        /// Buttons among the parameters are tied to the strategy by name in mButtonDependencies and
        /// hooked to ButtonClick. Every other parameter control gets the strategy control added to
        /// the data window's DefaultDependencies list for that control. Both maps skip duplicates,
        /// so repeated calls add no second entry. For example, if strategies S1 and S2 both name
        /// button B, the first call hooks B and stores [S1], the second only appends S2, and one
        /// click runs S1 then S2.
        /// </summary>
        private void RegisterDependencies(Control strategyControl, DataWindow dw, Dictionary<string, Control> parameters)
        {
            foreach (var param in parameters.Values)
            {
                try
                {
                    // Separate handling for button
                    if (param is Button)
                    {
                        if (!this.mButtonDependencies.ContainsKey(param))
                        {
                            // A DWPopupButton is hooked on its BeforePopup event rather than
                            // MouseClick; both routes reach the same ButtonClick handler.
                            if (param is DWPopupButton)
                            {
                                EventHelper.RegisterEvent(param, "BeforePopup", new EventHandler(ButtonClick));
                            }
                            else
                            {
                                EventHelper.RegisterEvent(param, "MouseClick", new MouseEventHandler(ButtonClick));
                            }
                        }
                        // The list is created after the hook check above, so the event is attached
                        // only for the first strategy registered on the button.
                        if (!this.mButtonDependencies.ContainsKey(param))
                        {
                            this.mButtonDependencies.Add(param, new List<string>());
                        }

                        if (!this.mButtonDependencies[param].Contains(strategyControl.Name))
                        {
                            this.mButtonDependencies[param].Add(strategyControl.Name);
                        }

                        continue;
                    }
                    // DefaultDependencies maps each parameter control to a list of strategy
                    // controls; the list is created the first time a control is seen.
                    if (!dw.DefaultDependencies.Contains(param))
                    {
                        dw.DefaultDependencies[param] = new System.Collections.Generic.List<System.Windows.Forms.Control>();
                    }
                    List<Control> lstdefdependencies = (List<Control>)dw.DefaultDependencies[param];
                    if (!lstdefdependencies.Contains(strategyControl))
                    {
                        lstdefdependencies.Add(strategyControl);
                    }
                }
                catch (Exception ex)
                {
                    // Logs the strategy control's Name and Text so the failing control can be
                    // identified, then rethrows.
                    Logger.Error(string.Format("One or more parameters are missing from strategyControl with name = {0} and Text = {1}.", strategyControl.Name, strategyControl.Text));
                    throw ex; //Rethrow the exception
                }
            }
        }

        /// <summary>
        /// These four methods return early when no strategy name is set. Otherwise they index
        /// mStrategies by Name and throw if CreateStrategyInstance has not stored a strategy. A
        /// strategy that does not implement the checked interface is left untouched.
        /// </summary>
        public void InvokeIStrategyOnLoadAndClearableOnLoad(System.Windows.Forms.Control ctr)
        {
            string strategy = (String)GetStrategy(ctr);
            if (strategy == string.Empty)
                return;

            IStrategy currentStrategy = this.mStrategies[ctr.Name];
            if (currentStrategy is IStrategyOnLoadAndClearable)
            {
                ((IStrategyOnLoadAndClearable)currentStrategy).OnLoad();
            }
        }

        /// <summary>
        /// Same lookup as above, calling ClearState instead of OnLoad.
        /// </summary>
        public void InvokeIStrategyOnLoadAndClearableClearState(System.Windows.Forms.Control ctr)
        {
            string strategy = (String)GetStrategy(ctr);
            if (strategy == string.Empty)
                return;

            IStrategy currentStrategy = this.mStrategies[ctr.Name];
            if (currentStrategy is IStrategyOnLoadAndClearable)
            {
                ((IStrategyOnLoadAndClearable)currentStrategy).ClearState();
            }
        }

        /// <summary>
        /// Same pattern for strategies implementing IStrategyOnLoadWithConditionalDWSupport.
        /// </summary>
        public void InvokeIStrategyOnLoadWithCondDWSupportOnLoad(System.Windows.Forms.Control ctr)
        {
            string strategy = (String)GetStrategy(ctr);
            if (strategy == string.Empty)
                return;

            IStrategy currentStrategy = this.mStrategies[ctr.Name];
            if (currentStrategy is IStrategyOnLoadWithConditionalDWSupport)
            {
                ((IStrategyOnLoadWithConditionalDWSupport)currentStrategy).OnLoad();
            }
        }

        public void InvokeIStrategyOnLoadWithCondDWSupportClearState(System.Windows.Forms.Control ctr)
        {
            string strategy = (String)GetStrategy(ctr);
            if (strategy == string.Empty)
                return;

            IStrategy currentStrategy = this.mStrategies[ctr.Name];
            if (currentStrategy is IStrategyOnLoadWithConditionalDWSupport)
            {
                ((IStrategyOnLoadWithConditionalDWSupport)currentStrategy).ClearState();
            }
        }

        /// <summary>
        /// False when no strategy name is set; with a name, the same direct lookup applies and
        /// throws if no strategy was created.
        /// </summary>
        public bool IsStrategyOnLoadAndClearable(System.Windows.Forms.Control ctr)
        {
            string strategy = (String)GetStrategy(ctr);
            if (strategy == string.Empty)
                return false; // No strategy -> strategy on load is false

            IStrategy currentStrategy = this.mStrategies[ctr.Name];
            return (currentStrategy is IStrategyOnLoadAndClearable);
        }

        public bool IsStrategyOnLoadAndClearableWithCondDWSupport(System.Windows.Forms.Control ctr)
        {
            string strategy = (String)GetStrategy(ctr);
            if (strategy == string.Empty)
                return false; // No strategy -> strategy on load is false

            IStrategy currentStrategy = this.mStrategies[ctr.Name];
            return (currentStrategy is IStrategyOnLoadWithConditionalDWSupport);
        }

        /// <summary>
        /// Runs one strategy unless that same strategy is already running, which stops a strategy
        /// from re-entering itself. Returns false for a blocked call and true otherwise. Exceptions
        /// from the strategy or from validation propagate after the finally block clears the
        /// running mark, so a failed strategy can run again later.
        /// </summary>
        private bool PerformStrategyOnce(string strategy, DataWindow dw, Control sender)
        {
            if (this.mCurrentlyExecuted.Contains(strategy) == false)
            {
                this.mCurrentlyExecuted.Add(strategy);

                try
                {
                    // The strategy receives the stored mDW; the dw argument is used only to find
                    // the container and to revalidate below.
                    this.mStrategies[strategy].PerformStrategy(this.mDW, sender);

                    // now revalidate
                    DWContainer currentContainer = dw.FindDWC();
                    if (currentContainer != null)
                    {
                        // perform validation (it won't marked control as Validated if success)
                        bool originalWasValidatedBeforeSaveStatus = currentContainer.wasValidatedBeforeSave;
                        decimal originalWasValidatedCurrentPPSKey = currentContainer.wasValidatedCurrentPPSKey;
                        currentContainer.wasValidatedBeforeSave = false;
                        currentContainer.wasValidatedCurrentPPSKey = currentContainer.CurrentPPSKey;
                        dw.DoValidation();
                        currentContainer.wasValidatedBeforeSave = originalWasValidatedBeforeSaveStatus;
                        currentContainer.wasValidatedCurrentPPSKey = originalWasValidatedCurrentPPSKey;
                    }
                }
                finally
                {
                    this.mCurrentlyExecuted.Remove(strategy);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Click event handler for all Buttons that have a Strategy dependent on it.
        /// </summary>
        /// <param name="sender">Sender is a Button Control</param>
        /// <param name="e">Not used</param>
        private void ButtonClick(object sender, EventArgs e)
        {
            // The sender is the button whose event fired; its dependent strategies run in the
            // order they were registered, each with its own re-entry check.
            foreach (string strategy in this.mButtonDependencies[(Control)sender])
            {
                this.PerformStrategyOnce(strategy, this.mDW, (Control)sender);
            }
        }

        /// <summary>
        /// Does nothing for a control whose strategy was never created.
        /// </summary>
        public void ExecuteStrategy(Control strategyControl, Control sender)
        {
            if (this.mStrategies.ContainsKey(strategyControl.Name))
            {
                this.PerformStrategyOnce(strategyControl.Name, this.mDW, sender);
            }
        }

        public void ExecuteStrategies(Control sender)
        {
            // Runs the on-commit strategies in the order their controls were created.
            foreach (string strategy in this.mStrategiesOnCommitChanges)
            {
                this.PerformStrategyOnce(strategy, this.mDW, sender);
            }
        }

        /// <summary>
        /// Disposes a strategy that implements IDisposable but leaves it in mStrategies, so
        /// StrategyLoaded still reports it as loaded afterwards.
        /// </summary>
        public void DisposeStrategy(System.Windows.Forms.Control ctr)
        {
            string strategy = (String)GetStrategy(ctr);
            if (strategy == string.Empty || !this.mStrategies.ContainsKey(ctr.Name))
                return;

            IStrategy currentStrategy = this.mStrategies[ctr.Name];
            if (currentStrategy is IDisposable)
            {
                ((IDisposable)currentStrategy).Dispose();
            }
        }

        /// <summary>
        /// Returning true marks the standard values list as exclusive, so the property grid accepts
        /// only listed values.
        /// </summary>
        public sealed class StrategyParametersStringConverter : StringConverter
        {
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }
        }

        /// <summary>
        /// Opens StrategyParametersForm from the property grid to edit the StrategyParameters
        /// string.
        /// </summary>
        public class StrategyParametersEditor : UITypeEditor
        {
            public StrategyParametersEditor() : base() { }

            public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // Only StrategyControl instances get the modal editor button; anything else shows
                // no editor.
                if (!(context.Instance is StrategyControl))
                {
                    return UITypeEditorEditStyle.None;
                }
                return UITypeEditorEditStyle.Modal;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // The strategy name comes from the provider of the control's parent data window,
                // so the form knows which strategy it edits; the form also receives every control
                // that ControlHelper.GetControls returns for that data window.
                Control control = (Control)context.Instance;
                DataWindow dw = control.FindParentDataWindow();
                string strategy = dw.strategyProvider.GetStrategy(control);

                string swParameters = (value == null) ? string.Empty : (string)value;
                ArrayList lstControls = ControlHelper.GetControls(dw);
                Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors.StrategyParametersForm secns = new Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors.StrategyParametersForm(swParameters, lstControls, strategy);
                // OK returns the form's value, or an empty string if that value is null; any other
                // result keeps the previous value, with null turned into an empty string.
                if(secns.ShowDialog() == DialogResult.OK)
                {
                    if (secns.StrategyParameters != null)
                    {
                        return secns.StrategyParameters;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                return swParameters;
            }
        }
    }
}
