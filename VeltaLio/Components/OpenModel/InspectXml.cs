/*
 * Turns any input object that implements IGH_XmlOutputObject into its IOM XML text. The object
 * does its own serialisation through GetXmlString. This component only chooses the XML form by
 * passing false, while ItemToJson passes true to the same method.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.Components.OpenModel
{
    public class InspectXml : GH_Component
    {
        public InspectXml() : base("Inspect XML (IOM)", "iomXML", "Returns the IOM XML definition of avaliable objects",
            "IDEA StatiCa", "   Open Model")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The parameter is generic so any goo can be wired in, and the type check happens when
            // SolveInstance reads it.
            pManager.AddGenericParameter("Open Model Object", "O", "Item which Can be represented as IOM Xml string",
                GH_ParamAccess.item);
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary | GH_Exposure.obscure;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("XML", "XML", "Output XML string", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_XmlOutputObject outputObject = null;
            // Any input that is not an IGH_XmlOutputObject leaves the variable null, so nothing is output.
            if (!DA.GetData(0, ref outputObject))
                return;

            DA.SetData(0, outputObject.GetXmlString(false));
        }

        protected override Bitmap Icon => Properties.Resources.document_xml_eye;
        /// <summary>
        /// Saved definitions find this component by this fixed GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new("9D26B0D0-18B6-4230-9CBC-6B98AB1C564C");
    }
}
