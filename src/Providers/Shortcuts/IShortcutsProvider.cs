/*
 * Holds a shortcut key string through a getter and setter, and invokes an action.
 */
using System;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Shortcuts
{
	public interface IShortcutsProvider
	{
		String getShortCutKey();

		void setShortCutKey(String shortCutKey);

		void invokeDoAction();
	}
}
