/*
 * Keeps a flat summary table of scheduled procedure steps in step with an SPSDetail dataset, with
 * one row per SPS joined to its requested procedure, modality, location, status image and resource
 * count. Refresh(DataSet) clears the summary and rebuilds it from the SPS and REQUESTED_PROCEDURE
 * rows. Sync(DataSet) goes the other way: it turns added, modified and deleted summary rows into
 * changes on the SPS, REQUESTED_PROCEDURE, SPS_ITEM and SPS_PERSON_REFERENCE tables. Both
 * unregister this view's event listeners, do their work, accept changes on the summary table, and
 * re-register the listeners in a finally block. Modality type images per SPS code key are composed
 * from lookup tables and kept in a static cache. That cache is thrown away when the user's
 * modality schedule group changes or when either related lookup table reports a newer update time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;

using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.LogWriter;
using log4net;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using UserContext = Velneto.RISr2.r2Common.Utils.UserContext;
using GUIConfiguration = Velneto.RISr2.r2Common.Utils.GUIConfiguration;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet
{
	/// <summary>
	/// This table is custom getting dataset, sync, refresh and delete requests. 
	/// It is used in Scheduling task Child tab
	/// this table controls the creation and deletion of the requested procedure(s) and the sps row. 
	/// Works with IDataView_SPSSummary custom view.
	/// </summary>
	public class TableSPSSummary:DSCustomView
	{

		#region private variables

		/// <summary>
		/// Several of these names are also used in Select filters against the SPS and
		/// REQUESTED_PROCEDURE tables (SPS_ID, SPS_CODE_KEY, REQUESTED_PROCEDURE_ID, RP_CODE_KEY,
		/// series sequence). They must therefore equal the column names that GetEmptyTable takes
		/// from the SPSDetail schema.
		/// </summary>
		public static string ColName_SPS_CODE_KEY = "SPS_CODE_KEY";
		public static string ColName_SPS_SERIES_SEQUENCE_ID = Datastore.DSDetails.SPSDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName;
		public static string ColName_SPS_ID = "SPS_ID";
		public static string ColName_REQUESTED_PROCEDURE_ID = "REQUESTED_PROCEDURE_ID";
		public static string ColName_STUDY_SERIES_KEY = "STUDY_SERIES_KEY";
		public static string ColName_RP_CODE_KEY = "RP_CODE_KEY";
		public static string ColName_PRIORITY_KEY = "PRIORITY_KEY";
		public static string ColName_ModalityType_Image = "MODALITY_TYPE_IMAGE";
		public static string ColName_ModalityDesc = "MODALITY";
		public static string ColName_ModalityKey = "MODALITY_KEY";
		public static string ColName_LocationDesc = "Location";
		public static string ColName_START_DATETIME = "START_DATETIME";
		public static string ColName_DURATION = "DURATION";
		public static string ColName_BOOKINGStatus_Image = "BOOKING_STATUS_IMAGE";
		public static string ColName_RequestOrSeriesDesc = "REQUEST_OR_SERIES_DESCRIPTION";
		public static string ColName_DURATION_MODIFIER = "DURATION_MODIFIER";
		public static string ColName_RESOURCES_COUNT = "Resources";

		/// <summary>
		/// Refresh and Sync find the summary inside the dataset by this name, and
		/// Refresh(DataTable) compares incoming table names against it.
		/// </summary>
		public static string TableName = "SPS_Sumary";

		/// <summary>
		/// One shared logger for the class; GetAssignedResources and the modified-row branch of
		/// Sync write to it.
		/// </summary>
		public static readonly ILog TableSPSSummaryHelperLogger = Lib.LogWriter.LogManager.GetCachedLogger("DataWindowBase.TableSPSSummary");
		#endregion
		#region members
		/// <summary>
		/// Set by Sync whenever a row's priority changes. Refresh uses it as the shown priority for
		/// SPS rows whose PRIORITY_KEY is null and also writes it into those rows. While it is
		/// still DBNull, nothing is copied.
		/// </summary>
		public object mPrevPriorityKey = System.DBNull.Value;
		#endregion
		public override string GetTableName()
		{
			return TableName;
		}

		public override void Sync(DataTable dt)
		{
			// Delegates straight to the base; this class adds nothing for single-table syncs.
			base.Sync(dt); // sync is smart cause it just reset the column and don't affect other columns
		}

		public override void Refresh(DataTable dt)
		{
			// A change to any of these tables needs no rebuild of the summary: person references,
			// multi-resource assignments, every table whose name starts with "SITE_", and
			// SPS_ITEM. Any other table falls through to the base refresh.
			if (dt.TableName == spsDetailDS.SPS_PERSON_REFERENCE.TableName)
			{
				//do nothing
				return;
			}
			else if (dt.TableName == TableMultiResourceAssignments.TableName)
			{
				return;
			}
			else if (dt.TableName.StartsWith("SITE_"))
			{
				return; //skip all site tables
				// just an example of heavy refresh which should be skipped
			}
			else if (dt.TableName == spsDetailDS.SPS_ITEM.TableName)
			{
				// this Table is not changed if SPS_ITEM table changed (TextMemo is changed)
				return;
			}

			base.Refresh(dt);
		}

		public override string GetDataSetName()
		{
			return spsDetailDS.DataSetName;
		}

		/// <summary>
		/// The column order here matters, because Refresh fills rows with LoadDataRow, which
		/// assigns its 17 values by position in exactly this order. SPS_ID is the primary key, so a
		/// LoadDataRow with an existing SPS_ID updates that row instead of adding a second one.
		/// </summary>
		public override DataTable GetEmptyTable()
		{
			DataTable dt = new DataTable();
			// Tags the table with its owning dataset's name under the "DS" key.
			dt.ExtendedProperties.Add("DS", this.GetDataSetName());
			dt.PrimaryKey = new DataColumn[] { dt.Columns.Add(spsDetailDS.SPS.SPS_IDColumn.ColumnName, typeof(decimal)) };
			dt.Columns.Add(spsDetailDS.SPS.SPS_CODE_KEYColumn.ColumnName, typeof(decimal));
			dt.Columns.Add(spsDetailDS.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName, typeof(decimal));
			dt.Columns.Add(spsDetailDS.REQUESTED_PROCEDURE.RP_CODE_KEYColumn.ColumnName, typeof(decimal));
			dt.Columns.Add(spsDetailDS.REQUESTED_PROCEDURE.STUDY_SERIES_KEYColumn.ColumnName, typeof(decimal));
			dt.Columns.Add(spsDetailDS.SPS.PRIORITY_KEYColumn.ColumnName, typeof(decimal));
			dt.Columns.Add(ColName_ModalityType_Image, typeof(byte[]));
			dt.Columns.Add(ColName_ModalityDesc, typeof(string));
			dt.Columns.Add(ColName_ModalityKey, typeof(decimal));
			dt.Columns.Add(ColName_LocationDesc, typeof(string));
			// A null start time is held as an empty DateTimeObj rather than DBNull; both Refresh
			// and Sync check IsNull on it.
			dt.Columns.Add(ColName_START_DATETIME, typeof(DateTimeObj));
			// Duration is kept as display text. Sync parses it back with decimal.Parse, and an
			// empty string means no duration.
			dt.Columns.Add(spsDetailDS.SPS.DURATIONColumn.ColumnName, typeof(string));
			dt.Columns.Add(ColName_BOOKINGStatus_Image, typeof(byte[]));
			dt.Columns.Add(ColName_SPS_SERIES_SEQUENCE_ID, typeof(decimal));
			dt.Columns.Add(ColName_RequestOrSeriesDesc, typeof(string));
			dt.Columns.Add(ColName_DURATION_MODIFIER, typeof(decimal));
			dt.Columns.Add(ColName_RESOURCES_COUNT, typeof(string));
			dt.TableName = TableName;
			return dt;
		}

		public override void Refresh(DataSet ds)
		{
			// The lookup tables must be loaded before the loop below, because the image, modality
			// description and location helpers all read ProcedureCodePickerCtr's lookup data.
			ProcedureCodePickerCtr.LookupTables_Load();

			SPSDetail spsDetail = (SPSDetail)ds;
			spsDetail.SPS_ITEM.UpdateRow(null);

			// Listeners are removed before the table is cleared and rebuilt so the rebuild does
			// not fire change events back into the order data; they are re-registered after
			// AcceptChanges, or when the rebuild throws.
			EventHelper.UnRegisterAllEvents(this);
			try
			{
			// Rows are loaded with acceptChanges false and accepted all at once further down. As a
			// result, every rebuilt row is Unchanged, and a Sync straight after a Refresh only
			// recomputes resource counts.
			ds.Tables[TableName].Clear();
			foreach (SPSDetail.SPSRow spsRow in spsDetail.SPS)
			{
				// Deleted SPS rows are skipped, since their current values can no longer be read.
				if (spsRow.RowState == DataRowState.Deleted)
					continue;

				decimal sps_CODE_KEY = spsRow.SPS_CODE_KEY;
				decimal sps_ID = spsRow.SPS_ID;
				byte[] modalityImage = null;

				// A summary row is produced only when this lookup finds the SPS row and its
				// REQUESTED_PROCEDURE row is found as well. Otherwise the SPS is simply left out
				// of the summary.
				SPSDetail.SPSRow actualSPSRow = spsDetail.SPS.FindBySPS_ID(sps_ID);
				if (actualSPSRow != null)
				{
					decimal requested_Procedure_CODE_KEY = actualSPSRow.SPS_CODE_KEY;
					modalityImage = this.getModalityTypeImagesForSpsCodeKey(requested_Procedure_CODE_KEY);

					// The row's own priority wins. When it is null, the last priority chosen in
					// Sync is shown and also stored on the SPS. For example, after the user picks
					// priority 3, a new SPS without a priority shows 3 and gets PRIORITY_KEY = 3.
					object priority = this.mPrevPriorityKey;
					if (actualSPSRow.IsPRIORITY_KEYNull() == false)
					{
						priority = actualSPSRow.PRIORITY_KEY;
					}
					else
					{
						if (this.mPrevPriorityKey != System.DBNull.Value)
						{
							actualSPSRow.PRIORITY_KEY = System.Convert.ToDecimal(this.mPrevPriorityKey);
						}
					}
					//---
					decimal requestedProcedureID = actualSPSRow.REQUESTED_PROCEDURE_ID;
					//----
					string modalityDesc = "";
					string locationDesc = "";
					object modalityKey = System.DBNull.Value;
					byte[] statusImage = null;
					// An SPS with a modality gets its description, a location from the
					// organization structure and the green status image. Without a modality it
					// gets the red image and empty description and location.
					if (actualSPSRow.IsMODALITY_KEYNull() == false)
					{
						modalityKey = actualSPSRow.MODALITY_KEY;
						modalityDesc = GetModalityDesc(actualSPSRow.MODALITY_KEY);
						statusImage = TypeHelper.ImageToBytes(Properties.Resources.green);
						OrganizationStructure ds2 = new OrganizationStructure();
						ds2 = (OrganizationStructure)RISDataStore.getInstance().getLookupTable(ds2.DataSetName);
						// The modality's ORG_STRUCTURE_KEY is what gets looked up in the
						// organization structure to supply the location text.
						decimal ModalityDesc = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(actualSPSRow.MODALITY_KEY).ORG_STRUCTURE_KEY;
						OrganizationStructure.ORG_STRUCTURERow org_row = ds2.ORG_STRUCTURE.FindByORG_STRUCTURE_KEY(ModalityDesc);
						if (org_row.DESCRIPTION != null)
						{
							locationDesc = org_row.DESCRIPTION;
						}
					}
					else
					{
						statusImage = TypeHelper.ImageToBytes(Properties.Resources.red);
					}

					DateTimeObj startTime = new DateTimeObj();
					object sps_ssID = System.DBNull.Value;
					if (!actualSPSRow.IsSTART_DATETIMENull())
					{
						startTime = new DateTimeObj(actualSPSRow.START_DATETIME);
					}


					if (!actualSPSRow.IsSERIES_SEQUENCE_IDNull())
					{
						sps_ssID = actualSPSRow.SERIES_SEQUENCE_ID;
					}


					// The "#" format drops decimals by rounding and prints zero as empty text. For
					// example, 45 gives "45", 2.5 gives "3", and 0 gives "", which Sync then reads
					// back as no duration.
					string dura = "";
					if (!actualSPSRow.IsDURATIONNull())
					{
						dura = (actualSPSRow.DURATION).ToString("#");
					}

					decimal dura_mod = 0;
					if (!actualSPSRow.IsDURATION_MODIFIERNull())
					{
						dura_mod = actualSPSRow.DURATION_MODIFIER;
					}

					// "0/0" is shown when the dataset has no resource assignment table; otherwise
					// the count is computed from that table.
					string resourcesCount = "0/0";
					if (spsDetail.Tables.Contains(TableMultiResourceAssignments.TableName))
					{
						resourcesCount = GetAssignedResources(spsDetail, sps_ID);
					}
					//----
					SPSDetail.REQUESTED_PROCEDURERow rpRow = spsDetail.REQUESTED_PROCEDURE.FindByREQUESTED_PROCEDURE_ID(requestedProcedureID);
					// When the requested procedure has no study series key, DBNull goes into the
					// series column. The description column starts as "" and is filled in by
					// UpdateRequestOrSeriesDesc.
					if (rpRow != null)
					{
						decimal rp_CODE_KEY = rpRow.RP_CODE_KEY;
						if (!rpRow.IsSTUDY_SERIES_KEYNull())
						{
							decimal series_KEY = rpRow.STUDY_SERIES_KEY;
							// important -- the parameters must match the DS table layout
							DataRow dr = ds.Tables[TableName].LoadDataRow(new object[]{sps_ID, sps_CODE_KEY, requestedProcedureID, rp_CODE_KEY, series_KEY, priority, modalityImage,
						modalityDesc, modalityKey, locationDesc, startTime, dura, statusImage, sps_ssID, "", dura_mod, resourcesCount
             				}, false);
							UpdateRequestOrSeriesDesc(dr);
						}
						else
						{
							DataRow dr = ds.Tables[TableName].LoadDataRow(new object[]{sps_ID, sps_CODE_KEY, requestedProcedureID, rp_CODE_KEY, System.DBNull.Value ,priority, modalityImage,
						modalityDesc, modalityKey, locationDesc, startTime, dura, statusImage, sps_ssID, "", dura_mod, resourcesCount}, false);
							UpdateRequestOrSeriesDesc(dr);
						}
					}
				}
			}
			ds.Tables[TableName].AcceptChanges();
			}
			finally
			{
				// Runs even when the rebuild throws, so the view keeps listening for later
				// changes.
				base.RegisterListners(ds);
			}
		}
		/// <summary>
		/// modalityTypeKey is set before any early return, so callers always learn the type even
		/// when no image comes back. The result is null for a modality whose ACTIVE or
		/// ALLOW_SCHEDULING is "N", or whose CLOSE_DATE is already past. It is also null when the
		/// type has no image or the bytes fail to decode, because the decode exception is
		/// swallowed.
		/// </summary>
		private System.Drawing.Image getModalityTypeImagesForModalityKey(decimal p, out decimal modalityTypeKey)
		{
			Datastore.WebReference.ModalityType ds = new Datastore.WebReference.ModalityType();
			ds = (Datastore.WebReference.ModalityType)RISDataStore.getInstance().getLookupTable(ds.DataSetName);

			ProcedureCodePickerCtr.LookupTables_Load();

			Datastore.WebReference.Modality.MODALITYRow modality = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(p);
			modalityTypeKey = modality.MODALITY_TYPE_KEY;

			if ((modality.ACTIVE == "N" || modality.ALLOW_SCHEDULING == "N") || // skip inactive modalities or ones that don't allow scheduling
				(modality.IsCLOSE_DATENull() == false && modality.CLOSE_DATE.CompareTo(DateTime.Now) < 0))// not in close modalities phase
			{
				return null;
			}
			else
			{
				Datastore.WebReference.ModalityType.MODALITY_TYPERow modalityRow = ds.MODALITY_TYPE.FindByMODALITY_TYPE_KEY(modalityTypeKey);
				if (modalityRow.IsIMAGENull() == false)
				{
					byte[] byteImage = modalityRow.IMAGE;
					MemoryStream memoryStream = new MemoryStream(byteImage.Length);
					memoryStream.Write(byteImage, 0, byteImage.Length);
					memoryStream.Seek(0, SeekOrigin.Begin);
					try
					{
						Image gfxImage = new Bitmap(memoryStream);
						Image original = gfxImage;
						// The caller owns the returned clone; the bitmap decoded from the stream
						// is disposed here.
						gfxImage = (Image)gfxImage.Clone(); // i clone cause otherwise in future if I tried to get the same picture I have AV exception
						original.Dispose();
						return gfxImage;
					}
					catch { }
					finally
					{
					}
				}
				return null;
			}
		}

		// Images are considered when populating SPS Summary tab at the bottom of schedulling task.
		private static Dictionary<decimal, Image> imageBySPSCodeKey = new Dictionary<decimal, Image>();
		/// <summary>
		/// This instance is used only for its table and column names; no data is read from it.
		/// </summary>
		private static SPSDetail spsDetailDS = new SPSDetail();
		/// <summary>
		/// Both stamps start at MinValue and are compared on every call; a difference in either one
		/// empties the whole cache.
		/// </summary>
		private static DateTime mDtLastRelLookupTableChange = DateTime.MinValue;
		private static System.Decimal mUsersPrevUserGroup = decimal.MinValue;
		/// <summary>
		/// Returns the combined modality type image for an SPS code as JPEG bytes, or null. The
		/// image is built from the MODALITY_SCHEDULE rows that match both the user's schedule group
		/// and the code.
		/// </summary>
		private byte[] getModalityTypeImagesForSpsCodeKey(decimal spsCode)
		{
			decimal roleGroupKey = UserContext.getInstance().ModalityScheduleGroupKey;

			DateTime dtLatestChange = GetRelLookupTableLatestChange();
			if (TableSPSSummary.mUsersPrevUserGroup != roleGroupKey ||
				TableSPSSummary.mDtLastRelLookupTableChange != dtLatestChange)
			{				// If prev user role group != to current user role group we need to destroy our image cache
				// because we don't know if the image is for the spscode selected
				// or is not
				foreach (Image image in imageBySPSCodeKey.Values)
				{
					if (image != null)
					{
						image.Dispose();

					}

				}
				imageBySPSCodeKey = new Dictionary<decimal, Image>();
				TableSPSSummary.mDtLastRelLookupTableChange = dtLatestChange;
				TableSPSSummary.mUsersPrevUserGroup = roleGroupKey;
			}

			if (!imageBySPSCodeKey.ContainsKey(spsCode))
			{
				Image image = null;

				// decimal.MinValue means the user has no schedule group; the code is then cached
				// with a null image.
				if (roleGroupKey != decimal.MinValue)
				{
					ProcedureCodePickerCtr.LookupTables_Load();

					ModalityScheduleGroup rlg = ProcedureCodePickerCtr.mModalityScheduleGroup;

					List<decimal> uniqueMod = new List<decimal>();
					System.Decimal tempRoleKey = roleGroupKey;
					// The filter is built as text from decimal values, for example
					// "MODALITY_SCHEDULE_GROUP_KEY = 5 and SPS_CODE_KEY = 12".
					ModalityScheduleGroup.MODALITY_SCHEDULERow[] modalityScheduleRows = (ModalityScheduleGroup.MODALITY_SCHEDULERow[])rlg.MODALITY_SCHEDULE.Select(
						rlg.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn + " = " + tempRoleKey + " and " +
						rlg.MODALITY_SCHEDULE.SPS_CODE_KEYColumn + " = " + spsCode);
					foreach (ModalityScheduleGroup.MODALITY_SCHEDULERow modalityScheduleRow in modalityScheduleRows)
					{
						if (modalityScheduleRow.RowState == DataRowState.Detached)
							continue;

						decimal modalityTypeKey ;
						Image modTypeImage = getModalityTypeImagesForModalityKey((decimal)modalityScheduleRow[rlg.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName],out modalityTypeKey);
						// Only the first modality seen for each modality type is used. Modalities
						// A (CT), B (CT) and C (MR) produce the CT image followed by the MR image.
						// A type whose first modality returned no image is still marked as seen.
						if (!uniqueMod.Contains(modalityTypeKey))
						{
							if (modTypeImage != null)
							{
								if (image == null)
								{
									image = modTypeImage;
								}
								else
								{
									// The new images are placed side by side. The width is the sum
									// of both widths and the height is that of the image so far,
									// with the new image drawn scaled to that height. For example,
									// 16x16 plus 20x24 gives 36x16, with the second image squeezed
									// to 20x16 at x=16. Both source images are disposed after
									// drawing.
									Bitmap bitmap = new Bitmap(image.Width + modTypeImage.Width, image.Height);
									Graphics graphics = Graphics.FromImage((Image)bitmap);
									graphics.DrawImage(image, 0, 0, image.Width, image.Height);
									graphics.DrawImage(modTypeImage, image.Width, 0, modTypeImage.Width, image.Height);
									graphics.Dispose();
									image.Dispose();
									modTypeImage.Dispose();
									image = (Image)bitmap;
								}
							}
							uniqueMod.Add(modalityTypeKey);
						}
					}
				}

				imageBySPSCodeKey[spsCode] = image;
			}
			// The cached Image stays in the cache; each call re-encodes it to JPEG into a new byte
			// array.
			Image gfxImage = imageBySPSCodeKey[spsCode];
			if (gfxImage != null)
			{
				System.IO.MemoryStream mStream = new System.IO.MemoryStream();
				try
				{
					gfxImage.Save(mStream, System.Drawing.Imaging.ImageFormat.Jpeg);
					return mStream.ToArray();
				}
				catch
				{
					throw;
				}
				finally
				{
					mStream.Close();
					mStream.Dispose();
				}
			}

			return null;
		}
		/// <summary>
		/// Returns the later of the last-update times of the modality type and modality schedule
		/// group lookups; a newer update to either one invalidates the image cache.
		/// </summary>
		private DateTime GetRelLookupTableLatestChange()
		{
			DateTime dtLatestChangeOnModality = RISDataStore.getInstance().getLookupTableLastUpdated(Datastore.DSDetails.ModalityType.DataSetName);
			DateTime dtLatestChangeOnModSchGrp = RISDataStore.getInstance().getLookupTableLastUpdated(Datastore.DSDetails.ModalityScheduleGroup.DataSetName);

			return DateSpan.Max(dtLatestChangeOnModality, dtLatestChangeOnModSchGrp);
		}

		/// <summary>
		/// Each summary row is handled by its RowState. Unchanged rows only get a fresh resource
		/// count. Deleted rows cascade into the order data. Added rows create or reuse an SPS and a
		/// requested procedure. Modified rows copy the fields that changed from their Original
		/// values.
		/// </summary>
		public override void Sync(DataSet ds)
		{
			SPSDetail spsDetail = (SPSDetail)ds;
			EventHelper.UnRegisterAllEvents(this);
			#region TryBlock
			try
			{
				foreach (DataRow dr in ds.Tables[TableName].Rows)
				{
					if (dr.RowState == DataRowState.Unchanged)
					{
						if (ds.Tables.Contains(TableMultiResourceAssignments.TableName))
						{
							// The static suspend flag is raised around the count, so the
							// assignment table does not run its own refresh while it is being
							// read.
							TableMultiResourceAssignments.SuspendRefreshOperations = true;

							string resourcesCount = GetAssignedResources(spsDetail, (decimal)dr[ColName_SPS_ID]);
							dr[ColName_RESOURCES_COUNT] = resourcesCount;

							TableMultiResourceAssignments.SuspendRefreshOperations = false;
						}
						continue;// update sps.references and more
					}

					if (dr.RowState == DataRowState.Deleted)
					{
						// A deleted row can only be read through its Original version.
						decimal deletedSpsPk_ID = (decimal)dr[TableSPSSummary.ColName_SPS_ID, DataRowVersion.Original];
						SPSDetail.SPSRow spsRow = spsDetail.SPS.FindBySPS_ID(deletedSpsPk_ID);
						// on delete record - there is no need to make anything except of stopping the deletion temporarily and then allowing it
						decimal requestedProcedureID = spsRow.REQUESTED_PROCEDURE_ID;

						// The deletion order is: person references, then SPS items, then the SPS
						// row, then the requested procedure if it has no SPS left.
						DataRow[] spsReferenceRows = spsDetail.SPS_PERSON_REFERENCE.Select(spsDetail.SPS_PERSON_REFERENCE.SPS_IDColumn.ColumnName + " = " + deletedSpsPk_ID);
						foreach (DataRow row in spsReferenceRows)
						{
							TableMultiResourceAssignments.SuspendRefreshOperations = true;

							try
							{
								row.Delete();
							}
							finally
							{
								TableMultiResourceAssignments.SuspendRefreshOperations = false;
							}

						}

						// The loop walks backwards because deleting an Added row removes it from
						// the collection, and going backwards keeps the remaining indices valid.
						// Items are matched against DeleteButton.SelectedDeletedSPS_ID.
						for (int i = spsDetail.SPS_ITEM.Count - 1; i >= 0; i--)
						{
							SPSDetail.SPS_ITEMRow spsItemRow = spsDetail.SPS_ITEM[i];
							if (spsItemRow.RowState == DataRowState.Deleted)
								continue;

							if (spsItemRow.SPS_ID == DeleteButton.SelectedDeletedSPS_ID)
							{
								spsItemRow.Delete();
							}
						}
						spsRow.Delete();
						// Select skips deleted rows, so after spsRow.Delete() an empty result
						// means this requested procedure has no SPS left. Only in that case is the
						// procedure row deleted.
						if (spsDetail.SPS.Select(TableSPSSummary.ColName_REQUESTED_PROCEDURE_ID + " = " + requestedProcedureID).Length == 0)
						{
							SPSDetail.REQUESTED_PROCEDURERow requestedRow = spsDetail.REQUESTED_PROCEDURE.FindByREQUESTED_PROCEDURE_ID(requestedProcedureID);
							requestedRow.Delete();
						}
						continue;// update sps.references and more
					}
					if (dr.RowState == DataRowState.Added)
					{
						// An added row needs both an RP code key and an SPS code key; without them
						// the whole Sync is aborted.
						if (dr[TableSPSSummary.ColName_RP_CODE_KEY] == System.DBNull.Value || dr[TableSPSSummary.ColName_SPS_CODE_KEY] == System.DBNull.Value)
							throw (new Exception("Can't create SPS Summary Row with nulll RP_CODE, SPS_CODE or Procedure_Code"));

						DataRow[] existingSpsRows = null;
						// An existing SPS is matched on the same SPS code key and the same series
						// sequence id. "is null" is needed because "= null" never matches in a
						// DataTable filter. When a match is found, the summary row takes that
						// SPS_ID and nothing new is created.
						if(dr.IsNull(ColName_SPS_SERIES_SEQUENCE_ID))
						{
							existingSpsRows = spsDetail.SPS.Select(
								ColName_SPS_CODE_KEY + " = " + dr[ColName_SPS_CODE_KEY] + " and " +
								ColName_SPS_SERIES_SEQUENCE_ID + " is null");

						}else
						{
							existingSpsRows = spsDetail.SPS.Select(
								ColName_SPS_CODE_KEY + " = " + dr[ColName_SPS_CODE_KEY] + " and " +
								ColName_SPS_SERIES_SEQUENCE_ID + " = " + dr[ColName_SPS_SERIES_SEQUENCE_ID]);
						}
						if( existingSpsRows.Length ==0)
						{

							// A requested procedure with the same RP code key is reused. Otherwise
							// a new one is created from the row's RP code and study series key,
							// and its id is copied back into the summary row.
							DataRow[] existingRpRows = spsDetail.REQUESTED_PROCEDURE.Select(TableSPSSummary.ColName_RP_CODE_KEY + " = " + dr[ColName_RP_CODE_KEY]);
							if (existingRpRows.Length == 0)
							{
								SPSDetail.REQUESTED_PROCEDURERow newRp = spsDetail.REQUESTED_PROCEDURE.NewREQUESTED_PROCEDURERow();
								newRp.RP_CODE_KEY = ((decimal)dr[TableSPSSummary.ColName_RP_CODE_KEY]);
								newRp.STUDY_SERIES_KEY = ((decimal)dr[TableSPSSummary.ColName_STUDY_SERIES_KEY]);
								spsDetail.REQUESTED_PROCEDURE.AddREQUESTED_PROCEDURERow(newRp);
								dr[TableSPSSummary.ColName_REQUESTED_PROCEDURE_ID] = newRp.REQUESTED_PROCEDURE_ID;
							}
							else
							{
								dr[TableSPSSummary.ColName_REQUESTED_PROCEDURE_ID] = existingRpRows[0][TableSPSSummary.ColName_REQUESTED_PROCEDURE_ID];
							}
							SPSDetail.SPSRow newSPS = spsDetail.SPS.NewSPSRow();
							newSPS.SCHEDULED_BY_RESOURCE_ID_KEY = UserContext.getInstance().resourceID_key;
							newSPS.SPS_CODE_KEY = (decimal)dr[TableSPSSummary.ColName_SPS_CODE_KEY];
							newSPS.REQUESTED_PROCEDURE_ID = (decimal)dr[TableSPSSummary.ColName_REQUESTED_PROCEDURE_ID];
							newSPS.DURATION_MODIFIER = (decimal)dr[TableSPSSummary.ColName_DURATION_MODIFIER];
							//---
							DateTimeObj sPSDatetime = (DateTimeObj)dr[TableSPSSummary.ColName_START_DATETIME];
							if (sPSDatetime.IsNull)
								newSPS.SetSTART_DATETIMENull();
							else
							{
								System.DateTime temp1 = sPSDatetime.Date;
								newSPS.START_DATETIME = temp1;
								// For SPS rows with a negative id, the start time is also stored
								// in START_DATETIME_ORIGINAL.
								if (newSPS.SPS_ID < 0)
								{
									newSPS["START_DATETIME_ORIGINAL"] = newSPS.START_DATETIME;
								}
							}
							if (dr.IsNull(TableSPSSummary.ColName_SPS_SERIES_SEQUENCE_ID) == false)
							{
								newSPS.SERIES_SEQUENCE_ID = (decimal)dr[TableSPSSummary.ColName_SPS_SERIES_SEQUENCE_ID];
							}
							// Empty duration text leaves DURATION null; otherwise text such as
							// "45" is parsed to 45.
							if (dr.IsNull(TableSPSSummary.ColName_DURATION) == false &&
								dr[TableSPSSummary.ColName_DURATION].ToString().Length > 0)
							{
								newSPS.DURATION = decimal.Parse(dr[TableSPSSummary.ColName_DURATION].ToString());
							}
							//---
							if (dr.IsNull(TableSPSSummary.ColName_ModalityKey) == false)
							{
								newSPS.MODALITY_KEY = (decimal)dr[TableSPSSummary.ColName_ModalityKey];
								dr[TableSPSSummary.ColName_ModalityDesc] = GetModalityDesc(newSPS.MODALITY_KEY);
								dr[TableSPSSummary.ColName_LocationDesc] = GetModalityLocationDesc(newSPS.MODALITY_KEY);
							}
							this.UpdateRequestOrSeriesDesc(dr);

							// The SPS row is added only after all its fields are set. Its SPS_ID
							// is then written into the summary row, which changes that row's
							// primary key.
							spsDetail.SPS.AddSPSRow(newSPS);
							dr[TableSPSSummary.ColName_SPS_ID] = newSPS.SPS_ID;

						}
						else
						{
							dr[TableSPSSummary.ColName_SPS_ID] = existingSpsRows[0][TableSPSSummary.ColName_SPS_ID];
						}
						//load resource assignments rows - with sps_id=-1
						if (GUIConfiguration.getInstance().UseStudyResourcePriorities)
						{
							if (dr[TableSPSSummary.ColName_ModalityKey] != DBNull.Value)
							{
								TableMultiResourceAssignments.UpdateResourcePriorities(spsDetail);
							}
						}
					}
					else
					{
						//row is Modified update sps.references and more
						try
						{
							SPSDetail.SPSRow spsRow = spsDetail.SPS.FindBySPS_ID((decimal)dr[TableSPSSummary.ColName_SPS_ID]);
							// Requested procedure fields are updated before the spsRow null check,
							// so a change to the RP code or the series still reaches
							// REQUESTED_PROCEDURE when no SPS row is found.
							if (dr[TableSPSSummary.ColName_RP_CODE_KEY].Equals(dr[TableSPSSummary.ColName_RP_CODE_KEY, DataRowVersion.Original]) == false)
							{
								spsDetail.REQUESTED_PROCEDURE.FindByREQUESTED_PROCEDURE_ID(
									(decimal)dr[TableSPSSummary.ColName_REQUESTED_PROCEDURE_ID]).RP_CODE_KEY = (decimal)dr[TableSPSSummary.ColName_RP_CODE_KEY];
								this.UpdateRequestOrSeriesDesc(dr);
							}
							if (dr[TableSPSSummary.ColName_STUDY_SERIES_KEY].Equals(dr[TableSPSSummary.ColName_STUDY_SERIES_KEY, DataRowVersion.Original]) == false)
							{
								spsDetail.REQUESTED_PROCEDURE.FindByREQUESTED_PROCEDURE_ID(
									(decimal)dr[TableSPSSummary.ColName_REQUESTED_PROCEDURE_ID]).STUDY_SERIES_KEY = (decimal)dr[TableSPSSummary.ColName_STUDY_SERIES_KEY];
								this.UpdateRequestOrSeriesDesc(dr);
							}
							//---
							if (spsRow == null)
								//sps row is not set
								continue;
							//---
							if (dr[TableSPSSummary.ColName_SPS_CODE_KEY].Equals(dr[TableSPSSummary.ColName_SPS_CODE_KEY, DataRowVersion.Original]) == false)
							{
								spsRow.SPS_CODE_KEY = (decimal)dr[TableSPSSummary.ColName_SPS_CODE_KEY];
							}
							// A null series sequence id in the summary always clears the SPS
							// value. A non-null one is written when it was null originally or
							// differs from the original.
							if (dr.IsNull(ColName_SPS_SERIES_SEQUENCE_ID))
							{
								spsRow.SetSERIES_SEQUENCE_IDNull();
							}
							else if (dr.IsNull(dr.Table.Columns[ColName_SPS_SERIES_SEQUENCE_ID], DataRowVersion.Original) ||
								dr[TableSPSSummary.ColName_SPS_SERIES_SEQUENCE_ID].Equals(dr[TableSPSSummary.ColName_SPS_SERIES_SEQUENCE_ID, DataRowVersion.Original]) == false)
							{
								spsRow.SERIES_SEQUENCE_ID = (decimal)dr[TableSPSSummary.ColName_SPS_SERIES_SEQUENCE_ID];
							}
							if ((spsRow.IsDURATIONNull() == false || dr.IsNull(ColName_DURATION)) == false ||
								dr[ColName_DURATION].Equals(spsRow.DURATION) == false)
							{
								// Empty text clears DURATION; otherwise the text is parsed, for
								// example "30" to 30.
								if (dr[TableSPSSummary.ColName_DURATION].ToString().Length > 0)
								{
									spsRow.DURATION = decimal.Parse(dr[TableSPSSummary.ColName_DURATION].ToString());
								}
								else
									spsRow.SetDURATIONNull();

							}
							if (dr[TableSPSSummary.ColName_DURATION_MODIFIER].Equals(
								dr[TableSPSSummary.ColName_DURATION_MODIFIER, DataRowVersion.Original]) == false)
							{
								spsRow.DURATION_MODIFIER = (decimal)dr[TableSPSSummary.ColName_DURATION_MODIFIER];
							}
							// special row handling - cause one wanted it...
							if (dr[TableSPSSummary.ColName_ModalityKey].Equals(
								dr[TableSPSSummary.ColName_ModalityKey, DataRowVersion.Original]) == false)
							{
								spsRow[spsDetail.SPS.MODALITY_KEYColumn.ColumnName] = dr[TableSPSSummary.ColName_ModalityKey];
								// update other columns , I do this and not with the dataSource 
								// cause I don't want this columns to be part of the DS ro they won't be sent when xml is transfered
								if (dr[TableSPSSummary.ColName_ModalityKey] != DBNull.Value)
								{
									dr[TableSPSSummary.ColName_ModalityDesc] = GetModalityDesc((decimal)dr[TableSPSSummary.ColName_ModalityKey]);
									dr[TableSPSSummary.ColName_LocationDesc] = GetModalityLocationDesc((decimal)dr[TableSPSSummary.ColName_ModalityKey]);
								}
								else
								{
									dr[TableSPSSummary.ColName_ModalityDesc] = "";
									dr[TableSPSSummary.ColName_LocationDesc] = "";

								}

							}
							// The start time is written when it differs from its original value,
							// when the SPS has no start time, or when it differs from the SPS
							// value. The summary's value therefore always wins.
							if (dr[TableSPSSummary.ColName_START_DATETIME].Equals(
								dr[TableSPSSummary.ColName_START_DATETIME, DataRowVersion.Original]) == false ||
									(spsRow != null && spsRow.IsSTART_DATETIMENull()) ||
									(spsRow != null && dr[TableSPSSummary.ColName_START_DATETIME].Equals(spsRow.START_DATETIME) == false))
							{
								DateTimeObj sPSDateTime = (DateTimeObj)dr[TableSPSSummary.ColName_START_DATETIME];
								if (sPSDateTime.IsNull)
									spsRow.SetSTART_DATETIMENull();
								else
								{
									System.DateTime SPSSTART_DATETIME_alias = sPSDateTime.Date;
									spsRow.START_DATETIME = SPSSTART_DATETIME_alias;
									if (spsRow.SPS_ID < 0)
									{
										spsRow.START_DATETIME_ORIGINAL = spsRow.START_DATETIME;
									}
								}
							}
							// A new priority is applied to every non-deleted SPS and every
							// non-deleted summary row, and it is remembered for Refresh. Changing
							// one row to priority 2 therefore sets all steps of the order to 2.
							if (dr[TableSPSSummary.ColName_PRIORITY_KEY].Equals(
								dr[TableSPSSummary.ColName_PRIORITY_KEY, DataRowVersion.Original]) == false)
							{

								// this is done so if we change the 'duration' or something else that is not 
								// include in the DS - we will not reset all SPS and SPS_IETMS priorities
								this.mPrevPriorityKey = dr[TableSPSSummary.ColName_PRIORITY_KEY];
								foreach (SPSDetail.SPSRow aSpsRow in spsDetail.SPS.Rows)
								{
									if (aSpsRow.RowState != DataRowState.Deleted)
									{
										aSpsRow.PRIORITY_KEY = (decimal)dr[TableSPSSummary.ColName_PRIORITY_KEY];
									}
								}
								foreach (DataRow drSPS_itemPriority in dr.Table.Rows)
								{
									if (drSPS_itemPriority.RowState == DataRowState.Deleted)
										continue;

									drSPS_itemPriority[TableSPSSummary.ColName_PRIORITY_KEY] = dr[TableSPSSummary.ColName_PRIORITY_KEY];
								}
							}
							//refresht resource assignments.priority
							if (GUIConfiguration.getInstance().UseStudyResourcePriorities)
							{
								if (dr[TableSPSSummary.ColName_ModalityKey] != DBNull.Value &&
									dr[TableSPSSummary.ColName_ModalityKey].Equals(dr[TableSPSSummary.ColName_ModalityKey, DataRowVersion.Original]) == false)
								{
									TableMultiResourceAssignments.UpdateResourcePriorities(spsDetail);
								}
							}
						}
						catch (Exception ex)
						{
							// The error is logged and rethrown; listeners are still re-registered
							// in the finally block.
							if (TableSPSSummary.TableSPSSummaryHelperLogger.IsErrorEnabled) TableSPSSummary.TableSPSSummaryHelperLogger.Error("TableSPSSummary Sync unexpected error", ex);
							throw;
						}

					}
				}
				// Accepting changes resets the summary rows to Unchanged and removes the deleted
				// ones, so the next Sync does not replay them.
				if (ds.HasChanges())
				{
					ds.Tables[TableName].AcceptChanges();
				}
				#endregion TryBlock
			}
			finally
			{
				base.RegisterListners(ds);
			}
		}

		/// <summary>
		/// Fills in the description column. When the row has a positive study series key and a
		/// series sequence id, the series description is used with " (Series)" appended, for
		/// example "Knee (Series)". Otherwise the RP code description is used when an RP code is
		/// set. If neither applies, the text stays "".
		/// </summary>
		private void UpdateRequestOrSeriesDesc(DataRow dr)
		{
			dr[TableSPSSummary.ColName_RequestOrSeriesDesc] = "";

			if (!dr.IsNull(ColName_STUDY_SERIES_KEY) && 
			    !dr.IsNull(ColName_SPS_SERIES_SEQUENCE_ID) && 
			    (decimal)dr[ColName_STUDY_SERIES_KEY] > 0)
			{
				decimal sKey = (decimal)dr[ColName_STUDY_SERIES_KEY];

				StudySeries stdSeries = ProcedureCodePickerCtr.mStudySeries;
				dr[TableSPSSummary.ColName_RequestOrSeriesDesc] = stdSeries.STUDY_SERIES.FindBySTUDY_SERIES_KEY(sKey).DESCRIPTION + " (Series)";
			}
			else if (!dr.IsNull(ColName_RP_CODE_KEY))
			{
				decimal rpKey = (decimal)dr[ColName_RP_CODE_KEY];

				RPCodes rpcodesTable = ProcedureCodePickerCtr.mRpCodes;
				RPCodes.RP_CODERow row = rpcodesTable.RP_CODE.FindByRP_CODE_KEY(rpKey);
				dr[TableSPSSummary.ColName_RequestOrSeriesDesc] = row.DESCRIPTION;
			}
		}

		/// <summary>
		/// Reads the modality description from the lookup loaded by ProcedureCodePickerCtr, so the
		/// lookup tables must already be loaded.
		/// </summary>
		private string GetModalityDesc(decimal modalityKey)
		{
			string modalityDesc = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(modalityKey).DESCRIPTION.ToString();
			return modalityDesc;
		}

		/// <summary>
		/// The location text comes from the modality's organization structure key through
		/// ModalityLocation.GetStringForOrg.
		/// </summary>
		private string GetModalityLocationDesc(decimal modalityKey)
		{
			string location = r2Common.Utils.DataSet.ModalityLocation.GetStringForOrg(ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(modalityKey).ORG_STRUCTURE_KEY);
			return location;
		}
		/// <summary>
		/// Builds the text "assigned/total priorities" for one SPS. total counts the current
		/// assignment rows for the SPS, and assigned counts those with a RESOURCE_ID_KEY. For
		/// example, 2 of 3 assigned gives "2/3 " with a trailing space.
		/// </summary>
		public static string GetAssignedResources(SPSDetail sps, decimal spsPk)
		{
			string resourcesCount = "0/0";
			if (!sps.Tables.Contains(TableMultiResourceAssignments.TableName))
			{
				return resourcesCount;
			}
			DataTable dt = sps.Tables[TableMultiResourceAssignments.TableName];

			DataView dv = new DataView(
				dt,
				TableMultiResourceAssignments.ColName_SPS_ID + "=" + spsPk,
				"",
				DataViewRowState.CurrentRows);
			int count_hasPriority = 0, total = 0;
			total = dv.ToTable().Rows.Count;

			foreach (DataRow dr in dv.ToTable().Rows)
			{
				if (!dr.IsNull(TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY))
				{
					count_hasPriority++;
				}
			}
			string priorities = string.Empty;
			// The priority list is added only when the feature is on and every assignment row has
			// a resource. For example, three fully assigned rows with priorities 1, 2 and 3 give
			// "3/3 (1, 2, 3)".
			if (count_hasPriority > 0 && GUIConfiguration.getInstance().UseStudyResourcePriorities && count_hasPriority == total)
			{
				if (TableSPSSummaryHelperLogger.IsDebugEnabled) TableSPSSummaryHelperLogger.Debug("Entering the count of priorities- after the resources has been set");

				DataTable multiResourceAssignmentsTable = sps.Tables[TableMultiResourceAssignments.TableName];
				System.Decimal tempSpsId = spsPk;
				DataRow[] matchingResources = multiResourceAssignmentsTable.Select(string.Format("SPS_ID= {0}", tempSpsId));
				// The second query must find the same number of rows as the view; if the counts
				// differ, an error is logged and no priority list is shown.
				if (matchingResources.Length == total)
				{
					List<string> _sortedResources = new List<string>();
					for (int i = 0; i < total; i++)
					{
						if (!matchingResources[i].IsNull(TableMultiResourceAssignments.ColName_PRIORITY) &&
							(string)matchingResources[i][TableMultiResourceAssignments.ColName_PRIORITY] != "")
						{
							string priority = (string)matchingResources[i][TableMultiResourceAssignments.ColName_PRIORITY];
							_sortedResources.Add(priority);
						}
						else
						{
							// The first empty or null priority ends the loop. The list then falls
							// short of total, and no priorities are shown.
							break;
						}
					}
					if (_sortedResources.Count == total)
					{
						var priorityStr = String.Join(", ", _sortedResources);
						priorities = String.Format("({0})", priorityStr);
					}
				}
				else
				{
					if (TableSPSSummaryHelperLogger.IsErrorEnabled) TableSPSSummaryHelperLogger.Error(string.Format("Error- Priorities for sps: {0} in table: {1}. Number of rows matching the sps are: {2} needed resources:{3}. It should be equal",
					tempSpsId, TableMultiResourceAssignments.TableName, matchingResources.Length, total));
				}
				if (TableSPSSummaryHelperLogger.IsDebugEnabled) TableSPSSummaryHelperLogger.Debug(string.Format("Priorities for sps: {0} in table: {1}. Current assigned resources: {2}, needed resources: {3}, priorities: {4} ",
						tempSpsId, TableMultiResourceAssignments.TableName, count_hasPriority, total, priorities) );
			}
			resourcesCount = String.Format("{0}/{1} {2}", count_hasPriority, total, priorities);
			return resourcesCount;
		}
	}
}
