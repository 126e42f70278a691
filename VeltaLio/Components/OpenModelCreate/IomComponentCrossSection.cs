/*
 * Builds a compound cross-section from a name, a list of cross-section components and an origin
 * plane, and outputs it wrapped as a GH_IdeaCrossSection. The inputs are read in registration
 * order, and the method stops with an error before building anything when the list is empty. The
 * parts come from the Cross-section Component node, and the result is the same wrapper that the
 * single cross-section node produces, so the deconstruct node can take either.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using GrasshopperExtensions = PrideZa.Grasshopper.GrasshopperExtensions;
using IdeaRS.OpenModel.CrossSection;

namespace VeltaLio.Components.OpenModelCreate
{
    /// <summary>
    /// Grasshopper node with a single solve step: SolveInstance reads three inputs and sets one
    /// output.
    /// </summary>
    public class IomComponentCrossSection : GH_Component
    {
        public IomComponentCrossSection()
          : base("Create Component Cross-section (IOM)", "CS", "Create an Component cross-section", "IDEA StatiCa", "  Materials")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Cross-Section", GH_ParamAccess.item);
            pManager.AddGenericParameter("Components", "S", "list of cross-sections to add to the component cross-section", GH_ParamAccess.list);
            // The WorldXY default applies when nothing is wired, so component positions are taken
            // relative to the world origin.
            pManager.AddPlaneParameter("Origin", "O", "The point to which cross-section positioning should be related to", GH_ParamAccess.item, Plane.WorldXY);
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Cross Section", "C", "Open Model Cross Section", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            List<GH_IdeaCrossSectionComponent> components = new List<GH_IdeaCrossSectionComponent>();
            // Preset to WorldXY so the plane is still defined if GetData finds no value and leaves
            // the variable unchanged.
            Plane basePlane = Plane.WorldXY;

            DA.GetData(0, ref name);
            // The generic inputs are collected as GH_IdeaCrossSectionComponent wrappers; each
            // one's Value is unwrapped below.
            DA.GetDataList(1, components);
            DA.GetData(2, ref basePlane);

            // The material of the whole section is taken from the first component, so the
            // Components list must hold at least one item.
            if (components.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provide at least one Cross-section Component");
                return;
            }

            // The list order of the components is kept in the Select. The origin plane, the
            // unwrapped parts, the first part's material and the name go to the
            // RhinoComponentCrossSection constructor in that order.
            PrideZa.IOM2Rhino.RhinoObjects.RhinoComponentCrossSection CS = new PrideZa.IOM2Rhino.RhinoObjects.RhinoComponentCrossSection(basePlane,
            components.Select((x) => x.Value).ToList(), components[0].Value.CrossSection.Material, name);

            // Wrapping in GH_IdeaCrossSection lets this output be wired to any input that reads
            // that wrapper, such as the deconstruct node's Cross Section input.
            DA.SetData(0, new GH_IdeaCrossSection(CS));
        }

        protected override Bitmap Icon => VeltaLio.Properties.Resources.cross_section_general__add;
        public override Guid ComponentGuid => new Guid("{7d4b8ac7-9c3f-4575-887a-1717e712b36e}");
    }
}
