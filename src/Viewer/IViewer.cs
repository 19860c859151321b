/*
 * Viewer with a replaceable current Controller and two string-keyed dictionaries of viewer
 * DataWindows and row-position-changed entries.
 */
using System.Collections.Generic;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer
{
    public interface IViewer  
    {
        Controller CurrentController {get; set;}

        /// <summary>
        /// Get-only, yet callers can still add or remove entries through the returned dictionary.
        /// </summary>
        Dictionary<string,ViewerDataWindow> ViewDataWindowControls {get;}

        Dictionary<string,TableRowPositionChanged> TableRowPositionChangedDictionary {get;}
    }
}
