using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
    /// <summary>
    /// Where a component sits in a component section: moved by Vector from the base plane.
    /// </summary>
    public class RhinoComponentPositioning
    {
        public Vector3d Vector { get; set; } = Vector3d.Zero;
    }
}
