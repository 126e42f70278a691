using PrideZa.IOM2Rhino.Interfaces;

namespace VeltaLio.GHGoo.Interfaces
{
    /// <summary>
    /// A goo wrapping a negative volume (an opening cut out of other parts).
    /// </summary>
    public interface IGH_NegativeVolume
    {
        INegativeVolume GetValue();
    }
}
