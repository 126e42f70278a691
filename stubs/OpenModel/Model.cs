// Stand-in for the IdeaRS.OpenModel.Model types (members and elements) of the open model.
using System.Xml.Serialization;
using IdeaRS.OpenModel.Geometry3D;

namespace IdeaRS.OpenModel.Model
{
	public enum Member1DType
	{
		Beam = 0,
		Column = 1,
		HorizontalBracing = 2,
		VerticalBracing = 3,
		Truss = 4,
		Rib = 5,
	}

	public enum InsertionPoints
	{
		CENTER = 0,
		TOP = 1,
		BOTTOM = 2,
		LEFT = 3,
		RIGHT = 4,
		TOP_LEFT = 5,
		TOP_RIGHT = 6,
		BOTTOM_LEFT = 7,
		BOTTOM_RIGHT = 8,
		CENTER_OF_BOUNDING_BOX = 9,
		LEFT_CENTERED = 10,
		RIGHT_CENTERED = 11,
		TOP_CENTERED = 12,
		BOTTOM_CENTERED = 13,
	}

	/// <summary>Axes the eccentricities are given in. ELEMENT_LCS is the older spelling of LocalCoordinateSystem.</summary>
	public enum EccentricityReference
	{
		LocalCoordinateSystem = 0,
		GlobalCoordinateSystem = 1,
		[XmlIgnore]
		ELEMENT_LCS = LocalCoordinateSystem,
	}

	public class Element1D : OpenElementId
	{
		public string Name { get; set; }
		public ReferenceElement Segment { get; set; }
		public ReferenceElement CrossSectionBegin { get; set; }
		public ReferenceElement CrossSectionEnd { get; set; }

		public override string ToString() => Name;
	}

	public class Member1D : OpenElementId
	{
		public string Name { get; set; }
		public Member1DType Member1DType { get; set; }
		public List<ReferenceElement> Elements1D { get; set; } = new List<ReferenceElement>();
		public ReferenceElement CrossSection { get; set; }
		public InsertionPoints InsertionPoint { get; set; }
		public Vector3D EccentricityBegin { get; set; }
		public Vector3D EccentricityEnd { get; set; }
		public EccentricityReference EccentricityReference { get; set; }

		public override string ToString() => Name;
	}
}
