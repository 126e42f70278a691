namespace PrideZa.IOM2Rhino.Interfaces
{
    /// <summary>
    /// Marks a part that subtracts material from the parts it overlaps.
    /// </summary>
    public interface INegativeVolume
    {
    }
}
