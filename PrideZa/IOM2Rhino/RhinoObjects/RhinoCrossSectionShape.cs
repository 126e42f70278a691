using System.Collections.Generic;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
    /// <summary>
    /// The shape of a cross-section, drawn in the world XY plane around the origin; a shape that
    /// cannot be drawn has no outlines.
    /// </summary>
    public abstract class RhinoCrossSectionShape
    {
        public virtual List<PolyCurve> Outlines => new List<PolyCurve>();

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
