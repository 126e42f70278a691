using IdeaRS.OpenModel;

namespace PrideZa.IOM2Rhino.Interfaces
{
    /// <summary>
    /// A load case or a load combination, as an item of a combination refers to it.
    /// </summary>
    public interface ILoading
    {
        ReferenceElement ReferenceElement { get; }
    }
}
