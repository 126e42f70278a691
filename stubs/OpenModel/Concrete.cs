// Stand-in for the IdeaRS.OpenModel.Concrete types (reinforced concrete check members and their setup) of the open model.
using System.Xml.Serialization;
using IdeaRS.OpenModel.Concrete.Load;

namespace IdeaRS.OpenModel.Concrete
{
	/// <summary>
	/// Only NoAnnex is defined in this stub; the open model's NationalAnnexCode also has values for
	/// the national annexes it supports.
	/// </summary>
	public enum NationalAnnexCode { NoAnnex = 0 }
	public enum ConcreteMemberType { Beam = 0, Column = 1, WallColumn = 2 }
	public enum InputValue { EstimatedValue = 0, UserValue = 1, Calculated = 2 }
	public enum SupportType { Base = 0, Pinned = 1, Fixed = 2, Free = 3 }
	public enum ImperfectionDirection { Both = 0, Y = 1, Z = 2 }
	public enum EffectConsideredType { First = 0, Second = 1 }
	public enum SecondOrderEffectMethodEc2 { Method1 = 0, Method2 = 1 }
	public enum ExposureClassEc2 { None = 0, XC1, XC2, XC3, XC4, XD1, XD2, XD3, XS1, XS2, XS3, XF1, XF2, XF3, XF4, XA1, XA2, XA3 }
	public enum TypeOfCalculationDeflection { Deflection = 0, Slenderness = 1 }
	public enum TypeOfSupportConditions { Cantilever = 0, SimplySupported = 1, EndSpan = 2, InteriorSpan = 3 }
	public enum TypeDeflectionSheme { ContinuousBeam = 0, SimpleBeam = 1 }
	public enum MemberImportance { Class1 = 0, Class2 = 1, Class3 = 2 }
	public enum DeflectionRequirementEc2 { Aesthetic = 0, Damage = 1 }

	/// <summary>A member checked as reinforced concrete.</summary>
	public class CheckMember1D : OpenElementId
	{
	}

	/// <summary>Section of a check member with its extreme loadings.</summary>
	public class StandardCheckSection : OpenElementId
	{
		public string Description { get; set; }
		public ReferenceElement CheckMember { get; set; }
		public ReferenceElement ReinfSection { get; set; }
		public List<StandardCheckSectionExtreme> Extremes { get; set; } = new List<StandardCheckSectionExtreme>();
	}

	public class StandardCheckSectionExtreme
	{
		public string Description { get; set; }
		public LoadingULS Fundamental { get; set; }
		public LoadingSLS Characteristic { get; set; }
		public LoadingSLS QuasiPermanent { get; set; }
	}

	public class CalculationSetup
	{
		public bool UlsResponse { get; set; }
		public bool UlsDiagram { get; set; }
		public bool UlsShear { get; set; }
		public bool UlsTorsion { get; set; }
		public bool UlsInteraction { get; set; }
		public bool SlsCrack { get; set; }
		public bool SlsStressLimitation { get; set; }
		public bool Detailing { get; set; }
	}

	public class ColumnDataEc2
	{
		public InputValue ImperfectionsInput { get; set; }
		public InputValue SecondOrderEffectInput { get; set; }
		public InputValue EffectiveLength { get; set; }
		public bool CalculateY { get; set; }
		public bool CalculateZ { get; set; }
		public bool BracedY { get; set; }
		public bool BracedZ { get; set; }
		public bool GeometricImperfectionsULS { get; set; }
		public bool GeometricImperfectionsSLS { get; set; }
		public bool Calculation2ndOrderEffect { get; set; }
		public double L { get; set; }
		public double L0Y { get; set; }
		public double L0Z { get; set; }
		public double TotalL { get; set; }
		public SupportType SupportTopY { get; set; }
		public SupportType SupportTopZ { get; set; }
		public SupportType SupportBottomY { get; set; }
		public SupportType SupportBottomZ { get; set; }
		public ImperfectionDirection ImperfectionDirection { get; set; }
		public EffectConsideredType EffectConsidered { get; set; }
		public int NumberOfVerticalMembersY { get; set; }
		public int NumberOfVerticalMembersZ { get; set; }
		public SecondOrderEffectMethodEc2 SecondOrderEffectMethod { get; set; }
	}

	public class ExposureClassesDataEc2
	{
		public bool NoCorrosionCheck { get; set; }
		public bool CarbonationCheck { get; set; }
		public bool ChloridesCheck { get; set; }
		public bool ChloridesFromSeaCheck { get; set; }
		public bool FreezeAttackCheck { get; set; }
		public bool ChemicalAttackCheck { get; set; }
		public ExposureClassEc2 Carbonation { get; set; }
		public ExposureClassEc2 Chlorides { get; set; }
		public ExposureClassEc2 ChloridesFromSea { get; set; }
		public ExposureClassEc2 FreezeAttack { get; set; }
		public ExposureClassEc2 ChemicalAttack { get; set; }
	}

	public class BeamDataEc2
	{
		public TypeOfCalculationDeflection TypeOfCalculation { get; set; }
		public double Ln { get; set; }
		public double BeamSpanLength { get; set; }
		public double WidthOfSupportLeft { get; set; }
		public double WidthOfSupportRight { get; set; }
		public double RequiredCamber { get; set; }
		public TypeOfSupportConditions TypeOfSupportLeft { get; set; }
		public TypeOfSupportConditions TypeOfSupportRight { get; set; }
		public TypeDeflectionSheme DeflectionSheme { get; set; }
		public bool CheckLimitDeflection { get; set; }
		public bool IsUserLimitDeflection { get; set; }
		public bool CheckLimitDeflRheoEffects { get; set; }
		public bool IsAbsValueLimitDeflection { get; set; }
		public bool IsYDirectionData { get; set; }
	}

	/// <summary>Design data of a concrete check member.</summary>
	public class ConcreteMemberDataEc2 : OpenElementId
	{
		public ReferenceElement Element { get; set; }
		public ConcreteMemberType MemberType { get; set; }
		public CalculationSetup CalculationSetup { get; set; }
		public ColumnDataEc2 ColumnData { get; set; }
		public ExposureClassesDataEc2 ExposureClassesData { get; set; }
		public BeamDataEc2 BeamData { get; set; }
		public double RelativeHumidity { get; set; }
		public InputValue CreepCoeffInfinityValue { get; set; }
		public double CreepCoeffInfinity { get; set; }
		public MemberImportance MemberImportance { get; set; }
		public double CoeffKxForWmax { get; set; }
		public DeflectionRequirementEc2 DeflectionRequirement { get; set; }
	}

	public class ConcreteSetupEc2 : OpenElementId
	{
		public NationalAnnexCode Annex { get; set; }
	}

	[XmlInclude(typeof(ProjectDataConcreteEc2))]
	public class ProjectDataConcrete
	{
	}

	public class ProjectDataConcreteEc2 : ProjectDataConcrete
	{
		public double DesignWorkingLife { get; set; }
	}
}

namespace IdeaRS.OpenModel.Concrete.Load
{
	public class LoadingULS
	{
		public IdeaRS.OpenModel.Result.ResultOfInternalForces InternalForces { get; set; }
	}

	public class LoadingSLS
	{
		public IdeaRS.OpenModel.Result.ResultOfInternalForces InternalForces { get; set; }
	}
}

namespace IdeaRS.OpenModel.Annotation
{
	/// <summary>A text note in the model.</summary>
	public class TextNote
	{
		public string Text { get; set; }
	}
}
