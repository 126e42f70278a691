/*
 * Grasshopper component that builds pin data for an IOM connection. Its inputs are a name, a
 * material goo and geometric values for the pin, its hole and an optional cap. Every input is read
 * in registration order and passed positionally to the RhinoPin constructor, and the pin is then
 * wrapped as a pin goo.
 */
using System;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using Rhino.Runtime;

namespace VeltaLio.Components.OpenModelMaterials
{
    public class IomCreatePin : GH_Component
    {
        public IomCreatePin() : base("Create Pin (IOM)", "Pin", "Create an IOM Pin Data which can be Applied to an IOM Connection Data", "IDEA StatiCa", "  Materials")
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Pin", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material of Pin", GH_ParamAccess.item);
            // Defaults give a 0.02 pin in a 0.022 hole, a cap of 0.04 diameter and 0.003
            // thickness, and zero overlap, so unconnected size inputs still yield a complete pin.
            pManager.AddNumberParameter("Diameter", "D", "Diameter of Pin", GH_ParamAccess.item, 0.02);
            pManager.AddNumberParameter("Hole Diameter", "H", "Diameter of Hole in Pin", GH_ParamAccess.item, 0.022);
            // The cap diameter and thickness are read and passed whether or not Has Pin Cap is
            // true.
            pManager.AddBooleanParameter("Has Pin Cap", "C", "Has Pin Cap", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Pin Cap Diameter", "CD", "Diameter of Pin Cap", GH_ParamAccess.item, 0.04);
            pManager.AddNumberParameter("Pin Cap Thickness", "CT", "Thickness of Pin Cap", GH_ParamAccess.item, 0.003);
            pManager.AddNumberParameter("Pin Overlap", "O", "Overlap of Pin Cap", GH_ParamAccess.item, 0.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Pin", "P", "Open Model Pin to be added to Connection Data.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaMaterial materialGoo = null;
            var name = "";
            var diameter = 0.0;
            var holeDiameter = 0.0;
            var hasCap = false;
            var capDiameter = 0.0;
            var capThickness = 0.0;
            var overlap = 0.0;
            // Return values are ignored, so each variable holds the connected value or the
            // registered default; name and material have no default and are required inputs.
            DA.GetData<string>(0, ref name);
            DA.GetData(1, ref materialGoo);
            DA.GetData(2, ref diameter);
            DA.GetData(3, ref holeDiameter);
            DA.GetData(4, ref hasCap);
            DA.GetData(5, ref capDiameter);
            DA.GetData(6, ref capThickness);
            DA.GetData(7, ref overlap);
            // Arguments follow the input order; the final false is a fixed constructor argument
            // that is not exposed as an input.
            RhinoPin pin = new RhinoPin(name, materialGoo.Value, diameter, holeDiameter, hasCap, capDiameter,
                capThickness, overlap, false);

            DA.SetData(0, new GH_IdeaPin(pin));
        }


        protected override System.Drawing.Bitmap Icon => Resources.pin_add;

        public override Guid ComponentGuid => new Guid("{4B905A51-E7B5-4BA0-A32A-04FB4DC8D1DE}");


    }
}
