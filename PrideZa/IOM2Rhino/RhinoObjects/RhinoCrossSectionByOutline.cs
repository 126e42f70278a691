using System.Collections.Generic;
using System.Linq;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Geometry2D;
using PrideZa.IOM2Rhino.Factories;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
    /// <summary>
    /// A section read from the model as regions of material (a component section); it keeps the
    /// model's section and draws the outlines and openings of its regions. It is never mirrored.
    /// </summary>
    public class RhinoCrossSectionByOutline : RhinoCrossSection
    {
        private readonly List<PolyCurve> _outlines;

        public bool MirrorY => false;

        public bool MirrorZ => false;

        public bool Principle => false;

        /// <summary>
        /// The material is that of the first component.
        /// </summary>
        internal RhinoCrossSectionByOutline(CrossSectionComponent crossSection, SimpleStorage<RhinoMaterial> materials)
            : base(crossSection, materials.GetById(crossSection.Components.FirstOrDefault()?.Material?.Id ?? 0))
        {
            _outlines = crossSection.Components
                .SelectMany(x => new[] { x.Geometry.Outline }.Concat(x.Geometry.Openings))
                .Select(ToRhino).ToList();
        }

        public override List<PolyCurve> Outlines => _outlines.ConvertAll(x => x.DuplicatePolyCurve());

        private static PolyCurve ToRhino(PolyLine2D polyline)
        {
            PolyCurve outline = new PolyCurve();
            Point2D start = polyline.StartPoint;
            foreach (Segment2D segment in polyline.Segments)
            {
                outline.Append(new LineCurve(new Point3d(start.X, start.Y, 0), new Point3d(segment.EndPoint.X, segment.EndPoint.Y, 0)));
                start = segment.EndPoint;
            }
            return outline;
        }
    }
}
