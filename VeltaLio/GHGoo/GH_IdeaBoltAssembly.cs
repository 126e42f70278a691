/*
 * Wraps a RhinoBoltAssembly for Grasshopper and lets it be written out as XML or JSON through the
 * assembly's own serialization methods.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Material;
using PrideZa.IOM2Rhino;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.GHGoo
{
    public class GH_IdeaBoltAssembly : GH_Goo<RhinoBoltAssembly>,
        IGH_XmlOutputObject
    {
        #region Constructor
        public GH_IdeaBoltAssembly()
        {
        }

        public GH_IdeaBoltAssembly(RhinoBoltAssembly boltAssembly) : base(boltAssembly)
        {
        }

        /// <summary>
        /// Duplicate uses this constructor, so the copy holds the same bolt assembly instance.
        /// </summary>
        public GH_IdeaBoltAssembly(GH_IdeaBoltAssembly ghBoltAssembly) : base(ghBoltAssembly.Value)
        {
        }
        #endregion
        #region Public Overrides

        public override string ToString()
        {
            // Text display delegates to the assembly's own ToString.
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaBoltAssembly(this);
        }
        #endregion
        public override bool IsValid => true;

        public override string TypeDescription => "IDEABoltAssembly";

        public override string TypeName => "IDEABoltAssembly";

        #region IO
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
        #endregion
        /// <summary>
        /// Passing true returns SerializeJson output; the default false returns SerializeXML
        /// output, unlike GH_ConnectionTemplateSettings, whose default is JSON.
        /// </summary>
        public string GetXmlString(bool Json = false)
        {
            if (Json)
                return Value.SerializeJson();
            return Value.SerializeXML();
        }
    }
}
