using Rhino;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// Converts between the model units of the active Rhino document and the metres of the open model.
    /// </summary>
    public class RhinoUnitHelper
    {
        private static RhinoUnitHelper _instance;

        public static RhinoUnitHelper Instance => _instance ??= new RhinoUnitHelper();

        private RhinoUnitHelper()
        {
        }

        /// <summary>
        /// Metres per model unit, read from the document on each call so a change of units applies.
        /// </summary>
        private static double MetresPerUnit => RhinoMath.UnitScale(RhinoDoc.ActiveDoc.ModelUnitSystem, UnitSystem.Meters);

        public Point3d ConvertFromSI(Point3d point)
        {
            return new Point3d(point.X / MetresPerUnit, point.Y / MetresPerUnit, point.Z / MetresPerUnit);
        }

        public Point3d ConvertToSI(Point3d point)
        {
            return new Point3d(point.X * MetresPerUnit, point.Y * MetresPerUnit, point.Z * MetresPerUnit);
        }

        public PolyCurve ConvertFromSI(PolyCurve curve)
        {
            return Scale(curve, 1 / MetresPerUnit);
        }

        public PolyCurve ConvertToSI(PolyCurve curve)
        {
            return Scale(curve, MetresPerUnit);
        }

        /// <summary>
        /// A scaled copy; the given curve is left as it is.
        /// </summary>
        private static PolyCurve Scale(PolyCurve curve, double factor)
        {
            Transform scale = Transform.Identity;
            scale[0, 0] = scale[1, 1] = scale[2, 2] = factor;
            PolyCurve copy = curve.DuplicatePolyCurve();
            copy.Transform(scale);
            return copy;
        }
    }
}
