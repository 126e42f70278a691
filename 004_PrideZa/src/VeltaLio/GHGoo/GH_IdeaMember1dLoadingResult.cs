using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using PrideZa.IOM2Rhino;
using GH_IO.Serialization;


namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for a member's loading result. It is not saved with the document.
    /// </summary>
    public class GH_IdeaMember1dLoadingResult : GH_Goo<RhinoMemberLoadingResult>
    {
        public GH_IdeaMember1dLoadingResult() { }

        public GH_IdeaMember1dLoadingResult(RhinoMemberLoadingResult Member1dLoadingResult) : base(Member1dLoadingResult) { }

        /// <summary>
        /// The copy shares the wrapped result.
        /// </summary>
        public GH_IdeaMember1dLoadingResult(GH_IdeaMember1dLoadingResult ghMember1dLoadingResult) : base(ghMember1dLoadingResult.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaMember1dLoadingResult(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEAMember1dLoadingResult";

        public override string TypeName => "PrideZaMember1dLoadingResult";

        /// <summary>
        /// Read always fails and Write stores nothing, so the result has to be recomputed after
        /// reopening.
        /// </summary>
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
