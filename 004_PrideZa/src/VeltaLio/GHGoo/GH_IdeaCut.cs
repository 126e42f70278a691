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
    /// Grasshopper wrapper for a cut, exposing its ID, name and GUID and exporting it as XML or
    /// JSON.
    /// </summary>
    public class GH_IdeaCut : GH_Goo<RhinoCut>, IGH_XmlOutputObject, IGH_Cut, IGH_IdeaOpenObject
    {
        public GH_IdeaCut() { }


        public GH_IdeaCut(RhinoCut cut) : base(cut) { }

        /// <summary>
        /// The copy shares the wrapped cut, so a change through one wrapper shows in the other.
        /// </summary>
        public GH_IdeaCut(GH_IdeaCut ghCut) : base(ghCut.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaCut(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEACut";

        public override string TypeName => "PrideZaCut";

        /// <summary>
        /// Read always fails and Write stores nothing, so a cut does not survive saving and
        /// reopening the definition.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
        /// <summary>
        /// Json selects JSON output. Otherwise the cut is returned as XML.
        /// </summary>
        public string GetXmlString(bool Json = false)
        {
            if (Json)
                return Value.DeserializeJson();
            else
            {
                return Value.DeserializeXML();
            }
        }

        public int Id => Value.Id;

        public string Name => Value.Name;

        /// <summary>
        /// The GUID is returned as a string in its default "D" format.
        /// </summary>
        public string UId => Value.Guid.ToString();
    }
}
