/*
 * Wraps a load group as non-geometric Grasshopper data. It is marked as an open-object type but
 * not as loading data, and it has no XML or JSON output. Id, Name and UId read through to the
 * wrapped group. Duplicates reuse the source's Value, and IsValid always reports true.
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
    using LoadGroup = RhinoLoadGroup;
    public class GH_IdeaLoadGroup : GH_Goo<LoadGroup>, IGH_IdeaOpenObject
    {
        public GH_IdeaLoadGroup()
        {
        }

        public GH_IdeaLoadGroup(LoadGroup loadGroup) : base(loadGroup)
        {

        }

        /// <summary>
        /// Duplicate goes through this constructor, handing the source's Value to the base rather
        /// than creating a new group.
        /// </summary>
        public GH_IdeaLoadGroup(GH_IdeaLoadGroup ghLoadGroup): base(ghLoadGroup.Value) 
        {

        }
        /// <summary>
        /// Relies on Value being set, since it calls ToString on it directly.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaLoadGroup(this);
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
            get { return "IDEALoadGroup"; }
        }

        public override string TypeName
        {
            get { return "PrideZaLoadGroup"; }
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
        /// Gets the id of the load group.
        /// </summary>
        public int Id => Value.Id;

        /// <summary>
        /// Gets the name of the load group.
        /// </summary>
        public string Name => Value.Name;

        /// <summary>
        /// Gets the UID of the load group.
        /// </summary>
        public string UId => Value.Guid.ToString();
    }
}
