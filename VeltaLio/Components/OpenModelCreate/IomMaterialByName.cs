/*
 * Creates a material that is identified only by a name, a country code and a material type, so the
 * material data comes from the library entry with that name rather than from values given here.
 * The country and type inputs are integers with named values built from the CountryCode and
 * MaterialType enums. SolveInstance casts those integers to the enums, passes them with the name
 * to RhinoMaterialByName, and outputs the result wrapped as GH_IdeaMaterial.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;
using IdeaRS.OpenModel;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;
using VeltaLio.GHGoo;
using GrasshopperExtensions = PrideZa.Grasshopper.GrasshopperExtensions;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomMaterialByName : GH_Component
    {
        public IomMaterialByName()
          : base("Material By Name (IOM)", "MatName", "Create a Material by Name. Provide Name which corresponds to that in IDEA StatiCa Library", "IDEA StatiCa", "  Materials")
        {

        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Material. Provide Name which corresponds to that in IDEA StatiCa Library", GH_ParamAccess.item);
            // ListEnums returns the text used as the input's description and also outputs matching
            // name and value arrays for the enum; the default is 1.
            pManager.AddIntegerParameter("Country Code", "C", PrideZa.Grasshopper.Tools.ListEnums(typeof(CountryCode), out string[] namesCountryCode, out int[] valuesCountryCode), GH_ParamAccess.item, 1);
            // The arrays from the previous call attach the enum names to the input as selectable
            // named values; pManager[1] is the parameter just added.
            GrasshopperExtensions.AddNamedValuesFromEnum(pManager[1], namesCountryCode, valuesCountryCode);
            pManager.AddIntegerParameter("Material Type", "T", PrideZa.Grasshopper.Tools.ListEnums(typeof(MaterialType), out string[] namesType, out int[] valuesType), GH_ParamAccess.item, 1);
            GrasshopperExtensions.AddNamedValuesFromEnum(pManager[2], namesType, valuesType);


        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Material", "M", "Open Model Material", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            // Defaults of 1 match the inputs' defaults, so the casts below receive 1 if GetData
            // reads nothing.
            int countryCode = 1;
            int materialType = 1;

            RhinoMaterialByName material = null;

            DA.GetData(0, ref name);
            DA.GetData(1, ref countryCode);
            DA.GetData(2, ref materialType);

            // Casting an int to an enum in C# does not check that a member exists, so an integer
            // with no matching name is passed on as is.
            material = new RhinoMaterialByName(name,(CountryCode) countryCode, (MaterialType) materialType);

            DA.SetData(0, new GH_IdeaMaterial(material));
        }

        protected override Bitmap Icon => VeltaLio.Properties.Resources.material_name;
        public override Guid ComponentGuid => new Guid("{2e21f229-9452-4547-af1c-3e3610fa34e4}");
    }
}
