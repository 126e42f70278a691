/*
 * Wraps a load combination as non-geometric Grasshopper data. It is marked with the same loading
 * and open-object interfaces as the load case wrapper, so code that accepts either interface can
 * take both. It has no XML or JSON output. Id, Name and UId read through to the wrapped
 * combination. Duplicates reuse the source's Value, and IsValid always reports true.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

using IdeaRS.OpenModel.CrossSection;

using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.GHGoo
{
    using LoadCombination = RhinoLoadCombination;
    public class GH_IdeaLoadCombination : GH_Goo<LoadCombination>, IGH_IdeaLoading, IGH_IdeaOpenObject
    {
        public GH_IdeaLoadCombination()
        {
        }

        public GH_IdeaLoadCombination(LoadCombination loadCombination) : base(loadCombination)
        {

        }

        /// <summary>
        /// Duplicate goes through here, handing the source's Value to the base rather than building
        /// a new combination.
        /// </summary>
        public GH_IdeaLoadCombination(GH_IdeaLoadCombination ghLoadCombination): base(ghLoadCombination.Value) 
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
            return new GH_IdeaLoadCombination(this);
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
            get { return "IDEALoadCombination"; }
        }

        public override string TypeName
        {
            get { return "PrideZaLoadCombination"; }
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
        /// Gets the id of the load combination.
        /// </summary>
        public int Id => Value.Id;

        /// <summary>
        /// Gets the name of the load combination.
        /// </summary>
        public string Name => Value.Name;

        /// <summary>
        /// Gets the UID of the load combination.
        /// </summary>
        public string UId => Value.Guid.ToString();
    }
}
