/*
 * A view menu item carries string keys and a modality schedule group, and is initialized with a
 * worklist name and a layout maintainer.
 */
using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    public interface IViewMenuItem
    {
        String ViewMenuKey { get; set;}

        String GroupKey { get; set; }

        string ModalityScheduleGroup { get; set; }

        void Initialize(String worklistName,ILayoutDataMaintainer maintainer);

    }
}
