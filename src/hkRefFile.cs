using System;
using System.Collections.Generic;

namespace LanroRen
{
    /// <summary>
    /// The document: it holds the nodes and variables, each reached through its entry point.
    /// </summary>
    public class hkRefFile
    {
        private List<object> m_items = new List<object>();

        public hkRefFile()
        {
            RefEntryPoint = new hkRefEntryPoint(this);
        }

        public hkIRefBase RefEntryPoint { get; private set; }

        public List<object> Items
        {
            get { return m_items; }
        }

        /// <summary>
        /// The entry points of the items assignable to type whose names contain nameFilter, in the
        /// order they were added. The two ints are passed on by callers and not read.
        /// </summary>
        public List<hkIRefBase> LooselyEnumItems(Type type, string nameFilter, int unusedA, int unusedB)
        {
            List<hkIRefBase> found = new List<hkIRefBase>();
            foreach (object item in m_items)
            {
                if (type.IsInstanceOfType(item) && ItemName(item).Contains(nameFilter))
                    found.Add(EntryPointOf(item));
            }
            return found;
        }

        public static string ItemName(object item)
        {
            hkBaseNode node = item as hkBaseNode;
            if (node != null)
                return node.Name ?? "";
            hkFloatVariable variable = item as hkFloatVariable;
            return variable != null ? variable.Name ?? "" : "";
        }

        public static hkIRefBase EntryPointOf(object item)
        {
            hkBaseNode node = item as hkBaseNode;
            if (node != null)
                return node.ParentNodes;
            return (item as hkFloatVariable).RefEntryPoint;
        }
    }
}
