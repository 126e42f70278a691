/*
 * Defines a Grasshopper component that takes a connection and an optional list of ids, and outputs
 * the connection with its load effects. A GetLoadEffectsWorker created in the constructor reads
 * these inputs by index, calls the API and fills the outputs.
 */
using Grasshopper;
using Grasshopper.Kernel;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;
using System.Collections.Generic;
using System.Linq;
using GH = Grasshopper;

namespace VeltaLio.Components.Connection
{
    public class GetLoadEffects : AsyncComponent
    {
        public GetLoadEffects() : base("Get Load Effects", "LE", "Get Load Effects from the open project",
                    "IDEA StatiCa", " Connection")
        {
            BaseWorker = new GetLoadEffectsWorker(this);
        }

        public override GH.Kernel.GH_Exposure Exposure => GH.Kernel.GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.load_get;

        /// <summary>
        /// The fixed Guid ties saved definitions to this component, so it has to stay the same.
        /// </summary>
        public override Guid ComponentGuid => new Guid("AFCCF379-46EB-4C26-A5D8-36034B820FEC");

        protected override void RegisteAdditionalInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH.Kernel.GH_ParamAccess.item);
            pManager.AddIntegerParameter("Ids", "I", "List of ids to filter load effects on output", GH.Kernel.GH_ParamAccess.list);
            // Leaving Ids unconnected gives the worker an empty list, which it treats as a request
            // for all load effects of the connection.
            pManager[1].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Load Effects", "LE", "Load Effects from the project", GH.Kernel.GH_ParamAccess.list);
        }
    }
}
