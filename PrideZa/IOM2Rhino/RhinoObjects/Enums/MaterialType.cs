namespace PrideZa.IOM2Rhino.RhinoObjects.Enums
{
    /// <summary>
    /// Kind of a material, one per material list of the open model. The connection components name
    /// the same kinds Weld, Bolt and Ms*.
    /// </summary>
    public enum MaterialType
    {
        Concrete = 0,
        Steel = 1,
        Reinforcement = 2,
        Welding = 3,
        BoltGrade = 4,
        MsConcrete = Concrete,
        MsSteel = Steel,
        Weld = Welding,
        MsWelding = Welding,
        Bolt = BoltGrade,
        MsBolt = BoltGrade,
    }
}
