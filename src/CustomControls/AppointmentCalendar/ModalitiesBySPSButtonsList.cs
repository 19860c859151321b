using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    /// <summary>
    /// The walk-in drop-down's content: one button per room the selected study can be booked in, the room's
    /// key in its Tag, its name and locations as the text and tooltip.
    /// </summary>
    public class ModalitiesBySPSButtonsList : FlowLayoutPanel
    {
        private readonly ToolTip toolTip = new ToolTip();

        public ModalitiesBySPSButtonsList(List<decimal> modalityKeys, EventHandler modalityClick)
        {
            FlowDirection = FlowDirection.TopDown;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            foreach (decimal modalityKey in modalityKeys)
            {
                Modality.MODALITYRow room = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(modalityKey);
                string name = modalityKey.ToString(), tip = name;
                if (room != null)
                    tip = AppointmentCalendarCtr.GetModalityDisplayName(room, out name);
                var button = new Button { Text = name.Replace("\n", " "), Tag = modalityKey, AutoSize = true, MinimumSize = new Size(160, 24) };
                button.Click += modalityClick;
                toolTip.SetToolTip(button, tip);
                Controls.Add(button);
            }
        }
    }
}
