// Stand-in for the IdeaRS.OpenModel.Material types (materials, bolt assemblies, pins) of the open model.
using System.Xml.Serialization;

namespace IdeaRS.OpenModel.Material
{
	[XmlInclude(typeof(MatSteel))]
	[XmlInclude(typeof(MatConcrete))]
	[XmlInclude(typeof(MatReinforcement))]
	[XmlInclude(typeof(MatWelding))]
	[XmlInclude(typeof(MaterialBoltGrade))]
	public class Material : OpenElementId
	{
		/// <summary>
		/// Only a name is kept on materials in this stub, whereas the library's material classes
		/// also carry values such as elastic modulus and Poisson's ratio, and its steel class adds
		/// yield and ultimate strengths.
		/// </summary>
		public string Name { get; set; }

		public override string ToString() => Name;
	}

	public class MatSteel : Material
	{
	}

	public class MatConcrete : Material
	{
	}

	public class MatReinforcement : Material
	{
	}

	public class MatWelding : Material
	{
	}

	public class MaterialBoltGrade : Material
	{
	}

	public class BoltAssembly : OpenElementId
	{
		public string Name { get; set; }
		public ReferenceElement BoltGrade { get; set; }
		public double Diameter { get; set; }
		public double HeadDiameter { get; set; }
		public double DiagonalHeadDiameter { get; set; }
		public double HeadHeight { get; set; }
		public double BoreHole { get; set; }
		public double TensileStressArea { get; set; }
		public double NutThickness { get; set; }

		public override string ToString() => Name;
	}

	public class Pin : OpenElementId
	{
		public string Name { get; set; }
		public ReferenceElement Material { get; set; }
		public double Diameter { get; set; }
		public double HoleDiameter { get; set; }
		public bool HasPinCap { get; set; }
		public double PinCapDiameter { get; set; }
		public double PinCapThickness { get; set; }
		public double PinOverlap { get; set; }
		public bool LoadFromLibrary { get; set; }

		public override string ToString() => Name;
	}
}
