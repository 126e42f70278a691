using System;
using System.Collections.Generic;
using System.Linq;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Parameters;
using PrideZa.IOM2Rhino.Factories;
using PrideZa.IOM2Rhino.Libraries;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
    /// <summary>
    /// A shape known by its name. Found in the section database, or given by a model section, it
    /// has the shape family and dimensions; I sections (D, B, tw, tf), rectangular hollow (D, B, t)
    /// and circular hollow sections (D, t) are drawn. A name alone has neither, and the
    /// application resolves it by name.
    /// </summary>
    public class RhinoCrossSectionShapeByName : RhinoCrossSectionShape
    {
        /// <summary>
        /// Number of sides of the polygons that draw a circle.
        /// </summary>
        private const int CircleSegments = 36;

        public string Name { get; }

        public CrossSectionType CrossSectionType { get; } = CrossSectionFactory.XsecType.Unknown;

        public List<ParameterDouble> Parameters { get; } = new List<ParameterDouble>();

        public RhinoCrossSectionShapeByName(string name)
        {
            Name = name;
        }

        public RhinoCrossSectionShapeByName(DatabaseShape shape)
        {
            Name = shape.Name;
            CrossSectionType = shape.CrossSectionType;
            Parameters = shape.Parameters;
        }

        public RhinoCrossSectionShapeByName(CrossSectionParameter crossSection)
        {
            Name = crossSection.Name;
            CrossSectionType = crossSection.CrossSectionType;
            Parameters = crossSection.Parameters;
        }

        /// <summary>
        /// Outer outline first; hollow sections add the inner one. A section missing a dimension
        /// its family needs is not drawn.
        /// </summary>
        public override List<PolyCurve> Outlines
        {
            get
            {
                Dictionary<string, double> p = Parameters.GroupBy(x => x.Name).ToDictionary(x => x.Key, x => x.First().Value);
                bool has(params string[] names) => names.All(p.ContainsKey);
                switch (CrossSectionType)
                {
                    case CrossSectionType.RolledI when has("D", "B", "tw", "tf"):
                        double d = p["D"] / 2, b = p["B"] / 2, w = p["tw"] / 2, f = p["tf"];
                        return new List<PolyCurve>
                        {
                            Closed(new[] { (-b, -d), (b, -d), (b, -d + f), (w, -d + f), (w, d - f), (b, d - f), (b, d), (-b, d), (-b, d - f), (-w, d - f), (-w, -d + f), (-b, -d + f) })
                        };
                    case CrossSectionType.RolledRectangularHollow when has("D", "B", "t"):
                        return new List<PolyCurve> { Rectangle(p["B"], p["D"]), Rectangle(p["B"] - 2 * p["t"], p["D"] - 2 * p["t"]) };
                    case CrossSectionType.RolledTube when has("D", "t"):
                        return new List<PolyCurve> { Circle(p["D"] / 2), Circle(p["D"] / 2 - p["t"]) };
                    default:
                        return new List<PolyCurve>();
                }
            }
        }

        private static PolyCurve Rectangle(double width, double height)
        {
            return Closed(new[] { (-width / 2, -height / 2), (width / 2, -height / 2), (width / 2, height / 2), (-width / 2, height / 2) });
        }

        private static PolyCurve Circle(double radius)
        {
            return Closed(Enumerable.Range(0, CircleSegments)
                .Select(i => (radius * Math.Cos(2 * Math.PI * i / CircleSegments), radius * Math.Sin(2 * Math.PI * i / CircleSegments))).ToArray());
        }

        /// <summary>
        /// The closed polygon through the corners (x, y) in the world XY plane.
        /// </summary>
        private static PolyCurve Closed((double X, double Y)[] corners)
        {
            PolyCurve outline = new PolyCurve();
            for (int i = 0; i < corners.Length; i++)
            {
                (double X, double Y) next = corners[(i + 1) % corners.Length];
                outline.Append(new LineCurve(new Point3d(corners[i].X, corners[i].Y, 0), new Point3d(next.X, next.Y, 0)));
            }
            return outline;
        }

        public override string ToString()
        {
            return $"{GetType().Name} ({Name})";
        }
    }
}
