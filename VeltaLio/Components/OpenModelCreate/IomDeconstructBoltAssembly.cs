/*
 * Splits a bolt assembly wrapper into its name, six dimensions and tensile stress area, and its
 * bolt grade. The nine outputs are registered in a fixed order, and SolveInstance writes them by
 * the same indices. When no assembly arrives, nothing is written. The grade is wrapped as
 * GH_IdeaMaterial, the wrapper the material nodes also output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Drawing;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using GrasshopperExtensions = PrideZa.Grasshopper.GrasshopperExtensions;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomDeconstructBoltAssembly : GH_Component
    {
        public IomDeconstructBoltAssembly()
          : base("Deconstruct Bolt Assembly (IOM)", "BA", "Deconstruct a Bolt Assembly", "IDEA StatiCa", "  Materials")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Bolt Assembly", "BA", "Bolt assembly to deconstruct", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Bolt assembly name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Diameter", "D", "Diameter", GH_ParamAccess.item);
            // The display name reads "Head Diamter" while the description reads "Head Diameter".
            pManager.AddNumberParameter("Head Diamter", "HD", "Head Diameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("Diagonal Head Diameter", "DHD", "Diagonal Head Diameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("Head Height", "HH", "Head Height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Bore Hole", "BH", "Bore Hole", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tensile Stress Area", "TA", "Tensile Stress Area", GH_ParamAccess.item);
            pManager.AddNumberParameter("Nut Thickness", "NT", "Nut Thickness", GH_ParamAccess.item);
            // Bolt Grade is generic because it carries a GH_IdeaMaterial wrapper rather than a
            // plain number or text.
            pManager.AddGenericParameter("Bolt Grade", "M", "Bolt Grade", GH_ParamAccess.item);

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaBoltAssembly boltAssembly = null;

            // Outputs are set only inside this branch, so an unconnected or unconvertible input
            // leaves all nine outputs without data.
            if (DA.GetData(0, ref boltAssembly))
            {
                RhinoBoltAssembly rhBolt = boltAssembly.Value;
                // Output indices 0 to 8 follow the RegisterOutputParams order; inserting an output
                // there shifts every index below.
                DA.SetData(0, rhBolt.Name);
                DA.SetData(1, rhBolt.Diameter);
                DA.SetData(2, rhBolt.HeadDiameter);
                DA.SetData(3, rhBolt.DiagonalHeadDiameter);
                DA.SetData(4, rhBolt.HeadHeight);
                DA.SetData(5, rhBolt.BoreHole);
                DA.SetData(6, rhBolt.TensileStressArea);
                DA.SetData(7, rhBolt.NutThickness);
                // A missing grade sets null on the output instead of wrapping a null material in
                // GH_IdeaMaterial.
                DA.SetData(8, rhBolt.BoltGrade == null ? null : new GH_IdeaMaterial(rhBolt.BoltGrade));
            }
        }
        public override Guid ComponentGuid => new Guid("{46b43226-a86e-481e-9537-16e452b98643}");

        protected override Bitmap Icon => VeltaLio.Properties.Resources.bolt_assembly_deconstruct;
    }
}
