/*
 * Wraps a cut so Grasshopper can pass it between components as non-geometric data. It joins the
 * XML-output, cut and open-object interfaces. GetXmlString hands off to the cut's own serializer.
 * Id, Name and UId read through to the wrapped value. Duplicates reuse the source's Value, and
 * IsValid always reports true.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

using IdeaRS.OpenModel;


using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.GHGoo
{
    using Cut = PrideZa.IOM2Rhino.RhinoObjects.RhinoCut;
    public class GH_IdeaCut : GH_Goo<Cut>, IGH_XmlOutputObject, IGH_Cut, IGH_IdeaOpenObject
    {
        public GH_IdeaCut()
        {
        }

        public GH_IdeaCut(Cut cut) : base(cut) 
        {

        }

        /// <summary>
        /// Duplicate uses this constructor, passing the source's Value to the base instead of
        /// creating a new cut.
        /// </summary>
        public GH_IdeaCut(GH_IdeaCut ghCut): base(ghCut.Value) 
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
            return new GH_IdeaCut(this);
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
            get { return "IDEACut"; }
        }

        public override string TypeName
        {
            get { return "PrideZaCut"; }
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
        /// The default false returns SerializeXML output; true returns SerializeJson output.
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
        /// Gets the id of the cut.
        /// </summary>
        public int Id => Value.Id;

        /// <summary>
        /// Gets the name of the cut.
        /// </summary>
        public string Name => Value.Name;

        /// <summary>
        /// Gets the UID of the cut.
        /// </summary>
        public string UId => Value.Guid.ToString();
    }
}
