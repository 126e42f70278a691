/*
 * Reads one Open Model object from a generic input and splits it into its Name, Id and UId
 * outputs. Grasshopper calls SolveInstance once per input item. The object is read through the
 * IGH_IdeaOpenObject interface, so any goo type that implements it can be deconstructed here.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.Components.OpenModel
{
    public class DeconstructOpenModelObject : GH_Component
    {
        public DeconstructOpenModelObject() : base("Deconstruct Open Model Object (IOM)",
            "IOMDeconstruct",
            "Returns basic Open Model Object Information", "IDEA StatiCa", "   Open Model")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary | GH_Exposure.obscure;


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model Object", "I", "Item which can be deconstructed",
                GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Object Model Object", GH_ParamAccess.item);
            // Id is an integer output, while UId is a text output.
            pManager.AddIntegerParameter("Id", "Id", "Id of Object Model Object", GH_ParamAccess.item);
            pManager.AddTextParameter("UId", "UId", "Unique Id of Object Model Object", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_IdeaOpenObject baseObj = null;
            // With no input baseObj stays null and nothing is output.
            if (!DA.GetData(0, ref baseObj))
                return;

            // Output indices follow the order set in RegisterOutputParams: 0 is Name, 1 is Id and
            // 2 is UId.
            DA.SetData(0, baseObj.Name);
            DA.SetData(1, baseObj.Id);
            DA.SetData(2, baseObj.UId);
        }

        protected override Bitmap Icon => Properties.Resources.document_iom_n;
        /// <summary>
        /// Saved definitions find this component by this GUID, so changing it breaks files that
        /// already use it.
        /// </summary>
        public override Guid ComponentGuid => new("{4670da1a-45a0-4357-afbe-f112bd3fc878}");
    }
}
