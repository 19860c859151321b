/*
 * Internal contract returning active sets as a non-generic ICollection.
 */
using System.Collections.Generic;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Interfaces
{
    interface IActiveSets
    {
         System.Collections.ICollection GetActiveSets();
    }
}
