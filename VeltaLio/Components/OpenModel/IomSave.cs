/*
 * Writes an IOM model, model result or BIM model to a file when Active is true, then outputs the
 * path returned by the save. The input type is found by pattern matching on the goo. Each of the
 * three wrapper types calls SaveFile on its own value with the given path.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using VeltaLio.GHGoo;
using VeltaLio.Properties;

namespace VeltaLio.Components.OpenModel
{
    public class IomSave : GH_Component
    {
        public IomSave() : base("Save XML (IOM)", "IOMFileSave", "Save IOM ModelBIM/Model/Model Results to File",
            "IDEA StatiCa", "   Open Model")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model", "M", "IOM Model / IOM Model Result / IOM Model BIM to save",
                GH_ParamAccess.item);
            pManager.AddTextParameter("Path", "P", "Path to save IOM Model. Path should have an .xml extension.",
                GH_ParamAccess.item);
            pManager.AddBooleanParameter("Active", "A", "Active for Saving.", GH_ParamAccess.item, true);
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Path if Successful", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo inputGoo = null;
            var inputPath = "";
            var active = false;

            DA.GetData(0, ref inputGoo);
            DA.GetData(1, ref inputPath);
            DA.GetData(2, ref active);

            var savePath = "";
            // This check comes before the type tests. An inactive component therefore outputs
            // nothing and raises no error, even for an unsupported input.
            if (!active)
                return;
            if (inputGoo is GH_IdeaModel goomModel)
            {
                savePath = goomModel.Value.SaveFile(inputPath);
                // The output is the value SaveFile returns, not inputPath itself.
                DA.SetData(0, savePath);
            }
            else if (inputGoo is GH_IdeaModelResult goomResult)
            {
                savePath = goomResult.Value.SaveFile(inputPath);
                DA.SetData(0, savePath);
            }
            else if (inputGoo is GH_IdeaModelBIM goomBim)
            {
                savePath = goomBim.Value.SaveFile(inputPath);
                DA.SetData(0, savePath);
            }
            else
            {
                // A missing model also ends up here, because a null inputGoo matches none of the
                // patterns.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot Save IOM type");
            }
        }

        protected override Bitmap Icon => Resources.document_xml_arrow_down;
        /// <summary>
        /// Saved definitions find this component by this GUID, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new("{7b16e83b-01ad-4ef6-8ba2-fd281637c4fd}");
    }
}
