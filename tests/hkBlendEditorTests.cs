using System.Windows.Forms;
using Xunit;

namespace LanroRen.Tests
{
    public class hkBlendEditorTests : hkEditorFixture
    {
        [Fact]
        public void BlendTypeAddWithMotionWeightWarns()
        {
            AddBlends(1);
            bool warned = false;
            Answer(d => { warned = true; Press(d, "OK"); });
            Commit((ComboBox)Grid.GetControl(1, 0), 1);
            Assert.True(warned);
            Assert.Equal(hkBlendTypeEnum.BLT_ADDITIVE, m_root.BlendTypes[0]);
            Assert.Equal("Change Blend Type for Blend Child", LastUndo);
        }
    }
}
