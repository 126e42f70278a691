/*
 * Grasshopper component that looks up one bolt assembly by name and country code in the shared
 * bolt assembly database and wraps the found item as a RhinoBoltAssembly goo.
 */
using System;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.Libraries;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using Rhino.Runtime;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomBoltAssembly : GH_Component
    {
        public IomBoltAssembly() : base("Bolt Assembly By Name (IOM)", "BA", "Bolt Assembley", "IDEA StatiCa", "  Materials")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Both inputs have defaults, the name M20 8.8 and country code 1, so the component
            // produces output with nothing connected.
            pManager.AddTextParameter("Name", "N", "Bolt Assembly to Search in Database", GH_ParamAccess.item, "M20 8.8");
            pManager.AddIntegerParameter("Country Code", "C", "The Country Code Search for the Name in the Database", GH_ParamAccess.item, 1);
            pManager[1].AddNamedValuesFromEnum(typeof(IdeaRS.OpenModel.CountryCode));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Bolt Assembly", "B", "Bolt Assembly Property");
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            int code = 0;


            if (DA.GetData(0, ref name))
            {
                // The code is read only after a name has been obtained, and it is cast directly to
                // CountryCode for the lookup.
                DA.GetData(1, ref code);

                // Whatever the database returns for this name and code is passed straight to the
                // RhinoBoltAssembly constructor.
                RhinoBoltAssembly ba = new RhinoBoltAssembly(
                    BoltAssemblyDatabase.Instance.GetItemByCountryCodeAndName(name, (IdeaRS.OpenModel.CountryCode)code));
                DA.SetData(0, new GH_IdeaBoltAssembly(ba));
            }
        }

        public override Guid ComponentGuid => new Guid("{28f281f2-65db-4af0-a677-c588bafb41aa}");


        protected override System.Drawing.Bitmap Icon => Resources.bolt_assembly;
    }
}
