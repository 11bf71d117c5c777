/*
 * A picker dialog. The caller fills TargetList and IgnoreList before Load, which builds the rows
 * once from targets that are not ignored. On OK, the selected rows map back through m_shown and
 * are appended to NewSelectionTargets; Cancel appends nothing. AcceptButton and CancelButton close
 * the form with the matching result when it is shown as a dialog. The static helpers let callers
 * build target lists and drop choices that would form a cycle under a blend.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanroRen
{
    /// <summary>
    /// Offers TargetList less IgnoreList by owner name; OK leaves the chosen ones in
    /// NewSelectionTargets.
    /// </summary>
    public class hkSelectObjectsForm : Form
    {
        private ListBox targetListBox;
        private Button okButton;
        private Button cancelButton;
        /// <summary>
        /// Holds the list box rows in order, so row i is m_shown[i].
        /// </summary>
        private List<hkIRefBase> m_shown = new List<hkIRefBase>();

        /// <summary>
        /// Read only on Load, so changes made after Load are not shown.
        /// </summary>
        public List<hkIRefBase> TargetList = new List<hkIRefBase>();
        public List<hkIRefBase> IgnoreList = new List<hkIRefBase>();
        /// <summary>
        /// Appended to and never cleared, so a reused form keeps earlier picks.
        /// </summary>
        public List<hkIRefBase> NewSelectionTargets = new List<hkIRefBase>();

        /// <summary>
        /// The three bools, the class and the file are not read.
        /// </summary>
        public hkSelectObjectsForm(string title, bool unusedA, bool unusedB, bool unusedC, hkClassEnum unusedClass, hkRefFile unusedFile)
        {
            InitializeComponent();
            Text = title;
        }

        public static void AppendList(List<hkIRefBase> list, List<hkIRefBase> items)
        {
            // Appends in order and keeps duplicates.
            list.AddRange(items);
        }

        /// <summary>
        /// The targets that would make a cycle if added under blend.
        /// </summary>
        public static List<hkIRefBase> GetCircularDependencies(hkBlend blend, List<hkIRefBase> targets)
        {
            // Targets whose owners are not nodes, such as variables, are never reported.
            return targets.FindAll(t => t.OwnerObj is hkBaseNode && hkDataStore.IsCircular(blend, (hkBaseNode)t.OwnerObj));
        }

        private void hkSelectObjectsForm_Load(object sender, EventArgs e)
        {
            foreach (hkIRefBase target in TargetList)
            {
                // A null IgnoreList hides nothing.
                if (IgnoreList != null && IgnoreList.Contains(target))
                    continue;
                m_shown.Add(target);
                targetListBox.Items.Add(hkRefFile.ItemName(target.OwnerObj));
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The list box keeps the default single-selection mode, so at most one target is
            // added.
            foreach (int i in targetListBox.SelectedIndices)
                NewSelectionTargets.Add(m_shown[i]);
        }

        private void InitializeComponent()
        {
            this.targetListBox = new System.Windows.Forms.ListBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // targetListBox
            // 
            this.targetListBox.Location = new System.Drawing.Point(12, 12);
            this.targetListBox.Name = "targetListBox";
            this.targetListBox.Size = new System.Drawing.Size(260, 238);
            this.targetListBox.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(116, 258);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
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
            // hkSelectObjectsForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(284, 293);
            this.Controls.Add(this.targetListBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "hkSelectObjectsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.hkSelectObjectsForm_Load);
            this.ResumeLayout(false);
        }
    }
}
