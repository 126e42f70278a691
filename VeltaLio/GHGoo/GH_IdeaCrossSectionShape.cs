/*
 * Wraps a cross-section shape so it can travel through Grasshopper as plain data, with no
 * geometry, casts or serializer output. Duplicates reuse the source's Value, and IsValid always
 * reports true.
 */
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

using IdeaRS.OpenModel.CrossSection;

using PrideZa.IOM2Rhino.RhinoObjects;

namespace VeltaLio.GHGoo
{
    public class GH_IdeaCrossSectionShape : GH_Goo<RhinoCrossSectionShape>
    {
        public GH_IdeaCrossSectionShape()
        {
        }

        public GH_IdeaCrossSectionShape(RhinoCrossSectionShape shape) : base(shape)
        {

        }
        /// <summary>
        /// Duplicate goes through here, giving the new wrapper the source's Value rather than a
        /// newly built shape.
        /// </summary>
        public GH_IdeaCrossSectionShape(GH_IdeaCrossSectionShape ghShape) : base(ghShape.Value)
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
            return new GH_IdeaCrossSectionShape(this);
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
            get { return "IDEACrossSectionShape"; }
        }

        public override string TypeName
        {
            get { return "PrideZaCrossSectionShape"; }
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
