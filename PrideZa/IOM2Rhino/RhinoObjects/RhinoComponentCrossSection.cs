/*
 * Combines several sections into one section drawn in a shared base plane. Outlines are rebuilt on
 * each read: each component's curves are moved from that component's plane to the base plane, then
 * shifted by its positioning vector. SetIomObject reuses that geometry and turns it into 2D
 * polylines in base plane coordinates, one region per component. Each component's material becomes
 * the region's material reference.
 */
using System.Collections.Generic;
using System.Linq;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Geometry2D;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
    /// <summary>
    /// A section made of several sections, each moved from its own plane to the base plane and then
    /// by its position vector; written to the model as one region of material per component, in
    /// base plane coordinates.
    /// </summary>
    public class RhinoComponentCrossSection : RhinoCrossSection
    {
        private readonly Plane _basePlane;

        public List<RhinoCrossSectionComponent> Components { get; }

        public RhinoComponentCrossSection(Plane basePlane, List<RhinoCrossSectionComponent> components, RhinoMaterial material, string name) : base(name, material)
        {
            // The wrapped object is made here because the name-only base constructor leaves it
            // unset. Its id is copied in only when SetIomObject runs.
            _iomObject = new CrossSectionComponent();
            _basePlane = basePlane;
            Components = components;
        }

        public override Plane Plane => _basePlane;

        public override List<PolyCurve> Outlines => Components.SelectMany(GetOutlines).ToList();

        private List<PolyCurve> GetOutlines(RhinoCrossSectionComponent component)
        {
            Transform toBase = Transform.PlaneToPlane(component.CrossSection.Plane, _basePlane);
            return component.CrossSection.Outlines.ConvertAll(x =>
            {
                // Transform and Translate change each curve in place, and the same curve is
                // returned.
                x.Transform(toBase);
                x.Translate(component.Positioning.Vector);
                return x;
            });
        }

        /// <summary>
        /// A component's first outline bounds its region, the others are openings in it.
        /// </summary>
        internal override void SetIomObject()
        {
            CrossSectionComponent crossSection = (CrossSectionComponent)_iomObject;
            crossSection.Id = Id;
            crossSection.Name = Name;
            crossSection.Components = Components.ConvertAll(x =>
            {
                // These are built from GetOutlines, so the exported regions match the baked
                // curves.
                List<PolyLine2D> outlines = GetOutlines(x).ConvertAll(ToPolyLine);
                return new CssComponent()
                {
                    Material = new ReferenceElement(x.CrossSection.Material.IomObject),
                    Phase = x.Phase,
                    Geometry = new Region2D() { Outline = outlines.FirstOrDefault(), Openings = outlines.Skip(1).ToList() }
                };
            });
        }

        private PolyLine2D ToPolyLine(PolyCurve outline)
        {
            // Only the start point and each segment's end point are kept, so a curved segment
            // becomes a straight chord. For example, a closed rectangle of 4 segments gives a
            // start point and 4 end points, and the last end point equals the start.
            PolyLine2D polyline = new PolyLine2D() { StartPoint = ToPoint(outline.PointAtStart) };
            for (int i = 0; i < outline.SegmentCount; i++)
            {
                polyline.Segments.Add(new LineSegment2D() { EndPoint = ToPoint(outline.SegmentCurve(i).PointAtEnd) });
            }
            return polyline;
        }

        private Point2D ToPoint(Point3d point)
        {
            // The point is projected onto the base plane, and its coordinates along the plane's X
            // and Y axes are kept. For example, with the base plane at (0,0,5) aligned to world
            // XY, the point (2,3,5) gives (2,3).
            _basePlane.ClosestParameter(point, out double x, out double y);
            return new Point2D() { X = x, Y = y };
        }
    }
}
