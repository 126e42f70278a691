/*
 * Wraps a RhinoBoltGrid as Grasshopper geometry so its bolt positions can be previewed and
 * measured for bounds. The constructors copy the points into Positions, and the bounding boxes and
 * both draw methods read that list rather than the grid. The grid itself can be written out as XML
 * or JSON, and its Id, Name and Guid are exposed for lookups.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;
using IdeaRS.OpenModel.Model;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace VeltaLio.GHGoo
{
    public class GH_IdeaBoltGrid : GH_GeometricGoo<RhinoBoltGrid>,
        IGH_PreviewData,
        IGH_XmlOutputObject,
        IGH_IdeaOpenObject
    {
        #region Fields
        /// <summary>
        /// Bolt points held by this wrapper; each constructor builds a new list, so editing one
        /// wrapper's points does not move another's.
        /// </summary>
        internal List<Point3d> Positions;
        #endregion Fields
        #region Constructors
        public GH_IdeaBoltGrid()
        {
        }

        public GH_IdeaBoltGrid(RhinoBoltGrid boltGrid) : base(boltGrid)
        {
            Positions = new List<Point3d>(boltGrid.Positions);
        }

        public GH_IdeaBoltGrid(GH_IdeaBoltGrid ghBoltGrid) : base(ghBoltGrid.Value)
        {
            // Copies the source wrapper's Positions rather than the grid's, so points edited on
            // the source wrapper carry over to the copy.
            Positions = new List<Point3d>(ghBoltGrid.Positions);
        }
        #endregion Constructors

        public override string ToString()
        {
            return this.Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaBoltGrid(this);
        }

        #region Type-Specific Properties

        public override bool IsValid => true;

        public override string TypeDescription => "IdeaBoltGrid";

        public override string TypeName => "PrideZaPoint";
        #endregion

        #region Public Overrides
        /// <summary>
        /// Declines every conversion, so Grasshopper cannot cast a bolt grid into another type.
        /// </summary>
        public override bool CastTo<T>(out T target)
        {
            target = default;
            return false;
        }

        public BoundingBox ClippingBox
        {
            get
            {
                return Boundingbox;
            }
        }

        public override BoundingBox Boundingbox
        {
            get
            {
                // Box around the untransformed points; points (0,0,0) and (10,20,0) give a box
                // from (0,0,0) to (10,20,0).
                return new BoundingBox(Positions);
            }
        }
        #endregion Public Overrides

        #region IO
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
        #endregion IO

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_IdeaBoltGrid(this);
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            var cloned = new List<Point3d>(Positions);
            // Point3d is a value type, so each point is transformed as a local copy and written
            // back into the cloned list, leaving Positions unchanged. A move of (0,0,5) turns
            // (10,20,0) into (10,20,5).
            for (int i = 0; i < cloned.Count; i++)
            {
                Point3d point = cloned[i];
                point.Transform(xform);
                cloned[i] = point;
            }
            BoundingBox boundingBox = new BoundingBox(cloned);
            boundingBox.MakeValid();
            return boundingBox;
        }
        
        public override IGH_GeometricGoo Transform(Transform xform)
        {
            return null;
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            return null;
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // Bolts are drawn as X markers of size 5 in the preview wire colour;
            // DrawViewportMeshes draws the same markers in the material's diffuse colour.
            args.Pipeline.DrawPoints(Positions, PointStyle.X, 5, args.Color);

        }
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            args.Pipeline.DrawPoints(Positions, PointStyle.X, 5, args.Material.Diffuse);
        }
        public string GetXmlString(bool Json = false)
        {
            if (Json)
                return Value.SerializeJson();
            return Value.SerializeXML();
        }

        public int Id => Value.Id;

        public string Name => Value.Name;

        public string UId => Value.Guid.ToString();
    }
}
