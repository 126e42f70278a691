/*
 * Wraps one cross-section together with an optional position vector and a phase number, producing
 * a part for a compound cross-section. The output is consumed by the Components list of the Create
 * Component Cross-section node. The position is relative to that node's origin plane. Only the
 * vector input is optional, and the phase defaults to 0.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Linq;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using GrasshopperExtensions = PrideZa.Grasshopper.GrasshopperExtensions;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomCrossSectionComponent : GH_Component
    {
        public IomCrossSectionComponent()
          : base("Cross-section Component (IOM)", "CS", "Create an component of a component cross-section", "IDEA StatiCa", "  Materials")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Cross-section", "Cs", "Cross-section to add to a component cross-section", GH_ParamAccess.item);
            pManager.AddVectorParameter("Position", "P", "Position vector from the base plane of the component cross-section to the desired position of the centroid location of the component.", GH_ParamAccess.item);
            // Phase shares the nickname "P" with Position; values are read by index, so that does
            // not affect which value is read.
            pManager.AddIntegerParameter("Phase", "P", "Component Phase", GH_ParamAccess.item, 0);

            // Marking Position optional lets the node solve without it; GetData on index 1 then
            // returns false and the vector is skipped.
            pManager[1].Optional = true;
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Component", "C", "Cross-section component to be added to a component cross-section", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaCrossSection GHcrosssection = null;
            // Vector3d.Unset marks "no value"; it is never copied into the positioning, because
            // the assignment happens only when GetData succeeds.
            Vector3d Vector = Vector3d.Unset;
            int phase = 0;

            DA.GetData(0, ref GHcrosssection);

            // A positioning object is always created, so the component receives one even when no
            // vector was supplied.
            RhinoComponentPositioning positioning = new RhinoComponentPositioning();

            if (DA.GetData(1, ref Vector))
            {
                positioning.Vector = Vector;
            }
            DA.GetData(2, ref phase);
            // The unwrapped cross-section, the positioning and the phase are stored in a
            // RhinoCrossSectionComponent, whose wrapper feeds the compound-section node.
            RhinoCrossSectionComponent component = new RhinoCrossSectionComponent(GHcrosssection.Value, positioning, phase);
            DA.SetData(0, new GH_IdeaCrossSectionComponent(component));
        }

        protected override Bitmap Icon => VeltaLio.Properties.Resources.cross_section_general__add;
        public override Guid ComponentGuid => new Guid("{e1e5c833-02c9-43dc-9739-db51c5aff881}");
    }
}
