#pragma warning restore 108
using System.Collections.Generic;
using System;
using System.Data;
using System.Windows.Forms;
using Velneto.RISr2.Lib;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.DataSetItems;
using Velneto.RISr2.r2Common.DataSetItems.Scheduler;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore;
using log4net;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Velneto.RISr2.Datastore.WebReference;
using System.Linq;
using System.Text;
using CefSharp;

namespace Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker {
  #region nested classes

  internal struct ProtocolProperties
  {
    public decimal SpsCodeKey;
    public decimal ProtocolKey;
    public decimal OrgStructure;
    public ProcedureCodePickerCtr ProcedureCodePicker;

    public ProtocolProperties(decimal spsCodeKey, decimal protocolKey, decimal orgStructure, ProcedureCodePickerCtr procedureCodePicker = null)
    {
      SpsCodeKey = spsCodeKey;
      ProtocolKey = protocolKey;
      OrgStructure = orgStructure;
      ProcedureCodePicker = procedureCodePicker;
    }
  }

  internal struct ProcedureCodeProperties
  {
    public decimal SpsCodeKey;
    public decimal ProcedureCodeKey;
    public decimal? LateralityKey;
    public string Description;
    public int ID;

    public ProcedureCodeProperties(decimal spsCodeKey, decimal procedureCodeKey, decimal? lateralityKey, string description, int id) {
      LateralityKey = lateralityKey;
      Description = description;
      SpsCodeKey = spsCodeKey;
      ProcedureCodeKey = procedureCodeKey;
      ID = id;
    }
  }

  #endregion

  public partial class ProcedureCodePickerCtr : UserControl, INotMirrorable {

    public static readonly ILog schLookups = Lib.LogWriter.LogManager.GetCachedLogger("r2ui.Scheduling.Lookups");

    #region variables
    //Store Procedure Code in web reference.
    public static RPCodes mRpCodes = new RPCodes();
    //Store Procedure Code in web reference.
    public static ProcedurePlan mProcedurePlanView = new ProcedurePlan();
    //Store Specific Procedure Code in web reference.
    public static SPSCodes mSpCodes = new SPSCodes();
    public static SPSCodes mSpCodesActive = null;
    //Store User Groups in web reference.
    public static UserGroup mUserGroup = new UserGroup();
    //Store ProcedureCodes in web reference.
    public static ProcedureCodes mProcedureCodes = new ProcedureCodes();
    //Store modality and schedule group in web reference.
    public static ModalityScheduleGroup mModalityScheduleGroup = new ModalityScheduleGroup();
    public static Dictionary<decimal, Dictionary<string, ModalityScheduleGroup>> mModalityScheduleGroupByModality = new Dictionary<decimal, Dictionary<string, ModalityScheduleGroup>>();
    public static Dictionary<decimal, Dictionary<string, ModalityScheduleGroup>> mModalityScheduleGroupByModalityAndTemplate = new Dictionary<decimal, Dictionary<string, ModalityScheduleGroup>>();
    // store modality in the datastore for GetModalityScheduleGroupPerModality
    public static Modality mModality = new Modality();
    //Schedule Template Table
    public static ScheduleTemplate mScheduleTemplate = new ScheduleTemplate();
    //Resource schedule table
    public static ResourceSchedule mResourceSchedule = new ResourceSchedule();
    //Resource Exception Table
    public static ResourceAvailableException mResourceAvailabilityException = new ResourceAvailableException();
    //Availability Indicator Table
    public static AvailabilityIndicator mAvailabilityIndicator = new AvailabilityIndicator();
    //Scheduling ScheduleException Table
    public static ScheduleException mScheduleException = new ScheduleException();
    //ModalityDuration Table
    public static ModalityDuration mModalityDuration = new ModalityDuration();
    //Modality Duration per MODALITY_KEY and SPS_CODE_KEY
    public static Dictionary<string, decimal> mModalityDurationBySPSKeyandModaity = new Dictionary<string, decimal>();

