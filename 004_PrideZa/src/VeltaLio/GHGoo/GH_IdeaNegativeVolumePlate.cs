using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;
using GH_IO.Serialization;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for a negative volume shaped like a plate. It can cut and act as a
    /// negative volume, but unlike the member version it is not an added member.
    /// </summary>
    public class GH_IdeaNegativeVolumePlate : GH_Goo<RhinoNegativeVolumePlate>, IGH_XmlOutputObject,
                                                IGH_CuttingObject, IGH_NegativeVolume, IGH_IdeaOpenObject
    {
        public GH_IdeaNegativeVolumePlate() { }

        public GH_IdeaNegativeVolumePlate(RhinoNegativeVolumePlate NegativeVolumePlate) : base(NegativeVolumePlate) { }


        /// <summary>
        /// The copy shares the wrapped plate volume.
        /// </summary>
        public GH_IdeaNegativeVolumePlate(GH_IdeaNegativeVolumePlate ghNegativeVolumePlate) : base(ghNegativeVolumePlate.Value) { }

 
        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaNegativeVolumePlate(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEANegativeVolumePlate";

        public override string TypeName => "PrideZaNegativeVolumePlate";

        /// <summary>
        /// Read always fails and Write writes nothing, so plate volumes are not saved with the
        /// document.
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
        /// <summary>
        /// Returns the wrapped object itself, so changes made through it affect this wrapper.
        /// </summary>
        public INegativeVolume GetValue()
        {
            return Value;
        }
   

        public int Id => Value.Id;

        public string Name => Value.Name;

        /// <summary>
        /// The GUID is formatted as a string using the default format.
        /// </summary>
        public string UId => Value.Guid.ToString();
    }
}
