/*
 * Grid button for tagging a procedure step with ACR anatomy and pathology codes. Its visibility
 * follows the current user's UI.Misc.ACR authorization, checked on each layout pass. On click it
 * locates the step and its PPSDetail dataset from the linked grid or the parent data window, and
 * refuses restricted users when another person made the existing tag. Otherwise it opens
 * ACRPickerForm preset to the current codes. An OK result marks the parent window as changed and
 * adds, updates or deletes the step's PPS_ACR_CODES row in memory, and the window then reloads
 * whether or not the user confirmed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Login;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
	[
	ToolboxBitmap(typeof(System.Windows.Forms.Button))
	]
	public class ACRCodePickerButton : GridButtonBase
	{
		#region Data elements

		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructors

		public ACRCodePickerButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

        #region Methods

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
        }

        //***************************************************************************
        /// <summary>
        /// Shows or hides the button based on the current user's authorization
        /// </summary>
        /// <param name="levent">event handler</param>
        //***************************************************************************
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // This runs after the base layout, so every layout pass resets Enabled and Visible
            // from the current authorization and overrides any value set elsewhere at run time.
            base.OnLayout(levent);

            //---------------------------------------------------------------------
            //-- we are on the design grid so leave as it was set in the form load event
            //---------------------------------------------------------------------
            if (Velneto.RISr2.r2Common.Utils.DesignTime.Check)
            {
            }
            //---------------------------------------------------------------------
            //-- proihibited from using
            //---------------------------------------------------------------------
            else if (AuthorizationManager.GetAuthLevelCurrentUser("UI.Misc.ACR(View\\User\\System)") == AuthLevelEnum.e_AuthLevelProhibited)
            {
                // Only Prohibited hides the button; Normal and every other level, Restricted
                // included, show it, since restricted users are stopped in OnClick only for tags
                // made by others.
                this.Enabled = false;
                this.Visible = false;
            }
            //---------------------------------------------------------------------
            //-- enough authorization to use the feature
            //---------------------------------------------------------------------
            else if (AuthorizationManager.GetAuthLevelCurrentUser("UI.Misc.ACR(View\\User\\System)") == AuthLevelEnum.e_AuthLevelNormal)
            {
                this.Enabled = true;
                this.Visible = true;
            }
            //---------------------------------------------------------------------
            //-- default enable
            //---------------------------------------------------------------------
            else
            {
                this.Enabled = true;
                this.Visible = true;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Opens the ACR code picker and stores the selection for the current procedure step
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(EventArgs e)
		{
			PPSDetail ds = null;
			ACRPickerForm acrForm = new ACRPickerForm();
			// The parent data window supplies the dataset when no grid is linked, and it receives
			// the change event and the reload at the end.
			DataWindow dParent = ControlHelper.FindParentDataWindow(this);
			decimal? PPSKey = null;
			DialogResult res;

			//----------------------------------------------------------
			//-- get the ACR anatomy data from the selected row
			//----------------------------------------------------------
			if (this.mLinkedDataGrid == null)
			{
				ds = new PPSDetail();
				ds = (PPSDetail)(dParent.GetDataSet(ds.DataSetName));
				// With no linked grid, the first current PPS row of the window's PPSDetail gives
				// the key, which stays null if there is none.
				if (ds.PPS.Select(null, null, DataViewRowState.CurrentRows).Count() > 0)
					PPSKey = (decimal)ds.PPS.Select(null, null, DataViewRowState.CurrentRows)[0][ds.PPS.PPS_KEYColumn.ColumnName];
			}
			else
			{
				CurrencyManager cm = (CurrencyManager)this.mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource];
				// With a linked grid, the current row gives the key and the dataset comes from a
				// DataTable or DataView source; any other source leaves ds null, so nothing is
				// preset or stored.
				if (cm.Count > 0 && cm.Position >= 0 && cm.Current is DataRowView && (cm.Current as DataRowView)["PPS_KEY"] is decimal)
					PPSKey = (decimal)(cm.Current as DataRowView)["PPS_KEY"];
				if (mLinkedDataGrid.DataSource is DataTable)
					ds = ((DataTable)mLinkedDataGrid.DataSource).DataSet as PPSDetail;
				else if (mLinkedDataGrid.DataSource is DataView)
					ds = ((DataView)mLinkedDataGrid.DataSource).Table.DataSet as PPSDetail;
			}
			// Both the dataset and a key are needed to look up the step's existing tag row.
			if (ds != null && PPSKey != null)
			{
				PPSDetail.PPS_ACR_CODESRow[] iac = (PPSDetail.PPS_ACR_CODESRow[])ds.PPS_ACR_CODES.Select(ds.PPS_ACR_CODES.PPS_KEYColumn.ColumnName + " = '" + PPSKey + "'");
				if ((iac.Length != 0))
				{
					// Check for permissions, can this user use this form at all?
					Velneto.RISr2.r2Common.Utils.ConvertResourceIDKeytoPersonKey keySource = new Velneto.RISr2.r2Common.Utils.ConvertResourceIDKeytoPersonKey();
					object UserKey = keySource.Convert(iac[0].ASSIGNED_BY_RESOURCE_ID_KEY);
					// The check applies only when the tag's assigner maps to a decimal person key
					// that differs from the current user; a DBNull or other result lets the edit
					// through.
					if (UserKey != System.DBNull.Value && (UserKey is decimal) && ((decimal)UserKey) != UserContext.getInstance().userPersonKey)
					{
						// Only Restricted is refused, and the return also skips the dialog and the
						// reload.
						if (AuthorizationManager.GetAuthLevelCurrentUser("UI.Misc.ACR(View\\User\\System)") == AuthLevelEnum.e_AuthLevelRestricted)
						{
							MessageBoxCS.Show(GUIIntercept.ApplyTranslation("You do not have permissions to edit the ACR tagging for this study, it was tagged by someone else."));
							acrForm.Dispose();
							return;
						}
					}	
					// Preset cases: anatomy without pathology passes -1 as the pathology, and
					// anatomy with pathology passes both; a row with no anatomy code leaves the
					// form unpreset.
					if ((iac[0].IsACR_ANATOMY_CODE_KEYNull() == false) && (iac[0].IsACR_PATHOLOGY_CODE_KEYNull() == true))
						acrForm.SetSelection(iac[0].ACR_ANATOMY_CODE_KEY, decimal.MinusOne);
					else if ((iac[0].IsACR_ANATOMY_CODE_KEYNull() == false) && (iac[0].IsACR_PATHOLOGY_CODE_KEYNull() == false))
						acrForm.SetSelection(iac[0].ACR_ANATOMY_CODE_KEY, iac[0].ACR_PATHOLOGY_CODE_KEY);
				}
			}
			//----------------------------------------------------------
			//-- do the form stuff
			//----------------------------------------------------------
			res = acrForm.ShowDialog();
			if (res == DialogResult.OK)
			{
				//----------------------------------------------------------
				//-- save the data selected to the dataset in memory
				//----------------------------------------------------------
				decimal anatCodeKey = acrForm.ACRAnatomyCodeKey;
				decimal pathCodeKey = acrForm.ACRPathologyCodeKey;

				//----------------------------------------------------------
				//-- we need to force the save button to be enabled since
				//-- there are some instances where this button is used in
				//-- edit mode and the only apparent "data change" is this
				//-- button so the save button does not get enabled by the 
				//-- datagrid changes checking
				//----------------------------------------------------------
				dParent.FireChangesMadeEvent(this);

				//----------------------------------------------------------
				//-- save the ACR code in the dataset in memory
				//----------------------------------------------------------
				if (ds != null && PPSKey != null)
				{
					// Save table, with -1 meaning none: choosing no anatomy deletes the row when
					// it has no angio code. It changes nothing when there is no row or an angio
					// code is present, so in that case the pathology choice is not stored. Any
					// real anatomy code updates or creates the row.
					PPSDetail.PPS_ACR_CODESRow[] iac = (PPSDetail.PPS_ACR_CODESRow[])ds.PPS_ACR_CODES.Select(ds.PPS_ACR_CODES.PPS_KEYColumn.ColumnName + " = '" + PPSKey + "'", "", DataViewRowState.CurrentRows);
					PPSDetail.PPS_ACR_CODESRow row;
					bool AddNew = false;

					if ((iac.Length != 0) && (anatCodeKey == decimal.MinusOne) && (iac[0].IsACR_ANGIO_CODE_KEYNull() == true))
						iac[0].Delete();
					else if (!((anatCodeKey == decimal.MinusOne) && (iac.Length == 0 || iac[0].IsACR_ANGIO_CODE_KEYNull() == false)))
					{
						// Example: a step tagged anatomy 12 with no pathology and re-picked as
						// anatomy 12 and pathology 3 reuses that row, sets pathology to 3 and
						// makes the current user its assigner.
						if (iac.Length != 0)
							row = iac[0];
						else
						{
							row = ds.PPS_ACR_CODES.NewPPS_ACR_CODESRow();
							AddNew = true;
						}
						if (anatCodeKey != decimal.MinusOne)
							row.ACR_ANATOMY_CODE_KEY = anatCodeKey;
						else
							row.SetACR_ANATOMY_CODE_KEYNull();
						// A pathology of -1 clears the column, so dropping the pathology on an
						// existing row is stored as null.
						if (pathCodeKey != decimal.MinusOne)
							row.ACR_PATHOLOGY_CODE_KEY = pathCodeKey;
						else
							row.SetACR_PATHOLOGY_CODE_KEYNull();
						row.PPS_KEY = PPSKey.Value;
						// Stamping the current user's resource ID means later edits by another
						// user go through the permission check above.
						row.ASSIGNED_BY_RESOURCE_ID_KEY = UserContext.getInstance().resourceID_key;
						if (AddNew)
							ds.PPS_ACR_CODES.AddPPS_ACR_CODESRow(row);
					}
				}
			}
			acrForm.Dispose();
			dParent.LoadData();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Auto generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
        }

		#endregion
	}
}