    public static RPCodes mRpCodesFiltered = new RPCodes();
    public static SPSCodes mSpCodesFiltered = new SPSCodes();
    public static UserGroup mUserGroupFiltered = new UserGroup();
    public static StudySeries mStudySeries = new StudySeries();
    public static ProcedureCodes mProcedureCodesFiltered = new ProcedureCodes();
    public static Holiday mHolidayReadOnly = new Holiday();
    public static PersonResource mPersonResource = new PersonResource();
    public static DataSet d4ForFilters = new DataSet();

    private static decimal mPrevPersonKey = -1;
    private static bool mBlnLoaded = false;
    private static object LoadLock = new object();
    private static List<string> mlstChangedLookups = new List<string>();
    private static bool mNeedToUpdateLookups = false;
    // make sure to add this table to the list of popup regions'
    // data tables before checking it out !!!!
    private static List<string> mAllowedLookups = new List<string> {
      //Person table is a lookup table but handled by HistoryPopUpWindow program to show patient lookup information.
      mPersonResource.DataSetName.ToUpper(),
      mHolidayReadOnly.DataSetName.ToUpper(),
      //Scheduling Lookup Tables
      mModality.DataSetName.ToUpper(),
      mStudySeries.DataSetName.ToUpper(),
      mProcedurePlanView.DataSetName.ToUpper(),
      mAvailabilityIndicator.DataSetName.ToUpper(), 
      mResourceAvailabilityException.DataSetName.ToUpper(), 
      mResourceSchedule.DataSetName.ToUpper(), 
      mScheduleTemplate.DataSetName.ToUpper(), 
      mModalityScheduleGroup.DataSetName.ToUpper(), 
      mUserGroup.DataSetName.ToUpper(),
      mProcedureCodes.DataSetName.ToUpper(),
      mSpCodes.DataSetName.ToUpper(),
      mRpCodes.DataSetName.ToUpper(),
      mScheduleException.DataSetName.ToUpper(),
    };

    // These are tables in the schedule lookup table collection for which we want to know 
    // when there are changes occurring to service users, either through this machine or another
    // machine.  This is so the user can be notified that a lookup table is going to be updated,
    // so that they will know that some modifications they are viewing may not be saved because
    // the lookup has changed before they could save.
    private static List<string> mLookupChangesToNotifyOn = new List<string> {
      // Modality is sometimes modified automatically on the server.  
      mModality.DataSetName.ToUpper(),
      mHolidayReadOnly.DataSetName.ToUpper(),
      //Resource Exception Table
      mResourceAvailabilityException.DataSetName.ToUpper(), 
      //Resource schedule table
      mResourceSchedule.DataSetName.ToUpper(), 
      //Schedule Template Table
      mScheduleTemplate.DataSetName.ToUpper(), 
      //modality and schedule group in web reference.
      mModalityScheduleGroup.DataSetName.ToUpper(), 
      mScheduleException.DataSetName.ToUpper(),
    };

    private static bool bForceUpdate = false;
    private static decimal mPrevUsersModalityScheduleGroup = decimal.MinValue;


    private static LookupTableControl mPrevLookupTableControl = null;

    private static bool mBlnInTableChangeEvent = false;
    private static object syncModalityScheduleGroupByModality = new object();

    #endregion

    #region The 'datasources' for the series picker

