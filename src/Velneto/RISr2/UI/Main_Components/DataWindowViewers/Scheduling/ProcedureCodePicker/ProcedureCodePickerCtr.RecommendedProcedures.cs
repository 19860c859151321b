using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;        // UltraComboEditor
using Infragistics.Win.UltraWinListView;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using log4net;

namespace Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker
{
  /// <summary>
  /// Procedure Code Picker user control.
  /// </summary>
  public partial class ProcedureCodePickerCtr : UserControl, INotMirrorable
  {
    #region private methods
    private void RecProcs_Load(decimal spsKey, bool setDefaults)
    {
      var rows = mSpCodes.Tables[0].Select(mSpCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + " = " + spsKey);
      if (rows[0].RowState == DataRowState.Detached) return;

			var rowsU = (ProcedurePlan.SPS_PLANRow[])GetProcedurePlan().SPS_PLAN.Select(
			  string.Format("{0} = {1} AND {2} = 'Y' ",
				GetProcedurePlan().SPS_PLAN.SPS_CODE_KEYColumn.ColumnName,spsKey,
				GetProcedurePlan().SPS_PLAN.ACTIVEColumn.ColumnName));

			var studyDescription = rows[0][mSpCodes.SPS_CODE.DESCRIPTIONColumn.ColumnName].ToString();
			var study = new KeyValuePair {value = studyDescription, key = (decimal) rows[0][mSpCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName]};

			String getModalityType = RecProcs_GetModalityTypeBySPSCode(study.key);

			var suggestedDefaultProceduresList = new Dictionary<decimal, ProcedureCodeProperties>();
			var suggestedProceduresList = new Dictionary<decimal, ProcedureCodeProperties>();
			var ProcedureCodesPropertyList = new List<ProcedureCodeProperties>();
			//get default data
			foreach (var rowU in rowsU)
			{
				// A detached plan row starts the whole load again for the same key, and the break
				// drops the results gathered so far; the outer detached check returns before
				// anything is suggested if the exam row itself has gone.
				if (rowU.RowState == DataRowState.Detached)
				{
				  RecProcs_Load(spsKey,setDefaults);
				  break;
				}
				if (rowU.RowState == DataRowState.Deleted) continue;

				var procedureCodesRow = mProcedureCodes.PROCEDURE_CODE.Select(string.Format("{0} = '{1}' AND ACTIVE = 'Y'",
					mProcedureCodes.PROCEDURE_CODE.PROCEDURE_CODE_KEYColumn.ColumnName,
					rowU[mProcedureCodes.PROCEDURE_CODE.PROCEDURE_CODE_KEYColumn.ColumnName]));

				foreach (var procedureCodeItem in procedureCodesRow)
				{
					if (procedureCodeItem.RowState == DataRowState.Deleted) continue;
					var procedureCodeProperties = new ProcedureCodeProperties();
					procedureCodeProperties.LateralityKey = null;

					decimal spsPlanKey = (decimal)rowU[GetProcedurePlan().SPS_PLAN.SPS_PLAN_KEYColumn.ColumnName];
					procedureCodeProperties.ID = 1;
					procedureCodeProperties.SpsCodeKey = (decimal)rowU[GetProcedurePlan().SPS_PLAN.SPS_CODE_KEYColumn.ColumnName];
					procedureCodeProperties.ProcedureCodeKey = (decimal)rowU[GetProcedurePlan().SPS_PLAN.PROCEDURE_CODE_KEYColumn.ColumnName];

					decimal? LateralityKey = null;
					if (!rowU.IsNull(GetProcedurePlan().SPS_PLAN.LATERALITY_KEYColumn.ColumnName))
					{
						LateralityKey = rowU.LATERALITY_KEY;
						procedureCodeProperties.LateralityKey = LateralityKey;
					}

					procedureCodeProperties.Description = BuildDescription(procedureCodeItem as ProcedureCodes.PROCEDURE_CODERow, LateralityKey);

					var items = ProcedureCodesPropertyList.Where(
					 tempProcedureCodeProperties =>
					 tempProcedureCodeProperties.ProcedureCodeKey.Equals(procedureCodeProperties.ProcedureCodeKey)
					 && tempProcedureCodeProperties.LateralityKey == procedureCodeProperties.LateralityKey);
					// ID is one plus the number of earlier entries with the same procedure code
					// and laterality, so a plan listing the same code twice on one side gives IDs
					// 1 and 2; the checkbox test compares the stored count against this ID.
					procedureCodeProperties.ID += items.ToArray().Length;

					ProcedureCodesPropertyList.Add(procedureCodeProperties);

					if (rowU[GetProcedurePlan().SPS_PLAN.USE_AS_DEFAULTColumn.ColumnName].ToString() == "Y")
					{
						// Entries are keyed by plan key, so each plan row appears once;
						// USE_AS_DEFAULT 'Y' puts it in the recommended group, any other value in
						// the general group.
						suggestedDefaultProceduresList[spsPlanKey] = procedureCodeProperties;
					}
					else
					{
						suggestedProceduresList[spsPlanKey] = procedureCodeProperties; 
					}

				}
			}
			RecProcs_SugestProceduresFor(study, suggestedProceduresList, suggestedDefaultProceduresList,null,getModalityType);
		}



