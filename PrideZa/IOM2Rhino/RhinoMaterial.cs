using IdeaRS.OpenModel.Material;
using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;

namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// A material of the model; its type tells which material list of the model it belongs to.
    /// </summary>
    public class RhinoMaterial : OpenModelObject<Material>
    {
        public MaterialType MaterialType { get; }

        public RhinoMaterial(Material iomMaterial, MaterialType type) : base(iomMaterial, iomMaterial.Name)
        {
            MaterialType = type;
        }

        internal override void SetIomObject()
        {
            _iomObject.Id = Id;
            _iomObject.Name = Name;
        }

        public override string DefaultPrefix()
        {
            return "Material";
        }
    }
}
