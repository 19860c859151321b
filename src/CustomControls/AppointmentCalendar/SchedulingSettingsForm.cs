/*
 * Runs the dialog that edits a SchedulingSettingsState. It offers the user's scheduling groups, a
 * checkbox tree of organizations and the modalities each group maps, and a protocol organization
 * picker. On first load the combobox, the protocol controls and the tree are all built from State,
 * and picking another group rebuilds the tree from that group's stored defaults. Combobox items
 * and facility nodes are painted in WarningColor when the selected studies cannot be performed
 * there. OK compares the controls with State, warns about studies the new choice cannot schedule,
 * and writes the controls back into State. Cancel rebuilds the controls from State, and the
 * default buttons save XML or flags into the user's scheduling group row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTree;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Controls.ProtocolingOrgStructurePicker;
using Velneto.RISr2.r2Common.Controls.SearchTreeView;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.Properties;
using log4net;
using Infragistics.Win;
using Velneto.RISr2.r2Common.ControlIntercept;
using Infragistics.Win.AppStyling;
using Velneto.RISr2.r2Common;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
     public partial class SchedulingSettingsForm : FormCS
    {
          #region members

          /// <summary>
          /// Adds and clears tooltips on the protocol organization label through the designer's
          /// UltraToolTipManager; it is created in the constructor after InitializeComponent.
          /// </summary>
          private UltraToolTipR2 toolTipper;
          /// <summary>
          /// One logger shared by every instance; nearly every method checks the level first, so
          /// message strings are only built when that level is on.
          /// </summary>
          public static readonly ILog logger =
               Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("CustomControls.AppointmentCalendar.SchedulingSettings");
          /// <summary>
          /// Modality keys that may appear in the tree. BuildModalitiesOrgStructureTree sets it
          /// before it calls BuildTrimmedTree, which skips any modality not in this list.
          /// </summary>
          private List<decimal> availableModalities;
          /// <summary>
          /// Tooltip provider handed to the modalities tree in the constructor.
          /// </summary>
          private MyUltraToolTipsProvider myUltraToolTipManager;

          /// <summary>
          /// True until the first Load finishes. Load, LoadModalitiesTree and
          /// MainFlowLayoutPanel_SizeChanged take their first-time branches while it is set.
          /// </summary>
          private bool firstLoad = true;

          /// <summary>
          /// The three lookup datasets start empty only so that GetDataSets can read their
          /// DataSetName; GetDataSets then replaces each one with the instance from the RIS data
          /// store.
          /// </summary>
          private ModalityScheduleGroup dsScheduleGroup = new ModalityScheduleGroup();
          private OrganizationStructure dsOrgStructure = new OrganizationStructure();
          private Velneto.RISr2.Datastore.WebReference.Modality dsModalities = new Velneto.RISr2.Datastore.WebReference.Modality();
          /// <summary>
          /// Caches the distinct modality keys per scheduling group key so MODALITY_SCHEDULE is
          /// searched once per group. Entries are never removed while the form lives.
          /// </summary>
          private Dictionary<decimal, List<decimal>> schedulingGroupToAvailableModalities = new Dictionary<decimal, List<decimal>>();

          #endregion members

          #region Properties
          /// <summary>
          /// Input and output of the dialog. It must be assigned before the form loads, because
          /// Load, the color methods and the OK handler read it without a null check, except
          /// StateChanged.
          /// </summary>
          public SchedulingSettingsState State { get; set; }

          /// <summary>
          /// all modalities ids from the currently selected proc set
          /// </summary>
          private List<decimal> SelectedSchedulingGroupModalities
          {
               get
               {
                    // The group key is -1 when nothing is selected. That key is looked up and
                    // cached like any other, usually as an empty list.
                    if (!schedulingGroupToAvailableModalities.ContainsKey(SelectedModalitySchedulingGroup))
                    {
                         // The MODALITY_SCHEDULE table links a scheduling group to modalities and
                         // SPS codes, so one modality can appear on several rows of the same
                         // group.
                         var tempdsScheduleGroup = dsScheduleGroup.MODALITY_SCHEDULE;
                         var column = tempdsScheduleGroup.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName;
                         DataView view = new DataView(tempdsScheduleGroup);
                         // FindRows only searches the column a DataView is sorted on, so the sort
                         // on the group key column must be set before the lookup.
                         view.Sort = column;

                         var rows = view.FindRows(SelectedModalitySchedulingGroup);

                         // Distinct removes the repeated modality keys that come from one modality
                         // performing several SPS codes in the group. Example: rows (group 5,
                         // modality 42, code 1) and (5, 42, code 2) give [42].
                         List<decimal> availableModalityKeys = rows.Cast<DataRowView>()
                              .Select(row => (decimal)row.Row["MODALITY_KEY"]).Distinct().ToList();
                         schedulingGroupToAvailableModalities[SelectedModalitySchedulingGroup] = availableModalityKeys;
                    }

                    return schedulingGroupToAvailableModalities[SelectedModalitySchedulingGroup];
               }
          }

          /// <summary>
          /// Background used for combobox items and facility nodes that cannot serve the selected
          /// studies. LoadColors sets it from SchColors in the constructor.
          /// </summary>
          public Color WarningColor { get; set; }

          /// <summary>
          /// Keys of facility organizations in the current tree, stored as node key strings. Each
          /// tree build refills it, and RepaintTree uses it to know which nodes can get the warning
          /// color.
          /// </summary>
          private List<string> mainFacilities = new List<string>();

          /// <summary>
          /// Marker added to the display text of the default scheduling group. TranslateStrings
          /// replaces it with " (&lt;translated Default&gt;)", and
          /// setDefaultSchedulingGroupBtn_Click uses the same text to add and remove the marker.
          /// </summary>
          private string defaultSuffix = "Default";

          public List<decimal> SelectedModalitiesKeys
          {
               get
               {
                    // Only nodes tagged "Modality" count. Their key is "Modality" followed by the
                    // modality key, so removing the prefix and parsing gives the number back, e.g.
                    // "Modality42" gives 42.
                    List<decimal> modalityKeys = modalitiesSearchTreeView.SelectedNodes.Where(node => node.Tag is string && (string)node.Tag == "Modality").Select(node => decimal.Parse(node.Key.Replace("Modality", ""))).ToList();
                    
                    return modalityKeys;
               }
          }
          #endregion Properties

          public bool AreAllModalitiesChecked()
        {
            // True when the tree's Count equals the number of its selected nodes, which also holds
            // when the tree is empty.
            return modalitiesSearchTreeView.Count == modalitiesSearchTreeView.SelectedNodes.Count;
        }

        /// <summary>
        /// Set by the protocol picker's selection event. FillState copies it into the state when
        /// protocoling is supported.
        /// </summary>
        public bool WasOrgStructureChanged { get; private set; }

        public SchedulingSettingsForm()
        {
            // DesignTime.Check guards the logger calls. DesignMode is not yet reliable inside a
            // constructor, so the data loading below also relies on the designer flags.
            if (!DesignTime.Check)
            {
                if (logger.IsDebugEnabled) logger.Debug("SchedulingSettingsForm c'tor started");
            }

            // Must run first: every control that the following lines touch is created here.
            InitializeComponent();

            // Lookup tables are read before Load runs, because LoadUserModalitySchedulingGroups
            // and the tree builders query them.
            if (!DesignMode)
            {
                LoadColors();
                GetDataSets();
                TranslateStrings();
            }

            // The combobox is owner drawn (OwnerDrawFixed in the designer), so without this
            // handler its items would not be painted.
            schedulingGroupsCombobox.DrawItem += SchedulingGroupsCombobox_DrawItem;

            mainFlowLayoutPanel.SizeChanged += MainFlowLayoutPanel_SizeChanged;

            // The tooltip provider is created after InitializeComponent, which left the tree's
            // provider null.
            myUltraToolTipManager = new MyUltraToolTipsProvider(this);
            modalitiesSearchTreeView.ExternamToolTipsProvider = myUltraToolTipManager;

            toolTipper = new UltraToolTipR2(ultraToolTipManager);

            // Mirrors the buttons and the label horizontally when the form is right to left: new X
            // = container width - (X + width). Example: in panel2 (width 495),
            // saveTreeLayoutButton at 344 with width 151 moves to 0, and
            // setOrganizationFilterDefault at 0 with width 133 moves to 362.
            if (RightToLeft == RightToLeft.Yes)
            {
                saveTreeLayoutButton.Location = new Point(panel2.Width - (saveTreeLayoutButton.Location.X + saveTreeLayoutButton.Width), saveTreeLayoutButton.Location.Y);
                setOrganizationFilterDefault.Location = new Point(panel2.Width - (setOrganizationFilterDefault.Location.X + setOrganizationFilterDefault.Width), setOrganizationFilterDefault.Location.Y);
                // The description label is right aligned inside panel1 by placing its left edge at
                // panel1.Width minus its own width.
                protocolingOrgStructureDescriptonLabel.Location = new Point(panel1.Width - protocolingOrgStructureDescriptonLabel.Width, protocolingOrgStructureDescriptonLabel.Location.Y);
            }

            if (!DesignTime.Check)
            {
                if (logger.IsDebugEnabled) logger.Debug("SchedulingSettingsForm c'tor finished");
            }
        }

        /// <summary>
        /// Replaces each designer caption with its translation through GUIIntercept, using the
        /// designer text as the key. It runs once from the constructor.
        /// </summary>
        private void TranslateStrings()
        {

            label1.Text = GUIIntercept.ApplyTranslation(label1.Text);
            showAllCheckBox.Text = GUIIntercept.ApplyTranslation(showAllCheckBox.Text);
            // The marker gets its leading space and brackets here, so appending it yields "Name
            // (Default)" and replacing it removes the whole marker.
            defaultSuffix = string.Format(" ({0})", GUIIntercept.ApplyTranslation("Default"));
            organizationFiltersGroupBox.Text = GUIIntercept.ApplyTranslation(organizationFiltersGroupBox.Text);
            Text = GUIIntercept.ApplyTranslation(Text);
            protocolsGroupBox.Text = GUIIntercept.ApplyTranslation(protocolsGroupBox.Text);
            saveTreeLayoutButton.Text = GUIIntercept.ApplyTranslation(saveTreeLayoutButton.Text);
            setOrganizationFilterDefault.Text = GUIIntercept.ApplyTranslation(setOrganizationFilterDefault.Text);

            cancelButton.Text = GUIIntercept.ApplyTranslation(cancelButton.Text);
            okButton.Text = GUIIntercept.ApplyTranslation(okButton.Text);
            setDefaultSchedulingGroupBtn.Text = GUIIntercept.ApplyTranslation(setDefaultSchedulingGroupBtn.Text);
            label2.Text = GUIIntercept.ApplyTranslation(label2.Text);
        }

        /// <summary>
        /// Fits the form's client area to the auto-sized main panel, which grows or shrinks as
        /// group boxes are hidden. Load also calls it directly with null arguments, which this
        /// method never reads.
        /// </summary>
        private void MainFlowLayoutPanel_SizeChanged(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled) logger.Debug(string.Format("SchedulingSettingsForm.MainFlowLayoutPanel_SizeChanged() started, firstLoad = {0}", firstLoad));

            // The height is recorded before resizing so that the window can be moved to keep its
            // vertical center.
            int oldHeight = this.ClientSize.Height;
            // adding some padding so the tableLayoutPanel wont overlap the groupboxes
            this.ClientSize = new Size(mainFlowLayoutPanel.Width + 5, mainFlowLayoutPanel.Height + 10);
            // The client area was just set to the panel size plus 5 in width and 10 in height of
            // padding.
            int newHeight = this.ClientSize.Height;

            // The form is only re-centered on the first load; on later resizes it keeps its
            // position.
            if (firstLoad)
            {
                if (newHeight != oldHeight)
                {
                    // Moves the top down by half the height lost, or up by half the height gained.
                    // Example: old height 742 and new height 668 move the form down by 37 pixels.
                    this.Location = new Point(this.Location.X, this.Location.Y + (oldHeight - newHeight) / 2);
                }
            }

            if (logger.IsDebugEnabled) logger.Debug("SchedulingSettingsForm.MainFlowLayoutPanel_SizeChanged() finished");
        }

        /// <summary>
        /// Paints one dropdown row of the scheduling group combobox. Each item is a DataRowView
        /// from the table LoadUserModalitySchedulingGroups bound, so the key and text are read
        /// through ValueMember and DisplayMember.
        /// </summary>
        private void SchedulingGroupsCombobox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (logger.IsDebugEnabled) logger.Debug("SchedulingSettingsForm.SchedulingGroupsCombobox_DrawItem() started");
            // An index of -1 means there is no item to draw, for example while the list is empty.
            if (e.Index < 0)
                return;

            // The edit part of the closed combobox is not drawn here; its color comes from the
            // BackColor that the selection handler sets.
            if ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit)
                return;

            // The row must come from the bound DataTable built in
            // LoadUserModalitySchedulingGroups, since the key column is cast to decimal.
            var item = ((System.Windows.Forms.ComboBox)sender).Items[e.Index] as DataRowView;
            decimal modalityScheduleGroupKey = (decimal)item.Row[((ComboBox) sender).ValueMember];
            string itemText = item.Row[((ComboBox) sender).DisplayMember].ToString();

            // White unless some selected study cannot be performed in this group, in which case
            // WarningColor is used.
            Color itemColor = GetItemColor(modalityScheduleGroupKey);

            Brush myBrush = new SolidBrush(Color.Black);

            // Focused, selected or hot items use the system highlight background with white text,
            // so the selection stays visible over any warning color.
            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus
                || (e.State & DrawItemState.Selected) == DrawItemState.Selected 
                || (e.State & DrawItemState.HotLight) == DrawItemState.HotLight)
            {
                e.DrawBackground();
                myBrush.Dispose();
                myBrush = new SolidBrush(Color.White);
            }
            else
            {
                // The other items are filled with the group's color and keep the black text.
                using (Brush bkgrBrush = new SolidBrush(itemColor))
                    e.Graphics.FillRectangle(bkgrBrush, e.Bounds);
            }

            // Text is drawn at the top-left corner of the item bounds in the combobox font.
            e.Graphics.DrawString(itemText, ((Control)sender).Font, myBrush, e.Bounds.X, e.Bounds.Y);
            myBrush.Dispose();

            if (logger.IsDebugEnabled) logger.Debug("SchedulingSettingsForm.SchedulingGroupsCombobox_DrawItem() finished");
        }

        #region LoadData

        /// <summary>
        /// Fetches the organization, modality and schedule group lookup tables, each by the
        /// DataSetName of the empty instance created with the field.
        /// </summary>
        private void GetDataSets()
        {
            if (logger.IsDebugEnabled) logger.Debug("SchedulingSettingsForm.LoadDataSets() started");
            // Each returned table is cast to its typed dataset, so a lookup of another type would
            // throw here.
            dsOrgStructure = (OrganizationStructure)RISDataStore.getInstance().getLookupTable(dsOrgStructure.DataSetName);
            dsModalities = (Velneto.RISr2.Datastore.WebReference.Modality)RISDataStore.getInstance().getLookupTable(dsModalities.DataSetName);
            dsScheduleGroup = (ModalityScheduleGroup)RISDataStore.getInstance().getLookupTable(dsScheduleGroup.DataSetName);
            
            if (logger.IsDebugEnabled) logger.Debug("SchedulingSettingsForm.LoadDataSets() finished");
        }

        /// <summary>
        /// Key of the scheduling group chosen in the combobox, read from its SelectedValue (the
        /// group key column set as ValueMember).
        /// </summary>
        public decimal SelectedModalitySchedulingGroup
        {
            get
            {
                if (schedulingGroupsCombobox.SelectedValue != null)
                {
                    return (decimal)schedulingGroupsCombobox.SelectedValue;
                }
                // -1 means no group is selected, for example when the user has no scheduling
                // groups and nothing was bound.
                return -1;
            }
        }

        /// <summary>
        /// flood the schedule group combobox with the user's schedule groups
        /// </summary>
        private void LoadUserModalitySchedulingGroups()
        {
            // Binds the combobox to the user's scheduling groups, marks the user's default group,
            // and selects the group from State, then the default, then the first row.
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.LoadUserModalitySchedulingGroups() started");
            // The handler is detached so that binding and preselecting do not rebuild the tree;
            // Load builds the tree afterwards from State.
            schedulingGroupsCombobox.SelectedIndexChanged -= schedulingGroupsCombobox_SelectedIndexChanged;
            ApplicationUser userDetail = UserContext.getInstance().userDetail;

            // The user's group keys come from the USER_X_MOD_SCHED_GROUP rows of the current
            // user's details.
            List<decimal> userModalitySchedGroupKeys = userDetail.USER_X_MOD_SCHED_GROUP.Cast<ApplicationUser.USER_X_MOD_SCHED_GROUPRow>().Select(row => row.MODALITY_SCHEDULE_GROUP_KEY).ToList();

            // With no groups nothing is bound and the default button is disabled, so
            // SelectedModalitySchedulingGroup stays -1.
            if (userModalitySchedGroupKeys.Count == 0)
            {
                setDefaultSchedulingGroupBtn.Enabled = false;
                if (logger.IsErrorEnabled) logger.Error("SchedulingSettingsForm.LoadUserModalitySchedulingGroups() user does not have scheduling groups assigned");
            }
            else
            {
                // Builds the list for the RowFilter below. Example: keys 3, 7 and 9 give "(3, 7,
                // 9)".
                string schedulingGroupKeys = string.Format("({0})", string.Join(", ", userModalitySchedGroupKeys));

                string displayMember = dsScheduleGroup.MODALITY_SCHEDULE_GROUP.NAMEColumn.ColumnName;

                schedulingGroupsCombobox.DisplayMember = displayMember;
                schedulingGroupsCombobox.ValueMember = dsScheduleGroup.MODALITY_SCHEDULE_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName;

                DataView dv = new DataView(dsScheduleGroup.MODALITY_SCHEDULE_GROUP); // the same view of the table; Mono has no AsDataView
                // Keeps only the user's groups, e.g. "MODALITY_SCHEDULE_GROUP_KEY in (3, 7, 9)",
                // sorted by name.
                dv.RowFilter = string.Format("{0} in {1}", dsScheduleGroup.MODALITY_SCHEDULE_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName, schedulingGroupKeys);
                dv.Sort = string.Format("{0} ASC", dsScheduleGroup.MODALITY_SCHEDULE_GROUP.NAMEColumn.ColumnName);
                // ToTable copies the rows, so the added column and the "(Default)" text below
                // change only this copy and not the shared lookup table.
                DataTable dt = dv.ToTable();

                // Marks the default row. Both the selection handler and the set-default handler
                // read this flag instead of parsing the display text.
                DataColumn c = dt.Columns.Add("IsDefault", typeof(bool));
                c.DefaultValue = false;

                setDefaultSchedulingGroupBtn.Enabled = false;
                
                // The button stays disabled until a selection change finds a row that is not the
                // default.
                decimal? defaultSchedulingGroupKey = UserContext.getInstance().DefaultModalityScheduleGroupKey;
                if (defaultSchedulingGroupKey != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if ((decimal) row[schedulingGroupsCombobox.ValueMember] == defaultSchedulingGroupKey.Value)
                        {
                            // The display text gets the marker here, using the same format as
                            // defaultSuffix, so setDefaultSchedulingGroupBtn_Click can later
                            // remove it with Replace.
                            row[displayMember] += string.Format(" ({0})", GUIIntercept.ApplyTranslation("Default"));
                            row["IsDefault"] = true;
                            break;
                        }
                    }
                }

                // Binding raises no tree rebuild because the handler is still detached.
                schedulingGroupsCombobox.DataSource = dt;

                // A group already stored in State wins over the user's default; the first row is
                // used only when neither exists.
                if (State.ModalityScheduleGroupKey != -1)
                {
                    schedulingGroupsCombobox.SelectedValue = State.ModalityScheduleGroupKey;
                }
                else if (defaultSchedulingGroupKey != null)
                {
                    schedulingGroupsCombobox.SelectedValue = defaultSchedulingGroupKey.Value;
                }
                else if (schedulingGroupsCombobox.Items.Count > 0)
                {
                    schedulingGroupsCombobox.SelectedIndex = 0;
                }

                // Reattached only after the selection is made, so later user changes rebuild the
                // tree.
                schedulingGroupsCombobox.SelectedIndexChanged += schedulingGroupsCombobox_SelectedIndexChanged;

                // When State hides the dropdown, the whole row with its label and button is
                // hidden, and the main panel's size change resizes the form.
                if (State.HideModalitySchedulingGroupDropdown)
                {
                    schedulingGroupsPanel.Visible = false;
                }

                if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.LoadUserModalitySchedulingGroups() finished");
            }
        }

     
        /// <summary>
        /// Shows the protocol organization from State in the picker and its label, or hides the
        /// protocol group box when State says so. It runs on every Load and from ReloadFromState.
        /// </summary>
        private void LoadProtocoOrgs()
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.LoadProtocoOrgs() started");

            // Returning here leaves the picker without a subscribed handler, so
            // WasOrgStructureChanged cannot be set while the controls are hidden.
            if (State.HideProtocolControls)
            {
                if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.LoadProtocoOrgs() hiding the protocoling controls because ProtocolSelectionMode is None");
                protocolsGroupBox.Visible = false;
                return;
            }

            // The picker and label are reset from State every time, which discards any choice made
            // in a cancelled session.
            protocolingOrgStructurePickerButton.SelectedOrgStructureKey = State.ProtocolingOrgStructureKey;
            protocolingOrgStructureDescriptonLabel.Text = State.ProtocolingOrgStructureDescription;
            AddToolTipToProtocolOrgStructureLabel();

            // Removing the handler before adding it keeps exactly one subscription, even though
            // this method runs on every Load and every cancel.
            protocolingOrgStructurePickerButton.OnOrgStructureSelected -= ProtocolingOrgStructurePickerButton_OnOrgStructureSelected;

            protocolingOrgStructurePickerButton.OnOrgStructureSelected += ProtocolingOrgStructurePickerButton_OnOrgStructureSelected;

            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.LoadProtocoOrgs() finished");
        }

        /// <summary>
        /// Copies the picker's new description to the label, refreshes its tooltip and records that
        /// the protocol organization was changed in this dialog.
        /// </summary>
        private void ProtocolingOrgStructurePickerButton_OnOrgStructureSelected(object sender, OrgStructureSelectedEventArgs e)
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.ProtocolingOrgStructurePickerButton_OnOrgStructureSelected() started");
            protocolingOrgStructureDescriptonLabel.Text = protocolingOrgStructurePickerButton.SelectedOrgStructureDescription;
            AddToolTipToProtocolOrgStructureLabel();
            // FillState passes this flag on to the state.
            WasOrgStructureChanged = true;
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.ProtocolingOrgStructurePickerButton_OnOrgStructureSelected() finished");
        }

        /// <summary>
        /// Gives the protocol organization label a tooltip with its full text, but only when the
        /// text is wider than its panel and therefore cut off.
        /// </summary>
        private void AddToolTipToProtocolOrgStructureLabel()
        {
            // Any old tooltip is cleared first, so a short text that now fits loses the tooltip of
            // an earlier long one.
            toolTipper.ClearToolTip(protocolingOrgStructureDescriptonLabel);
            // The label is AutoSize, so its width follows the text; panel1 is the visible area.
            if (protocolingOrgStructureDescriptonLabel.Width > panel1.Width)
            {
                toolTipper.AddToolTip(protocolingOrgStructureDescriptonLabel, "", protocolingOrgStructureDescriptonLabel.Text, true, false);
            }
        }


        #region build modality org structure tree

        /// <summary>
        /// load the tree using the given state
        /// </summary>
        /// <param name="state"></param>
        private void LoadModalitiesTree(SchedulingSettingsState state)
        {
            // Rebuilds the organization and modality tree for the group selected in the combobox.
            // It then restores checks and expansion either from saved node keys or from stored
            // defaults.
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.LoadModalitiesTree() started");
            // When the tree is hidden it is not built at all, so SelectedNodesKeys and
            // ExpandedNodesKeys keep whatever the tree held before.
            if (state.HideModalityOrganizationFilterTree)
            {
                if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.LoadModalitiesTree() HideModalityOrganizationFilterTree is true");
                organizationFiltersGroupBox.Visible = false;
                return;
            }

            // The tree is rebuilt from scratch, so the check and expansion state below must be
            // applied after this call.
            BuildModalitiesOrgStructureTree();

            // Setting the checkbox also runs its handler, which enables or disables the tree to
            // match.
            showAllCheckBox.Checked = state.ShowAllChecked;

            #region restore tree from state
            // Non-null CheckedNodesKeys means the keys were saved from an earlier session of the
            // dialog; null means a fresh start, as in the selection handler.
            if (state.CheckedNodesKeys != null)
            {
                // Saved keys use the tree's own format: org keys as numbers and modality keys as
                // "Modality" plus the number.
                modalitiesSearchTreeView.SelectedNodesKeys = state.CheckedNodesKeys;

                // Depth-first walk with a stack. A parent is popped and expanded before its
                // children are pushed, so the parent-expanded test below sees the final state of
                // the parent.
                Stack<UltraTreeNode> nodesToVisit = new Stack<UltraTreeNode>();

                foreach (UltraTreeNode n in modalitiesSearchTreeView.Nodes)
                {
                    nodesToVisit.Push(n);
                }
                while (nodesToVisit.Count > 0)
                {
                    var node = nodesToVisit.Pop();
                    // Every node is collapsed first, so only the saved keys end up expanded.
                    node.Expanded = false;
                    if (state.ExpandedOrgStrcutureKeys != null && state.ExpandedOrgStrcutureKeys.Count > 0)
                    {
                        if (state.ExpandedOrgStrcutureKeys.Contains(node.Key))
                        {
                            // A node expands only when it is a root or its parent is already
                            // expanded. Example: saved keys {1, 5}, where 5 is a child of 2 and 2
                            // is a child of 1, leave 5 collapsed because 2 is not saved.
                            if (node.Parent == null || (node.Parent != null && node.Parent.Expanded))
                            {
                                node.Expanded = true;
                            }
                        }
                    }

                    // Children are pushed after the parent's Expanded flag is set, so they are
                    // visited after it.
                    foreach (var child in node.Nodes)
                    {
                        nodesToVisit.Push(child);
                    }
                }
            }
            #endregion restore tree from state
            else
            {
                #region first time loading, restore defaults
                // Same walk as above, but the checks come from the stored lists
                // CheckedModalityKeys and CheckedOrgKeys instead of node keys.
                if (logger.IsDebugEnabled) logger.Debug("SchedulingSettingsForm.LoadModalitiesTree() loading defaults");

                Stack<UltraTreeNode> nodesToVisit = new Stack<UltraTreeNode>();

                foreach (UltraTreeNode n in modalitiesSearchTreeView.Nodes)
                {
                    nodesToVisit.Push(n);
                }
                while (nodesToVisit.Count > 0)
                {
                    var node = nodesToVisit.Pop();
                    node.Expanded = false;
                    if (state.ExpandedOrgStrcutureKeys != null && state.ExpandedOrgStrcutureKeys.Count > 0)
                    {
                        if (state.ExpandedOrgStrcutureKeys.Contains(node.Key))
                        {
                            if (node.Parent == null || (node.Parent != null && node.Parent.Expanded))
                            {
                                node.Expanded = true;
                            }
                        }
                    }
                    // When Show All is on, no node is checked; the whole group's modalities are
                    // used instead.
                    if (!state.ShowAllChecked)
                    {
                        if (node.Tag != null && node.Tag.ToString() == "Modality")
                        {
                            // CheckedModalityKeys holds bare numbers, so the "Modality" prefix is
                            // removed before comparing, e.g. node "Modality42" matches "42".
                            if (state.CheckedModalityKeys != null && state.CheckedModalityKeys.Contains(node.Key.Replace("Modality", "")))
                            {
                                node.CheckedState = CheckState.Checked;
                            }
                        }
                        else
                        {
                            // Org nodes are matched by their plain key. With CheckRecursively set
                            // during the build, checking an org node may also check what lies
                            // below it.
                            if (state.CheckedOrgKeys != null && state.CheckedOrgKeys.Contains(node.Key))
                            {
                                node.CheckedState = CheckState.Checked;
                            }
                        }
                    }

                    foreach (var child in node.Nodes)
                    {
                        nodesToVisit.Push(child);
                    }
                }
                #endregion first time loading, restore defaults
            }


            // On the first load the current checked keys are stored in the given state, so
            // StateChanged has a baseline to compare with and treats an untouched tree as
            // unchanged.
            if (firstLoad)
            {
                state.CheckedNodesKeys = modalitiesSearchTreeView.SelectedNodesKeys;
            }

            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.LoadModalitiesTree() finished");
        }

        /// <summary>
        /// build the tree from the current org structure, clear previous content
        /// </summary>
        /// <returns></returns>
        private void BuildModalitiesOrgStructureTree()
        {
            // Clears the tree and rebuilds it from the root organizations, i.e. those without a
            // parent. Branches without any modality of the selected group are dropped.
            // availableModalities and mainFacilities are reset first, because BuildTrimmedTree
            // reads the first and appends to the second.
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.BuildModalitiesOrgStructureTree() started");
            // get available modalities
            availableModalities = SelectedSchedulingGroupModalities;

            // clear tree
            modalitiesSearchTreeView.Nodes.Clear();

            // clear main facilities list
            mainFacilities.Clear();


            // Root organizations are those whose parent key is null.
            OrganizationStructure.ORG_STRUCTURERow[] orgRows = (OrganizationStructure.ORG_STRUCTURERow[])dsOrgStructure.ORG_STRUCTURE.Select(dsOrgStructure.ORG_STRUCTURE.PARENT_ORG_STRUCTURE_KEYColumn.ColumnName + " is null");

            List<UltraTreeNode> nodes = new List<UltraTreeNode>();

            // Used as the out argument for each root; it reports whether that root's subtree holds
            // any modality of the group.
            bool containsMappedModalities = false;

            foreach (OrganizationStructure.ORG_STRUCTURERow orgRow in orgRows)
            {
                UltraTreeNode newNode = new UltraTreeNode();
                newNode.Text = orgRow.CODE + "-" + orgRow.DESCRIPTION;
                newNode.Key = orgRow.ORG_STRUCTURE_KEY.ToString();

                newNode.LeftImages.Add(Resources.OrgChart);

                // Builds the whole subtree below the root before the root is kept or dropped.
                BuildTrimmedTree(newNode, out containsMappedModalities);

                // Only roots that reach at least one mapped modality are added. Example: a root
                // whose branches hold only modalities of other groups is left out of the tree.
                if (containsMappedModalities)
                {
                    nodes.Add(newNode);
                }

                // Roots are colored even when they are dropped. Root facilities are also listed
                // for RepaintTree whether or not the root is kept.
                newNode.Override.NodeAppearance.BackColor = GetModalityOrganizationBackColor(orgRow);

                // add main facilities to the main facilities list
                if (orgRow.FACILITY_FLAG == "Y")
                {
                    // Facility keys are kept as strings to match node keys in RepaintTree.
                    mainFacilities.Add(orgRow.ORG_STRUCTURE_KEY.ToString());
                }
            }
            // Roots are added in one batch after all subtrees are complete.
            modalitiesSearchTreeView.Nodes.AddRange(nodes.ToArray());

            // Checkbox style and recursive checking are turned on only after the tree is filled.
            modalitiesSearchTreeView.NodeStyle = NodeStyle.CheckBox;
            modalitiesSearchTreeView.CheckRecursively = true;
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.BuildModalitiesOrgStructureTree() finished");
        }


        /// <summary>
        /// compute organization color, compute an specific org structure color to for warnings
        /// </summary>
        /// <param name="orgRow"></param>
        /// <returns></returns>
        private Color GetModalityOrganizationBackColor(OrganizationStructure.ORG_STRUCTURERow orgRow)
        {
            // The row version only turns the facility flag "Y" into a bool.
            return GetModalityOrganizationBackColor(orgRow.ORG_STRUCTURE_KEY, orgRow.FACILITY_FLAG == "Y");
        }

        /// <summary>
        /// Chooses the background of an organization node: WarningColor when it is a facility and
        /// at least one selected study has no modality in the selected group whose facility is this
        /// organization; otherwise white.
        /// </summary>
        private Color GetModalityOrganizationBackColor(decimal orgStructurekey, bool isMainFacility)
        {
            if (logger.IsDebugEnabled) logger.Debug(string.Format("SchedulingSettingsForm.GetModalityOrganizationBackColor() started orgStructurekey = {0}, isMainFacility = {1}", orgStructurekey, isMainFacility));

            // Non-facility nodes and an empty or null study list are always white.
            if (!isMainFacility || State.SelectedStudies == null || State.SelectedStudies.Count == 0)
            {
                if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.GetModalityOrganizationBackColor() return Color.White");
                return Color.White;
            }

            Color orgColor = Color.White;

            // Each study is an SPS code key. One study the facility cannot serve is enough to use
            // the warning color.
            foreach (var studyKey in State.SelectedStudies)
            {
                string modalityScheuleGroupKeyColumn =
                    dsScheduleGroup.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName;
                string spsCodeKeyColumn = dsScheduleGroup.MODALITY_SCHEDULE.SPS_CODE_KEYColumn.ColumnName;

                // Finds the schedule rows of the selected group for this study, i.e. the
                // modalities in the group that perform it.
                ModalityScheduleGroup.MODALITY_SCHEDULERow[] modalities = (ModalityScheduleGroup.MODALITY_SCHEDULERow[])dsScheduleGroup.MODALITY_SCHEDULE.Select(
                    string.Format("{0} = {1} AND {2} = {3}", modalityScheuleGroupKeyColumn,
                        SelectedModalitySchedulingGroup, spsCodeKeyColumn, studyKey));
                bool modalityFacilityMatch = false;
                // Looks for any of those modalities whose facility, found by walking up the org
                // tree, is this node. Example: study 10 is done in the group only by modality 42;
                // if 42 sits under facility 7, node 7 stays white and node 8 turns to
                // WarningColor.
                foreach (var modality in modalities)
                {
                    decimal modalityKey = modality.MODALITY_KEY;
                    // -1 is returned for missing data and matches no real node key.
                    decimal modalityFacility = GetModalityMainFacility(modalityKey);

                    if (modalityFacility == orgStructurekey)
                    {
                        modalityFacilityMatch = true;
                        break;
                    }
                }

                // No mapping row at all also leads here, so a study the group cannot perform
                // paints every facility node.
                if (!modalityFacilityMatch)
                {
                    orgColor = WarningColor;
                    break;
                }
                
            }

            if (logger.IsDebugEnabled) logger.Debug( string.Format("SchedulingSettingsForm.GetModalityOrganizationBackColor() finished, orgColor {0}", orgColor));
            return orgColor;
        }

        /// <summary>
        /// searches for the first organization structure associated with the modality,
        /// if null then searches to the top of the org structure hierarchy until
        /// main facility is found
        /// </summary>
        /// <param name="modalityKey"></param>
        /// <returns></returns>
        private decimal GetModalityMainFacility(decimal modalityKey)
        {
            if (logger.IsDebugEnabled) logger.Debug( string.Format("SchedulingSettingsForm.GetModalityMainFacility() started with modalityKey = {0}", modalityKey));

            // -1 stays the result when the walk reaches a top organization without the facility
            // flag.
            decimal mainFacility = -1;

            // Finds the modality row so its organization can be used as the starting point.
            Modality.MODALITYRow[] modalityRows = (Modality.MODALITYRow[])dsModalities.MODALITY.Select(string.Format("{0} = {1}", dsModalities.MODALITY.MODALITY_KEYColumn.ColumnName, modalityKey));
            // An unknown modality key is logged and reported as -1.
            if (modalityRows.Length == 0)
            {
                if (logger.IsErrorEnabled) logger.Error("SchedulingSettingsForm.GetModalityMainFacility() modality wasn't found (rows.Length == 0)");
                return -1;
            }

            // all modalities have an org structure associated, hence modalityRows[0].ORG_STRUCTURE_KEY must be not null
            decimal orgStructureKey = modalityRows[0].ORG_STRUCTURE_KEY;

            // The stack never holds more than one key; it walks from the modality's organization
            // up through its parents.
            Stack<decimal> orgsToVisit = new Stack<decimal>();
            orgsToVisit.Push(orgStructureKey);

            // Stops at the first ancestor, or the organization itself, flagged as a facility.
            // Example: modality in org 30, parent 20, parent 7 with FACILITY_FLAG "Y" gives 7.
            while (orgsToVisit.Count > 0)
            {
                decimal orgStrcutureKey = orgsToVisit.Pop();
                OrganizationStructure.ORG_STRUCTURERow[] orgRows = (OrganizationStructure.ORG_STRUCTURERow[])dsOrgStructure.ORG_STRUCTURE.Select(string.Format("{0} = {1}", dsOrgStructure.ORG_STRUCTURE.ORG_STRUCTURE_KEYColumn.ColumnName, orgStrcutureKey));

                // org structure shouldn't null, but in case it is assume it like a facility from the service point of view
                if (orgRows.Length == 0)
                {
                    if (logger.IsErrorEnabled) logger.Error( string.Format("SchedulingSettingsForm.GetModalityMainFacility() org structure with key {0} does not exist", orgStrcutureKey));
                    return -1;
                }

                // The closest facility is returned; facilities further up are never reached.
                if (orgRows[0].FACILITY_FLAG == "Y") {
                    mainFacility = orgStrcutureKey;
                    break;
                }

                // A null parent ends the loop with mainFacility still -1.
                if (!orgRows[0].IsPARENT_ORG_STRUCTURE_KEYNull()) {
                    orgsToVisit.Push(orgRows[0].PARENT_ORG_STRUCTURE_KEY);
                }
            }
            if (logger.IsDebugEnabled) logger.Debug( string.Format("SchedulingSettingsForm.GetModalityMainFacility() finished mainFacility= {0}", mainFacility));
            return mainFacility;
        }

        /// <summary>
        /// Recomputes the background of every organization node with the current
        /// State.SelectedStudies and group, without rebuilding the tree. Load uses it when the
        /// dialog is shown again.
        /// </summary>
        private void RepaintTree()
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.RepaintTree() started");

            Stack<UltraTreeNode> nodesToVisit = new Stack<UltraTreeNode>();

            foreach (UltraTreeNode n in modalitiesSearchTreeView.Nodes)
            {
                nodesToVisit.Push(n);
            }
            while (nodesToVisit.Count > 0)
            {
                var node = nodesToVisit.Pop();

                //modality node
                if (node.Key.Contains("Modality"))
                {
                    // Modality nodes are skipped and get no background color. They have no
                    // children, so skipping their child loop loses nothing.
                    continue;
                }

                // Org node keys are plain numbers, so they parse back to decimals. Facility status
                // comes from the list filled during the build.
                node.Override.NodeAppearance.BackColor = GetModalityOrganizationBackColor(decimal.Parse(node.Key), mainFacilities.Contains(node.Key));

                // Children are visited after their parent; the order does not matter because each
                // node's color depends only on itself.
                foreach (var child in node.Nodes)
                {
                    nodesToVisit.Push(child);
                }
            }

            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.RepaintTree() finished");
        }

        /// <summary>
        /// recursive function to build the modality organization tree
        /// </summary>
        /// <param name="aParentNode"></param>
        /// <param name="containsMappedModalities"></param>
        private void BuildTrimmedTree(UltraTreeNode aParentNode, out bool containsMappedModalities)
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.BuildTrimmedTree() started");

            // does this node has children which have mapped modalities?
            containsMappedModalities = false;

            // sons org structure
            OrganizationStructure.ORG_STRUCTURERow[] orgRows = (OrganizationStructure.ORG_STRUCTURERow[])dsOrgStructure.ORG_STRUCTURE.Select(string.Format("{0} = {1}", dsOrgStructure.ORG_STRUCTURE.PARENT_ORG_STRUCTURE_KEYColumn.ColumnName, aParentNode.Key));
            // Gathers, across all children, whether any child subtree or this node's own
            // modalities hold a mapped modality. The out parameter is reused for each child, so it
            // cannot hold the combined answer.
            bool containsMappedModalitiesTemp = false;

            foreach (OrganizationStructure.ORG_STRUCTURERow orgRow in orgRows)
            {
                UltraTreeNode newNode = new UltraTreeNode();
                newNode.Text = orgRow.CODE + " - " + orgRow.DESCRIPTION;
                newNode.Key = orgRow.ORG_STRUCTURE_KEY.ToString();

                newNode.LeftImages.Add(Resources.OrgChart);

                // Recursion builds each child's whole subtree first, so the decision to keep the
                // child is based on its complete content.
                BuildTrimmedTree(newNode, out containsMappedModalities);

                // Example: three children reporting false, true and false make the result true.
                containsMappedModalitiesTemp = containsMappedModalitiesTemp || containsMappedModalities;

                // optimization
                if (containsMappedModalities)
                {
                    // check if this an organization facility
                    if (orgRow.FACILITY_FLAG == "Y")
                    {
                        mainFacilities.Add(orgRow.ORG_STRUCTURE_KEY.ToString());
                    }

                    // create node and add to tree
                    newNode.Override.NodeAppearance.BackColor = GetModalityOrganizationBackColor(orgRow);
                    // Empty branches are never attached, so the tree shows only organizations that
                    // lead to modalities of the selected group.
                    aParentNode.Nodes.Add(newNode);
                }

            }

            // locate mapped modalities for this node
            Modality.MODALITYRow[] modalities = (Modality.MODALITYRow[])dsModalities.MODALITY.Select(string.Format("{0} = {1}", dsModalities.MODALITY.ORG_STRUCTURE_KEYColumn.ColumnName, aParentNode.Key));
            // Modalities attached directly to this organization, found by their ORG_STRUCTURE_KEY.
            foreach (Modality.MODALITYRow modality in modalities)
            {
                // go to next mod if it is not in the mapping
                decimal modalityKey = modality.MODALITY_KEY;

                // Only modalities of the selected scheduling group are shown; a null list shows
                // none.
                if (availableModalities == null || !availableModalities.Contains(modalityKey))
                {
                    continue;
                }

                // create node
                UltraTreeNode newModNode = new UltraTreeNode();

                newModNode.Text = modality.CODE;

                // The "Modality" prefix keeps modality keys distinct from org keys that use the
                // same number and lets other code tell the node types apart.
                newModNode.Key = "Modality" + modality.MODALITY_KEY;

                newModNode.Tag = "Modality";

                newModNode.LeftImages.Add(Resources.Technologist2);

                // add to tree
                aParentNode.Nodes.Add(newModNode);
                // A node with one mapped modality of its own counts as mapped, even when none of
                // its children do.
                containsMappedModalitiesTemp = true;
            }

            // The combined flag is written back to the out parameter only at the end, after the
            // per-child reuse above.
            containsMappedModalities = containsMappedModalitiesTemp;
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.BuildTrimmedTree() finished");
        }

        /// <summary>
        /// Resets the controls to the last accepted State; the closing handler uses it when the
        /// dialog is cancelled.
        /// </summary>
        private void ReloadFromState()
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.ReloadFromState() started");
            // Setting the value runs the selection handler, which builds the tree from stored
            // defaults; LoadModalitiesTree below then rebuilds it from State, and that second
            // build is what remains.
            if (State.ModalityScheduleGroupKey != -1)
            {
                schedulingGroupsCombobox.SelectedValue = State.ModalityScheduleGroupKey;
            }
            else
            {
                LoadUserModalitySchedulingGroups();
            }
            LoadProtocoOrgs();
            // State.CheckedNodesKeys is normally set by now, so the checks are restored from saved
            // keys.
            LoadModalitiesTree(State);
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.ReloadFromState() finished");
        }

        #endregion build modality org structure tree


        /// <summary>
        /// all selected modalities, based on selection in modalities tree if anythink was selected
        /// and on the proc set modalities if no tree selection is present
        /// </summary>
        public List<decimal> SelectedModalities
        {
            // The modality keys the current settings stand for.
            get
            {
                // Show All means every modality of the selected group, taken from the cache;
                // otherwise only the checked modality nodes count and checked org nodes add
                // nothing.
                if (this.showAllCheckBox.Checked)
                {
                    return SelectedSchedulingGroupModalities;
                }
                else
                {
                    return SelectedModalitiesKeys;
                }
            }
        }

        #endregion LoadData

        #region Controls Events

        /// <summary>
        /// Runs when the user picks another group. It updates the default button and the combobox
        /// color, then rebuilds the tree from the defaults stored for the new group, not from the
        /// previous checks.
        /// </summary>
        private void schedulingGroupsCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettings.schedulingGroupsCombobox_SelectedIndexChanged() started");

            // The row must carry the IsDefault column added in LoadUserModalitySchedulingGroups; a
            // null value counts as not default.
            DataRow selectedRow = (schedulingGroupsCombobox.SelectedItem as DataRowView).Row;
            if (!selectedRow.IsNull("IsDefault") && (bool)selectedRow["IsDefault"])
            {
                setDefaultSchedulingGroupBtn.Enabled = false;
            }
            else
            {
                setDefaultSchedulingGroupBtn.Enabled = true;
            }

            // The closed combobox takes the same color its dropdown row is painted with.
            schedulingGroupsCombobox.BackColor = GetItemColor(SelectedModalitySchedulingGroup);

            // A temporary state keeps State unchanged until OK is pressed.
            SchedulingSettingsState tmpState = new SchedulingSettingsState();
            
            // Set the parameters we want to use for filtering
            tmpState.ModalityScheduleGroupKey = SelectedModalitySchedulingGroup;
            tmpState.FilterMode = State.FilterMode;
            tmpState.CheckedNodesKeys = null;
            tmpState.ProtocolingOrgStructureKey = protocolingOrgStructurePickerButton.SelectedOrgStructureKey;

            // load defaults for OrgStructure filtering
            string[] tmpOrgKeys;
            List<decimal> tmpModalityKeys;
            // Fills the temporary state with the defaults stored for the group; the org and
            // modality arrays it returns are not used here.
            SchedulingSettingsState.LoadDefaults(tmpState, out tmpOrgKeys, out tmpModalityKeys);

            // Call the common function to compute valid modalities for filtering
            SchedulingSettingsState.ComputeListOfValidModalities(tmpState);

            // CheckedNodesKeys was set to null above, so the tree takes the defaults branch of
            // LoadModalitiesTree.
            LoadModalitiesTree(tmpState);

            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.schedulingGroupsCombobox_SelectedIndexChanged() finished");
        }

        /// <summary>
        /// The first Load builds the combobox, the protocol controls and the tree from State. Later
        /// Loads only recolor the existing tree and reset the protocol controls.
        /// </summary>
        private void SchedulingSettings_Load(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled) logger.Debug( string.Format("SchedulingSettingsForm.SchedulingSettings_Load() started firstLoad = {0}", firstLoad));

            // The first-time branch must come before firstLoad is cleared below, since
            // LoadModalitiesTree and the size handler also read the flag.
            if (firstLoad)
            {
                if (!DesignTime.Check)
                {
                    LoadUserModalitySchedulingGroups();

                    LoadProtocoOrgs();

                    LoadModalitiesTree(State);

                    // Called directly so that the form is sized and centered after the hidden
                    // sections have been removed, even if the panel's size did not change.
                    MainFlowLayoutPanel_SizeChanged(null, null);
                }

                // Force start mode of GroupAndOrgFilters
                if (State.FilterMode == FilterModeEnum.Group)
                {
                    // After the first load, a Group filter mode is always raised to
                    // GroupAndOrgFilters, so StateChanged also compares the tree checks.
                    State.FilterMode = FilterModeEnum.GroupAndOrgFilters;
                }
            }
            else
            {
                // On later showings the tree may be unchanged but the selected studies may not, so
                // only the colors are recomputed.
                RepaintTree();
                LoadProtocoOrgs();
            }

            // Cleared here so that tree builds from later selection changes leave
            // State.CheckedNodesKeys alone.
            firstLoad = false;
            ActiveControl = schedulingGroupsCombobox;
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.SchedulingSettings_Load() finished");
        }

        /// <summary>
        /// Copies the warning color from the shared SchColors instance; the constructor calls it
        /// before any drawing.
        /// </summary>
        private void LoadColors()
        {
            WarningColor = SchColors.GetInstance().SchedulingSettingsWarningColor;
        }

        #endregion Controls Events

        #region Reload logic

        /// <summary>
        /// Set by the OK handler from StateChanged and cleared by a cancelled close. It is public
        /// so that the caller can decide whether to reload after the dialog closes.
        /// </summary>
        public bool Reload = false;

        /// <summary>
        /// Writes the controls into a state, State by default, and then lets
        /// SchedulingSettingsState compute the derived modality lists and the label text.
        /// </summary>
        private void FillState(SchedulingSettingsState state = null)
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.FillState() started");

            if (state == null)
            {
                state = State;
            }

            // The studies are always read from State, even when another state is passed, and
            // copied into a new list so the target does not share State's list.
            List<decimal> previousStudies = State.SelectedStudies;

            state.SelectedStudies = new List<decimal>();

            if (previousStudies != null && previousStudies.Count > 0)
            {
                state.SelectedStudies.AddRange(previousStudies);
            }

            // -1 is written when no group is selected.
            state.ModalityScheduleGroupKey = SelectedModalitySchedulingGroup;

            // Raw node keys are stored so that LoadModalitiesTree and StateChanged can compare
            // them later.
            state.CheckedNodesKeys = modalitiesSearchTreeView.SelectedNodesKeys;

            state.ShowAllChecked = showAllCheckBox.Checked;

            // With Show All the selected modalities are those of the group that can perform at
            // least one selected study. Example: group rows (modality 42, study 10) and (43, 11)
            // with studies [10] give [42].
            if (state.ShowAllChecked)
            {
                var tempdsScheduleGroup = dsScheduleGroup.MODALITY_SCHEDULE;
                string modalityGroupColumn = tempdsScheduleGroup.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName;
                ModalityScheduleGroup.MODALITY_SCHEDULERow[] modalities = (ModalityScheduleGroup.MODALITY_SCHEDULERow[])tempdsScheduleGroup.Select(string.Format("{0} = {1}", modalityGroupColumn, SelectedModalitySchedulingGroup));
                // Distinct is needed because one modality can perform several selected studies.
                state.SelectedModalitiesKeys = (from row in modalities where state.SelectedStudies.Contains(row.SPS_CODE_KEY) select row.MODALITY_KEY).Distinct().ToList();
            }
            else
            {
                // Without Show All, modality keys come from the checked "Modality" nodes with the
                // prefix removed, and org keys are every other checked key.
                state.CheckedModalityKeys = (from key in modalitiesSearchTreeView.SelectedNodesKeys where key.Contains("Modality") select (key.Replace("Modality", ""))).ToList();
                state.SelectedModalitiesKeys = (from m in state.CheckedModalityKeys select decimal.Parse(m)).ToList();
                // CheckedModalityKeys and CheckedOrgKeys are only rewritten here, so while Show
                // All is on they keep their earlier values.
                state.CheckedOrgKeys = (from key in modalitiesSearchTreeView.SelectedNodesKeys where !key.Contains("Modality") select key).ToList();
            }

            // Expansion is saved so that the next tree build reopens the same branches.
            state.ExpandedOrgStrcutureKeys = modalitiesSearchTreeView.ExpandedNodesKeys;

            // The picker value is taken only while its controls are shown; hidden controls leave
            // the stored key as it was.
            if (state.IsProtocolingSupported)
            {
                if (!state.HideProtocolControls)
                {
                    state.ProtocolingOrgStructureKey = protocolingOrgStructurePickerButton.SelectedOrgStructureKey;                    
                }

                state.WasOrgStructureChanged = WasOrgStructureChanged;

                // Runs after the protocol key is stored, since it filters the modalities by that
                // organization.
                SchedulingSettingsState.FilterModalitiesByProtocolingOrgStructureKey(state);

            }

            // Runs last, after the group, the checks and the protocol key are all in the state.
            SchedulingSettingsState.ComputeListOfValidModalities(state);

            // The state computes its own summary label from the fields set above.
            state.SetSchedulingStateLabel();

            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.FillState() finished");
        }

        /// <summary>
        /// Tells whether the controls differ from State in the group, Show All, the protocol
        /// organization (if shown) or, in GroupAndOrgFilters mode without Show All, the checked
        /// tree nodes.
        /// </summary>
        private bool StateChanged()
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.StateChanged() started");

            // With no state every setting counts as new.
            if (State == null)
            {
                return true;
            }

            if (State.ModalityScheduleGroupKey != SelectedModalitySchedulingGroup)
            {
                return true;
            }

            if (State.ShowAllChecked != showAllCheckBox.Checked)
            {
                return true;
            }

            // The protocol key only counts when protocoling is supported and its controls are
            // visible.
            if (State.IsProtocolingSupported && !State.HideProtocolControls)
            {
                if (State.ProtocolingOrgStructureKey != protocolingOrgStructurePickerButton.SelectedOrgStructureKey)
                {
                    return true;
                }
            }

            // if filter is Scheduling only then dont even bother to persist the OrgStructure state
            if (State.FilterMode == FilterModeEnum.GroupAndOrgFilters)
            {
                // With Show All on, checks are ignored because the tree is disabled and not used.
                if (!State.ShowAllChecked)
                {
                    // Compares both ways, so adding or removing checks is detected while the order
                    // of keys is ignored. Example: saved {"1", "Modality42"} against current {"1"}
                    // gives one removed key, so the result is true.
                    List<string> removedKeys = State.CheckedNodesKeys.Except(modalitiesSearchTreeView.SelectedNodesKeys).ToList();
                    List<string> addedKeys = modalitiesSearchTreeView.SelectedNodesKeys.Except(State.CheckedNodesKeys).ToList();

                    // Any difference in either direction marks the state as changed.
                    if (removedKeys.Count > 0 || addedKeys.Count > 0)
                    {
                        return true;
                    }
                }


            }

            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.StateChanged() finished");
            return false;
        }

        /// <summary>
        /// True when every selected study has at least one schedule row in the given group; also
        /// true when no studies are selected.
        /// </summary>
        private bool AreSelectedStudiesPerformableInSchedulingGroup(decimal modalityScheduleGroupKey)
        {
            if (logger.IsDebugEnabled) logger.Debug( string.Format("SchedulingSettingsForm.AreSelectedStudiesPerformableInSchedulingGroup() modalityScheduleGroupKey = {0}", modalityScheduleGroupKey));

            // With nothing to schedule, every group is acceptable and is painted white.
            if (State.SelectedStudies == null || State.SelectedStudies.Count == 0)
            {
                if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.AreSelectedStudiesPerformableInSchedulingGroup() no studies, return true");
                return true;
            }

            if (logger.IsDebugEnabled)
            {
                string studyKeys = string.Join(", ", State.SelectedStudies);
                logger.Debug(string.Format("SchedulingSettingsForm.AreSelectedStudiesPerformableInSchedulingGroup() studyKeys = {0}", studyKeys));
            }

            bool studyAvailableInSchedulingGroup = true;
            // The group's study list is computed once and used for every selected study.
            List<decimal> availableStudies = AvailableStudiesForSchedulingGroup(modalityScheduleGroupKey);
            foreach (var studyKey in State.SelectedStudies)
            {
                if (!availableStudies.Contains(studyKey))
                {
                    studyAvailableInSchedulingGroup = false;
                    break;
                }
            }


            if (logger.IsDebugEnabled) logger.Debug( string.Format("SchedulingSettingsForm.AreSelectedStudiesPerformableInSchedulingGroup() return {0}", studyAvailableInSchedulingGroup));
            return studyAvailableInSchedulingGroup;
        }

        private bool AreSelectedProtocolsAvialbleInSchedulingGroup(decimal modalityScheduleGroupKey)
        {
            return true;
        }

        /// <summary>
        /// Collects the distinct SPS code keys that the group's schedule rows contain, i.e. the
        /// studies the group can perform.
        /// </summary>
        private List<decimal> AvailableStudiesForSchedulingGroup(decimal modalityScheduleGroupKey)
        {
            var tempdsScheduleGroup = dsScheduleGroup.MODALITY_SCHEDULE;
            // Each row is cast to the typed schedule row to read its keys; repeated codes from
            // several modalities are removed by Distinct.
            List<decimal> availableStudies = tempdsScheduleGroup.AsEnumerable().Where(modality => ((ModalityScheduleGroup.MODALITY_SCHEDULERow) modality).MODALITY_SCHEDULE_GROUP_KEY == modalityScheduleGroupKey).Select(modality => ((ModalityScheduleGroup.MODALITY_SCHEDULERow)modality).SPS_CODE_KEY).Distinct().ToList();
            return availableStudies;
        }

        /// <summary>
        /// Shared by the dropdown painting and the closed combobox: WarningColor when the selected
        /// studies cannot all be performed in the group.
        /// </summary>
        private Color GetItemColor(decimal modalityScheduleGroupKey)
        {
            Color itemColor = Color.White;
            if (!AreSelectedStudiesPerformableInSchedulingGroup(modalityScheduleGroupKey))
            {
                itemColor = WarningColor;
            }
            else if (!AreSelectedProtocolsAvialbleInSchedulingGroup(modalityScheduleGroupKey))
            {
                itemColor = Color.LightGreen;
            }
            return itemColor;
        }

        #endregion Reload logic

        #region override studies, state defaults

        /// <summary>
        /// Enable and disable modality org structure tree when show all is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void showAllCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.showAllCheckBox_CheckedChanged() started");
            // The tree is disabled while Show All is on, and so is the layout button tied to it;
            // its checks are kept but ignored.
            modalitiesSearchTreeView.Enabled = !showAllCheckBox.Checked;
            saveTreeLayoutButton.Enabled = modalitiesSearchTreeView.Enabled;
        }

        /// <summary>
        /// Makes the selected group the user's default: clears the old default on the user's rows,
        /// saves IS_DEFAULT "Y" for the selected group, then moves the "(Default)" marker in the
        /// combobox text.
        /// </summary>
        private void setDefaultSchedulingGroupBtn_Click(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.setDefaultSchedulingGroupBtn_Click() started");
            decimal selectedGroupKey = SelectedModalitySchedulingGroup;

            DataRow previousDefault = null;
            DataRow newDefault = null;

            // Find the Previous Default
            foreach (DataRow dr in (schedulingGroupsCombobox.DataSource as DataTable).Rows)
            {
                // Only one row is expected to be flagged; its IS_DEFAULT is cleared in the user
                // details before the save, so the same update stores both changes.
                if (!dr.IsNull("IsDefault") && (bool)dr["IsDefault"])
                {
                    previousDefault = dr;

                    decimal previousGroupKey = (decimal)dr[schedulingGroupsCombobox.ValueMember];
                    ApplicationUser userDetail = UserContext.getInstance().userDetail;
                    ApplicationUser.USER_X_MOD_SCHED_GROUPRow[] userModalitySchedGroups =
                         (ApplicationUser.USER_X_MOD_SCHED_GROUPRow[])
                         userDetail.USER_X_MOD_SCHED_GROUP.Select(string.Format("{0} = {1}",
                             userDetail.USER_X_MOD_SCHED_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName,
                              previousGroupKey));

                    // Sets IS_DEFAULT to null on the user's row for the old default group.
                    userModalitySchedGroups[0].SetIS_DEFAULTNull();
                }

                // The new default is found in the same pass over the bound rows.
                if ((decimal) dr[schedulingGroupsCombobox.ValueMember] == selectedGroupKey)
                {
                    newDefault = dr;
                }
            }

            // The combobox text is changed only after a successful save; a failed save reloads the
            // combobox inside SaveAndReloadUserContext.
            if (SaveAndReloadUserContext("IS_DEFAULT", "Y"))
            {
                if (newDefault != null)
                {
                    // The handler is detached while the bound row is edited, so this edit cannot
                    // rerun the tree rebuild.
                    schedulingGroupsCombobox.SelectedIndexChanged -= schedulingGroupsCombobox_SelectedIndexChanged;
                    newDefault[schedulingGroupsCombobox.DisplayMember] += defaultSuffix;
                    newDefault["IsDefault"] = true;
                    schedulingGroupsCombobox.SelectedIndexChanged += schedulingGroupsCombobox_SelectedIndexChanged;
                }

                if (previousDefault != null)
                {
                    // Removing the marker restores the plain name. Example: "CT Group (Default)"
                    // becomes "CT Group".
                    previousDefault[schedulingGroupsCombobox.DisplayMember] = previousDefault[schedulingGroupsCombobox.DisplayMember].ToString().Replace(defaultSuffix, "").Trim();
                    previousDefault["IsDefault"] = false;
                }

                setDefaultSchedulingGroupBtn.Enabled = false;
            }

            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.setDefaultSchedulingGroupBtn_Click() finished");
        }

        /// <summary>
        /// Saves the current Show All flag and tree checks as the user's default filter for the
        /// selected group.
        /// </summary>
        private void setOrganizationFilterDefault_Click(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.setOrganizationFilterDefault_Click()");

            // The XML goes to the same DEFAULT_MOD_ORG_FILTER column as the tree layout, and
            // SerializeFilter keeps the layout part already stored there.
            SaveAndReloadUserContext("DEFAULT_MOD_ORG_FILTER", SerializeFilter());
        }

        /// <summary>
        /// Builds the XML for DEFAULT_MOD_ORG_FILTER with the keys of the expanded nodes, keeping
        /// any filter element already stored for the group.
        /// </summary>
        private string SerializeTreeLayout()
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.SerializeTreeLayout()");

            List<string> nodeKeys = modalitiesSearchTreeView.ExpandedNodesKeys;

            // Keys are joined with ", ", e.g. "1, 5, 12".
            string keys = string.Join(", ", nodeKeys);

            XElement expandedOrgStructureKeys = new XElement("ExpandedOrgStructureKeys", keys);

            XDocument xmlTreeLayout;
            
            // The stored XML for the selected group; null means no default has been saved yet.
            string existingXML = SchedulingSettingsState.GetDefaultModalityOrgFilter(SelectedModalitySchedulingGroup);

            // Existing XML is edited rather than replaced, so the MODALITY_SCHEDULE_GROUP_FILTERS
            // element saved by the other button survives.
            if (existingXML != null)
            {
                xmlTreeLayout = XDocument.Parse(existingXML);

                // remove an existing layout element
                var element = xmlTreeLayout.Element("ROOT").Element("MODALITY_SCHEDULE_GROUP_TREE_LAYOUT");
                if (element != null)
                {
                    element.Remove();
                }

                // Any old layout element is removed first, so the result holds exactly one layout
                // element.
                xmlTreeLayout.Element("ROOT").Add(new XElement("MODALITY_SCHEDULE_GROUP_TREE_LAYOUT", expandedOrgStructureKeys));
            }
            else
            {
                // create new xml
                XElement treeLayout = new XElement("MODALITY_SCHEDULE_GROUP_TREE_LAYOUT", expandedOrgStructureKeys);
                // Result for a new default:
                // <ROOT><MODALITY_SCHEDULE_GROUP_TREE_LAYOUT><ExpandedOrgStructureKeys>1,
                // 5</ExpandedOrgStructureKeys></MODALITY_SCHEDULE_GROUP_TREE_LAYOUT></ROOT>.
                xmlTreeLayout = new XDocument(new XElement("ROOT", treeLayout));
            }

            return xmlTreeLayout.ToString();
        }

        /// <summary>
        /// Builds the XML for DEFAULT_MOD_ORG_FILTER with Show All and the checked keys reduced to
        /// the top-most fully checked nodes, keeping any tree layout element already stored for the
        /// group.
        /// </summary>
        private string SerializeFilter()
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.SerializeFilter()");

            List<XElement> listForSerialization = new List<XElement>();

            // ShowAll is always written, as "true" or "false".
            listForSerialization.Add(new XElement("ShowAll", showAllCheckBox.Checked));

            // Key lists are written only when Show All is off, since with Show All the checks are
            // not used.
            if (!showAllCheckBox.Checked)
            {
                //serialize checked nodes keys
                List<string> orgStrcutureKeys;
                List<string> modalityKeys;
                // Reduces the checks so that a fully checked organization stands for its whole
                // branch. Example: org 12 with all modalities checked and only modality 42 checked
                // elsewhere gives OrgStructureKeys "12" and ModalityKeys "42".
                SelectedOrgStructureKeysAndModalityKeys(out orgStrcutureKeys, out modalityKeys);

                string orgStructureKeysString = string.Join(",", orgStrcutureKeys);
                string modalityKeysString = string.Join(",", modalityKeys);

                listForSerialization.Add(new XElement("OrgStructureKeys", orgStructureKeysString));
                listForSerialization.Add(new XElement("ModalityKeys", modalityKeysString));
            }

            XDocument xmlFilterFieldPanels;

            // The existing XML is read back so the other button's element is kept, as in
            // SerializeTreeLayout.
            string existingxml = SchedulingSettingsState.GetDefaultModalityOrgFilter(SelectedModalitySchedulingGroup);
            
            if (existingxml != null)
            {
                xmlFilterFieldPanels = XDocument.Parse(existingxml);

                var element = xmlFilterFieldPanels.Element("ROOT").Element("MODALITY_SCHEDULE_GROUP_FILTERS");
                if (element != null)
                {
                    element.Remove();
                }

                // Any old filter element is removed first, so only one filter element is stored.
                xmlFilterFieldPanels.Element("ROOT").Add(new XElement("MODALITY_SCHEDULE_GROUP_FILTERS", listForSerialization));
            }
            else
            {
                // new xml
                XElement listForSerializationElement = new XElement("MODALITY_SCHEDULE_GROUP_FILTERS", listForSerialization);
                // A new document holds only the filter element under ROOT.
                xmlFilterFieldPanels = new XDocument(new XElement("ROOT", listForSerializationElement));
            }

            if (logger.IsDebugEnabled) logger.Debug( string.Format("SchedulingSettingsForm.SerializeFilter() xmlFilterFieldPanels.ToString() = {0}", xmlFilterFieldPanels.ToString()));

            return xmlFilterFieldPanels.ToString();
        }

        /// <summary>
        /// update filter defaults stored in user context, it also reload it
        /// </summary>
        /// <param name="columnToUpdate"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool SaveAndReloadUserContext(string columnToUpdate, object value)
        {
            // Writes one column of the user's row for the selected scheduling group, saves the
            // user details to the data store and reloads them. Returns false when there is no row
            // or the save fails.
            bool didChanges = true;
            if (logger.IsDebugEnabled) logger.Debug(string.Format("SchedulingSettingsForm.SaveAndReloadUserContext() started columnToUpdate = {0}, value = {1}", columnToUpdate, value.ToString()));

            ApplicationUser userDetail = UserContext.getInstance().userDetail;

            // The row is looked up by the selected group key, so the value always goes to the
            // group chosen in the combobox.
            ApplicationUser.USER_X_MOD_SCHED_GROUPRow[] userModalitySchedGroups = (ApplicationUser.USER_X_MOD_SCHED_GROUPRow[])
                                                                                   userDetail.USER_X_MOD_SCHED_GROUP.Select(string.Format("{0} = {1}",
                                                                                    userDetail.USER_X_MOD_SCHED_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName, SelectedModalitySchedulingGroup));

            // Without a row nothing is written, saved or reloaded.
            if (userModalitySchedGroups.Length == 0)
            {
                // this user does not have this scheduling group, it should never happen
                return false;
            }
            // there should never be more than one row
            userModalitySchedGroups[0][columnToUpdate] = value;

            // The whole user detail dataset is saved, including any change made before the call,
            // such as the cleared IS_DEFAULT of the old default.
            try
            {
                RISDataStore.getInstance().updateLookupTable(userDetail);
            }
            catch (Exception ex)
            {
                if (logger.IsErrorEnabled) logger.Error("SchedulingSettingsForm.SaveAndReloadUserContext() error updating user context", ex);
                MessageBoxCS.ShowException(this, ex, "Update Error", "Error updating User Preferences. Form will reload, Please try again.");
                didChanges = false;
            }
            finally
            {
                // The user details are reloaded from the store whether or not the save worked, so
                // the in-memory user matches the stored one.
                string userID = UserContext.getInstance().userID;
                UserContext.getInstance().userDetail = RISDataStore.getInstance().getUserDetailByUserID(userID, true);
            }
           
            if (logger.IsDebugEnabled) logger.Debug( string.Format("SchedulingSettingsForm.SaveAndReloadUserContext() finised successfully default changed = {0}", didChanges));

            // After a failed save the combobox is rebuilt from the reloaded details, so its
            // default marker shows what was actually stored.
            if (!didChanges)
            {
                LoadUserModalitySchedulingGroups();
            }

            return didChanges;
        }

        /// <summary>
        /// Reduces the tree's checks to the smallest set of keys that still covers them: a fully
        /// checked organization is reported alone, without its descendants. Org keys and modality
        /// keys (prefix removed) are returned in separate lists.
        /// </summary>
        private void SelectedOrgStructureKeysAndModalityKeys(out List<string> orgStrcutureKeys, out List<string> modalityKeys)
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.SelectedOrgStructureKeysAndModalityKeys() started");

            // order nodes in level order (levelOrder)
            Dictionary<string, bool> nodeKeyTocheckState = new Dictionary<string, bool>();

            int i = 0;
            // One slot per node counted by the tree's Count; the breadth-first walk below fills
            // them in order.
            UltraTreeNode[] levelOrder = new UltraTreeNode[modalitiesSearchTreeView.Count];

            // A queue gives level order: roots, then their children, and so on.
            var levelOrderStack = new Queue<UltraTreeNode>();

            foreach (UltraTreeNode rootNode in modalitiesSearchTreeView.Nodes)
            {
                levelOrderStack.Enqueue(rootNode);
            }

            // Every parent comes before its children in levelOrder, so reading it backwards visits
            // children before parents.
            while (levelOrderStack.Count > 0)
            {
                UltraTreeNode rightNode = levelOrderStack.Dequeue();
                levelOrder[i++] = rightNode;

                foreach (UltraTreeNode childNode in rightNode.Nodes)
                {
                    levelOrderStack.Enqueue(childNode);
                }
            }

            // Every node starts as "fully checked"; the backward pass below clears the flag where
            // needed.
            foreach (UltraTreeNode node in levelOrder)
            {
                nodeKeyTocheckState[node.Key] = true;
            }

            // Bottom-up pass. Leaves take their own check state; an unchecked leaf or a not fully
            // checked inner node clears its parent's flag; a fully checked inner node clears its
            // children's flags, so only the highest one is reported.
            for (int j = levelOrder.Length - 1; j >= 0; j--)
            {
                // A node without children is a leaf, whether it is a modality or an empty
                // organization.
                if (levelOrder[j].Nodes.Count == 0)
                {
                    // for leafs the checked state is the laste comparison
                    nodeKeyTocheckState[levelOrder[j].Key] = (levelOrder[j].CheckedState == CheckState.Checked);

                    // for leafs, if it is node is not selected then parents isnt either
                    if (levelOrder[j].Parent != null && !nodeKeyTocheckState[levelOrder[j].Key])
                    {
                        // Example: org 12 with modalities 42 (checked) and 43 (unchecked) ends
                        // with 12 false and 42 true, so only modality 42 is reported.
                        nodeKeyTocheckState[levelOrder[j].Parent.Key] = false;
                    }
                }
                else
                {
                    // for internal nodes, if the node is select then no descendant is selected, because
                    // it will be use for the query involved with the linq2sql model
                    if (nodeKeyTocheckState[levelOrder[j].Key])
                    {
                        // A parent still flagged has only fully checked children, so they are
                        // cleared and only the parent is kept. Clearing them now does not reach
                        // their own parent, whose flag was already set when they were visited.
                        foreach (var childNode in levelOrder[j].Nodes)
                        {
                            nodeKeyTocheckState[childNode.Key] = false;
                        }
                    }
                    else
                    {
                        // it have some child selected
                        if (levelOrder[j].Parent != null)
                        {
                            // A parent not fully checked prevents all of its ancestors from being
                            // reported whole.
                            nodeKeyTocheckState[levelOrder[j].Parent.Key] = false;
                        }
                    }
                }
            }

            orgStrcutureKeys = new List<string>();
            modalityKeys = new List<string>();

            // The results keep level order, so organizations higher in the tree come first.
            foreach (UltraTreeNode t in levelOrder)
            {
                if (nodeKeyTocheckState[t.Key])
                {
                    if (t.Tag != null && (string)t.Tag == "Modality")
                    {
                        modalityKeys.Add(t.Key.Replace("Modality", ""));
                    }
                    else
                    {
                        orgStrcutureKeys.Add(t.Key);
                    }
                }
            }
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.SelectedOrgStructureKeysAndModalityKeys() finished");
        }

        /// <summary>
        /// Saves the tree's current expansion as the default layout for the selected group.
        /// </summary>
        private void saveTreeLayoutButton_Click(object sender, EventArgs e)
        {

            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.saveTreeLayoutButton_Click()");
            SaveAndReloadUserContext("DEFAULT_MOD_ORG_FILTER", SerializeTreeLayout());
        }

        #endregion override studies, state defaults

        /// <summary>
        /// Accepts the dialog. When the settings changed, it may ask whether to drop studies the
        /// new filters cannot schedule, then writes the controls into State. Expansion and the
        /// selected group are stored in every case.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled) logger.Debug( "SchedulingSettingsForm.okButton_Click()");
            // Reload tells the caller whether State was rewritten.
            Reload = StateChanged();
            if (Reload)
            {
                if (logger.IsDebugEnabled) logger.Debug(
                    "SchedulingSettingsForm.okButton_Click() State changed, Reload = true");
                List<decimal> invalidatedStudies = new List<decimal>();
                // Studies are not checked in None or GroupExceptPicker mode; invalidatedStudies
                // then stays empty.
                if (State.FilterMode != FilterModeEnum.None && State.FilterMode != FilterModeEnum.GroupExceptPicker)

                {
                    // Returns the SPS code keys among the selected studies that no selected
                    // modality can perform under the new settings.
                    invalidatedStudies = ValidateStudies(State.SelectedStudies);
                    if (invalidatedStudies.Count > 0)
                    {
                        // Get the descriptions of invalidated studies to show user which are removed.
                        SPSCodes sPSCodes = new SPSCodes();
                        sPSCodes = (SPSCodes) RISDataStore.getInstance().getLookupTable(sPSCodes.DataSetName);
                        // Looks up the descriptions of the removed studies in the SPS code lookup
                        // table for the warning text.
                        List<string> descriptions = (from SPSCodes.SPS_CODERow row in sPSCodes.SPS_CODE
                            where invalidatedStudies.Contains(row.SPS_CODE_KEY)
                            select row.DESCRIPTION).ToList();

                        string invalidatedProcedures = string.Join("\n", descriptions);

                        string message =
                            GUIIntercept.ApplyTranslation(
                                "The following studies cannot be scheduled using the selected filters and will be deleted:") +
                            string.Format(" \n\n {0}.", invalidatedProcedures);

                        // OK accepts the loss of those studies; any other answer keeps the dialog
                        // open.
                        DialogResult result = MessageBoxCS.Show(this, message, "Warning", MessageBoxButtons.OKCancel, false);
                        if (result != DialogResult.OK)
                        {
                            // None overrides the OK button's DialogResult, so the form stays open
                            // and State stays as it was.
                            this.DialogResult = DialogResult.None;

                            return;
                        }
                    }
                }

                // FillState copies the old study list, so the invalidated studies are still in
                // State.SelectedStudies; the list below tells the caller which ones to remove.
                FillState();
                State.InvalidatedStudies = invalidatedStudies;
            }

            // Persist Expanded Keys to retain tree state on reload
            State.ExpandedOrgStrcutureKeys = modalitiesSearchTreeView.ExpandedNodesKeys;

            // The selected group is also stored in the user context, even when nothing else
            // changed.
            UserContext.getInstance().ModalityScheduleGroupKey = SelectedModalitySchedulingGroup;
        }


        private bool IsStudySchedulable(SchedulingSettingsState tmpState, decimal spsCodeKey)
        {
            var validGroups = from
                Velneto.RISr2.Datastore.WebReference.ModalityScheduleGroup.MODALITY_SCHEDULERow row in
                tmpState.dsModalityScheduleGroup.MODALITY_SCHEDULE
                where
                tmpState.IsValidModality(row.MODALITY_KEY) &&
                row.MODALITY_SCHEDULE_GROUP_KEY == tmpState.ModalityScheduleGroupKey &&
                row.SPS_CODE_KEY == spsCodeKey
                select row;

            return validGroups.Count() > 0;
        }

        /// <summary>
        /// validate selection of studies (before accepting the settings changes), returns the ids of studies that cant be schedule
        /// </summary>
        /// <returns></returns>
        private List<decimal> ValidateStudies(List<decimal> selectedStudies)
        {
            // return variable
            List<decimal> invalidatedStudies = new List<decimal>();

            // get selected modality ids
            List<decimal> selectedModalitiesKeys = new List<decimal>(SelectedModalities);

            // Filter selected modalities by protocoling org structure
            FilterModalitiesByProtocolingOrgStructureKey(selectedModalitiesKeys);

            // no modalities selected, skip validation
            if (selectedModalitiesKeys.Count == 0 && modalitiesSearchTreeView.Nodes.Count != 0)
            {
                // When the tree has nodes but no modality is selected, no study is reported as
                // invalid.
                return invalidatedStudies;
            }

            // Each selected study needs at least one schedule row whose modality is selected.
            // Except in None and ProtocolOrgStructure modes, the row must also belong to the
            // selected group.
            foreach (var spsCodeKey in selectedStudies)
            {
                // Example: selected modalities [42], group 5 and study 10 are valid when a row
                // (group 5, modality 42, code 10) exists.
                IEnumerable<ModalityScheduleGroup.MODALITY_SCHEDULERow> modalityScheduleGrouped = from row in State.dsModalityScheduleGroup.MODALITY_SCHEDULE
                                                                                                  where selectedModalitiesKeys.Contains(row.MODALITY_KEY)
                                                                                                  && (State.FilterMode == FilterModeEnum.None
                                                                                                  || State.FilterMode == FilterModeEnum.ProtocolOrgStructure
                                                                                                  || row.MODALITY_SCHEDULE_GROUP_KEY == SelectedModalitySchedulingGroup)
                                                                                                  && row.SPS_CODE_KEY == spsCodeKey
                                                                                                  select row;

                // A study with no matching row is returned as invalid.
                if (modalityScheduleGrouped.Count() == 0)
                {
                    invalidatedStudies.Add(spsCodeKey);
                }
            }

            return invalidatedStudies;
        }

        /// <summary>
        /// Limits a modality list to modalities under the picked protocol organization and its
        /// descendants. Nothing happens unless protocoling is supported and State holds a protocol
        /// key other than -1.
        /// </summary>
        private void FilterModalitiesByProtocolingOrgStructureKey(List<decimal> SelectedModalitiesKeys)
        {
            // The check reads State's key, but the organizations below come from the picker's
            // current selection.
            if (State.IsProtocolingSupported && State.ProtocolingOrgStructureKey != -1)
            {
                string column = State.dsModality.MODALITY.ORG_STRUCTURE_KEYColumn.ColumnName;

                List<string> orgStructureKeys = new List<string>();

                // The picked organization itself is always in the list, with its descendants added
                // below.
                orgStructureKeys.Add(protocolingOrgStructurePickerButton.SelectedOrgStructureKey.ToString());
                OrganizationStructure dsOrgStructure = new OrganizationStructure();
                dsOrgStructure = (OrganizationStructure)RISDataStore.getInstance().getLookupTable(dsOrgStructure.DataSetName);
                // The list is passed by ref so that the helper can add to it.
                OrganizationStructureHelper.GetSonsOrgStructures(protocolingOrgStructurePickerButton.SelectedOrgStructureKey, dsOrgStructure, ref orgStructureKeys);

                if (orgStructureKeys.Count > 0)
                {
                    Velneto.RISr2.Datastore.WebReference.Modality.MODALITYRow[] mrdws = null;

                    string orgStructureKeyList = string.Join(", ", orgStructureKeys);
                    // Selects every modality whose organization is in the list, e.g.
                    // "ORG_STRUCTURE_KEY in (12, 30, 31)".
                    mrdws = (Velneto.RISr2.Datastore.WebReference.Modality.MODALITYRow[])State.dsModality.MODALITY.Select(string.Format("{0} in ({1})", column, orgStructureKeyList));
    
                    List<decimal> modalityKeysMatchingOrgStructure = null;

                    if (mrdws != null)
                    {
                        modalityKeysMatchingOrgStructure = (from r in mrdws
                                                            select r.MODALITY_KEY).ToList();


                        // In ProtocolOrgStructure mode the list passed in is replaced in place, so
                        // the caller's list ends up holding exactly the modalities under the
                        // protocol organization.
                        if (State.FilterMode == FilterModeEnum.ProtocolOrgStructure)
                        {
                            SelectedModalitiesKeys.Clear();
                            SelectedModalitiesKeys.AddRange(modalityKeysMatchingOrgStructure);
                        }
                        else
                        {
                            SelectedModalitiesKeys.RemoveAll(m => !modalityKeysMatchingOrgStructure.Contains(m));
                        }
                    }

                }

            }
        }

        /// <summary>
        /// Undoes a cancelled session: Reload is cleared and the controls are rebuilt from State,
        /// so the next showing starts from the last accepted settings.
        /// </summary>
        private void SchedulingSettingsForm_FormClosing(object sender, FormClosingEventArgs ev)
        {
            // A Cancel result covers the Cancel button; an OK press held back by the study warning
            // has its result set to None instead.
            if (this.DialogResult == DialogResult.Cancel)
            {
                Reload = false;
                ReloadFromState();
            }
        }

        /// <summary>
        /// This and the two handlers below mark every key event of the scheduling group combobox as
        /// handled, so key handling stops at these handlers.
        /// </summary>
        private void schedulingGroupsCombobox_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        private void schedulingGroupsCombobox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;

        }

        private void schedulingGroupsCombobox_KeyUp(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

     }
}
