/*
 * Internal contract with one parameterless call to commit changes.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.Interfaces
{
    interface ICommitChanges
    {
        void CommitChanges();
    }
}
