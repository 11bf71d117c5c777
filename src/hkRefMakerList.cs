/*
 * Every non-null slot is mirrored in its target's Referrers. All changes go through SetRef, which
 * unlinks the old target before linking the new one, so the two sides stay in step.
 */
using System.Collections.Generic;

namespace LanroRen
{
    /// <summary>
    /// An ordered list of references to entry points, null allowed, that keeps each target's
    /// RefCount right as refs are added, set, removed and cleared.
    /// </summary>
    public class hkRefMakerList<T> : hkIRefMakerList where T : class
    {
        private object m_owner;
        private List<hkIRefBase> m_refs = new List<hkIRefBase>();

        public hkRefMakerList(object owner)
        {
            m_owner = owner;
        }

        public object Owner
        {
            get { return m_owner; }
        }

        public int RefCount
        {
            get { return m_refs.Count; }
        }

        public hkIRefBase GetRef(int i)
        {
            return m_refs[i];
        }

        public void SetRef(int i, hkIRefBase r)
        {
            // Referrers.Remove drops one occurrence, so a list that points twice at the same
            // target keeps one link after one slot changes.
            if (m_refs[i] != null)
                m_refs[i].Referrers.Remove(this);
            m_refs[i] = r;
            if (r != null)
                r.Referrers.Add(this);
        }

        public void AddRef(hkIRefBase r)
        {
            // A null placeholder goes in first so that SetRef does the linking, giving add and set
            // one shared path.
            m_refs.Add(null);
            SetRef(m_refs.Count - 1, r);
        }

        public void RemoveRefAt(int i)
        {
            // The slot is unlinked before removal, so the target keeps no referrer entry for a
            // slot that is gone.
            SetRef(i, null);
            m_refs.RemoveAt(i);
        }

        public void ClearRefs()
        {
            while (m_refs.Count > 0)
                RemoveRefAt(m_refs.Count - 1);
        }

        public T Deref(int i)
        {
            // Throws on a null slot or on an owner that is not a T, unlike QuickDeref, which
            // returns null in those cases and for an out-of-range index.
            return (T)m_refs[i].OwnerObj;
        }

        public T QuickDeref(int i)
        {
            if (i < 0 || i >= m_refs.Count || m_refs[i] == null)
                return null;
            return m_refs[i].OwnerObj as T;
        }

        public bool RefMissing(int i)
        {
            return m_refs[i] == null;
        }
    }
}
