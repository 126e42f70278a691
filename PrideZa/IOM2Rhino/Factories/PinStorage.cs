/*
 * Holds a model's pins. On add, each pin's material is swapped for the matching one in the shared
 * material storage, and the material is added if none has its guid or name.
 */
using PrideZa.IOM2Rhino.RhinoObjects;

namespace PrideZa.IOM2Rhino.Factories
{
    /// <summary>
    /// Pins; their materials are taken into the material storage.
    /// </summary>
    public class PinStorage : SimpleStorage<RhinoPin>
    {
        private readonly SimpleStorage<RhinoMaterial> _materials;

        public PinStorage(RhinoModel owner, SimpleStorage<RhinoMaterial> materials) : base(owner)
        {
            _materials = materials;
        }

        public PinStorage(RhinoModel owner, PinStorage copyFrom, SimpleStorage<RhinoMaterial> materials) : base(owner, copyFrom)
        {
            _materials = materials;
        }

        protected override void ValidateReferences(RhinoPin item)
        {
            // A pin without a material keeps null.
            item.Material = _materials.GetOrAdd(item.Material);
        }
    }
}
