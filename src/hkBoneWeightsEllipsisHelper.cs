using System.Collections.Generic;
using System.Windows.Forms;

namespace LanroRen
{
    public static class hkBoneWeightsEllipsisHelper
    {
        /// <summary>
        /// Puts a "..." button in the cell that opens the bone weights dialog for child i; OK
        /// stores the flag and the weights in one undo group, Cancel stores nothing.
        /// </summary>
        public static void HookEmUp(CustomControls.hkDataGridView grid, int row, int col, hkBlend blend, int i)
        {
            Button button = new Button();
            button.Text = "...";
            button.Click += delegate
            {
                using (hkBoneWeightsForm form = new hkBoneWeightsForm(blend.UseCustomBoneWeights[i], blend.CustomBoneWeights[i]))
                {
                    if (form.ShowDialog() != DialogResult.OK)
                        return;
                    hkUndoSystem.BeginGroup("Change Bone Weights on Blend Child");
                    blend.UseCustomBoneWeights[i] = form.UseCustomBoneWeights;
                    blend.CustomBoneWeights[i] = form.BoneWeights;
                    hkUndoSystem.EndGroup("Change Bone Weights on Blend Child");
                }
            };
            grid.AddControl(button, col, row);
        }
    }
}
