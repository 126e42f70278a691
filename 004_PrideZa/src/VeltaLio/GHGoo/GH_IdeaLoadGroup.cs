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
    /// Grasshopper wrapper for a load group, exposing its ID, name and GUID. It has no XML or JSON
    /// export.
    /// </summary>
    public class GH_IdeaLoadGroup : GH_Goo<RhinoLoadGroup>, IGH_IdeaOpenObject
    {
        public GH_IdeaLoadGroup() { }
        public GH_IdeaLoadGroup(RhinoLoadGroup loadGroup) : base(loadGroup) { }

        /// <summary>
        /// The copy shares the wrapped group instance.
        /// </summary>
        public GH_IdeaLoadGroup(GH_IdeaLoadGroup ghLoadGroup) : base(ghLoadGroup.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaLoadGroup(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEALoadGroup";

        public override string TypeName => "PrideZaLoadGroup";

        /// <summary>
        /// Not saved with the document. Read always fails and Write writes nothing.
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
