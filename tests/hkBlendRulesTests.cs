/*
 * Checks the rules beneath the editor's actions, either by calling hkBlend and hkUndoSystem
 * directly or by driving the window into edge cases: index bookkeeping when a child is deleted,
 * shared children, when the delete key acts, refused blend types, declined or cancelled dialogs,
 * and nesting of undo groups. It uses the same fixture window and helpers as hkBlendEditorTests.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LanroRen.Tests
{
    /// <summary>
    /// The rules and error paths that the editor's jobs rest on.
    /// </summary>
    public class hkBlendRulesTests : hkEditorFixture
    {
        [Fact]
        public void ChildIndexToDeleteKeepsListsAlignedAndSyncMasterOnItsChild()
        {
            AddBlends(3);
            m_root.SyncMasterIndex = 2;
            // Three children sit at indices 0 to 2 with the master on 2; deleting index 0 shifts
            // the master to 1 and trims the parallel per-child lists to two, and deleting the
            // master's own index 1 then sets it to -1.
            m_root.ChildIndexToDelete(0);
            Assert.Equal(1, m_root.SyncMasterIndex);
            Assert.Equal(2, m_root.WeightVariables.RefCount);
            Assert.Equal(2, m_root.BlendTypes.Count);

            m_root.ChildIndexToDelete(1);
            Assert.Equal(-1, m_root.SyncMasterIndex);
        }

        [Fact]
        public void RemovingAChildWithTwoParentsOnlyDetachesIt()
        {
            AddBlends(2);
            hkBaseNode shared = m_root.ChildNodes.Deref(0);
            ((hkBlend)m_root.ChildNodes.Deref(1)).AddNodeToBlend(shared);
            SelectRow(0);
            Click("removeButton");

            // Removal only detaches it from the root, so one parent remains and the node stays
            // among the file's items.
            Assert.Equal(1, m_root.ChildNodes.RefCount);
            Assert.Equal(1, shared.ParentNodes.RefCount);
            Assert.Contains(shared, m_root.ParentFile.Deref(0).Items);
        }

        [Fact]
        public void DeleteKeyRemovesOnlyWhileTheGridHasFocus()
        {
            AddBlends(2);
            SelectRow(0);
            m_form.Activate();
            // With focus on another control, or on the text box inside a grid spinner, Delete and
            // Back do nothing; only when the grid itself has focus does Back remove the row and
            // mark the key handled.
            Find<CheckBox>("syncDurationsCheckBox").Focus();
            Raise(m_form, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            Assert.Equal(2, m_root.ChildNodes.RefCount);

            Grid.GetControl(3, 0).Controls.OfType<TextBox>().First().Focus();
            Raise(m_form, "OnKeyDown", new KeyEventArgs(Keys.Back));
            Assert.Equal(2, m_root.ChildNodes.RefCount);

            Grid.Focus();
            KeyEventArgs e = new KeyEventArgs(Keys.Back);
            Raise(m_form, "OnKeyDown", e);
            Assert.Equal(1, m_root.ChildNodes.RefCount);
            Assert.True(e.Handled);
        }

        [Fact]
        public void SubtractIsRefusedOnAParametricBlend()
        {
            AddBlends(1);
            Find<CheckBox>("paramBlendCheckBox").Checked = true;
            ComboBox blendType = (ComboBox)Grid.GetControl(1, 0);
            Answer(d => Press(d, "OK"));
            // Index 2 is the subtract type; on a parametric blend it is refused after a message,
            // and both the model and the combo stay at normalized, index 0.
            Commit(blendType, 2);

            Assert.Equal(hkBlendTypeEnum.BLT_NORMALIZED, m_root.BlendTypes[0]);
            Assert.Equal(0, blendType.SelectedIndex);
        }

        [Fact]
        public void NoToTheParametricPromptLeavesTheBlend()
        {
            AddBlends(1);
            Commit((ComboBox)Grid.GetControl(2, 0), 1);
            // The undo count taken before the prompt shows that answering No adds no step, while
            // the check box and the variable binding stay as they were.
            int steps = hkUndoSystem.History.Count;
            Answer(d => Press(d, "No"));
            CheckBox parametric = Find<CheckBox>("paramBlendCheckBox");
            parametric.Checked = true;

            Assert.False(parametric.Checked);
            Assert.False(m_root.FlagParametricBlend);
            Assert.Equal("Speed", m_root.WeightVariables.Deref(0).Name);
            Assert.Equal(steps, hkUndoSystem.History.Count);
        }

        [Fact]
        public void CancelledAddClipNodesLeavesAnEmptyBlend()
        {
            // Cancel on the animation dialog adds no clips.
            Answer(d => Press(d, "Cancel"));
            Click("addClipButton");

            Assert.Equal(0, m_root.ChildNodes.RefCount);
            Assert.Equal(0, Grid.RowCount);
        }

        [Fact]
        public void UndoGroupsNestAndDisabledOnesRecordNothing()
        {
            // Nested groups record only the outermost name, and groups begun while undo is
            // disabled record nothing, so the single entry Outer follows the starting count.
            int steps = hkUndoSystem.History.Count;
            hkUndoSystem.BeginGroup("Outer");
            hkUndoSystem.BeginGroup("Inner");
            hkUndoSystem.EndGroup("Inner");
            hkUndoSystem.EndGroup("Outer");
            hkUndoSystem.Disable();
            hkUndoSystem.BeginGroup("Hidden");
            hkUndoSystem.EndGroup("Hidden");
            hkUndoSystem.Enable();

            Assert.Equal(new[] { "Outer" }, hkUndoSystem.History.Skip(steps));
        }
    }
}
