// Stand-in for the IdeaRS.OpenModel.Loading types (load groups, cases, combinations) of the open model.
using System.Xml.Serialization;

namespace IdeaRS.OpenModel.Loading
{
	public enum Relation
	{
		And = 0,
		Or = 1,
	}

	public enum LoadGroupType
	{
		Permanent = 0,
		TemporaryComplementary = 1,
		TemporaryDominant = 2,
	}

	public enum LoadCaseType
	{
		PermanentSelfWeight = 0,
		Permanent = 1,
		Impact = 2,
		Seismic = 3,
		Wind = 4,
		SnowDinamic = 5,
		Temporary = 6,
	}

	public enum LoadCaseSubType
	{
		Static = 0,
		Accidental = 1,
		Modal = 2,
		Seismic = 3,
		DirectSpectrum = 4,
		ModalSpectrum = 5,
		RollingLoad = 6,
		ResponseSpectrumAnalysis = 7,
		TimeHistoryAnalysis = 8,
		Enveloped = 9,
		EnvelopedLoadCombinationSet = 10,
		LinearLoadCombinationSet = 11,
		CreatedFromCombination = 12,
	}

	public enum VariableType
	{
		Primary = 0,
		Variable = 1,
		Standard = 2,
		Exclusive = 3,
	}

	[XmlInclude(typeof(LoadGroupEC))]
	public class LoadGroup : OpenElementId
	{
		public string Name { get; set; }
		public Relation Relation { get; set; }
		public LoadGroupType GroupType { get; set; }
		public double GammaQ { get; set; }
		public double Dzeta { get; set; }
		public double GammaGInf { get; set; }
		public double GammaGSup { get; set; }

		public override string ToString() => Name;
	}

	public class LoadGroupEC : LoadGroup
	{
	}

	public class LoadCase : OpenElementId
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public ReferenceElement LoadGroup { get; set; }
		public LoadCaseType LoadType { get; set; }
		public LoadCaseSubType Type { get; set; }
		public VariableType Variable { get; set; }

		public override string ToString() => Name;
	}

	public class CombiItem : OpenElementId
	{
		public double Coeff { get; set; }
		public ReferenceElement LoadCase { get; set; }
		public ReferenceElement Combination { get; set; }
	}

	[XmlInclude(typeof(CombiInputEC))]
	public class CombiInput : OpenElementId
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public List<CombiItem> Items { get; set; } = new List<CombiItem>();

		public override string ToString() => Name;
	}

	public class CombiInputEC : CombiInput
	{
	}
}
