/*
 * Wraps a model bolt assembly and keeps its bolt grade as a Rhino-side material, while the bolt
 * dimensions are read straight from the wrapped object. The three constructors differ only in how
 * the grade is found: it is passed in, built from the referenced element, or looked up by id among
 * stored grades. SetIomObject writes the id, the name and a new grade reference back before
 * export.
 */
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Material;
using PrideZa.IOM2Rhino.Factories;
using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;

namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// A bolt assembly with its bolt grade; the dimensions are read from the wrapped model object.
    /// </summary>
    public class RhinoBoltAssembly : OpenModelObject<BoltAssembly>
    {
        public RhinoMaterial BoltGrade { get; set; }

        /// <summary>
        /// These have no setter, so they change only when the wrapped model object changes.
        /// </summary>
        public double Diameter => _iomObject.Diameter;

        public double HeadDiameter => _iomObject.HeadDiameter;

        public double DiagonalHeadDiameter => _iomObject.DiagonalHeadDiameter;

        public double HeadHeight => _iomObject.HeadHeight;

        public double BoreHole => _iomObject.BoreHole;

        public double TensileStressArea => _iomObject.TensileStressArea;

        public double NutThickness => _iomObject.NutThickness;

        /// <summary>
        /// The bolt grade is the material the assembly's reference holds, as an assembly of the
        /// database does.
        /// </summary>
        public RhinoBoltAssembly(BoltAssembly boltAssembly) : this(boltAssembly,
            boltAssembly.BoltGrade?.Element is MaterialBoltGrade grade ? new RhinoMaterial(grade, MaterialType.BoltGrade) : null)
        {
        }

        public RhinoBoltAssembly(BoltAssembly boltAssembly, RhinoMaterial boltGrade) : base(boltAssembly, boltAssembly.Name)
        {
            BoltGrade = boltGrade;
        }

        /// <summary>
        /// An id that no stored grade holds gives a null grade, because GetById returns the default
        /// then.
        /// </summary>
        public RhinoBoltAssembly(BoltAssembly boltAssembly, SimpleStorage<RhinoMaterial> boltGrades) : this(boltAssembly,
            boltAssembly.BoltGrade == null ? null : boltGrades.GetById(boltAssembly.BoltGrade.Id))
        {
        }

        internal override void SetIomObject()
        {
            _iomObject.Id = Id;
            _iomObject.Name = Name;
            // A null grade clears the reference instead of keeping the one the object was read
            // with.
            _iomObject.BoltGrade = BoltGrade == null ? null : new ReferenceElement(BoltGrade.IomObject);
        }

        public override string DefaultPrefix()
        {
            return "BoltAssembly";
        }
    }
}
