/*
 * Wraps a connection point so Grasshopper can carry it as geometric data. The point's location is
 * copied into JointPosition when the wrapper is built. The bounds, preview and casts all read that
 * copy rather than the wrapped object. Text output comes from the wrapped object's own XML or JSON
 * serializer. Id, Name and UId read straight through to Value, so they need it to be set.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using IdeaRS.OpenModel.Connection;
using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;

using VeltaLio.GHGoo.Interfaces;

using Rhino.Display;
using Rhino.Geometry;
using PrideZa.IOM2Rhino;

namespace VeltaLio.GHGoo
{
    using ConnectionPoint = RhinoConnectionPoint;
    using IdeaRS.OpenModel;
    using System;

    public class GH_IdeaConnectionPoint : GH_GeometricGoo<ConnectionPoint>, IGH_PreviewData, IGH_XmlOutputObject, IGH_IdeaOpenObject
    {
        /// <summary>
        /// Location snapshot taken in the constructors. The parameterless constructor leaves it at
        /// the default Point3d, so bounds and preview then sit at (0,0,0).
        /// </summary>
        internal Point3d JointPosition;
        public GH_IdeaConnectionPoint()
        {
        }

        public GH_IdeaConnectionPoint(ConnectionPoint connectionPoint)
            : base(connectionPoint)
        {
            JointPosition = new Point3d(connectionPoint.Location);
        }

        /// <summary>
        /// Copy constructor: passes the source's Value to the base and re-reads its Location,
        /// rather than taking the source's JointPosition.
        /// </summary>
        public GH_IdeaConnectionPoint(GH_IdeaConnectionPoint ghJoint)
            : base(ghJoint.Value)
        {
            JointPosition = new Point3d(ghJoint.Value.Location);
        }


        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaConnectionPoint(this);
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override string TypeDescription
        {
            get { return "IdeaConnectionPoint"; }
        }

        public override string TypeName
        {
            get { return "PrideZaConnectionPoint"; }
        }

        /// <summary>
        /// Tests GH_Point first, then Point3d, and the first match wins. A target such as object or
        /// IGH_Goo is assignable from GH_Point, so it receives the point wrapper. Any other T
        /// yields default(T) and false.
        /// </summary>
        public override bool CastTo<T>(out T target)
        {
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_point))
            {
                object temp = new GH_Point(JointPosition);
                target = (T)temp;
                return true;
            }

            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_point3d))
            {
                object temp = JointPosition;
                target = (T)temp;
                return true;
            }

            target = default(T);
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
                // A box with both corners on the joint: a joint at (1,2,3) gives min = max =
                // (1,2,3).
                return new BoundingBox(JointPosition, JointPosition);
            }
        }

        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_IdeaConnectionPoint(this);
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            // Point3d is a struct, so transforming this local copy leaves JointPosition where it
            // was.
            Point3d pt = JointPosition;
            pt.Transform(xform);
            BoundingBox box = new BoundingBox(pt, pt);
            // MakeValid puts the corners in increasing order on each axis; with both corners on
            // one point the box stays that point.
            box.MakeValid();
            return box;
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

        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            // Draws the joint as an X marker of size 5 in the diffuse colour of the preview
            // material.
            args.Pipeline.DrawPoint(JointPosition, PointStyle.X, 5, args.Material.Diffuse);
        }

        /// <summary>
        /// The default false gives XML from SerializeXML; true gives SerializeJson.
        /// </summary>
        public string GetXmlString(bool Json = false)
        {
            if (Json)
            {
                return Value.SerializeJson();
            }
            else
            {
                return Value.SerializeXML();
            }
        }

        /// <summary>
        /// Gets the id of the connection point.
        /// </summary>
        public int Id => Value.Id;

        /// <summary>
        /// Gets the name of the connection point.
        /// </summary>
        public string Name => Value.Name;

        /// <summary>
        /// Gets the UID of the connection point.
        /// </summary>
        public string UId => Value.Guid.ToString();
    }
}