		private String BuildDescription(ProcedureCodes.PROCEDURE_CODERow pCodeItem, decimal? lateralityKey)
		{
			string procedureCodeDescription = pCodeItem[mProcedureCodes.PROCEDURE_CODE.CODEColumn.ColumnName] + " - " +
				pCodeItem[mProcedureCodes.PROCEDURE_CODE.DESCRIPTIONColumn.ColumnName].ToString().Trim();

			string LateralityCode = string.Empty;
			if (lateralityKey != null)
			{
				Laterality lateralityLookup = new Laterality();
				lateralityLookup = (Laterality)RISDataStore.getInstance().getLookupTable(lateralityLookup.DataSetName);
				try
				{
					// If the key is not in the lookup, Find returns null, reading CODE throws, and
					// the raw key is shown in the brackets instead.
					LateralityCode = String.Format("[{0}] ", lateralityLookup.LATERALITY.FindByLATERALITY_KEY((decimal) lateralityKey).CODE);
				}
				catch
				{
					LateralityCode = String.Format("[{0}] ", lateralityKey.ToString());
				}
			}
			else { LateralityCode = "[-] "; }

			procedureCodeDescription = LateralityCode + procedureCodeDescription;
			return procedureCodeDescription;
		}    

    public static string RecProcs_GetModalityTypeBySPSCode(decimal p)
    {
      // The static lookup tables are reloaded from the data store only while they are empty.
      if (mModality.Tables[0].Rows.Count == 0)
      {
        mModality = (Modality) RISDataStore.getInstance().getLookupTable(mModality.DataSetName);
      }
      if (mModalityScheduleGroup.MODALITY_SCHEDULE.Count == 0)
      {
        mModalityScheduleGroup = (ModalityScheduleGroup) RISDataStore.getInstance().getLookupTable(mModalityScheduleGroup.DataSetName);
      }

      System.Collections.Hashtable ht = new System.Collections.Hashtable();
      // Counts the schedule entries per modality type for this code; schedules whose modality is
      // not found are skipped.
      foreach (DataRow modalitySchedule in mModalityScheduleGroup.MODALITY_SCHEDULE.Select(mModalityScheduleGroup.MODALITY_SCHEDULE.SPS_CODE_KEYColumn.ColumnName + " = " + p.ToString()))
      {
        Modality.MODALITYRow m = mModality.MODALITY.FindByMODALITY_KEY((decimal) modalitySchedule[mModalityScheduleGroup.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName]);
        if (null == m)
          continue;

        if (!ht.Contains(m.MODALITY_TYPE_CODE))
        {
          ht[m.MODALITY_TYPE_CODE] = 0;
        }
        ht[m.MODALITY_TYPE_CODE] = (int) ht[m.MODALITY_TYPE_CODE] + 1;
      }

      int max = 0;
      string mettype = "";
      // The type with the most entries wins. On a tie the first one the Hashtable lists wins, and
      // that order is unspecified. An empty string is returned when no schedule matches.
      foreach (string name in ht.Keys)
      {
        if ((int) ht[name] > max)
        {
          max = (int) ht[name];
          mettype = name;
        }
      }
      return mettype;
    }

