namespace VeltaLio.GHGoo.Interfaces
{
    /// <summary>
    /// Marks a goo whose wrapped object can cut other parts.
    /// </summary>
    public interface IGH_CuttingObject
    {
    }
}
