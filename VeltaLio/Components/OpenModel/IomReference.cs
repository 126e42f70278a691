/*
 * Builds a reference element that points at an existing IOM object by identifier instead of
 * carrying the object itself. The identifier text, the identifier kind as an enum index and an
 * optional type name are passed straight to RhinoReferenceElement. That element is then wrapped in
 * GH_IdeaReferenceElement for output.
 */
using System;
using Grasshopper.Kernel;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;
using System.Drawing;

namespace VeltaLio.Components.OpenModel
{
    public class IomReference : GH_Component
    {
        public IomReference()
            : base("Create Reference (IOM)", "Reference", "IOM Reference Element can be used to reference an existing object by Name, Id. The reference object should be inferred from the resulting Input, however can be forced for overloaded inputs",
                  "IDEA StatiCa", "   Open Model")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Identifier", "I", "The Object Identifier. Id, Name, Uid", GH_ParamAccess.item);
            // Tools.ListEnums returns the description text and fills names and values from
            // ReferenceType. The next line attaches these as named values to this same parameter,
            // so the two calls must stay together and at index 1.
            pManager.AddIntegerParameter("Identifier Type", "T", Tools.ListEnums(typeof(ReferenceType), out string[] names, out int[] values), GH_ParamAccess.item, 1);
            pManager[1].AddNamedValuesFromEnum(names, values);
            pManager.AddTextParameter("Ref Type Name", "R", "[Optional] Reference Type which relates to the IOM Object Type 'Member1D, PlateData, LoadCase etc'. Type should be automatically inferred from parameter input", GH_ParamAccess.item, "");
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Reference", "R", "Open Model Reference Element", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Get inputs 
            string identifier = "0";
            string typeName = "";
            // These locals are only fallbacks. When T or R is unconnected, the registered defaults
            // arrive instead: index 1 and an empty type name.
            int identifierTypeIndex = 0;

            DA.GetData(0, ref identifier);
            DA.GetData(1, ref identifierTypeIndex);
            DA.GetData(2, ref typeName);


            // The integer is cast straight to ReferenceType, so an input of 1 becomes whichever
            // member has the value 1.
            var refEl = new RhinoReferenceElement(typeName, identifier, (ReferenceType)identifierTypeIndex);

            // Output
            DA.SetData(0, new GHGoo.GH_IdeaReferenceElement(refEl));
        }

        protected override Bitmap Icon => Properties.Resources.document_iom_reference;
        public override Guid ComponentGuid => new Guid("{affe5f9e-0eb0-48d8-9aab-b50ad254457f}");
    }
}
