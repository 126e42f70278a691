namespace PrideZa.IOM2Rhino.Interfaces
{
    /// <summary>
    /// A member added in the connection only, not taken from the model.
    /// </summary>
    public interface IAddedMember
    {
        bool IsAddedMember { get; }
    }
}
