/*
 * Grid button that tags a procedure step with an angiography code. On click it finds the step's
 * key and the PPSDetail dataset, either from the linked grid's current row or from the first
 * current PPS row of the parent data window. It then applies the edit permission check, preselects
 * any existing code and opens ACRAngioForm. An OK result marks the window as changed and adds,
 * updates or deletes the step's PPS_ACR_CODES row, changing only the in-memory dataset. The parent
 * window reloads its data after every dialog, whatever the result.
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
	public class ACRAngioPickerButton : GridButtonBase
	{
		#region Data elements

		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructors

		public ACRAngioPickerButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Opens the angio code picker and stores the selection for the current procedure step
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(EventArgs e)
		{
			PPSDetail ds = null;
			ACRAngioForm angioForm = new ACRAngioForm();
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
				// When there are no current PPS rows, the key stays null.
				if (ds.PPS.Select(null, null, DataViewRowState.CurrentRows).Count() > 0)
					PPSKey = (decimal)ds.PPS.Select(null, null, DataViewRowState.CurrentRows)[0][ds.PPS.PPS_KEYColumn.ColumnName];
			}
			else
			{
				CurrencyManager cm = (CurrencyManager)this.mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource];
				// The grid's CurrencyManager gives the row the user has selected, and its source
				// must expose a PPS_KEY column.
				if (cm.Count > 0 && cm.Position >= 0 && cm.Current is DataRowView)
					PPSKey = (decimal)(cm.Current as DataRowView)["PPS_KEY"];
				if (mLinkedDataGrid.DataSource is DataTable)
					ds = ((DataTable)mLinkedDataGrid.DataSource).DataSet as PPSDetail;
				else if (mLinkedDataGrid.DataSource is DataView)
					ds = ((DataView)mLinkedDataGrid.DataSource).Table.DataSet as PPSDetail;
			}
			if (ds != null && PPSKey.HasValue)
			{
				PPSDetail.PPS_ACR_CODESRow[] iac = (PPSDetail.PPS_ACR_CODESRow[])ds.PPS_ACR_CODES.Select(ds.PPS_ACR_CODES.PPS_KEYColumn.ColumnName + " = '" + PPSKey + "'");
				if ((iac.Length != 0))
				{
					// Check for permissions, can this user use this form at all?
					Velneto.RISr2.r2Common.Utils.ConvertResourceIDKeytoPersonKey keySource = new Velneto.RISr2.r2Common.Utils.ConvertResourceIDKeytoPersonKey();
					object UserKey = keySource.Convert(iac[0].ASSIGNED_BY_RESOURCE_ID_KEY);
					// The edit check applies only when the existing tag belongs to a different
					// person; a DBNull or non-decimal result from the conversion skips it.
					if (UserKey != System.DBNull.Value && (UserKey is decimal) && ((decimal)UserKey) != UserContext.getInstance().userPersonKey)
					{
						// Only the Restricted level is refused, and the return skips both the
						// dialog and the reload.
						if (AuthorizationManager.GetAuthLevelCurrentUser("UI.Misc.ACRAngio(View\\User\\System)") == AuthLevelEnum.e_AuthLevelRestricted)
						{
							MessageBoxCS.Show(GUIIntercept.ApplyTranslation("You do not have permissions to edit the ACR tagging for this study, it was tagged by someone else."));
							angioForm.Dispose();
							return;
						}
					}	
					// The form opens on the current angio code if there is one, and otherwise on
					// the step's anatomy code key.
					if (!iac[0].IsACR_ANGIO_CODE_KEYNull())
						angioForm.SetSelection(iac[0].ACR_ANGIO_CODE_KEY);
					else
						angioForm.SetSelection(iac[0].ACR_ANATOMY_CODE_KEY);
				}
			}

			//----------------------------------------------------------
			//-- do the form stuff
			//----------------------------------------------------------
			res = angioForm.ShowDialog();
			if (res == DialogResult.OK)
			{
				//----------------------------------------------------------
				//-- we need to force the save button to be enabled since
				//-- there are some instances where this button is used in
				//-- edit mode and the only apparent "data change" is this
				//-- button so the save button does not get enabled by the 
				//-- datagrid changes checking
				//----------------------------------------------------------
				dParent.FireChangesMadeEvent(this);

				//----------------------------------------------------------
				//-- save the data selected to the dataset in memory
				//----------------------------------------------------------
				decimal angCodeKey = angioForm.AngioCodeKey;
				if (ds != null && PPSKey.HasValue)
				{
					// Decision table, with -1 meaning none: an existing row with no pathology is
					// deleted; none with no row, or with a pathology code present, changes
					// nothing; a real code updates the existing row or creates one. Example:
					// choosing code 4 for a step with no row adds a row with angio 4, that step's
					// key and the current user's resource ID.
					PPSDetail.PPS_ACR_CODESRow[] newRow = (PPSDetail.PPS_ACR_CODESRow[])ds.PPS_ACR_CODES.Select(ds.PPS_ACR_CODES.PPS_KEYColumn.ColumnName + " = '" + PPSKey.Value + "'");
					PPSDetail.PPS_ACR_CODESRow row;
					bool AddNew = false;

					//----------------------------------------------------------
					//-- if the current code is 'none' and the pathology is null
					//-- then remove the anatomy code row since it is useless 
					//-- informtion now
					//----------------------------------------------------------
					if ((newRow.Length != 0) && (angCodeKey == decimal.MinusOne) && newRow[0].IsACR_PATHOLOGY_CODE_KEYNull())
						newRow[0].Delete();
					//-- if the current code is 'none' and the pathology is NOT null
					//-- then leave the existing row untouched
					else if (!((angCodeKey == decimal.MinusOne) && (newRow.Length == 0 || !newRow[0].IsACR_PATHOLOGY_CODE_KEYNull())))
					{
						// An update keeps the row's anatomy and pathology codes and changes only
						// the angio code and the assigner.
						if (newRow.Length != 0)
							row = newRow[0];
						else
						{
							row = ds.PPS_ACR_CODES.NewPPS_ACR_CODESRow();
							AddNew = true;
						}
						if (angCodeKey == decimal.MinusOne)
							row.SetACR_ANGIO_CODE_KEYNull();
						else
							row.ACR_ANGIO_CODE_KEY = angCodeKey;
						row.PPS_KEY = PPSKey.Value;
						// Recording the current user as assigner means later edits by others go
						// through the permission check above.
						row.ASSIGNED_BY_RESOURCE_ID_KEY = UserContext.getInstance().resourceID_key;
						if (AddNew)
							ds.PPS_ACR_CODES.AddPPS_ACR_CODESRow(row);
					}
				}
			}
			angioForm.Dispose();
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
