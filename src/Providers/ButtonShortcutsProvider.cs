/*
 * A Button that holds a keyboard shortcut string, which can be edited in the designer through a
 * custom editor. The same value is exposed both through ShortCutKey and through the
 * getShortCutKey/setShortCutKey pair.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Shortcuts;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers
{
	public class ButtonShortcutsProvider : Button, IShortcutsProvider
	{
		private string msShortCutKey = "";
		[Browsable(true), DisplayName("ShortCut Keys"), Description("Set the keyboard shortcut key for this menu item."), Editor(typeof(ContextMenuShortCutSelectorValueEditor), typeof(UITypeEditor))]
		public string ShortCutKey
		{
			get
			{
				return msShortCutKey;
			}
			set
			{
				// A null assignment is ignored, so the key starts as an empty string and never
				// becomes null.
				if (value == null) return;
				msShortCutKey = value;
			}
		}

		public string getShortCutKey()
		{
			return ShortCutKey;
		}

		public void setShortCutKey(string shortCutKey)
		{
			ShortCutKey = shortCutKey;
		}

		/// <summary>
		/// Does nothing here; a subclass may override it to act.
		/// </summary>
		public virtual void invokeDoAction()
		{
		}
	}
}
