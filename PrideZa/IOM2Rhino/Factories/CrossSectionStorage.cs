/*
 * Holds a model's cross-sections. As each one is added, its material, and the materials of the
 * sections inside a component section, are swapped for the matching object in the shared material
 * storage; a material is added there if it is new.
 */
using PrideZa.IOM2Rhino.RhinoObjects;

namespace PrideZa.IOM2Rhino.Factories
{
    /// <summary>
    /// Cross-sections; their materials, and those of the sections a component section is made of,
    /// are taken into the material storage.
    /// </summary>
    public class CrossSectionStorage : SimpleStorage<RhinoCrossSection>
    {
        private readonly SimpleStorage<RhinoMaterial> _materials;

        public CrossSectionStorage(RhinoModel owner, SimpleStorage<RhinoMaterial> materials) : base(owner)
        {
            _materials = materials;
        }

        public CrossSectionStorage(RhinoModel owner, CrossSectionStorage copyFrom, SimpleStorage<RhinoMaterial> materials) : base(owner, copyFrom)
        {
            _materials = materials;
        }

        /// <summary>
        /// Add runs this before it sets the id. GetOrAdd keeps a null material null, and the inner
        /// sections of a component section do not enter this storage themselves.
        /// </summary>
        protected override void ValidateReferences(RhinoCrossSection item)
        {
            item.Material = _materials.GetOrAdd(item.Material);
            if (item is RhinoComponentCrossSection componentSection)
            {
                foreach (RhinoCrossSectionComponent component in componentSection.Components)
                {
                    component.CrossSection.Material = _materials.GetOrAdd(component.CrossSection.Material);
                }
            }
        }
    }
}
