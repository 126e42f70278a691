/*
 * Wraps a RhinoMember for Grasshopper and caches its preview geometry: volume breps, the centre
 * line and an eccentricity-offset centre line. Construction from a member runs the brep, centre
 * line and offset builders in order, and the two draw methods then render whatever those caches
 * hold.
 */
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
    public partial class GH_IdeaMember1d : GH_GeometricGoo<RhinoMember>, IGH_PreviewData, IGH_XmlOutputObject, IGH_IdeaOpenObject
    {
        /// <summary>
        /// Stays null when the member has no eccentricity or no centreline; both draw methods then
        /// skip it.
        /// </summary>
        internal Curve _offsetCentreLine;

        public GH_IdeaMember1d(RhinoMember member) : base(member)
        {
            GetBreps();
            GetCentreLine();
            GetOffsetCentreLine();
        }

        /// <summary>
        /// Reuses the source's cached geometry without rebuilding it.
        /// </summary>
        public GH_IdeaMember1d(GH_IdeaMember1d ghMember) : base(ghMember.Value)
        {
            _volumeBreps = ghMember._volumeBreps;
            _centreLine = ghMember._centreLine;
            _offsetCentreLine = ghMember._offsetCentreLine;
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (_volumeBreps != null)
                _volumeBreps?.ForEach(x =>
                {
                    args.Pipeline.DrawBrepWires(x, args.Color);
                });
            args.Pipeline.DrawCurve(_centreLine, args.Color);
            if (_offsetCentreLine != null)
            {
                // A fixed orange keeps the offset line visually distinct from the member colour.
                args.Pipeline.DrawCurve(_offsetCentreLine, System.Drawing.Color.Orange);
            }
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            if (_volumeBreps != null)
                _volumeBreps?.ForEach(x =>
                {
                    args.Pipeline.DrawBrepShaded(x, args.Material);
                });

            args.Pipeline.DrawCurve(_centreLine, args.Material.Diffuse);
            if (_offsetCentreLine != null)
            {
                args.Pipeline.DrawCurve(_offsetCentreLine, System.Drawing.Color.Orange);
            }
        }

        private void GetOffsetCentreLine()
        {
            // Any non-zero end eccentricity is enough to build an offset line.
            if (Value.EccentricityBegin != Vector3d.Zero || Value.EccentricityEnd != Vector3d.Zero)
            {
                var centreLine = Value.Centreline;

                // Returning here leaves the field as it was.
                if (centreLine == null) return;

                Point3d start = centreLine.PointAtStart;
                Point3d end = centreLine.PointAtEnd;
                Plane plane = Value.LCS;


                Vector3d eccentricityBeginGlobal;
                Vector3d eccentricityEndGlobal;

                // Local eccentricities are coefficients along the LCS axes; for example, a begin
                // eccentricity of (0, 0.1, 0) with the plane's Y axis pointing along world Z gives
                // a global offset of (0, 0, 0.1).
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
                    // Non-local eccentricities are used unchanged as global vectors.
                    eccentricityBeginGlobal = Value.EccentricityBegin;
                    eccentricityEndGlobal = Value.EccentricityEnd;
                }

                // Only the centreline's end points are moved, so the result is a straight line
                // even when the centreline is curved.
                _offsetCentreLine = new LineCurve(start + eccentricityBeginGlobal, end + eccentricityEndGlobal);
            }
            else
            {
                _offsetCentreLine = null;
            }
        }
    }
}