    /// <summary>
    /// Selects the recommended procedures for the given study.
    /// </summary>
    /// <param name="study">The study.</param>
    /// <param name="procedureCodes">The procedure codes.</param>
    /// <param name="procedureCodesDefault">The procedure codes default.</param>
    /// <param name="procedureCodesAltStudy">The alternative study procedure codes.</param>
    /// <param name="modality">The modality.</param>
    private void RecProcs_SugestProceduresFor(KeyValuePair study, Dictionary<decimal, ProcedureCodeProperties> procedureCodes, Dictionary<decimal, ProcedureCodeProperties> procedureCodesDefault, List<KeyValuePair> procedureCodesAltStudy, string modality)
    {
      decimal spsCodeKey = SelectedRPCodeKey;
      mLastRPCodeUsed = spsCodeKey;
      // Suppresses the checked-item handlers while the list is rebuilt; the finally block clears
      // the flag even if filling fails.
      mBlnIgnoreChanges = true;
      try
      {
        lstViewProcedures.Items.Clear();
        lstViewProcedures.Tag = study.key;

        // Set the groups' headers
        lstViewProcedures.Groups[1].Header = string.Format(GUIIntercept.ApplyTranslation("Procedures for '{0}'"), study.value.Trim());
        lstViewProcedures.Groups[0].Header = string.Format(GUIIntercept.ApplyTranslation("Recommended procedures for '{0}'"), study.value.Trim());
        
        // Add each procedure and set its text and the StudyKeyValuePair, ProcedureCodeKeyValuePair, And RPCodeKey as its Tag.
        char prefix = 'A';
        bool isEnabled = true;
        if (!GUIConfiguration.getInstance().IsScheduleProcedurePickerAbc123PrefixsEnabled)
          isEnabled = false;                           

        foreach (ProcedureCodeProperties p in procedureCodesDefault.Values)
        {
          string t;
          ListViewItem item = new ListViewItem();

          t = p.Description;

          // Recommended items get letters from 'A' to 'Z' only when the prefix setting is enabled;
          // past 'Z' the plain description is used.
          if (prefix <= 'Z' & isEnabled)
          {
            item.Text = prefix++ + ") " + t; //prepend a prefix. abc123 stuff
          }
          else
          {
            item.Text = t;
          }
          item.Checked = false;
          item.Group = lstViewProcedures.Groups[0];
          item.Tag = new object[]
                       {
                         study,
                         p,
                         modality,
                         spsCodeKey
                       };

          // An item is checked only when the stored count for this code and laterality reaches the
          // item's ID, so with two identical plan entries and one stored selection only the first
          // of them shows as checked.
          if (mData.Count(spsCodeKey, study.key, p.ProcedureCodeKey, p.LateralityKey, SelectedSeriesSeqId) >= p.ID)
          {
            item.Checked = true;
          }
          lstViewProcedures.Items.Add(item);
        }

        int numSelectedProcedures = 0;
        foreach (ProcedureCodeProperties p in procedureCodes.Values)
        {
          ListViewItem item = new ListViewItem();

          string t = p.Description;
          // The letters continue after the recommended items up to 'Z', only when the prefix
          // setting is enabled.
          if (prefix <= 'Z' & isEnabled)
          {
            item.Text = prefix++ + ") " + t;
          }
          else
          {
            item.Text = t;
          }
          item.Checked = false;

          decimal pKey = p.ProcedureCodeKey;
          if (pKey.Equals(textBoxSearch1.SelectedKey))
          {
            item.Group = lstViewProcedures.Groups[1];
            item.Tag = new object[]
                       {
                         study,
                         p,
                         modality,
                         spsCodeKey
                       };
          }
          else
					{
						item.Group = lstViewProcedures.Groups[1];
            item.Tag = new object[]
                        {
                          study,
                          p,
                          modality,
                          spsCodeKey
                        };
          }

          // Check the item if previously added to the list
          if (mData.Count(spsCodeKey, study.key, p.ProcedureCodeKey, p.LateralityKey, SelectedSeriesSeqId) >= p.ID)
          {
            item.Checked = true;
            // Checked procedures are inserted after the recommended ones already in the list, so
            // checked items come before unchecked ones; numSelectedProcedures counts the insert
            // position among those.
            lstViewProcedures.Items.Insert(numSelectedProcedures++, item);
          }
          else
          {
            lstViewProcedures.Items.Add(item);
          }
        }
      }
      finally
      {
        mBlnIgnoreChanges = false;
      }
    }
    #endregion

