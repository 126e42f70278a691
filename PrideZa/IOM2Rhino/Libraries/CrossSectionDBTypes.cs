namespace PrideZa.IOM2Rhino.Libraries
{
    /// <summary>
    /// Kinds of section in the cross-section database; each holds groups such as IPE or HEA.
    /// </summary>
    public enum CrossSectionDBTypes
    {
        I = 0,
        RHS = 1,
        CHS = 2,
    }
}
