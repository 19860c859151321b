/*
 * Builds an empty data window control whose setup only attaches the inherited providers to this
 * control and sets its name and size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

using Velneto.RISr2.DataWindow.DataWindowBase;
namespace DataWindow.dw
{
	public class CoreUserGroups : Velneto.RISr2.DataWindow.DataWindowBase.DataWindow
	{
        private System.ComponentModel.IContainer components;

		public CoreUserGroups() 
		{
			InitializeComponent();

			// Add a call to LocalizeComponent() in the constructor after the call to InitializeComponent(): 
			LocalizeComponent();

		}

		/// <summary>
		/// The body is empty, so the constructor's localization step currently changes nothing.
		/// </summary>
		private void LocalizeComponent()
		{
		}

   

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			
            this.SuspendLayout();

            Velneto.RISr2.DataWindow.DataWindowBase.DataWindow.CompatibilityCheck (1);
            // 
            // validationiProvider1
            // 
            this.validationiProvider1.errProvider = null;
            this.validationiProvider1.errProviderLeft = null;
            // 
            // infoProvider
            // 
            this.infoProvider.ContainerControl = this;
            // 
            // errProvider
            // 
            this.errProvider.ContainerControl = this;
            // 
            // errProviderLeft
            // 
            this.errProviderLeft.ContainerControl = this;
            // 
            // alertProvider
            // 
            this.alertProvider.ContainerControl = this;

            this.fieldInfoProvider.SetDataSet(this,"");

            this.fieldInfoProvider.SetDesignComment(this,"Version '6' updated by 'Jordan Sample' on Monday, December 07, 2009 at 12:53:39 PM");
            // 
            // CoreUserGroups
            // 
            this.Name = "CoreUserGroups";
            this.Size = new System.Drawing.Size(692, 389);
            this.ResumeLayout(false);

		}



	}
}
