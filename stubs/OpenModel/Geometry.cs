// Stand-in for the IdeaRS.OpenModel.Geometry3D and Geometry2D types of the open model.
using System.Xml.Serialization;

namespace IdeaRS.OpenModel.Geometry3D
{
	public class Point3D : OpenElementId
	{
		public string Name { get; set; }
		public double X { get; set; }
		public double Y { get; set; }
		public double Z { get; set; }

		public override string ToString() => $"{Name} ({X}, {Y}, {Z})";
	}

	public class Vector3D
	{
		public Vector3D()
		{
		}

		public Vector3D(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public double X { get; set; }
		public double Y { get; set; }
		public double Z { get; set; }

		public override string ToString() => $"({X}, {Y}, {Z})";
	}

	/// <summary>Local axes of a segment.</summary>
	public class CoordSystem
	{
		public Vector3D VecX { get; set; }
		public Vector3D VecY { get; set; }
		public Vector3D VecZ { get; set; }
	}

	/// <summary>Segment between two points of the model.</summary>
	[XmlInclude(typeof(LineSegment3D))]
	public class Segment3D : OpenElementId
	{
		public ReferenceElement StartPoint { get; set; }
		public ReferenceElement EndPoint { get; set; }
		public CoordSystem LocalCoordinateSystem { get; set; }
	}

	public class LineSegment3D : Segment3D
	{
	}
}

namespace IdeaRS.OpenModel.Geometry2D
{
	public class Point2D
	{
		public double X { get; set; }
		public double Y { get; set; }
	}

	/// <summary>Segment of a 2D polyline, from the previous end point to EndPoint.</summary>
	[XmlInclude(typeof(LineSegment2D))]
	public class Segment2D
	{
		public Point2D EndPoint { get; set; }
	}

	public class LineSegment2D : Segment2D
	{
	}

	public class PolyLine2D
	{
		public Point2D StartPoint { get; set; }
		public List<Segment2D> Segments { get; set; } = new List<Segment2D>();
	}

	/// <summary>Outline with openings.</summary>
	public class Region2D
	{
		public PolyLine2D Outline { get; set; }
		public List<PolyLine2D> Openings { get; set; } = new List<PolyLine2D>();
	}
}
