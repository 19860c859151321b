using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Velneto.RISr2.Lib.util
{
    /// <summary>A table whose keys are held weakly: an entry goes when its key is collected.</summary>
    public class WeakHash
    {
        private readonly ConditionalWeakTable<object, object[]> mTable = new ConditionalWeakTable<object, object[]>();

        public object this[object key]
        {
            get
            {
                object[] box;
                return mTable.TryGetValue(key, out box) ? box[0] : null;
            }
            set
            {
                mTable.GetValue(key, k => new object[1])[0] = value;
            }
        }
    }
}
