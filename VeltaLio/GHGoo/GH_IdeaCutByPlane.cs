/*
 * Wraps a cut by plane as non-geometric Grasshopper data. It implements the XML-output and cut
 * interfaces but not the open-object one, and it has no Id, Name or UId accessors. GetXmlString
 * hands off to the wrapped object's serializer.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

using IdeaRS.OpenModel;


using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.GHGoo
{
    public class GH_IdeaCutByPlane : GH_Goo<RhinoCutByPlane>, IGH_XmlOutputObject, IGH_Cut
    {
        public GH_IdeaCutByPlane()
        {
        }

        public GH_IdeaCutByPlane(RhinoCutByPlane cut) : base(cut)
        {

        }

        /// <summary>
        /// Duplicate goes through here and passes the source's Value to the base rather than
        /// building a new cut.
        /// </summary>
        public GH_IdeaCutByPlane(GH_IdeaCutByPlane ghCut) : base(ghCut.Value)
        {

        }
        /// <summary>
        /// Expects Value to be set, since it calls ToString on it directly.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaCutByPlane(this);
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
            get { return "IDEACutPlane"; }
        }

        public override string TypeName
        {
            get { return "PrideZaCutByPlane"; }
        }

        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }

        /// <summary>
        /// The default false gives XML; true gives JSON.
        /// </summary>
        public string GetXmlString(bool Json = false)
        {
            if (Json)
            {
                return Value.SerializeJson();
            }
            else
            {
                return Value.SerializeXML();
            }
        }
    }
}
