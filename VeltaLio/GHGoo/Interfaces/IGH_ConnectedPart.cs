namespace VeltaLio.GHGoo.Interfaces
{
    /// <summary>
    /// Marks a goo whose wrapped object is a part of a connection: a plate or a connected member.
    /// </summary>
    public interface IGH_ConnectedPart
    {
    }
}