    public static readonly ILog logger = Lib.LogWriter.LogManager.GetCachedLogger("DataWindowBase.ProcedureCodePicker");
    /// <summary>
    /// Builds one entry per series NAME from the active rows. Each entry is a four-item list: key,
    /// description, version, and "true"/"false" for whether the key equals SeriesSelection.
    /// Inactive rows are skipped entirely.
    /// </summary>
    Dictionary<string, List<string>> GetAvailableStudySeriesDic(StudySeries.STUDY_SERIESRow[] SeriesRows)
    {
      if (logger.IsDebugEnabled)
        logger.DebugFormat("ProcedureCodePicker.GetAvailableStudySeriesDic");

      var SeriesList = new Dictionary<string, List<string>>();
      var vMessage = string.Empty;
      foreach (StudySeries.STUDY_SERIESRow ssr in SeriesRows)
      {
        if (ssr.ACTIVE.Equals("Y"))
        {
          List<string> SeriesListElementProperties = new List<string> { };

          // When a name repeats, the higher version replaces the stored one, unless the stored
          // entry is the selected series. The selected series is always kept, so the user stays on
          // an older version they already chose.
          if (SeriesList.ContainsKey(ssr.NAME))
          {
            SeriesListElementProperties = SeriesList[ssr.NAME];
            // Index 2 holds the version written by ToString, so it parses back to the same decimal
            // for the comparison.
            if (decimal.Parse(SeriesListElementProperties[2].ToString()) < ssr.VERSION)
            {
              // The stored entry is the selected one and a newer version exists, so the newer row
              // is not used and its description is kept for the warning.
              if (SeriesListElementProperties[3] != "true")
              {
                SeriesListElementProperties.Clear();
                SeriesListElementProperties.Add(ssr.STUDY_SERIES_KEY.ToString());
                SeriesListElementProperties.Add(ssr.DESCRIPTION.ToString());
                SeriesListElementProperties.Add(ssr.VERSION.ToString());

                if (SeriesSelection == ssr.STUDY_SERIES_KEY)
                  SeriesListElementProperties.Add("true");
                else
                  SeriesListElementProperties.Add("false");
                SeriesList[ssr.NAME] = SeriesListElementProperties;
              }
              else
                vMessage = ssr.DESCRIPTION.ToString();
            }
            else
            {
              // A lower or equal version still wins when it is the selected series, so a selected
              // older version replaces a newer one already stored.
              if (SeriesSelection == ssr.STUDY_SERIES_KEY)
              {
                SeriesListElementProperties.Clear();
                SeriesListElementProperties.Add(ssr.STUDY_SERIES_KEY.ToString());
                SeriesListElementProperties.Add(ssr.DESCRIPTION.ToString());
                SeriesListElementProperties.Add(ssr.VERSION.ToString());
                SeriesListElementProperties.Add("true");
                SeriesList[ssr.NAME] = SeriesListElementProperties;
              }
            }
          }
          else
          {
            SeriesListElementProperties.Clear();
            SeriesListElementProperties.Add(ssr.STUDY_SERIES_KEY.ToString());
            SeriesListElementProperties.Add(ssr.DESCRIPTION.ToString());
            SeriesListElementProperties.Add(ssr.VERSION.ToString());
            if (SeriesSelection == ssr.STUDY_SERIES_KEY)
              SeriesListElementProperties.Add("true");
            else
              SeriesListElementProperties.Add("false");
            SeriesList.Add(ssr.NAME, SeriesListElementProperties);
          }
        }
      }
      if (vMessage.Trim() != "")
        MessageBoxCS.Show(string.Format("You are currently using an older version of the Series {0}.", vMessage));

      if (logger.IsDebugEnabled)
        logger.DebugFormat("ProcedureCodePicker.GetAvailableStudySeriesDic finished");


      return SeriesList;
    }

