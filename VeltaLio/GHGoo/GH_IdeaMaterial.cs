/*
 * Wraps a material so Grasshopper parameters can carry it as non-geometric data. It joins the
 * XML-output and open-object interfaces, and GetXmlString hands off to the material's own XML or
 * JSON serializer. Id, Name and UId read through to the wrapped material. Duplicates reuse the
 * source's Value, and IsValid always reports true.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

using IdeaRS.OpenModel.CrossSection;


using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.GHGoo
{
    using Material = PrideZa.IOM2Rhino.RhinoMaterial;
    public class GH_IdeaMaterial : GH_Goo<Material>, IGH_XmlOutputObject, IGH_IdeaOpenObject
    {
        public GH_IdeaMaterial()
        {
        }

        public GH_IdeaMaterial(Material material) : base(material) 
        {

        }

        /// <summary>
        /// Duplicate uses this constructor, which passes the source's Value to the base instead of
        /// building a new material.
        /// </summary>
        public GH_IdeaMaterial(GH_IdeaMaterial ghMaterial): base(ghMaterial.Value) 
        {

        }
        /// <summary>
        /// Expects Value to be set, as it calls ToString on it directly.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaMaterial(this);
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
            get { return "IDEAMaterial"; }
        }

        public override string TypeName
        {
            get { return "PrideZaMaterial"; }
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
        /// The default false returns SerializeXML output; true switches to SerializeJson.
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

        /// <summary>
        /// Gets the id of the material.
        /// </summary>
        public int Id => Value.Id;

        /// <summary>
        /// Gets the name of the material.
        /// </summary>
        public string Name => Value.Name;

        /// <summary>
        /// Gets the UID of the material.
        /// </summary>
        public string UId => Value.Guid.ToString();
    }
}
