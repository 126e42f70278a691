using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using PrideZa.IOM2Rhino.RhinoObjects;
using GH_IO.Serialization;


namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for a cross-section shape. It is not saved with the document: Write
    /// stores nothing and Read reports failure.
    /// </summary>
    public class GH_IdeaCrossSectionShape : GH_Goo<RhinoCrossSectionShape>
    {
        public GH_IdeaCrossSectionShape() { }


        public GH_IdeaCrossSectionShape(RhinoCrossSectionShape css) : base(css) { }

        /// <summary>
        /// The copy shares the same wrapped shape instance and does not clone it.
        /// </summary>
        public GH_IdeaCrossSectionShape(GH_IdeaCrossSectionShape ghShape) : base(ghShape.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaCrossSectionShape(this);
        }

        /// <summary>
        /// Always valid, even when Value is null, so a null here fails later in ToString.
        /// </summary>
        public override bool IsValid => true;

        public override string TypeDescription => "IDEACrossSectionShape";

        public override string TypeName => "PrideZaCrossSectionShape";

        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }

    }
}
