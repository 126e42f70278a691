/*
 * Wraps a connected member for Grasshopper, caching its volume breps and centreline when built
 * from a member, so that casting, bounding boxes and the wire preview read those caches rather
 * than the member. The copy constructor, used by Duplicate and DuplicateGeometry, shares the
 * member and the same cached list and curve objects instead of cloning them. Text export
 * serialises the member as XML by default or as JSON on request, and Id, Name and UId read
 * straight from the member. Transform and Morph return null; Read restores nothing, and Write
 * stores nothing but reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using VeltaLio.GHGoo.Tools;
using Rhino.Geometry;
using IdeaRS.OpenModel.Connection;
using Grasshopper.Kernel.Geometry;
using GH_IO.Serialization;
using PrideZa.IOM2Rhino.RhinoObjects;
using IdeaRS.OpenModel.CrossSection;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Wraps a connected member; previews its centreline and can cast to its first volume brep, its
    /// centreline or its id.
    /// </summary>
    public class GH_IdeaConnectedMember : GH_GeometricGoo<RhinoConnectedMember>, 
        IGH_XmlOutputObject,
        IGH_CuttingObject,
        IGH_ConnectedPart,
        IGH_IdeaOpenObject
    {
        #region Fields
        /// <summary>
        /// These are cached from the member by the member constructor; the copy constructor takes
        /// them from the source.
        /// </summary>
        List<Brep> _volumeBreps;
        Curve _centreLine;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Leaves Value and both caches null, so both bounding boxes come back Unset and the wire
        /// preview draws nothing.
        /// </summary>
        public GH_IdeaConnectedMember()
        {
        }

        public GH_IdeaConnectedMember(RhinoConnectedMember connectedMember) : base(connectedMember)
        {
            // The caches are filled once here, so a later change that replaces the member's Volume
            // or Centreline is not seen by this wrapper.
            GetBreps();
            GetCentreLine();
        }

        public GH_IdeaConnectedMember(GH_IdeaConnectedMember ghConnectedMember) : base(ghConnectedMember.Value)
        {
            // The list and curve are shared by reference with the source, so a change made to
            // either object shows in both wrappers.
            _volumeBreps = ghConnectedMember._volumeBreps;
            _centreLine = ghConnectedMember._centreLine;
        }
        #endregion Constructors

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaConnectedMember(this);
        }

        #region Properties
        public override bool IsValid => true;

        public override string TypeDescription => "IDEAConnectedMember";

        public override string TypeName => "PrideZaConnectedMember";
        #endregion

        #region Read-Write methods

        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
        #endregion
        #region Public Overrides
        public override bool CastTo<T>(out T target)
        {
            // Brep casts use only the first volume and fail when the volume list is null or
            // empty.
            if (typeof(T).IsAssignableFrom(typeof(GH_Brep)))
            {
                if (_volumeBreps == null || _volumeBreps.Count == 0)
                {
                    target = default;
                    return false;
                }
                Object brep = new GH_Brep(_volumeBreps[0]);
                target = (T)brep;
                return true;
            }
            else if (typeof(T).IsAssignableFrom(typeof(GH_Curve)))
            {
                // Unlike the brep case, this branch reports success even when no centreline is
                // cached.
                Object curve = new GH_Curve(_centreLine);
                target = (T)curve;
                return true;
            }
            else if (typeof(T).IsAssignableFrom(typeof(GH_Integer)))
            {
                // For T = object or IGH_Goo the brep test already matches, so those targets get
                // the brep or fail and never reach the curve or id branches.
                Object id = new GH_Integer(Value.Id);
                target = (T)id;
                return true;
            }
            else if (typeof(T).IsAssignableFrom(typeof(int)))
            {
                // Reached for T = int itself; the boxed id unboxes into it.
                object id = Value.Id;
                target = (T)id;
                return true;
            }
            target = default;
            return false;
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_IdeaConnectedMember(this);
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (_volumeBreps != null)
            {
                // Starts empty so the union grows from the first transformed brep.
                var bbox = BoundingBox.Empty;
                foreach (var item in _volumeBreps)
                {
                    // Each brep is copied before being transformed so the cached geometry stays in
                    // place.
                    var cloned = item.DuplicateBrep();
                    cloned.Transform(xform);

                    bbox.Union(cloned.GetBoundingBox(false));
                }
                // With an empty list the union never grows, so Empty is returned here, while the
                // Boundingbox property returns Unset for the same case.
                return bbox;
            }
            // Without cached breps there is no extent, so Unset is returned.
            return BoundingBox.Unset;
        }


        public override IGH_GeometricGoo Transform(Transform xform)
        {
            return null;
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            return null;
        }

        /// <summary>
        /// Only the centreline is drawn, in the preview colour; the volume breps get no wire
        /// preview.
        /// </summary>
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (_centreLine != null)
            {
                args.Pipeline.DrawCurve(_centreLine, args.Color);
            }
        }
        #endregion
        #region Private Methods

        void GetBreps()
        {
            _volumeBreps = Value.Volume;
        }

        void GetCentreLine()
        {
            _centreLine = Value.Centreline;
        }

        /// <summary>
        /// XML is the default; JSON is produced only when the flag is true.
        /// </summary>
        public string GetXmlString(bool Json = false)
        {
            if (Json)
                return Value.SerializeJson();
            return Value.SerializeXML();
        }

        public int Id => Value.Id;

        public string Name => Value.Name;
        /// <summary>
        /// The member's Guid in its default string form.
        /// </summary>
        public string UId => Value.Guid.ToString();

        public override BoundingBox Boundingbox
        {
            get
            {
                // Starts from the first brep's box so the union never includes an empty box.
                if (_volumeBreps != null && _volumeBreps.Count > 0)
                {
                    var bbox = _volumeBreps[0].GetBoundingBox(false);
                    // The loop starts at index 1 because the first box seeds bbox; with three
                    // breps, boxes 1 and 2 are merged into box 0.
                    for (int i = 1; i < _volumeBreps.Count; i++)
                    {
                        bbox.Union(_volumeBreps[i].GetBoundingBox(false));
                    }
                    return bbox;
                }
                return BoundingBox.Unset;
            }
        }
        #endregion
    }
}
