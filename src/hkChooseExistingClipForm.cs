namespace LanroRen
{
    public static class hkChooseExistingClipForm
    {
        /// <summary>
        /// A clip of the blend's file that the user chooses, or null on Cancel. The string is not
        /// read.
        /// </summary>
        public static hkClip DoChooseExistingClip(string unused, hkBlend blend)
        {
            hkRefFile file = blend.ParentFile.QuickDeref(0);
            using (hkSelectObjectsForm form = new hkSelectObjectsForm("Select Clip", false, false, true, hkClassEnum.hkBaseNode, file))
            {
                hkSelectObjectsForm.AppendList(form.TargetList, file.LooselyEnumItems(typeof(hkClip), "", 1, -1));
                if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK || form.NewSelectionTargets.Count == 0)
                    return null;
                return form.NewSelectionTargets[0].OwnerObj as hkClip;
            }
        }
    }
}
