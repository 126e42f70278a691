/*
 * Defines a Grasshopper component that takes an open project and an optional list of ids, and
 * outputs the project together with its cross sections. The fetching and filtering are done by the
 * GetCrossSectionsWorker created in the constructor.
 */
using System;
using Grasshopper;
using Grasshopper.Kernel;
using VeltaLio.Components.ApiCommon;

namespace VeltaLio.Components.Connection
{
    public class GetCrossSections : AsyncComponent
    {
        public GetCrossSections() : base("Get Cross Sections", "CS", "Get Cross-sections from the open project",
                                "IDEA StatiCa", " App Common")
        {
            // The worker gets this component as its parent. Its GetData and SetData read and write
            // the inputs and outputs registered below by index.
            BaseWorker = new GetCrossSectionsWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.cross_section_get;

        public override Guid ComponentGuid
        {
            // Grasshopper uses this fixed Guid to match saved definitions to the component, so
            // changing it breaks existing files that use it.
            get { return new Guid("B472CD6F-2B43-4FF5-945B-F94AE2428980"); }
        }

        protected override void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Ids", "I", "List of ids to filter cross sections on output", GH_ParamAccess.list);
            // Because the Ids input is optional, an unconnected input reaches the worker as an
            // empty list, and the worker then returns every cross section with a matched material
            // instead of filtering.
            pManager[1].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Cross Sections", "CS", "Cross Sections from the project", GH_ParamAccess.list);
        }
    }
}
