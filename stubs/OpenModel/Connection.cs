// Stand-in for the IdeaRS.OpenModel.Connection types (connection points, their parts and check results) of the open model.
using System.Collections;
using System.Reflection;
using System.Xml.Serialization;
using IdeaRS.OpenModel.Geometry2D;
using IdeaRS.OpenModel.Geometry3D;
using IdeaRS.OpenModel.Parameters;

namespace IdeaRS.OpenModel.Connection
{
	public enum WeldType
	{
		NotSpecified = 0,
		Fillet = 1,
		DoubleFillet = 2,
		Bevel = 3,
		Square = 4,
	}

	public enum CutMethod
	{
		Surface = 0,
		BoundingBox = 1,
		Bisector = 2,
	}

	public enum CutOrientation
	{
		Default = 0,
		Parallel = 1,
		Perpendicular = 2,
	}

	public enum CutPart
	{
		All = 0,
		Flange = 1,
		Web = 2,
	}

	/// <summary>A joint of the model at a node, with the members that meet there.</summary>
	public class ConnectionPoint : OpenElementId
	{
		public string Name { get; set; }
		public ReferenceElement Node { get; set; }
		public List<ConnectedMember> ConnectedMembers { get; set; } = new List<ConnectedMember>();

		public override string ToString() => Name;
	}

	/// <summary>A member of the model taking part in a connection.</summary>
	public class ConnectedMember : OpenElementId
	{
		public ReferenceElement MemberId { get; set; }
		public bool IsContinuous { get; set; }
	}

	/// <summary>The part of a connected member inside the connection.</summary>
	public class BeamData : OpenElementId
	{
		public string Name { get; set; }
		public string OriginalModelId { get; set; }
		public bool IsAdded { get; set; }
		public bool IsNegativeObject { get; set; }
		public bool IsBearingMember { get; set; }
		public List<PlateData> Plates { get; set; } = new List<PlateData>();
		public List<CutData> Cuts { get; set; } = new List<CutData>();
	}

	/// <summary>A plate: outline and openings in the plane given by origin and axes.</summary>
	public class PlateData : OpenElementId
	{
		public string Name { get; set; }
		public string OriginalModelId { get; set; }
		public double Thickness { get; set; }
		public bool IsNegativeObject { get; set; }
		public ReferenceElement Material { get; set; }
		public Point3D Origin { get; set; }
		public Vector3D AxisX { get; set; }
		public Vector3D AxisY { get; set; }
		public Vector3D AxisZ { get; set; }
		public Region2D Geometry { get; set; }
	}

	/// <summary>Fasteners at positions in the plane given by origin and axes, through the connected parts.</summary>
	[XmlInclude(typeof(BoltGrid))]
	[XmlInclude(typeof(AnchorGrid))]
	[XmlInclude(typeof(PinGrid))]
	public class FastenerGridBase : OpenElementId
	{
		public string Name { get; set; }
		public Point3D Origin { get; set; }
		public Vector3D AxisX { get; set; }
		public Vector3D AxisY { get; set; }
		public Vector3D AxisZ { get; set; }
		public double Length { get; set; }
		public List<Point3D> Positions { get; set; } = new List<Point3D>();
		public List<ReferenceElement> ConnectedParts { get; set; } = new List<ReferenceElement>();
	}

	public class BoltGrid : FastenerGridBase
	{
		public ReferenceElement BoltAssembly { get; set; }
		public bool ShearInThread { get; set; }
		public BoltShearType BoltShearType { get; set; }
	}

	public class AnchorGrid : BoltGrid
	{
		public AnchorType AnchorType { get; set; }
		public double WasherSize { get; set; }
		public double AnchorLen { get; set; }
		public double HookLength { get; set; }
	}

	public class PinGrid : FastenerGridBase
	{
		public ReferenceElement Pin { get; set; }
		public bool IsReplaceable { get; set; }
	}

	/// <summary>A weld along a line between connected parts.</summary>
	public class WeldData : OpenElementId
	{
		public string Name { get; set; }
		public Point3D Start { get; set; }
		public Point3D End { get; set; }
		public double Thickness { get; set; }
		public WeldType WeldType { get; set; }
		public ReferenceElement Material { get; set; }
		public List<ReferenceElement> ConnectedParts { get; set; } = new List<ReferenceElement>();
	}

	/// <summary>One part cut by another.</summary>
	public class CutBeamByBeamData : OpenElementId
	{
		public string Name { get; set; }
		public ReferenceElement CuttingObject { get; set; }
		public ReferenceElement ModifiedObject { get; set; }
		public double Offset { get; set; }
		public bool IsWeld { get; set; }
		public double WeldThickness { get; set; }
		public WeldType WeldType { get; set; }
		public CutMethod Method { get; set; }
		public CutOrientation Orientation { get; set; }
		public CutPart CutPart { get; set; }
		public bool ExtendMember { get; set; }
	}

