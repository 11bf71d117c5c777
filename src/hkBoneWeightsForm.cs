/*
 * Dialog showing one blend child's custom-bone-weights flag with one editable row per weight.
 * After OK, the caller reads the edited flag and a newly built weight list back from it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanroRen
{
    /// <summary>
    /// Edits one blend child's use-custom flag and its list of per-bone weights, a row a bone.
    /// </summary>
    public class hkBoneWeightsForm : Form
    {
        private CheckBox useCustomCheckBox;
        private DataGridView weightsGrid;
        private DataGridViewTextBoxColumn Weight;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// The passed list is only read to fill the rows. The edited weights come back as a new
        /// list.
        /// </summary>
        public hkBoneWeightsForm(bool useCustom, List<float> weights)
        {
            InitializeComponent();
            useCustomCheckBox.Checked = useCustom;
            foreach (float w in weights)
                weightsGrid.Rows.Add(w);
        }

        public bool UseCustomBoneWeights
        {
            get { return useCustomCheckBox.Checked; }
        }

        /// <summary>
        /// The weights of the grid's rows; an empty or unreadable cell counts as 0.
        /// </summary>
        public List<float> BoneWeights
        {
            get
            {
                List<float> weights = new List<float>();
                foreach (DataGridViewRow row in weightsGrid.Rows)
                {
                    // The grid's blank entry row is skipped so it adds no weight. For example,
                    // rows "0.5", "abc" and the blank row give [0.5, 0].
                    if (row.IsNewRow)
                        continue;
                    float w;
                    float.TryParse(Convert.ToString(row.Cells[0].Value), out w);
                    weights.Add(w);
                }
                return weights;
            }
        }

        private void InitializeComponent()
        {
            this.useCustomCheckBox = new System.Windows.Forms.CheckBox();
            this.weightsGrid = new System.Windows.Forms.DataGridView();
            this.Weight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.weightsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // useCustomCheckBox
            // 
            this.useCustomCheckBox.AutoSize = true;
            this.useCustomCheckBox.Location = new System.Drawing.Point(12, 12);
            this.useCustomCheckBox.Name = "useCustomCheckBox";
            this.useCustomCheckBox.TabIndex = 0;
            this.useCustomCheckBox.Text = "Use custom bone weights";
            // 
            // weightsGrid
            // 
            this.weightsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Weight});
            this.weightsGrid.Location = new System.Drawing.Point(12, 38);
            this.weightsGrid.Name = "weightsGrid";
            this.weightsGrid.Size = new System.Drawing.Size(236, 180);
            this.weightsGrid.TabIndex = 1;
            // 
            // Weight
            // 
            this.Weight.HeaderText = "Bone Weight";
            this.Weight.Name = "Weight";
            this.Weight.Width = 150;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(92, 228);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(173, 228);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            // 
            // hkBoneWeightsForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(260, 263);
            this.Controls.Add(this.useCustomCheckBox);
            this.Controls.Add(this.weightsGrid);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "hkBoneWeightsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bone Weights";
            ((System.ComponentModel.ISupportInitialize)(this.weightsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
