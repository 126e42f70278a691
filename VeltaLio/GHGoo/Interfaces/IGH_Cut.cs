namespace VeltaLio.GHGoo.Interfaces
{
    /// <summary>
    /// Marks a goo wrapping a cut.
    /// </summary>
    public interface IGH_Cut
    {
    }
}