    #region private properties
    /// <summary>
    /// Gets the selected rp code key.
    /// </summary>
    /// <value>The selected rp code key.</value>
    public decimal SelectedRPCodeKey
    {
      get
      {
        decimal temp = -1;
        KeyValuePair kvp = cbxRPCodes.Value as KeyValuePair;
        if (kvp != null)
        {
          temp = kvp.key;
        }
        else if (cbxRPCodes.Value == null || cbxRPCodes.Value.ToString() == "")
        {
          return -1;
        }
        else
        {
          // A value that is not a KeyValuePair is taken to be a series key, and the requested
          // procedure code is looked up from the series membership of the selected exam; the
          // result is -1 when the exam is not in the series.
          decimal seriesKey = (decimal) cbxRPCodes.Value;
          temp = SPSExistsInSeries(seriesKey, SelectedSPSCodeKey);
        }
        return temp;
      }
    }

    /// <summary>
    /// Gets the selected series seq id.
    /// </summary>
    /// <value>The selected series seq id.</value>
    public decimal SelectedSeriesSeqId
    {
      get
      {
        decimal temp = -1;
        var kvp = cbxRPCodes.Value as KeyValuePair;
        if (null == kvp && cbxRPCodes.Value != null && cbxRPCodes.Value != "")
        {
          decimal seriesKey = (decimal) cbxRPCodes.Value;
          DataRow[] drs = mStudySeries.STUDY_SERIES_ITEM.Select(mStudySeries.STUDY_SERIES_ITEM.STUDY_SERIES_KEYColumn.ColumnName + " = " + seriesKey, mStudySeries.STUDY_SERIES_ITEM.SEQUENCE_IDColumn.ColumnName);
          if (lstStudies.SelectedItems.Count > 0)
          {
            int i = lstStudies.SelectedItems[0].Index;
            // The selected exam's position in the list is mapped to the series item with the same
            // position in sequence-id order, so the exam list must keep the series order.
            if (i < drs.Length)
            {
              return ((StudySeries.STUDY_SERIES_ITEMRow) drs[i]).SEQUENCE_ID;
            }
          }
        }

        return -1;
      }
    }

    /// <summary>
    /// Gets the selected SPS code key.
    /// </summary>
    /// <value>The selected SPS code key.</value>
    public decimal SelectedSPSCodeKey
    {
      get
      {

        KeyValuePair k = null;
        if (lstStudies.SelectedItems.Count > 0)
          k = lstStudies.SelectedItems[0].Tag as KeyValuePair;
        else if (lstStudies.Items.Count > 0)
          k = lstStudies.Items[0].Tag as KeyValuePair;
        else
          return dSelectedStudyKey;

        // With no selection the first exam is used; if its Tag is not a KeyValuePair, k is null
        // and this throws.
        return k.key;
      }
    }

    /// <summary>
    /// Retrieves the selected protocol key from the list view items
    /// </summary>
    /// <returns>The protocol key if there is a selected item, null otherwise</returns>
    private ProtocolProperties? CheckedProtocolKey
    {
      get
      {
        if (listProtocols.Items.Count > 0)
        {
          foreach (ListViewItem item in listProtocols.Items)
          {
            if (item.Checked)
            {
              ProtocolProperties value = (ProtocolProperties)item.Tag;
              return value;
            }
          }
        }
        return null;
      }
    }
    #endregion

