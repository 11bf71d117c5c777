/*
 * Holds its owner and the lists that refer to it. The count is the length of that list, one entry
 * per reference.
 */
using System.Collections.Generic;

namespace LanroRen
{
    public class hkRefEntryPoint : hkIRefBase
    {
        private object m_owner;
        private List<hkIRefMakerList> m_referrers = new List<hkIRefMakerList>();

        public hkRefEntryPoint(object owner)
        {
            m_owner = owner;
        }

        public object OwnerObj
        {
            get { return m_owner; }
        }

        public int RefCount
        {
            // A list holding two refs to this entry point appears twice, so this counts
            // references, not distinct lists.
            get { return m_referrers.Count; }
        }

        public List<hkIRefMakerList> Referrers
        {
            get { return m_referrers; }
        }
    }
}
