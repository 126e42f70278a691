/*
 * Wraps a load case as non-geometric Grasshopper data. It is marked with the loading and
 * open-object interfaces but offers no XML or JSON output. Id, Name and UId read through to the
 * wrapped load case. Duplicates reuse the source's Value, and IsValid always reports true.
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
    using LoadCase = RhinoLoadCase;
    public class GH_IdeaLoadCase : GH_Goo<LoadCase>, IGH_IdeaLoading, IGH_IdeaOpenObject
    {
        public GH_IdeaLoadCase()
        {
        }

        public GH_IdeaLoadCase(LoadCase loadCase) : base(loadCase)
        {

        }

        /// <summary>
        /// Duplicate goes through this constructor, passing the source's Value to the base instead
        /// of creating a new load case.
        /// </summary>
        public GH_IdeaLoadCase(GH_IdeaLoadCase ghLoadCase): base(ghLoadCase.Value) 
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
            return new GH_IdeaLoadCase(this);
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
            get { return "IDEALoadCase"; }
        }

        public override string TypeName
        {
            get { return "PrideZaLoadCase"; }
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
        /// Gets the id of the load case.
        /// </summary>
        public int Id => Value.Id;

        /// <summary>
        /// Gets the name of the load case.
        /// </summary>
        public string Name => Value.Name;

        /// <summary>
        /// Gets the UID of the load case.
        /// </summary>
        public string UId => Value.Guid.ToString();
    }
}
