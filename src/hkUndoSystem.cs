using System.Collections.Generic;

namespace LanroRen
{
    /// <summary>
    /// Gathers changes into named groups; closing the outermost group records one undo step under
    /// the label it was opened with, unless recording is disabled.
    /// </summary>
    public static class hkUndoSystem
    {
        private static int m_depth;
        private static int m_disabled;
        private static string m_label;
        private static List<string> m_history = new List<string>();

        public static List<string> History
        {
            get { return m_history; }
        }

        public static void BeginGroup(string label)
        {
            if (m_depth == 0)
                m_label = label;
            m_depth++;
        }

        public static void EndGroup(string label)
        {
            m_depth--;
            if (m_depth == 0 && m_disabled == 0)
                m_history.Add(m_label);
        }

        public static void Disable()
        {
            m_disabled++;
        }

        public static void Enable()
        {
            m_disabled--;
        }
    }
}
