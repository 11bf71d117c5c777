using System;
using System.Collections;
using System.Reflection;

namespace LanroRen
{
    public static class hkRefUtils
    {
        /// <summary>
        /// Sets property prop of obj by reflection: with idx -1 the whole value (a ref list's one
        /// ref, null clearing it), otherwise element idx of a ref list or a List.
        /// </summary>
        public static void SetProp(object obj, string prop, int idx, object value)
        {
            PropertyInfo info = obj.GetType().GetProperty(prop);
            object current = info.GetValue(obj, null);
            hkIRefMakerList refs = current as hkIRefMakerList;
            if (refs != null)
            {
                if (idx >= 0)
                {
                    refs.SetRef(idx, value as hkIRefBase);
                    return;
                }
                refs.ClearRefs();
                if (value != null)
                    refs.AddRef((hkIRefBase)value);
                return;
            }

            if (idx >= 0)
            {
                IList list = (IList)current;
                list[idx] = Convert.ChangeType(value, current.GetType().GetGenericArguments()[0]);
            }
            else
                info.SetValue(obj, Convert.ChangeType(value, info.PropertyType), null);
        }
    }
}
