/*
 * Defines a Grasshopper component that reads the materials of an open project through an
 * asynchronous worker created in the constructor. GetMaterialsWorker reads the inputs by position
 * and writes the outputs by position, so the order registered here must match the indices it uses.
 * The project is input 0, followed by the steel, concrete, welding and bolt grade id lists at 1 to
 * 4. The outputs mirror that order with material lists. An empty id list returns every material of
 * that kind.
 */
using Grasshopper.Kernel;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;

namespace VeltaLio.Components.Connection
{
    public class GetMaterials : AsyncComponent
    {
        public  GetMaterials()
          : base("Get Materials", "M", "Get Materials from the open project", "IDEA StatiCa", " App Common")
        {
            // The worker keeps this component as its Parent, and its Duplicate method passes that
            // parent on to each new worker.
            BaseWorker = new GetMaterialsWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.material_import;
        /// <summary>
        /// Grasshopper stores this Guid in saved definitions, so changing it would stop existing
        /// files from finding the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("C25CEC2B-A110-47EC-867B-2BDC0A9E6B36");

        protected override void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Index 0 is read by the worker as the project, and every API call in ExecuteApiCall
            // uses its ProjectId.
            pManager.AddGenericParameter("Project", "P", "Open Project", GH_ParamAccess.item);
            // Indices 1 to 4 feed the steel, concrete, welding and bolt grade filters in this
            // exact order.
            pManager.AddIntegerParameter("Steel Ids", "S", "List of Steel Material Ids to filter on output", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Concrete Ids", "C", "List of Concrete Material Ids to filter on output", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Welding Ids", "W", "List of Welding Material Ids to filter on output", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Bolt Grade Ids", "B", "List of Bolt Grade Material Ids to filter on output", GH_ParamAccess.list);

            // Make the Id filters not mandatory
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The project is passed through unchanged, and the lists follow at the same indices as
            // their id filters.
            pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Steel Materials", "S", "Steel Materials from the project", GH_ParamAccess.list);
            pManager.AddGenericParameter("Concrete Materials", "C", "Concrete Materials from the project", GH_ParamAccess.list);
            pManager.AddGenericParameter("Welding Materials", "W", "Welding Materials from the project", GH_ParamAccess.list);
            pManager.AddGenericParameter("Bolt Grade Materials", "B", "Bolt Grade Materials from the project", GH_ParamAccess.list);
        }
    }
}
