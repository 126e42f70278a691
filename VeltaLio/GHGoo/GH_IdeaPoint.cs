using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Model;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;
using Rhino.Display;
using Rhino.Geometry;
using System;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaPoint
	/// </summary>
	public class GH_IdeaPoint : GH_GeometricGoo<RhinoPoint>, IGH_PreviewData, IGH_XmlOutputObject,IGH_IdeaOpenObject
	{

		/// <summary>
		/// The position is cached when the item is built and is not updated if the wrapped point
		/// moves.
		/// </summary>
		internal Point3d Position;

		/// <summary>
		/// Creates instance of GH_IdeaPoint class
		/// </summary>
		public GH_IdeaPoint()
		{
		}

		/// <summary>
		/// Creates instance of GH_IdeaPoint class
		/// </summary>
		/// <param name="point"></param>
		public GH_IdeaPoint(RhinoPoint point) : base(point)
		{
			// The Point3d is built from Location; the parameter must not be null.
			Position = new Point3d(point.Location);
		}
		/// <summary>
		/// Creates instance of GH_IdeaPoint class
		/// </summary>
		/// <param name="ghPoint"></param>
		public GH_IdeaPoint(GH_IdeaPoint ghPoint) : base(ghPoint.Value)
		{
			// The position is read again from the shared point's Location, not copied from the
			// source item's cached field.
			Position = new Point3d(ghPoint.Value.Location);
		}

		/// <summary>
		/// Returns object ToString()
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.Value.ToString();
		}

		/// <summary>
		/// Duplicates instance of GH_IdeaPoint class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			return new GH_IdeaPoint(this);
		}

		/// <summary>
		/// Checks state of Valid flag
		/// </summary>
		public override bool IsValid
		{
			get { return true; }
		}

		/// <summary>
		/// Type description
		/// </summary>
		public override string TypeDescription
		{
			get { return "IdeaPoint"; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "PrideZaPoint"; }
		}

		/// <summary>
		/// Casts IGH_Goo object to other types based on T target parameter
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="target"></param>
		/// <returns></returns>
		public override bool CastTo<T>(out T target)
		{
			// This branch covers GH_Point and the types it can be assigned to.
			if (typeof(T).IsAssignableFrom(typeof(GH_Point)))
			{
				object point = new GH_Point(this.Position);
				target = (T)point;
				return true;
			}
			else if (typeof(T).IsAssignableFrom(typeof(Point3d)))
			{
				// Boxing through object is needed before casting the struct to the generic T.
				object point = this.Position;
				target = (T)point;
				return true;
			}

			target = default;
			return false;
		}

		/// <summary>
		/// Returns clipping box
		/// </summary>
		public Rhino.Geometry.BoundingBox ClippingBox
		{
			get { return this.Boundingbox; }
		}

		/// <summary>
		/// Returns the bounding box of joint
		/// </summary>
		public override Rhino.Geometry.BoundingBox Boundingbox
		{
			// A point has a bounding box of zero size, with its min and max both at the point.
			get { return new Rhino.Geometry.BoundingBox(Position, Position); }
		}

		/// <summary>
		/// Reading is not supported
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public override bool Read(GH_IReader reader)
		{
			return false;
		}

		/// <summary>
		/// Writes no data
		/// </summary>
		/// <param name="writer"></param>
		/// <returns></returns>
		public override bool Write(GH_IWriter writer)
		{
			return true;
		}

		/// <summary>
		/// Duplicates instance of GH_IdeaPoint class
		/// </summary>
		/// <returns></returns>
		public override IGH_GeometricGoo DuplicateGeometry()
		{
			return new GH_IdeaPoint(this);
		}

		/// <summary>
		/// Returns bounding box with xform transformation
		/// </summary>
		/// <param name="xform"></param>
		/// <returns></returns>
		public override BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform)
		{
			// Point3d is a struct, so this local copy can be transformed without changing the
			// cached position.
			Point3d transformedpoint = Position;
			transformedpoint.Transform(xform);

			var bbox = new BoundingBox(transformedpoint, transformedpoint);
			// MakeValid here keeps the same pattern as the plate version for a box of zero size.
			bbox.MakeValid();
			return bbox;
		}

		/// <summary>
		/// Transforming is not supported, and the caller receives null.
		/// </summary>
		public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform)
		{
			return null;
		}

		/// <summary>
		/// Morphing is not supported
		/// </summary>
		/// <param name="xmorph"></param>
		/// <returns></returns>
		public override IGH_GeometricGoo Morph(Rhino.Geometry.SpaceMorph xmorph)
		{
			return null;
		}

		/// <summary>
		/// Draw wires of joint in Rhino interface
		/// </summary>
		/// <param name="args"></param>
		public void DrawViewportWires(GH_PreviewWireArgs args)
		{

		}

		/// <summary>
		/// Draw meshes/brep shaded of joint in Rhino interface
		/// </summary>
		/// <param name="args"></param>
		public void DrawViewportMeshes(GH_PreviewMeshArgs args)
		{
			// The point is drawn as an X marker of size 5, in the diffuse colour of the preview
			// material.
			args.Pipeline.DrawPoint(Position, PointStyle.X, 5, args.Material.Diffuse);
		}

		/// <summary>
		/// Gets XML string of object
		/// </summary>
		/// <returns></returns>
		public string GetXmlString(bool Json = false)
		{
			if (Json)
			{
				// Passing true gives JSON, and the default gives XML.
				return this.Value.SerializeJson();
			}
			return this.Value.SerializeXML();
		}

		public int Id => this.Value.Id;

		public string Name => this.Value.Name;

		/// <summary>
		/// UId is the Guid in its default hyphenated text form.
		/// </summary>
		public string UId => this.Value.Guid.ToString();
	}
}