    #region private event handlers
    /// <summary>
    /// Invoked when a procedure code is selected for a study.
    /// </summary>
    /// <param name="study">The selected study.</param>
    /// <param name="procedureCode">The selected procedure code.</param>
    /// <param name="modality">The modality.</param>
    /// <param name="e">The event data.</param>
    private void AddItems(KeyValuePair study, ProcedureCodeProperties procedureCode, string modality, ItemCheckedEventArgs e)
    {
      ProcedureCodePickerCtr.logger.DebugFormat("ProcedureCodePicker.AddItems started");
      try
      {
        decimal spsCodeKey = SelectedRPCodeKey;
        decimal? selectedProtocol = null;
        decimal? selectedProtocolingOrgStructure = SelectedProtocolingOrgStructure;
        // The first checked protocol supplies both the protocol key and its organisation
        // structure, replacing the default structure.
        if (CheckedProtocolKey != null)
        {
          selectedProtocol = CheckedProtocolKey.Value.ProtocolKey;
          selectedProtocolingOrgStructure = CheckedProtocolKey.Value.OrgStructure;
        }
        // AddUnique returns false when the selection is already stored. The Tag array is copied
        // with this control appended, but the copy is never stored back.
        if (mData.AddUnique(spsCodeKey, study.key, procedureCode.ProcedureCodeKey, procedureCode.LateralityKey, SelectedSeriesSeqId, selectedProtocol, selectedProtocolingOrgStructure))
        {
          ListViewItem item = e.Item;
          object[] tempArr = (object[])item.Tag;
          object[] newArr = new object[tempArr.Length + 1];
          for (int i = 0; i < tempArr.Length; i++)
          {
            newArr[i] = tempArr[i];
          }
          newArr[newArr.Length - 1] = this;
        }
      }
      finally
      {
        // Call the event handler
        if (SelectionChanged != null)
        {
          SelectionChanged(mData, null);
        }
      }
      ProcedureCodePickerCtr.logger.DebugFormat("ProcedureCodePicker.AddItems finsihed");
    }

    #endregion

    #region public methods
    
    /// <summary>
    /// Updates procedure code description and duration
    /// </summary>
    /// <param name="spsDetail">The SPS</param>
    /// <param name="studyKey">The study to be edited</param>    
    /// <param name="Sequence">The Series level data</param> 
    /// <returns>The duration</returns>
    /// <remarks>This is use by the Worklist Manager / Manual Update</remarks>
    public static int UpdateDescriptionAndDuration(SPSDetail spsDetail, decimal studyKey, string Sequence, bool reducePreparationTime, ref int preparationTimeToReduce)
    {
      DataRow[] hits = null;
      if (null == Sequence || "" == Sequence)
      {
        hits = spsDetail.SPS.Select(spsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + studyKey + " AND "
          + spsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " IS NULL");
      }
      else
      {
        hits = spsDetail.SPS.Select(spsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + studyKey + " AND "
          + spsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " = " + Sequence);
      }
      return UpdateDescriptionAndDuration(spsDetail, studyKey, hits, reducePreparationTime, ref preparationTimeToReduce);
    }
    /// <summary>
    /// Updates procedure code description and duration
    /// </summary>
    /// <param name="spsDetail">The SPS</param>
    /// <param name="studyKey">The study to be edited</param>
    /// <param name="rpID">The RP ID</param>    
    /// <returns>The duration</returns>
    /// <remarks>This is use by the Manual Scheduling </remarks>    
    public static int UpdateDescriptionAndDuration(SPSDetail spsDetail, decimal studyKey, decimal rpID, bool reducePreparationTime, ref int preparationTimeToReduce)
    {

      DataRow[] hits = spsDetail.SPS.Select(spsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + studyKey + " AND "
        + spsDetail.SPS.REQUESTED_PROCEDURE_IDColumn.ColumnName + " = " + rpID);
      return UpdateDescriptionAndDuration(spsDetail, studyKey, hits, reducePreparationTime, ref preparationTimeToReduce);
    }

