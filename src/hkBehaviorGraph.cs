/*
 * Base node that implements hkIGeneratorCLI and adds no members.
 */
namespace LanroRen
{
    public class hkBehaviorGraph : hkBaseNode, hkIGeneratorCLI
    {
    }
}
