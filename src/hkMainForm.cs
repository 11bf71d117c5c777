/*
 * Builds a new document by asking the data store for a blend node and adding two real variables,
 * Speed and Direction, then lists the document's generator nodes in a list box docked beside the
 * blend editor and under the playback controls. The list is rebuilt on the data store's add and
 * delete messages and follows its selection messages. A click on a row selects that node through
 * the data store, while a drag carries the node to the editor. Message handling and key handling
 * both go through the message pump, and the receiver is unregistered on dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanroRen
{
    /// <summary>
    /// The main window: a new document, the list of its generator nodes, the blend editor and the
    /// playback controls. Key presses go to the message pump first.
    /// </summary>
    public class hkMainForm : Form
    {
        private ListBox nodeListBox;
        private hkPlaybackControls playbackControls;
        private hkBlendEditor blendEditor;
        private hkRefFile m_file;
        /// <summary>
        /// Kept index-aligned with nodeListBox.Items, so row k of the list box is m_nodes[k]; this
        /// is how index-based list box events map back to nodes.
        /// </summary>
        private List<hkBaseNode> m_nodes = new List<hkBaseNode>();
        /// <summary>
        /// Set once a drag begins, so one press starts at most one drag and the click that ends
        /// that press selects nothing.
        /// </summary>
        private bool m_dragStarted;
        private System.Drawing.Point m_mouseDownPoint;
        private Func<object, string, object, object, object, object> m_receiver;

        public hkMainForm()
        {
            InitializeComponent();
            m_receiver = OnMessage;
            hkMessagePump.Register(m_receiver);

            m_file = new hkRefFile();
            hkBaseNode root = hkDataStore.CreateObject(typeof(hkBlend), m_file, 0);
            foreach (string name in new string[] { "Speed", "Direction" })
            {
                hkFloatVariable variable = new hkFloatVariable();
                variable.Name = name;
                m_file.Items.Add(variable);
            }
            RefreshNodeList();
            hkDataStore.SelectSingleObject(this, root);
        }

        private object OnMessage(object sender, string message, object p1, object p2, object p3)
        {
            // A selected object that is not a listed node gives IndexOf -1, which clears the list
            // box selection.
            if (message == hkDataStore.ObjectsAddedMessage || message == hkDataStore.ObjectDeletedMessage)
                RefreshNodeList();
            else if (message == hkDataStore.ObjectSelectedMessage)
                nodeListBox.SelectedIndex = m_nodes.IndexOf(p1 as hkBaseNode);
            // Returns null so the pump can take another receiver's answer for any message.
            return null;
        }

        private void RefreshNodeList()
        {
            // Both lists are cleared and refilled together to keep them index-aligned.
            m_nodes.Clear();
            nodeListBox.Items.Clear();
            foreach (hkIRefBase r in m_file.LooselyEnumItems(typeof(hkIGeneratorCLI), "", 0, 0))
            {
                m_nodes.Add((hkBaseNode)r.OwnerObj);
                nodeListBox.Items.Add(hkRefFile.ItemName(r.OwnerObj));
            }
            // Reapplies the data store's selection after the rebuild; this gives -1 if the
            // selection is not a listed node.
            nodeListBox.SelectedIndex = m_nodes.IndexOf(hkDataStore.SelectedObject as hkBaseNode);
        }

        /// <summary>
        /// Keys typed into a text field, a spinner's included, are left to it; the rest go to the pump.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Walks down to the innermost focused control, because focus may sit in a text box
            // nested inside container controls.
            Control focused = ActiveControl;
            while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
                focused = ((ContainerControl)focused).ActiveControl;
            // A key counts as handled only if the pump's first non-null answer is the boolean
            // true. KeyPreview lets the form see keys before its controls do.
            if (!(focused is TextBoxBase) && true.Equals(hkMessagePump.Send(this, "KeyDown", e, null, null)))
                e.Handled = true;
            // The base call still runs, so KeyDown event handlers fire whether or not the key was
            // handled.
            base.OnKeyDown(e);
        }

        private void nodeListBox_MouseDown(object sender, MouseEventArgs e)
        {
            m_dragStarted = false;
            // Stored in list box coordinates, the same frame as the MouseMove location it is
            // compared with.
            m_mouseDownPoint = e.Location;
        }

        /// <summary>
        /// Once the mouse has moved past the drag size with the button held, the pressed node is
        /// dragged; a drop on the editor's grid adds it there.
        /// </summary>
        private void nodeListBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || m_dragStarted)
                return;
            System.Drawing.Size dragSize = SystemInformation.DragSize;
            // With a 4×4 drag size, moving 3 px right and 5 px down starts a drag, because the Y
            // distance is not below 4.
            if (Math.Abs(e.X - m_mouseDownPoint.X) < dragSize.Width && Math.Abs(e.Y - m_mouseDownPoint.Y) < dragSize.Height)
                return;
            // The row under the press point is dragged, not the row under the current point; a
            // press below the last row gives -1.
            int index = nodeListBox.IndexFromPoint(m_mouseDownPoint);
            if (index < 0)
                return;
            m_dragStarted = true;
            // The data format is the node type's full name, so a drop target must ask for that
            // format to get the node.
            nodeListBox.DoDragDrop(new DataObject(typeof(hkBaseNode).FullName, m_nodes[index]), DragDropEffects.Link | DragDropEffects.Copy);
        }

        /// <summary>
        /// A click that started no drag selects the node under the mouse.
        /// </summary>
        private void nodeListBox_MouseClick(object sender, MouseEventArgs e)
        {
            int index = nodeListBox.IndexFromPoint(e.Location);
            // m_dragStarted is cleared only on the next press, so a click that ends a dragged
            // press selects nothing.
            if (m_dragStarted || index < 0)
                return;
            hkDataStore.SelectSingleObject(this, m_nodes[index]);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                hkMessagePump.Unregister(m_receiver);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking is laid out in reverse add order, so the top bar and the left list take their
        /// space before the editor fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.nodeListBox = new System.Windows.Forms.ListBox();
            this.playbackControls = new LanroRen.hkPlaybackControls();
            this.blendEditor = new LanroRen.hkBlendEditor();
            this.SuspendLayout();
            // 
            // nodeListBox
            // 
            this.nodeListBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.nodeListBox.IntegralHeight = false;
            this.nodeListBox.Name = "nodeListBox";
            this.nodeListBox.Size = new System.Drawing.Size(180, 400);
            this.nodeListBox.TabIndex = 0;
            this.nodeListBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nodeListBox_MouseClick);
            this.nodeListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.nodeListBox_MouseDown);
            this.nodeListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.nodeListBox_MouseMove);
            // 
            // playbackControls
            // 
            this.playbackControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.playbackControls.Name = "playbackControls";
            this.playbackControls.Size = new System.Drawing.Size(1000, 32);
            this.playbackControls.TabIndex = 1;
            // 
            // blendEditor
            // 
            this.blendEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blendEditor.Name = "blendEditor";
            this.blendEditor.TabIndex = 2;
            // 
            // hkMainForm
            // 
            this.ClientSize = new System.Drawing.Size(1200, 450);
            this.Controls.Add(this.blendEditor);
            this.Controls.Add(this.nodeListBox);
            this.Controls.Add(this.playbackControls);
            this.KeyPreview = true;
            this.Name = "hkMainForm";
            this.Text = "Blend Editor";
            this.ResumeLayout(false);
        }
    }
}
