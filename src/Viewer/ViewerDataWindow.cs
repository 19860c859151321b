/*
 * A user control that hosts the viewer's child controls and carries a ControlInfoProvider
 * describing how those controls link to controller fields. It also finds a descendant control by
 * Name with a depth-first search.
 */
using System;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer
{
	public partial class ViewerDataWindow : UserControl
	{
		public ViewerDataWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Public and replaceable; WinFormsViewer reads it to wire the controls.
		/// </summary>
		public ControlInfoProvider _viewerDataWindowControlInfoProvider = new ControlInfoProvider();
		public ControlInfoProvider ViewerDataWindowControlInfoProvider
		{
			get { return _viewerDataWindowControlInfoProvider; }
			set { _viewerDataWindowControlInfoProvider = value; }
		}

		#region Find Control Utility Methods
		/// <summary>
		/// Finds this control by Name
		/// </summary>
		/// <param name="controlName"></param>
		/// <returns></returns>
		public Control FindControlByName(string controlName)
		{
			// The search includes this control itself.
			return FindControlByNameInContainingControl(controlName, this);
		}

		/// <summary>
		/// Locates a child control by name in the given containing control.
		/// </summary>
		/// <param name="controlName"></param>
		/// <param name="ContainingControl"></param>
		/// <returns></returns>
		public Control FindControlByNameInContainingControl(String controlName, Control ContainingControl)
		{
			// The containing control is checked before its children, and the first match in
			// Controls order wins, so a duplicate name resolves to the earliest branch.
			if (ContainingControl.Name == controlName)
			{
				return ContainingControl;
			}

			foreach (Control ctr in ContainingControl.Controls)
			{
				Control ResultCtr = FindControlByNameInContainingControl(controlName, ctr);
				if (ResultCtr != null)
				{ return ResultCtr; }
			}
			// Returned when no control in this subtree has the name.
			return null;
		}
		#endregion
	}	
}
