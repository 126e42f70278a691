using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino;
using GH_IO.Serialization;



namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for a BIM model. Its type name and description say "Project", not
    /// "ModelBIM".
    /// </summary>
    public class GH_IdeaModelBIM : GH_Goo<RhinoModelBim>
    {
        public GH_IdeaModelBIM() { }

        public GH_IdeaModelBIM(RhinoModelBim project) : base(project) { }

        /// <summary>
        /// The copy shares the wrapped model.
        /// </summary>
        public GH_IdeaModelBIM(GH_IdeaModelBIM ghProject) : base(ghProject.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaModelBIM(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEAProject";

        public override string TypeName => "PrideZaProject";

        /// <summary>
        /// Not saved with the document. Read always fails and Write stores nothing.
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
