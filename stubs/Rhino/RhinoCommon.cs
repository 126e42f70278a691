// Stand-in for RhinoCommon outside Rhino.Geometry (the CAD host's document, display and application): only the members this plug-in calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino
{
    /// <summary>A model document; its object table is an in-memory list.</summary>
    public class RhinoDoc
    {
        private static RhinoDoc activeDoc;

        /// <summary>The document the host works in; one per process here.</summary>
        public static RhinoDoc ActiveDoc => activeDoc ??= new RhinoDoc();

        /// <summary>The length unit of the model; the stand-in's document works in metres.</summary>
        public UnitSystem ModelUnitSystem { get; set; } = UnitSystem.Meters;

        public ObjectTable Objects { get; } = new ObjectTable();
    }

    public enum UnitSystem { Millimeters, Centimeters, Meters }

    public static class RhinoMath
    {
        /// <summary>The factor that converts a length in one unit system to another.</summary>
        public static double UnitScale(UnitSystem from, UnitSystem to) => Metres(from) / Metres(to);

        private static double Metres(UnitSystem unit) => unit == UnitSystem.Millimeters ? 0.001 : unit == UnitSystem.Centimeters ? 0.01 : 1.0;
    }
}

namespace Rhino.DocObjects
{
    /// <summary>The attributes (layer, colour, name) an object is added with.</summary>
    public class ObjectAttributes { }

    /// <summary>The objects of a document: geometry with its attributes, each under a new id.</summary>
    public class ObjectTable
    {
        private readonly List<(Guid Id, GeometryBase Geometry, ObjectAttributes Attributes)> objects = new List<(Guid, GeometryBase, ObjectAttributes)>();

        public int Count => objects.Count;

        public Guid AddCurve(Curve curve, ObjectAttributes attributes) => Add(curve, attributes);

        public Guid AddBrep(Brep brep, ObjectAttributes attributes) => Add(brep, attributes);

        private Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            if (geometry == null)
                return Guid.Empty;
            var id = Guid.NewGuid();
            objects.Add((id, geometry.Duplicate(), attributes));
            return id;
        }
    }
}

namespace Rhino.Display
{
    public enum PointStyle { Simple, ControlPoint, ActivePoint, X }

    public class DisplayMaterial
    {
        public Color Diffuse { get; set; } = Color.White;
    }

    /// <summary>Draws into a viewport; there is no viewport here, so drawing does nothing.</summary>
    public class DisplayPipeline
    {
        public void DrawPoints(IEnumerable<Point3d> points, PointStyle style, int radius, Color color) { }
        public void DrawPoint(Point3d point, PointStyle style, int radius, Color color) { }
        public void DrawCurve(Curve curve, Color color) { }
        public void DrawBrepWires(Brep brep, Color color) { }
        public void DrawBrepShaded(Brep brep, DisplayMaterial material) { }
    }
}

// Namespaces the plug-in imports without using a type from them.
namespace Rhino.UI { public static class UiNamespace { } }
namespace Rhino.Input { public static class InputNamespace { } }
namespace Rhino.Input.Custom { public static class CustomInputNamespace { } }
namespace Rhino.Commands { public static class CommandsNamespace { } }
namespace Rhino.Runtime { public static class RuntimeNamespace { } }