	/// <summary>A cut of a member by a plane.</summary>
	public class CutData
	{
		public Point3D PlanePoint { get; set; }
		public Vector3D NormalVector { get; set; }
		public double Offset { get; set; }
		public CutOrientation Direction { get; set; }
	}

	/// <summary>Everything inside one connection point.</summary>
	public class ConnectionData
	{
		public ReferenceElement ConnectionPoint { get; set; }
		public List<BeamData> Beams { get; set; } = new List<BeamData>();
		public List<PlateData> Plates { get; set; } = new List<PlateData>();
		public List<BoltGrid> BoltGrids { get; set; } = new List<BoltGrid>();
		public List<AnchorGrid> AnchorGrids { get; set; } = new List<AnchorGrid>();
		public List<PinGrid> PinGrids { get; set; } = new List<PinGrid>();
		public List<WeldData> Welds { get; set; } = new List<WeldData>();
		public List<CutBeamByBeamData> CutBeamByBeams { get; set; } = new List<CutBeamByBeamData>();

		/// <summary>The part of this connection a reference points at, or null.</summary>
		internal object FindObject(ReferenceElement reference)
		{
			foreach (PropertyInfo p in typeof(ConnectionData).GetProperties())
			{
				if (p.GetValue(this) is IList list)
				{
					foreach (object item in list)
					{
						if (item is OpenElementId e && e.Id == reference.Id && item.GetType().Name == reference.TypeName)
						{
							return item;
						}
					}
				}
			}
			return null;
		}
	}

	/// <summary>Settings for applying a connection template.</summary>
	public class ApplyConnTemplateSetting
	{
	}

	public class CheckResSummary
	{
		public string Name { get; set; }
		public double CheckValue { get; set; }
		public bool CheckStatus { get; set; }
		public int LoadCaseId { get; set; }
		public string UnityCheckMessage { get; set; }
		public bool Skipped { get; set; }

		public override string ToString() => $"{Name}: {CheckValue} ({(CheckStatus ? "OK" : "not OK")})";
	}

	public class CheckResPlate
	{
		public string Name { get; set; }
		public bool CheckStatus { get; set; }
		public int LoadCaseId { get; set; }
		public double MaxStrain { get; set; }
		public double MaxStress { get; set; }
		public List<int> Items { get; set; } = new List<int>();

		public override string ToString() => $"{Name}: {MaxStrain} ({(CheckStatus ? "OK" : "not OK")})";
	}

	public class CheckResWeld
	{
		public string Name { get; set; }
		public int Id { get; set; }
		public double UnityCheck { get; set; }
		public bool CheckStatus { get; set; }
		public int LoadCaseId { get; set; }
		public List<int> Items { get; set; } = new List<int>();

		public override string ToString() => $"{Name}: {UnityCheck} ({(CheckStatus ? "OK" : "not OK")})";
	}

	public class CheckResBolt
	{
		public string Name { get; set; }
		public double UnityCheck { get; set; }
		public bool CheckStatus { get; set; }
		public int LoadCaseId { get; set; }

		public override string ToString() => $"{Name}: {UnityCheck} ({(CheckStatus ? "OK" : "not OK")})";
	}

	public class CheckResAnchor
	{
		public string Name { get; set; }
		public double UnityCheck { get; set; }
		public bool CheckStatus { get; set; }
		public int LoadCaseId { get; set; }

		public override string ToString() => $"{Name}: {UnityCheck} ({(CheckStatus ? "OK" : "not OK")})";
	}

	public class CheckResConcreteBlock
	{
		public string Name { get; set; }
		public double UnityCheck { get; set; }
		public bool CheckStatus { get; set; }
		public int LoadCaseId { get; set; }

		public override string ToString() => $"{Name}: {UnityCheck} ({(CheckStatus ? "OK" : "not OK")})";
	}

	public class BucklingRes
	{
		public int LoadCaseId { get; set; }
		public int Shape { get; set; }
		public double Factor { get; set; }

		public override string ToString() => $"Load case {LoadCaseId}, shape {Shape}: {Factor}";
	}

	/// <summary>Check results of one connection.</summary>
	public class ConnectionCheckRes
	{
		public string Name { get; set; }
		public Guid ConnectionID { get; set; }
		public int Id { get; set; }
		public List<CheckResSummary> CheckResSummary { get; set; } = new List<CheckResSummary>();
		public List<CheckResPlate> CheckResPlate { get; set; } = new List<CheckResPlate>();
		public List<CheckResWeld> CheckResWeld { get; set; } = new List<CheckResWeld>();
		public List<CheckResBolt> CheckResBolt { get; set; } = new List<CheckResBolt>();
		public List<CheckResAnchor> CheckResAnchor { get; set; } = new List<CheckResAnchor>();
		public List<CheckResConcreteBlock> CheckResConcreteBlock { get; set; } = new List<CheckResConcreteBlock>();
		public List<BucklingRes> BucklingResults { get; set; } = new List<BucklingRes>();

		public override string ToString() => Name;
	}
}
