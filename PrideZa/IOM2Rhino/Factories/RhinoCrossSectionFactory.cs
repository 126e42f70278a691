using System;
using IdeaRS.OpenModel.CrossSection;
using PrideZa.IOM2Rhino.RhinoObjects;

namespace PrideZa.IOM2Rhino.Factories
{
    /// <summary>
    /// Makes the Rhino-side cross-section for a model section or for a shape given in Rhino.
    /// </summary>
    public static class RhinoCrossSectionFactory
    {
        /// <summary>
        /// The section's material is looked up by id in the given materials.
        /// </summary>
        public static RhinoCrossSection Create(IdeaRS.OpenModel.CrossSection.CrossSection cs, SimpleStorage<RhinoMaterial> materials)
        {
            switch (cs)
            {
                case CrossSectionParameter parameter:
                    return new RhinoCrossSectionParameteric(parameter, parameter.Material == null ? null : materials.GetById(parameter.Material.Id));
                case CrossSectionComponent component:
                    return new RhinoCrossSectionByOutline(component, materials);
                default:
                    throw new NotSupportedException($"Cross-section {cs.Name} of type {cs.GetType().Name} cannot be read.");
            }
        }

        public static RhinoCrossSection CreateFromRhino(RhinoMaterial material, RhinoCrossSectionShape shape, bool mirrorY, bool mirrorZ, bool isPrinciple, string name)
        {
            return new RhinoCrossSectionParameteric(material, shape, name, mirrorY, mirrorZ, isPrinciple);
        }
    }
}
