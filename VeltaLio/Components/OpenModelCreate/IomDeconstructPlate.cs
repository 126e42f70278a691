/*
 * Grasshopper component that splits one wrapped plate into its outline, openings, thickness,
 * negative-volume flag, material and name. Each output reads one property of the plate. The
 * material is put into a new goo so it can be passed on to other components.
 */
using Grasshopper.Kernel;
using System;
using VeltaLio.GHGoo;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomDeconstructPlate : GH_Component
    {
        public IomDeconstructPlate()
          : base("Deconstruct Plate (IOM)", "Plate",
              "Plate Data to Deconstruct",
              "IDEA StatiCa", "  Open Model Create")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Plate", "P", "Open Model Plate Data to be added to Connection Data.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Perimeter", "J", "List of Plates in the Connection", GH_ParamAccess.item);
            pManager.AddCurveParameter("Openings", "O", "List of Openings in the Plate (NOT INCLUDING BOLT OPENINGS)", GH_ParamAccess.list);
            pManager.AddNumberParameter("Thickness", "T", "Thickness of Plate", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Is Negative", "N", "Toggle to Create a Negative Volume Plate", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Plate Material", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaPlate p = null;
            // Without a valid plate input, all six outputs stay empty for this iteration.
            if (DA.GetData(0, ref p))
            {
                DA.SetData(0, p.Value.Outline);
                DA.SetDataList(1, p.Value.Openings);
                DA.SetData(2, p.Value.Thickness);
                DA.SetData(3, p.Value.IsNegativeVolumne);
                // Each solve makes a new GH_IdeaMaterial wrapper around the raw material instead
                // of passing the bare value on.
                DA.SetData(4, new GH_IdeaMaterial(p.Value.Material));
                // The name is taken from the goo wrapper p itself, not from p.Value.
                DA.SetData(5, p.Name);

            }
        }


        protected override System.Drawing.Bitmap Icon => Properties.Resources.plate_deconstruct;

        /// <summary>
        /// Saved definitions find the component by this GUID, so it has to stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("4ca15ec0-5ac7-4556-adc0-e0500d02bc8f");
    }


}
