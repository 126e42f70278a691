/*
 * Grasshopper component that adds one cross-section to an open project through
 * UpdateCrossSectionsWorker. The worker reads input 0 as the project and input 1 as the
 * cross-section by position, so this order must match its indices. Both inputs are required, and
 * the outputs repeat them unchanged so the project can flow on to later components.
 */
using Grasshopper.Kernel;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;

namespace VeltaLio.Components.Connection
{
    public class UpdateCrossSections : AsyncComponent
    {
        public UpdateCrossSections()
          : base("Update Cross-sections", "CS", "Update Cross-sections in project", "IDEA StatiCa", " App Common")
        {
            BaseWorker = new UpdateCrossSectionsWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.cross_section_update;
        /// <summary>
        /// Grasshopper stores this Guid in saved definitions, so it must stay stable.
        /// </summary>
        public override Guid ComponentGuid => new Guid("E6D18E29-CD53-4091-8B9F-3F2190C2A0E5");

        protected override void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Cross-section", "CS", "Cross-section", GH_ParamAccess.item);
        }

        protected override void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);
            // The worker sets back the same goo it received, and nothing from the project is read
            // back into it.
            pManager.AddGenericParameter("Cross-section", "CS", "Cross-section", GH_ParamAccess.item);
        }
    }
}
