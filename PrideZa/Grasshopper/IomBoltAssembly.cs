/*
 * Outputs a bolt assembly found by name and country code. The bolt name and integer country code
 * are read, and the code is cast to CountryCode. The shared BoltAssemblyDatabase instance is
 * queried with both values, and the result is wrapped in GH_IdeaBoltAssembly.
 */
using Grasshopper.Kernel;
using IdeaRS.OpenModel;
using System;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace PrideZa.Grasshopper
{
    public class IomBoltAssembly : GH_Component
    {
        public IomBoltAssembly()
          : base("Bolt Assembly By Name (IOM)", "BA", "Bolt Assembley", "IDEA StatiCa", "  Open Model Create")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Bolt Assembly to Search in Database", GH_ParamAccess.item, "M20 8.8");
            pManager.AddIntegerParameter("Country Code", "C", "Country Code", GH_ParamAccess.item, 1);
            // Attaches the CountryCode enum's names to the integer input so users can choose a
            // code by name, while the value stays the plain integer that SolveInstance casts back.
            pManager[1].AddNamedValuesFromEnum(typeof(CountryCode));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Bolt Assembly", "B", "Bolt Assembly Property");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string nameObject = "";
            int itemCountryCode = 0;

            // The lookup runs only when a name is obtained; the "M20 8.8" default lets an
            // unconnected input still supply one.
            if (DA.GetData(0, ref nameObject))
            {
                // If this read fails, itemCountryCode keeps its initial 0 rather than the input's
                // default of 1.
                DA.GetData(1, ref itemCountryCode);
                var bolt = PrideZa.IOM2Rhino.Libraries.BoltAssemblyDatabase.Instance.GetItemByCountryCodeAndName(nameObject, (CountryCode)itemCountryCode);
                DA.SetData(0, new GH_IdeaBoltAssembly(bolt));
            }
        }

        public override Guid ComponentGuid => new Guid("{28f281f2-65db-4af0-a677-c588bafb41aa}");

        protected override System.Drawing.Bitmap Icon => global::VeltaLio.Properties.Resources.bolt_assembly;
    }
}
