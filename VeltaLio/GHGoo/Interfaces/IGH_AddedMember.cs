using PrideZa.IOM2Rhino.Interfaces;

namespace VeltaLio.GHGoo.Interfaces
{
    /// <summary>
    /// A goo wrapping a member added to a connection.
    /// </summary>
    public interface IGH_AddedMember
    {
        IAddedMember GetValue();
    }
}
