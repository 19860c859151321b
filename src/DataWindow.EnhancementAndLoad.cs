using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.SchedulingEditors;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DefaultValues;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Interfaces;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase;
using r2lib;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    [DesignerAttribute(typeof(ParentControlDesigner))]
    public partial class DataWindow : UserControl, IValidate, ILoadData, Velneto.RISr2.r2Common.Controls.IComponents, INotMirrorable
    {
        public void ControlEnhancement()
        {
            bool rightToLeft = GUIIntercept.getRightToLeft();
           // only flip the datawindow if the window doe not explicitly say it is already RIGHT TO LEFT.
            // if automirroring is on then the .net framework is supposed to figure this out.
            // only mirro containers.
            if (RightToLeftTranslate & rightToLeft)
            if ((RightToLeftTranslate) && (GUIIntercept.getRightToLeft()))
            {
                if (RightToLeft != RightToLeft.Yes) 
                {
                    RightToLeft = RightToLeft.Yes;
                }

                // mirror panels and groups
                ArrayList groupBoxes = ControlHelper.GetControlsByType(this, typeof(Panel));
                groupBoxes.AddRange(ControlHelper.GetControlsByType(this, typeof(GroupBox)));
                MirrorHelper.MirrorContainerList(groupBoxes);
             }

            //split this foreach structure into several different loops.
            //at the beginning neuter all the controls while the 
            //processing occurs
            ArrayList allControls = ControlHelper.GetControls(this);
            foreach (Control ctr in allControls)
            {
                ctr.SuspendLayout();
            }
            try
            {
                // Create the top level tooltip manager for datawindow
                // This will allow tool tip output from the controls for
                // field info errors
                toolTipNormal = new UltraToolTipManager(components);
                toolTipNormal.DisplayStyle = ToolTipDisplayStyle.Default;
                toolTipNormal.InitialDelay = 500;

                bool nullifyGridDatasource = GUIConfiguration.getInstance().getBoolean("NullifyGridDatasouce", true);

                foreach (Control ctr in allControls)
                {
                    if (nullifyGridDatasource && (ctr is DataGrid))
                    {
                        (ctr as DataGrid).BindingContext = new BindingContext();
                    }

                    // This can mark the control as run-time hidden, so it has to run before the
                    // GetRunTimeHide check below.
                    HideFloatingControl(ctr);

                    if (fieldInfoProvider.GetRunTimeHide(ctr))
                    {
                        Panel container = null;
                        if (Controls.Count > 0)
                        {
                            // Only a zero-width panel named "runtimeHide" sitting at child index 0
                            // is reused as the hidden-control container. Any other first child
                            // makes a new panel, which is then inserted at index 0, so later
                            // hidden controls find and reuse it.
                            container = Controls[0] as Panel;
                            if (container != null)
                            {
                                if ((container.Text != "runtimeHide") || (container.Width != 0))
                                {
                                    container = null;
                                }
                            }
                        }

                        if (container == null)
                        {
                            // The panel is 0 by 0 in size, so controls moved into it are clipped
                            // out of view but are still in the control tree and stay reachable by
                            // name.
                            container = new Panel();
                            container.Text = "runtimeHide";
                            container.Size = new Size(0, 0);
                            container.Location = new Point(10, 10);
                            Controls.Add(container);
                            // Index 0 is where the reuse check on the previous lines looks, so the
                            // container must stay first in Controls.
                            Controls.SetChildIndex(container, 0);
                            container.TabStop = false;
                        }

                        if (ctr.Parent != container)
                        {
                            if (ctr.Parent!= null)
                            {
                                // Hidden controls are taken out of their parent and put into the
                                // zero-size container. Tab stops are cleared so focus can never
                                // land on a control the user cannot see.
                                ctr.Parent.Controls.Remove(ctr);
                                container.Controls.Add(ctr);
                                //put all of the hidden controls into a new invisible panel.
                                ctr.TabStop = false;
                                container.TabStop = false;
                            }
                        }
                    }

                    if (ctr is CustomControls.GridButtonBase)
                    {
                        ((CustomControls.GridButtonBase)ctr).GridButtonBase_Layout(ctr, null);
                    }

                    if (validationiProvider1.GetIsRequired(ctr) || (!string.IsNullOrEmpty(validationiProvider1.GetValidationEditor(ctr))) || (!string.IsNullOrEmpty(validationiProvider1.GetCustomValidator(ctr))))
                    {
                        HasValidationRules = true;
                    }

                    if (fieldInfoProvider.GetTooltipFromText(ctr))
                    {
                        if (ctr.Visible)
                        {
                            EventHelper.RegisterEvent(ctr, "TextChanged", new EventHandler(ctr_updateTooltip));
                        }
                    }

                    
                    Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.RuntimeConfigurableControlEnhancement.DoEnhancement(ctr, this);
                }

                // The cache is taken after the hide loop above, so it already shows controls moved
                // into the runtimeHide panel.
                mControlsCached = ControlHelper.GetControls(this);
                mControlsHashed = new Dictionary<string, Control>();

                foreach (Control ctr in mControlsCached)
                {
                    // Names are upper-cased so that lookups ignore case. If two controls have the
                    // same name apart from case, the later one in the list replaces the earlier
                    // one.
                    mControlsHashed[ctr.Name.ToUpper()] = ctr; 
                }

                foreach (Control ctr in ControlHelper.GetControls(this))
                {
                    DefaultValueHelper.FindDefaultValue(this, ctr);
                }

                mControlsCachedExcludingLables = new ArrayList();
                foreach (Control ctr in mControlsCached)
                {
                    // Only controls whose exact type is Label are left out. Subclasses such as
                    // DataMappedLabel stay in the list, and so do controls without a name.
                    if (!ctr.GetType().Equals(typeof(Label)) && ctr.Name.Length > 0)
                        mControlsCachedExcludingLables.Add(ctr);

                    if (!fieldInfoProvider.GetOnScreenKeyboardType(ctr).StartsWith("NONE"))
                    {
                        if (!(ctr is DataGrid))
                        {
                            string linkedTo = fieldInfoProvider.GetLinkedTo(ctr);
                            if ((linkedTo != null) && (linkedTo.Length > 0))
                            {
                                // The linked label is searched for starting from the grandparent,
                                // so it can sit beside the control's own container. The search
                                // falls back to the parent when there is no grandparent.
                                Control label = ctr.Parent.Parent;
                                if (label == null)
                                {
                                    label = ctr.Parent;
                                }

                                label = ControlHelper.FindControlByName(linkedTo, label) as Label;
                                if (label != null)
                                {
                                    Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(label,
                                        "MouseDown", new MouseEventHandler(lbl_MouseClick));
                                }
                            }
                            Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr,
                                "MouseDown", new MouseEventHandler(ctrOnScreenKeyboard_MouseDown));
                        }
                    }
                }


                findDefaultedControls();

                // Move datawindow so it's not overlapping with the caption where the toolbox show/hide button is
                int topContentPosition = 6;
                // Only the first top-level control found above y = 6 is used to work out the
                // shift. All top-level controls then move down by that amount. For example, a
                // control at y = 2 moves everything down by 4.
                foreach (Control ctr in Controls)
                {
                    if (ctr.Location.Y < topContentPosition)
                    {
                        // Record the current window content container's relative position
                        int locationDifference = topContentPosition - ctr.Location.Y;

                        // Move all controls down by this much
                        foreach (Control dwCtr in Controls)
                        {
                            dwCtr.Location = new Point(dwCtr.Location.X, dwCtr.Location.Y + locationDifference);
                        }
                        // The loop stops after one shift, because Controls was just changed and
                        // one offset is applied to everything.
                        break;
                    }
                }

                // CacheSizeInfoForControl can set DWAutoResize to false part way through this
                // loop. Controls after that point are still cached, because the condition is
                // checked only once.
                if (DWAutoResize)
                {
                    foreach (Control ctr in mControlsCached)
                    {
                        CacheSizeInfoForControl(ctr);
                    }
                }
                 
            }
            finally
            {
                // ResumeLayout runs in finally so that an exception during enhancement does not
                // leave every control with its layout suspended.
                foreach (Control ctr in allControls)
                {
                    ctr.ResumeLayout();
                }
            }
            // Caption repositioning happens after layout has resumed, and it walks each top-level
            // control's subtree recursively.
            foreach (Control ctl in Controls)
            {
                if (rightToLeft)
                {
                    PositionCaptionToRight(ctl);
                }
            }
        }

        /// <summary>
        /// handler function to register the tooltip update.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctr_updateTooltip(object sender, EventArgs e)
        {
            toolTip.SetToolTip((Control)sender, ((Control)sender).Text);
        }

        private void HideFloatingControl(Control ctr)
        {
            string linkedToDataGridRow = fieldInfoProvider.GetLinkedToDataGridRow(ctr);
            DataGrid dataGrid = ControlHelper.FindControlByName(linkedToDataGridRow, this) as DataGrid;

            if (GUIConfiguration.getInstance().HideDWFloatingControls)
            {
                if (dataGrid != null)
                {
                    if (!fieldInfoProvider.GetRunTimeHide(ctr))
                    {
                        Point dataGridLocattion = CalculateAbsoluteLocation(dataGrid);
                        Rectangle dataGridRect = new Rectangle(dataGridLocattion, dataGrid.Size);

                        Point controlLocation = CalculateAbsoluteLocation(ctr);
                        Rectangle controlRect = new Rectangle(controlLocation, ctr.Size);

                        // A control whose absolute rectangle lies wholly inside its linked grid's
                        // rectangle is marked hidden. A control that only partly overlaps the grid
                        // stays visible.
                        if (dataGridRect.Contains(controlRect))
                            fieldInfoProvider.SetRunTimeHide(ctr, true);
                    }
                }
            }
        }

        private Point CalculateAbsoluteLocation(Control ctr)
        {
            Point absoluteLocation = ctr.Location;

            // The offsets of each ancestor are added up to the DataWindow, but the DataWindow's
            // own offset is not added. Both rectangles compared above are therefore in DataWindow
            // coordinates. For example, a control at (5,5) inside a panel at (100,40) gives
            // (105,45).
            for (Control parentControl = ctr; ((parentControl.Parent != null) && (parentControl.Parent != this)); parentControl = parentControl.Parent)
            {
                absoluteLocation.X += parentControl.Parent.Location.X;
                absoluteLocation.Y += parentControl.Parent.Location.Y;
            }

            return absoluteLocation;
        }

        /// <summary>
        /// resets the location of the captions to the store side of the groupbox
        /// </summary>
        /// <param name="ugr"></param>
        private void PositionCaptionToRight(Control ugr)
        {
			if (ugr is UltraGroupBox)
            {
               ((UltraGroupBox)ugr).CaptionAlignment = GroupBoxCaptionAlignment.Far;  
            }

            //required for lab
            foreach(Control ctrl in ugr.Controls)
            {
                PositionCaptionToRight(ctrl);
            }
        }

        /// <summary>
        /// given a lable find the control it is linked to and trigger its on screen keyboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_MouseClick(object sender, MouseEventArgs e)
        {
            string lblName = ((Label)sender).Name;
            foreach (Control ctr in mControlsCachedExcludingLables)
            {
                string linkedTo = fieldInfoProvider.GetLinkedTo(ctr);
                if (lblName.Equals(linkedTo))
                {
                    if (ctr is Combobox)
                    {
                        //focus wont be in the right place when used with touch skins
                        //so unless you happen to click right on the combo box itself, it didnt work to pop
                        //the onscreen keyboard. To really fix this the focus vis. needs to be re-written,
                        //but this should solve this problem.
                        Combobox cmb = ctr as Combobox;
                        cmb.OpenList();
                        System.Windows.Forms.Application.DoEvents();       
                    }
                    else
                    {
                        ctr.Focus();
                    }
                    ctrOnScreenKeyboard_MouseDown(ctr, null);
                    return;
                }
            }
        }

        /// <summary>
        /// trigger the on screen keyboard for the control.
        /// </summary>
        public void ctrOnScreenKeyboard_MouseDown(object sender, MouseEventArgs e)
        {
            Control ctr = sender as Control;
            string OnScreenKeyboardType = fieldInfoProvider.GetOnScreenKeyboardType(sender as Control);

            //for now just display the text keyboard and the number keypad, if the field value is numeric then switch ot the number keypad after 
            // the event. 9/29/05
            if (OnScreenKeyboardType.Equals("TEXT"))
            {
                OnScreenKeyBoard.SetValue(ctr, OnScreenKeyBoard.KeyBoardType.Text);
            }
            else if (OnScreenKeyboardType.Equals("NUMERIC"))
            {
                OnScreenKeyBoard.SetValue(ctr, OnScreenKeyBoard.KeyBoardType.Numeric);
            }
            else
            {
                OnScreenKeyBoard.SetValue(ctr, OnScreenKeyBoard.KeyBoardType.NumericCalc);
            }
        }

        /// <summary>
        /// We only want to try to auto resize controls that use the outer edges of the datasetwindow for positioning
        /// i.e. left/top,bottom/right  BUT this causes a problem with the caption placement, which is why 'GetSingleLeftTopControl' expects controls to be
        /// on the left and top as a transform matrix cannot specify the correct scaling change for top/bottom/left/right anchored controls
        /// therefore when we resize, we know the left controls will remain the same and we can just scale them to determine their position in relation to the form.
        /// </summary>
        /// <param name="ctr"></param>
        private void CacheSizeInfoForControl(Control ctr)
        {
            if (ctr is VScrollBar)
            {
                return;
            }

            // if the control's anchor includes a right an left anchor, then we will need to determine how the container is resized
            // otherwise it will be difficult to tell when this control can also be shrunk.
            if ((ctr.Anchor & (AnchorStyles.Left | AnchorStyles.Right)) == (AnchorStyles.Left | AnchorStyles.Right))
            {
                DWAutoResize = false;

            }
            else
            {
                // stash this block for use later on
                Decimal controlWidth = (decimal)ctr.Width / (decimal)Width;
                Decimal controlLeftLocation = (decimal)ctr.Location.X / (decimal)Width;

                // This is used with the redesigned grid.  Each column is its own control.
                if (ctr is DataGrid)
                {
                    if (((DataGrid)ctr).TableStyles.Count > 0)
                    {
                        // Only the first table style's columns are grouped by width. Column style
                        // objects go into the same width buckets as controls.
                        foreach (DataGridColumnStyle column in ((DataGrid)ctr).TableStyles[0].GridColumnStyles)
                        {
                            Decimal columnPercentageWidth = (decimal)column.Width / (decimal)Width;
                            if (!mHashOfArrayOfControlsByPercentageWidth.Contains(columnPercentageWidth))
                            {
                                mHashOfArrayOfControlsByPercentageWidth[columnPercentageWidth] = new ArrayList();
                            }
                            ArrayList controlArrayByPercentageWidth = (ArrayList)mHashOfArrayOfControlsByPercentageWidth[columnPercentageWidth];
                            controlArrayByPercentageWidth.Add(column);
                        }
                    }
                }

                if (!(mHashOfArrayOfControlsByPercentageWidth.Contains(controlWidth)))
                {
                    mHashOfArrayOfControlsByPercentageWidth[controlWidth] = new ArrayList();
                }
                if (!(mHashOfArrayOfControlsByPercentageLocX.Contains(controlLeftLocation)))
                {
                    mHashOfArrayOfControlsByPercentageLocX[controlLeftLocation] = new ArrayList();
                }

                ArrayList controlArrayByWidth = (ArrayList)mHashOfArrayOfControlsByPercentageWidth[controlWidth];
                controlArrayByWidth.Add(ctr);

                ArrayList controlArrayByLocX = (ArrayList)mHashOfArrayOfControlsByPercentageLocX[controlLeftLocation];
                controlArrayByLocX.Add(ctr);
            }
        }

        /// <summary>
        /// Styles the controls and registers their event handlers on first load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataWindow_Load(object sender, EventArgs e)
        {
            TimeDiffHelper.Mark(Name);

            if (DesignMode)
            {
                return;
            }

            if (DesignTime.Check)
            {
                return;
            }

            // Enabling rules and group styles are applied on every load. The code after the
            // mBlnFirstLoad check runs only once.
            if (mControlsCached != null)
            {
                foreach (Control control in mControlsCached)
                {
                    if (control is LinkOrderToVisitButton)
                    {
                        Control theForm = ControlHelper.FindParentForm(control);
                        if (theForm != null)
                        {
                            if (theForm.Name == "ContextAwareDiagnose")
                            {
                                control.Enabled = false;
                            }
                        }
                    }
                    if (control is SelectVisitButton)
                    {
                        Control theForm = ControlHelper.FindParentForm(control);
                        if (theForm != null)
                        {
                            if (theForm.Name == "ContextAwareDiagnose")
                            {
                                control.Enabled = false;
                            }
                        }
                    }
                    if (control is DWPopupWithGridWS)
                    {
                        control.Enabled = false;
                        // The popup is enabled only when a PPSDetail data set is present and has
                        // at least one PPS row. Otherwise it stays disabled.
                        if (mHashDataSets.Contains("PPSDetail"))
                        {
                            if (((PPSDetail)mHashDataSets["PPSDetail"]).PPS.Count > 0)
                                control.Enabled = true;
                        }
                    }
                    ApplyGroupStyleToControl(control);
                }
            }

            if (!mBlnFirstLoad)
            {
                return;
            }

            mBlnFirstLoad = false;

            AutoScroll = true;

            // ControlEnhancement may already have been called from outside, so it runs here only
            // if the caches have not been built.
            if (mControlsCached == null)
            {
                ControlEnhancement();
            }
            InitValidator();

            bool bDisplayFocusFrames = fieldInfoProvider.GetDisplayFocusFrames(this);

            foreach (Control ctr in mControlsCached)
            {
                if (bDisplayFocusFrames)
                {
                    Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr,
                        "GotFocus", new EventHandler(ctr_VisualizeFocus));
                }

                // These controls skip styling and the whole event-registration block below. Only
                // focus-frame registration above applies to them.
                if (ctr is SplitContainer)
                {
                    continue;
                }

                if (ctr is System.Windows.Forms.WebBrowser)
                {
                    continue;
                }

                if (ctr is ChromiumWebBrowserControl)
                {
                    continue;
                }

                // Changed, now reduce style information and use method of applying styles and themes to controls
                StyleManager.Style(ctr);

                if ((ctr is DataMappedLabel) && (fieldInfoProvider.GetDataLoadingEnabled(ctr)))
                {
                    if (commonProvider.GetUseGroupStyle(ctr))
                    {
                        ctr.ForeColor = StyleManager.SE_DataMappedLabel_ForeColor;
                    }

                    ctr.Text = "";
                }

                // Labels, buttons and group boxes get no change tracking. Placing this check after
                // styling means they are still styled.
                if ((ctr is System.Windows.Forms.Label))
                {
                    continue;
                }
                if ((ctr is Button))
                {
                    continue;
                }
                // Skip any items that would interfere with group border coloring
                if (ctr is GroupBox || ctr is UltraGroupBox)
                {
                    continue;
                }

                // Only register controls that save data in TextChanged event, else register these data collect controls
                if (fieldInfoProvider.GetDataSavingEnabled(ctr))
                {
                    Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr,
                        "TextChanged", new EventHandler(ctr_TextChanged));
                }

                if ((!(ctr is DataGrid)) && (!(ctr is DataWindow)) && (!(ctr is Panel)) &&
                            (!(ctr is GroupBox)) && (!(ctr is UltraGroupBox)))
                {
                    Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr,
                        "GotFocus", new EventHandler(ctr_GotFocusSelectText));

                    if ((ctr is UltraDateTimeEditor))
                    {
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr, 
                            "GotFocus", new EventHandler(ctr_GotFocus));
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr, 
                            "LostFocus", new EventHandler(ctr_LostFocus));
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent((UltraDateTimeEditor)ctr, 
                            "ValueChanged", new EventHandler(UltraDateTime_ValueChanged));
                    }
                        // Check for TextBoxSearch control, which is derived  from combobox so this must go first; use lost focus event
                    else if ((ctr is TextBoxSearch))
                    {
                        // added for paste fix, if the box does not get focus paste does not work
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent((TextBoxSearch)ctr,
                            "SelectedKeyChanged", new EventHandler(ctr_LostFocus));

                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr, 
                            "GotFocus", new EventHandler(ctr_GotFocus));
                    }
                    else if ((ctr is CheckBox))
                    {
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent((CheckBox)ctr,
                            "Click", new EventHandler(ctr_LostFocus));
                    }
                        //check for custom drawing control
                    else if ((ctr is DrawingControlFinal.DrawingToolControl))
                    {
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent((DrawingControlFinal.DrawingToolControl)ctr,
                            "ChangesMade", new EventHandler(ctr_LostFocus));
                    }
                    else if ((ctr is RadioButton))
                    {
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent((RadioButton)ctr, 
                            "Click", new EventHandler(ctr_LostFocus));
                    }
                    else if (ctr is MetadataTreeView)
                    {
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent((MetadataTreeView)ctr, 
                            "NodeSelected", new EventHandler(registerControlForNextTick));
                    }
                    else if (ctr is Combobox)
                    {
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr, "GotFocus", new EventHandler(ctr_GotFocus));
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent((Combobox)ctr, "SelectionChangeCommitted", new EventHandler(ctr_LostFocus));
                    }
                        else if (ctr is NumericUpDown)
                        {
                            Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr,
                                "GotFocus", new EventHandler(ctr_GotFocus));
                            Velneto.RISr2.Lib.util.EventHelper.RegisterEvent((NumericUpDown)ctr,
                                "ValueChanged", new EventHandler(ctr_LostFocus));
                        }
                    else if (ctr is DataMappedLabel)
                    {
                    }
                    //not sure what truly is going on here, but this seems to create an infinite loop which causes
                    //durathion to crash in lots of places when you create a reading. Any work around would be great
                    else if (ctr is CustomControls.AppointmentCalendar.AppointmentCalendarCtr)
                    {
                    }
                    else if (ctr is CustomControls.MultiselectionPicker.MultiSelectDropDown)
                    {
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent((CustomControls.MultiselectionPicker.MultiSelectDropDown)ctr,
                            "DropDownClosed", new EventHandler(ctr_LostFocus));
                    }
                    else
                    {
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr, 
                            "LostFocus", new EventHandler(ctr_LostFocus));
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr, 
                            "GotFocus", new EventHandler(ctr_GotFocus));
                    }
                }

                // Static item setup runs only for combo boxes that already have items at load
                // time.
                if ((ctr is ComboBox) && (((ComboBox)ctr).Items.Count > 0))
                {
                    ComboBox comboBox = (ComboBox)ctr;
                    ControlHelper.InitComboBoxStaticItems(comboBox);
                }

                if (mShowInfoTips)
                {
                    string sToolTipText = toolTip.GetToolTip(ctr).Trim();
                    if (sToolTipText.Length > 0)
                    {
                        // The info tip is shown through the info provider only for fields that are
                        // not required. Required fields keep that provider free for validation
                        // errors.
                        if (!validationiProvider1.GetIsRequired(ctr))
                        {
                            ValidationiProvider.MySetError(infoProvider, ctr, sToolTipText);
                        }
                    }
                }

                // Data-bound controls and controls linked to a grid row are reset, so no value
                // left from design time shows before real data is loaded.
                if (fieldInfoProvider.GetDataLoadingEnabled(ctr) ||
                    (fieldInfoProvider.GetLinkedToDataGridRow(ctr) != null && fieldInfoProvider.GetLinkedToDataGridRow(ctr).Length > 0))
                {
                    ControlHelper.ResetControl(ctr);
                }
            }

            // Read-only state is applied after every handler is registered, and relationships are
            // set up last so that controls no longer need to reference tables.
            SetReadonly(mReadonlyDataSetNames);

            //after the datawindow has loaded, hook up all the child relationships such that controls no loger need to reference
            //tables. MessageData, ImgPacs etc.
            mLinkedDataTable.InitRelationships();

            Logger.Log(102104, "Load End: " + DateTime.Now.TimeOfDay);
        }

        private void ctr_RemoveFocusVisualization(object sender, EventArgs e)
        {
            if (!(sender is Control))
                return;
        }

        public void registerFocusVisualization(Control ctr, string eventName)
        {
            if (fieldInfoProvider.GetDisplayFocusFrames(this))
            {
                Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(ctr,
                        eventName, new EventHandler(ctr_VisualizeFocus));
            }
        }

        internal void ctr_VisualizeFocus(object sender, EventArgs e)
        {
            //it is possible that this function can run twice, once when one
            //control is prefetched and again for the actual one.
            if (currentlyGettingFocused != null)
                return;
            if (currentlyFocused != null)
            {
                if (currentlyFocused == sender)
                {
                    return;
                }
            }
            if (!(sender is Control))
                return;

            Control ctr = sender as Control;
            if (!ctr.Visible)
                return;


            //there is a strange behavior that often results in this new control having a 
            //strange datagrid focus event first that changes the location of the control to the last
            //grid col control before the focus event actually gets called normally. I cant find any reason
            //for this event to want to happen. but i make sure to set the location each time that i use it.
            if (ctr.Parent is DataGridTable)
                ctr = ctr.Parent;

            SuspendLayout();

            string mirroredLocation;

            mirroredLocation = fieldInfoProvider.GetLinkedTo(ctr);
            currentlyGettingFocused = ctr;

            Control oldBorder = null;
            if (currentlyFocused != null)
            {
                oldBorder = currentlyFocused.Parent;
                //there are somtimes double focus events where one control is focused
                //first then seemingly randomly a different control gets focused right
                //after. this check makes sure that the border has been set for the control
                //that has registered that it has focus.
                if (oldBorder.Name.StartsWith("FocusFrameFor"))
                {
                    currentlyFocused.Parent.Parent.Controls.Add(currentlyFocused);
                    currentlyFocused.Location = new Point(oldBorder.Location.X + 1, oldBorder.Location.Y + 1);
                    oldBorder.Parent.Controls.Remove(oldBorder);
                }
            }

            //if there is no border for this control make one. otherwise use the
            //old border
            if (oldBorder == null)
            {
                BorderPanel teste = null;
                teste = new BorderPanel();
                teste.Name = "FocusFrameFor" + ctr.Name;
                teste.BorderColor = Color.Red;
                oldBorder = teste;
            }

            // The frame is one pixel bigger on every side, so the control at (1,1) inside it
            // leaves a 1-pixel red border. For example, a 100x20 control at (10,10) gets a 102x22
            // frame at (9,9).
            oldBorder.Location = new Point(ctr.Location.X - 1, ctr.Location.Y - 1);
            oldBorder.Size = new Size(ctr.Width + 2, ctr.Height + 2);
            oldBorder.TabIndex = ctr.TabIndex;
            ctr.Parent.Controls.Add(oldBorder);
            // Trying to restrict this to only run once per control since something 
            // seems to be getting in a loop
            supressLostFocus = true;
            ctr.Parent = oldBorder;
            supressLostFocus = false;
            ctr.Location = new Point(1, 1);

            currentlyFocused = ctr;
            currentlyGettingFocused = null;
            ResumeLayout();
            //after the new visualizer is created, set the focus back to the 
            //original control *after* storing it for resetting later.
            ctr.Focus();
            if (ctr is Combobox)
            {
                // The OS check result is cached after the first combobox focus, so the
                // configuration is read only once.
                if (!fixDropdownFocusBug.HasValue)
                {
                    fixDropdownFocusBug = comapreOSVersionToConfigValue("OSVersionsWithFocusBug");
                }

                if (fixDropdownFocusBug.Value == true)
                {
                    // When the user is tabbing, the list is not forced to reopen, so tab
                    // navigation does not stop on an open dropdown.
                    if (!Keyboard.IsKeyPressed(System.Windows.Forms.Keys.Tab))//if the user is tabbing this must be avoided!!
                    {
                        ((Combobox)ctr).DropDownClosed += new EventHandler(DataWindow_DropDownClosed);
                        if (!forcedDropDowns.Contains((Combobox)ctr))
                        {
                            forcedDropDowns.Add((Combobox)ctr);
                        }

                    }
                }
            }
        }

        private bool? comapreOSVersionToConfigValue(string configValue)
        {
            string comboboxFix = GUIConfiguration.getInstance().getString(configValue);
            // Each entry has the form Platform.Major.Minor and is compared with the running OS. An
            // entry with fewer than three dot-separated parts throws IndexOutOfRangeException.
            string[] OSvectors = comboboxFix.Split(',');

            foreach (string vector in OSvectors)
            {
                string[] vectorParts = vector.Split('.');
                if ((vectorParts[0] == Environment.OSVersion.Platform.ToString())
                    && (vectorParts[1] == Environment.OSVersion.Version.Major.ToString())
                    && (vectorParts[2] == Environment.OSVersion.Version.Minor.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        private void DataWindow_DropDownClosed(object sender, EventArgs e)
        {
            if (sender is Combobox)
            {
                Combobox comboBox = (Combobox)sender;
                // This handler removes itself, so each forced reopen happens once per focus.
                comboBox.DropDownClosed -= new EventHandler(this.DataWindow_DropDownClosed);
                if (forcedDropDowns.Contains(comboBox))
                {
                    // The list is reopened once after its first close. Focus handling on the
                    // listed OS versions closes it right after it opens.
                    comboBox.DroppedDown = true;
                    forcedDropDowns.Remove(comboBox);
                }
            }
        }

        private void ctr_TextChanged(object sender, EventArgs e)
        {
            // The previous flag is saved and restored rather than cleared, so nested change events
            // do not reset an outer change that is still in progress.
            bool blnPrevInChange = mBlnInChange;
            mBlnInChange = true;

            try
            {
                // Changes caused by validation, or by loading data from the parent control, do not
                // count as user edits and raise no change event.
                if ((validationiProvider1.IsValidationRunning) || (mBlnLoadingDataFromParentControl))
                    return;

                Control ctr = sender as Control;
                if (ctr != null)
                {
                    FireChangesMadeEvent(ctr);
                }
            }
            finally
            {
                mBlnInChange = blnPrevInChange;
            }
        }

        private void ctr_GotFocusSelectText(object sender, EventArgs e)
        {
            // Protect against recursion
            if (blnInGotFocus)
                return;
            blnInGotFocus = true;

            try
            {
                // All text is selected only when Tab is held down, so clicking into a field keeps
                // the caret where the user clicked.
                if (Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_TAB))
                {
                    Control ctr = (Control)sender;

                    // Note that if the user tabs to a text control, text is entered into the box
                    // without all of the text actually being highlighted. So we need to do this.
                    // Should also work for combo boxes and other control types though.
                    ControlHelper.SelectAllText(ctr);
                }
            }
            finally
            {
                // Always remove blocking flag
                blnInGotFocus = false;
            }
        }

        private void UltraDateTime_ValueChanged(object sender, EventArgs e)
        {
            UltraDateTimeEditor valueControl = (UltraDateTimeEditor)sender;
            // The change is committed only when the editor holds a valid date, so half-typed dates
            // are not treated as changes.
            if (valueControl.IsDateValid)
            {
                ctr_LostFocus(sender, null);
            }
        }

        private void ctr_GotFocus(object sender, EventArgs e)
        {
            if (sender is NumericUpDown)
            {
                ((NumericUpDown)sender).Select(0, ((Control)sender).Text.Length);
            }

            mPrevControl = (Control)sender;
            object valueFromControl = ControlHelper.GetValueFromControl(mPrevControl);
            if (valueFromControl == null)
            {
                // A null value is stored as an empty string, so the later comparison with the
                // previous value does not need to handle null.
                valueFromControl = "";
            }
            // These controls can have multiple times in their
            // textbox and using 'ToString()' is resulting in a blank.
            if ((sender is VelnetoDateTimePicker) || (sender is TextBoxSearch))
            {
                // These controls store "-" as their previous value instead of their text. Any
                // value they report later will therefore differ from it.
                mPrevValue = "-";
            }
            else
                mPrevValue = valueFromControl.ToString();
        }
    }
}
