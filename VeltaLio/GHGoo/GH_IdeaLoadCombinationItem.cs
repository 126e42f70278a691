/*
 * Wraps a single load combination item as Grasshopper data. It is marked only as loading data,
 * with no open-object interface, serializer output or id accessors. Duplicates reuse the source's
 * Value, and IsValid always reports true.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

using IdeaRS.OpenModel.CrossSection;

using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.GHGoo
{
    using LoadCombinationItem = RhinoLoadCombinationItem;
    public class GH_IdeaLoadCombinationItem : GH_Goo<LoadCombinationItem>, IGH_IdeaLoading
    {
        public GH_IdeaLoadCombinationItem()
        {
        }

        public GH_IdeaLoadCombinationItem(LoadCombinationItem loadCombinationItem) : base(loadCombinationItem)
        {

        }

        /// <summary>
        /// Duplicate uses this constructor, which passes the source's Value to the base instead of
        /// creating a new item.
        /// </summary>
        public GH_IdeaLoadCombinationItem(GH_IdeaLoadCombinationItem ghLoadCombinationItem): base(ghLoadCombinationItem.Value) 
        {

        }
        /// <summary>
        /// Calls ToString on Value directly, so Value must be set.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaLoadCombinationItem(this);
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override string TypeDescription
        {
            get { return "IDEALoadCombinationItem"; }
        }

        public override string TypeName
        {
            get { return "PrideZaLoadCombinationItem"; }
        }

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
