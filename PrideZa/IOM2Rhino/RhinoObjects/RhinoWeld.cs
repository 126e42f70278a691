using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;
using PrideZa.IOM2Rhino.Factories;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.OpenModelRS;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
	/// <summary>
	/// Weld along a line between two connected parts, with a weld property; written as the line's
	/// start and end points.
	/// </summary>
	public class RhinoWeld : OpenModelObject<WeldData>
	{
		/// <summary>
		/// Names of the weld type numbers, as the model's weld types.
		/// </summary>
		public enum IOMWELDTYPE
		{
			NotSpecified = WeldType.NotSpecified,
			Fillet = WeldType.Fillet,
			DoubleFillet = WeldType.DoubleFillet,
			Bevel = WeldType.Bevel,
			Square = WeldType.Square
		}

		/// <summary>
		/// Throat thickness, material and type of a weld.
		/// </summary>
		public class RhinoWeldProperty
		{
			public double Thickness { get; }

			public RhinoMaterial Material { get; set; }

			/// <summary>
			/// The weld type as its number, named by IOMWELDTYPE.
			/// </summary>
			public int Type { get; }

			public RhinoWeldProperty(double thickness, RhinoMaterial material, WeldType type)
			{
				Thickness = thickness;
				Material = material;
				Type = (int)type;
			}

			public WeldType GetIOMWeldType()
			{
				return (WeldType)Type;
			}
		}

		public Curve Line { get; }

		public IConnectedPart PartOne { get; }

		public IConnectedPart PartTwo { get; }

		public RhinoWeldProperty WeldProperty { get; }

		/// <summary>
		/// With a valid plane the line is replaced by the straight line between its ends projected
		/// onto that plane.
		/// </summary>
		public RhinoWeld(Curve line, Plane plane, RhinoWeldProperty property, IConnectedPart partOne, IConnectedPart partTwo, string name) : base(name, 0)
		{
			_iomObject = new WeldData();
			Line = plane.IsValid ? new LineCurve(Project(line.PointAtStart, plane), Project(line.PointAtEnd, plane)) : line;
			WeldProperty = property;
			PartOne = partOne;
			PartTwo = partTwo;
		}

		/// <summary>
		/// Imported welds resolve their parts through the connection point, plates by "PlateData"
		/// and every other type name as a connected member.
		/// </summary>
		internal RhinoWeld(WeldData weldData, SimpleStorage<RhinoMaterial> weldingMaterials, RhinoConnectionPoint connectionPoint) : base(weldData, weldData.Name)
		{
			_connectionPoint = connectionPoint;
			Line = new LineCurve(Convert.ToRhino(weldData.Start), Convert.ToRhino(weldData.End));
			WeldProperty = new RhinoWeldProperty(weldData.Thickness, weldingMaterials.GetById(weldData.Material.Id), weldData.WeldType);
			PartOne = GetPart(weldData.ConnectedParts[0]);
			PartTwo = GetPart(weldData.ConnectedParts[1]);
		}

		private IConnectedPart GetPart(ReferenceElement part)
		{
			if (part.TypeName == "PlateData")
			{
				return _connectionPoint.GetPlate(part.Id);
			}
			return _connectionPoint.GetConnectedMemberByBeamDataId(part.Id);
		}

		private static Point3d Project(Point3d point, Plane plane)
		{
			return point + (-((point - plane.Origin) * plane.ZAxis)) * plane.ZAxis;
		}

		internal override void SetIomObject()
		{
			_iomObject.Id = Id;
			_iomObject.Name = Name;
			_iomObject.Start = Line.PointAtStart.FromRhino();
			_iomObject.End = Line.PointAtEnd.FromRhino();
			_iomObject.Thickness = WeldProperty.Thickness;
			_iomObject.WeldType = WeldProperty.GetIOMWeldType();
			_iomObject.Material = new ReferenceElement(WeldProperty.Material.IomObject);
			_iomObject.ConnectedParts = new System.Collections.Generic.List<ReferenceElement>()
			{
				new ReferenceElement() { TypeName = PartOne.GetIOMType().Name, Id = PartOne.ElementId() },
				new ReferenceElement() { TypeName = PartTwo.GetIOMType().Name, Id = PartTwo.ElementId() }
			};
		}

		public override string DefaultPrefix()
		{
			return "Weld";
		}

		public override object Duplicate()
		{
			return new RhinoWeld(Line, Plane.Unset, WeldProperty, PartOne, PartTwo, Name);
		}
	}
}
