using System.Collections.Generic;
using System.Linq;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Parameters;
using PrideZa.IOM2Rhino.Factories;
using PrideZa.IOM2Rhino.Libraries;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
    /// <summary>
    /// A cross-section given by a shape: written to the model as a section of the shape's family
    /// with its named dimensions. Mirror Y mirrors the outlines across the member's local Z axis,
    /// Mirror Z across its local Y axis.
    /// </summary>
    public class RhinoCrossSectionParameteric : RhinoCrossSection
    {
        private RhinoCrossSectionShape _shape;

        public bool MirrorY { get; }

        public bool MirrorZ { get; }

        public bool Principle { get; }

        public RhinoCrossSectionParameteric(RhinoMaterial material, RhinoCrossSectionShape shape, string name, bool mirrorY, bool mirrorZ, bool principle) : base(name, material)
        {
            _iomObject = new CrossSectionParameter();
            _shape = shape;
            MirrorY = mirrorY;
            MirrorZ = mirrorZ;
            Principle = principle;
        }

        internal RhinoCrossSectionParameteric(CrossSectionParameter crossSection, RhinoMaterial material) : base(crossSection, material)
        {
            _shape = new RhinoCrossSectionShapeByName(crossSection);
        }

        /// <summary>
        /// The name of a named shape, else empty.
        /// </summary>
        public string ShapeName => (_shape as RhinoCrossSectionShapeByName)?.Name ?? "";

        public CrossSectionType CrossSectionType
        {
            get
            {
                switch (_shape)
                {
                    case RhinoCrossSectionShapeByName byName:
                        return byName.CrossSectionType;
                    case RhinoCrossSectionShapeParametric parametric:
                        return parametric.GetCrossSectionType();
                    default:
                        return CrossSectionFactory.XsecType.Unknown;
                }
            }
        }

        /// <summary>
        /// The dimensions of a named shape, else those the model section holds.
        /// </summary>
        private List<ParameterDouble> Parameters => (_shape as RhinoCrossSectionShapeByName)?.Parameters ?? ((CrossSectionParameter)_iomObject).Parameters;

        public List<double> GetParameterValues()
        {
            return Parameters.ConvertAll(x => x.Value);
        }

        public List<string> GetParameterDescriptors()
        {
            return Parameters.ConvertAll(x => x.Name);
        }

        public override List<PolyCurve> Outlines
        {
            get
            {
                Transform mirror = Transform.Identity;
                mirror[0, 0] = MirrorY ? -1 : 1;
                mirror[1, 1] = MirrorZ ? -1 : 1;
                return _shape.Outlines.Select(x =>
                {
                    PolyCurve outline = x.DuplicatePolyCurve();
                    outline.Transform(mirror);
                    return outline;
                }).ToList();
            }
        }

        /// <summary>
        /// The new shape is written to the model even for a section read from it.
        /// </summary>
        public void SetShapeByNameFromDB(DatabaseShape shape)
        {
            _shape = new RhinoCrossSectionShapeByName(shape);
            _isImported = false;
        }

        /// <summary>
        /// A section read from a model keeps its family and dimensions there. A named shape with no
        /// catalogue values is written under the shape's name, which is what a section library knows.
        /// </summary>
        internal override void SetIomObject()
        {
            CrossSectionParameter crossSection = (CrossSectionParameter)_iomObject;
            crossSection.Id = Id;
            crossSection.Name = ShapeName != "" && Parameters.Count == 0 ? ShapeName : Name;
            crossSection.Material = Material == null ? null : new ReferenceElement(Material.IomObject);
            if (!_isImported)
            {
                crossSection.CrossSectionType = CrossSectionType;
                crossSection.Parameters = Parameters.ToList();
            }
        }

        public override object Duplicate()
        {
            return new RhinoCrossSectionParameteric(Material, _shape, Name, MirrorY, MirrorZ, Principle);
        }
    }
}