    /// <summary>
    /// Returns every version of each series named in the group, matched by name. A version is
    /// marked inactive when any of its items uses an SPS code outside GetSPSCodesToDisplay, or when
    /// it has no items at all. When none of them is a child series (a negative key), a blank one is added.
    /// </summary>
    private StudySeries.STUDY_SERIESRow[] GetSeriesRowsForGroup(decimal Series_Group_Key)
    {
      if (logger.IsDebugEnabled)
        logger.DebugFormat("ProcedureCodePicker.GetSeriesRowsForGroup");
      StudySeries ds = new StudySeries();
      RISDataStore.getInstance().loadLookupTable(ds);
      ScreenDesignSeries vScreenDesignSeries = SchedulerConfigurationData.ScreenDataSeries;
      // The group key is concatenated into the filter expression; as a decimal it needs no
      // quoting.
      ScreenDesignSeries.Series_Group_ItemsRow[] vSeries_Group_ItemsRow =
      (ScreenDesignSeries.Series_Group_ItemsRow[])vScreenDesignSeries.Series_Group_Items.Select
      (vScreenDesignSeries.Series_Group_Items.Series_Group_KeyColumn.ColumnName + " = " + Series_Group_Key);

      //build the in clause
      // It starts with NULL, which matches no row, so the list is never empty.
      System.Text.StringBuilder in_clause = new System.Text.StringBuilder("(NULL, ");
      foreach (ScreenDesignSeries.Series_Group_ItemsRow sgir in vSeries_Group_ItemsRow)
      {
        in_clause.Append(sgir.Series_Key);
        in_clause.Append(", ");
      }
      // Drops the trailing ", ".
      in_clause.Remove(in_clause.Length - 2, 2);
      in_clause.Append(")");

      //If the series is a custom one we need to check which SPS_CODES are being used
      SPSCodes vSPSCodes = GetSPSCodesToDisplay();

      //get series rows for the list of series keys.  Note: this includes series inactive children and foreign inactive children
      bool blnChildSeriesFound = false;
      // This first select only collects the series names; the select after it widens the result to
      // every row sharing those names.
      StudySeries.STUDY_SERIESRow[] vSTUDY_SERIESRow = (StudySeries.STUDY_SERIESRow[])ds.STUDY_SERIES.Select
        (ds.STUDY_SERIES.STUDY_SERIES_KEYColumn.ColumnName + " IN " + in_clause.ToString());

      in_clause = new System.Text.StringBuilder("(NULL, ");
      foreach (StudySeries.STUDY_SERIESRow ssr in vSTUDY_SERIESRow)
      {
        in_clause.Append("'");
        // Single quotes are doubled so names containing an apostrophe stay valid inside the
        // DataTable filter literal.
        in_clause.Append(ssr.NAME.Replace("'", "''"));
        in_clause.Append("', ");
      }
      in_clause.Remove(in_clause.Length - 2, 2);
      in_clause.Append(")");
      vSTUDY_SERIESRow = (StudySeries.STUDY_SERIESRow[])ds.STUDY_SERIES.Select
        (ds.STUDY_SERIES.NAMEColumn.ColumnName + " IN " + in_clause.ToString());

      //go through each series
      foreach (StudySeries.STUDY_SERIESRow ssr in vSTUDY_SERIESRow)
      {
        //at the end, we need to know if there is a child series in the series hierarchy
        //if not, we are going to add one
        if (ssr.STUDY_SERIES_KEY < 0)
        {
          blnChildSeriesFound = true;
        }

        //get a hold of the items for this series
        bool blnSpsCodeFitsProtocol = false;
        foreach (DataRow dr in ds.STUDY_SERIES_ITEM.Select(ds.STUDY_SERIES_ITEM.STUDY_SERIES_KEYColumn.ColumnName +
          " = " + ssr.STUDY_SERIES_KEY))
        {
          StudySeries.STUDY_SERIES_ITEMRow ssir = (StudySeries.STUDY_SERIES_ITEMRow)dr;

          //check if all SPS_CODES in these series belong in the protocol
          if (vSPSCodes.SPS_CODE.FindBySPS_CODE_KEY(ssir.SPS_CODE_KEY) == null)
          {
            //at least 1 SPS_CODE is not in the list.
            blnSpsCodeFitsProtocol = false;
            // One code outside the allowed set is enough; the remaining items need no check.
            break;
          }
          else
          {
            blnSpsCodeFitsProtocol = true;
          }
        }
        if (!blnSpsCodeFitsProtocol)
        {
          //if this is true, this series contains spscodes that do not belong in the protocol
          //we need to make this series inactive
          ssr.ACTIVE = "N";
        }
      }

      //if there is no child series, add it to our results
      if (!blnChildSeriesFound)
      {
        vSTUDY_SERIESRow = vSTUDY_SERIESRow.Concat(new[] { ds.STUDY_SERIES.AddSTUDY_SERIESRow(" ", " ", "Y", DateTime.Now, "Y", 1) }).ToArray();
      }
      if (logger.IsDebugEnabled)
        logger.DebugFormat("ProcedureCodePicker.GetSeriesRowsForGroup finished");
      return (StudySeries.STUDY_SERIESRow[])vSTUDY_SERIESRow;
    }
    #endregion

  }
}
