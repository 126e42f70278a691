/*
 * Grasshopper component that draws a cross-section's geometry on a chosen plane. The input is read
 * as a raw object and tested in turn against three wrapper types and the reinforced section type.
 * If none of these match, a goo is unwrapped through ScriptVariable and its inner value is tested
 * again. A single plane-to-plane transform, built before the type tests, maps all geometry from
 * world XY onto the input plane. Plain sections fill only output 0, while reinforced sections also
 * fill the bar, stirrup line and stirrup surface outputs.
 */
using Grasshopper.Kernel;
using System;
using VeltaLio.GHGoo;
using PrideZa.IOM2Rhino.RhinoObjects.RCS;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomCrossSectionView : GH_Component
    {
        public IomCrossSectionView()
          : base("Cross-section View (IOM)", "IOMCssView",
              "Get Different Geometry Representations of IOM Geometry",
              "IDEA StatiCa", "  Open Model Create")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Cross-section", "Css", "IOM Cross Section to view.", GH_ParamAccess.item);
            // Defaults to world XY, where the geometry is output as it is.
            pManager.AddPlaneParameter("Plane", "P", "Plane where to display cross-section", GH_ParamAccess.item, Rhino.Geometry.Plane.WorldXY);
        }

        public override GH_Exposure Exposure => GH_Exposure.senary | GH_Exposure.obscure;



        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Outlines", "C", "Centre Brep", GH_ParamAccess.list);
            pManager.AddCircleParameter("Longitudinal Bars", "V", "Volume Brep", GH_ParamAccess.list);
            pManager.AddCurveParameter("Stirrup CL", "Scl", "Centre Plane of Plate", GH_ParamAccess.list);
            pManager.AddBrepParameter("Stirrup A", "Sa", "Stirrups as a surface", GH_ParamAccess.list);
            
            
            
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // try to get raw object first (supports cross-section shape, cross-section, reinforced cross-section)
            object xRaw = null;
            // Starts at world XY so that if input 1 yields nothing, the transform below is the
            // identity and the geometry stays where it is.
            Rhino.Geometry.Plane plane = Rhino.Geometry.Plane.WorldXY;
            DA.GetData(1, ref plane);
            // Built once and shared by every branch. For example, a plane with origin (0,0,100)
            // and world axes gives a pure move of 100 units along Z.
            Rhino.Geometry.Transform toPlane = Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, plane);
            // Reading into object accepts any incoming type, so the choice of branch is made by
            // the pattern matches below rather than by a cast inside GetData.
            if (DA.GetData(0, ref xRaw))
            {
                // RhinoCrossSectionShape
                if (xRaw is VeltaLio.GHGoo.GH_IdeaCrossSectionShape csShape)
                {
                    DA.SetDataList(0, ToPlane(csShape.Value.Outlines, toPlane));
                    return;
                }

                // RhinoCrossSection
                if (xRaw is VeltaLio.GHGoo.GH_IdeaCrossSection cs)
                {
                    DA.SetDataList(0, ToPlane(cs.Value.Outlines, toPlane));
                    return;
                }

                // RhinoCrossSectionComponent
                if (xRaw is VeltaLio.GHGoo.GH_IdeaCrossSectionComponent componentGoo)
                {
                    DA.SetDataList(0, ToPlane(componentGoo.Value.CrossSection.Outlines, toPlane));
                    return;
                }

                // RhinoReinforcedCrossSection
                if (xRaw is RhinoReinforcedCrossSection reinforcedSection)
                {
                    DA.SetDataList(0, ToPlane(reinforcedSection.CrossSection.Value.Outlines, toPlane));
                    // The circle output cannot go through ToPlane, because that method only
                    // accepts GeometryBase types, so each bar outline is transformed inside the
                    // lambda and then returned.
                    DA.SetDataList(1, reinforcedSection.GetBarOutlines().ConvertAll(x => { x.Transform(toPlane); return x; }));
                    DA.SetDataList(2, ToPlane(reinforcedSection.GetStirrupOutlines(), toPlane));
                    DA.SetDataList(3, ToPlane(reinforcedSection.GetStirrupSurfaces(), toPlane));
                    return;
                }

                // if raw object is not one of the above, try to unwrap goo type and handle recursively
                object inner = null;
                // A goo that is none of the wrappers above can still carry a section. Any
                // exception from ScriptVariable is swallowed, so the warning below is raised
                // instead of a runtime error.
                if (xRaw is Grasshopper.Kernel.Types.IGH_Goo goo)
                {
                    try { inner = goo.ScriptVariable(); } catch { inner = null; }
                }

                if (inner is RhinoReinforcedCrossSection rrInner)
                {
                    DA.SetDataList(0, ToPlane(rrInner.CrossSection.Value.Outlines, toPlane));
                    DA.SetDataList(1, rrInner.GetBarOutlines().ConvertAll(x => { x.Transform(toPlane); return x; }));
                    DA.SetDataList(2, ToPlane(rrInner.GetStirrupOutlines(), toPlane));
                    DA.SetDataList(3, ToPlane(rrInner.GetStirrupSurfaces(), toPlane));
                    return;
                }

                if (inner is RhinoCrossSection csInner)
                {
                    DA.SetDataList(0, ToPlane(csInner.Outlines, toPlane));
                    return;
                }

                // This is reached only when no branch matched, and in that case every output stays
                // empty.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide cross-section shape, cross-section or reinforced cross-section");
            }
        }

        /// <summary>
        /// Copies of the geometry, moved from world XY onto the display plane.
        /// </summary>
        private static System.Collections.Generic.List<T> ToPlane<T>(System.Collections.Generic.List<T> geometry, Rhino.Geometry.Transform toPlane) where T : Rhino.Geometry.GeometryBase
        {
            // Each element is duplicated before it is transformed, so the source section keeps its
            // geometry in world XY and the next solve with a different plane starts from the same
            // shapes.
            return geometry.ConvertAll(x =>
            {
                T copy = (T)x.Duplicate();
                copy.Transform(toPlane);
                return copy;
            });
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.cross_section_view;


        public override Guid ComponentGuid => new Guid("{c6a9d01d-c87e-4458-a282-45d93f3939b4}");
    }


}
