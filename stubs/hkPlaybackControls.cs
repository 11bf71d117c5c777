/*
 * Stand-in for the host program's playback controls: the animation preview is not rebuilt here.
 * A "Record" toggle keeps the current playback mode, answers "GetCurrentPlaybackMode" with it and
 * sends "PlaybackControlModeChange" when it is toggled.
 */
using System;
using System.Windows.Forms;

namespace LanroRen
{
    public class hkPlaybackControls : UserControl
    {
        private CheckBox recordCheckBox;
        private hkPlaybackControlModeEnum m_mode = hkPlaybackControlModeEnum.WaitingToPlayOrScrubCache;
        private Func<object, string, object, object, object, object> m_receiver;

        public hkPlaybackControls()
        {
            InitializeComponent();
            m_receiver = OnMessage;
            hkMessagePump.Register(m_receiver);
        }

        private object OnMessage(object sender, string message, object p1, object p2, object p3)
        {
            if (message == "GetCurrentPlaybackMode")
                return m_mode;
            return null;
        }

        private void recordCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_mode = recordCheckBox.Checked ? hkPlaybackControlModeEnum.Recording : hkPlaybackControlModeEnum.WaitingToPlayOrScrubCache;
            hkMessagePump.Send(this, "PlaybackControlModeChange", m_mode.ToString(), null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                hkMessagePump.Unregister(m_receiver);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.recordCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // recordCheckBox
            // 
            this.recordCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.recordCheckBox.Location = new System.Drawing.Point(6, 4);
            this.recordCheckBox.Name = "recordCheckBox";
            this.recordCheckBox.Size = new System.Drawing.Size(80, 24);
            this.recordCheckBox.TabIndex = 0;
            this.recordCheckBox.Text = "Record";
            this.recordCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.recordCheckBox.CheckedChanged += new System.EventHandler(this.recordCheckBox_CheckedChanged);
            // 
            // hkPlaybackControls
            // 
            this.Controls.Add(this.recordCheckBox);
            this.Name = "hkPlaybackControls";
            this.Size = new System.Drawing.Size(400, 32);
            this.ResumeLayout(false);
        }
    }
}
