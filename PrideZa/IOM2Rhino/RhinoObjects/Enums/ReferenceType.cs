namespace PrideZa.IOM2Rhino.RhinoObjects.Enums
{
    /// <summary>
    /// What the identifier of a reference element is: the object's id, name or uid, or the name of
    /// an object of the model itself (Top), such as a load case.
    /// </summary>
    public enum ReferenceType
    {
        Id = 0,
        Name = 1,
        Uid = 2,
        Top = 3,
    }
}
