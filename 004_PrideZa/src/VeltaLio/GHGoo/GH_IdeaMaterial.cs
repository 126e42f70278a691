using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino;
using VeltaLio.GHGoo.Interfaces;
using GH_IO.Serialization;



namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for a material, exposing its ID, name and GUID and exporting it as XML
    /// or JSON.
    /// </summary>
    public class GH_IdeaMaterial : GH_Goo<RhinoMaterial>, IGH_XmlOutputObject, IGH_IdeaOpenObject
    {
        public GH_IdeaMaterial() { }

        public GH_IdeaMaterial(RhinoMaterial project) : base(project) { }

        /// <summary>
        /// The copy holds the same material reference.
        /// </summary>
        public GH_IdeaMaterial(GH_IdeaMaterial ghProject) : base(ghProject.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaMaterial(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEAMaterial";

        public override string TypeName => "PrideZaMaterial";

        /// <summary>
        /// Read always fails and Write stores nothing, so materials are not kept in saved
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
        /// <summary>
        /// Json selects JSON output. Otherwise the material is returned as XML.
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
        /// The GUID is formatted as a string using the default format.
        /// </summary>
        public string UId => Value.Guid.ToString();
    }
}
