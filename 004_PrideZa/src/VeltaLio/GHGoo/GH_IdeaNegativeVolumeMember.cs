using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;
using PrideZa.IOM2Rhino.Interfaces;
using GH_IO.Serialization;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for a negative volume shaped like a member. It can serve as a cutting
    /// object, a negative volume or an added member.
    /// </summary>
    public class GH_IdeaNegativeVolumeMember : GH_Goo<RhinoNegativeVolumeMember>, IGH_XmlOutputObject,
                                                IGH_CuttingObject, IGH_NegativeVolume, IGH_AddedMember, IGH_IdeaOpenObject
    {
        public GH_IdeaNegativeVolumeMember() { }

        public GH_IdeaNegativeVolumeMember(RhinoNegativeVolumeMember NegativeVolumeMember) : base(NegativeVolumeMember) {  }


        /// <summary>
        /// The copy shares the wrapped volume instance.
        /// </summary>
        public GH_IdeaNegativeVolumeMember(GH_IdeaNegativeVolumeMember ghNegativeVolumeMember) : base(ghNegativeVolumeMember.Value) { }

    
        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaNegativeVolumeMember(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEANegativeVolumeMember";

        public override string TypeName => "PrideZaNegativeVolumeMember";

        /// <summary>
        /// Read always fails and Write stores nothing, so this object is not kept in saved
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
        /// Json selects JSON output. Otherwise the volume is returned as XML.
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
        /// The public GetValue serves the negative volume interface. The explicit one below returns
        /// the same object as an added member.
        /// </summary>
        public INegativeVolume GetValue()
        {
            return Value;
        }
        /// <summary>
        /// Explicit implementation, because both interfaces declare GetValue with different return
        /// types.
        /// </summary>
        IAddedMember IGH_AddedMember.GetValue()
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
