using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanroRen
{
    /// <summary>
    /// Creates, selects and deletes the document's objects and tells the rest of the program
    /// through the message pump.
    /// </summary>
    public static class hkDataStore
    {
        public const string ObjectSelectedMessage = "ObjectSelected";
        public const string ObjectsAddedMessage = "ObjectsAdded";
        public const string ObjectDeletedMessage = "ObjectDeleted";

        public static object SelectedObject { get; private set; }

        /// <summary>
        /// A new node of type in file, named from the type ("Blend", "Blend 2", ...) so that the
        /// name is unique in the file. The int is passed on by callers and not read.
        /// </summary>
        public static hkBaseNode CreateObject(Type type, hkRefFile file, int unused)
        {
            hkBaseNode n = (hkBaseNode)Activator.CreateInstance(type);
            string baseName = type.Name.StartsWith("hk") ? type.Name.Substring(2) : type.Name;
            string name = baseName;
            for (int i = 2; file.LooselyEnumItems(typeof(object), "", 0, 0).Exists(r => hkRefFile.ItemName(r.OwnerObj) == name); i++)
                name = baseName + " " + i;
            n.Name = name;
            file.Items.Add(n);
            n.ParentFile.AddRef(file.RefEntryPoint);
            return n;
        }

        public static void SendObjectsAddedMessage(object obj, bool unused)
        {
            hkMessagePump.Send(null, ObjectsAddedMessage, obj, null, null);
        }

        public static void SelectSingleObject(object sender, object obj)
        {
            SelectedObject = obj;
            hkMessagePump.Send(sender, ObjectSelectedMessage, obj, null, null);
        }

        /// <summary>
        /// Removes every reference to n (a parent blend drops the child from all its lists), takes
        /// n out of its file and releases n's own references.
        /// </summary>
        public static void DeleteObject(hkBaseNode n)
        {
            foreach (hkIRefMakerList referrer in n.ParentNodes.Referrers.ToArray())
            {
                for (int i = referrer.RefCount - 1; i >= 0; i--)
                {
                    if (referrer.GetRef(i) != n.ParentNodes)
                        continue;
                    hkBlend parent = referrer.Owner as hkBlend;
                    if (parent != null && referrer == parent.ChildNodes)
                        parent.ChildIndexToDelete(i);
                    else
                        referrer.SetRef(i, null);
                }
            }

            hkRefFile file = n.ParentFile.QuickDeref(0);
            if (file != null)
                file.Items.Remove(n);

            foreach (var prop in n.GetType().GetProperties())
            {
                hkIRefMakerList own = prop.GetValue(n, null) as hkIRefMakerList;
                if (own != null)
                    own.ClearRefs();
            }

            if (SelectedObject == n)
                SelectedObject = null;
            hkMessagePump.Send(null, ObjectDeletedMessage, n, null, null);
        }

        /// <summary>
        /// True when adding n under target would make a cycle: n is target or contains it.
        /// </summary>
        public static bool IsCircular(hkBlend target, hkBaseNode n)
        {
            if (n == target)
                return true;
            hkBlend blend = n as hkBlend;
            if (blend == null)
                return false;
            for (int i = 0; i < blend.ChildNodes.RefCount; i++)
            {
                hkBaseNode child = blend.ChildNodes.QuickDeref(i);
                if (child != null && IsCircular(target, child))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The node that the drag carries when it is of type and may go under target without a
        /// cycle; else null. The two bools are passed on by callers and not read.
        /// </summary>
        public static hkBaseNode GetFilteredDraggedObject(DragEventArgs e, Type type, hkBlend target, bool unusedA, bool unusedB)
        {
            hkBaseNode n = e.Data.GetData(typeof(hkBaseNode)) as hkBaseNode;
            if (n == null || !type.IsInstanceOfType(n) || target == null || IsCircular(target, n))
                return null;
            return n;
        }
    }
}
