using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino;
using GH_IO.Serialization;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for a member result. It is not saved with the document.
    /// </summary>
    public class GH_IdeaMember1dResult : GH_Goo<RhinoMemberResult>
    {
        public GH_IdeaMember1dResult() { }

        public GH_IdeaMember1dResult(RhinoMemberResult Member1dResult) : base(Member1dResult) { }

        /// <summary>
        /// The copy holds the same result reference.
        /// </summary>
        public GH_IdeaMember1dResult(GH_IdeaMember1dResult ghMember1dResult) : base(ghMember1dResult.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaMember1dResult(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEAMember1dResult";

        public override string TypeName => "PrideZaMember1dResult";

        /// <summary>
        /// Read always fails and Write writes nothing.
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
