/*
 * Grasshopper component for writing materials into an open project, with the work delegated to the
 * UpdateMaterialsWorker created in the constructor. Input 0 is the project, and inputs 1 to 4 are
 * optional lists of steel, concrete, welding and bolt grade materials. They use the same
 * categories and order as the GetMaterials outputs, so those lists can be wired straight in. The
 * outputs repeat the project and the four material lists in that same order.
 */
using Grasshopper.Kernel;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;

namespace VeltaLio.Components.Connection
{
    public class UpdateMaterials : AsyncComponent
    {
        public UpdateMaterials()
          : base("Update Materials", "UM", "Update Materials in Project", "IDEA StatiCa", " App Common")
        {
            // The worker receives this component as its parent.
            BaseWorker = new UpdateMaterialsWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.material_update;
        /// <summary>
        /// Grasshopper stores this Guid in saved definitions, so changing it would break files that
        /// already contain the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("D4C35599-203B-4824-9D20-3EDDDFD5DDA8");

        protected override void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);
            // Indices 1 to 4 follow the steel, concrete, welding and bolt grade order shared with
            // GetMaterials.
            pManager.AddGenericParameter("Steel Materials", "S", "Steel Materials", GH_ParamAccess.list);
            pManager.AddGenericParameter("Concrete Materials", "C", "Concrete Materials", GH_ParamAccess.list);
            pManager.AddGenericParameter("Welding Materials", "W", "Welding Materials", GH_ParamAccess.list);
            pManager.AddGenericParameter("Bolt Grade Materials", "B", "Bolt Grade Materials", GH_ParamAccess.list);

            // Make the material inputs optional
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Output indices match the inputs one to one, so the project stays at 0 and each
            // category keeps its position.
            pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Steel Materials", "S", "Steel Materials", GH_ParamAccess.list);
            pManager.AddGenericParameter("Concrete Materials", "C", "Concrete Materials", GH_ParamAccess.list);
            pManager.AddGenericParameter("Welding Materials", "W", "Welding Materials", GH_ParamAccess.list);
            pManager.AddGenericParameter("Bolt Grade Materials", "B", "Bolt Grade Materials", GH_ParamAccess.list);
        }
    }
}
