using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;
using GH_IO.Serialization;


namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for one entry of a load combination. It counts as loading data but has
    /// no ID, name or GUID.
    /// </summary>
    public class GH_IdeaLoadCombinationItem : GH_Goo<RhinoLoadCombinationItem>, IGH_IdeaLoading
    {
        public GH_IdeaLoadCombinationItem() { }

        public GH_IdeaLoadCombinationItem(RhinoLoadCombinationItem LoadCombinationItem) : base(LoadCombinationItem) { }

        /// <summary>
        /// The copy shares the wrapped item.
        /// </summary>
        public GH_IdeaLoadCombinationItem(GH_IdeaLoadCombinationItem ghLoadCombinationItem) : base(ghLoadCombinationItem.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaLoadCombinationItem(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEALoadCombinationItem";

        public override string TypeName => "PrideZaLoadCombinationItem";

        /// <summary>
        /// Read always fails and Write stores nothing, so these items are not saved with the
        /// document.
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
