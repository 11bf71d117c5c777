namespace LanroRen
{
    /// <summary>
    /// Marks the nodes that generate a pose and so may be children of a blend.
    /// </summary>
    public interface hkIGeneratorCLI
    {
    }
}
