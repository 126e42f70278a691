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
    /// Grasshopper wrapper for a load case, exposing its ID, name and GUID.
    /// </summary>
    public class GH_IdeaLoadCase : GH_Goo<RhinoLoadCase>, IGH_IdeaLoading,IGH_IdeaOpenObject
    {
        public GH_IdeaLoadCase() { }

        public GH_IdeaLoadCase(RhinoLoadCase loadCase) : base(loadCase) { }

        /// <summary>
        /// The copy shares the wrapped load case and does not deep copy it.
        /// </summary>
        public GH_IdeaLoadCase(GH_IdeaLoadCase ghLoadCase) : base(ghLoadCase.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaLoadCase(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEALoadCase";

        public override string TypeName => "PrideZaLoadCase";

        /// <summary>
        /// Read always fails and Write writes nothing, so load cases are not kept in saved
        /// documents.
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
