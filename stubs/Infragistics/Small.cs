// Stand-in for the smaller Infragistics WinForms parts the code names: UltraWinToolTip (tool tip
// manager over the WinForms ToolTip), UltraWinChart (a plain control: no chart is drawn), the chart's
// label interface, UltraWinTabControl (a tab control), and the namespaces the code only imports.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
    public enum ToolTipDisplayStyle { Default, Standard, BalloonTip, Office2007 }

    /// <summary>Shows tool tips for the controls of its ContainingControl through a WinForms ToolTip.</summary>
    public class UltraToolTipManager : Component
    {
        private readonly ToolTip toolTip = new ToolTip();
        public UltraToolTipManager() { }
        public UltraToolTipManager(IContainer container) { container?.Add(this); }
        public Control ContainingControl { get; set; }
        public ToolTipDisplayStyle DisplayStyle { get; set; }
        public int InitialDelay { get => toolTip.InitialDelay; set => toolTip.InitialDelay = value; }
        public int AutoPopDelay { get => toolTip.AutoPopDelay; set => toolTip.AutoPopDelay = value; }
        public void SetToolTip(Control control, string text) => toolTip.SetToolTip(control, text);
        public string GetToolTip(Control control) => toolTip.GetToolTip(control);
        protected override void Dispose(bool disposing) { if (disposing) toolTip.Dispose(); base.Dispose(disposing); }
    }
}

namespace Infragistics.Win.UltraWinChart
{
    /// <summary>A chart control; plain stand-in: it draws no chart.</summary>
    public class UltraChart : Panel
    {
        public ToolTip Tooltip { get; set; }
    }
}

namespace Infragistics.UltraChart.Resources
{
    /// <summary>Formats a chart label from the values of the point it labels.</summary>
    public interface IRenderLabel
    {
        string ToString(Hashtable context);
    }
}

namespace Infragistics.Win.UltraWinTabControl
{
    public class UltraTabControl : TabControl { }
}

// Namespaces the code imports without using a type from them.
namespace Infragistics.UltraChart.Resources.Appearance { internal static class NamespaceMarker { } }
namespace Infragistics.Win.AppStyling { internal static class NamespaceMarker { } }
namespace Infragistics.Win.SchedulingEditors { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraMessageBox { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinCalendarCombo { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinCopyPaste { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinScheduleEditors { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinStatusBar { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinSchedule.WeekView { internal static class NamespaceMarker { } }
