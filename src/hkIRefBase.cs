using System.Collections.Generic;

namespace LanroRen
{
    /// <summary>
    /// The one entry point through which an object is referred to; every ref list that points at
    /// it is kept in Referrers, once for each reference.
    /// </summary>
    public interface hkIRefBase
    {
        object OwnerObj { get; }
        int RefCount { get; }
        List<hkIRefMakerList> Referrers { get; }
    }
}
