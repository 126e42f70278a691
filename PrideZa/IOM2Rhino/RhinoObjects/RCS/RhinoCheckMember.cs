/*
 * Wraps a concrete check of one reinforced cross-section under six given internal forces and turns
 * it into IDEA OpenModel objects. The constructor only stores the section wrapper, description and
 * forces, leaving an empty CheckMember1D as the wrapped object. AddToOpenModel then builds a new
 * check member, a check section that references it and the matching reinforced section already in
 * the model, one load extreme, and an EC2 concrete member setup. It adds those three objects to
 * the model. Baking to Rhino does nothing for this type, and Duplicate rebuilds the wrapper from
 * the stored fields.
 */
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Concrete;
using IdeaRS.OpenModel.Concrete.Load;
using IdeaRS.OpenModel.Model;
using IdeaRS.OpenModel.Result;
using PrideZa.IOM2Rhino.OpenModelRS;
using Rhino;
using System.Linq;

namespace PrideZa.IOM2Rhino.RhinoObjects.RCS
{
    /// <summary>
    /// Wrapper for check member 1D.
    /// </summary>
    public class RhinoCheckMember : OpenModelObject<CheckMember1D>
    {
        /// <summary>
        /// Held by reference, not copied; AddToOpenModel reads its Id only when it runs, and
        /// Duplicate hands the same instance to the copy.
        /// </summary>
        private RhinoReinforcedCrossSection _reinforcedCrossSection;
        /// <summary>
        /// Becomes the Description of the StandardCheckSection built in AddToOpenModel.
        /// </summary>
        private string _description;
        /// <summary>
        /// The internal forces of the check section, written by AddToOpenModel as its ULS and SLS
        /// characteristic forces.
        /// </summary>
        private double _n;
        /// <summary>
        /// Like _n, each force is copied unchanged into both loadings, with no unit conversion in
        /// this class.
        /// </summary>
        private double _qy;
        private double _qz;
        private double _mx;
        private double _my;
        private double _mz;

        /// <summary>
        /// Reference to RhinoReinforcedCrossSection instance.
        /// </summary>
        public RhinoReinforcedCrossSection ReinforcedCrossSection
        {
            get { return _reinforcedCrossSection; }
            set
            {
                // Replacing the section after construction changes which reinforced section
                // AddToOpenModel looks up, but the name passed to the base constructor still comes
                // from the first section's Name.
                _reinforcedCrossSection = value;
            }
        }

        /// <summary>
        /// Creates instance of RhinoCheckMember.
        /// </summary>
        /// <param name="rcs">RhinoReinforcedCrossSection instance the check member is assign to</param>
        /// <param name="description">Description of the check section</param>
        /// <param name="n">Check member internal force N</param>
        /// <param name="qy">Check member internal force Qy</param>
        /// <param name="qz">Check member internal force Qz</param>
        /// <param name="mx">Check member internal force Mx</param>
        /// <param name="my">Check member internal force My</param>
        /// <param name="mz">Check member internal force Mz</param>
        public RhinoCheckMember(RhinoReinforcedCrossSection rcs, string description, double n, double qy, double qz, double mx, double my, double mz) : base("CheckMember-" + rcs.Name, 0)
        {
            // rcs must not be null: the base constructor argument reads rcs.Name before this body
            // runs, so a null section throws there.
            _reinforcedCrossSection = rcs;
            _description = description;
            _n = n;
            _qy = qy;
            _qz = qz;
            _mx = mx;
            _my = my;
            _mz = mz;

            _iomObject = new CheckMember1D();
        }

