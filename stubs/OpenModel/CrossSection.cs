// Stand-in for the IdeaRS.OpenModel.CrossSection types (sections and reinforced sections) of the open model.
using System.Xml.Serialization;
using IdeaRS.OpenModel.Geometry2D;
using IdeaRS.OpenModel.Parameters;

namespace IdeaRS.OpenModel.CrossSection
{
	/// <summary>
	/// Shape family of a parametric section. Values 1..33 are the families the plug-in groups by
	/// their number of plates; 1001 is a section whose shape is not known.
	/// </summary>
	public enum CrossSectionType
	{
		Undefined = 0,
		RolledI = 1,
		RolledTube = 2,
		RolledAngle = 3,
		RolledChannel = 4,
		RolledRectangularHollow = 5,
		RolledBar = 6,
		WeldedTee = 12,
		WeldedI = 13,
		WeldedChannel = 14,
		WeldedBox = 16,
		WeldedRectangularHollow = 17,
		AsymmetricI = 23,
		HaunchedI = 24,
		ColdFormedAngle = 25,
		TaperedI = 28,
		CastellatedI = 29,
		RolledTee = 30,
		ColdFormedChannel = 33,
		Unknown = 1001,
	}

	[XmlInclude(typeof(CrossSectionParameter))]
	[XmlInclude(typeof(CrossSectionComponent))]
	public class CrossSection : OpenElementId
	{
		public string Name { get; set; }

		public override string ToString() => Name;
	}

	/// <summary>Section given by its shape family, named parameters and material.</summary>
	public class CrossSectionParameter : CrossSection
	{
		public CrossSectionType CrossSectionType { get; set; }
		public ReferenceElement Material { get; set; }
		public List<ParameterDouble> Parameters { get; set; } = new List<ParameterDouble>();
	}

	/// <summary>Section made of components, each a region of one material.</summary>
	public class CrossSectionComponent : CrossSection
	{
		public List<CssComponent> Components { get; set; } = new List<CssComponent>();
	}

	public class CssComponent
	{
		public ReferenceElement Material { get; set; }
		public Region2D Geometry { get; set; }
		public int Phase { get; set; }
	}

	public enum TendonBarType
	{
		Internal = 0,
		External = 1,
	}

	public enum MaterialDuct
	{
		Steel = 0,
		Plastic = 1,
	}

	public enum FatigueTypeOfPrestressingSteel
	{
		SteelStrand = 0,
		SteelWire = 1,
		SteelBar = 2,
	}

	public class ReinforcedBar
	{
		public double Diameter { get; set; }
		public ReferenceElement Material { get; set; }
		public Point2D Point { get; set; }
	}

	public class Stirrup
	{
		public double AnchorageLenght { get; set; }
		public double Diameter { get; set; }
		public double DiameterOfMandrel { get; set; }
		public double Distance { get; set; }
		public bool IsClosed { get; set; }
		public bool ShearCheck { get; set; }
		public bool TorsionCheck { get; set; }
		public ReferenceElement Material { get; set; }
		public PolyLine2D Geometry { get; set; }
	}

	public class TendonBar : OpenElementId
	{
		public TendonBarType TendonType { get; set; }
		public int PrestressingOrder { get; set; }
		public int NumStrandsInTendon { get; set; }
		public int Phase { get; set; }
		public FatigueTypeOfPrestressingSteel PrestressReinforcementType { get; set; }
		public ReferenceElement Material { get; set; }
	}

	public class TendonDuct : OpenElementId
	{
		public MaterialDuct MaterialDuct { get; set; }
		public bool IsDebondingTube { get; set; }
		public double Diameter { get; set; }
	}

	/// <summary>Concrete section with its bars, stirrups and tendons.</summary>
	public class ReinforcedCrossSection : OpenElementId
	{
		public string Name { get; set; }
		public ReferenceElement CrossSection { get; set; }
		public List<ReinforcedBar> Bars { get; set; } = new List<ReinforcedBar>();
		public List<Stirrup> Stirrups { get; set; } = new List<Stirrup>();
		public List<TendonBar> TendonBars { get; set; } = new List<TendonBar>();
		public List<TendonDuct> TendonDucts { get; set; } = new List<TendonDuct>();

		public override string ToString() => Name;
	}
}
