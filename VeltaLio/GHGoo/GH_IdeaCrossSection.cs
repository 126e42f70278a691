/*
 * Wraps a cross-section so Grasshopper parameters can pass it between components as non-geometric
 * data. IsValid always reports true. GetXmlString hands off to the object's own XML or JSON
 * serializer. Id, Name and UId read through to Value.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using GH_IO;
using GH_IO.Serialization;

using IdeaRS.OpenModel.CrossSection;


using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.GHGoo
{
    using CrossSection = PrideZa.IOM2Rhino.RhinoCrossSection;
    public class GH_IdeaCrossSection : GH_Goo<CrossSection>, IGH_XmlOutputObject, IGH_IdeaOpenObject
    {
        public GH_IdeaCrossSection()
        {
        }

        public GH_IdeaCrossSection(CrossSection css) : base(css) 
        {

        }

        /// <summary>
        /// Duplicate builds its result through this constructor, passing the source's Value on
        /// rather than creating a new cross-section.
        /// </summary>
        public GH_IdeaCrossSection(GH_IdeaCrossSection ghCrossSection): base(ghCrossSection.Value) 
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
            return new GH_IdeaCrossSection(this);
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
            get { return "IDEACrossSection"; }
        }

        public override string TypeName
        {
            get { return "PrideZaCrossSection"; }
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
        /// The default false returns XML; passing true returns JSON instead.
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
        /// Gets the id of the cross section.
        /// </summary>
        public int Id => Value.Id;

        /// <summary>
        /// Gets the name of the cross section.
        /// </summary>
        public string Name => Value.Name;

        /// <summary>
        /// Gets the UID of the cross section.
        /// </summary>
        public string UId => Value.Guid.ToString();
    }
}
