namespace LanroRen
{
    /// <summary>
    /// The untyped face of a ref list, so that an entry point can name the lists that refer to it.
    /// </summary>
    public interface hkIRefMakerList
    {
        object Owner { get; }
        int RefCount { get; }
        hkIRefBase GetRef(int i);
        void SetRef(int i, hkIRefBase r);
        void AddRef(hkIRefBase r);
        void ClearRefs();
    }
}
