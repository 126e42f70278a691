using IdeaRS.OpenModel.Geometry3D;
using PrideZa.IOM2Rhino.OpenModelRS;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
    /// <summary>
    /// A point of the model, such as a member end or the node of a connection point.
    /// </summary>
    public class RhinoPoint : OpenModelObject<Point3D>
    {
        public Point3d Location { get; set; }

        public RhinoPoint(Point3D point) : base(point, point.Name)
        {
            Location = Convert.ToRhino(point);
        }

        public RhinoPoint(Point3d location) : base("", 0)
        {
            _iomObject = new Point3D();
            Location = location;
        }

        internal override void SetIomObject()
        {
            _iomObject.Id = Id;
            _iomObject.Name = Name;
            _iomObject.X = Location.X;
            _iomObject.Y = Location.Y;
            _iomObject.Z = Location.Z;
        }

        public override string DefaultPrefix()
        {
            return "Point";
        }
    }
}
