/*
 * Internal contract returning changes as a non-generic ICollection.
 */
using System.Collections.Generic;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Interfaces
{
    interface IGetChanges
    {
         System.Collections.ICollection GetChanges();
    }
}
