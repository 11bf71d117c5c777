namespace LanroRen
{
    public class hkBaseNode
    {
        public hkBaseNode()
        {
            ParentNodes = new hkRefEntryPoint(this);
            ParentFile = new hkRefMakerList<hkRefFile>(this);
        }

        public string Name { get; set; }

        /// <summary>
        /// The node's entry point: each parent's ChildNodes refers to it.
        /// </summary>
        public hkIRefBase ParentNodes { get; private set; }

        public hkRefMakerList<hkRefFile> ParentFile { get; private set; }
    }
}
