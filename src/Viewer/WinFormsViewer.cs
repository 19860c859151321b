using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using Infragistics.UltraChart.Resources.Appearance;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.Buttons;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer
{
	public class WinFormsViewer : IViewer
	{
		protected Dictionary<string, ViewerDataWindow> _viewDataWindowControls = new Dictionary<string,ViewerDataWindow>();
		public Dictionary<string, ViewerDataWindow> ViewDataWindowControls
		{
			get { return _viewDataWindowControls; }
		}

		protected Dictionary<string, TableRowPositionChanged> _tableRowPositionChangedDictionary = new Dictionary<string, TableRowPositionChanged>();
		public Dictionary<string, TableRowPositionChanged> TableRowPositionChangedDictionary
		{
			get { return _tableRowPositionChangedDictionary; }
		}

		protected Controller _currentController;
		public Controller CurrentController
		{
			get { return _currentController; }
			set { _currentController = value; }
		}

		public WinFormsViewer(Controller controller, string p, Control currentDataWindow)
		{
			CurrentController = controller;
			
			// Only a ViewerDataWindow is wired. The order matters: table helpers must be in the
			// dictionary before HandleLinkedToTableControls looks them up by name.
			if (currentDataWindow is ViewerDataWindow)
			{
				ViewerDataWindow vdw = (ViewerDataWindow)currentDataWindow;
				ViewDataWindowControls[p] = vdw;
				RegisterDataGridViewsToPositionChanges(vdw, vdw.ViewerDataWindowControlInfoProvider);
				RelateViewerToController(currentDataWindow,vdw.ViewerDataWindowControlInfoProvider);
				HandleLinkedToTableControls(currentDataWindow,vdw.ViewerDataWindowControlInfoProvider);
			}
		}

		/// <summary>
		/// This is where we need swap out the original TableRowPositionChanged class with the new and improved WinForms specific TableRowPositionChanged.
		/// </summary>
		/// <param name="ctr"></param>
		/// <param name="controlInfoProvider"></param>
		protected void RegisterDataGridViewsToPositionChanges(Control ctr, ControlInfoProvider controlInfoProvider)
		{
			if (ctr is DataGridViewWrapper)
			{
				// A DataGridViewWrapper is a DataGridView, so this cast never yields null here.
				TableRowPositionChanged TableClassChangedHelper = new TableRowPositionChanged(ctr as DataGridView);

				string DataGridViewCtrControllerFieldVariableName = controlInfoProvider.GetDataSourceControllerField(ctr as DataGridViewWrapper);
				// Dictionary.Add throws if two grids report the same data source field name, and a
				// null name also throws.
				TableRowPositionChangedDictionary.Add(DataGridViewCtrControllerFieldVariableName, TableClassChangedHelper);                
			}

			if (ctr.Controls.Count > 0)
			{
				foreach (Control cm in ctr.Controls)
				{
					RegisterDataGridViewsToPositionChanges(cm, controlInfoProvider);
				}
			}
		}

		#region Existing Code

		public void SetDateFormat(DateTimePicker dtp, string value)
		{
			string currentPattern = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
			string currentTimePattern = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
			string currentLongTimePattern = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;
			dtp.Format = DateTimePickerFormat.Custom;
			// "{TIME}{:SS}" is replaced before "{TIME}" so the seconds form takes the long time
			// pattern; reversing the order would leave a stray "{:SS}".
			dtp.CustomFormat = value.Replace("{DATE}", currentPattern).Replace("{TIME}{:SS}", currentLongTimePattern).Replace("{TIME}", currentTimePattern);
		}

		/// <summary>
		///	This is the way we can bind what was viewed in a viewer to it's original controller, assuming that this controller didn't have relational links controlling
		///	updates in the original Viewer.  The ultimate in straight out of the box field mapping, this pretty much overwrites any artifical window sizing and stacking.
		/// </summary>
		protected void RelateViewerToController()
		{
			foreach(ViewerDataWindow vdw in ViewDataWindowControls.Values)
			{
				RelateViewerToController(vdw,vdw.ViewerDataWindowControlInfoProvider);
			}
		}

		/// <summary>
		/// Handles a control and all recursive controls contained within it hook up its table linked controller fields from its
		/// specialized ProvidesProperty and ProvideProperty ControlBase Provider.
		/// </summary>
		/// <param name="currentControl"></param>
		/// <param name="controlInfoProvider"></param>
		protected void HandleLinkedToTableControls(Control currentControl, ControlInfoProvider controlInfoProvider)
		{
			/// This block gets the ControllerFieldVariableName that this control informed us that it is linked to through the provided instance.
			if (currentControl is Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces.StandardControlInterface)
			{
				string ControlTableName = controlInfoProvider.GetLinkedToControllerFieldTableName(currentControl as Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces.StandardControlInterface);
				if (ControlTableName != null && ControlTableName != string.Empty)
				{
					// The indexer throws KeyNotFoundException if no registered grid uses this
					// table name.
					TableRowPositionChanged tableRowPositionChanged = TableRowPositionChangedDictionary[ControlTableName];
					tableRowPositionChanged.AddLinkedControllerField(currentControl is ControlInterfaces.CheckedInterface ? controlInfoProvider.GetCheckedControllerField((ControlInterfaces.CheckedInterface)currentControl) : controlInfoProvider.GetTextControllerField(currentControl as Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces.StandardControlInterface));
				}
			}

			foreach (Control cm in currentControl.Controls)
			{
				HandleLinkedToTableControls(cm, controlInfoProvider);
			}
		}

        /// <summary>
        /// Relates the viewer's controls to the controller's controller fields using the control information provider to determine the method of relationship.
        /// </summary>
        /// <param name="currentControl"></param>
        /// <param name="controlInfoProvider"></param>
        protected void RelateViewerToController(Control currentControl, ControlInfoProvider controlInfoProvider)
        {
            // Each ProvideProperty attribute declared on ControlInfoProvider is tried against
            // every control in the tree.
            Attribute[] splitAttributes = Attribute.GetCustomAttributes(typeof(ControlInfoProvider));
            foreach (Attribute a in splitAttributes)
            {
                ProvidePropertyAttribute ppa = a as ProvidePropertyAttribute;
                if (ppa != null)
                {
                    if (ppa.ReceiverTypeName != null)
                    {
                        /// If the Object instance to be morphed into is compatible with the provider
                        Type currentControlType = currentControl.GetType();
                        // Type.GetType returns null for a type name it cannot resolve, which would
                        // throw on IsAssignableFrom.
                        if (Type.GetType(ppa.ReceiverTypeName).IsAssignableFrom(currentControlType))
                        {
                            if (ppa.PropertyName != null)
                            {
                                /// This sote of impressive looking code determines if the controller field name is provided by the provider. If it is, then adapt the  
                                /// controller field to the viewer control in a manner outlined by the specific ControlInfoProvider.
                                if (ControlInfoProvider.ControllerFieldProvideProperties.Keys.Contains(ppa.PropertyName))
                                {
                                    // Calls the provider's matching "Get" + PropertyName accessor
                                    // by reflection, so every provided property needs a public
                                    // instance getter of that exact name that accepts the control.
                                    string ControllerFieldVariableName = (string)typeof(ControlInfoProvider).InvokeMember("Get" + ppa.PropertyName,
                                        BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod,
                                        null,
                                        controlInfoProvider,
                                        new object[] { currentControl });

                                    if (ControllerFieldVariableName != null)
                                    {
                                        // Buttons get a command rather than a data binding; the
                                        // command is looked up once here and captured by the click
                                        // handler.
                                        if (currentControl is Button)
                                        {
                                            ControllerFieldCommand commandOverload = CurrentController.GetControllerFieldCommand(ControllerFieldVariableName);
                                            // We're going to declare our own delegate instead, allowing for specific ControlBases that inherit Button for us without having to do our own control specialization, it should just be that easy is all I'm saying...
                                            if (currentControl is ButtonWrapper)
                                            {
                                                ((ButtonWrapper)currentControl).CurrentControllerFieldCommand = commandOverload;
                                                // a wrapper loaded again (a cached container's next load) keeps one handler, so a click runs the command once
                                                (currentControl as Button).Click -= new EventHandler(((ButtonWrapper)currentControl).HandleButton_Click);
                                                (currentControl as Button).Click += new EventHandler(((ButtonWrapper)currentControl).HandleButton_Click);
                                            }
                                            else
                                            {
                                                (currentControl as Button).Click += (object o, EventArgs e) => { commandOverload.Execute(null); };
                                            }
                                        }
                                        else 
                                        {
                                            ControllerField cf = CurrentController.GetControllerField(ControllerFieldVariableName);
                                            if (cf != null)
                                            {
                                                /// This block handles linking the viewer control to the controller field using generic parameters from the provider.
                                                string controlPropertyToBindTo = ControlInfoProvider.ControllerFieldProvideProperties[ppa.PropertyName];
                                                DataSourceUpdateMode dataSourceUpdateMode = ControlInfoProvider.DataSourceUpdateModeDictionary[ppa.PropertyName];
                                                try
                                                {
                                                    // Binds to the field's CurrentValue with formatting
                                                    // on; a failing binding is swallowed so one
                                                    // unsupported pair does not stop the rest of the
                                                    // tree.
                                                    currentControl.DataBindings.Add(controlPropertyToBindTo, cf, "CurrentValue", true, dataSourceUpdateMode);
                                                    if (currentControl is DataGridView)
                                                    {
                                                        //This is a Winforms abort...not sure why this is required...
                                                        (currentControl as DataGridView).DataSource = cf.CurrentValue ; 
                                                    }
													if (currentControl is DataGrid)
													{
														(currentControl as DataGrid).DataSource = cf.CurrentValue;
													}
												}
                                                catch (Exception)
                                                {
                                                    /// Instead of failing due to being an unsupported DataBinding pair, let's simply say that:
                                                    /// "We don't yet know how to bind these two different entity types let's just try again in the future."
                                                    /// This way we don't crash.
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Children are always walked, whether or not this control matched.
            foreach (Control cm in currentControl.Controls)
            {
                RelateViewerToController(cm, controlInfoProvider);
            }
        }
		#endregion

		private void WinFormsViewer_DataSourceChanged(object sender, EventArgs e)
		{
		}
	}
}
