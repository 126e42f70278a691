/*
 * Defines a Grasshopper component that takes a connection and a list of load effects, and outputs
 * the connection with the load effects as returned after the update. The UpdateLoadEffectsWorker
 * created in the constructor makes the API calls.
 */
using Grasshopper;
using Grasshopper.Kernel;
using VeltaLio.Components.ApiCommon;
using System;
using GH = Grasshopper;

namespace VeltaLio.Components.Connection
{
    public class UpdateLoadEffects : AsyncComponent
    {
        public UpdateLoadEffects() : base("Update Load Effects", "ULE", "Update Load Effects in a Connection",
                    "IDEA StatiCa", " Connection")
        {
            BaseWorker = new UpdateLoadEffectsWorker(this);
        }

        public override GH.Kernel.GH_Exposure Exposure => GH.Kernel.GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.load_update;

        /// <summary>
        /// The fixed Guid lets saved definitions find this component again, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("991B3765-A9FD-43FA-8842-08181F9A4D01");

        protected override void RegisteAdditionalInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection", GH.Kernel.GH_ParamAccess.item);
            // Neither input is marked optional, so Grasshopper treats both as required.
            pManager.AddGenericParameter("Load Effects", "LE", "Load Effects to update", GH.Kernel.GH_ParamAccess.list);
        }

        protected override void RegisterAdditionalOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection", GH.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Load Effects", "LE", "Updated Load Effects", GH.Kernel.GH_ParamAccess.list);
        }
    }
}
