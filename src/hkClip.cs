/*
 * Base node that implements hkIGeneratorCLI and stores an animation name.
 */
namespace LanroRen
{
    public class hkClip : hkBaseNode, hkIGeneratorCLI
    {
        public string AnimationName { get; set; }
    }
}
