using System;
using System.Collections.Generic;

namespace LanroRen
{
    /// <summary>
    /// Orders entry points by their owners' names.
    /// </summary>
    public class hkIRefFileItemComparer : IComparer<hkIRefBase>
    {
        public int Compare(hkIRefBase a, hkIRefBase b)
        {
            return string.Compare(hkRefFile.ItemName(a.OwnerObj), hkRefFile.ItemName(b.OwnerObj), StringComparison.OrdinalIgnoreCase);
        }
    }
}
