using System.Windows.Forms;

namespace LanroRen
{
    public static class hkNameEditHelper
    {
        /// <summary>
        /// Shows the name of ref i's owner in the cell, or that the kind is missing.
        /// </summary>
        public static void ShowTargetNameInCell<T>(DataGridViewCell cell, hkRefMakerList<T> list, int i, string kind) where T : class
        {
            if (list.RefMissing(i))
                cell.Value = "<missing " + kind + ">";
            else
                cell.Value = hkRefFile.ItemName(list.GetRef(i).OwnerObj);
        }
    }
}
