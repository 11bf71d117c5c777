using System;
using System.Windows.Forms;

namespace LanroRen
{
    /// <summary>
    /// Base of the panels that edit one node: it follows the data store's selection and, when an
    /// object of its node type is selected, points m_nodeRef at it and calls the populate callback.
    /// </summary>
    public class hkScratchPadBase : UserControl
    {
        public delegate void Callback();

        protected hkRefMakerList<hkBaseNode> m_nodeRef;
        protected bool m_initializing;
        private Type m_nodeType;
        private hkScratchPadBar m_bar;
        private Callback m_populate;
        private Func<object, string, object, object, object, object> m_receiver;

        public hkScratchPadBase()
        {
            m_nodeRef = new hkRefMakerList<hkBaseNode>(this);
        }

        /// <summary>
        /// Registers the panel with the message pump. The last argument is not read.
        /// </summary>
        public void Init(Type nodeType, hkScratchPadBar bar, Callback populate, object unused)
        {
            m_nodeType = nodeType;
            m_bar = bar;
            m_populate = populate;
            m_receiver = OnMessage;
            hkMessagePump.Register(m_receiver);
        }

        public virtual object OnMessage(object sender, string message, object p1, object p2, object p3)
        {
            if (message == hkDataStore.ObjectSelectedMessage && m_nodeType != null && m_nodeType.IsInstanceOfType(p1))
            {
                hkBaseNode node = (hkBaseNode)p1;
                m_nodeRef.ClearRefs();
                m_nodeRef.AddRef(node.ParentNodes);
                m_bar.TitleString = node.Name;
                m_populate();
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_receiver != null)
            {
                hkMessagePump.Unregister(m_receiver);
                m_nodeRef.ClearRefs();
            }
            base.Dispose(disposing);
        }
    }
}
