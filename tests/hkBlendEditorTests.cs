/*
 * Drives the blend editor end to end through the main window, with each test clicking buttons,
 * committing combo boxes, toggling check boxes or answering dialogs, then checking both the blend
 * model held in m_root and the grid that shows its children. Every test starts from the fixture's
 * freshly opened window, so children are added through AddBlends or the add buttons before
 * anything is selected or edited. A dialog is queued with Answer before the action that opens it,
 * since a modal dialog blocks the test until it closes. Grid controls are reached by column and
 * row through GetControl, and drag and drop goes through Drag.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LanroRen.Tests
{
    /// <summary>
    /// One test for each job of the blend editor, through the main window as the start opens it.
    /// </summary>
    public class hkBlendEditorTests : hkEditorFixture
    {
        [Fact]
        public void SelectingBlendShowsItsChildrenAndFlags()
        {
            // Two clicks give children named Blend 2 and Blend 3 in that order, as the name checks
            // in other tests show.
            AddBlends(2);
            m_root.SyncDurations = true;
            m_root.SyncMasterIndex = 1;
            // Reselecting the root makes the editor rebuild its grid and check boxes from the
            // values just set on the model.
            hkDataStore.SelectSingleObject(null, m_root);

            // The column layout this test expects: 0 name, 1 blend type combo, 2 weight type
            // combo, 3 weight spinner, 4 bone weights button, 5 motion weight spinner, 6 sync
            // master check box.
            Assert.Equal(2, Grid.RowCount);
            Assert.Equal("Blend 2", Grid[0, 0].Value);
            Assert.IsType<ComboBox>(Grid.GetControl(1, 0));
            Assert.IsType<ComboBox>(Grid.GetControl(2, 0));
            Assert.IsType<CustomControls.hkSpinnerControl>(Grid.GetControl(3, 0));
            Assert.IsType<Button>(Grid.GetControl(4, 0));
            Assert.IsType<CustomControls.hkSpinnerControl>(Grid.GetControl(5, 0));
            // SyncMasterIndex 1 shows as the checked box in the second row.
            Assert.True(((CheckBox)Grid.GetControl(6, 1)).Checked);
            Assert.True(Find<CheckBox>("syncDurationsCheckBox").Checked);
            // The parameter grid has one row here, while the child grid has two.
            Assert.Equal(1, Find<CustomControls.hkDataGridView>("paramBlendGrid").RowCount);
            Assert.Equal("Blend", Find<hkScratchPadBar>("scratchPadBar").TitleString);
        }

        [Fact]
        public void AddClipNodesMakesAClipForEachChosenAnimation()
        {
            // A unique temp folder with two empty .anim files gives the dialog a known list; the
            // files stay empty because the test checks only names derived from them.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(folder, "Walk.anim"), "");
            File.WriteAllText(Path.Combine(folder, "Run.anim"), "");
            Program.AnimationsFolder = folder;
            // Queued before the click, because the animation dialog is modal and Click would not
            // return until it closes.
            Answer(d =>
            {
                ListBox animations = (ListBox)d.Controls.Find("animationListBox", true)[0];
                // Selecting indices 0 and 1 picks both files whatever their listed order.
                animations.SetSelected(0, true);
                animations.SetSelected(1, true);
                Press(d, "OK");
            });
            Click("addClipButton");

            // The expected order is Run then Walk, the reverse of the order the files were
            // written, and each clip name drops the .anim extension.
            Assert.Equal(new[] { "Run", "Walk" }, new[] { m_root.ChildNodes.Deref(0).Name, m_root.ChildNodes.Deref(1).Name });
            Assert.Equal("Walk", ((hkClip)m_root.ChildNodes.Deref(1)).AnimationName);
            Assert.Equal(2, Grid.RowCount);
        }

        /// <summary>
        /// Each case pairs a button with the node type it should create and the undo label it
        /// should record.
        /// </summary>
        [Theory]
        [InlineData("addBlendButton", typeof(hkBlend), "Add new Blend Node to Blend")]
        [InlineData("addBehaviorButton", typeof(hkBehaviorGraph), "Add new Behavior Node to Blend")]
        public void AddNodeButtonAppendsANewChild(string button, System.Type type, string label)
        {
            Click(button);

            // The root starts with no children, so the new node is child 0.
            Assert.IsType(type, m_root.ChildNodes.Deref(0));
            Assert.Equal(label, LastUndo);
            // The main window's node list is expected to gain the new node's name as well.
            Assert.Contains(m_root.ChildNodes.Deref(0).Name, Find<ListBox>("nodeListBox").Items.Cast<string>());
        }

        [Fact]
        public void AddOtherNodeOffersOnlyNodesWithoutCycle()
        {
            // The root gets a behavior graph at row 0 and a blend at row 1, and the blend is then
            // opened for editing.
            Click("addBehaviorButton");
            AddBlends(1);
            SelectRow(1);
            Click("editButton");
            string[] offered = null;
            Answer(d =>
            {
                ListBox targets = (ListBox)d.Controls.Find("targetListBox", true)[0];
                offered = targets.Items.Cast<string>().ToArray();
                targets.SetSelected(0, true);
                Press(d, "OK");
            });
            // button1 opens the dialog that lists existing nodes to link into the edited blend.
            Click("button1");

            // Only the behavior graph is offered; the edited blend itself and the root, its
            // parent, are left out, since linking either would form a cycle.
            Assert.Equal(new[] { "BehaviorGraph" }, offered);
            Assert.Equal("BehaviorGraph", Edited.ChildNodes.Deref(0).Name);
            // The graph is now shared, with the root and the edited blend both as parents.
            Assert.Equal(2, Edited.ChildNodes.Deref(0).ParentNodes.RefCount);
        }

        [Fact]
        public void EditOpensTheChildBlend()
        {
            AddBlends(1);
            SelectRow(0);
            Click("editButton");

            // Edit moves the store's selection to the child, and the title, node list and grid all
            // follow it; the new blend has no children, so the grid is empty.
            Assert.Same(m_root.ChildNodes.Deref(0), hkDataStore.SelectedObject);
            Assert.Equal("Blend 2", Find<hkScratchPadBar>("scratchPadBar").TitleString);
            Assert.Equal("Blend 2", Find<ListBox>("nodeListBox").SelectedItem);
            Assert.Equal(0, Grid.RowCount);
        }

        [Fact]
        public void RemoveDeletesAChildWithOneParent()
        {
            // Rows 0 and 1 hold Blend 2 and Blend 3; removing row 0 leaves Blend 3 alone.
            AddBlends(2);
            SelectRow(0);
            Click("removeButton");

            Assert.Equal(1, m_root.ChildNodes.RefCount);
            Assert.Equal("Blend 3", m_root.ChildNodes.Deref(0).Name);
            // With only one parent the child also leaves the node list, unlike the shared case in
            // hkBlendRulesTests.
            Assert.DoesNotContain("Blend 2", Find<ListBox>("nodeListBox").Items.Cast<string>());
            // MotionWeights shrinks along with the child list, keeping one entry per child.
            Assert.Single(m_root.MotionWeights);
            Assert.Equal("Remove Item From Blend", LastUndo);
        }

        [Fact]
        public void MoveUpAndDownSwapTheRowsAndSyncMaster()
        {
            AddBlends(3);
            // Row 1 is Blend 3; giving it a distinct weight and making it the sync master lets the
            // asserts see both travel with it.
            m_root.MotionWeights[1] = 0.5f;
            m_root.SyncMasterIndex = 1;
            hkDataStore.SelectSingleObject(null, m_root);
            SelectRow(1);
            Click("moveUpButton");

            // Moving row 1 up swaps rows 0 and 1, so Blend 3, its 0.5 weight and the master index
            // all move to 0, and the current cell follows the moved row.
            Assert.Equal("Blend 3", m_root.ChildNodes.Deref(0).Name);
            Assert.Equal(0.5f, m_root.MotionWeights[0]);
            Assert.Equal(0, m_root.SyncMasterIndex);
            Assert.Equal(0, Grid.CurrentCell.RowIndex);

            // Moving the selected row 0 down swaps it back, which returns the master index to 1.
            Click("moveDownButton");
            Assert.Equal("Blend 2", m_root.ChildNodes.Deref(0).Name);
            Assert.Equal(1, m_root.SyncMasterIndex);
        }

        [Fact]
        public void BlendTypeAddWithMotionWeightWarns()
        {
            AddBlends(1);
            bool warned = false;
            // Any dialog counts as the warning here; the test only records that one appeared and
            // then dismisses it.
            Answer(d => { warned = true; Press(d, "OK"); });
            // Index 1 of the blend type combo maps to BLT_ADDITIVE, and the warning does not stop
            // the change from being stored.
            Commit((ComboBox)Grid.GetControl(1, 0), 1);

            Assert.True(warned);
            Assert.Equal(hkBlendTypeEnum.BLT_ADDITIVE, m_root.BlendTypes[0]);
            Assert.Equal("Change Blend Type for Blend Child", LastUndo);
        }

        [Fact]
        public void SyncMasterCheckboxKeepsOneMaster()
        {
            AddBlends(2);
            CheckBox first = (CheckBox)Grid.GetControl(6, 0);
            CheckBox second = (CheckBox)Grid.GetControl(6, 1);
            // Checking the second box after the first clears the first, so at most one row is the
            // master; clearing the master's box sets SyncMasterIndex to -1, meaning none.
            first.Checked = true;
            second.Checked = true;

            Assert.False(first.Checked);
            Assert.Equal(1, m_root.SyncMasterIndex);
            second.Checked = false;
            Assert.Equal(-1, m_root.SyncMasterIndex);
        }

        [Fact]
        public void MotionWeightIsStoredAndWarnsOnAdditiveChild()
        {
            AddBlends(1);
            // The child is made additive before reselecting so the grid is rebuilt with that type,
            // and setting a motion weight on it then brings up the warning.
            m_root.BlendTypes[0] = hkBlendTypeEnum.BLT_ADDITIVE;
            hkDataStore.SelectSingleObject(null, m_root);
            bool warned = false;
            Answer(d => { warned = true; Press(d, "OK"); });
            ((CustomControls.hkSpinnerControl)Grid.GetControl(5, 0)).Value = 0.5m;

            // The spinner's decimal 0.5 is stored as 0.5f, which is exact in a float.
            Assert.Equal(0.5f, m_root.MotionWeights[0]);
            Assert.True(warned);
            Assert.Equal("Change Motion Weight Value on Blend.", LastUndo);
        }

        /// <summary>
        /// Each case names a check box and the hkBlend bool property it is expected to set.
        /// </summary>
        [Theory]
        [InlineData("syncDurationsCheckBox", "SyncDurations")]
        [InlineData("smoothBlendWeightsCheckBox", "SmoothGeneratorWeights")]
        [InlineData("forceDensePoseCheckBox", "ForceDensePose")]
        [InlineData("dontDeactivateChildrenWithZeroWeightsCheckBox", "DontDeactivateChildrenWithZeroWeights")]
        public void FlagCheckboxStoresItsFlag(string checkBox, string flag)
        {
            Find<CheckBox>(checkBox).Checked = true;

            // The property is read by reflection so that one test body serves all four flags.
            Assert.True((bool)typeof(hkBlend).GetProperty(flag).GetValue(m_root, null));
        }

        [Fact]
        public void ParametricBlendingConvertsTheChildren()
        {
            AddBlends(2);
            // Binds child 0's weight to a variable and makes child 1 subtractive, so the
            // conversion has both a binding and a blend type to change.
            Commit((ComboBox)Grid.GetControl(2, 0), 1);
            m_root.BlendTypes[1] = hkBlendTypeEnum.BLT_SUBTRACTIVE;
            // The conversion asks first and Yes lets it proceed; the No case is in
            // hkBlendRulesTests.
            Answer(d => Press(d, "Yes"));
            Find<CheckBox>("paramBlendCheckBox").Checked = true;

            // After conversion the variable binding is replaced by a constant of 1, the
            // subtractive child becomes normalized, and the weight type column loses its combo
            // while the weight spinner stays.
            Assert.True(m_root.FlagParametricBlend);
            Assert.Null(m_root.WeightVariables.GetRef(0));
            Assert.Equal(1f, m_root.WeightConstants[0]);
            Assert.Equal(hkBlendTypeEnum.BLT_NORMALIZED, m_root.BlendTypes[1]);
            Assert.Null(Grid.GetControl(2, 0));
            Assert.IsType<CustomControls.hkSpinnerControl>(Grid.GetControl(3, 0));

            // Turning on cycling enables the min and max group, and the max spinner writes
            // MaxCyclicBlendParameter.
            Find<CheckBox>("cycleCheckBox").Checked = true;
            Assert.True(Find<GroupBox>("minMaxGroupBox").Enabled);
            Find<CustomControls.hkSpinnerControl>("maxWeightSpinner").Value = 0.75m;
            Assert.Equal(0.75f, m_root.MaxCyclicBlendParameter);
        }

        [Fact]
        public void AutoGeneratedSecondWeightShowsAsParametric()
        {
            AddBlends(2);
            // Takes the first float variable in the file that owns the root.
            hkFloatVariable speed = (hkFloatVariable)m_root.ParentFile.Deref(0).Items.OfType<hkFloatVariable>().First();
            // Binding child 0's weight and setting AutoGenerateSecondWeight before reselecting
            // shows how the editor converts that setup when it loads the blend.
            m_root.WeightVariables.SetRef(0, speed.RefEntryPoint);
            m_root.AutoGenerateSecondWeight = true;
            hkDataStore.SelectSingleObject(null, m_root);

            // On load the setup becomes parametric: the variable moves to BlendParameterVariable,
            // the weights become constants 1 and 0, the auto flag is cleared, and the check box
            // shows the new state.
            Assert.True(m_root.FlagParametricBlend);
            Assert.False(m_root.AutoGenerateSecondWeight);
            Assert.Same(speed, m_root.BlendParameterVariable.Deref(0));
            Assert.Equal(new[] { 1f, 0f }, m_root.WeightConstants);
            Assert.Null(m_root.WeightVariables.GetRef(0));
            Assert.True(Find<CheckBox>("paramBlendCheckBox").Checked);
        }

        [Fact]
        public void WeightTypeBindsAVariableOrAConstant()
        {
            AddBlends(1);
            ComboBox weightType = (ComboBox)Grid.GetControl(2, 0);
            CustomControls.hkSpinnerControl weight = (CustomControls.hkSpinnerControl)Grid.GetControl(3, 0);
            // Index 1 binds the weight to a variable, here Speed, and disables the constant
            // spinner; index 0 removes the binding and lets the spinner set a constant.
            Commit(weightType, 1);
            Assert.Equal("Speed", m_root.WeightVariables.Deref(0).Name);
            Assert.False(weight.Enabled);

            Commit(weightType, 0);
            weight.Value = 0.25m;
            Assert.Null(m_root.WeightVariables.GetRef(0));
            Assert.Equal(0.25f, m_root.WeightConstants[0]);

            // The parameter grid's combo works the same way: index 2 binds Direction, and index 0
            // clears the binding so the spinner in column 1 sets BlendParameter.
            CustomControls.hkDataGridView parameter = Find<CustomControls.hkDataGridView>("paramBlendGrid");
            Commit((ComboBox)parameter.GetControl(0, 0), 2);
            Assert.Equal("Direction", m_root.BlendParameterVariable.Deref(0).Name);
            Commit((ComboBox)parameter.GetControl(0, 0), 0);
            ((CustomControls.hkSpinnerControl)parameter.GetControl(1, 0)).Value = 0.5m;
            Assert.Equal(0, m_root.BlendParameterVariable.RefCount);
            Assert.Equal(0.5f, m_root.BlendParameter);
        }

        [Fact]
        public void BoneWeightsDialogStoresFlagAndWeights()
        {
            AddBlends(1);
            // The bone weights dialog is answered by checking its custom flag and adding one
            // weight row before OK.
            Answer(d =>
            {
                ((CheckBox)d.Controls.Find("useCustomCheckBox", true)[0]).Checked = true;
                ((DataGridView)d.Controls.Find("weightsGrid", true)[0]).Rows.Add("0.5");
                Press(d, "OK");
            });
            ((Button)Grid.GetControl(4, 0)).PerformClick();

            // Both values land in the per-child lists at index 0, with the text 0.5 parsed as
            // 0.5f.
            Assert.True(m_root.UseCustomBoneWeights[0]);
            Assert.Equal(new[] { 0.5f }, m_root.CustomBoneWeights[0]);
        }

        [Fact]
        public void DraggedNodeIsAppendedAndCircularOneRefused()
        {
            // The root holds Blend 2 at row 0 and the behavior graph at row 1, and Blend 2 is then
            // opened as the drop target.
            AddBlends(1);
            Click("addBehaviorButton");
            SelectRow(0);
            Click("editButton");

            // Dragging the root onto its own child would form a cycle, so DragOver reports None,
            // and a drop made anyway adds nothing.
            Assert.Equal(DragDropEffects.None, Drag("OnDragOver", m_root));
            Drag("OnDragDrop", m_root);
            Assert.Equal(0, Edited.ChildNodes.RefCount);

            // The behavior graph has no such link, so it gets Link and is appended as the edited
            // blend's first child.
            Assert.Equal(DragDropEffects.Link, Drag("OnDragOver", m_root.ChildNodes.Deref(1)));
            Drag("OnDragDrop", m_root.ChildNodes.Deref(1));
            Assert.Equal("BehaviorGraph", Edited.ChildNodes.Deref(0).Name);
            Assert.Equal(1, Grid.RowCount);
        }

        [Fact]
        public void RecordingDisablesWeightTypeCombos()
        {
            AddBlends(1);
            CheckBox record = Find<CheckBox>("recordCheckBox");
            // While recording, the weight type combos are disabled, including those in rows added
            // afterwards, and they are enabled again when recording stops.
            record.Checked = true;
            Assert.False(Grid.GetControl(2, 0).Enabled);

            AddBlends(1);
            Assert.False(Grid.GetControl(2, 1).Enabled);

            record.Checked = false;
            Assert.True(Grid.GetControl(2, 0).Enabled);
        }

        /// <summary>
        /// Wraps the node under its type's full name, allows only Link and calls the grid's
        /// protected handler by name; the handler's decision is read back from Effect, which starts
        /// at None.
        /// </summary>
        private DragDropEffects Drag(string method, hkBaseNode node)
        {
            DragEventArgs e = new DragEventArgs(new DataObject(typeof(hkBaseNode).FullName, node), 0, 0, 0, DragDropEffects.Link, DragDropEffects.None);
            Raise(Grid, method, e);
            return e.Effect;
        }
    }
}
