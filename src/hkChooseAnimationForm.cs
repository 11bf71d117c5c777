/*
 * Dialog listing the file names from the program's animations folder, without extensions and
 * sorted, in single or multiple selection. After the dialog closes with OK, CreateMultipleClips
 * asks the data store for a new clip in the given file for each selected name, and names both the
 * clip and its animation after it.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace LanroRen
{
    /// <summary>
    /// Lists the animations, the file names without extension in the animations folder that the
    /// program was started with, and makes a clip for each one chosen.
    /// </summary>
    public class hkChooseAnimationForm : Form
    {
        private ListBox animationListBox;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// The string argument is not read.
        /// </summary>
        public hkChooseAnimationForm(string unused, bool multiSelect)
        {
            InitializeComponent();
            animationListBox.SelectionMode = multiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
            // With no folder given, or a folder that does not exist, the list stays empty and OK
            // creates nothing.
            if (Program.AnimationsFolder != null && Directory.Exists(Program.AnimationsFolder))
            {
                List<string> names = new List<string>();
                foreach (string file in Directory.GetFiles(Program.AnimationsFolder))
                    names.Add(Path.GetFileNameWithoutExtension(file));
                // Files that differ only in extension show up as duplicate entries.
                names.Sort();
                animationListBox.Items.AddRange(names.ToArray());
            }
        }

        /// <summary>
        /// After OK, one new clip in file for each chosen animation, appended to created; after
        /// Cancel, nothing.
        /// </summary>
        public void CreateMultipleClips(hkRefFile file, List<hkClip> created)
        {
            // This reads DialogResult, so it must be called after ShowDialog returns.
            if (DialogResult != DialogResult.OK)
                return;
            foreach (string animation in animationListBox.SelectedItems)
            {
                hkClip clip = (hkClip)hkDataStore.CreateObject(typeof(hkClip), file, 0);
                clip.Name = animation;
                clip.AnimationName = animation;
                created.Add(clip);
            }
        }

        private void InitializeComponent()
        {
            this.animationListBox = new System.Windows.Forms.ListBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // animationListBox
            // 
            this.animationListBox.Location = new System.Drawing.Point(12, 12);
            this.animationListBox.Name = "animationListBox";
            this.animationListBox.Size = new System.Drawing.Size(260, 238);
            this.animationListBox.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(116, 258);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(197, 258);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            // 
            // hkChooseAnimationForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(284, 293);
            this.Controls.Add(this.animationListBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "hkChooseAnimationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose Animations";
            this.ResumeLayout(false);
        }
    }
}
