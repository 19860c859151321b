/*
 * Saves layout state to a byte array, restores it from one, and clears filters.
 */
using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    public interface ILayoutDataMaintainer
    {
        Byte[] Serialize();

        void Deserialize(byte[] data);

        void ClearFilters();
    }
}
