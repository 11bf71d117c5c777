/*
 * One-value enum passed to hkSelectObjectsForm when choosing a clip.
 */
namespace LanroRen
{
    public enum hkClassEnum
    {
        hkBaseNode
    }
}
