/*
 * Turns any input that implements IGH_XmlOutputObject into a JSON string. It calls the same
 * GetXmlString method as InspectXml, but passes true instead of false.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.Components.OpenModel
{
    public class ItemToJson : GH_Component
    {
        public ItemToJson() : base("Inspect JSON (IOM)", "iomJson",
            "Returns the IOM Json definition of avaliable IOM objects", "IDEA StatiCa", "   Open Model")
        {
        }

        /// <summary>
        /// Quarternary puts it in the fourth group of the tab, alongside the other Open Model
        /// components shown here.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary | GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input is generic, and only objects that implement IGH_XmlOutputObject get past
            // the read in SolveInstance.
            pManager.AddGenericParameter("Open Model Object", "I", "Item which Can be represented as Json string",
                GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Json", "Json", "Output Json string", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_XmlOutputObject outputObject = null;
            // A missing or incompatible input leaves the variable null, so nothing is output.
            if (!DA.GetData(0, ref outputObject))
                return;

            DA.SetData(0, outputObject.GetXmlString(true));
        }

        protected override Bitmap Icon => Properties.Resources.document_iom_eye;
        /// <summary>
        /// Saved definitions find this component by this fixed GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new("9BD1EF0E-B87C-48CB-8BB7-EA7D9F6A7440");
    }
}
