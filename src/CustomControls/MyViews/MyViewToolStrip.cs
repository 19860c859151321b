/*
 * Builds and drives the toolbar of saved grid layouts for one worklist, and applies the chosen
 * layout through an ILayoutDataMaintainer. Initialize must run first: it stores the worklist name
 * and maintainer, then rebuilds the strip. RefreshMyViewsToolbar is the single rebuild path:
 * group-view buttons go left of the first separator and personal-view buttons are appended after
 * it. Every load passes through LoadGridLayout, which rebuilds the strip before deserializing, so
 * callers re-apply the highlight afterwards with ToggleMyViewButtonsVisualFeatures. The
 * right-click handlers park the chosen view's key and name in the Tag and Text of a context menu,
 * and the menu item handlers read them back from there. Preferences are read and written through
 * UserPreferenceContainer.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Login;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Utils;
using System.Collections.Generic;
using ILog = log4net.ILog;

#endregion

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MyViews
{
    public partial class MyViewToolStrip : UserControl, IViewMenuItem
    {
        /// <summary>
        /// Shared by every instance; each handler checks IsDebugEnabled before building its
        /// interpolated message, so the strings are only formatted when debug logging is on.
        /// </summary>
        public static readonly ILog logMyViewToolStriplogger = LogManager.GetCachedLogger(
            "r2DataWindow.DataWindowBase.CustomControls.MyViews");

        /// <summary>
        /// Translated once per instance, this text serves both as the visible name of the built-in
        /// layout and as the sentinel key that marks it, so update, rename and delete compare
        /// against it to refuse changes to the built-in layout.
        /// </summary>
        private readonly string _systemDefaultMyViewDescription = GUIIntercept.ApplyTranslation("System Default");

        #region Constructor

        public MyViewToolStrip()
        {
            InitializeComponent();
            // The list is readonly and is created only here, so it lives as long as the control;
            // it only shrinks through Remove calls and is never reassigned.
            _groupBtnsViewed = new List<string>();
            // The strip's foreground colour comes from the shared style settings rather than the
            // designer.
            tsMyViewToolStrip.ForeColor = StyleManager.SE_Label_ForeColor;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only by Initialize. Loading, clearing filters and saving all go through it, so any
        /// handler that runs before Initialize dereferences null.
        /// </summary>
        private ILayoutDataMaintainer LayoutDataMaintainer { get; set; }
        /// <summary>
        /// Passed through unchanged to every MyViewMaintainer this control creates.
        /// </summary>
        public string GroupKey { get; set; }
        /// <summary>
        /// Held as a string, but most preference calls need it as a decimal. Convert.ToDecimal
        /// turns null into 0, while an empty or non-numeric string throws FormatException, so only
        /// LoadGroupViewsToolBarItems and LoadGroupViewsToolsStripMenuItems check for empty first.
        /// </summary>
        public string ModalityScheduleGroup { get; set; }
        /// <summary>
        /// Holds the key of the last stored layout that deserialized without error; loading the
        /// built-in layout leaves it unchanged.
        /// </summary>
        public string ViewMenuKey { get; set; }
        /// <summary>
        /// Keys of group views opened from the new-view menu during this session.
        /// RefreshMyViewsToolbar re-creates their buttons, so they survive rebuilds until they are
        /// deleted, marked Always Show or made the group default. Duplicates are kept out by
        /// Contains checks before each Add.
        /// </summary>
        public readonly List<string> _groupBtnsViewed;

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Must be called before any other member, because the handlers depend on WorklistName and
        /// LayoutDataMaintainer.
        /// </summary>
        public void Initialize(string worklistName, ILayoutDataMaintainer maintainer)
        {
            WorklistName = worklistName;
            LayoutDataMaintainer = maintainer;

            // Remove pre-existing desired control items
            this.tsMyViewToolStrip.Items.Clear();

            // Drops any context menu left on the strip by an earlier right-click on a view button,
            // so a stale view menu cannot open.
            tsMyViewToolStrip.ContextMenuStrip = null;


            // Load WorkList Toolbar (left part of toolstrip)
            // clear filters icon +
            tsMyViewToolStrip.Items.Add(tsbClearFilters);

            // view filters icon +
            tsMyViewToolStrip.Items.Add(tsbRevealFilters);

            //Patient history refresh button
            tsMyViewToolStrip.Items.Add(tsbLoadPatientHistory);

            // inserting a separator
            ToolStripSeparator separator = new ToolStripSeparator();
            // Adding a designer item here moves it out of whatever collection held it before,
            // because a ToolStripItem belongs to one strip at a time.
            this.tsMyViewToolStrip.Items.Add(separator);

            // paging toolbar visible --
            tsMyViewToolStrip.Items.Add(this.tsSeparator2);

            // paging text --
            this.tsbNextPage.Text = GUIIntercept.ApplyTranslation("Next Page");
            // Labels are translated at run time, replacing the designer's untranslated text.
            this.tsbNextPage.ToolTipText = GUIIntercept.ApplyTranslation("Next Page");
            // add paging items here -
            tsMyViewToolStrip.Items.Add(this.tsbNextPage);
            this.tsbPreviousPage.Text = GUIIntercept.ApplyTranslation("Previous Page");
            this.tsbPreviousPage.ToolTipText = GUIIntercept.ApplyTranslation("Previous Page");
            // add paging items here -
            tsMyViewToolStrip.Items.Add(this.tsbPreviousPage);


            // RefreshMyViewsToolbar clears the strip again and adds its own separators, so the
            // strip ends up with the layout that RefreshMyViewsToolbar builds.
            RefreshMyViewsToolbar();
        }

        #endregion

        #region Properties

        public String WorklistName { get; set; }

        #endregion

        #region Handlers

        /// <summary>
        /// Picks and loads the startup layout. The personal default wins, then the group default,
        /// then the built-in layout. For example, with no personal default and group default "G7",
        /// group data for "G7" is loaded and the "G7" button is highlighted. ModalityScheduleGroup
        /// must parse as a decimal.
        /// </summary>
        public void SetDefaultMyView()
        {
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                     $"Methos: SetDefaultMyView. Modality schedule group is: {ModalityScheduleGroup}");
            // Looks up the personal default for the current user, worklist and schedule group.
            string aWorklistViewKey = UserPreferenceContainer.getInstance().getDefaultWorklistView(UserContext.getInstance().userPersonKey,
                                                                                                            WorklistName, ModalityScheduleGroup);
            // Looks up the group default for the same worklist.
            string groupKey = UserPreferenceContainer.getInstance().getDefaultGroupView(Convert.ToDecimal(ModalityScheduleGroup), WorklistName);
            // Both lookups treat an empty string the same as null, so an empty stored key falls
            // through to the next choice.
            if ((string.IsNullOrEmpty(aWorklistViewKey)) && (string.IsNullOrEmpty(groupKey)))
            {
                if (logMyViewToolStriplogger.IsDebugEnabled)
                    logMyViewToolStriplogger.Debug(
                    $"Methos: SetDefaultMyView. There is no default My view && group view selected for this user. The System Default layout will be uploaded. Modality schedule group is: {ModalityScheduleGroup}");
                // The sentinel description doubles as the key for the highlight call at the end.
                aWorklistViewKey = _systemDefaultMyViewDescription;
                // true tells LoadGridLayout to read personal view data.
                LoadGridLayout(aWorklistViewKey, true);
            }
            else if (string.IsNullOrEmpty(aWorklistViewKey))
            {
                if (logMyViewToolStriplogger.IsDebugEnabled)
                    logMyViewToolStriplogger.Debug(
                        $"Methos: SetDefaultMyView. There is no default My view selected for this user. The  Default Group view layout will be uploaded. Modality schedule group is: {ModalityScheduleGroup}");
                aWorklistViewKey = groupKey;
                // false makes LoadGridLayout read group view data, because the key belongs to a
                // group view.
                LoadGridLayout(aWorklistViewKey, false);
            }
            else
            {
                if (logMyViewToolStriplogger.IsDebugEnabled)
                    logMyViewToolStriplogger.Debug(
                        $"Methos: SetDefaultMyView. There is a default My view selected for this user - and it will be uploaded. Modality schedule group is: {ModalityScheduleGroup}");
                LoadGridLayout(aWorklistViewKey, true);
            }
            // Runs after the load because LoadGridLayout rebuilds every button with a plain font.
            ToggleMyViewButtonsVisualFeatures(aWorklistViewKey);
        }

        /// <summary>
        /// Rebuilds the whole strip from stored preferences. The first separator must be in place
        /// before the group buttons are made, because MakeGroupViewsToolbarItem finds its insert
        /// position from that separator. Group buttons land left of it and personal buttons are
        /// appended after tsSeparator2.
        /// </summary>
        public void RefreshMyViewsToolbar()
        {
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug("Method: RefreshMyViewsToolbar");
            tsMyViewToolStrip.Items.Clear();

            // Clears any view menu left on the strip by an earlier right-click.
            tsMyViewToolStrip.ContextMenuStrip = null;

            ToolStripSeparator separator = new ToolStripSeparator();
            tsMyViewToolStrip.Items.Add(separator);

            tsMyViewToolStrip.Items.Add(tsSeparator2);
            
            LoadGroupViewsToolBarItems();
            // Personal view buttons are appended, so they come after both separators.
            LoadMyViewsToolbar();
            // Rebuilds the new-view menu so its group entries match the current preferences.
            LoadGroupViewsToolsStripMenuItems();
        }

        /// <summary>
        /// Adds the Always Show group views first, then the ones opened this session. A key found
        /// in both lists gets one button only, because MakeGroupViewsToolbarItem skips a button
        /// that already exists. Without a schedule group only the session list is used.
        /// </summary>
        public void LoadGroupViewsToolBarItems()
        {
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug("Method: LoadGroupViewsToolBarItems. Loading recently viewed + Always Show Group Views"); 
            string[] groupViewKeys = null;
            // Checked here because Convert.ToDecimal throws on an empty string.
            if (!string.IsNullOrEmpty(ModalityScheduleGroup))
            {
                groupViewKeys = UserPreferenceContainer.getInstance().getAlwaysShowGroupViews(Convert.ToDecimal(ModalityScheduleGroup), WorklistName);
            }
           
            if ((groupViewKeys != null) && (groupViewKeys.Length > 0))
            {
                foreach (string key in groupViewKeys)
                {
                    if (logMyViewToolStriplogger.IsDebugEnabled)
                        logMyViewToolStriplogger.Debug($"Method: LoadGroupViewsToolBarItems. Sending group key: {key} to be created ");

                    MakeGroupViewsToolbarItem(key);
                }
                // LoadGroupViewsToolsStripMenuItems clears the menu before filling it, so calling
                // it here and again below rebuilds the same menu rather than adding entries twice.
                LoadGroupViewsToolsStripMenuItems();
            }


            // The null check cannot fail, because the readonly list is set in the constructor; the
            // Count test skips an empty list.
            if ((_groupBtnsViewed != null) && (_groupBtnsViewed.Count > 0))
            {
                foreach (string key in _groupBtnsViewed)
                {
                    if (logMyViewToolStriplogger.IsDebugEnabled)
                        logMyViewToolStriplogger.Debug($"Method: LoadGroupViewsToolBarItems. Sending group key: {key} to be created because it was recently viewed");
                    MakeGroupViewsToolbarItem(key);
                }
                LoadGroupViewsToolsStripMenuItems();
            }
        }

        /// <summary>
        /// Inserts one button for a group view, left of the first separator. Worked example: on a
        /// strip of [separator, tsSeparator2] the separator is at index 0, so the position becomes
        /// -1 and is clamped to 0. A later call finds [G1, separator, ...], the separator is at
        /// index 1, so it again inserts at 0, giving [G2, G1, separator, ...]. Group buttons
        /// therefore appear in reverse order of creation.
        /// </summary>
        private void MakeGroupViewsToolbarItem(string aWorklistViewKey)
        {
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug($"Method: MakeGroupViewsToolbarItem. Displaying group key: {aWorklistViewKey} on tool bar");
            Logger.Log(100974);
            // The displayed name comes from preferences. The duplicate test below needs both name
            // and key to match.
            string viewName = UserPreferenceContainer.getInstance().getWorkListGroupViewName(aWorklistViewKey);
            bool canCreateItem = true;
            // Used as the position only when the strip has no separator, in which case the button
            // goes at the end.
            int itemPosition = tsMyViewToolStrip.Items.Count;
            foreach (ToolStripItem tempButton in tsMyViewToolStrip.Items)
            {
                // Only items before the first separator are compared, because the loop breaks
                // there, so a personal button with the same key and text after the separator does
                // not block creation.
                if ((tempButton.Text == viewName) && (tempButton.Tag.ToString() == aWorklistViewKey))
                {
                    canCreateItem = false;
                }
                if (tempButton is ToolStripSeparator)
                {
                    // Index minus one puts the new button just before the item that precedes the
                    // separator, or at the front when the separator comes first.
                    itemPosition = tsMyViewToolStrip.Items.IndexOf(tempButton) - 1;
                    break;
                }

            }
            if (canCreateItem)
            {
                ToolStripButton viewButton = new ToolStripButton
                {
                    Tag = aWorklistViewKey,
                    Text = viewName,
                    DisplayStyle = ToolStripItemDisplayStyle.Text
                };

                // Handlers are attached through EventHelper rather than with +=.
                EventHelper.RegisterEvent(viewButton, "Click", new EventHandler(GroupViewsButtonClick));
                EventHelper.RegisterEvent(viewButton, "MouseDown", new MouseEventHandler(GroupViewsButtonMouseDown));
                // Insert rejects a negative index, so the -1 produced when the separator is first
                // is clamped to 0.
                if (itemPosition == -1)
                    itemPosition = 0;
                tsMyViewToolStrip.Items.Insert(itemPosition, viewButton);
            }

        }

        /// <summary>
        /// A right-click makes the group-view menu the strip's context menu and sets which items it
        /// shows. Worked example: for an Always Show view that is already the group default, only
        /// "Do not Always Show" of the three toggled items is visible. A view that is not Always
        /// Show shows "Set as Group Default" and "Always Show" and hides "Do not Always Show".
        /// </summary>
        private void GroupViewsButtonMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Assigning the strip's ContextMenuStrip makes Windows Forms open this menu for
                // the right-click.
                tsMyViewToolStrip.ContextMenuStrip = contextMenuStripGroupViews;
                // The menu's Tag and Text carry the clicked view's key and name to the menu item
                // handlers, which read them instead of the sender.
                contextMenuStripGroupViews.Tag = (string)((ToolStripButton)sender).Tag.ToString();
                contextMenuStripGroupViews.Text = (string)((ToolStripButton)sender).Text;

                decimal schedGroup = Convert.ToDecimal(ModalityScheduleGroup);

                // Each right-click reads the Always Show list from preferences again, so the menu
                // reflects the latest stored state.
                string[] groupViewKeys = UserPreferenceContainer.getInstance().getAlwaysShowGroupViews(schedGroup, WorklistName);
                bool isAlwaysShow = false;
                if ((groupViewKeys != null) && (groupViewKeys.Length > 0))
                {
                    foreach (string key in groupViewKeys)
                    {
                        if (contextMenuStripGroupViews.Tag.ToString().Equals(key))
                        {
                            isAlwaysShow = true;
                            break;
                        }
                    }
                }

                if (isAlwaysShow)
                {
                    // Items are found by the names the designer gave them, so renaming a menu item
                    // in the designer breaks these lookups.
                    contextMenuStripGroupViews.Items["removeFromMenuToolStripMenuItem"].Visible = true;
                    contextMenuStripGroupViews.Items["alwaysShowToolStripMenuItem"].Visible = false;

                    // The current group default is hidden from "Set as Group Default" because
                    // choosing it again would change nothing.
                    string groupKey = UserPreferenceContainer.getInstance().getDefaultGroupView(schedGroup, WorklistName);
                    if ((contextMenuStripGroupViews.Tag.ToString().Equals(groupKey)))
                    {
                        contextMenuStripGroupViews.Items["setAsGroupDefaultToolStripMenuItem"].Visible = false;
                    }
                    else
                    {
                        contextMenuStripGroupViews.Items["setAsGroupDefaultToolStripMenuItem"].Visible = true;
                    }
                }
                else
                {
                    contextMenuStripGroupViews.Items["removeFromMenuToolStripMenuItem"].Visible = false;
                    contextMenuStripGroupViews.Items["setAsGroupDefaultToolStripMenuItem"].Visible = true;
                    contextMenuStripGroupViews.Items["alwaysShowToolStripMenuItem"].Visible = true;

                }

            }
        }

        /// <summary>
        /// Runs after the menu opens, so it can read the menu's real width and position.
        /// </summary>
        private void ContextMenuStripGroupViewsOpened(object sender, EventArgs e)
        {
            SetMenuPosition(contextMenuStripGroupViews);
        }

        /// <summary>
        /// Saves the grid's current state over the right-clicked group view after a Yes/No
        /// confirmation. The built-in layout is refused with a message before any dialog appears.
        /// </summary>
        private void ToolStripMenuUpdateGroupViewClick(object sender, EventArgs e)
        {
            Logger.Log(102220);

            // Tag is null until a group button has been right-clicked, so the handler does nothing
            // before that.
            if ((contextMenuStripGroupViews == null) || (contextMenuStripGroupViews.Tag == null)) return;
            String aViewToUpdate = contextMenuStripGroupViews.Tag.ToString();
            if (_systemDefaultMyViewDescription.Equals(aViewToUpdate))
            {
                // The translated template carries a {0} placeholder that is filled with the
                // built-in layout's description.
                string msg = GUIIntercept.ApplyTranslation("The {0} GroupView cannot be altered.");

                MessageBoxCS.Show(string.Format(msg, _systemDefaultMyViewDescription), false);
                return;
            }

            // The maintainer is not re-initialized, so the grid keeps its current layout and only
            // the stored copy changes.
            UpdateGridLayoutForGroup(aViewToUpdate);
            ToggleMyViewButtonsVisualFeatures(aViewToUpdate);
        }

        /// <summary>
        /// Repeats the built-in-layout check, so it also holds for any other caller. The
        /// confirmation defaults to No through Button2, and nothing changes unless the user answers
        /// Yes.
        /// </summary>
        private void UpdateGridLayoutForGroup(string aViewToUpdate)
        {
            Logger.Log(102240);

            if ((aViewToUpdate != null) && !_systemDefaultMyViewDescription.Equals(aViewToUpdate))
            {
                if (logMyViewToolStriplogger.IsDebugEnabled)
                    logMyViewToolStriplogger.Debug(
                        $"Method: UpdateGridLayoutForGroup. Updating Group View key: {aViewToUpdate} layout");
                DialogResult dr = MessageBoxCS.Show(@"Are you sure you would like to update this group view?", @"Update Group View",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (dr == DialogResult.Yes)
                {
                    // A fresh MyViewMaintainer captures the grid's current layout through the
                    // shared LayoutDataMaintainer.
                    MyViewMaintainer aMyView = new MyViewMaintainer(WorklistName, LayoutDataMaintainer, GroupKey, ModalityScheduleGroup);
                    aMyView.SaveCurrentWorklistGroupView(aViewToUpdate, true);
                    // Rebuilds the strip so the stored name and key are shown again.
                    RefreshMyViewsToolbar();
                }
            }
        }
        

        /// <summary>
        /// Opens a modal rename box seeded with the group view's current name. The rename is stored
        /// only if the user confirms with OK and the new name is set and is not the built-in
        /// layout's name.
        /// </summary>
        private void RenameGroupViewToolStripMenuItemClick(object sender, EventArgs e)
        {
            Logger.Log(100977);

            if ((contextMenuStripGroupViews != null) && (contextMenuStripGroupViews.Tag != null))
            {
                string aWorklistViewKey = contextMenuStripGroupViews.Tag.ToString();
                // The Text was copied from the right-clicked button in GroupViewsButtonMouseDown.
                string layoutName = contextMenuStripGroupViews.Text;

                if (logMyViewToolStriplogger.IsDebugEnabled)
                    logMyViewToolStriplogger.Debug($"Method: RenameGroupViewToolStripMenuItemClick. Renaming View key: {aWorklistViewKey}.");
                // Angle brackets are removed from the seed name, so a name shown as "<Late shift>"
                // is offered for editing as "Late shift".
                layoutName = layoutName.Replace("<", "").Replace(">","");
                // The true argument marks this maintainer as editing a group view; the personal
                // rename passes false.
                var aMyView = new MyViewMaintainer(WorklistName, LayoutDataMaintainer, layoutName, true, GroupKey, ModalityScheduleGroup);

                // The dialog is sized to the maintainer control and placed at the mouse pointer,
                // which is why StartPosition is Manual.
                FormCS pop = new FormCS
                {
                    FormBorderStyle = FormBorderStyle.FixedToolWindow,
                    Text = GUIIntercept.ApplyTranslation("Rename View"),
                    AccessibleName = "UI.Misc.MyViews.GroupViews",
                    ClientSize = new Size(aMyView.Size.Width, aMyView.Size.Height),
                    ShowInTaskbar = false,
                    StartPosition = FormStartPosition.Manual,
                    Location = new Point(MousePosition.X, MousePosition.Y)
                };

                FormCS _oFormCS;
                _oFormCS = pop;
                _oFormCS.Controls.Add(aMyView);
                // The form is registered before it is shown, so authorization settings apply to
                // the dialog's controls.
                AuthorizationManager.Register(_oFormCS);

                DialogResult dr = _oFormCS.ShowDialog();
                if (dr.Equals(DialogResult.OK))
                {
                    if ((aMyView.LayoutName != null) && !_systemDefaultMyViewDescription.Equals(aMyView.LayoutName))
                    {
                        aMyView.RenameCurrentWorklistGroupView(aWorklistViewKey, aMyView.LayoutName);
                        RefreshMyViewsToolbar();
                    }
                }
                // A form shown with ShowDialog is hidden, not disposed, when it closes, so it is
                // disposed explicitly whatever the result.
                _oFormCS.Dispose();
                

                // The rebuild inside RefreshMyViewsToolbar left every button plain, so the renamed
                // view is highlighted again by its key.
                ToggleMyViewButtonsVisualFeatures(aWorklistViewKey);
            }
        }

        /// <summary>
        /// Deletes the right-clicked group view. The built-in layout is refused with a message. Any
        /// exception thrown during the delete is logged with its stack trace and reported to the
        /// user instead of reaching the event loop.
        /// </summary>
        private void DeleteFromGroupToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    "Method: DeleteFromGroupToolStripMenuItemClick. Deleting View button clicked");

            if ((contextMenuStripGroupViews != null) && (contextMenuStripGroupViews.Tag != null))
            {
                string aViewToDelete = contextMenuStripGroupViews.Tag.ToString();

                if (_systemDefaultMyViewDescription.Equals(aViewToDelete))
                {
                    string msg = GUIIntercept.ApplyTranslation("The {0} GroupView cannot be deleted.");
                    MessageBoxCS.Show(string.Format(msg, _systemDefaultMyViewDescription), false);
                    return;
                }


                try
                {
                    if (logMyViewToolStriplogger.IsDebugEnabled)
                        logMyViewToolStriplogger.Debug(
                            $"Method: DeleteFromGroupToolStripMenuItemClick. Deleting View key: {aViewToDelete}.");
                    DeleteGridLayoutForGroup(aViewToDelete);
                }
                catch (Exception ex)
                {
                    Logger.Log(125407, $"{ex.Message}{Environment.NewLine}{ex.StackTrace}");
                    MessageBoxCS.Show("The Group View cannot be deleted.", true);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, defaulting to No. After a Yes the key is removed from the session
        /// list before the rebuild, so the deleted view's button is not re-created from that list.
        /// </summary>
        private void DeleteGridLayoutForGroup(string aViewToDelete)
        {
            Logger.Log(100965);
            DialogResult dr = MessageBoxCS.Show(@"Are you sure you would like to delete this group view?", @"Delete Group View", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (dr == DialogResult.Yes)
            {
                if (logMyViewToolStriplogger.IsDebugEnabled)
                    logMyViewToolStriplogger.Debug(
                        $"Method: DeleteGridLayoutForGroup. Deleting GRoup View key: {aViewToDelete}.");

                if (_groupBtnsViewed.Contains(aViewToDelete))
                {
                    _groupBtnsViewed.Remove(aViewToDelete);
                }

                // The preference is removed before the rebuild, so RefreshMyViewsToolbar no longer
                // finds the view among the Always Show keys.
                UserPreferenceContainer.getInstance().deleteWorkListGroupView(aViewToDelete);
                RefreshMyViewsToolbar();
                string WorkListName = ViewMenuKey;
                if (WorkListName == aViewToDelete)
                {
                    string myViewKey = UserPreferenceContainer.getInstance().getDefaultWorklistView(UserContext.getInstance().userPersonKey,
                        WorklistName, null);
                    string myGroupViewKey = UserPreferenceContainer.getInstance().getDefaultGroupView(Convert.ToDecimal(ModalityScheduleGroup), WorklistName);
                    if ((string.IsNullOrEmpty(myViewKey)) && (string.IsNullOrEmpty(myGroupViewKey)))
                    {
                        myViewKey = _systemDefaultMyViewDescription;
                        LoadGridLayout(myViewKey, true);
                    }
                    else if (string.IsNullOrEmpty(myViewKey))
                    {
                        myViewKey = myGroupViewKey;
                        LoadGridLayout(myViewKey, false);
                    }
                    else
                    {
                        LoadGridLayout(myViewKey, true);
                    }
                    WorkListName = myViewKey;
                }

                ToggleMyViewButtonsVisualFeatures(WorkListName);
            }
        }

        /// <summary>
        /// Takes the right-clicked group view off the Always Show list and rebuilds the strip. The
        /// group default is refused, so the group default always stays Always Show. Tag must
        /// already be set by a right-click, or Tag.ToString throws.
        /// </summary>
        private void RemoveFromMenuToolStripMenuItemClick(object sender, EventArgs e)
        {
            string viewKey = contextMenuStripGroupViews.Tag.ToString();
            string groupKey = UserPreferenceContainer.getInstance().getDefaultGroupView(Convert.ToDecimal(ModalityScheduleGroup), WorklistName);
            if (!viewKey.Equals(groupKey))
            {
                UserPreferenceContainer.getInstance().removeWorkListGroupAsAlwaysShow(contextMenuStripGroupViews.Tag.ToString());
                RefreshMyViewsToolbar();
            }
            else
            {
                MessageBoxCS.Show(@"The Default View for the group must be set to 'Always Show'.");
            }
        }

        /// <summary>
        /// Marks the right-clicked group view as Always Show. Its key is dropped from the session
        /// list because the Always Show list now brings its button back on each rebuild. The strip
        /// is not rebuilt here.
        /// </summary>
        private void AlwaysShowToolStripMenuItemClick(object sender, EventArgs e)
        {
            string viewKey = contextMenuStripGroupViews.Tag.ToString();
            UserPreferenceContainer.getInstance().setWorkListGroupAsAlwaysShow(contextMenuStripGroupViews.Tag.ToString());
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Method: AlwaysShowToolStripMenuItemClick. Set View key: {contextMenuStripGroupViews.Tag.ToString()} as always show");
            if (_groupBtnsViewed.Contains(viewKey))
            {
                _groupBtnsViewed.Remove(viewKey);
            }
        }

        /// <summary>
        /// Makes the right-clicked group view the group default. Because a personal default
        /// outranks a group default in SetDefaultMyView, the user's personal default is also
        /// cleared. Worked example: group default "G1", personal default "P3", choosing "G2"
        /// removes "G1", sets "G2" and removes "P3". Choosing "G1" again only removes "P3".
        /// </summary>
        private void SetAsGroupDefaultToolStripMenuItemClick(object sender, EventArgs e)
        {
            Logger.Log(100991);

            var aWorklistViewKey = contextMenuStripGroupViews.Tag.ToString();
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug($"Method: SetAsGroupDefaultToolStripMenuItemClick. Requested default group View key: {aWorklistViewKey}. ");
            // A blank key makes the handler do nothing.
            if (!string.IsNullOrWhiteSpace(aWorklistViewKey))
            {
                string currentDefaultGrpView = UserPreferenceContainer.getInstance().getDefaultGroupView(Convert.ToDecimal(ModalityScheduleGroup), WorklistName);
                string currentDefaultMyView = UserPreferenceContainer.getInstance().getDefaultWorklistView(UserContext.getInstance().userPersonKey,
                                                                                                            WorklistName, ModalityScheduleGroup);
                if (!aWorklistViewKey.Equals(currentDefaultGrpView))
                {
                    if (logMyViewToolStriplogger.IsDebugEnabled)
                        logMyViewToolStriplogger.Debug($"Method: SetAsGroupDefaultToolStripMenuItemClick. Current default Group View key: {currentDefaultGrpView}. ");
                    // The old group default is removed before the new one is set, so at most one
                    // group default is kept per call.
                    UserPreferenceContainer.getInstance().removeDefaultWorklistGroup(currentDefaultGrpView);
                    UserPreferenceContainer.getInstance().setWorkListGroupAsDefault(contextMenuStripGroupViews.Tag.ToString());
                    // Only a non-blank personal default is removed.
                    if(!string.IsNullOrWhiteSpace(currentDefaultMyView))
                    {
                        UserPreferenceContainer.getInstance().removeDefaultWorklist(currentDefaultMyView);
                    }
                    if (_groupBtnsViewed.Contains(contextMenuStripGroupViews.Tag.ToString()))
                    {
                        _groupBtnsViewed.Remove(contextMenuStripGroupViews.Tag.ToString());
                    }                   
                }
                else if (currentDefaultMyView != null)
                {
                    if (logMyViewToolStriplogger.IsDebugEnabled)
                        logMyViewToolStriplogger.Debug($"Method: SetAsGroupDefaultToolStripMenuItemClick. Current default my view key: {currentDefaultMyView}");
                    UserPreferenceContainer.getInstance().removeDefaultWorklist(currentDefaultMyView);
                }
            }
        }

        /// <summary>
        /// Rebuilds the new-view menu as "Add MyView..." and "System Default", followed by every
        /// group view of the schedule group. Worked example: three group keys give five items, and
        /// a separator is then inserted at index 2, just after "System Default". With no group keys
        /// no separator is added.
        /// </summary>
        public void LoadGroupViewsToolsStripMenuItems()
        {
            string[] groupViewKeys = null;
            if (!string.IsNullOrEmpty(ModalityScheduleGroup))
            {
                groupViewKeys = UserPreferenceContainer.getInstance().getWorkListModalityScheduleGroup(Convert.ToDecimal(ModalityScheduleGroup), WorklistName);
            }
            // Clearing first makes repeated calls rebuild the menu instead of appending to it. The
            // two fixed items are re-added after the clear.
            myViewsContextStripNewView.Items.Clear();
            myViewsContextStripNewView.Items.Add(myViewsNewContextMenuItemAddMyView);
            myViewsContextStripNewView.Items.Add(systemDefaultToolStripMenuItem);

            if ((groupViewKeys != null) && (groupViewKeys.Length > 0))
            {
                foreach (string key in groupViewKeys)
                {
                    if (logMyViewToolStriplogger.IsDebugEnabled)
                        logMyViewToolStriplogger.Debug($"Method: LoadGroupViewsToolsStripMenuItems. Sending group view key: { key} to be created");
                    MakeGroupViewsToolStripMenuItem(key);
                }
                // More than two items means at least one group entry was added after the two fixed
                // items.
                if (myViewsContextStripNewView.Items.Count > 2)
                    myViewsContextStripNewView.Items.Insert(myViewsContextStripNewView.Items.IndexOf(systemDefaultToolStripMenuItem) + 1, new ToolStripSeparator());
            }
             
        }

        /// <summary>
        /// Appends one menu entry for a group view, keyed by Tag and labelled with the stored name.
        /// Unlike MakeGroupViewsToolbarItem it performs no duplicate check, so a key that appears
        /// twice in the source list appears twice in the menu.
        /// </summary>
        private void MakeGroupViewsToolStripMenuItem(string listViewItemKey)
        {
            string name = UserPreferenceContainer.getInstance().getWorkListGroupViewName(listViewItemKey);
            ToolStripMenuItem tempMenuItem = new ToolStripMenuItem
            {
                Tag = listViewItemKey,
                DisplayStyle = ToolStripItemDisplayStyle.Text,
                Text = UserPreferenceContainer.getInstance().getWorkListGroupViewName(listViewItemKey)
            };
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Method: MakeGroupViewsToolStripMenuItem. Creating ToolStripMenuItem with key: { listViewItemKey} ");

            // Handlers are attached through EventHelper rather than with +=, as for the toolbar
            // buttons.
            EventHelper.RegisterEvent(tempMenuItem, "Click", new EventHandler(GroupViewsMenuItemClick));

            myViewsContextStripNewView.Items.Add(tempMenuItem);
        }

        /// <summary>
        /// Loads the clicked group button's layout from group data and highlights it.
        /// ToolStripItem.ToString returns the item's Text, so a sender whose text is the translated
        /// "System Default" takes the built-in-layout branch.
        /// </summary>
        private void GroupViewsButtonClick(object sender, EventArgs e)
        {
            string myViewKey;
            string name;
            if ((sender == null) || (sender.ToString() == GUIIntercept.ApplyTranslation("System Default")))
            {
                myViewKey = GUIIntercept.ApplyTranslation("System Default");
                name = GUIIntercept.ApplyTranslation("System Default");
            }
            else
            {
                // Tag holds the view key set in MakeGroupViewsToolbarItem; the cast assumes the
                // sender is a ToolStripButton.
                myViewKey = (string)((ToolStripButton)sender).Tag.ToString();
                name = ((ToolStripButton)sender).Text;
            }
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Method: GroupViewsButtonClick. Group view button click. View Key: {myViewKey}. Name of view: {name}");

           
            // The built-in layout is recognised only when both key and name equal the sentinel,
            // and then it is loaded with type true.
            if ((_systemDefaultMyViewDescription.Equals(myViewKey)) && (_systemDefaultMyViewDescription.Equals(name)))
            {
                LoadGridLayout(myViewKey, true);
                ToggleMyViewButtonsVisualFeatures(myViewKey);
            }
            else
            {
                LoadGridLayout(myViewKey, false);
                ToggleMyViewButtonsVisualFeatures(myViewKey);
            }
        }

        /// <summary>
        /// Opens a group view from the new-view menu. It also creates a toolbar button for the view
        /// and records the key in the session list, so the button survives the rebuild that
        /// LoadGridLayout performs next.
        /// </summary>
        private void GroupViewsMenuItemClick(object sender, EventArgs e)
        {
            string myViewKey;
            string name;
            if ((sender == null) || (sender.ToString() == GUIIntercept.ApplyTranslation("System Default")))
            {
                myViewKey = GUIIntercept.ApplyTranslation("System Default");
                name = GUIIntercept.ApplyTranslation("System Default");
            }
            else
            {
                myViewKey = (string)((ToolStripMenuItem)sender).Tag.ToString();
                name = ((ToolStripMenuItem)sender).Text;
                // The button is created before the key is recorded, and the menu is then rebuilt.
                MakeGroupViewsToolbarItem(myViewKey);
                LoadGroupViewsToolsStripMenuItems();
                // The key is recorded before LoadGridLayout runs, so its rebuild re-creates this
                // button from the session list.
                if(!_groupBtnsViewed.Contains(myViewKey))
                    _groupBtnsViewed.Add(myViewKey);
            }
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Method: GroupViewsMenuItemClick. Group view menu item was click. View Key: {myViewKey}. Name of view: {name}");

            if ((_systemDefaultMyViewDescription.Equals(myViewKey)) && (_systemDefaultMyViewDescription.Equals(name)))
            {
                LoadGridLayout(myViewKey, true);
            }
            else
            {
                // Group views are loaded from group data, hence false.
                LoadGridLayout(myViewKey, false);
                ToggleMyViewButtonsVisualFeatures(myViewKey);
            }
        }

        /// <summary>
        /// Appends one button per personal view for the current user, worklist and schedule group,
        /// in the order the preferences return them. A null or empty result adds nothing.
        /// </summary>
        public void LoadMyViewsToolbar()
        {
            decimal personKey = UserContext.getInstance().userPersonKey;

            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Method: LoadMyViewsToolbar. Loading My Views. Person Key: {personKey}, worklist name: {WorklistName}, modality schedule group key: {ModalityScheduleGroup}");

            string[] aWorklistViewKeys = UserPreferenceContainer.getInstance().getWorkListViewsBasedOnModSchedGroup(personKey, WorklistName, ModalityScheduleGroup);


            if ((aWorklistViewKeys != null) && (aWorklistViewKeys.Length > 0))
            {
                foreach (string aWorklistViewKey in aWorklistViewKeys)
                {
                    if (logMyViewToolStriplogger.IsDebugEnabled)
                        logMyViewToolStriplogger.Debug(
                            $"Method: LoadMyViewsToolbar. Sending view Key: {aWorklistViewKey} to MakeMyViewsToolbarItem ");
                    MakeMyViewsToolbarItem(aWorklistViewKey);
                }
            }
        }

        /// <summary>
        /// Builds a personal-view button labelled with the stored view name and appends it at the
        /// end of the strip, after the separators. Unlike the group buttons, there is no duplicate
        /// check.
        /// </summary>
        private void MakeMyViewsToolbarItem(String aWorklistViewKey)
        {
            Logger.Log(100974);

            var viewButton = new ToolStripButton
            {
                Tag = aWorklistViewKey,
                Text = UserPreferenceContainer.getInstance().getWorkListViewName(aWorklistViewKey),
                DisplayStyle = ToolStripItemDisplayStyle.Text,
            };
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Method: MakeMyViewsToolbarItem. ToolStripButton was created, view key: {aWorklistViewKey}, name: {viewButton.Text} ");
            EventHelper.RegisterEvent(viewButton, "Click", new EventHandler(MyViewsButtonClick));
            EventHelper.RegisterEvent(viewButton, "MouseDown", new MouseEventHandler(MyViewsButtonMouseDown));

            tsMyViewToolStrip.Items.Add(viewButton);
        }

        /// <summary>
        /// A right-click makes the personal-view menu the strip's context menu and passes the
        /// clicked key and name through its Tag and Text. Update and Delete are disabled when the
        /// name equals the built-in layout's description.
        /// </summary>
        private void MyViewsButtonMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                tsMyViewToolStrip.ContextMenuStrip = contextStripMyViews;
                contextStripMyViews.Tag = (string)((ToolStripButton)sender).Tag.ToString();
                contextStripMyViews.Text = (string)((ToolStripButton)sender).Text;

                if (_systemDefaultMyViewDescription.Equals(contextStripMyViews.Text))
                {
                    contextStripMyViews.Items["toolStripMenuUpdateMyView"].Enabled = false;
                    contextStripMyViews.Items["toolStripMenuDeleteMyView"].Enabled = false;
                }
                else
                {
                    contextStripMyViews.Items["toolStripMenuUpdateMyView"].Enabled = true;
                    contextStripMyViews.Items["toolStripMenuDeleteMyView"].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Loads a personal view, or the built-in layout when the sender is null or its Text equals
        /// the translated description. The "System Default" menu item also routes through here.
        /// </summary>
        private void MyViewsButtonClick(object sender, EventArgs e)
        {
            string myViewKey;
            string name;
            if ((sender == null) || (sender.ToString() == _systemDefaultMyViewDescription))
            {
                myViewKey = _systemDefaultMyViewDescription;
                name = _systemDefaultMyViewDescription;
            }
            else
            {
                myViewKey = (string)((ToolStripButton)sender).Tag.ToString();
                name = ((ToolStripButton)sender).Text;
            }
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Method: MyViewsButtonClick. My view key: {myViewKey}, name: {name} ");


            // Personal views are read with type true, so their data comes from
            // getWorkListViewData.
            LoadGridLayout(myViewKey, true);
            ToggleMyViewButtonsVisualFeatures(myViewKey);
        }

        /// <summary>
        /// Rebuilds the strip, then applies a layout through the maintainer: the key "System
        /// Default" deserializes null, true reads personal view data, and false reads group view
        /// data. Any exception during the read or deserialize is logged and null is deserialized
        /// instead. Because the buttons are rebuilt here, callers highlight afterwards.
        /// </summary>
        private void LoadGridLayout(string aWorklistViewKey, bool type)
        {
            // The rebuild happens before the load, so the new buttons start with a plain font.
            RefreshMyViewsToolbar();
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Method: LoadGridLayout. Layout Key: {aWorklistViewKey}. Modality schedule group is: {ModalityScheduleGroup}");
            try
            {
                // The check uses the literal text, not the translated description held in
                // _systemDefaultMyViewDescription.
                if (aWorklistViewKey == "System Default")
                {
                    if (logMyViewToolStriplogger.IsDebugEnabled)
                        logMyViewToolStriplogger.Debug(
                            $"Method: LoadGridLayout. The System Default view layout will be uploaded. Modality schedule group is: {ModalityScheduleGroup}");
                    LayoutDataMaintainer.Deserialize(null);
                }
                else
                {
                    byte[] serializedLayoutData = type ? UserPreferenceContainer.getInstance().getWorkListViewData(aWorklistViewKey) : UserPreferenceContainer.getInstance().getWorkListGroupViewData(aWorklistViewKey);
                    if (logMyViewToolStriplogger.IsDebugEnabled)
                        logMyViewToolStriplogger.Debug(
                            $"Method: LoadGridLayout. Loading layout of view key: {aWorklistViewKey}");
                    LayoutDataMaintainer.Deserialize(serializedLayoutData);
                    // Runs only after Deserialize has returned without an exception, so
                    // ViewMenuKey keeps its previous value when a load fails.
                    ViewMenuKey = aWorklistViewKey;
                }
            }
            catch (Exception ex)
            {
                if (logMyViewToolStriplogger.IsErrorEnabled)
                    logMyViewToolStriplogger.Error(
                        $"Method: LoadGridLayout. There was an ERROR! Hence, The System Default view layout will be uploaded. Modality schedule group is: {ModalityScheduleGroup}. Error notes: {ex.Message}");
                // On failure null is deserialized, the same call the built-in-layout branch makes.
                LayoutDataMaintainer.Deserialize(null);
            }
        }


        /// <summary>
        /// Makes the button whose Tag equals the key bold and resets every other button, keeping an
        /// existing italic style as a marker and underlining the button for the built-in layout.
        /// Worked example: a Bold|Italic button that is no longer current becomes Italic; an Italic
        /// button that is now current becomes Bold|Italic; an unmarked current button becomes Bold.
        /// </summary>
        internal void ToggleMyViewButtonsVisualFeatures(string thisMyViewKey)
        {
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Method: ToggleMyViewButtonsVisualFeatures. View key: {thisMyViewKey}");
            // highlight current view, unhighlight the rest
            foreach (ToolStripItem item in tsMyViewToolStrip.Items)
            {

                try
                {
                    if (item is ToolStripButton)
                    {
                        ToolStripButton aControl = (ToolStripButton)item;
                        if (aControl.Tag != null)
                        {

                            // Only buttons with a Tag take part; separators and label items are
                            // skipped by the type test above.
                            string lclTagKeyVal = aControl.Tag.ToString();

                            bool isThisMyViewKey = (thisMyViewKey != null && thisMyViewKey.Equals(lclTagKeyVal));

                            // An italic font, alone or with bold, is read as a marker already on
                            // the button, and it is carried over to the new font.
                            bool isCurrentButtonDefault = (aControl.Font.Style == FontStyle.Italic) ||
                                                          (aControl.Font.Style == (FontStyle.Bold | FontStyle.Italic));

                            // The built-in layout's button is recognised by both Tag and Text
                            // equalling the translated description.
                            bool isDefaultButton = _systemDefaultMyViewDescription.Equals(aControl.Tag.ToString()) &&
                                                   _systemDefaultMyViewDescription.Equals(aControl.Text);

                            if (isThisMyViewKey)
                            {
                                if (isCurrentButtonDefault)
                                {
                                    // Each assignment builds a new Font from the current one with
                                    // the chosen style, keeping its family and size.
                                    aControl.Font = new Font(aControl.Font, FontStyle.Bold | FontStyle.Italic);
                                }
                                else if (isDefaultButton)
                                {
                                    aControl.Font = new Font(aControl.Font, FontStyle.Bold | FontStyle.Underline);
                                }
                                else
                                {
                                    aControl.Font = new Font(aControl.Font, FontStyle.Bold);
                                }
                            }
                            else
                            {
                                if (isCurrentButtonDefault)
                                {
                                    aControl.Font = new Font(aControl.Font, FontStyle.Italic);
                                }
                                else if (isDefaultButton)
                                {
                                    aControl.Font = new Font(aControl.Font, FontStyle.Underline);
                                }
                                else
                                {
                                    aControl.Font = new Font(aControl.Font, FontStyle.Regular);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

               // Clear Filters, Reveal Filters Buttons in the Work List
        private void ClearAllFilters(object sender, EventArgs e)
        {
            // Clears the grid's filters through the maintainer; both the toolbar button and the
            // filter-row menu item are wired here in the designer.
            LayoutDataMaintainer.ClearFilters();
        }
        
        private void TsbRevealFiltersClick(object sender, EventArgs e)
        {
            // The tooltip holds the text of the active filters. Single quotes are removed before
            // display, so "Status = 'A'" is shown as "Status = A".
            string exp = tsbRevealFilters.ToolTipText;
            exp = exp.Contains("'") ? exp.Replace("'", "") : exp;

            MessageBoxCS.Show(exp, GUIIntercept.ApplyTranslation("Reveal Filters"), false);
        }

                /// <summary>
                /// Right-clicking the strip makes the new-view menu its context menu; the
                /// right-click handlers on view buttons assign their own menus instead.
                /// </summary>
                private void ToolStrip1MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                tsMyViewToolStrip.ContextMenuStrip = myViewsContextStripNewView;
            }
        }

        /// <summary>
        /// Shows the "Add a New View" dialog as a topmost modal window, then finds and highlights
        /// the view it created. A group view is located through the Always Show list and the group
        /// default lookup by layout name. A personal view is located by its layout name, taking the
        /// first match. If the dialog produced no layout name, nothing is reloaded or highlighted.
        /// </summary>
        private void MyViewsNewContextMenuItemAddMyViewClick(object sender, EventArgs e)
        {
            Logger.Log(100977);
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Method: MyViewsNewContextMenuItemAddMyViewClick. Adding my view, WL name: {WorklistName}, modality schedule group key: {ModalityScheduleGroup}");
            // This constructor has no layout name, so the dialog starts blank for a new view.
            MyViewMaintainer aMyView = new MyViewMaintainer(WorklistName, LayoutDataMaintainer, GroupKey, ModalityScheduleGroup);
            var pop = new FormCS
                          {
                              FormBorderStyle = FormBorderStyle.FixedToolWindow,
                              Text = @"Add a New View",
                              AccessibleName = "UI.Misc.MyViews.MyViews",
                              ClientSize = new Size(aMyView.Size.Width, aMyView.Size.Height),
                              ShowInTaskbar = false,
                              StartPosition = FormStartPosition.Manual,
                              Location = new Point(MousePosition.X, MousePosition.Y),
                              AutoScaleMode = AutoScaleMode.None,
                          };

            FormCS _oFormCS;
            _oFormCS = pop;
            _oFormCS.Controls.Add(aMyView);

            // Registration can leave the form disabled for users without permission, which is why
            // showing it is guarded below.
            AuthorizationManager.Register(_oFormCS);

            try
            {
                _oFormCS.TopMost = true;
                DialogResult dr = _oFormCS.ShowDialog(); // happens in a modal window
            }
            catch (Exception ex)
            {
                // The exception is matched on the exact text that Windows Forms gives when a
                // disabled form is shown modally, and this case is turned into a permissions
                // message.
                if (ex.Message ==
                    "Forms that are not enabled cannot be displayed as a modal dialog box. Set the form's enabled property to true before calling showDialog.")
                {
                    MessageBoxCS.Show("You do not have permissions to view this screen.");
                }
                else
                {
                    MessageBox.Show(ex.Message);
                }
            }
            string viewKey = null;
            // LayoutName stays empty when the dialog was cancelled or failed, in which case
            // nothing is reloaded.
            if (!string.IsNullOrEmpty(aMyView.LayoutName))
            {
                // The rebuild runs first, so buttons for the new view exist before they are looked
                // up and highlighted.
                RefreshMyViewsToolbar();
                if (aMyView.IsGroupView)
                {
                    string[] viewKeys = UserPreferenceContainer.getInstance().getAlwaysShowGroupViews(Convert.ToDecimal(ModalityScheduleGroup), WorklistName);
                    if ((viewKeys != null) && (viewKeys.Length > 0))
                    {
                        // The first Always Show key returned is the one that gets a button and is
                        // loaded with group data.
                        viewKey = viewKeys[0].ToString();
                        MakeGroupViewsToolbarItem(viewKey);
                        LoadGridLayout(viewKey, false);
                        // This overload also takes the new layout's name. A key it returns gets a
                        // button, a menu rebuild and a place in the session list, so the button
                        // survives later rebuilds.
                        string groupViewKey = UserPreferenceContainer.getInstance().getDefaultGroupView(Convert.ToDecimal(ModalityScheduleGroup), WorklistName, aMyView.LayoutName);
                       if (!string.IsNullOrEmpty(groupViewKey))
                        {
                            MakeGroupViewsToolbarItem(groupViewKey);
                            LoadGroupViewsToolsStripMenuItems();
                            if(!_groupBtnsViewed.Contains(groupViewKey))
                            {
                                _groupBtnsViewed.Add(groupViewKey);
                            }
                        }
                    }
                }
                else
                {
                    decimal personKey = UserContext.getInstance().userPersonKey;
                    var viewKeys = UserPreferenceContainer.getInstance().getWorkListViewByLayoutName(personKey,
                        WorklistName, aMyView.LayoutName, ModalityScheduleGroup);

                    if ((viewKeys != null) && (viewKeys.Length > 0))
                    {
                        // Several personal views can share a layout name; the first key returned
                        // is used.
                        viewKey = viewKeys[0];
                    }
                }
            }

            // Stays null when the dialog was cancelled or the lookups found nothing, and then no
            // button is highlighted.
            if (viewKey != null)
            {
                ToggleMyViewButtonsVisualFeatures(viewKey);
            }
            // Disposed here because a form shown with ShowDialog is hidden, not disposed, on
            // closing; this also covers the path where showing it threw.
            _oFormCS.Dispose();
        }
        
        private void SystemDefaultToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The menu item's Text is "System Default", so MyViewsButtonClick takes its
            // built-in-layout branch when that matches the translated description.
            MyViewsButtonClick(sender, e);
        }

        private void MyViewsContextStripNewViewOpened(object sender, EventArgs e)
        {
            SetMenuPosition(myViewsContextStripNewView);
        }

        private void ContextStripMyViewsOpened(object sender, EventArgs e)
        {
            SetMenuPosition(contextStripMyViews);
        }

        private void ContextMenuStripGridHeaderOpened(object sender, EventArgs e)
        {
            SetMenuPosition(contextMenuStripGridHeader);
        }

        private void ContextMenuFilterRowOpened(object sender, EventArgs e)
        {
            SetMenuPosition(contextMenuFilterRow);
        }

        /// <summary>
        /// Pulls a menu back from the right edge of the parent control. Worked example: parent left
        /// 100, width 680, menu width 160 gives a limit of 620, so a menu opened at Left 700 is
        /// moved to 100 + (680 - 164) = 616, leaving a 4-pixel margin. Parent must be set or this
        /// throws.
        /// </summary>
        private void SetMenuPosition(ContextMenuStrip aMenu)
        {
            int parentWidth = Parent.Size.Width;
            int parentLeft = Parent.Left;
            //Extreme right position      
            if (aMenu.Left > parentLeft + parentWidth - aMenu.Width)
            {
                aMenu.Left = parentLeft + (parentWidth - (aMenu.Width + 4));
            }
        }

        /// <summary>
        /// Saves the grid's current state over the right-clicked personal view after confirmation,
        /// refusing the built-in layout. Nothing happens until a personal button has been
        /// right-clicked and has set the menu's Tag.
        /// </summary>
        private void ToolStripMenuUpdateMyViewClick(object sender, EventArgs e)
        {
            Logger.Log(102220);

            if ((contextStripMyViews != null) && (contextStripMyViews.Tag != null))
            {
                string aWorklistViewKey = contextStripMyViews.Tag.ToString();
                if (logMyViewToolStriplogger.IsDebugEnabled)
                    logMyViewToolStriplogger.Debug(
                        $"Method: ToolStripMenuUpdateMyViewClick. Update my view, My view key: {aWorklistViewKey}");
                if (_systemDefaultMyViewDescription.Equals(aWorklistViewKey))
                {
                    string msg = GUIIntercept.ApplyTranslation("The {0} MyView cannot be altered.");

                    MessageBoxCS.Show(string.Format(msg, _systemDefaultMyViewDescription), false);
                    return;
                }
                UpdateGridLayout(aWorklistViewKey);
                ToggleMyViewButtonsVisualFeatures(aWorklistViewKey);
            }
        }

        /// <summary>
        /// Same flow as UpdateGridLayoutForGroup but stores personal view data; the Yes/No box
        /// defaults to No.
        /// </summary>
        private void UpdateGridLayout(string aViewToUpdate)
        {
            Logger.Log(102240);

            if ((aViewToUpdate != null) && !_systemDefaultMyViewDescription.Equals(aViewToUpdate))
            {
                DialogResult dr = MessageBoxCS.Show(@"Are you sure you would like to update this view?", @"Update View",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (dr == DialogResult.Yes)
                {
                    MyViewMaintainer aMyView = new MyViewMaintainer(WorklistName, LayoutDataMaintainer, GroupKey, ModalityScheduleGroup);
                    // SaveCurrentWorklistView writes personal view data, where the group update
                    // calls SaveCurrentWorklistGroupView.
                    aMyView.SaveCurrentWorklistView(aViewToUpdate, true);
                    RefreshMyViewsToolbar();
                }
            }
        }

        /// <summary>
        /// Renames a personal view through the same modal dialog as the group rename, with the
        /// group flag false. The form is also pulled back from the parent's right edge with an
        /// 8-pixel margin.
        /// </summary>
        private void RenameMyViewToolStripMenuItemClick(object sender, EventArgs e)
        {
            Logger.Log(100977);

            if ((contextStripMyViews != null) && (contextStripMyViews.Tag != null))
            {
                string aWorklistViewKey = contextStripMyViews.Tag.ToString();
                string layoutName = contextStripMyViews.Text;
                    
                if (logMyViewToolStriplogger.IsDebugEnabled)
                    logMyViewToolStriplogger.Debug(
                        $"Method: RenameMyViewToolStripMenuItemClick. My view key: {aWorklistViewKey} Name: {layoutName}");
                // Angle brackets are removed from the seed name, as in the group rename.
                layoutName = layoutName.Replace("<", "").Replace(">", "");
                var aMyView = new MyViewMaintainer(WorklistName, LayoutDataMaintainer, layoutName, false, GroupKey, ModalityScheduleGroup);
                FormCS pop = new FormCS
                {
                    FormBorderStyle = FormBorderStyle.FixedToolWindow,
                    Text = GUIIntercept.ApplyTranslation("Rename View"),
                    AccessibleName = "UI.Misc.MyViews.MyViews",
                    ClientSize = new Size(aMyView.Size.Width, aMyView.Size.Height),
                    ShowInTaskbar = false,
                    StartPosition = FormStartPosition.Manual,
                    Location = new Point(MousePosition.X, MousePosition.Y)
                };

                FormCS _oFormCS;
                _oFormCS = pop;
                _oFormCS.Controls.Add(aMyView);
                //Set the location of the Form _oFormCS in Center of parent (this is the current object for which the parent is passed).    
                Int32 parentWidth = Parent.Size.Width;
                // Before the form is shown, its Left is the mouse X set through Location, so the
                // test below compares the pointer position against the parent's right edge.
                Int32 parentLeft = Parent.Left;

                //Extreme right position        
                if (_oFormCS.Left > parentLeft + parentWidth - _oFormCS.Width)
                {
                    _oFormCS.Left = parentLeft + (parentWidth - (_oFormCS.Width + 8));
                }

                AuthorizationManager.Register(_oFormCS);

                DialogResult dr = _oFormCS.ShowDialog();
                if (dr.Equals(DialogResult.OK))
                {
                    // A null name or the built-in layout's name leaves the view unchanged even
                    // after OK.
                    if ((aMyView.LayoutName != null) && !_systemDefaultMyViewDescription.Equals(aMyView.LayoutName))
                    {
                        aMyView.RenameCurrentWorklistView(aWorklistViewKey, aMyView.LayoutName);
                        RefreshMyViewsToolbar();
                    }
                }
                // Disposed whatever the dialog result, because a form shown with ShowDialog is not
                // disposed when it closes.
                _oFormCS.Dispose();
                ToggleMyViewButtonsVisualFeatures(aWorklistViewKey);
            }
        }

        /// <summary>
        /// Makes the right-clicked personal view the user's default for this worklist and schedule
        /// group. The old default is removed before the new one is set, and nothing changes when
        /// the chosen view is already the default.
        /// </summary>
        private void ToolStripMenuItemSetDefaultMyViewClick(object sender, EventArgs e)
        {
            Logger.Log(100991);

            string myViewKey = contextStripMyViews.Tag.ToString();
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Method: ToolStripMenuItemSetDefaultMyViewClick. Requested default My view key: {myViewKey}.");
            string currentDefaultView = UserPreferenceContainer.getInstance().getDefaultWorklistView(UserContext.getInstance().userPersonKey,
                                                                                                            WorklistName, ModalityScheduleGroup);
            if (_systemDefaultMyViewDescription.Equals(myViewKey))
            {
                if (currentDefaultView != null)
                {
                    UserPreferenceContainer.getInstance().removeDefaultWorklist(currentDefaultView);
                }
            }
            else if (!myViewKey.Equals(currentDefaultView))
            {
                if (logMyViewToolStriplogger.IsDebugEnabled)
                    logMyViewToolStriplogger.Debug(
                        $"Method: ToolStripMenuItemSetDefaultMyViewClick. Current default My view key: {currentDefaultView}. Sending it to remove it from default");
                UserPreferenceContainer.getInstance().removeDefaultWorklist(currentDefaultView);
                UserPreferenceContainer.getInstance().setWorkListAsDefault(contextStripMyViews.Tag.ToString());
            }
        }

        /// <summary>
        /// Deletes the right-clicked personal view through DeleteGridLayout once the menu's Tag is
        /// set.
        /// </summary>
        private void ToolStripMenuDeleteMyViewClick(object sender, EventArgs e)
        {
            Logger.Log(100990);

            if ((contextStripMyViews != null) && (contextStripMyViews.Tag != null))
            {
                string aViewToDelete = contextStripMyViews.Tag.ToString();

                if (systemDefaultToolStripMenuItem.Equals(aViewToDelete))
                {
                    string msg = GUIIntercept.ApplyTranslation("The {0} MyView cannot be deleted.");

                    MessageBoxCS.Show(string.Format(msg, systemDefaultToolStripMenuItem), false);
                    return;
                }
                DeleteGridLayout(aViewToDelete);
            }
        }

        /// <summary>
        /// Asks for confirmation, defaulting to No, then deletes the personal view from preferences
        /// and rebuilds the strip, so its button disappears. Unlike the group delete, no exception
        /// handling surrounds this.
        /// </summary>
        private void DeleteGridLayout(string aViewToDelete)
        {
            Logger.Log(100965);

            DialogResult dr = MessageBoxCS.Show(@"Are you sure you would like to delete this view?", @"Delete View",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (dr == DialogResult.Yes)
            {
                // The preference is removed before the rebuild, so LoadMyViewsToolbar no longer
                // returns the key.
                UserPreferenceContainer.getInstance().deleteWorkListView(aViewToDelete);
                RefreshMyViewsToolbar();
                String WorkListName = ViewMenuKey;
                if (WorkListName == aViewToDelete)
                {
                    string myViewKey = UserPreferenceContainer.getInstance().getDefaultWorklistView(UserContext.getInstance().userPersonKey,
                        WorklistName, null);
                    string myGroupViewKey = UserPreferenceContainer.getInstance().getDefaultGroupView(Convert.ToDecimal(ModalityScheduleGroup), WorklistName);
                    if ((myViewKey == null) && (myGroupViewKey == null))
                    {
                        myViewKey = _systemDefaultMyViewDescription;
                        LoadGridLayout(myViewKey, true);
                    }
                    else if (myViewKey == null)
                    {
                        myViewKey = myGroupViewKey;
                        LoadGridLayout(myViewKey, false);
                    }
                    else
                    {
                        LoadGridLayout(myViewKey, true);
                    }
                    WorkListName = myViewKey;
                }

                // Highlights by key after the rebuild, which reset every button to a plain font.
                ToggleMyViewButtonsVisualFeatures(WorkListName);
            }
        }

        #endregion


        #region Helpers

        /// <summary>
        /// Returns the personal default key, otherwise the group default key, otherwise null to
        /// mean the built-in layout. Only null counts as absent here, so an empty stored key is
        /// returned as it is. Worked example: personal default null and group default "G2" returns
        /// "G2".
        /// </summary>
        public string getDefaultView()
        {
            if (logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Methos: getDefaultView. Modality schedule group is: {ModalityScheduleGroup}");
            string theDefaultView = UserPreferenceContainer.getInstance().getDefaultWorklistView(UserContext.getInstance().userPersonKey,
                                                                                                            WorklistName, ModalityScheduleGroup);
            // ModalityScheduleGroup must parse as a decimal; null becomes 0.
            string defaultGrouyView = UserPreferenceContainer.getInstance().getDefaultGroupView(Convert.ToDecimal(ModalityScheduleGroup), WorklistName);
            if ((theDefaultView == null)&&(defaultGrouyView == null))
            {
                if(logMyViewToolStriplogger.IsDebugEnabled)
                    logMyViewToolStriplogger.Debug(
                        $"Methos: getDefaultView. Modality schedule group is: {ModalityScheduleGroup}. There is no Group/My Views. System default will be loaded.");
                return null;
            }
            // The personal default wins whenever it is not null, the same order SetDefaultMyView
            // uses.
            string key = theDefaultView == null ? defaultGrouyView : theDefaultView;
            if(logMyViewToolStriplogger.IsDebugEnabled)
                logMyViewToolStriplogger.Debug(
                    $"Methos: getDefaultView. Modality schedule group is: {ModalityScheduleGroup}. There is  Group/My Views. Key is: {key}.");
            return key;
        }



        #endregion

        #endregion
    }
}
