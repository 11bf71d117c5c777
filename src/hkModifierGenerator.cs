/*
 * A node kind that adds nothing to the base node.
 */
namespace LanroRen
{
    public class hkModifierGenerator : hkBaseNode
    {
    }
}
