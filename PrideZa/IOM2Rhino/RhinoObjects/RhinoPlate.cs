using System;
using System.Collections.Generic;
using IdeaRS.OpenModel.Connection;
using IdeaRS.OpenModel.Geometry2D;
using PrideZa.IOM2Rhino.Factories;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.OpenModelRS;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
	/// <summary>
	/// Plate of a connection: a planar outline with openings, a thickness and a material. The
	/// outline lies on the centre, front or back face of the plate as its position says.
	/// </summary>
	public class RhinoPlate : OpenModelObject<PlateData>, ICuttingObject, IConnectedPart
	{
		public enum PerimeterInputPosition
		{
			Centre,
			Front,
			Back
		}

		private PolyCurve _outline;
		private List<PolyCurve> _openings;
		private Plane _plane;
		private PerimeterInputPosition _position;
		private double _thickness;
		private string _originalModelId;

		public RhinoMaterial Material { get; set; }

		public bool IsNegativeVolumne { get; set; }

		public PolyCurve Outline => _outline;

		public List<PolyCurve> Openings => _openings;

		public double Thickness => _thickness;

		public string OriginalModelId => _originalModelId;

		public RhinoPlate(PolyCurve outline, List<PolyCurve> openings, Plane plane, PerimeterInputPosition position, double thickness, RhinoMaterial material, string originalModelId, string name) : base(name, 0)
		{
			_iomObject = new PlateData();
			_outline = outline;
			_openings = openings;
			_plane = plane;
			_position = position;
			_thickness = thickness;
			Material = material;
			_originalModelId = originalModelId;
		}

		/// <summary>
		/// The copy shares the outline, openings and material of the source.
		/// </summary>
		public RhinoPlate(RhinoPlate other) : this(other._outline, other._openings, other._plane, other._position, other._thickness, other.Material, other._originalModelId, other.Name)
		{
			IsNegativeVolumne = other.IsNegativeVolumne;
		}

		/// <summary>
		/// Imported plates lie on their centre plane; the outline and openings are rebuilt from the
		/// plate's 2D region in that plane.
		/// </summary>
		internal RhinoPlate(PlateData plateData, SimpleStorage<RhinoMaterial> materials) : base(plateData, plateData.Name)
		{
			_plane = new Plane(Convert.ToRhino(plateData.Origin), Convert.ToRhino(plateData.AxisX), Convert.ToRhino(plateData.AxisY));
			_position = PerimeterInputPosition.Centre;
			_thickness = plateData.Thickness;
			_originalModelId = plateData.OriginalModelId;
			IsNegativeVolumne = plateData.IsNegativeObject;
			Material = materials.GetById(plateData.Material.Id);
			_outline = ToCurve(plateData.Geometry.Outline);
			_openings = plateData.Geometry.Openings.ConvertAll(ToCurve);
		}

		/// <summary>
		/// Centre plane of the plate, with the axes of the perimeter's plane.
		/// </summary>
		public Plane BasePlane
		{
			get
			{
				switch (_position)
				{
					case PerimeterInputPosition.Front:
						return Shift(_plane, -_thickness / 2);
					case PerimeterInputPosition.Back:
						return Shift(_plane, _thickness / 2);
					default:
						return new Plane(_plane);
				}
			}
		}

		public Plane GetCutPlaneFront()
		{
			return Shift(BasePlane, _thickness / 2);
		}

		/// <summary>
		/// The back plane faces away from the plate, opposite to the front plane.
		/// </summary>
		public Plane GetCutPlaneBack()
		{
			Plane back = Shift(BasePlane, -_thickness / 2);
			back.Flip();
			return back;
		}

		private static Plane Shift(Plane plane, double distance)
		{
			return new Plane(plane.Origin + distance * plane.ZAxis, plane.XAxis, plane.YAxis);
		}

		/// <summary>
		/// Planar face of the outline, less its openings, moved onto the centre plane.
		/// </summary>
		public Brep Centre
		{
			get
			{
				List<Curve> curves = new List<Curve>() { ToPlane(_outline, BasePlane) };
				curves.AddRange(_openings.ConvertAll(x => (Curve)ToPlane(x, BasePlane)));
				return Brep.CreatePlanarBreps(curves, 0.001)?[0];
			}
		}

		/// <summary>
		/// The outline extruded through the thickness, from the back plane to the front plane.
		/// </summary>
		public Brep Volume
		{
			get
			{
				Plane back = Shift(BasePlane, -_thickness / 2);
				return Surface.CreateExtrusion(ToPlane(_outline, back), _thickness * back.ZAxis).ToBrep();
			}
		}

		private PolyCurve ToPlane(PolyCurve curve, Plane target)
		{
			PolyCurve moved = curve.DuplicatePolyCurve();
			moved.Translate(target.Origin - _plane.Origin);
			return moved;
		}

		private PolyCurve ToCurve(PolyLine2D polyline)
		{
			PolyCurve curve = new PolyCurve();
			Point3d start = _plane.Origin + polyline.StartPoint.X * _plane.XAxis + polyline.StartPoint.Y * _plane.YAxis;
			foreach (LineSegment2D segment in polyline.Segments)
			{
				Point3d end = _plane.Origin + segment.EndPoint.X * _plane.XAxis + segment.EndPoint.Y * _plane.YAxis;
				curve.Append(new LineCurve(start, end));
				start = end;
			}
			return curve;
		}

		/// <summary>
		/// Each segment is written as a straight line between its ends, in coordinates of the plate
		/// plane.
		/// </summary>
		private PolyLine2D ToPolyLine2D(PolyCurve curve)
		{
			PolyLine2D polyline = new PolyLine2D() { StartPoint = ToPoint2D(curve.PointAtStart) };
			for (int i = 0; i < curve.SegmentCount; i++)
			{
				polyline.Segments.Add(new LineSegment2D() { EndPoint = ToPoint2D(curve.SegmentCurve(i).PointAtEnd) });
			}
			return polyline;
		}

		private Point2D ToPoint2D(Point3d point)
		{
			Vector3d v = point - _plane.Origin;
			return new Point2D() { X = v * _plane.XAxis, Y = v * _plane.YAxis };
		}

		public Type GetIOMType()
		{
			return typeof(PlateData);
		}

		public int ObjectId()
		{
			return Id;
		}

		public int ElementId()
		{
			return Id;
		}

		/// <summary>
		/// The plate is written on its centre plane, with the outline and openings in that plane's
		/// coordinates.
		/// </summary>
		internal override void SetIomObject()
		{
			Plane plane = BasePlane;
			_iomObject.Id = Id;
			_iomObject.Name = Name;
			_iomObject.Thickness = _thickness;
			_iomObject.OriginalModelId = _originalModelId;
			_iomObject.IsNegativeObject = IsNegativeVolumne;
			_iomObject.Material = new IdeaRS.OpenModel.ReferenceElement(Material.IomObject);
			_iomObject.Origin = plane.Origin.FromRhino();
			_iomObject.AxisX = plane.XAxis.FromRhino();
			_iomObject.AxisY = plane.YAxis.FromRhino();
			_iomObject.AxisZ = plane.ZAxis.FromRhino();
			_iomObject.Geometry = new Region2D()
			{
				Outline = ToPolyLine2D(_outline),
				Openings = _openings.ConvertAll(x => ToPolyLine2D(x))
			};
		}

		public override string DefaultPrefix()
		{
			return "Plate";
		}

		public override object Duplicate()
		{
			return new RhinoPlate(this);
		}
	}
}
