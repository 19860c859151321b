/*
 * A WinForms user control that names a worklist layout and stores it either as a personal view or
 * as a group view tied to a modality schedule group; a second constructor opens it for renaming an
 * existing view. Each constructor loads the existing view keys for its scope from
 * UserPreferenceContainer. The Save button compares the typed name, ignoring case, against the
 * names behind those keys, and persists the bytes from the ILayoutDataMaintainer unless in rename
 * mode. It then closes the parent with DialogResult.OK. The parent must be a Form, because Save,
 * Cancel and Escape all cast Parent to Form.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MyViews
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree;
    using Velneto.RISr2.r2Common.Controls;
    using Velneto.RISr2.r2Common.Utils;
    using Velneto.RISr2.Lib.LogWriter;
    using Velneto.RISr2.Logging;

    using System.Text;


    /// <summary>
    /// Dialog body holding a name box, Save and Cancel buttons, and three checkboxes whose enabled
    /// states depend on each other through the CheckedChanged handlers below.
    /// </summary>
    public class MyViewMaintainer : MirroredUserControl
    {
        /// <summary>
        /// the variable used for logging purposes in DataWindow
        /// </summary>
        public static readonly log4net.ILog logMyViewMaintainerlogger = LogManager.GetCachedLogger("r2DataWindow.DataWindowBase.CustomControls.MyViews");
        
        /// <summary>
        /// Supplies the layout bytes through Serialize; when it is a ModalityTree,
        /// SaveCurrentWorklistView stores the active modality list instead.
        /// </summary>
        private readonly ILayoutDataMaintainer LayoutDataMaintainer;

        /// <summary>
        /// Keys of this user's personal views for the worklist and schedule group, used only to
        /// reject duplicate names; left null when the second constructor opens a group view, and
        /// BtnSaveClick treats null as nothing to check.
        /// </summary>
        private readonly string[] _workListViewKeys;

        /// <summary>
        /// Keys of the group views used for the same duplicate check; null when the first
        /// constructor gets no schedule group key, or when the second constructor opens a personal
        /// view.
        /// </summary>
        private readonly string[] _workListGroupViewKeys;

        /// <summary>
        /// Set only by the rename constructor; while true, Save validates the name and sets
        /// LayoutName but calls neither save method.
        /// </summary>
        private readonly bool _renameView;

        /// <summary>
        /// Empty for a new view, and the original name in rename mode; TxtMyViewNameTextChanged
        /// keeps Save disabled while the text equals it, and a successful Save stores the accepted
        /// name here.
        /// </summary>
        public string LayoutName { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether this instance is group view.
        /// </summary>
        /// <value><c>true</c> if this instance is group view; otherwise, <c>false</c>.</value>
        public bool IsGroupView { get; set; }

        /// <summary>
        /// Becomes true only in SaveCurrentWorklistGroupView, when a new group view is saved with
        /// the default box checked.
        /// </summary>
        public bool IsDefaultView { get; set; }

        private string WorklistName { get; set; }

        private string RoleGroupKey { get; set; }

        /// <summary>
        /// Holds a decimal key as text; it is converted with decimal.Parse or Convert.ToDecimal, so
        /// a non-numeric value throws.
        /// </summary>
        private string ModalityScheduleGroupKey { get; set; }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="MyViewMaintainer"/> class.
        /// </summary>
        /// <param name="worklistName">Name of the worklist.</param>
        /// <param name="maintainer">Instance of the <see cref="ILayoutDataMaintainer"/>.</param>
        /// <param name="roleGroupKey">Key for role group the currently logged user belongs to.</param>
        /// <param name="scheduleGroupKey">group schedule key</param>
        public MyViewMaintainer(string worklistName, ILayoutDataMaintainer maintainer, string roleGroupKey, string scheduleGroupKey)
        {
            Logger.Log(101053, "Loading Started:" + DateTime.Now.TimeOfDay);
            this.InitializeComponent();

            this.RoleGroupKey = roleGroupKey;
            
            this.ModalityScheduleGroupKey = scheduleGroupKey;

            this.WorklistName = worklistName;
         
            this.LayoutDataMaintainer = maintainer;

            // InitializeComponent already attaches this handler, so it runs twice per text change;
            // it only recomputes btnSave.Enabled, so the result is the same.
            this.txtMyViewName.TextChanged += this.TxtMyViewNameTextChanged;

            // Runs the handler once by hand to set the initial state; the text is empty here, so
            // Save starts disabled.
            this.TxtMyViewNameTextChanged(null, null);

            this.txtMyViewName.TabIndex = 0;

            this.chkBoxDefault.Enabled = false;
            this.chkBoxAlwaysShow.Enabled = false;

            this.LayoutName = string.Empty;

            var userID = UserContext.getInstance().userPersonKey;
            
             // Personal view names are scoped to the user, the worklist and the schedule group, so
             // the same name may exist under another schedule group.
             _workListViewKeys = UserPreferenceContainer.getInstance().getWorkListViewsBasedOnModSchedGroup(userID, worklistName, scheduleGroupKey);
       
            // Group view keys are only loaded when a schedule group exists; otherwise the group
            // duplicate check has nothing to compare against.
            _workListGroupViewKeys = string.IsNullOrEmpty(scheduleGroupKey)
                ? null
                : UserPreferenceContainer.getInstance().getWorkListModalityScheduleGroup(decimal.Parse(scheduleGroupKey), this.WorklistName);

            // Without a schedule group there is nowhere to store a group view, so the option stays
            // disabled as the designer left it.
            this.chkboxSaveForGroup.Enabled = ! string.IsNullOrEmpty(scheduleGroupKey);
            Logger.Log(101053, "Loading Finished:" + DateTime.Now.TimeOfDay);

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MyViewMaintainer"/> class.
        /// </summary>
        /// <param name="worklistName">Name of the worklist.</param>
        /// <param name="maintainer">The maintainer.</param>
        /// <param name="aViewName">Name of the view.</param>
        /// <param name="bIsGroupView"><c>true</c> if the view is group view; otherwise, <c>false</c>.</param>
        public MyViewMaintainer(string worklistName, ILayoutDataMaintainer maintainer, string aViewName, bool bIsGroupView, string roleGroupKey, string modSchedGroup = null)
        {
            Logger.Log(101053, "Loading Started:" + DateTime.Now.TimeOfDay);
            this.InitializeComponent();

            this.RoleGroupKey = roleGroupKey;
            
            this.WorklistName = worklistName;

            this.LayoutDataMaintainer = maintainer;

            this.ModalityScheduleGroupKey = modSchedGroup;
            
            // The text is set before the handler is attached, and LayoutName equals it, so Save
            // stays disabled until the user types a different name.
            this.txtMyViewName.Text = aViewName;
            this.LayoutName = aViewName;
            // The scope cannot be switched while renaming; the save path follows bIsGroupView
            // through the checkbox set below.
            this.chkboxSaveForGroup.Enabled = false;
            this.chkboxSaveForGroup.Checked = false;
            this.chkBoxDefault.Enabled = false;
            this.btnSave.Enabled = false;
            this._renameView = true;

            this.txtMyViewName.TextChanged += this.TxtMyViewNameTextChanged;

            this.TxtMyViewNameTextChanged(null, null);

            this.txtMyViewName.TabIndex = 0;

            if (bIsGroupView)
            {
                if (logMyViewMaintainerlogger.IsDebugEnabled) logMyViewMaintainerlogger.Debug("This View is a Group View");

                // Checking the box fires ChkboxSaveForGroupCheckedChanged, which enables the
                // default and always-show boxes; the lines after the if block disable them again.
                this.chkboxSaveForGroup.Checked = true;
            }
            else
            {
                if (logMyViewMaintainerlogger.IsDebugEnabled) logMyViewMaintainerlogger.Debug("This View is a My View");
            }

            this.chkBoxDefault.Enabled = false;
            this.chkBoxAlwaysShow.Enabled = false;

            var userID = UserContext.getInstance().userPersonKey;

            // Only the key list for the view's own scope is loaded, because the scope checkbox is
            // locked in rename mode.
            if (!bIsGroupView)
            {
                _workListViewKeys = UserPreferenceContainer.getInstance().getWorkListViewsBasedOnModSchedGroup(userID, this.WorklistName, modSchedGroup);
            }
            else
            {
                // With a schedule group, names are checked against that group's views; without
                // one, roleGroupKey is parsed as a decimal and the role group's views are used
                // instead.
                if (modSchedGroup != null)
                {
                    _workListGroupViewKeys = UserPreferenceContainer.getInstance().getWorkListModalityScheduleGroup(decimal.Parse(modSchedGroup), this.WorklistName);
                }
                else
                {
                    if (logMyViewMaintainerlogger.IsDebugEnabled) logMyViewMaintainerlogger.Debug("Group View - But modalitySchedule is null");

                    _workListGroupViewKeys = UserPreferenceContainer.getInstance().getWorkListGroupViews(decimal.Parse(roleGroupKey), this.WorklistName);
                }
            }
            Logger.Log(101053, "Loading Finished:" + DateTime.Now.TimeOfDay);
        }

        private void BtnSaveClick(object sender, EventArgs e)
        {
            Logger.Log(101056);
            var bNameIsUsed = false;

            // A name made only of spaces is rejected, but the untrimmed text is what gets compared
            // and saved.
            if (!string.IsNullOrEmpty(this.txtMyViewName.Text.Trim()))
            {

                //We need to check the Work List View Name against the Work List Names
                if (!this.chkboxSaveForGroup.Checked)
                {
                    this.IsGroupView = false;

                    if (_workListViewKeys != null && _workListViewKeys.Length > 0)
                    {
                        foreach (string viewKey in _workListViewKeys)
                        {
                            // This is the Worklist in the Db ... 
                            string workListViewName = UserPreferenceContainer.getInstance().getWorkListViewName(viewKey);

                            // This is what the User entered
                            if (this.txtMyViewName.Text.ToUpper() == workListViewName.ToUpper())
                            {
                                if (logMyViewMaintainerlogger.IsDebugEnabled) logMyViewMaintainerlogger.Debug(String.Format("The my view named: {0} is already in use for modality schedule group: {1}", workListViewName, ModalityScheduleGroupKey));

                                MessageBoxCS.Show("The view name is already in use.  Please select another name.");
                                bNameIsUsed = true;
                                break;
                            }
                        }
                    }

                    // In rename mode nothing is persisted here; the dialog just closes with the
                    // new name in LayoutName.
                    if (!bNameIsUsed && !this._renameView)
                    {
                        this.SaveCurrentWorklistView(this.txtMyViewName.Text, false);
                    }
                }
                else
                {
                    this.IsGroupView = true;

                    if (_workListGroupViewKeys != null && _workListGroupViewKeys.Length > 0)
                    {
                        foreach (string viewKey in _workListGroupViewKeys)
                        {
                            string workListViewName = UserPreferenceContainer.getInstance().getWorkListGroupViewName(viewKey);

                            if (this.txtMyViewName.Text.ToUpper() == workListViewName.ToUpper())
                            {
                                if (logMyViewMaintainerlogger.IsDebugEnabled) logMyViewMaintainerlogger.Debug(String.Format("The group view named: {0} is already in use for modality schedule group: {1}", workListViewName, ModalityScheduleGroupKey));
                                MessageBoxCS.Show("The group view name is already in use.  Please select another name.");
                                bNameIsUsed = true;
                                break;
                            }
                        }
                    }

                    if (!bNameIsUsed && !this._renameView)
                    {
                        // The typed name is passed as currentLayoutKey; the group save looks up
                        // the key by that name afterwards.
                        this.SaveCurrentWorklistGroupView(txtMyViewName.Text, false);
                    }
                }

                // Any clash leaves the dialog open so the user can type another name; otherwise
                // the parent closes with OK.
                if (!bNameIsUsed)
                {
                    this.LayoutName = txtMyViewName.Text;

                    ((Form)this.Parent).DialogResult = DialogResult.OK;

                    ((Form)this.Parent).Close();
                }
            }
            else
            {
                MessageBoxCS.Show("Please enter a valid name.");
            }
        }

        /// <summary>
        /// Saves the current view of the worklist.
        /// </summary>
        /// <param name="currentLayoutName">The current viewname.</param>
        /// <param name="updateThisView">if set to <c>true</c> [update this view].</param>
        public void SaveCurrentWorklistView(string currentLayoutName, bool updateThisView)
        {
            var userID = UserContext.getInstance().userPersonKey;

            var workListName = this.WorklistName;

            var data = this.LayoutDataMaintainer.Serialize();

            if (this.LayoutDataMaintainer != null)
            {
                // The list starts and ends with the separator, for example CT and MR give
                // ";CT;MR;", and no active modalities give ";".
                var activeModalities = ";";

                var modaTree = this.LayoutDataMaintainer as ModalityTree;

                if (modaTree != null)
                {
                    foreach (var m1 in modaTree.GetAllActiveModalities())
                    {
                        activeModalities += m1 + ";";
                    }

                    // For a ModalityTree the serialized layout is discarded and the UTF-8 bytes of
                    // the modality list are stored instead.
                    data = Encoding.UTF8.GetBytes(activeModalities);
                }
            }

            if (updateThisView)
            {
                // An update finds the existing view by user, worklist and name rather than by key.
                UserPreferenceContainer.getInstance().updateWorklistView(userID, workListName, currentLayoutName, data);
            }
            else
            {
                if (this.ModalityScheduleGroupKey == null)
                {
                    // A null schedule group key is only logged; the save still goes ahead with
                    // null.
                    if (logMyViewMaintainerlogger.IsErrorEnabled) logMyViewMaintainerlogger.Error("Error - The modality schedule group key is null");
                }

                UserPreferenceContainer.getInstance().saveWorklistView(userID, workListName, currentLayoutName, data, this.ModalityScheduleGroupKey);
            }
        }

        public bool RenameCurrentWorklistGroupView(string aCurrentGroupViewKey, string aNewGroupViewName)
        {
            var bRtn = false;

            // An empty key skips the call, so bRtn stays false and the failure message is shown.
            if (!string.IsNullOrEmpty(aCurrentGroupViewKey))
            {
               bRtn = UserPreferenceContainer.getInstance().RenameWorklistViewGroup(aCurrentGroupViewKey, aNewGroupViewName);
            }
            if (! bRtn) // was there a problem
            {
                MessageBoxCS.Show("The group view could not be renamed.");
            }
            return bRtn;
        }
            
        /// <summary>
        /// Renames by view key for the current user; the user is told when the container reports
        /// failure, and the result is returned.
        /// </summary>
        public bool RenameCurrentWorklistView(string aCurrentViewKey, string aNewViewName)
        {
            var userID = UserContext.getInstance().userPersonKey;

            var workListName = this.WorklistName;

            var bRtn = UserPreferenceContainer.getInstance().renameWorklistView(userID, aNewViewName, aCurrentViewKey);
  
            if (! bRtn) // was there a problem
            {
                MessageBoxCS.Show("The view could not be renamed.");
                return false;
            }
      
            return true;
        }


        /// <summary>
        /// Saves the current view of the worklist.
        /// </summary>
        /// <param name="currentLayoutKey">The current view key.</param>
        /// <param name="updateThisView">if set to <c>true</c> [update this view].</param>
        public void SaveCurrentWorklistGroupView(string currentLayoutKey, bool updateThisView)
        {
            // With no schedule group key the method does nothing and shows no message.
            if (! string.IsNullOrEmpty(this.ModalityScheduleGroupKey))
            {
                // The role group key, not the user's key, is converted and passed as the owner of
                // the group view.
                var personKey = Convert.ToDecimal(this.RoleGroupKey);

                var workListName = this.WorklistName;

                var data = this.LayoutDataMaintainer.Serialize();

                if (updateThisView)
                {
                    // Updates the group view matched by schedule group, worklist and the given
                    // name; a false result is only reported to the user.
                    var bUpdated = UserPreferenceContainer.getInstance().UpdateGroupView(Convert.ToDecimal(ModalityScheduleGroupKey), this.WorklistName, currentLayoutKey, data);
                    if (! bUpdated){
                        MessageBoxCS.Show("The group view could not be updated.");
                    }
                }
                else
                {
                    UserPreferenceContainer.getInstance().saveWorklistViewGroup(personKey, this.ModalityScheduleGroupKey, workListName, currentLayoutKey, chkBoxAlwaysShow.Checked, data);

                    // Looks the just-saved view up by name to get the key needed to mark it as
                    // default.
                    var keys = UserPreferenceContainer.getInstance().getWorkListGroupViewByLayoutName(personKey, workListName, currentLayoutKey, this.ModalityScheduleGroupKey);
                    
                    if (chkBoxDefault.Checked)
                    {
                        //set to the default group view
                        //for the group and remove from the others
                        var groupKey = UserPreferenceContainer.getInstance().getDefaultGroupView(
                            Convert.ToDecimal(this.ModalityScheduleGroupKey), 
                            workListName);

                        if (groupKey != null)
                        {
                            UserPreferenceContainer.getInstance().removeDefaultWorklistGroup(groupKey);
                        }
                        // The first matching key is used; with no match no view is marked, though
                        // IsDefaultView is still set.
                        if ((keys != null) && (keys.Length >0))
                            UserPreferenceContainer.getInstance().setWorkListGroupAsDefault(Convert.ToString(keys[0]));
                        IsDefaultView = true;
                    }               
                }
            }
        }

        /// <summary>
        /// Closes without setting DialogResult to OK, so nothing is saved or renamed.
        /// </summary>
        private void BtnCloseClick(object sender, EventArgs e)
        {
            Logger.Log(101055);
            ((Form)this.Parent).Close();
        }

        private void TxtMyViewNameKeyDown(object sender, KeyEventArgs e)
        {
            Logger.Log(101058);
            // Enter calls BtnSaveClick even while btnSave is disabled, for example when the name
            // is unchanged; only empty text is blocked.
            if (e.KeyCode == Keys.Return && this.txtMyViewName.Text != String.Empty)
                this.BtnSaveClick(null, null);
            else if (e.KeyCode == Keys.Escape)
                this.BtnCloseClick(null, null);
        }
        /// <summary>
        /// Handles Escape when focus is on the control itself rather than in the text box.
        /// </summary>
        private void MyViewMaintainerKeyDown(object sender, KeyEventArgs e)
        {
            Logger.Log(101057);
            if (e.KeyCode == Keys.Escape)
            {
                ((Form)this.Parent).Close();
            }
        }


        /// <summary>
        /// Example: with LayoutName "Daily", the text "Daily" disables Save, "Daily2" enables it,
        /// and empty text disables it.
        /// </summary>
        private void TxtMyViewNameTextChanged(object sender, EventArgs e)
        {
            // Currently we only allow the ok button to be enabled if a new name is entered
            if (this.txtMyViewName.Text.Length != 0 && !(this.txtMyViewName.Text.Equals(this.LayoutName)))
                this.btnSave.Enabled = true;
            else
                this.btnSave.Enabled = false;
        }

        /// <summary>
        /// Unchecking clears and locks both group-only boxes, so a personal save never carries
        /// group flags.
        /// </summary>
        private void ChkboxSaveForGroupCheckedChanged(object sender, EventArgs e)
        {
            if (chkboxSaveForGroup.Checked)
            {
                chkBoxDefault.Enabled = true;
                chkBoxAlwaysShow.Enabled = true;
            }
            else
            {
                chkBoxDefault.Checked = false;
                chkBoxDefault.Enabled = false;
                chkBoxAlwaysShow.Checked = false;
                chkBoxAlwaysShow.Enabled = false;
            }
        }

        /// <summary>
        /// A default group view is always shown, so always-show is forced on and locked; unchecking
        /// unlocks it but leaves it checked.
        /// </summary>
        private void ChkBoxDefaultCheckedChanged(object sender, EventArgs e)
        {
            if (chkBoxDefault.Checked)
            {
                //if it is selected we always want this to be the group default
                //disabled but set the value to checked.
                chkBoxAlwaysShow.Enabled = false;
                chkBoxAlwaysShow.Checked = true;
            }
            else
            {
                //else enable it.
                chkBoxAlwaysShow.Enabled = true;   
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            Logger.Log(101051);
            // Only designer components are disposed here; the ILayoutDataMaintainer passed in is
            // not disposed.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtMyViewName = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_Close = new System.Windows.Forms.Button();
            this.chkboxSaveForGroup = new System.Windows.Forms.CheckBox();
            this.chkBoxDefault = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkBoxAlwaysShow = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtMyViewName
            // 
            this.txtMyViewName.Location = new System.Drawing.Point(3, 19);
            this.txtMyViewName.MaxLength = 24;
            this.txtMyViewName.Name = "txtMyViewName";
            this.txtMyViewName.Size = new System.Drawing.Size(188, 20);
            this.txtMyViewName.TabIndex = 0;
            this.txtMyViewName.TextChanged += new System.EventHandler(this.TxtMyViewNameTextChanged);
            this.txtMyViewName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtMyViewNameKeyDown);
            // 
            // btnSave
            // 
            this.btnSave.AccessibleName = "UI.Misc.MyViews.MyViews";
            this.btnSave.Location = new System.Drawing.Point(74, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(55, 24);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.BtnSaveClick);
            // 
            // label1
            // 
            this.label1.AccessibleName = "UI.Misc.MyViews.GroupViews";
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name";
            // 
            // btn_Close
            // 
            this.btn_Close.AccessibleName = "UI.Misc.MyViews.MyViews";
            this.btn_Close.Location = new System.Drawing.Point(135, 3);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(56, 24);
            this.btn_Close.TabIndex = 1;
            this.btn_Close.Text = "Cancel";
            this.btn_Close.UseVisualStyleBackColor = true;
            this.btn_Close.Click += new System.EventHandler(this.BtnCloseClick);
            // 
            // chkboxSaveForGroup
            // 
            this.chkboxSaveForGroup.AccessibleName = "UI.Misc.MyViews.GroupViews";
            this.chkboxSaveForGroup.Location = new System.Drawing.Point(6, 45);
            this.chkboxSaveForGroup.Name = "chkboxSaveForGroup";
            this.chkboxSaveForGroup.Size = new System.Drawing.Size(168, 17);
            this.chkboxSaveForGroup.TabIndex = 1;
            this.chkboxSaveForGroup.Text = "Save as Group View";
            this.chkboxSaveForGroup.UseVisualStyleBackColor = true;
            this.chkboxSaveForGroup.Enabled = false;
            this.chkboxSaveForGroup.CheckedChanged += new System.EventHandler(this.ChkboxSaveForGroupCheckedChanged);
            // 
            // chkBoxDefault
            // 
            this.chkBoxDefault.AccessibleName = "UI.Misc.MyViews.SetAsDefault";
            this.chkBoxDefault.Location = new System.Drawing.Point(6, 62);
            this.chkBoxDefault.Name = "chkBoxDefault";
            this.chkBoxDefault.Size = new System.Drawing.Size(168, 17);
            this.chkBoxDefault.TabIndex = 2;
            this.chkBoxDefault.Text = "Default for Group";
            this.chkBoxDefault.UseVisualStyleBackColor = true;
            this.chkBoxDefault.CheckedChanged += new System.EventHandler(this.ChkBoxDefaultCheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btn_Close);
            this.flowLayoutPanel1.Controls.Add(this.btnSave);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 97);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(194, 30);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // chkBoxAlwaysShow
            // 
            this.chkBoxAlwaysShow.AccessibleName = "UI.Misc.MyViews.GroupViews";
            this.chkBoxAlwaysShow.Location = new System.Drawing.Point(6, 79);
            this.chkBoxAlwaysShow.Name = "chkBoxAlwaysShow";
            this.chkBoxAlwaysShow.Size = new System.Drawing.Size(168, 17);
            this.chkBoxAlwaysShow.TabIndex = 3;
            this.chkBoxAlwaysShow.Text = "Always Show";
            this.chkBoxAlwaysShow.UseVisualStyleBackColor = true;
            // 
            // MyViewMaintainer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.chkBoxAlwaysShow);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkboxSaveForGroup);
            this.Controls.Add(this.chkBoxDefault);
            this.Controls.Add(this.txtMyViewName);
            this.Name = "MyViewMaintainer";
            this.Size = new System.Drawing.Size(194, 127);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyViewMaintainerKeyDown);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Button btnSave;
        private Label label1;
        private CheckBox chkboxSaveForGroup;
        private CheckBox chkBoxDefault;
        public Button btn_Close;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// The designer limits MaxLength to 24 characters, which caps every name saved or renamed
        /// here.
        /// </summary>
        private TextBox txtMyViewName;
        private CheckBox chkBoxAlwaysShow;
    }
}
