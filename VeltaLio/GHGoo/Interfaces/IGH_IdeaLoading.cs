namespace VeltaLio.GHGoo.Interfaces
{
    /// <summary>
    /// Marks a goo wrapping a loading: a load case, a load combination or a combination item.
    /// </summary>
    public interface IGH_IdeaLoading
    {
    }
}
