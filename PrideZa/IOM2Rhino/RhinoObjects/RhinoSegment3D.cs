using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Geometry3D;
using PrideZa.IOM2Rhino.Factories;
using PrideZa.IOM2Rhino.OpenModelRS;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
    /// <summary>
    /// The straight segment of an element between two model points, with its local coordinate
    /// system: X along the segment and Z towards the LCS vector (world Z when none is given, world X
    /// for a vertical segment).
    /// </summary>
    public class RhinoSegment3D : OpenModelObject<Segment3D>
    {
        internal RhinoPoint StartPoint { get; set; }

        internal RhinoPoint EndPoint { get; set; }

        private readonly Vector3d _lcsDirection;

        /// <summary>
        /// The end points are taken from the point storage by id; a segment without a local
        /// coordinate system takes the default one.
        /// </summary>
        public RhinoSegment3D(LineSegment3D iomSegment, OpenModel model, PointStorage points) : base(iomSegment, "")
        {
            StartPoint = points.GetById(iomSegment.StartPoint.Id);
            EndPoint = points.GetById(iomSegment.EndPoint.Id);
            _lcsDirection = iomSegment.LocalCoordinateSystem?.VecZ == null ? Vector3d.Unset : Convert.ToRhino(iomSegment.LocalCoordinateSystem.VecZ);
        }

        public RhinoSegment3D(LineCurve centreLine, Vector3d lcsDirection) : base("", 0)
        {
            _iomObject = new LineSegment3D();
            StartPoint = new RhinoPoint(centreLine.PointAtStart);
            EndPoint = new RhinoPoint(centreLine.PointAtEnd);
            _lcsDirection = lcsDirection;
        }

        public LineCurve Centreline => new LineCurve(StartPoint.Location, EndPoint.Location);

        /// <summary>
        /// Origin at the start point; an LCS vector along the segment gives the default system.
        /// </summary>
        public Plane CoordinateSystem
        {
            get
            {
                Vector3d x = EndPoint.Location - StartPoint.Location;
                x.Unitize();
                Vector3d z = _lcsDirection.IsValid ? _lcsDirection : Vector3d.ZAxis;
                if (Vector3d.CrossProduct(z, x).Length < 1e-9)
                {
                    z = _lcsDirection.IsValid && Vector3d.CrossProduct(Vector3d.ZAxis, x).Length > 1e-9 ? Vector3d.ZAxis : Vector3d.XAxis;
                }
                return new Plane(StartPoint.Location, x, Vector3d.CrossProduct(z, x));
            }
        }

        internal override void SetIomObject()
        {
            Plane lcs = CoordinateSystem;
            _iomObject.Id = Id;
            _iomObject.StartPoint = new ReferenceElement(StartPoint.IomObject);
            _iomObject.EndPoint = new ReferenceElement(EndPoint.IomObject);
            _iomObject.LocalCoordinateSystem = new CoordSystem()
            {
                VecX = lcs.XAxis.FromRhino(),
                VecY = lcs.YAxis.FromRhino(),
                VecZ = lcs.ZAxis.FromRhino()
            };
        }

        public override string DefaultPrefix()
        {
            return "Segment";
        }
    }
}
