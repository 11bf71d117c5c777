/*
 * Edits one blend node through a grid in which each row is a child, with controls for its blend
 * type, weight, bone weights, motion weight and sync-master flag, plus side checkboxes for
 * node-wide flags and spinners for the cyclic parameter range. Populate rebuilds every row and
 * control from the blend that GetBlend returns. It raises m_initializing while it loads, so the
 * handlers that test the flag skip writing those loaded values back. The blend keeps parallel
 * per-child lists (child refs, weight variables, weight constants, custom bone weight flags and
 * lists, motion weights, blend types), which the code here grows, swaps and reads together by row
 * index. Most edits write to the blend inside a named undo group, and structural edits then call
 * Populate again and move the grid selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LanroRen
{
    public class hkBlendEditor : hkScratchPadBase
    {
        /// <summary>
        /// Holds the tooltip component so that Dispose can release it; it stays null until
        /// InitializeComponent runs.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Button addBehaviorButton;
        private Button addClipButton;
        private Button addBlendButton;
        private Button removeButton;
        private Button moveDownButton;
        private Button moveUpButton;
        private Button editButton;
        private Panel panel4;
        private CustomControls.hkDataGridView TheGrid;
        private CheckBox autoGenerateSecondWeightCheckBox;
        private CheckBox syncDurationsCheckBox;
        private hkScratchPadBar scratchPadBar;
        private Panel panel5;
        private CheckBox paramBlendCheckBox;
        private GroupBox groupBox1;
        private CustomControls.hkDataGridView paramBlendGrid;
        private CheckBox cycleCheckBox;
        private Label label1;
        private Label label4;
        private Label label5;
        private CustomControls.hkSpinnerControl maxWeightSpinner;
        private CustomControls.hkSpinnerControl minWeightSpinner;
        private GroupBox minMaxGroupBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private Button button1;
        private DataGridViewTextBoxColumn NodeName;
        private DataGridViewTextBoxColumn BlendType;
        private DataGridViewTextBoxColumn WeightType;
        private DataGridViewTextBoxColumn BlendWeight;
        private DataGridViewTextBoxColumn BoneWeights;
        private DataGridViewTextBoxColumn MotionWeight;
        private DataGridViewTextBoxColumn SyncMaster;
        private CheckBox dontDeactivateChildrenWithZeroWeightsCheckBox;
        private CheckBox forceDensePoseCheckBox;
        private CheckBox smoothBlendWeightsCheckBox;
        private ToolTip toolTip1;
        /// <summary>
        /// Re-entry guard for syncMasters_CheckedChanged: unchecking the other rows' boxes raises
        /// CheckedChanged again, and this flag makes those nested calls return at once.
        /// </summary>
        private bool m_ignoreSyncMaster;

        /// <summary>
        /// Releases the designer container only on an explicit dispose, then passes the call on to
        /// the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: title bar on top, the parametric group above the child grid, and a
        /// fixed side panel of flags and buttons, with events wired to handlers below; the
        /// auto-generate checkbox is built hidden. TheGrid's column order sets the column indices
        /// used later: 0 name, 1 blend type, 2 weight type, 3 blend weight, 4 bone weights, 5
        /// motion weight, 6 sync master.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(hkBlendEditor));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.scratchPadBar = new LanroRen.hkScratchPadBar();
            this.addBlendButton = new System.Windows.Forms.Button();
            this.addBehaviorButton = new System.Windows.Forms.Button();
            this.addClipButton = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.autoGenerateSecondWeightCheckBox = new System.Windows.Forms.CheckBox();
            this.removeButton = new System.Windows.Forms.Button();
            this.moveDownButton = new System.Windows.Forms.Button();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.editButton = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.forceDensePoseCheckBox = new System.Windows.Forms.CheckBox();
            this.smoothBlendWeightsCheckBox = new System.Windows.Forms.CheckBox();
            this.dontDeactivateChildrenWithZeroWeightsCheckBox = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.paramBlendCheckBox = new System.Windows.Forms.CheckBox();
            this.syncDurationsCheckBox = new System.Windows.Forms.CheckBox();
            this.TheGrid = new CustomControls.hkDataGridView();
            this.NodeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BlendType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WeightType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BlendWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BoneWeights = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MotionWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SyncMaster = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel5 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.minMaxGroupBox = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.minWeightSpinner = new CustomControls.hkSpinnerControl();
            this.maxWeightSpinner = new CustomControls.hkSpinnerControl();
            this.label5 = new System.Windows.Forms.Label();
            this.cycleCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.paramBlendGrid = new CustomControls.hkDataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TheGrid)).BeginInit();
            this.panel5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.minMaxGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.minWeightSpinner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxWeightSpinner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramBlendGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.scratchPadBar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(812, 48);
            this.panel1.TabIndex = 1;
            // 
            // scratchPadBar
            // 
            this.scratchPadBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.scratchPadBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.scratchPadBar.Location = new System.Drawing.Point(0, 0);
            this.scratchPadBar.Name = "scratchPadBar";
            this.scratchPadBar.Size = new System.Drawing.Size(812, 45);
            this.scratchPadBar.TabIndex = 0;
            this.scratchPadBar.TitleString = "Blend Editor";
            // 
            // addBlendButton
            // 
            this.addBlendButton.FlatAppearance.BorderSize = 0;
            this.addBlendButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addBlendButton.Image = ((System.Drawing.Image)(resources.GetObject("addBlendButton.Image")));
            this.addBlendButton.Location = new System.Drawing.Point(43, 128);
            this.addBlendButton.Name = "addBlendButton";
            this.addBlendButton.Size = new System.Drawing.Size(26, 26);
            this.addBlendButton.TabIndex = 8;
            this.toolTip1.SetToolTip(this.addBlendButton, "Add Blend Node");
            this.addBlendButton.Click += new System.EventHandler(this.addBlendButton_Click);
            // 
            // addBehaviorButton
            // 
            this.addBehaviorButton.FlatAppearance.BorderSize = 0;
            this.addBehaviorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addBehaviorButton.Image = ((System.Drawing.Image)(resources.GetObject("addBehaviorButton.Image")));
            this.addBehaviorButton.Location = new System.Drawing.Point(72, 128);
            this.addBehaviorButton.Name = "addBehaviorButton";
            this.addBehaviorButton.Size = new System.Drawing.Size(26, 26);
            this.addBehaviorButton.TabIndex = 9;
            this.toolTip1.SetToolTip(this.addBehaviorButton, "Add Behavior Node");
            this.addBehaviorButton.Click += new System.EventHandler(this.addBehaviorButton_Click);
            // 
            // addClipButton
            // 
            this.addClipButton.FlatAppearance.BorderSize = 0;
            this.addClipButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addClipButton.Image = ((System.Drawing.Image)(resources.GetObject("addClipButton.Image")));
            this.addClipButton.Location = new System.Drawing.Point(11, 128);
            this.addClipButton.Name = "addClipButton";
            this.addClipButton.Size = new System.Drawing.Size(26, 26);
            this.addClipButton.TabIndex = 7;
            this.toolTip1.SetToolTip(this.addClipButton, "Add Clip Nodes..");
            this.addClipButton.Click += new System.EventHandler(this.addClipButton_Click);
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 275);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(812, 12);
            this.panel2.TabIndex = 16;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 48);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(12, 227);
            this.panel3.TabIndex = 16;
            // 
            // autoGenerateSecondWeightCheckBox
            // 
            this.autoGenerateSecondWeightCheckBox.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.autoGenerateSecondWeightCheckBox.Location = new System.Drawing.Point(116, 6);
            this.autoGenerateSecondWeightCheckBox.Name = "autoGenerateSecondWeightCheckBox";
            this.autoGenerateSecondWeightCheckBox.Size = new System.Drawing.Size(54, 16);
            this.autoGenerateSecondWeightCheckBox.TabIndex = 13;
            this.autoGenerateSecondWeightCheckBox.Text = "AG2W";
            this.autoGenerateSecondWeightCheckBox.UseVisualStyleBackColor = true;
            this.autoGenerateSecondWeightCheckBox.Visible = false;
            this.autoGenerateSecondWeightCheckBox.CheckedChanged += new System.EventHandler(this.autoGenerateSecondWeightCheckBox_CheckedChanged);
            // 
            // removeButton
            // 
            this.removeButton.FlatAppearance.BorderSize = 0;
            this.removeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.removeButton.Image = ((System.Drawing.Image)(resources.GetObject("removeButton.Image")));
            this.removeButton.Location = new System.Drawing.Point(11, 160);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(26, 26);
            this.removeButton.TabIndex = 11;
            this.toolTip1.SetToolTip(this.removeButton, "Remove");
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // moveDownButton
            // 
            this.moveDownButton.FlatAppearance.BorderSize = 0;
            this.moveDownButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.moveDownButton.Image = ((System.Drawing.Image)(resources.GetObject("moveDownButton.Image")));
            this.moveDownButton.Location = new System.Drawing.Point(106, 160);
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.Size = new System.Drawing.Size(26, 26);
            this.moveDownButton.TabIndex = 14;
            this.toolTip1.SetToolTip(this.moveDownButton, "Move Down");
            this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
            // 
            // moveUpButton
            // 
            this.moveUpButton.FlatAppearance.BorderSize = 0;
            this.moveUpButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.moveUpButton.Image = ((System.Drawing.Image)(resources.GetObject("moveUpButton.Image")));
            this.moveUpButton.Location = new System.Drawing.Point(75, 160);
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.Size = new System.Drawing.Size(26, 26);
            this.moveUpButton.TabIndex = 13;
            this.toolTip1.SetToolTip(this.moveUpButton, "Move Up");
            this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
            // 
            // editButton
            // 
            this.editButton.FlatAppearance.BorderSize = 0;
            this.editButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.editButton.Image = ((System.Drawing.Image)(resources.GetObject("editButton.Image")));
            this.editButton.Location = new System.Drawing.Point(43, 160);
            this.editButton.Name = "editButton";
            this.editButton.Size = new System.Drawing.Size(26, 26);
            this.editButton.TabIndex = 12;
            this.toolTip1.SetToolTip(this.editButton, "Edit");
            this.editButton.Click += new System.EventHandler(this.editButton_Click);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.forceDensePoseCheckBox);
            this.panel4.Controls.Add(this.smoothBlendWeightsCheckBox);
            this.panel4.Controls.Add(this.dontDeactivateChildrenWithZeroWeightsCheckBox);
            this.panel4.Controls.Add(this.button1);
            this.panel4.Controls.Add(this.addBlendButton);
            this.panel4.Controls.Add(this.addBehaviorButton);
            this.panel4.Controls.Add(this.addClipButton);
            this.panel4.Controls.Add(this.paramBlendCheckBox);
            this.panel4.Controls.Add(this.syncDurationsCheckBox);
            this.panel4.Controls.Add(this.autoGenerateSecondWeightCheckBox);
            this.panel4.Controls.Add(this.removeButton);
            this.panel4.Controls.Add(this.editButton);
            this.panel4.Controls.Add(this.moveUpButton);
            this.panel4.Controls.Add(this.moveDownButton);
            this.panel4.Location = new System.Drawing.Point(646, 51);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(161, 223);
            this.panel4.TabIndex = 2;
            this.panel4.TabStop = true;
            // 
            // forceDensePoseCheckBox
            // 
            this.forceDensePoseCheckBox.AutoSize = true;
            this.forceDensePoseCheckBox.Location = new System.Drawing.Point(10, 66);
            this.forceDensePoseCheckBox.Name = "forceDensePoseCheckBox";
            this.forceDensePoseCheckBox.Size = new System.Drawing.Size(114, 17);
            this.forceDensePoseCheckBox.TabIndex = 5;
            this.forceDensePoseCheckBox.Text = "Force Dense Pose";
            this.forceDensePoseCheckBox.UseVisualStyleBackColor = true;
            this.forceDensePoseCheckBox.CheckedChanged += new System.EventHandler(this.forceDensePoseCheckBox_CheckedChanged);
            // 
            // smoothBlendWeightsCheckBox
            // 
            this.smoothBlendWeightsCheckBox.AutoSize = true;
            this.smoothBlendWeightsCheckBox.Location = new System.Drawing.Point(10, 45);
            this.smoothBlendWeightsCheckBox.Name = "smoothBlendWeightsCheckBox";
            this.smoothBlendWeightsCheckBox.Size = new System.Drawing.Size(134, 17);
            this.smoothBlendWeightsCheckBox.TabIndex = 4;
            this.smoothBlendWeightsCheckBox.Text = "Smooth Blend Weights";
            this.smoothBlendWeightsCheckBox.UseVisualStyleBackColor = true;
            this.smoothBlendWeightsCheckBox.CheckedChanged += new System.EventHandler(this.smoothBlendWeightsCheckBox_CheckedChanged);
            // 
            // dontDeactivateChildrenWithZeroWeightsCheckBox
            // 
            this.dontDeactivateChildrenWithZeroWeightsCheckBox.Location = new System.Drawing.Point(10, 89);
            this.dontDeactivateChildrenWithZeroWeightsCheckBox.MaximumSize = new System.Drawing.Size(160, 55);
            this.dontDeactivateChildrenWithZeroWeightsCheckBox.Name = "dontDeactivateChildrenWithZeroWeightsCheckBox";
            this.dontDeactivateChildrenWithZeroWeightsCheckBox.Size = new System.Drawing.Size(160, 34);
            this.dontDeactivateChildrenWithZeroWeightsCheckBox.TabIndex = 6;
            this.dontDeactivateChildrenWithZeroWeightsCheckBox.Text = "Don\'t Deactivate Children with Zero Weights";
            this.dontDeactivateChildrenWithZeroWeightsCheckBox.UseVisualStyleBackColor = true;
            this.dontDeactivateChildrenWithZeroWeightsCheckBox.CheckedChanged += new System.EventHandler(this.dontDeactivateChildrenWithZeroWeightsCheckBox_CheckedChanged);
            // 
            // button1
            // 
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Location = new System.Drawing.Point(104, 128);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(26, 26);
            this.button1.TabIndex = 10;
            this.toolTip1.SetToolTip(this.button1, "Add Other Node...");
            this.button1.Click += new System.EventHandler(this.newNodeButton_Click);
            // 
            // paramBlendCheckBox
            // 
            this.paramBlendCheckBox.AutoSize = true;
            this.paramBlendCheckBox.Location = new System.Drawing.Point(10, 24);
            this.paramBlendCheckBox.Name = "paramBlendCheckBox";
            this.paramBlendCheckBox.Size = new System.Drawing.Size(120, 17);
            this.paramBlendCheckBox.TabIndex = 3;
            this.paramBlendCheckBox.Text = "Parametric Blending";
            this.paramBlendCheckBox.UseVisualStyleBackColor = true;
            this.paramBlendCheckBox.CheckedChanged += new System.EventHandler(this.paramBlend_CheckedChanged);
            // 
            // syncDurationsCheckBox
            // 
            this.syncDurationsCheckBox.AutoSize = true;
            this.syncDurationsCheckBox.Location = new System.Drawing.Point(10, 3);
            this.syncDurationsCheckBox.Name = "syncDurationsCheckBox";
            this.syncDurationsCheckBox.Size = new System.Drawing.Size(98, 17);
            this.syncDurationsCheckBox.TabIndex = 2;
            this.syncDurationsCheckBox.Text = "Sync Durations";
            this.syncDurationsCheckBox.UseVisualStyleBackColor = true;
            this.syncDurationsCheckBox.CheckedChanged += new System.EventHandler(this.syncDurationsCheckBox_CheckedChanged);
            // 
            // TheGrid
            // 
            this.TheGrid.AllowDrop = true;
            this.TheGrid.AllowUserToAddRows = false;
            this.TheGrid.AllowUserToDeleteRows = false;
            this.TheGrid.AllowUserToResizeColumns = false;
            this.TheGrid.AllowUserToResizeRows = false;
            this.TheGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(155)))), ((int)(((byte)(155)))));
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.TheGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.TheGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.TheGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NodeName,
            this.BlendType,
            this.WeightType,
            this.BlendWeight,
            this.BoneWeights,
            this.MotionWeight,
            this.SyncMaster});
            this.TheGrid.Dock = System.Windows.Forms.DockStyle.Left;
            this.TheGrid.EnableHeadersVisualStyles = false;
            this.TheGrid.FixLastColumnOnFirstShow = true;
            this.TheGrid.Location = new System.Drawing.Point(12, 103);
            this.TheGrid.MultiSelect = false;
            this.TheGrid.Name = "TheGrid";
            this.TheGrid.RowHeadersVisible = false;
            this.TheGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.TheGrid.Size = new System.Drawing.Size(633, 172);
            this.TheGrid.TabIndex = 15;
            this.TheGrid.Text = "TheGrid";
            this.TheGrid.UseDummyScrollbar = true;
            this.TheGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.blendEditor_DragEffect);
            this.TheGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.TheGrid_CellDoubleClick);
            this.TheGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.blendEditor_DragDrop);
            // 
            // NodeName
            // 
            this.NodeName.HeaderText = "Node Name";
            this.NodeName.Name = "NodeName";
            this.NodeName.ReadOnly = true;
            this.NodeName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.NodeName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NodeName.Width = 140;
            // 
            // BlendType
            // 
            this.BlendType.HeaderText = "Blend Type";
            this.BlendType.Name = "BlendType";
            this.BlendType.ReadOnly = true;
            this.BlendType.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.BlendType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.BlendType.Width = 75;
            // 
            // WeightType
            // 
            this.WeightType.HeaderText = "Weight Type";
            this.WeightType.Name = "WeightType";
            this.WeightType.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.WeightType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.WeightType.Width = 75;
            // 
            // BlendWeight
            // 
            this.BlendWeight.HeaderText = "Blend Weight";
            this.BlendWeight.Name = "BlendWeight";
            this.BlendWeight.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.BlendWeight.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.BlendWeight.Width = 80;
            // 
            // BoneWeights
            // 
            this.BoneWeights.HeaderText = "Bone Weights";
            this.BoneWeights.Name = "BoneWeights";
            this.BoneWeights.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.BoneWeights.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.BoneWeights.Width = 85;
            // 
            // MotionWeight
            // 
            this.MotionWeight.HeaderText = "Motion Weight";
            this.MotionWeight.Name = "MotionWeight";
            this.MotionWeight.Width = 85;
            // 
            // SyncMaster
            // 
            this.SyncMaster.HeaderText = "Sync Master";
            this.SyncMaster.Name = "SyncMaster";
            this.SyncMaster.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.SyncMaster.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SyncMaster.Width = 72;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.groupBox1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(12, 48);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(800, 55);
            this.panel5.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.minMaxGroupBox);
            this.groupBox1.Controls.Add(this.cycleCheckBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.paramBlendGrid);
            this.groupBox1.Location = new System.Drawing.Point(1, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(632, 48);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Parametric Blending";
            // 
            // minMaxGroupBox
            // 
            this.minMaxGroupBox.Controls.Add(this.label4);
            this.minMaxGroupBox.Controls.Add(this.minWeightSpinner);
            this.minMaxGroupBox.Controls.Add(this.maxWeightSpinner);
            this.minMaxGroupBox.Controls.Add(this.label5);
            this.minMaxGroupBox.Location = new System.Drawing.Point(343, 7);
            this.minMaxGroupBox.Name = "minMaxGroupBox";
            this.minMaxGroupBox.Size = new System.Drawing.Size(279, 35);
            this.minMaxGroupBox.TabIndex = 3;
            this.minMaxGroupBox.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(137, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Max Weight:";
            // 
            // minWeightSpinner
            // 
            this.minWeightSpinner.CurrentMax = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.minWeightSpinner.CurrentMin = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.minWeightSpinner.DefaultMax = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.minWeightSpinner.DefaultMin = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.minWeightSpinner.DefaultValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.minWeightSpinner.Location = new System.Drawing.Point(70, 11);
            this.minWeightSpinner.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.minWeightSpinner.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.minWeightSpinner.Name = "minWeightSpinner";
            this.minWeightSpinner.Sensitivity = new decimal(new int[] {
            350,
            0,
            0,
            0});
            this.minWeightSpinner.SensitivityIsRelativeToRange = true;
            this.minWeightSpinner.ShowGraph = true;
            this.minWeightSpinner.Size = new System.Drawing.Size(58, 20);
            this.minWeightSpinner.Slop = 3;
            this.minWeightSpinner.TabIndex = 0;
            this.minWeightSpinner.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.minWeightSpinner.ValueMultiplier = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.minWeightSpinner.ValueChanged += new System.EventHandler(this.minWeightSpinner_ValueChanged);
            // 
            // maxWeightSpinner
            // 
            this.maxWeightSpinner.CurrentMax = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.maxWeightSpinner.CurrentMin = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.maxWeightSpinner.DefaultMax = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.maxWeightSpinner.DefaultMin = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.maxWeightSpinner.DefaultValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.maxWeightSpinner.Location = new System.Drawing.Point(207, 11);
            this.maxWeightSpinner.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.maxWeightSpinner.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.maxWeightSpinner.Name = "maxWeightSpinner";
            this.maxWeightSpinner.Sensitivity = new decimal(new int[] {
            350,
            0,
            0,
            0});
            this.maxWeightSpinner.SensitivityIsRelativeToRange = true;
            this.maxWeightSpinner.ShowGraph = true;
            this.maxWeightSpinner.Size = new System.Drawing.Size(54, 20);
            this.maxWeightSpinner.Slop = 3;
            this.maxWeightSpinner.TabIndex = 1;
            this.maxWeightSpinner.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.maxWeightSpinner.ValueMultiplier = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.maxWeightSpinner.ValueChanged += new System.EventHandler(this.maxWeightSpinner_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 14);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(64, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Min Weight:";
            // 
            // cycleCheckBox
            // 
            this.cycleCheckBox.AutoSize = true;
            this.cycleCheckBox.Location = new System.Drawing.Point(285, 21);
            this.cycleCheckBox.Name = "cycleCheckBox";
            this.cycleCheckBox.Size = new System.Drawing.Size(52, 17);
            this.cycleCheckBox.TabIndex = 0;
            this.cycleCheckBox.Text = "Cycle";
            this.cycleCheckBox.UseVisualStyleBackColor = true;
            this.cycleCheckBox.CheckedChanged += new System.EventHandler(this.cycleCheckBox_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Parameter:";
            // 
            // paramBlendGrid
            // 
            this.paramBlendGrid.AllowUserToAddRows = false;
            this.paramBlendGrid.AllowUserToDeleteRows = false;
            this.paramBlendGrid.AllowUserToResizeColumns = false;
            this.paramBlendGrid.AllowUserToResizeRows = false;
            this.paramBlendGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(155)))), ((int)(((byte)(155)))));
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.paramBlendGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.paramBlendGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.paramBlendGrid.ColumnHeadersVisible = false;
            this.paramBlendGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.paramBlendGrid.EnableHeadersVisualStyles = false;
            this.paramBlendGrid.FixLastColumnOnFirstShow = true;
            this.paramBlendGrid.Location = new System.Drawing.Point(69, 17);
            this.paramBlendGrid.MultiSelect = false;
            this.paramBlendGrid.Name = "paramBlendGrid";
            this.paramBlendGrid.RowHeadersVisible = false;
            this.paramBlendGrid.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.paramBlendGrid.Size = new System.Drawing.Size(199, 24);
            this.paramBlendGrid.TabIndex = 2;
            this.paramBlendGrid.TabStop = false;
            this.paramBlendGrid.UseDummyScrollbar = false;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.Width = 68;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Column2";
            this.Column2.Name = "Column2";
            this.Column2.Width = 132;
            // 
            // hkBlendEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(690, 270);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.TheGrid);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "hkBlendEditor";
            this.Size = new System.Drawing.Size(812, 287);
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TheGrid)).EndInit();
            this.panel5.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.minMaxGroupBox.ResumeLayout(false);
            this.minMaxGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.minWeightSpinner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxWeightSpinner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramBlendGrid)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Dereferences entry 0 of m_nodeRef and casts it, giving null when that object is not an
        /// hkBlend; every caller except syncMasters_CheckedChanged and OnSpinnerMotionWeightMouseUp
        /// relies on the edited node being a blend.
        /// </summary>
        protected hkBlend GetBlend()
        {
            return m_nodeRef.QuickDeref(0) as hkBlend;
        }

        /// <summary>
        /// Builds the controls first, because Init is handed scratchPadBar, then passes the hkBlend
        /// type and Populate as the callback to Init.
        /// </summary>
        public hkBlendEditor()
        {
            InitializeComponent();

            Init(typeof(hkBlend), scratchPadBar, new Callback(Populate), null);
        }

        /// <summary>
        /// The base gets first claim on every message, and its non-null answer is returned
        /// unchanged; otherwise this handles key presses and playback-mode changes, returning true
        /// for a consumed key and null otherwise.
        /// </summary>
        public override object OnMessage(object sender, string message, object parm1, object parm2, object parm3)
        {
            object retVal = base.OnMessage(sender, message, parm1, parm2, parm3);
            if (retVal != null)
                return retVal;

            if (message == "KeyDown")
            {
                if (OnGlobalKeyDown(parm1 as System.Windows.Forms.KeyEventArgs))
                    return true;
            }
            else if (message == "PlaybackControlModeChange")
            {
                // Entering recording disables the ComboBox, if any, hosted in each row's Weight
                // Type cell; each one is taken out of the grid, changed and put back at the same
                // cell.
                if (parm1 as string == "Recording")
                {
                    int columnForWeightType = WeightType.Index;
                    for (int row = 0; row < TheGrid.Rows.Count; row++)
                    {
                        ComboBox weightTypeComboBox = TheGrid.RemoveControl(columnForWeightType, row) as ComboBox;
                        if (weightTypeComboBox != null)
                        {
                            weightTypeComboBox.Enabled = false;
                            TheGrid.AddControl(weightTypeComboBox, columnForWeightType, row);
                        }
                    }

                }
                else if (parm1 as string == "WaitingToPlayOrScrubCache")
                {
                    // The waiting-to-play state re-enables the same controls; any other mode
                    // string leaves them as they are.
                    int columnForWeightType = WeightType.Index;
                    for (int row = 0; row < TheGrid.Rows.Count; row++)
                    {
                        ComboBox weightTypeComboBox = TheGrid.RemoveControl(columnForWeightType, row) as ComboBox;
                        if (weightTypeComboBox != null)
                        {
                            weightTypeComboBox.Enabled = true;
                            TheGrid.AddControl(weightTypeComboBox, columnForWeightType, row);
                        }
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Acts only while this panel holds focus and no Ctrl or Alt is held. Delete or Backspace
        /// is then marked handled even when focus sits in another child control, but it removes the
        /// selected child only when the grid itself has focus.
        /// </summary>
        private bool OnGlobalKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            if (!ContainsFocus)
                return false;
            if (e.Control || e.Alt)
                return false;
            if (e.KeyCode == System.Windows.Forms.Keys.Delete || e.KeyCode == System.Windows.Forms.Keys.Back)
            {
                if (TheGrid.ContainsFocus)
                    removeButton_Click(null, null);
                e.Handled = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the whole view from the blend. The row count equals ChildNodes.RefCount and the
        /// per-child lists are read by row, so they must be at least that long; MotionWeights is
        /// the only one whose length is checked, and a short list leaves that row's motion weight
        /// cell empty.
        /// </summary>
        protected void Populate()
        {
            // Set before any control value changes so the CheckedChanged and ValueChanged handlers
            // that test it do not write loaded values back or open undo groups; it is cleared only
            // at the very end.
            m_initializing = true;
            TheGrid.SuspendLayout();

            var blend = GetBlend();
            TheGrid.BackgroundColor = Color.FromArgb(155, 155, 155);

            TheGrid.ClearAll();
            // Rows.Add is called only for a positive count, so a blend with no children leaves the
            // grid empty.
            if (blend.ChildNodes.RefCount > 0)
                TheGrid.Rows.Add(blend.ChildNodes.RefCount);

            // Must follow the Rows.Add above, because the conversion counts children through
            // TheGrid.RowCount; running it before the flags are read makes the checkboxes below
            // show the converted state.
            if (blend.AutoGenerateSecondWeight)
                ConvertAutoGenToParametric(blend);


            // The parameter group is usable only for parametric blends.
            if (blend.FlagParametricBlend)
                groupBox1.Enabled = true;
            else
                groupBox1.Enabled = false;


            InitMinMaxWeightSpinners(blend);

            paramBlendCheckBox.Checked = blend.FlagParametricBlend;
            cycleCheckBox.Checked = blend.FlagParametricBlendCyclic;
            minWeightSpinner.Init(blend.MinCyclicBlendParameter, 3, 0f, 1f);
            maxWeightSpinner.Init(blend.MaxCyclicBlendParameter, 3, 0f, 1f);
        
            // The one-row parameter grid is bound by HookEmUp to the BlendParameter constant and
            // the BlendParameterVariable ref, each with its own change label.
            paramBlendGrid.ClearAll();
            paramBlendGrid.Rows.Add(1);
            hkVariableSelectorHelper.HookEmUp(paramBlendGrid, 0, 0, blend, null, "BlendParameter", -1, "Blend Weight Value Changed", 
                "BlendParameterVariable", -1, "Blend Weight Variable Changed", null, null, null, 0f, 1f, -99999f, 99999f, 0f, hkVariableTypeEnum.VARIABLE_TYPE_REAL);


            for (int i = 0; i < blend.ChildNodes.RefCount; i++)
            {
                // Column 0 shows the name of child i from ChildNodes.
                hkNameEditHelper.ShowTargetNameInCell(TheGrid[NodeName.Index, i], blend.ChildNodes, i, "node");

                ComboBox comboBox = new ComboBox();
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                comboBox.Items.Add("Normalize");
                comboBox.Items.Add("Add");
                comboBox.Items.Add("Subtract");
                // Maps the stored type onto the combo order Normalize, Add, Subtract; any other
                // stored value is shown as Normalize without the blend being changed.
                switch (blend.BlendTypes[i])
                {
                    case hkBlendTypeEnum.BLT_NORMALIZED: comboBox.SelectedIndex = 0; break;
                    case hkBlendTypeEnum.BLT_ADDITIVE: comboBox.SelectedIndex = 1; break;
                    case hkBlendTypeEnum.BLT_SUBTRACTIVE: comboBox.SelectedIndex = 2; break;
                    default: comboBox.SelectedIndex = 0; break;
                }
                // The row index goes in Tag so the shared handler knows which child to change; it
                // is valid only until the next Populate rebuilds the rows.
                comboBox.Tag = i;
                comboBox.SelectionChangeCommitted += blendTypes_SelectionChangeCommitted;
                TheGrid.AddControl(comboBox, BlendType.Index, i);

                // Same as i < MotionWeights.Count; a shorter list leaves column 5 without a
                // spinner for this row.
                if (i <= blend.MotionWeights.Count - 1)
                {
                    CustomControls.hkSpinnerControl motionWeightSpinner = new CustomControls.hkSpinnerControl();
                    motionWeightSpinner.Init(blend.MotionWeights[i], 3, 0f, 1f);
                    // Both MouseUp and ValueChanged write the motion weight, and only ValueChanged
                    // can raise the additive/subtractive warning.
                    motionWeightSpinner.MouseUp += new System.Windows.Forms.MouseEventHandler(OnSpinnerMotionWeightMouseUp);
                    motionWeightSpinner.ValueChanged += OnSpinnerMotionWeightValueChanged;
                    motionWeightSpinner.Tag = i;
                    TheGrid.AddControl(motionWeightSpinner, MotionWeight.Index, i);
                }

                CheckBox syncMasterCheckBox = new CheckBox();
                syncMasterCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
                // Checked is set before the handler is attached, so loading never reaches
                // syncMasters_CheckedChanged. At most one box starts checked, and a
                // SyncMasterIndex of -1 leaves all of them clear.
                syncMasterCheckBox.Checked = blend.SyncMasterIndex == i;
                syncMasterCheckBox.Tag = i;
                syncMasterCheckBox.CheckedChanged += syncMasters_CheckedChanged;
                TheGrid.AddControl(syncMasterCheckBox, SyncMaster.Index, i);

                // Reads the checkbox just set from FlagParametricBlend. A parametric row binds
                // only WeightConstants in column 3 with no variable property; otherwise column 2
                // gets both WeightConstants and WeightVariables for index i, and the two calls
                // also differ in their second pair of range arguments.
                if (paramBlendCheckBox.Checked)
                {
                    hkVariableSelectorHelper.HookEmUp(TheGrid, i, BlendWeight.Index, blend, null,
                                                "WeightConstants", i, "Blend Weight Value Changed",
                                                "", i, "",
                                                null, null, null,
                                                0f, 1f, -99999f, 99999f, 0f, hkVariableTypeEnum.VARIABLE_TYPE_REAL);
                }
                else
                {
                    hkVariableSelectorHelper.HookEmUp(TheGrid, i, WeightType.Index, blend, null,
                                                    "WeightConstants", i, "Blend Weight Value Changed",
                                                    "WeightVariables", i, "Blend Weight Variable Changed",
                                                    null, null, null,
                                                    0f, 1f, 0f, 1f, 0f, hkVariableTypeEnum.VARIABLE_TYPE_REAL);
                }

                // Column 4 gets the bone-weights helper for child i.
                hkBoneWeightsEllipsisHelper.HookEmUp(TheGrid, i, BoneWeights.Index, blend, i);
            }

            autoGenerateSecondWeightCheckBox.Checked = blend.AutoGenerateSecondWeight;
            syncDurationsCheckBox.Checked = blend.SyncDurations;
            forceDensePoseCheckBox.Checked = blend.ForceDensePose;
            smoothBlendWeightsCheckBox.Checked = blend.SmoothGeneratorWeights;
            dontDeactivateChildrenWithZeroWeightsCheckBox.Checked = blend.DontDeactivateChildrenWithZeroWeights;

            // Asks the message pump for the current playback mode, so a panel rebuilt during
            // recording starts with the same Weight Type combos disabled that OnMessage would
            // leave.
            var mode = (hkPlaybackControlModeEnum)hkMessagePump.Send(null, "GetCurrentPlaybackMode", null, null, null);
            if (mode == hkPlaybackControlModeEnum.Recording)
            {
                int columnForWeightType = WeightType.Index;
                for (int row = 0; row < TheGrid.Rows.Count; row++)
                {
                    ComboBox weightTypeComboBox = TheGrid.RemoveControl(columnForWeightType, row) as ComboBox;
                    if (weightTypeComboBox != null)
                    {
                        weightTypeComboBox.Enabled = false;
                        TheGrid.AddControl(weightTypeComboBox, columnForWeightType, row);
                    }
                }

            }
            if (mode == hkPlaybackControlModeEnum.WaitingToPlayOrScrubCache)
            {
                int columnForWeightType = WeightType.Index;
                for (int row = 0; row < TheGrid.Rows.Count; row++)
                {
                    ComboBox weightTypeComboBox = TheGrid.RemoveControl(columnForWeightType, row) as ComboBox;
                    if (weightTypeComboBox != null)
                    {
                        weightTypeComboBox.Enabled = true;
                        TheGrid.AddControl(weightTypeComboBox, columnForWeightType, row);
                    }
                }
            }

            TheGrid.ResumeLayout();

            // Edit and Remove need a child to act on, and the move buttons need at least two, so a
            // single child leaves them disabled.
            editButton.Enabled = blend.ChildNodes.RefCount > 0;
            removeButton.Enabled = blend.ChildNodes.RefCount > 0;

            moveUpButton.Enabled = blend.ChildNodes.RefCount > 1;
            moveDownButton.Enabled = blend.ChildNodes.RefCount > 1;

            m_initializing = false;
        }

        private void ConvertAutoGenToParametric(hkBlend blend)
        {
            blend.FlagParametricBlend = true;
            if (this.TheGrid.RowCount < 2)
            {
                blend.AutoGenerateSecondWeight = false;
                return;
            }

            float val = 0;
            hkFloatVariable variable = null;
            // A variable bound to child 0 takes precedence, and its constant is read only when no
            // variable ref exists.
            var refBase = blend.WeightVariables.GetRef(0);
            if (refBase != null)
                variable = refBase.OwnerObj as hkFloatVariable;
            else 
                val = blend.WeightConstants[0];
            
            if (variable != null)
            {
                blend.BlendParameterVariable.QuickDeref(0);
                // The parameter variable ref is replaced with undo recording disabled, so this
                // swap is not recorded as an undo step.
                hkUndoSystem.Disable();
                    blend.BlendParameterVariable.ClearRefs();
                    blend.BlendParameterVariable.AddRef(variable.RefEntryPoint);
                hkUndoSystem.Enable();
            }
            else
            {
                hkUndoSystem.Disable();
                    blend.BlendParameterVariable.ClearRefs();
                hkUndoSystem.Enable();
                // With no variable, any existing parameter variable binding is cleared and the
                // parameter takes child 0's constant.
                blend.BlendParameter = val;
            }

            // Both child weight variables are detached so only the constants 1 and 0 remain; index
            // 1 exists because at least two rows were checked above.
            hkRefUtils.SetProp(blend, "WeightVariables", 0, null);
            blend.WeightConstants[0] = 1;

            hkRefUtils.SetProp(blend, "WeightVariables", 1, null);
            blend.WeightConstants[1] = 0;

            blend.AutoGenerateSecondWeight = false;
        }

        /// <summary>
        /// Stores the chosen combo index as the child's blend type in one undo group. Add or
        /// Subtract with a motion weight outside (-0.001, 0.001) shows a warning but keeps the
        /// choice: 0.5 warns, 0.0005 does not. Subtract is refused for parametric blends, and
        /// resetting the combo in code does not raise SelectionChangeCommitted, so the stored type
        /// is unchanged.
        /// </summary>
        private void blendTypes_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox c = sender as ComboBox;

            hkBlend blend = GetBlend();
            // Tag holds the row index that Populate stored.
            int index = (int)c.Tag;

            hkUndoSystem.BeginGroup("Change Blend Type for Blend Child");

            switch (c.SelectedIndex)
            {
                case 0:
                    blend.BlendTypes[index] = hkBlendTypeEnum.BLT_NORMALIZED;
                    break;
                case 1:
                    blend.BlendTypes[index] = hkBlendTypeEnum.BLT_ADDITIVE;
                    if (!((blend.MotionWeights[index] < 0.001f) && (blend.MotionWeights[index] > -0.001f)))
                    {
                        MessageBox.Show("Additive animations with non-zero motion weights frequently result in undesired behavior.\r\n\r\nYou probably want to set this motion weight to zero.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    break;
                case 2:
                    if (blend.FlagParametricBlend)
                    {
                        MessageBox.Show("The Subtract Blend Type is not available for use with Parametric Blends.", "Invalid Blend Type", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        c.SelectedIndex = 0;
                    }
                    else
                    {
                        blend.BlendTypes[index] = hkBlendTypeEnum.BLT_SUBTRACTIVE;
                        if (!((blend.MotionWeights[index] < 0.001f) && (blend.MotionWeights[index] > -0.001f)))
                        {
                            MessageBox.Show("Subtractive animations with non-zero motion weights frequently result in undesired behavior.\r\n\r\nYou probably want to set this motion weight to zero.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    break;
            }

            hkUndoSystem.EndGroup("Change Blend Type for Blend Child");
        }

        /// <summary>
        /// Keeps at most one sync master by unchecking every other row's box and then storing this
        /// row's index, or -1 when the box was unchecked. Example: master at row 0 and the user
        /// checks row 2, so row 0 is cleared (its nested event is ignored) and SyncMasterIndex
        /// becomes 2. The loop is bounded by WeightConstants.Count, so it relies on that list
        /// matching the grid's rows.
        /// </summary>
        void syncMasters_CheckedChanged(object sender, EventArgs e)
        {
            if (m_ignoreSyncMaster)
                return;
            m_ignoreSyncMaster = true;

            CheckBox cb = sender as CheckBox;

            hkBlend blend = GetBlend();
            if (blend == null)
            {
                // The guard must be reset on this early exit too, or every later click would be
                // ignored.
                m_ignoreSyncMaster = false;
                return;
            }

            int me = (int)cb.Tag;

            // Since check boxes are odd beasts, we have to turn off all of them so that
            // no two are clicked "on".
            for (int i = 0; i < blend.WeightConstants.Count; i++)
            {
                CheckBox tmp = TheGrid.GetControl(SyncMaster.Index, i) as CheckBox;
                if (i != me)
                    tmp.Checked = false;
            }

            hkUndoSystem.BeginGroup("Change Sync Master Index on Blend");
            blend.SyncMasterIndex = (cb.Checked) ? me : -1;
            hkUndoSystem.EndGroup("Change Sync Master Index on Blend");

            m_ignoreSyncMaster = false;
        }

        /// <summary>
        /// Picks an undo label from the node type, then creates the child inside that one group: a
        /// set of clips from a dialog, or one new object of classType in the blend's parent file.
        /// The objects-added notifications go out only after the group closes, and then the view is
        /// rebuilt and the last row selected.
        /// </summary>
        private void AddNode(Type classType)
        {
            bool isClip = false;
            hkBlend blend = GetBlend();
            string label = null;
            if (classType == typeof(hkClip))
            {
                label = "Add new Clip Node to Blend";
                isClip = true;
            }
            else if (classType == typeof(hkBlend))
            {
                label = "Add new Blend Node to Blend";
            }
            else if (classType == typeof(hkBehaviorGraph))
            {
                label = "Add new Behavior Node to Blend";
            }
            else if (classType == typeof(hkBehaviorFileReference))
            {
                label = "Add new Behavior File Reference Node to Blend";
            }
            else if (classType == typeof(hkCustomGenerator))
            {
                label = "Add new Custom Node to Blend";
            }
            else if (classType == typeof(hkModifierGenerator))
            {
                label = "Add new Modifier to Blend";
            }


            hkBaseNode n = null;
            List<hkClip> clips = null;

            hkUndoSystem.BeginGroup(label);
            if (isClip)
            {
                // Clip creation goes through a dialog, and each clip in the returned list is added
                // in order.
                clips = CreateMultipleClips(blend.ParentFile.Deref(0));
                foreach (var c in clips)
                    blend.AddNodeToBlend(c);
            }
            else
            {
                n = hkDataStore.CreateObject(classType, blend.ParentFile.Deref(0), 50);
                blend.AddNodeToBlend(n);
            }
            hkUndoSystem.EndGroup(label);

            if (isClip)
            {
                foreach (var c in clips)
                    hkDataStore.SendObjectsAddedMessage(c, false);
            }
            else
                hkDataStore.SendObjectsAddedMessage(n, false);

            Populate();
            // Children are appended, so the last row is the one just added, or the last of several
            // clips.
            TheGrid.MoveToCell(NodeName.Index, blend.ChildNodes.RefCount - 1, true);

        }


        /// <summary>
        /// Shows the animation chooser modally, then lets the form fill a new list with clips
        /// created in parentFile; the dialog result is not read here, and whatever the form adds is
        /// returned.
        /// </summary>
        public List<hkClip> CreateMultipleClips(hkRefFile parentFile)
        {
            List<hkClip> createdClips = new List<hkClip>();

            hkChooseAnimationForm form = new hkChooseAnimationForm("", true);
            form.ShowDialog();

            form.CreateMultipleClips(parentFile, createdClips);
            form.Dispose();
            return createdClips;
        }


        private void addClipButton_Click(object sender, EventArgs e)
        {
            AddNode(typeof(hkClip));
        }


        /// <summary>
        /// Adds an existing clip by reference instead of creating one. Its parent-node ref is
        /// appended to ChildNodes, and each parallel list gets a matching default entry (no
        /// variable, constant 1, no custom bone weights, motion weight 1, Normalize), all in one
        /// undo group.
        /// </summary>
        private void addReferencedClipButton_Click(object sender, EventArgs e)
        {
            hkBlend blend = GetBlend();

            hkClip clip = hkChooseExistingClipForm.DoChooseExistingClip("", blend);
            if (clip != null)
            {
                hkUndoSystem.BeginGroup("Assign Referenced Clip to Blend");

                blend.ChildNodes.AddRef(clip.ParentNodes);
                blend.WeightVariables.AddRef(null);
                blend.WeightConstants.Add(1.0f);
                blend.UseCustomBoneWeights.Add(false);
                blend.CustomBoneWeights.Add(new List<float>());
                blend.MotionWeights.Add(1.0f);
                blend.BlendTypes.Add(hkBlendTypeEnum.BLT_NORMALIZED);


                hkUndoSystem.EndGroup("Assign Referenced Clip to Blend");

                Populate();
                TheGrid.MoveToCell(NodeName.Index, blend.ChildNodes.RefCount - 1, true);
            }
        }


        private void addBlendButton_Click(object sender, EventArgs e)
        {
            AddNode(typeof(hkBlend));
        }


        private void addBehaviorButton_Click(object sender, EventArgs e)
        {
            AddNode(typeof(hkBehaviorGraph));
        }

        private void addBehaviorFileReferenceButton_Click(object sender, EventArgs e)
        {
            AddNode(typeof(hkBehaviorFileReference));
        }

        private void addCustomNodeButton_Click(object sender, EventArgs e)
        {
            AddNode(typeof(hkCustomGenerator));
        }

        private void addModifierGeneratorButton_Click(object sender, EventArgs e)
        {
             AddNode(typeof(hkModifierGenerator));
        }

        void TheGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            EditSelectedCell();
        }

        private void editButton_Click(object sender, EventArgs e)
        {
            EditSelectedCell();
        }

        /// <summary>
        /// Selects the current row's child in the data store; it does nothing without a current
        /// cell, with an out-of-range row or with a missing child ref.
        /// </summary>
        void EditSelectedCell()
        {
            hkBlend blend = GetBlend();
            if (TheGrid.CurrentCell == null)
                return;
            int whichRow = TheGrid.CurrentCell.RowIndex;
            if (whichRow >= 0 && whichRow < blend.ChildNodes.RefCount)
            {
                if (!blend.ChildNodes.RefMissing(whichRow))
                    hkDataStore.SelectSingleObject(this, blend.ChildNodes.Deref(whichRow));
            }
        }


        /// <summary>
        /// Exchanges two children across all seven parallel lists, then moves SyncMasterIndex along
        /// with its child; callers supply the undo group. Both sides are read into locals before
        /// any write, because writing idx1 first would lose its values. Example: swapping 1 and 2
        /// while SyncMasterIndex is 2 leaves the master at 1.
        /// </summary>
        private void SwapNodes(int idx1, int idx2)
        {
            if (idx1 == idx2)
                return;

            hkBlend blend = GetBlend();

            hkIRefBase childA = blend.ChildNodes.GetRef(idx1);
            hkIRefBase variableA = blend.WeightVariables.GetRef(idx1);
            float constantA = blend.WeightConstants[idx1];
            bool useCustomBoneWeightsA = blend.UseCustomBoneWeights[idx1];
            List<float> boneWeightsA = blend.CustomBoneWeights[idx1];
            var motionWeightA = blend.MotionWeights[idx1];
            var blendTypeA = blend.BlendTypes[idx1];

            hkIRefBase childB = blend.ChildNodes.GetRef(idx2);
            hkIRefBase variableB = blend.WeightVariables.GetRef(idx2);
            float constantB = blend.WeightConstants[idx2];
            bool useCustomBoneWeightsB = blend.UseCustomBoneWeights[idx2];
            List<float> boneWeightsB = blend.CustomBoneWeights[idx2];
            var motionWeightB = blend.MotionWeights[idx2];
            var blendTypeB = blend.BlendTypes[idx2];

            blend.ChildNodes.SetRef(idx1, childB);
            blend.WeightVariables.SetRef(idx1, variableB);
            blend.WeightConstants[idx1] = constantB;
            blend.UseCustomBoneWeights[idx1] = useCustomBoneWeightsB;
            blend.CustomBoneWeights[idx1] = boneWeightsB;
            blend.MotionWeights[idx1] = motionWeightB;
            blend.BlendTypes[idx1] = blendTypeB;

            blend.ChildNodes.SetRef(idx2, childA);
            blend.WeightVariables.SetRef(idx2, variableA);
            blend.WeightConstants[idx2] = constantA;
            blend.UseCustomBoneWeights[idx2] = useCustomBoneWeightsA;
            blend.CustomBoneWeights[idx2] = boneWeightsA;
            blend.MotionWeights[idx2] = motionWeightA;
            blend.BlendTypes[idx2] = blendTypeA;

            if (blend.SyncMasterIndex == idx1)
                blend.SyncMasterIndex = idx2;
            else if (blend.SyncMasterIndex == idx2)
                blend.SyncMasterIndex = idx1;
        }



        /// <summary>
        /// Swaps the current row with the one above and moves the selection with it; on row 0 it
        /// only reselects the row.
        /// </summary>
        private void moveUpButton_Click(object sender, EventArgs e)
        {
            if (TheGrid.CurrentCell == null)
                return;

            hkBlend blend = GetBlend();
            int whichRow = TheGrid.CurrentCell.RowIndex;
            if (whichRow >= 1 && whichRow < blend.ChildNodes.RefCount)
            {
                hkUndoSystem.BeginGroup("Move Blend Item Up");
                SwapNodes(whichRow - 1, whichRow);
                hkUndoSystem.EndGroup("Move Blend Item Up");

                Populate();
                TheGrid.MoveToCell(NodeName.Index, whichRow - 1, true);
                TheGrid.Update();
            }
            else
            {
                TheGrid.MoveToCell(NodeName.Index, whichRow, true);
            }
        }

        /// <summary>
        /// Swaps the current row with the one below and moves the selection with it; on the last
        /// row it only reselects the row.
        /// </summary>
        private void moveDownButton_Click(object sender, EventArgs e)
        {
            if (TheGrid.CurrentCell == null)
                return;

            hkBlend blend = GetBlend();
            int whichRow = TheGrid.CurrentCell.RowIndex;
            if ((whichRow >= 0) && (whichRow < blend.ChildNodes.RefCount - 1))
            {
                hkUndoSystem.BeginGroup("Move Blend Item Down");
                SwapNodes(whichRow, whichRow + 1);
                hkUndoSystem.EndGroup("Move Blend Item Down");

                Populate();
                TheGrid.MoveToCell(NodeName.Index, whichRow + 1, true);
                TheGrid.Update();
            }
            else
            {
                TheGrid.MoveToCell(NodeName.Index, whichRow, true);
            }
        }

        /// <summary>
        /// When this blend holds the child's only parent ref, the child object itself is deleted;
        /// otherwise ChildIndexToDelete detaches it from this blend alone, and a missing ref also
        /// takes that path. Afterward the same row index is reselected, which now holds the next
        /// child.
        /// </summary>
        private void removeButton_Click(object sender, EventArgs e)
        {
            if (TheGrid.CurrentCell == null)
                return;

            hkBlend blend = GetBlend();
            int whichRow = TheGrid.CurrentCell.RowIndex;
            if ((whichRow >= 0) && (whichRow < blend.ChildNodes.RefCount))
            {
                hkUndoSystem.BeginGroup("Remove Item From Blend");

                hkBaseNode bn = null;
                if (!blend.ChildNodes.RefMissing(whichRow))
                    bn = blend.ChildNodes.Deref(whichRow);
                if ((bn != null) && (bn.ParentNodes.RefCount == 1))
                    hkDataStore.DeleteObject(bn);   // delete the object if it is only referenced by us
                else
                    blend.ChildIndexToDelete(whichRow);
                hkUndoSystem.EndGroup("Remove Item From Blend");

                Populate();
                TheGrid.MoveToCell(NodeName.Index, whichRow, true);
                TheGrid.Update();
            }
        }

        /// <summary>
        /// Like the other flag checkboxes, it ignores changes made by Populate and writes the
        /// user's toggle in its own undo group.
        /// </summary>
        private void syncDurationsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_initializing)
                return;

            hkUndoSystem.BeginGroup("Toggle Sync Durations on Blend Node");

            hkBlend blend = GetBlend();
            blend.SyncDurations = syncDurationsCheckBox.Checked;

            hkUndoSystem.EndGroup("Toggle Sync Durations on Blend Node");
        }

        /// <summary>
        /// Stores the flag, then, when a second row exists, greys out, locks and hides the row-1
        /// controls in the Weight Type and Blend Weight columns while it is on, and restores them
        /// when it is off. The next Populate converts a set flag to parametric and clears it.
        /// </summary>
        private void autoGenerateSecondWeightCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_initializing)
                return;
            hkUndoSystem.BeginGroup("Toggle Auto Generation of 2nd Blend Weight");

            hkBlend blend = GetBlend();
            blend.AutoGenerateSecondWeight = autoGenerateSecondWeightCheckBox.Checked;

            hkUndoSystem.EndGroup("Toggle Auto Generation of 2nd Blend Weight");
         
            if (TheGrid.Rows.Count > 1)
            {
                if (autoGenerateSecondWeightCheckBox.Checked)
                {
                    TheGrid[WeightType.Index, 1].ReadOnly = true;
                    TheGrid[WeightType.Index, 1].Style.BackColor = Color.FromArgb(155, 155, 155);
                    TheGrid.HideControl(WeightType.Index, 1, true);

                    TheGrid[BlendWeight.Index, 1].ReadOnly = true;
                    TheGrid[BlendWeight.Index, 1].Style.BackColor = Color.FromArgb(155, 155, 155);
                    TheGrid.HideControl(BlendWeight.Index, 1, true);

                    TheGrid.Invalidate();
                    TheGrid.Update();
                }
                else
                {
                    TheGrid[WeightType.Index, 1].ReadOnly = false;
                    TheGrid[WeightType.Index, 1].Style.BackColor = Color.FromArgb(255, 255, 255);
                    TheGrid.HideControl(WeightType.Index, 1, false);


                    TheGrid[BlendWeight.Index, 1].ReadOnly = false;
                    TheGrid[BlendWeight.Index, 1].Style.BackColor = Color.FromArgb(255, 255, 255);
                    TheGrid.HideControl(BlendWeight.Index, 1, false);

                    TheGrid.Invalidate();
                    TheGrid.Update();
                }
            }
        }

        /// <summary>
        /// The cyclic flag decides whether the min/max spinners are usable, so the group state is
        /// refreshed right after the write.
        /// </summary>
        private void cycleCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_initializing)
                return;

            CheckBox check = sender as CheckBox;
            hkBlend blend = GetBlend();
            hkUndoSystem.BeginGroup("Change Parametric Cycle Mode on Blend");
            blend.FlagParametricBlendCyclic = check.Checked;
            hkUndoSystem.EndGroup("Change Parametric Cycle Mode on Blend");
            
            InitMinMaxWeightSpinners(blend);
        }

        /// <summary>
        /// Set just before paramBlend_CheckedChanged unchecks its own box after a refusal, so the
        /// CheckedChanged this causes is swallowed once; the handler clears the flag on that call.
        /// </summary>
        protected bool m_ignoreChecked = false;
        /// <summary>
        /// Turning parametric on first asks for confirmation if any child has a weight variable,
        /// and a No reverts the box without touching the blend. Once confirmed, the flag is written
        /// and, when on, every Subtract child becomes Normalize and every weight variable is
        /// dropped with its constant set to 1, all in one group. Populate then rebuilds the rows in
        /// the matching weight layout.
        /// </summary>
        private void paramBlend_CheckedChanged(object sender, EventArgs e)
        {
            if (m_initializing)
                return;
            if (m_ignoreChecked)
            {
                m_ignoreChecked = false;
                return;
            }

            CheckBox check = sender as CheckBox;
            hkBlend blend = GetBlend();

            if (check.Checked)
            {
                for (int i = 0; i < blend.BlendTypes.Count; i++)
                {
                    if (blend.WeightVariables.GetRef(i) != null)
                    {
                        DialogResult result = MessageBox.Show(
                            "This will reset your variable blend weights to constants, proceed?", 
                            "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                        if (result == DialogResult.No)
                        {
                            m_ignoreChecked = true;
                            check.Checked = false;
                            return;
                        }
                        // One prompt covers all children, however many have variables.
                        break;
                    }
                }
            }


            hkUndoSystem.BeginGroup("Change Parametric Mode on Blend.");
            blend.FlagParametricBlend = check.Checked;
            if (blend.FlagParametricBlend)
            {
                for (int i = 0; i < blend.BlendTypes.Count; i++)
                {
                    if (blend.BlendTypes[i] == hkBlendTypeEnum.BLT_SUBTRACTIVE)
                        blend.BlendTypes[i] = hkBlendTypeEnum.BLT_NORMALIZED;
                    if (blend.WeightVariables.GetRef(i) != null)
                    {
                        hkRefUtils.SetProp(blend, "WeightVariables", i, null);
                        blend.WeightConstants[i] = 1f;
                    }
 
                }

                groupBox1.Enabled = true;
            }
            else
                groupBox1.Enabled = false;


            hkUndoSystem.EndGroup("Change Parametric Mode on Blend.");
            
            InitMinMaxWeightSpinners(blend);

            Populate();
        }

        /// <summary>
        /// Min and max apply only to cyclic parametric blends, so the group is enabled exactly when
        /// the cyclic flag is set.
        /// </summary>
        private void InitMinMaxWeightSpinners(hkBlend b)
        {
            if (b.FlagParametricBlendCyclic)
                minMaxGroupBox.Enabled = true;
            else
                minMaxGroupBox.Enabled = false;
        }

        /// <summary>
        /// Writes the spinner value straight to the blend, outside any undo group.
        /// </summary>
        private void minWeightSpinner_ValueChanged(object sender, EventArgs e)
        {
            if (m_initializing)
                return;
            hkBlend blend = GetBlend();
            blend.MinCyclicBlendParameter = (float)(sender as CustomControls.hkSpinnerControl).Value;
        }

        private void maxWeightSpinner_ValueChanged(object sender, EventArgs e)
        {
            if (m_initializing)
                return;
            hkBlend blend = GetBlend();
            blend.MaxCyclicBlendParameter = (float)(sender as CustomControls.hkSpinnerControl).Value;
        }

        /// <summary>
        /// Offers the top-level file's generator items, sorted, with the form's IgnoreList taken
        /// from GetCircularDependencies for this blend. The first chosen target is added as a child
        /// only if it is an hkBaseNode, and the form is disposed after either outcome.
        /// </summary>
        private void newNodeButton_Click(object sender, EventArgs e)
        {
            var parentBlend = GetBlend();
            var topLevelFile = parentBlend.ParentFile.QuickDeref(0);
            hkSelectObjectsForm form = new hkSelectObjectsForm("Select Node", false, false, true, hkClassEnum.hkBaseNode, topLevelFile);
            var nodes = topLevelFile.LooselyEnumItems(typeof(hkIGeneratorCLI), "", 1, -1);
            nodes.Sort(new hkIRefFileItemComparer());
            hkSelectObjectsForm.AppendList(form.TargetList, nodes);
            form.IgnoreList = hkSelectObjectsForm.GetCircularDependencies(parentBlend, form.TargetList);
            if (form.ShowDialog() == DialogResult.OK && form.NewSelectionTargets.Count > 0 && form.NewSelectionTargets[0] != null)
            {
                var n = form.NewSelectionTargets[0].OwnerObj as hkBaseNode;
                if (n != null)
                {
                    hkUndoSystem.BeginGroup("Add Child to Blend");
                    parentBlend.AddNodeToBlend(n);
                    hkUndoSystem.EndGroup("Add Child to Blend");
                    Populate();
                }
            }

            form.Dispose();
        }

        /// <summary>
        /// Writes each value change in its own undo group. The warning for additive or subtractive
        /// children is shown only for a change made while Spinning is false, so dragging raises no
        /// dialog at each step. Example: 0.4 on an Add child warns, while 0.0005 does not, being
        /// inside (-0.001, 0.001).
        /// </summary>
        protected void OnSpinnerMotionWeightValueChanged(object sender, EventArgs e)
        {
            if (m_initializing)
                return;

            var motionWeightSpinner = sender as CustomControls.hkSpinnerControl;

            var blend = GetBlend();

            int whichRow = (int)motionWeightSpinner.Tag;

            hkUndoSystem.BeginGroup("Change Motion Weight Value on Blend.");
            blend.MotionWeights[whichRow] = (float)motionWeightSpinner.Value;
            hkUndoSystem.EndGroup("Change Motion Weight Value on Blend.");
        

            if (!motionWeightSpinner.Spinning)
            {
                if (blend.BlendTypes[whichRow] == hkBlendTypeEnum.BLT_ADDITIVE || blend.BlendTypes[whichRow] == hkBlendTypeEnum.BLT_SUBTRACTIVE)
                    if (!((blend.MotionWeights[whichRow] < 0.001f) && (blend.MotionWeights[whichRow] > -0.001f)))
                        MessageBox.Show("Additive or subtractive animations with non-zero motion weights frequently result in undesired behavior.\r\n\r\nYou probably want to set this motion weight to zero.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        
        }

        /// <summary>
        /// Writes the value again on release only when it differs from the stored weight, so a
        /// release after ValueChanged already stored it adds no undo step.
        /// </summary>
        protected void OnSpinnerMotionWeightMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_initializing)
                return;

            var blend = GetBlend();
            if (blend == null)
                return;

            var motionWeightSpinner = sender as CustomControls.hkSpinnerControl;
            int whichRow = (int)motionWeightSpinner.Tag;
            float currWeight = blend.MotionWeights[whichRow];
            if (currWeight != (float)motionWeightSpinner.Value)
            {
                hkUndoSystem.BeginGroup("Attribute Value Changed");

                blend.MotionWeights[whichRow] = (float)motionWeightSpinner.Value;

                hkUndoSystem.EndGroup("Attribute Value Changed");
            }
        }

        /// <summary>
        /// Allows the drop only when the data store's filter yields a generator for this blend;
        /// otherwise the effect is left as it was.
        /// </summary>
        private void blendEditor_DragEffect(object sender, DragEventArgs e)
        {
            hkBlend blend = GetBlend();

            var draggedFile = hkDataStore.GetFilteredDraggedObject(e, typeof(hkIGeneratorCLI), blend, true, false);
            if (draggedFile != null)
            {
                e.Effect = e.AllowedEffect;
            }
        }

        /// <summary>
        /// Appends the dropped generator by its parent-node ref, with the same default per-child
        /// entries as addReferencedClipButton_Click, then rebuilds and selects the new last row.
        /// </summary>
        private void blendEditor_DragDrop(object sender, DragEventArgs e)
        {
            hkBlend blend = GetBlend();

            var draggedFile = hkDataStore.GetFilteredDraggedObject(e, typeof(hkIGeneratorCLI), blend, true, true);
            if (draggedFile != null)
            {
                hkUndoSystem.BeginGroup("Assign " + draggedFile.Name + " to Blend");

                // Each parallel list gets exactly one entry, so all of them stay as long as
                // ChildNodes.
                blend.ChildNodes.AddRef(draggedFile.ParentNodes);
                blend.WeightVariables.AddRef(null);
                blend.WeightConstants.Add(1.0f);
                blend.UseCustomBoneWeights.Add(false);
                blend.CustomBoneWeights.Add(new List<float>());
                blend.MotionWeights.Add(1.0f);
                blend.BlendTypes.Add(hkBlendTypeEnum.BLT_NORMALIZED);

                hkUndoSystem.EndGroup("Assign " + blend.Name + " to Blend");

                Populate();
                TheGrid.MoveToCell(NodeName.Index, blend.ChildNodes.RefCount - 1, true);
            }
        }


        /// <summary>
        /// Ignored while Populate loads; otherwise the toggle gets its own undo group.
        /// </summary>
        private void dontDeactivateChildrenWithZeroWeightsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_initializing)
                return;

            hkUndoSystem.BeginGroup("Toggle Don't Deactivate Zero Weight Children on Blend Node");

            var blend = GetBlend();
            blend.DontDeactivateChildrenWithZeroWeights = dontDeactivateChildrenWithZeroWeightsCheckBox.Checked;

            hkUndoSystem.EndGroup("Toggle Don't Deactivate Zero Weight Children on Blend Node");
        }

        /// <summary>
        /// Ignored while Populate loads; otherwise the toggle gets its own undo group.
        /// </summary>
        private void smoothBlendWeightsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_initializing)
                return;

            hkUndoSystem.BeginGroup("Toggle Smooth Blend Weights on Blend Node");

            var blend = GetBlend();
            blend.SmoothGeneratorWeights = smoothBlendWeightsCheckBox.Checked;

            hkUndoSystem.EndGroup("Toggle Smooth Blend Weights on Blend Node");
        }

        /// <summary>
        /// Ignored while Populate loads; otherwise the toggle gets its own undo group.
        /// </summary>
        private void forceDensePoseCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_initializing)
                return;

            hkUndoSystem.BeginGroup("Toggle Force Dense Pose on Blend Node");

            var blend = GetBlend();
            blend.ForceDensePose = forceDensePoseCheckBox.Checked;

            hkUndoSystem.EndGroup("Toggle Force Dense Pose on Blend Node");
        }
    }
}
