using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;
using PrideZa.IOM2Rhino.Interfaces;
using GH_IO.Serialization;
using IdeaRS.OpenModel.Model;
using System.Collections.Generic;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Geometric wrapper for a 1D member. It caches the member's volume breps, its centreline, and
    /// a centreline shifted by the eccentricities, and uses them for preview, bounding boxes and
    /// casts.
    /// </summary>
    public class GH_IdeaMember1d : GH_GeometricGoo<RhinoMember>, IGH_PreviewData, IGH_XmlOutputObject, IGH_IdeaOpenObject
    {
        /// <summary>
        /// These cached fields are filled only by the constructor that takes a member. The
        /// parameterless constructor leaves them null.
        /// </summary>
        internal List<Brep> _centreBreps;
        internal Curve _centreLine;
        internal Curve _offsetCentreLine;
        public GH_IdeaMember1d() { }

        public GH_IdeaMember1d(RhinoMember member) : base(member)
        {
            GetBreps();
            GetCentreLine();
            GetOffsetCentreLine();
        }

        /// <summary>
        /// The copy shares the cached brep list and curves with the source, so changing one
        /// wrapper's geometry changes the other's.
        /// </summary>
        public GH_IdeaMember1d(GH_IdeaMember1d ghMember) : base(ghMember.Value)
        {
            _centreBreps = ghMember._centreBreps;
            _centreLine = ghMember._centreLine;
            _offsetCentreLine = ghMember._offsetCentreLine;
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaMember1d(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IdeaMember";

        public override string TypeName => "PrideZaMember";


        /// <summary>
        /// Checks run in order: Brep, then Curve, then GH_Integer, then int. A target type
        /// assignable from several of these, such as object, gets the first match, which is the
        /// brep.
        /// </summary>
        public override bool CastTo<T>(out T target)
        {

            if (typeof(T).IsAssignableFrom(typeof(GH_Brep)))
            {
                // Uses only the first volume. This throws when the brep list is null or empty.
                var _targetTemp = (new GH_Brep(_centreBreps[0]));

                target = (T)(object)_targetTemp;
                return true;
            }
            else if (typeof(T).IsAssignableFrom(typeof(GH_Curve)))
            {
                var _targetTemp = (new GH_Curve(_centreLine));

                target = (T)(object)_targetTemp;
                return true;
            }
            else if (typeof(T).IsAssignableFrom(typeof(GH_Integer)))
            {
                var _targetTemp = new GH_Integer(Value.Id);

                target = (T)(object)_targetTemp;
                return true;
            }
            else if (typeof(T).IsAssignableFrom(typeof(int)))
            {
                var _targetTemp = Value.Id;

                target = (T)(object)_targetTemp;
                return true;
            }
            else
            {
                target = default(T);
                return false;
            }

        }


        /// <summary>
        /// The clip box comes from the volumes only. The centrelines are ignored, so a member
        /// without volumes gives an unset box.
        /// </summary>
        public BoundingBox ClippingBox => _centreBreps != null ? Boundingbox : BoundingBox.Unset;

        public override BoundingBox Boundingbox
        {
            get
            {
                // The box is the union of every volume's box. The loop starts at 1 because the
                // first box is the starting value.
                if (_centreBreps != null && _centreBreps.Count > 0)
                {
                    var box = _centreBreps[0].GetBoundingBox(false);
                    for (int i = 1; i < _centreBreps.Count; i++)
                        box.Union(_centreBreps[i].GetBoundingBox(false));
                    return box;
                }
                else
                    return BoundingBox.Unset;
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
            return new GH_IdeaMember1d(this);
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            // Each brep is duplicated before it is transformed, so the cached geometry stays
            // unchanged.
            if (_centreBreps != null)
            {
                // Starts empty so the first union takes the first box. If the list is empty, the
                // result stays empty rather than unset.
                var box = BoundingBox.Empty;
                foreach (var brep in _centreBreps)
                {
                    var d = brep.DuplicateBrep();
                    d.Transform(xform);

                    box.Union(d.GetBoundingBox(false));
                }
                return box;
            }
            else
                return BoundingBox.Unset;
        }

        /// <summary>
        /// Returns null, so Grasshopper cannot transform this member.
        /// </summary>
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
            if (_centreBreps != null)
                _centreBreps?.ForEach(x =>
                {
                    args.Pipeline.DrawBrepWires(x, args.Color);
                });
            // The centreline is drawn even when the brep list is null.
            args.Pipeline.DrawCurve(_centreLine, args.Color);
            if (_offsetCentreLine != null)
            {
                // The offset line is always drawn in orange, whatever the preview colour, so it
                // stands apart from the real centreline.
                args.Pipeline.DrawCurve(_offsetCentreLine, System.Drawing.Color.Orange);
            }
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            if (_centreBreps != null)
                _centreBreps?.ForEach(x =>
                {
                    args.Pipeline.DrawBrepShaded(x, args.Material);
                });

            args.Pipeline.DrawCurve(_centreLine, args.Material.Diffuse);
            if (_offsetCentreLine != null)
            {
                args.Pipeline.DrawCurve(_offsetCentreLine, System.Drawing.Color.Orange);
            }
        }
        private void GetBreps()
        {
            _centreBreps = Value.Volumes;
        }

        private void GetCentreLine()
        {
            _centreLine = Value.Centreline;
        }

        private void GetOffsetCentreLine()
        {
            // An offset line is built only when at least one end has a non-zero eccentricity.
            // Otherwise the old line is cleared.
            if (Value.EccentricityBegin != Vector3d.Zero || Value.EccentricityEnd != Vector3d.Zero)
            {
                var centreLine = Value.Centreline;

                // Without a centreline no offset can be built, so the field keeps its current
                // value.
                if (centreLine == null) return;

                Point3d start = centreLine.PointAtStart;
                Point3d end = centreLine.PointAtEnd;
                Plane plane = Value.LCS;


                Vector3d eccentricityBeginGlobal;
                Vector3d eccentricityEndGlobal;

                // In local coordinates each component scales the matching LCS axis. For example,
                // (0, 0.1, 0) becomes 0.1 times the Y axis of the LCS.
                if (Value.EccentricityReference == EccentricityReference.LocalCoordinateSystem)
                {
                    eccentricityBeginGlobal = Value.EccentricityBegin.X * plane.XAxis
                                                            + Value.EccentricityBegin.Y * plane.YAxis
                                                            + Value.EccentricityBegin.Z * plane.ZAxis;

                    eccentricityEndGlobal = Value.EccentricityEnd.X * plane.XAxis
                                                          + Value.EccentricityEnd.Y * plane.YAxis
                                                          + Value.EccentricityEnd.Z * plane.ZAxis;
                }
                else
                {
                    // Global eccentricities are added to the points as they are.
                    eccentricityBeginGlobal = Value.EccentricityBegin;
                    eccentricityEndGlobal = Value.EccentricityEnd;
                }

                // The offset is always a straight line between the shifted end points, even when
                // the centreline is curved.
                _offsetCentreLine = new LineCurve(start + eccentricityBeginGlobal, end + eccentricityEndGlobal);
            }
            else
            {
                _offsetCentreLine = null;
            }
        }
        /// <summary>
        /// Returns JSON when Json is true and XML otherwise.
        /// </summary>
        public string GetXmlString(bool Json = false)
        {
            if (Json)
                return Value.DeserializeJson();
            else
            {
                return Value.DeserializeXML();
            }
        }

        public int Id => Value.Id;

        public string Name => Value.Name;

        public string UId => Value.Guid.ToString();
    }
}
