/*
 * A button whose click selects the data window named by DataWindowNameToNavigate in the nearest
 * enclosing DWTabs; the name is picked in the designer through DataWindowListConverter.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
	public class DWNavigationButton : Button
	{
		#region Constructors
		public DWNavigationButton()
        {            
		}
		#endregion

		/// <summary>
		/// Starts empty, so an unset button passes an empty name to SelectDW.
		/// </summary>
		private string mDataWindowName = "";

		#region Public Properties

        [
            Category("_MainConfig"),
            Browsable(true),
            Description("Name of the data window to move to if the button is clicked. If the selected DW is not in the container when the button is clicked, the button will not do anything."),
            TypeConverter(typeof(Velneto.RISr2.DataWindow.DataWindowBase.DataWindowListConverter))
        ]
        public string DataWindowNameToNavigate
		{
			get
			{
				return mDataWindowName;
			}
			set 
			{ 
				mDataWindowName = value; 
			}
		}

		#endregion

		/// <summary>
		/// Walks up the parent chain to the nearest DWTabs. Without such an ancestor
		/// the click does not navigate.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
            // Click handlers run before the navigation, against the data window that is still
            // selected.
            base.OnClick(e);
			Control mcurrParent = this.Parent;
			while (mcurrParent != null)
			{
				if (mcurrParent is DWTabs)
					break;
				else
					mcurrParent = mcurrParent.Parent;
			}

			DWTabs mContainerControl = mcurrParent as DWTabs;
			if (mContainerControl != null)
				mContainerControl.SelectDW(DataWindowNameToNavigate);

		}
		
	}
}
