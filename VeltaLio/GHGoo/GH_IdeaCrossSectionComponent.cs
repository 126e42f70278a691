/*
 * Wraps a cross-section component so it can travel through Grasshopper as plain data. It has no
 * geometry, preview, casts, XML or JSON output, or id accessors. Duplicates reuse the source's
 * Value, and IsValid always reports true.
 */
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

using IdeaRS.OpenModel.CrossSection;

using PrideZa.IOM2Rhino.RhinoObjects;

namespace VeltaLio.GHGoo
{
    public class GH_IdeaCrossSectionComponent : GH_Goo<RhinoCrossSectionComponent>
    {
        public GH_IdeaCrossSectionComponent()
        {
        }

        public GH_IdeaCrossSectionComponent(RhinoCrossSectionComponent component) : base(component)
        {

        }
        /// <summary>
        /// Duplicate uses this constructor, which hands the source's Value to the base instead of
        /// building a new component.
        /// </summary>
        public GH_IdeaCrossSectionComponent(GH_IdeaCrossSectionComponent ghComponent) : base(ghComponent.Value)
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
            return new GH_IdeaCrossSectionComponent(this);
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
            get { return "IDEACrossSectionComponent"; }
        }

        public override string TypeName
        {
            get { return "PrideZaCrossSectionComponent"; }
        }

        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
}