    /// <summary>
    /// Updates procedure code description and duration
    /// </summary>
    /// <param name="spsDetail">The SPS</param>
    /// <param name="studyKey">The study to be edited</param>
    /// <param name="hits">The Result set of SPS elements</param> 
    /// <returns>The duration</returns>  
    public static int UpdateDescriptionAndDuration(SPSDetail spsDetail, decimal studyKey, DataRow[] hits, bool reducePreparationTime, ref int prevPreparationTime)
    {
      // An empty or missing hit set, a row that is not an SPSRow, or an unknown code all return 0
      // and leave the rows unchanged.
      if (null == hits || 0 == hits.Length) return 0;
      SPSDetail.SPSRow s = hits[0] as SPSDetail.SPSRow;
      if (null == s) return (0);

      SPSCodes.SPS_CODERow environmentValuesSpsCode = mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(studyKey);


      int minDuration = GUIConfiguration.getInstance().MinimumStudyDuration;

      if (null != environmentValuesSpsCode)
      {
        decimal duration = (decimal)environmentValuesSpsCode.DURATION;
        if (duration < GUIConfiguration.getInstance().MinimumStudyDuration)

        {
          duration = GUIConfiguration.getInstance().MinimumStudyDuration;
        }

        if (!s.IsMODALITY_KEYNull())
        {
          // A modality override or the code's own duration replaces the clamped code duration, so
          // the minimum clamp above has no effect when a modality is set.
          duration = GetDurationForStudyByModality(studyKey, s.MODALITY_KEY);
          // preparation_time exists only for SPS_CODE but not for SPS_ITEM (may differ from one SPS_ITEM to another)
          int prepTime = environmentValuesSpsCode.IsPREPARATION_TIMENull() ? 0 : (int)environmentValuesSpsCode.PREPARATION_TIME;
          if (reducePreparationTime)
          {
            // reduce preparation time in case step 'P' has already been added for other SPS_ITEM before
            duration -= Math.Min(prepTime, prevPreparationTime);
            // The largest preparation time seen so far is kept, so the next item subtracts only
            // what has already been scheduled. For example, with prepTime 10, prevPreparationTime
            // 15 and duration 30, the duration becomes 20 and the carried value stays 15.
            prevPreparationTime = Math.Max(prepTime, prevPreparationTime);
            if (duration < GUIConfiguration.getInstance().MinimumStudyDuration) // readjust, in case that the preparation_time has been fully reduced
            {
              // When the subtraction would go below the minimum, the duration is raised to the
              // minimum and the carried value is set to the gap. For example, with a minimum of 15
              // and a reduced duration of 10, the carried value becomes 5.
              prevPreparationTime = minDuration - (int)duration;
              duration = minDuration;
            }
          }
          else // add preparation_time from current SPS_ITEM
          {
            prevPreparationTime = prepTime;
          }
        }

        decimal update_sps_item_key = s.SPS_ID;
        DataRow[] spsitems = spsDetail.SPS_ITEM.Select(
              string.Format("{0} = {1}",
              spsDetail.SPS_ITEM.SPS_IDColumn.ColumnName,
              update_sps_item_key));


        if (spsitems.Length > 1)
          duration += (spsitems.Length - 1) * (duration * (GUIConfiguration.getInstance().StudyDurationPercentModifier / 100));
        if (duration < GUIConfiguration.getInstance().MinimumStudyDuration)
          duration = GUIConfiguration.getInstance().MinimumStudyDuration;

        s.DESCRIPTION = mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(studyKey).DESCRIPTION;

        if (!s.IsDURATION_MODIFIERNull())
          duration += s.DURATION_MODIFIER; // check to see if item duration is NULL.. ignore if it is..
        s.DURATION = duration;
        return (int)duration;
      }
      else return (0);
    }

