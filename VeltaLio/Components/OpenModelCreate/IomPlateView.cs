/*
 * Takes one plate through a generic input and writes five representations of it by output index:
 * its centre and volume breps, its base plane, and front and back cut planes computed by the plate
 * itself. The three plane outputs are hidden from viewport preview when registered, so by default
 * only the breps are drawn.
 */
using Grasshopper.Kernel;
using System;
using VeltaLio.GHGoo;

namespace VeltaLio.Components.OpenModelCreate
{
    /// <summary>
    /// Shows a plate as centre and volume breps plus its centre, front and back planes.
    /// </summary>
    public class IomPlateView : GH_Component
    {
        public IomPlateView()
          : base("Plate View (IOM)", "IOMPlView",
              "Get Different Geometry Representations of IOM Geometry",
              "IDEA StatiCa", "  Open Model Create")
        {
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Plate", "P", "IOM Plate", GH_ParamAccess.item);
        }

        public override GH_Exposure Exposure => GH_Exposure.senary | GH_Exposure.obscure;


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // SolveInstance writes outputs by index in this registration order, and indices 2 to 4
            // are hidden below, so reordering outputs must be matched in both places.
            pManager.AddBrepParameter("Centre", "C", "Centre Brep", GH_ParamAccess.item);
            pManager.AddBrepParameter("Volume", "V", "Volume Brep", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane Ctr", "P", "Centre Plane of Plate", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane Front", "P", "Front plane of Plate.", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane Back", "P", "Back planes of Plate.", GH_ParamAccess.item);
            (pManager[2] as IGH_PreviewObject).Hidden = true;
            (pManager[3] as IGH_PreviewObject).Hidden = true;
            (pManager[4] as IGH_PreviewObject).Hidden = true;

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // GetData casts the generic input to GH_IdeaPlate; an input of another type makes it
            // return false.
            GH_IdeaPlate p = null;
            // With no plate, nothing is written and all five outputs stay empty.
            if(DA.GetData(0, ref p))
            {
                DA.SetData(0, p.Value.Centre);
                DA.SetData(1, p.Value.Volume);
                // The plate's base plane is what the centre-plane output shows.
                DA.SetData(2, p.Value.BasePlane);
                DA.SetData(3, p.Value.GetCutPlaneFront());
                DA.SetData(4, p.Value.GetCutPlaneBack());

            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.plate_eye;


        public override Guid ComponentGuid => new Guid("8ED44C40-C80E-4A19-AA93-2D6A872D0191");
    }


}