        /// <summary>
        /// Adds RhinoCheckMember to IOM IdeaRS.OpenModel.OpenModel object.
        /// </summary>
        /// <param name="model">OpenModel to add RhinoCheckMember to</param>
        public override void AddToOpenModel(OpenModel model)
        {
            // The check member and the check section both take this wrapper's Id, so they share
            // one number. The reinforced section is found by matching _reinforcedCrossSection.Id
            // against model.ReinforcedCrossSection. That section must already be in the model, or
            // FirstOrDefault yields null and null is what ReferenceElement receives.
            CheckMember1D iomCheckMember = new CheckMember1D()
            {
                Id = Id
            };
            // add check section
            StandardCheckSection iomCheckSection =
          new StandardCheckSection()
          {
              Id = Id,
              Description = _description,
              CheckMember = new ReferenceElement(iomCheckMember),

              ReinfSection = new ReferenceElement(model.ReinforcedCrossSection.
                  FirstOrDefault(r => r.Id == _reinforcedCrossSection.Id))
          };

            // The ULS and SLS characteristic forces are the ones passed to the constructor; all
            // quasi-permanent forces are zero.
            var iomLoad = new StandardCheckSectionExtreme()
            {
                Description = "Default",
                Fundamental = new LoadingULS()
                {
                    InternalForces = new ResultOfInternalForces()
                    {
                        N = _n,
                        Qy = _qy,
                        Qz = _qz,
                        Mx = _mx,
                        My = _my,
                        Mz = _mz
                    }
                },

                Characteristic = new LoadingSLS()
                {
                    InternalForces = new ResultOfInternalForces()
                    {
                        N = _n,
                        Qy = _qy,
                        Qz = _qz,
                        Mx = _mx,
                        My = _my,
                        Mz = _mz
                    }
                },

                QuasiPermanent = new LoadingSLS()
                {
                    InternalForces = new ResultOfInternalForces()
                    {
                        N = 0.0,
                        Qy = 0,
                        Qz = 0,
                        Mx = 0,
                        My = 0,
                        Mz = 0
                    }
                }
            };

            // This method attaches one extreme, named "Default". Its fundamental and
            // characteristic loadings hold identical force values, and its quasi-permanent loading
            // is all zeros.
            iomCheckSection.Extremes.Add(iomLoad);

            // Every value in this setup is fixed: a wall/column member, all ULS and SLS checks
            // plus detailing switched on, L and both effective lengths 3, relative humidity 0.65
            // and creep coefficient 2.50. None of the wrapper's fields feed it. Only Element ties
            // it to this check, pointing at the same iomCheckMember instance the check section
            // references.
            var iomConcreteMemberSetup = new ConcreteMemberDataEc2()
            {
                Element = new ReferenceElement(iomCheckMember),
                MemberType = ConcreteMemberType.WallColumn,
                CalculationSetup = new CalculationSetup()
                {
                    UlsResponse = true,
                    UlsDiagram = true,
                    UlsShear = true,
                    UlsTorsion = true,
                    UlsInteraction = true,
                    SlsCrack = true,
                    SlsStressLimitation = true,
                    Detailing = true
                },
                ColumnData = new ColumnDataEc2()
                {
                    ImperfectionsInput = InputValue.EstimatedValue,
                    SecondOrderEffectInput = InputValue.EstimatedValue,
                    CalculateY = false,
                    CalculateZ = false,
                    L = 3,
                    EffectiveLength = InputValue.EstimatedValue,
                    L0Y = 3.00,
                    L0Z = 3.00,
                    SupportTopY = SupportType.Base,
                    SupportTopZ = SupportType.Base,
                    SupportBottomY = SupportType.Base,
                    SupportBottomZ = SupportType.Base,
                    ImperfectionDirection = ImperfectionDirection.Both,
                    BracedY = false,
                    BracedZ = false,
                    GeometricImperfectionsULS = true,
                    GeometricImperfectionsSLS = false,
                    EffectConsidered = EffectConsideredType.Second,
                    TotalL = 20,
                    NumberOfVerticalMembersY = 1,
                    NumberOfVerticalMembersZ = 1,
                    Calculation2ndOrderEffect = true,
                    SecondOrderEffectMethod = SecondOrderEffectMethodEc2.Method1
                },
                ExposureClassesData = new ExposureClassesDataEc2()
                {
                    NoCorrosionCheck = false,
                    CarbonationCheck = true,
                    Carbonation = ExposureClassEc2.XC3,
                    ChloridesCheck = true,
                    Chlorides = ExposureClassEc2.XD1,
                    ChloridesFromSeaCheck = false,
                    ChloridesFromSea = ExposureClassEc2.XS1,
                    FreezeAttackCheck = false,
                    FreezeAttack = ExposureClassEc2.XF1,
                    ChemicalAttackCheck = false,
                    ChemicalAttack = ExposureClassEc2.XA1
                },
                BeamData = new BeamDataEc2()
                {
                    TypeOfCalculation = TypeOfCalculationDeflection.Deflection,
                    Ln = 1,
                    BeamSpanLength = 1,
                    TypeOfSupportLeft = TypeOfSupportConditions.Cantilever,
                    TypeOfSupportRight = TypeOfSupportConditions.Cantilever,
                    WidthOfSupportLeft = 0.4,
                    WidthOfSupportRight = 0.4,
                    DeflectionSheme = TypeDeflectionSheme.ContinuousBeam,
                    CheckLimitDeflection = true,
                    IsUserLimitDeflection = false,
                    CheckLimitDeflRheoEffects = false,
                    IsAbsValueLimitDeflection = false,
                    RequiredCamber = 0.00,
                    IsYDirectionData = false
                },
                RelativeHumidity = 0.65,
                CreepCoeffInfinityValue = InputValue.EstimatedValue,
                CreepCoeffInfinity = 2.50,
                MemberImportance = MemberImportance.Class2,
                CoeffKxForWmax = 1.00,
                DeflectionRequirement = DeflectionRequirementEc2.Aesthetic
            };

            _iomObject = iomCheckMember;

            ValidateToIomModel(model);
            // The member is added before the section and the setup, both of which hold references
            // to it.
            model.AddObject(iomCheckMember);
            model.AddObject(iomCheckSection);
            model.AddObject(iomConcreteMemberSetup);
        }

        /// <summary>
        /// Bakes the object to the rhino doc.
        /// </summary>
        /// <param name="doc">The document to bake the object to.</param>
        /// <param name="options">Import options.</param>
        public override void BakeToRhino(RhinoDoc doc, RhinoImportOptions options)
        {
        }

        /// <summary>
        /// Gets the objects prefix in user data.
        /// </summary>
        /// <returns>The prefix.</returns>
        public override string DefaultPrefix()
        {
            // Matches the "CheckMember-" prefix the constructor builds into the object's name.
            return "CheckMember";
        }

        /// <summary>
        /// Duplicates the object.
        /// </summary>
        /// <returns>Duplicated object.</returns>
        public override object Duplicate()
        {
            // The copy shares the same RhinoReinforcedCrossSection instance and the same force
            // values. Its wrapped object is again an empty CheckMember1D until its own
            // AddToOpenModel call.
            return new RhinoCheckMember(_reinforcedCrossSection, _description, _n, _qy, _qz, _mx, _my, _mz);
        }
    }
}
