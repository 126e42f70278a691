/*
 * Wraps a one-dimensional member as Grasshopper geometric data, backed by two caches: _volumeBreps
 * for the solid volumes and _centreLine for the axis. The bounds members and the Brep cast read
 * only the volumes. The curve cast reads only the centreline, and the integer casts read the
 * member's Id. With a null volume cache every bounds member returns Unset. An empty list gives
 * Unset from Boundingbox but an Empty box from GetBoundingBox. XML or JSON output and Id, Name and
 * UId go through to the wrapped member.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using GH_IO;
using GH_IO.Serialization;

using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Model;

using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;

using VeltaLio.GHGoo.Interfaces;

using Rhino.Display;
using Rhino.Geometry;

using System;
using System.Collections.Generic;
using System.Linq;

namespace VeltaLio.GHGoo
{
    public partial class GH_IdeaMember1d : GH_GeometricGoo<RhinoMember>, IGH_PreviewData, IGH_XmlOutputObject, IGH_IdeaOpenObject
    {
        /// <summary>
        /// Volumes of the member: the first one is what a Brep cast returns, and all of them
        /// together make the bounding boxes.
        /// </summary>
        internal List<Brep> _volumeBreps;
        /// <summary>
        /// Axis curve handed out by the curve cast.
        /// </summary>
        internal Curve _centreLine;

        /// <summary>
        /// Leaves both caches null. The bounds members then return Unset and a Brep cast fails,
        /// while the curve cast and preview members read the caches directly.
        /// </summary>
        public GH_IdeaMember1d()
        {
        }


        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaMember1d(this);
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
            get { return "IdeaMember"; }
        }

        public override string TypeName
        {
            get { return "PrideZaMember"; }
        }

        /// <summary>
        /// Tests Brep, then curve, then GH_Integer, then Int32, and the first T that accepts the
        /// tested type wins. A target such as object or IGH_Goo is assignable from GH_Brep, so it
        /// gets the first volume. If there are no volumes it fails without reaching the later
        /// checks.
        /// </summary>
        public override bool CastTo<T>(out T target)
        {
			if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_brep))
            {
				// Without a volume there is no brep to give, so the cast fails.
				if (_volumeBreps == null || _volumeBreps.Count == 0)
				{
					target = default(T);
					return false;
				}
				// Only the first volume is cast; with three volumes the other two are not part of
				// the result.
				object temp = new GH_Brep(_volumeBreps[0]);
                target = (T)temp;
                return true;
            }

            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_curve))
            {
                // Wraps whatever _centreLine currently holds and reports success.
                object temp = new GH_Curve(_centreLine);
                target = (T)temp;
                return true;
            }

            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_int))
            {
                // Both integer casts give the member's Id: a member with Id 12 casts to 12, as a
                // GH_Integer or as an int.
                object temp = new GH_Integer(Value.Id);
                target = (T)temp;
                return true;
            }

            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_int32))
            {
                object temp = Value.Id;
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
                // Tests only for null; an empty list still goes on to Boundingbox, which returns
                // Unset for it.
                if (_volumeBreps != null)
                {
					return Boundingbox;
				}

				return BoundingBox.Unset;
			}
        }

        public override BoundingBox Boundingbox
        {
            get
            {
				if (_volumeBreps != null && _volumeBreps.Count > 0)
				{
					// GetBoundingBox(false) asks for the faster box, which may be looser than the
					// exact one.
					BoundingBox bbox = _volumeBreps[0].GetBoundingBox(false);

					// Grows the first box by each remaining volume: volumes spanning x 0..2 and x
					// 5..6 give a box from x 0 to x 6.
					for (int i = 1; i < _volumeBreps.Count; i++)
					{
						bbox.Union(_volumeBreps[i].GetBoundingBox(false));
					}

					return bbox;
				}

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
            // Each Union below adds one volume's box to this one; if the list is empty the loop
            // never runs and Empty, not Unset, is returned.
            BoundingBox bbox = BoundingBox.Empty;

            if (_volumeBreps != null)
            {
                foreach (var cb in _volumeBreps)
                {
                    // Transforms a duplicate so the cached volume stays in place: a translation by
                    // (10,0,0) applied to a volume spanning x 0..2 contributes x 10..12 to the
                    // box.
                    var dupeBrep = cb.DuplicateBrep();
                    dupeBrep.Transform(xform);
                    bbox.Union(dupeBrep.GetBoundingBox(false));
                }

                return bbox;
            }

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

        private void GetBreps()
        { 
            _volumeBreps = Value.Volumes;
        }

        private void GetCentreLine()
        {
            _centreLine = Value.Centreline;
        }

        /// <summary>
        /// The default false gives SerializeXML output; true gives SerializeJson output.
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
        /// Gets the id of the member.
        /// </summary>
        public int Id => Value.Id;

        /// <summary>
        /// Gets the name of the member.
        /// </summary>
        public string Name => Value.Name;

        /// <summary>
        /// Gets the UID of the member.
        /// </summary>
        public string UId => Value.Guid.ToString();

    }
}