    /// <summary>
    /// Retrieves the duration for a procedure plan based on the given study (spsKey) and modality
    /// </summary>
    /// <param name="spsKey">The ID of the study you are trying to find a duration for.</param>
    /// <param name="modalityKey">The ID of the modality you are trying to find a duration for.</param>
    /// <returns>decimal value of the duration needed for this study performed at the givein modality.</returns>
    public static decimal GetDurationForStudyByModality(decimal spsKey, decimal modalityKey)
    {
      decimal dur = GUIConfiguration.getInstance().MinimumStudyDuration;
      // Results are cached per key pair for the life of the static dictionary, so changes to the
      // override or code tables made later are not picked up. The key joins the two numbers into
      // one string with a separator between them.
      if (!mModalityDurationBySPSKeyandModaity.ContainsKey(spsKey.ToString() + "|" + modalityKey.ToString()))
      {
        ModalityDuration.MODALITY_DURATION_OVERRIDERow[] rows =
          mModalityDuration.MODALITY_DURATION_OVERRIDE.Select(mModalityDuration.MODALITY_DURATION_OVERRIDE.MODALITY_KEYColumn.ColumnName + " = " +
                                                              modalityKey + " AND " + mModalityDuration.MODALITY_DURATION_OVERRIDE.SPS_CODE_KEYColumn.ColumnName + " = " +
                                                              spsKey) as
          ModalityDuration.MODALITY_DURATION_OVERRIDERow[];
        if (rows.Length > 0)
        {
          dur = rows[0].DURATION;
        }
        else
        {
          SPSCodes.SPS_CODERow spsCodeRow = mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(spsKey);
					if (spsCodeRow == null || spsCodeRow.IsDURATIONNull() == true)
						dur = GUIConfiguration.getInstance().MinimumStudyDuration;
					else
						dur = spsCodeRow.DURATION;
        }
        // The fallback to the minimum applies when no override exists and the code is missing or
        // has no duration.
        mModalityDurationBySPSKeyandModaity.Add(spsKey.ToString() + "|" + modalityKey.ToString(), dur);
      }
      return mModalityDurationBySPSKeyandModaity[spsKey.ToString() + "|" + modalityKey.ToString()];
    }
    #endregion

    void textBoxSearch1_SelectedKeyChanged(object sender, EventArgs e)
    {
      if (textBoxSearch1.SelectedKey == null || textBoxSearch1.SelectedKey.Equals(decimal.MinusOne))
      {
        btnAddPCode.Enabled = false;
      }
      else
      {
        btnAddPCode.Enabled = true;
      }
    }
    /// <summary>
    /// Selects the specified rp and sps code.
    /// </summary>
    /// <param name="rpCodeKey">The rp code key.</param>
    /// <param name="spsCodeKey">The sps code key.</param>
    /// <param name="seqId">The seq id.</param>
    /// <returns>A bool indicating if the items were selected.</returns>
    public bool SelectRPAndSPSCode(decimal rpCodeKey, decimal spsCodeKey, decimal seqId)
    {
      if (SelectRPAndSPSCodeImp(rpCodeKey, spsCodeKey, seqId))
      {
        return true;
      }
      else
      {
        if (mBtnPrev != null)
        {
          ShowAllStudies();
          // When the first attempt fails, the list is widened to all studies and the selection is
          // tried once more; this only happens when mBtnPrev exists.
          if(SelectRPAndSPSCodeImp(rpCodeKey, spsCodeKey, seqId))
          {
            return true;
          }
        }
        return false;
      }
    }
    /// <summary>
    /// Selects the specified rp and sps code.
    /// </summary>
    /// <param name="rpCodeKey">The rp code key.</param>
    /// <param name="spsCodeKey">The sps code key.</param>
    /// <param name="seqId">The seq id.</param>
    /// <returns>A bool indicating if the items were selected.</returns>
    private bool SelectRPAndSPSCodeImp(decimal rpCodeKey, decimal spsCodeKey, decimal seqId)
    {
      if (SeriesSelection > -1 && spsCodeKey != -1 && seqId > -1)
      {
        RPGroupButtons_SeriesClick(btnSeries, null);
        foreach (ValueListItem value in cbxRPCodes.Items)
        {
          if (value.DataValue.Equals(SeriesSelection))
          {
            cbxRPCodes.SelectedItem = value;
            break;
          }
        }
        // mBlnInDataLoad stays set while the series selection change runs by hand, and the finally
        // block clears it even on an exception.
        mBlnInDataLoad = true;
        try
        {
          cbxRPCodes_SelectionChangeCommitted(cbxRPCodes, null);
        }
        finally
        {
          mBlnInDataLoad = false;
        }
      }
      else if (rpCodeKey != -1)
      {
        if (!SetDefault(rpCodeKey))
        {
          return false;
        }
      }
      else if (spsCodeKey != -1)
      {
      string k = GetProcedurePlan().RP_PLAN.SPS_CODE_KEYColumn.ColumnName;
      // When only an exam code is given, the first requested procedure plan that contains the exam
      // picks the requested procedure code.
      DataRow[] rows = GetProcedurePlan().RP_PLAN.Select(k + " = " + spsCodeKey.ToString());
        if (rows.Length > 0)
        {
          if (!SetDefault((decimal)rows[0][GetProcedurePlan().RP_PLAN.RP_CODE_KEYColumn.ColumnName]))
          {
            return false;
          }
        }
        else
        {
          return false;
        }
      }
      lstStudies.SelectedItems.Clear();

      if (spsCodeKey != -1)
      {       
        foreach (ListViewItem item in lstStudies.Items)
        {
          KeyValuePair k = item.Tag as KeyValuePair;
          if (null != k)
          {
            if (mData.FindBy(SelectedRPCodeKey, k.key, -1, -1) != null)
            {
              item.EnsureVisible();
            }
          }
        }
        // The exam key is remembered so SelectedSPSCodeKey can return it when the exam list is
        // empty.
        dSelectedStudyKey = spsCodeKey;
      }
      else
      {
        return true;
      }
      if (lstStudies.SelectedItems == null)
      {
        return false;
      }
      return true;
    }

