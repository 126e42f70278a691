/*
 * Splits a GH_IdeaWeldProp into throat thickness, weld type and weld material, writing them to
 * three outputs by index. The weld type output's description text is built from the IOMWELDTYPE
 * enum through Tools.ListEnums. The material is wrapped as GH_IdeaMaterial goo.
 */
using Grasshopper.Kernel;
using static PrideZa.IOM2Rhino.RhinoObjects.RhinoWeld;
using VeltaLio.GHGoo;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace PrideZa.Grasshopper
{
    public class IomWeldPropertyDeconstruct : GH_Component
    {
        public IomWeldPropertyDeconstruct()
          : base("Deconstruct Weld Prop (IOM)", "WeldPropDec", "Deconstruct Weld Parameter", "IDEA StatiCa", "  Open Model Create")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Weld Prop", "W", "Weld Property", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Thickness", "Tk", "Weld Throat Thickness", GH_ParamAccess.item);
            string[] typeNames;
            int[] typeValues;
            // Tools.ListEnums supplies the description string listing the IOMWELDTYPE values, so
            // this help text follows that enum.
            pManager.AddIntegerParameter("Type", "T", Tools.ListEnums(typeof(IOMWELDTYPE), out typeNames, out typeValues), GH_ParamAccess.item);
            pManager.AddGenericParameter("Weld Material", "M", "Weld Material", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaWeldProp gH_IdeaWeldProp = null;

            // Outputs are written only when a weld property arrives.
            if (DA.GetData(0, ref gH_IdeaWeldProp))
            {
                DA.SetData(0, gH_IdeaWeldProp.Value.Thickness);
                // Type goes to the integer output registered at index 1, which the IOMWELDTYPE
                // listing in its description describes.
                DA.SetData(1, gH_IdeaWeldProp.Value.Type);
                // The material is wrapped in GH_IdeaMaterial so it can be passed on as material
                // goo rather than as a raw object.
                DA.SetData(2, new GH_IdeaMaterial(gH_IdeaWeldProp.Value.Material));
                
            }

        }

        public override Guid ComponentGuid => new Guid("{06b1d010-08fd-41c5-9e2e-84234634c95e}");

        protected override Bitmap Icon => global::VeltaLio.Properties.Resources.weld_braces;
    }
}
