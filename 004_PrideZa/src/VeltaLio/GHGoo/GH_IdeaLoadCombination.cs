using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using VeltaLio.GHGoo.Interfaces;
using PrideZa.IOM2Rhino.RhinoObjects;
using GH_IO.Serialization;


namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for a load combination, exposing its ID, name and GUID.
    /// </summary>
    public class GH_IdeaLoadCombination : GH_Goo<RhinoLoadCombination>, IGH_IdeaLoading, IGH_IdeaOpenObject
    {
        public GH_IdeaLoadCombination() { }

        public GH_IdeaLoadCombination(RhinoLoadCombination loadCombination) : base(loadCombination) { }

        /// <summary>
        /// Shallow copy: both wrappers point to the same combination object.
        /// </summary>
        public GH_IdeaLoadCombination(GH_IdeaLoadCombination ghLoadCombination) : base(ghLoadCombination.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaLoadCombination(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEALoadCombination";

        public override string TypeName => "PrideZaLoadCombination";

        /// <summary>
        /// Not saved with the document. Read always fails and Write stores nothing, so the value
        /// has to be rebuilt after reopening.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
        public int Id => Value.Id;

        public string Name => Value.Name;

        /// <summary>
        /// The GUID is formatted as a string using the default format.
        /// </summary>
        public string UId => Value.Guid.ToString();
    }
}
