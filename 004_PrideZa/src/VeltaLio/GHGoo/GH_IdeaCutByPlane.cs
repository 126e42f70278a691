using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using VeltaLio.GHGoo.Interfaces;
using PrideZa.IOM2Rhino.RhinoObjects;
using GH_IO.Serialization;



namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for a cut defined by a plane. Unlike GH_IdeaCut it has no ID, name or
    /// GUID members.
    /// </summary>
    public class GH_IdeaCutByPlane : GH_Goo<RhinoCutByPlane>, IGH_XmlOutputObject, IGH_Cut
    {
        public GH_IdeaCutByPlane() { }


        public GH_IdeaCutByPlane(RhinoCutByPlane cut) : base(cut) { }


        /// <summary>
        /// The copy shares the wrapped cut instance.
        /// </summary>
        public GH_IdeaCutByPlane(GH_IdeaCutByPlane ghCut) : base(ghCut.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaCutByPlane(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEACutPlane";

        public override string TypeName => "PrideZaCutByPlane";

        /// <summary>
        /// Read always fails and Write stores nothing, so this value is lost when the document is
        /// saved.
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
        /// Returns JSON when Json is true and XML otherwise.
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
    }
}
