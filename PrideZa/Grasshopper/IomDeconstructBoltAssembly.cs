/*
 * Splits a GH_IdeaBoltAssembly into its individual properties. The wrapped Value's name, seven
 * numeric dimensions and bolt grade are written to nine outputs. Each SetData index refers to the
 * output registered in that same position. Reordering or inserting outputs in RegisterOutputParams
 * therefore requires the same change to the indexes in SolveInstance.
 */
using Grasshopper.Kernel;
using System;

namespace PrideZa.Grasshopper
{
    public class IomDeconstructBoltAssembly : GH_Component
    {
        public IomDeconstructBoltAssembly()
          : base("Deconstruct Bolt Assembly (IOM)", "BA", "Deconstruct a Bolt Assembly", "IDEA StatiCa", "  Open Model Create")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // A generic parameter is used so the GH_IdeaBoltAssembly goo from the lookup component
            // can be connected directly.
            pManager.AddGenericParameter("Bolt Assembly", "BA", "Bolt assembly to deconstruct", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Bolt assembly name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Diameter", "D", "Diameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("Head Diamter", "HD", "Head Diameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("Diagonal Head Diameter", "DHD", "Diagonal Head Diameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("Head Height", "HH", "Head Height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Bore Hole", "BH", "Bore Hole", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tensile Stress Area", "TA", "Tensile Stress Area", GH_ParamAccess.item);
            pManager.AddNumberParameter("Nut Thickness", "NT", "Nut Thickness", GH_ParamAccess.item);
            // The grade is exposed as generic rather than text because it is output as material
            // goo.
            pManager.AddGenericParameter("Bolt Grade", "M", "Bolt Grade", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaBoltAssembly gH_BoltAssembly = null;

            // Outputs are set only when an assembly is received. Otherwise all nine outputs are
            // left empty for this solve.
            if (DA.GetData(0, ref gH_BoltAssembly))
            {
                DA.SetData(0, gH_BoltAssembly.Value.Name);
                DA.SetData(1, gH_BoltAssembly.Value.Diameter);
                DA.SetData(2, gH_BoltAssembly.Value.HeadDiameter);
                DA.SetData(3, gH_BoltAssembly.Value.DiagonalHeadDiameter);
                DA.SetData(4, gH_BoltAssembly.Value.HeadHeight);
                DA.SetData(5, gH_BoltAssembly.Value.BoreHole);
                DA.SetData(6, gH_BoltAssembly.Value.TensileStressArea);
                DA.SetData(7, gH_BoltAssembly.Value.NutThickness);
                // The grade is wrapped in GH_IdeaMaterial so it can feed other components that
                // take material goo, rather than being output as a raw value.
                DA.SetData(8, new GH_IdeaMaterial(gH_BoltAssembly.Value.BoltGrade));
            }

        }
        public override Guid ComponentGuid => new Guid("{46b43226-a86e-481e-9537-16e452b98643}");

        protected override System.Drawing.Bitmap Icon => global::VeltaLio.Properties.Resources.bolt_assembly;
    }
}
