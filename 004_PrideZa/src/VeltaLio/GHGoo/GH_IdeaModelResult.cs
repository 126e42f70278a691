using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using PrideZa.IOM2Rhino;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for model results. It is not saved with the document.
    /// </summary>
    public class GH_IdeaModelResult : GH_Goo<RhinoModelResult>
    {
        public GH_IdeaModelResult() { }

        public GH_IdeaModelResult(RhinoModelResult modelResult) : base(modelResult) { }

        /// <summary>
        /// The copy holds the same result reference.
        /// </summary>
        public GH_IdeaModelResult(GH_IdeaModelResult ghModelResult) : base(ghModelResult.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaModelResult(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEAModelResult";

        public override string TypeName => "PrideZaModelResult";

        /// <summary>
        /// Read always fails and Write writes nothing, so the results must be recomputed after
        /// reopening.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }
}
