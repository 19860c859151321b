/*
 * A data window button that asks the host program to run one of its actions: a click raises the
 * static RISActionButtonClick with the configured RISAction name; the host subscribes to it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.RISAction
{
    [ToolboxBitmap(typeof(Button))]
    public class RISActionButton : Button
    {
        /// <summary>
        /// Raised on every click, for the host that runs the action.
        /// </summary>
        public static event RISActionButtonClickedEventHandler RISActionButtonClick;

        [Category("_MainConfig"), Description("The name of the host action the button runs.")]
        public string RISAction { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            RISActionButtonClickedEventHandler handler = RISActionButtonClick;
            if (handler != null)
            {
                handler(this, new RISActionButtonClickedEventArgs(RISAction));
            }
        }
    }

    public class RISActionButtonClickedEventArgs : EventArgs
    {
        public RISActionButtonClickedEventArgs(string action)
        {
            Action = action;
        }

        /// <summary>
        /// The action asked for.
        /// </summary>
        public string Action { get; private set; }
    }
}
