using System.Linq;
using PrideZa.IOM2Rhino.RhinoObjects;

namespace PrideZa.IOM2Rhino.Factories
{
    /// <summary>
    /// Points; a point at the location of a stored point is that point, so members meeting at a
    /// node share it.
    /// </summary>
    public class PointStorage : SimpleStorage<RhinoPoint>
    {
        private const double Tolerance = 1e-6;

        public PointStorage(RhinoModel owner) : base(owner)
        {
        }

        public PointStorage(RhinoModel owner, PointStorage copyFrom) : base(owner, copyFrom)
        {
        }

        protected override RhinoPoint Find(RhinoPoint item)
        {
            return base.Find(item) ?? Values.FirstOrDefault(x => x.Location.DistanceTo(item.Location) < Tolerance);
        }
    }
}
