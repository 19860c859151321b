/*
 * A designer-built data window for a user's image-viewer sign-in: a username box and a masked
 * password box with labels, inside a titled group box. fieldInfoProvider binds each box to a field
 * of the ApplicationUser dataset's APPLICATION_USER table. The username carries a MustBeUnique
 * custom validator.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization ;
using Infragistics.Win.UltraWinGrid;

using Velneto.RISr2.DataWindow.DataWindowBase;

using System.Windows.Forms.ComponentModel.Com2Interop;
using Velneto.RISr2.r2Common.Utils;

namespace DataWindow.dw
{
	/// <summary>
	/// Summary description for CoreUserVMProfile.
	/// </summary>
	public class CoreUserVMProfile : Velneto.RISr2.DataWindow.DataWindowBase.DataWindow
	{
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Label lblUserName;
		private System.ComponentModel.IContainer components;
		private GroupBox othBusinessPhoneNumber1;

		public CoreUserVMProfile()
		{
			InitializeComponent();
			LocalizeComponent();
		}

		private void LocalizeComponent()
		{
		}

		#region Designer generated code

		/// <summary>
		/// Several properties are set twice, and the later value wins: the password font ends at
		/// 7pt, and the dataset ends as "ApplicationUser" rather than "". Both boxes accept at most
		/// 60 characters.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.othBusinessPhoneNumber1 = new GroupBox();
			this.panel = new System.Windows.Forms.Panel();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.lblUserName = new System.Windows.Forms.Label();
			this.othBusinessPhoneNumber1.SuspendLayout();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtPassword
			// 
			Velneto.RISr2.DataWindow.DataWindowBase.DataWindow.CompatibilityCheck(1);
			this.fieldInfoProvider.SetDataSet(this.txtPassword, "");
			this.fieldInfoProvider.SetDirty(this.txtPassword, false);
			this.txtPassword.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size(136, 19);
			this.txtPassword.TabIndex = 7;
			this.fieldInfoProvider.SetDataSet(this.txtPassword, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.txtPassword, "APPLICATION_USER");
			this.fieldInfoProvider.SetField(this.txtPassword, "VUE_MOTION_PASSWORD");
			this.txtPassword.Font = new System.Drawing.Font("Tahoma", 7F);
			this.txtPassword.Location = new System.Drawing.Point(80, 26);
			this.txtPassword.MaxLength = 60;
			this.txtPassword.PasswordChar = '*';
			// 
			// txtUsername
			// 
			this.fieldInfoProvider.SetDataSet(this.txtUsername, "");
			this.fieldInfoProvider.SetDirty(this.txtUsername, false);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(100, 22);
			this.txtUsername.TabIndex = 5;
            this.validationiProvider1.SetCustomValidator(this.txtUsername, CustomValidatorType.MustBeUnique.ToString());
			// Binding The txtUsername
			this.fieldInfoProvider.SetDataSet(this.txtUsername, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.txtUsername, "APPLICATION_USER");
			this.fieldInfoProvider.SetField(this.txtUsername, "VUE_MOTION_USERNAME");
			this.txtUsername.Font = new System.Drawing.Font("Tahoma", 7F);
			this.txtUsername.Location = new System.Drawing.Point(80, 5);
			this.txtUsername.MaxLength = 60;
			this.txtUsername.Size = new System.Drawing.Size(136, 19);
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.lblPassword, false);
			this.lblPassword.BackColor = System.Drawing.Color.Transparent;
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.TabIndex = 6;
			this.lblPassword.Text = "Password";
			this.lblPassword.TextAlign = System.Drawing.ContentAlignment.BottomRight;

			this.lblPassword.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.lblPassword, false);
			this.lblPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.lblPassword.Location = new System.Drawing.Point(3, 28);
			this.lblPassword.Size = new System.Drawing.Size(56, 13);
			// 
			// lblUserName
			// 
			this.lblUserName.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.lblUserName, false);
			this.lblUserName.BackColor = System.Drawing.Color.Transparent;
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.TabIndex = 4;
			this.lblUserName.Text = "Username";
			this.lblUserName.TextAlign = System.Drawing.ContentAlignment.BottomRight;

			this.lblUserName.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.lblUserName, false);
			this.lblUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.lblUserName.Location = new System.Drawing.Point(3, 8);
			this.lblUserName.Size = new System.Drawing.Size(45, 13);
			this.lblUserName.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.othBusinessPhoneNumber1.BackColor = System.Drawing.Color.Transparent;
			
            this.groupBoxEnhancements1.SetBorderColor(this.othBusinessPhoneNumber1, Color.Silver);
                this.othBusinessPhoneNumber1.Controls.Add(this.panel);
                this.fieldInfoProvider.SetDataSet(this.othBusinessPhoneNumber1, "ApplicationUser");
                this.fieldInfoProvider.SetDataTable(this.othBusinessPhoneNumber1, "APPLICATION_USER");
                this.othBusinessPhoneNumber1.Font = new System.Drawing.Font("Tahoma", 6.75F);
                this.groupBoxEnhancements1.SetHeaderFontColor(this.othBusinessPhoneNumber1, Color.RoyalBlue);
                this.groupBoxEnhancements1.SetHeaderIcon(this.othBusinessPhoneNumber1, null);
                this.groupBoxEnhancements1.SetHeaderLocation(this.othBusinessPhoneNumber1, null);
                this.othBusinessPhoneNumber1.Location = new System.Drawing.Point(0, 0);
                this.othBusinessPhoneNumber1.Margin = new System.Windows.Forms.Padding(0);
                this.othBusinessPhoneNumber1.Name = "othBusinessPhoneNumber1";
                this.fieldInfoProvider.SetRuntimeEnhance(this.othBusinessPhoneNumber1, true);
                this.othBusinessPhoneNumber1.Size = new System.Drawing.Size(521, 118);
                this.othBusinessPhoneNumber1.TabIndex = 0;
                this.othBusinessPhoneNumber1.TabStop = false;
                this.othBusinessPhoneNumber1.Text = "User Information";
                // 
                // panel
                // 
                this.panel.Controls.Add(this.lblUserName);
                this.panel.Controls.Add(this.txtUsername);
                this.panel.Controls.Add(this.lblPassword);
                this.panel.Controls.Add(this.txtPassword);
                this.fieldInfoProvider.SetDataSet(this.panel, "ApplicationUser");
                this.fieldInfoProvider.SetDataTable(this.panel, "RESOURCE_ID");
                this.panel.Location = new System.Drawing.Point(1, 21);
                this.panel.Margin = new System.Windows.Forms.Padding(0);
                this.panel.Name = "panel";
                this.panel.Size = new System.Drawing.Size(515, 50);
                this.panel.TabIndex = 35;
                // 
                // CoreUserVMProfile
                // 
                this.validationiProvider1.errProvider = null;
                this.validationiProvider1.errProviderLeft = null;
                this.infoProvider.ContainerControl = this;
                this.errProvider.ContainerControl = this;
                this.errProviderLeft.ContainerControl = this;
                this.alertProvider.ContainerControl = this;
                this.Controls.Add(this.othBusinessPhoneNumber1);
                this.fieldInfoProvider.SetDataSet(this, "");
                this.fieldInfoProvider.SetDesignComment(this, "Version \'5\' updated by \'designer\' on יום\u00a0שני 26 מאי 2014 at 11:03:12");
                this.fieldInfoProvider.SetDirty(this, false);
                this.Name = "CoreUserVMProfile";
                this.Size = new System.Drawing.Size(692, 386);
                this.othBusinessPhoneNumber1.ResumeLayout(false);
                this.panel.ResumeLayout(false);
                this.panel.PerformLayout();
                this.ResumeLayout(false);
                this.PerformLayout();

		}
		#endregion
	}
}
