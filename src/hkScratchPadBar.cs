/*
 * A bold label fills the control, and TitleString reads and writes that label's text directly.
 */
using System.Windows.Forms;

namespace LanroRen
{
    /// <summary>
    /// The title bar of a scratch pad.
    /// </summary>
    public class hkScratchPadBar : UserControl
    {
        private Label titleLabel;

        public hkScratchPadBar()
        {
            InitializeComponent();
        }

        public string TitleString
        {
            get { return titleLabel.Text; }
            set { titleLabel.Text = value; }
        }

        private void InitializeComponent()
        {
            this.titleLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // hkScratchPadBar
            // 
            this.Controls.Add(this.titleLabel);
            this.Name = "hkScratchPadBar";
            this.Size = new System.Drawing.Size(300, 45);
            this.ResumeLayout(false);
        }
    }
}
