/*
 * Grasshopper component that splits one wrapped bolt grid into four outputs: its base plane, bolt
 * positions, bolt vectors and connected parts. The only call here that builds geometry is
 * GetBoltVectors on the grid; every other output is read straight from the wrapped value.
 */
using Grasshopper.Kernel;
using System;
using VeltaLio.GHGoo;
using Grasshopper;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomBoltGridView : GH_Component
    {
        public IomBoltGridView()
          : base("Bolt Grid View (IOM)", "IOMBGView",
              "Get Different Geometry Representations of IOM Geometry",
              "IDEA StatiCa", "  Open Model Create")
        {
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Bolt Grid", "B", "IOM Bolt Grid", GH_ParamAccess.item);
        }

        /// <summary>
        /// Places the component in the sixth toolbar section, with the obscure flag so it is not
        /// shown in the main ribbon panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary | GH_Exposure.obscure;



        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Plane of Bolt Grid", GH_ParamAccess.item);
            pManager.AddPointParameter("Positions", "L", "Locations of Bolts in 3D space", GH_ParamAccess.list);
            pManager.AddCurveParameter("Bolt Vectors", "V", "Bolt Vectors are a Line from the Location Point and the Bolt Length in the direction of the Plane Z Axis.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Connected Parts", "P", "Parts that are connected by the bolt Grid", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaBoltGrid bolts = null;
            // If input 0 is empty or cannot be cast to the bolt grid wrapper, GetData returns
            // false and all four outputs stay empty for this iteration.
            if (DA.GetData(0, ref bolts))
            {
                DA.SetData(0, bolts.Value.BasePlane);
                DA.SetDataList(1, bolts.Value.Positions);
                DA.SetDataList(2, bolts.Value.GetBoltVectors());
                DA.SetDataList(3, bolts.Value.ConnectedParts);
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.bolt_grid_eye;


        /// <summary>
        /// Saved definitions find the component by this GUID, so it has to stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("7761EE64-27A0-4DCC-ABDE-9470E10F4B15");
    }


}
