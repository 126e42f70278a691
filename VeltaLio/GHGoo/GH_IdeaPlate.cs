using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using System;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaPlate
	/// </summary>
	public class GH_IdeaPlate : GH_GeometricGoo<RhinoPlate>, IGH_PreviewData, IGH_XmlOutputObject, IGH_CuttingObject, IGH_ConnectedPart, IGH_IdeaOpenObject
	{

		/// <summary>
		/// CentreBrep feeds the preview, the bounding boxes and the GH_Brep cast; it stays null for
		/// an item made by the parameterless constructor.
		/// </summary>
		internal Brep CentreBrep;
		/// <summary>
		/// VolumeBrep is not assigned anywhere in this class.
		/// </summary>
		internal Brep VolumeBrep;

		/// <summary>
		/// Creates instance of GH_IdeaPlate class
		/// </summary>
		public GH_IdeaPlate()
		{
		}

		/// <summary>
		/// Creates instance of GH_IdeaPlate class
		/// </summary>
		/// <param name="plate"></param>
		public GH_IdeaPlate(RhinoPlate plate) : base(plate)
		{
			// The brep is cached once when the item is built, so later changes to the plate's
			// Centre are not seen.
			GetBrep();            
        }

		/// <summary>
		/// Creates instance of GH_IdeaPlate class
		/// </summary>
		/// <param name="ghPlate"></param>
		public GH_IdeaPlate(GH_IdeaPlate ghPlate) : base(ghPlate.Value)
		{
			// The copy takes the cached brep reference directly instead of reading Value.Centre
			// again, so both items share the same brep.
			CentreBrep = ghPlate.CentreBrep;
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
		/// Duplicates instance of GH_IdeaPlate class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			return new GH_IdeaPlate(this);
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
			get { return "IdeaPlate"; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "PrideZaPlate"; }
		}

		/// <summary>
		/// Casts IGH_Goo object to other types based on T target parameter
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="target"></param>
		/// <returns></returns>
		public override bool CastTo<T>(out T target)
		{
			// Any target type that GH_Brep can be assigned to, for example GH_Brep itself or
			// IGH_Goo, receives the centre brep.
			if (typeof(T).IsAssignableFrom(typeof(GH_Brep)))
			{
				// The cast goes through object because the generic T cannot be cast to directly
				// from GH_Brep.
				object brep = new GH_Brep(this.CentreBrep);
				target = (T)brep;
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
			// The preview is clipped to the same box as the untransformed centre brep.
			get { return this.Boundingbox; }
		}

		/// <summary>
		/// Returns the bounding box of plate
		/// </summary>
		public override Rhino.Geometry.BoundingBox Boundingbox
		{
			// GetBoundingBox(false) gives a fast, possibly loose box; it throws if CentreBrep is
			// null.
			get { return CentreBrep.GetBoundingBox(false); }
		}

		/// <summary>
		/// Gets Id of plate
		/// </summary>
		public int Id => this.Value.Id;

		/// <summary>
		/// Gets name of plate
		/// </summary>
		public string Name => this.Value.Name;

		/// <summary>
		/// Gets uid of plate
		/// </summary>
		public string UId => this.Value.Guid.ToString();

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
		/// Duplicates instance of GH_IdeaPlate class
		/// </summary>
		/// <returns></returns>
		public override IGH_GeometricGoo DuplicateGeometry()
		{
			return new GH_IdeaPlate(this);
		}

		/// <summary>
		/// Returns bounding box with xform transformation
		/// </summary>
		/// <param name="xform"></param>
		/// <returns></returns>
		public override BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform)
		{
			// The brep is transformed on a copy so that the cached CentreBrep, which copies share,
			// is left unchanged.
			Brep transformedbrep = CentreBrep.DuplicateBrep();
			transformedbrep.Transform(xform);

			var bbox = transformedbrep.GetBoundingBox(false);
			// MakeValid reorders min and max in case the transform flipped them.
			bbox.MakeValid();
			return bbox;
		}
		/// <summary>
		/// Transforming is not supported, and null is what the caller receives.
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
		/// Draw wires of plates in Rhino interface
		/// </summary>
		/// <param name="args"></param>
		public void DrawViewportWires(GH_PreviewWireArgs args)
		{
			// Wires are drawn in the colour the caller supplies.
			args.Pipeline.DrawBrepWires(this.CentreBrep, args.Color);
		}

		/// <summary>
		/// Draw meshes/brep shaded of plates in Rhino interface
		/// </summary>
		/// <param name="args"></param>
		public void DrawViewportMeshes(GH_PreviewMeshArgs args)
		{
			// The shaded preview uses the caller's material.
			args.Pipeline.DrawBrepShaded(CentreBrep, args.Material);
		}

		/// <summary>
		/// Updates Brep data
		/// </summary>
		private void GetBrep()
		{
			// Only the centre geometry is cached; the brep is not copied here.
			CentreBrep = Value.Centre;
		}

		/// <summary>
		/// Gets XML string of object
		/// </summary>
		/// <returns></returns>
		public string GetXmlString(bool Json = false)
		{            
			// Passing true gives JSON, and the default gives XML.
			if (Json)
			{
				return this.Value.SerializeJson();
			}
            return this.Value.SerializeXML();
		}
	}
}
