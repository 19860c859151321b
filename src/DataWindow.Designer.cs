#region Using Directives

using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.Logging;

using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;

using Skybound.Controls.VisualStyles;
using Skybound.Windows.Forms;

#endregion

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
# region Public class DataWindow Itself
  /// <summary>
  /// DataWindow
  /// </summary>
  public partial class DataWindow : UserControl, IValidate, ILoadData, IComponents, INotMirrorable
  {

    /// <summary>
    /// dataWindow Logger
    /// </summary>
    public static readonly log4net.ILog dwLogger = LogManager.GetCachedLogger("DataWindowBase.DW");
    public static readonly log4net.ILog gsLogger = LogManager.GetCachedLogger("r2ui.GroupStyles.DataGrid");

    public static bool mShowInfoTips = true;

    private static Dictionary<string, bool> DataSetDotDataTableDotDataColumnAllowsNullCache = new Dictionary<string, bool>();

    #region Data

    private static bool mAboutToSave = false;

    #endregion

    /// <summary>
    /// Saves the current enabled state of the data window controls
    /// </summary>
    public void SaveControlsEnabledState()
    {
      if (_controlsEnabledState == null)
      {
        _controlsEnabledState = new Dictionary<string, bool>();

        if (mControlsCached != null)
        {
          foreach (Control item in mControlsCached)
          {
            if (item.Name != "")
            {
              if (item.Name != "" && !(item is DWPopupWithWebSupportButton) && !(item is DWPopupWithGridWS))
              {
                _controlsEnabledState.Add(item.Name, item.Enabled);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Enables and disables data window controls
    /// </summary>
    private void RestoreControlsEnabledState()
    {
      if (_controlsEnabledState != null)
      {
        if (mControlsCached != null)
        {
          foreach (Control control in mControlsCached)
          {
            if (control.Name != "")
            {
              if (_controlsEnabledState.ContainsKey(control.Name))
              {
                control.Enabled = _controlsEnabledState[control.Name];
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Saves the RadioButton AutoCheck state and turns AutoCheck off.
    /// </summary>
    public void DisableRadioButtonsAutocheck()
    {
      mRadioButtonAutoCheckStatus = new Dictionary<Control, bool>();
      foreach (Control c in mControlsCachedExcludingLables)
      {
        if (c is RadioButton)
        {
          mRadioButtonAutoCheckStatus.Add(c, ((RadioButton)c).AutoCheck);
          ((RadioButton)c).AutoCheck = false;
        }
      }
    }

    /// <summary>
    /// Resets AutoCheck for all RadioButtons back to what it was before DisableRadioButtonsAutocheck was called.
    /// </summary>
    public void RestoreRadioButtonsAutocheck()
    {
      foreach (Control c in mControlsCachedExcludingLables)
      {
        if (c is RadioButton)
        {
          ((RadioButton)c).AutoCheck = mRadioButtonAutoCheckStatus[c];
        }
      }
    }

    /// <summary>
    /// Make sure the controls in this data window are hidden or shown appropriately based on
    /// the enhance property collapsible or the filter property, which may determine that the
    /// control is not visible at the present time.
    /// </summary>
    public void CheckCollapsibility(Control ctr, bool forceShow)
    {
      if (!fieldInfoProvider.GetCollapsible(ctr))
      {
        return;
      }

      if (mSizeBeforeCollapse.ContainsKey(ctr) && (ctr.Visible || forceShow))
      {
        expandControl(ctr, forceShow);
      }
      if (!mSizeBeforeCollapse.ContainsKey(ctr) && !ctr.Visible && !forceShow)
      {
        collapseControl(ctr);
      }
    }

    /// <summary>
    /// Find space that this control takes up but that is not in the control's bounds.
    /// Easiest way to do this would be just to traverse the hierarchy a bottom-up traversal, doing nothing to clean up spaces.
    /// </summary>
    /// <param name="ctr"></param>
    private void collapseControl(Control ctr)
    {
      detectBottomMargins(ctr);
      mSizeBeforeCollapse[ctr] = ctr.Height;
      changeControlHeight(ctr, 0);
      resizeContainers(ctr, false);
    }

    /// <summary>
    /// Everytime there is the posibility of the margins changing, we need to make sure we're storing the correct value.
    /// </summary>
    /// <param name="ctr"></param>
    private void detectBottomMargins(Control ctr)
    {
      while (!mBottomMarginsOfCollapsibleContainers.ContainsKey(ctr.Parent) && ctr.Parent != this)
      {
        mBottomMarginsOfCollapsibleContainers[ctr.Parent] = detectBottomMargin(ctr.Parent);
        ctr = ctr.Parent;
      }
    }

    /// <summary>
    /// Find space that is not in bounds of this control and give it back to the left.
    /// Easiest way to do this would be just to traverse the hierarchy a bottom-up traversal, doing nothing to clean up spaces.
    /// </summary>
    /// <param name="ctr"></param>
    /// <param name="forceShow"></param>
    private void expandControl(Control ctr, bool forceShow)
    {
      detectBottomMargins(ctr);
      changeControlHeight(ctr, mSizeBeforeCollapse[ctr]);
      resizeContainers(ctr, forceShow);
      if (!forceShow)
      {
        mSizeBeforeCollapse.Remove(ctr);
      }
    }

    /// <summary>
    /// Walks up the parents of the modified control and resizes them so that
    /// their stored bottom margins are kept.
    /// </summary>
    /// <param name="modifiedControl"></param>
    private void resizeContainers(Control modifiedControl, bool forceShow)
    {
      for (Control currParent = modifiedControl.Parent;
           (currParent != this.Parent && currParent.Visible) || mSizeBeforeCollapse.ContainsKey(currParent); currParent = currParent.Parent)
       {
        if (isControlEmpty(currParent) && (currParent.Visible || forceShow))
        {
          if (!forceShow)
          {
            if (fieldInfoProvider.GetCollapsible(currParent))
            {
              changeControlHeight(currParent, 0);
            }
          }
          continue;
        }

        int newSize = currParent.Height;
        if (currParent == this)
        {
          newSize = (currParent as DataWindow).AutoScrollMinSize.Height;
          break;
        }

        if (!currParent.Visible && !forceShow)
        {
          if (mSizeBeforeCollapse.ContainsKey(currParent))
          {
            newSize = mSizeBeforeCollapse[currParent];
            mSizeBeforeCollapse[currParent] = newSize + mBottomMarginsOfCollapsibleContainers[currParent] - detectBottomMargin(currParent);
          }
        }
        else
        {
          changeControlHeight(currParent, newSize + mBottomMarginsOfCollapsibleContainers[currParent] - detectBottomMargin(currParent));
        }
      }
    }

    /// <summary>
    /// If the control's parent has no visibile children then we return true.
    /// It's empty...
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    private bool isControlEmpty(Control parent)
    {
      foreach (Control currControl in parent.Controls)
      {
        if (currControl.Height > 0 && currControl.Visible)
          return false;
      }
      return true;
    }

    /// <summary>
    /// highestBottom is the bottom most edge that is bound within its container.
    /// This is what it calculates...
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    private int detectBottomMargin(Control parent)
    {
      int highestBottom = 0;
      foreach (Control currControl in parent.Controls)
      {
        if (currControl.Location.Y + currControl.Height > highestBottom)
        {
          highestBottom = currControl.Location.Y + currControl.Height;
        }
      }

      if (parent.Height == 0 && !parent.Visible)
      {
        //Interesting case - we check what it was held at so it can set far enough down to show all children inside parent,
        //then return that distance down....
        return mSizeBeforeCollapse[parent] - highestBottom;
      }
      int parentSize = parent.Height;
      if (parent is DataWindow)
      {
        parentSize = (parent as DataWindow).AutoScrollMinSize.Height;
      }
      return parentSize - highestBottom;
    }

    /// <summary>
    /// changeControlHeight make newSize logically equiv,,
    /// But actually changes HEIGHT if you give it a DataWindow to work with - Auto Scroll Height!
    /// Because the base class control property is called Height instead of Min/Max scroll height...
    ///
    /// Whatever you set it to, we also roll all the stuff from under it up to keep it together...
    /// </summary>
    /// <param name="ctr"></param>
    /// <param name="newSize"></param>
    private void changeControlHeight(Control ctr, int newSize)
    {
      moveControls(ctr, 0, -(ctr.Height - newSize), isControlBelowMe);

      if (ctr is DataWindow)
      {
        DataWindow dw = ctr as DataWindow;
        dw.AutoScrollMinSize = new System.Drawing.Size(dw.AutoScrollMinSize.Width, newSize);
      }
      else
      {
        ctr.Height = newSize;
      }
    }

    /// <summary>
    /// isControlBelowMe will return false if any of the following conditions are true
    /// 1) It's sibling to something else vertically
    /// 2) Exists in another quadrant, not even above the collapsingControl, and does not share any space either
    /// 3) the otherControl is not horizontally contained on screen between collapsingControl's vertical bounds such that
    /// one can see anything through all the way through both controls.
    /// </summary>
    /// <param name="collapsingControl"></param>
    /// <param name="otherControl"></param>
    /// <returns></returns>
    private bool isControlBelowMe(Control collapsingControl, Control otherControl)
    {
      if (collapsingControl.Parent != otherControl.Parent)
        return false;

      if (collapsingControl.Location.Y + collapsingControl.Height > otherControl.Location.Y)
        return false;

      if (otherControl.Location.X < collapsingControl.Location.X || otherControl.Location.X + otherControl.Width > collapsingControl.Location.X + collapsingControl.Width)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// General function that takes a delegate or function pointer that determines how controls in ctr's siblings
    /// are repositioned based on the requesting control's bounds
    /// </summary>
    /// <param name="ctr"></param>
    /// <param name="xShift"></param>
    /// <param name="yShift"></param>
    /// <param name="verifier"></param>
    private void moveControls(Control ctr, int xShift, int yShift, Func<Control, Control, bool> verifier)
    {
      foreach (Control currControl in ctr.Parent.Controls)
      {
        if (currControl == ctr)
        {
          continue;
        }
        if (verifier(ctr, currControl))
        {
          currControl.Location = new Point(currControl.Location.X + xShift, currControl.Location.Y + yShift);
        }
      }
    }

    /// <summary>
    /// Switches focus to the target control; pressing Escape returns it to the source control.
    /// </summary>
    /// <param name="sourceControl"></param>
    /// <param name="targetControl"></param>
    public void SwitchFocus(Control sourceControl, Control targetControl)
    {
      mFocusSourceControl = sourceControl;
      targetControl.FindForm().KeyPreview = true;
      EventHelper.RegisterEvent(sourceControl.FindForm(), "KeyDown", new KeyEventHandler(DataWindow_KeyDown));

      targetControl.Focus();
    }
    /// <summary>
    /// method returns the focus to a control
    /// </summary>
    public void ReturnFocus()
    {
      if (mFocusSourceControl != null)
      {
        mFocusSourceControl.Focus();
      }
    }

    private void DataWindow_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        ReturnFocus();
      }
    }
    #region Destructor

    /// <summary>
    /// dispose of resources
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      Logger.Log(102105);
      if (this.ParentForm != null)
        {
          EventHelper.UnRegisterEvent(this.ParentForm, "ResizeEnd", new EventHandler(ParentForm_ResizeEnd)); // 17549
          EventHelper.UnRegisterEvent(this.ParentForm, "ResizeBegin", new EventHandler(ParentForm_ResizeBegin)); // 17549
        }

      mNewRowLookup = null; // No need to dispose DataRows

      mHashOfArrayOfControlsByPercentageWidth = null;  // These are just temps themselves...
      mHashOfArrayOfControlsByPercentageLocX = null;

      mDataSets = null;  // They don't get disposed here, just uncached, suite takes care of destructing them...

      mControlsCached = null;

      if (disposing)
      {
        if (!DesignTime.Check)
        {
          if (autoCompleteManager1 != null)
          {
            System.Collections.ArrayList al = ControlHelper.GetControlsByType(this, typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.TextBoxSearch));
            foreach (TextBoxSearch tbs in al)
            {
              autoCompleteManager1.SetAutoComplete(tbs, null); // unsets the datasource

              MethodInfo methodInfo = autoCompleteManager1.GetType().GetMethod("SetAutoComplete");
              methodInfo.Invoke(autoCompleteManager1, new object[] { tbs, null });
            }
            autoCompleteManager1.Dispose();
            autoCompleteManager1 = null;
          }
        }
        if (components != null)
        {
          components.Dispose();
        }
        if (mLinkedDataTable != null)
        {
          mLinkedDataTable.Dispose();
          mLinkedDataTable = null;
        }
      }
      base.Dispose(disposing);
      if(validationiProvider1 != null)
      {
        validationiProvider1.Dispose();
        validationiProvider1 = null;
      }
      if(null != internalHashDataSets)
        internalHashDataSets.Dispose();

      if(null != toolTipForDataGridCells)
      {
        toolTipForDataGridCells.Dispose();
      }
    }
    #endregion
    #region DataWindow InitializeComponent
    /// <summary>
    /// Initializes a new instance of the <see cref="DataWindow"/> class.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager rm = new System.ComponentModel.ComponentResourceManager(typeof(DataWindow));
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.errProvider = new Velneto.RISr2.r2Common.Controls.ErrorProviderFixed(this.components);
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.infoProvider = new Velneto.RISr2.r2Common.Controls.ErrorProviderFixed(this.components);
      this.requiredProvider = new Velneto.RISr2.r2Common.Controls.ErrorProviderFixed(this.components);
      this.fieldInfoProvider = new Velneto.RISr2.DataWindow.DataWindowBase.FieldInfoProvider();
      this.commonProvider = new Velneto.RISr2.DataWindow.DataWindowBase.CommonProvider();
      this.validationiProvider1 = new Velneto.RISr2.DataWindow.DataWindowBase.ValidationiProvider();
      this.strategyProvider = new Velneto.RISr2.DataWindow.DataWindowBase.Providers.StrategyProvider();
      this.groupBoxEnhancements1 = new Velneto.RISr2.DataWindow.DataWindowBase.GroupBoxEnhancements();
      this.errProviderLeft = new Velneto.RISr2.r2Common.Controls.ErrorProviderFixed(this.components);
      this.autoCompleteManager1 = new Skybound.AutoComplete.AutoCompleteManager(this.components);
      this.alertProvider = new Velneto.RISr2.r2Common.Controls.ErrorProviderFixed(this.components);
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.requiredProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.errProviderLeft)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).BeginInit();
      this.SuspendLayout();

      //
      // errProvider
      //
      this.errProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
      this.errProvider.ContainerControl = this;
      //
      // infoProvider
      //
      this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
      this.infoProvider.ContainerControl = this;
      this.infoProvider.Icon = ((System.Drawing.Icon)(rm.GetObject("infoProvider.Icon")));
      //
      // requiredProvider
      //
      this.requiredProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
      this.requiredProvider.ContainerControl = this;
      this.requiredProvider.Icon = ((System.Drawing.Icon)(rm.GetObject("requiredProvider.Icon")));
      //
      // validationiProvider1
      //
      this.validationiProvider1.errProvider = null;
      this.validationiProvider1.errProviderLeft = null;
      //
      // errProviderLeft
      //
      this.errProviderLeft.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
      this.errProviderLeft.ContainerControl = this;
      this.errProviderLeft.RightToLeft = true;
      //
      // alertProvider
      //
      this.alertProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
      this.alertProvider.ContainerControl = this;
      this.alertProvider.Icon = ((System.Drawing.Icon)(rm.GetObject("alertProvider.Icon")));
      //
      // fieldInfoProvider
      //
      this.fieldInfoProvider.SetAutoResize(this, false);
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(204)))),((int)(((byte)(218)))));
      this.fieldInfoProvider.SetDataSet(this, "");
      this.fieldInfoProvider.SetDataTable(this, "");
      this.fieldInfoProvider.SetDateToNumDynamicDayCutoff(this, 0);
      this.fieldInfoProvider.SetDateToNumDynamicMonthCutoff(this, 0);
      this.fieldInfoProvider.SetDateToNumDynamicWeekCutoff(this, 0);
      this.fieldInfoProvider.SetDefaultValueDS(this, "");
      this.fieldInfoProvider.SetDefaultValuesEditor(this, "");
      this.fieldInfoProvider.SetDesignComment(this, "");
      this.fieldInfoProvider.SetSupportDefaultValueBackslash(this, false);
      this.fieldInfoProvider.SetDisabledDefaultValue(this, null);
      this.fieldInfoProvider.SetField(this, "");
      this.fieldInfoProvider.SetFilterField(this, "");
      this.fieldInfoProvider.SetFilterValue(this, "");
      this.fieldInfoProvider.SetFilterValueLookupTable(this, "");
      this.fieldInfoProvider.SetItemValueLookupTable(this, "");
      this.fieldInfoProvider.SetLinkedTo(this, "");
      this.fieldInfoProvider.SetLinkedToDataGridRow(this, "");
      this.Name = "DataWindow";
      this.fieldInfoProvider.SetRuntimeEnhance(this, false);
      this.fieldInfoProvider.SetShowValues(this, "");
      this.Size = new System.Drawing.Size(469, 309);
      this.commonProvider.SetToolTipText(this, "");
      ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.requiredProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.errProviderLeft)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Store time per control loaded
    /// </summary>
    public static Dictionary<Type, System.Diagnostics.Stopwatch> mLoadTimeByControlType = new Dictionary<Type, System.Diagnostics.Stopwatch>();

    public static bool AllowDispose = false;
  }
# endregion

}
