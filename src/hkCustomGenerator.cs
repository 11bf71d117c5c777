/*
 * Node type that adds no members to the base node.
 */
namespace LanroRen
{
    public class hkCustomGenerator : hkBaseNode
    {
    }
}
