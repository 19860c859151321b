/*
 * Every filter change ends in LoadAvailabilityOwners: the scheme and schedule-group combos, the
 * range button and a tab switch each rebuild the day owners of the calendar info. Each owner's key
 * is the ticks of its day, and DaySlotColor turns that key and the selected tab's room key back
 * into a date and time for the inherited SetupBackgroundColor. The tabs share a single calendar
 * panel, which is moved onto whichever tab is selected instead of being copied for each room.
 * Rebuilding the tabs holds the owner reload back until all tabs exist, then reloads once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.Availability;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalityAvailabilityViewer
{
    /// <summary>
    /// The viewer's availability view: one tab per checked room and one column per day of the chosen range (at
    /// most 14), each slot coloured as the room's availability for the chosen study, scheme and schedule group.
    /// In mass scheduling a double-clicked slot goes to the hosting screen.
    /// </summary>
    public class AvailabilityViewControl : CalendarView
    {
        private readonly AvailabilityCtr availability = new AvailabilityCtr { Dock = DockStyle.Fill };
        private readonly ComboBox cbxModalityScheduleGroup = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Left, Width = 180 };
        private readonly ComboBox cbxSchema = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Left, Width = 150 };
        /// <summary>
        /// The schedule group last chosen, kept in step with the combo on user commits and on
        /// ChangeCbxModSchedGroup; it stays 0 when the lookup has no groups.
        /// </summary>
        public decimal lastModSchedUsedForCaching;
        /// <summary>
        /// -1 means no study, so GetListOfValidModalities applies no filter.
        /// </summary>
        private decimal mSpsCodeKey = -1;

        /// <summary>
        /// Lets the host hear the schedule-group combo's user commits; its handlers run alongside
        /// the constructor's own handler on that combo.
        /// </summary>
        public event EventHandler SelectionChangeCommitted
        {
            add { cbxModalityScheduleGroup.SelectionChangeCommitted += value; }
            remove { cbxModalityScheduleGroup.SelectionChangeCommitted -= value; }
        }

        public AvailabilityViewControl()
        {
            Name = "AvailabilityViewControl";
            var filters = new Panel { Dock = DockStyle.Top, Height = 24 };
            // Both combos dock left, so the one added last, the group combo, docks first and sits
            // leftmost.
            filters.Controls.Add(cbxSchema);
            filters.Controls.Add(cbxModalityScheduleGroup);
            // The fill view is added before the top panel, so the panel docks first and the view
            // takes the space left under it.
            Controls.Add(availability);
            Controls.Add(filters);
            // In the designer no lookups are read, so only the empty layout shows.
            if (DesignTime.Check)
                return;
            ScheduleScheme schemes = (ScheduleScheme)RISDataStore.getInstance().getLookupTable(new ScheduleScheme().DataSetName);
            cbxSchema.DataSource = new DataView(schemes.SCHEDULE_SCHEME, "", "DESCRIPTION", DataViewRowState.CurrentRows);
            cbxSchema.DisplayMember = "DESCRIPTION";
            cbxSchema.ValueMember = "SCHEDULE_SCHEME_KEY";
            // If several schemes are flagged default, the last one in table order stays selected.
            foreach (ScheduleScheme.SCHEDULE_SCHEMERow row in schemes.SCHEDULE_SCHEME)
                if (!row.IsDEFAULT_FLAGNull() && row.DEFAULT_FLAG == "Y")
                    cbxSchema.SelectedValue = row.SCHEDULE_SCHEME_KEY;
            ModalityScheduleGroup groups = (ModalityScheduleGroup)RISDataStore.getInstance().getLookupTable(new ModalityScheduleGroup().DataSetName);
            cbxModalityScheduleGroup.DataSource = new DataView(groups.MODALITY_SCHEDULE_GROUP, "", "NAME", DataViewRowState.CurrentRows);
            cbxModalityScheduleGroup.DisplayMember = "NAME";
            cbxModalityScheduleGroup.ValueMember = "MODALITY_SCHEDULE_GROUP_KEY";
            // With no groups the combo stays empty and GetModalityScheduleGroupKeySelected returns
            // -1.
            if (groups.MODALITY_SCHEDULE_GROUP.Rows.Count > 0)
            {
                cbxModalityScheduleGroup.SelectedValue = UserContext.getInstance().DefaultModalityScheduleGroupKey;
                lastModSchedUsedForCaching = GetModalityScheduleGroupKeySelected();
            }
            // The committed group is recorded before the owners are rebuilt.
            cbxModalityScheduleGroup.SelectionChangeCommitted += (s, e) => { lastModSchedUsedForCaching = GetModalityScheduleGroupKeySelected(); LoadAvailabilityOwners(); };
            cbxSchema.SelectionChangeCommitted += (s, e) => LoadAvailabilityOwners();
            availability.btnApplyRange.Click += (s, e) => LoadAvailabilityOwners();
            // SelectedIndexChanged also fires while tabs are cleared and added;
            // RecreateModalityTabs holds those reloads back with the suppress flag.
            availability.tabControl1.SelectedIndexChanged += (s, e) => LoadAvailabilityOwners();
            EventHelper.RegisterEvent(availability.udvAvailability, "SetupBackgroundColor", new SetupBackgroundColorHandler(DaySlotColor));
        }

        public override UltraDayView DayView { get { return availability.udvAvailability; } }
        public override UltraCalendarInfo CalendarInfo { get { return availability.UCAvailabilityInfo; } }
        public override decimal ClickedModalityKey { get { return SelectedModalityKey(); } }
        public override decimal GetSelectedSpsCodeKey() { return mSpsCodeKey; }
        public override void SetSpsCodeKey(decimal spsCodeKey) { mSpsCodeKey = spsCodeKey; LoadAvailabilityOwners(); }
        /// <summary>
        /// decimal.MinValue means no scheme is selected.
        /// </summary>
        public override decimal GetScheduleScheme() { return cbxSchema.SelectedValue == null ? decimal.MinValue : (decimal)cbxSchema.SelectedValue; }
        public override void SetScheduleScheme(decimal scheduleScheme) { cbxSchema.SelectedValue = scheduleScheme; }

        public override decimal GetModalityScheduleGroupKeySelected()
        {
            return cbxModalityScheduleGroup.SelectedValue == null ? -1 : (decimal)cbxModalityScheduleGroup.SelectedValue;
        }

        public override void ChangeCbxModSchedGroup(decimal modalitySchedGroup)
        {
            cbxModalityScheduleGroup.SelectedValue = modalitySchedGroup;
            // Setting SelectedValue from code does not raise SelectionChangeCommitted, so the
            // cache key is set here and the owners are not reloaded.
            lastModSchedUsedForCaching = modalitySchedGroup;
        }

        public override List<string> GetListOfValidModalities()
        {
            // With a study, only the rooms matching its code are listed; for example key 42 gives
            // the filter "SPS_CODE_KEY = 42".
            return GetSelectedSpsCodeKey() == -1 ? GetListOfValidModalities(null) : GetListOfValidModalities("SPS_CODE_KEY = " + GetSelectedSpsCodeKey());
        }

        public override void ModalityTreeModalityCheckChanged(string modalityKey, bool checkState)
        {
            // The changed room and its state are not used: the tabs of all checked rooms are
            // rebuilt.
            RecreateModalityTabs();
        }

        /// <summary>One tab per room checked in the viewer's tree, named by the room.</summary>
        public void RecreateModalityTabs()
        {
            if (ParentContainer == null)
                return;
            TabControl tabs = availability.tabControl1;
            // The shared calendar panel sits on one tab; it is taken before Clear so it can be put
            // back, with tab 0 used when no tab is selected.
            Control calendar = tabs.TabCount > 0 ? tabs.TabPages[tabs.SelectedIndex < 0 ? 0 : tabs.SelectedIndex].Controls["pnlCalendar"] : null;
            mSuppressLoadAvailabilityOwners = true;
            try
            {
                tabs.TabPages.Clear();
                foreach (string modalityKey in ParentContainer.ModalityTree.GetAllActiveModalities())
                {
                    Modality.MODALITYRow room = Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(decimal.Parse(modalityKey));
                    tabs.TabPages.Add(new TabPage(room == null ? modalityKey : room.DESCRIPTION) { Tag = modalityKey });
                }
                // It goes onto the first new tab; LoadAvailabilityOwners moves it to the selected
                // tab if that one differs.
                if (tabs.TabCount > 0 && calendar != null)
                    tabs.TabPages[0].Controls.Add(calendar);
            }
            finally
            {
                mSuppressLoadAvailabilityOwners = false;
            }
            // One reload after the flag is cleared, instead of one per tab event.
            LoadAvailabilityOwners();
        }

        /// <summary>Rebuilds the day columns of the chosen range for the selected room's tab.</summary>
        public override void LoadAvailabilityOwners()
        {
            if (mSuppressLoadAvailabilityOwners)
                return;
            TabControl tabs = availability.tabControl1;
            if (tabs.SelectedTab != null && availability.tabControl1.TabCount > 0)
            {
                // The panel is searched for on every tab, since a tab switch leaves it on the
                // previous page.
                Control calendar = tabs.TabPages.Cast<TabPage>().Select(p => p.Controls["pnlCalendar"]).FirstOrDefault(c => c != null);
                if (calendar != null && calendar.Parent != tabs.SelectedTab)
                    tabs.SelectedTab.Controls.Add(calendar);
            }
            UltraCalendarInfo info = CalendarInfo;
            info.Owners.Clear();
            info.Owners.UnassignedOwner.Visible = false;
            DateTime from = availability.dtAvailabilityFrom.DateTime.Date;
            // The day count is clamped to 1 to 14: from the 3rd to the 20th gives 18 days, cut to
            // 14; a To date before From gives zero or less, raised to 1.
            int days = Math.Min(14, Math.Max(1, (availability.dtAvailabilityTo.DateTime.Date - from).Days + 1));
            for (int i = 0; i < days; i++)
            {
                DateTime day = from.AddDays(i);
                // The key is the day's ticks, which DaySlotColor parses back; the text is the date
                // with its weekday.
                info.Owners.Add(day.Ticks.ToString(), DateTimeUtil.AddDayOfWeekToDateFormat(day));
            }
            availability.tslModality.Text = tabs.SelectedTab == null ? string.Empty : tabs.SelectedTab.Text;
            // Clearing the colour cache makes the view ask DaySlotColor again for the new days or
            // room.
            info.Owners.ClearTimeColourCache();
            DayView.Invalidate();
        }

        /// <summary>A day column's slot takes the colour of the selected room on that day at that time.</summary>
        private Color DaySlotColor(object sender, string ownerKey, DateTime time)
        {
            long ticks;
            decimal modalityKey = SelectedModalityKey();
            // White when no room tab is selected or the owner key is not a tick count.
            if (modalityKey == -1 || !long.TryParse(ownerKey, out ticks))
                return Color.White;
            // The column's date plus the slot's time of day, for example that day at 09:30, is
            // checked against the selected room.
            return SetupBackgroundColor(sender, modalityKey.ToString(), new DateTime(ticks).Date.Add(time.TimeOfDay));
        }

        private decimal SelectedModalityKey()
        {
            TabPage page = availability.tabControl1.SelectedTab;
            // The Tag holds the modality key string set when the tabs were built.
            return page == null || page.Tag == null ? -1 : decimal.Parse(page.Tag.ToString());
        }

        /// <summary>In mass scheduling the rooms' availability is shown for the study being mass scheduled.</summary>
        public void RegisterMassSchedulingEvents()
        {
            // Must be called before the control's Load, and each call adds another handler;
            // SetSpsCodeKey also reloads the owners.
            Load += (s, e) =>
            {
                if (ParentContainer != null && ParentContainer.IsMassSchedulingState)
                    SetSpsCodeKey(ParentContainer.MassSchedulingSpsCodeKey);
            };
        }
    }
}