    private decimal SPSExistsInSeries(decimal seriesSelection, decimal spsCodeKey)
    {
      DataRow[] dr = mStudySeries.STUDY_SERIES_ITEM.Select(mStudySeries.STUDY_SERIES_ITEM.SPS_CODE_KEYColumn.ColumnName + " = " + spsCodeKey + " and " + mStudySeries.STUDY_SERIES_ITEM.STUDY_SERIES_KEYColumn + " = " + seriesSelection.ToString());
      if (dr.Length == 0)
      {
        return -1;
      }
      return (decimal)dr[0][mStudySeries.STUDY_SERIES_ITEM.RP_CODE_KEYColumn.ColumnName];
    }

    internal bool SetDefault(decimal rpCodeKey)
    {
      KeyValuePair kvp;
      if (cbxRPCodes.SelectedItem != null)
      {
        kvp = cbxRPCodes.SelectedItem.DataValue as KeyValuePair;
        if (kvp != null && kvp.key == rpCodeKey)
        {
            return true;
        }
      }
      foreach (ValueListItem vli in cbxRPCodes.Items)
      {
        if (vli.DataValue is KeyValuePair)
        {
          if (((KeyValuePair)vli.DataValue).key.ToString().Equals(rpCodeKey.ToString()))
          {
            cbxRPCodes.SelectedItem = cbxRPCodes.Items[cbxRPCodes.Items.IndexOf(vli)];
            // With a single exam, that exam is added automatically, and a single resulting
            // procedure is checked as well.
            if (lstStudies.Items.Count == 1)
            {
              lstStudies.Items[0].Selected = true;
              btnAdd_Click(null, null);
              if (lstViewProcedures.Items.Count == 1)
              {
                lstViewProcedures.Items[0].Selected = true;
                lstViewProcedures.Items[0].Checked = true;
              }
            }
            else
						{
							lstStudies.Focus();
							lstStudies.Select();
						}

              return true;
          }
        }
      }
      return false;
    }

    private void lstStudies_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      // Only single letter or digit key names give a length of 2, so only those keys match the
      // "A)" style prefixes of the items.
      string keystring = e.KeyCode.ToString().ToUpper() + ")";  // look for "A)" in the string.
      if (e.Alt || e.Control || keystring.Length != 2)
      { }
      else
      {
        // See if we pressed a char that matches in the study seleciton list.
        foreach (ListViewItem lvi in lstStudies.Items)
        {
          if (lvi.Text.StartsWith(keystring))
          {
            e.IsInputKey = false;
            lstStudies.SelectedItems.Clear();
            lvi.Selected = true;
            // Unchecking an exam with the keyboard also unchecks every procedure shown; checking
            // it clears the other exams unless multi-exam selection is on.
            lvi.Checked = !lvi.Checked;  // toggle

            if (lvi.Checked)
            {
              if (!mEnableMultiStudy) { RemovePrevStudySelection(lvi); }
            }
            else
            {
              foreach (ListViewItem lvi2 in lstViewProcedures.Items)
              {
                if (lvi2.Checked)
                {
                  lvi2.Checked = false;
                }
              }
            }
            return;
          }
        }
      }
    }
  }
}
