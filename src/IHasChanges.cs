/*
 * Single query reporting whether an object has changes.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase
{
	public interface IHasChanges
	{
		bool HasChanges();
	}
}
