namespace VeltaLio.GHGoo.Interfaces
{
    /// <summary>
    /// A goo wrapping an open model object with an id, a name and a unique id.
    /// </summary>
    public interface IGH_IdeaOpenObject
    {
        int Id { get; }

        string Name { get; }

        string UId { get; }
    }
}
