/*
 * Loads the load effects of one connection through the connection API client and outputs them
 * wrapped as GH_ConLoadEffect, optionally kept to a given set of ids. The connection from input 0
 * supplies both the project id and the connection id for the request, and is passed through to
 * output 0. GetData fills the fields, ExecuteApiCall fetches and filters, and SetData wraps and
 * writes the result.
 */
using Grasshopper.Kernel;
using PrideZa.ConnectionApi;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GH = Grasshopper;
using PrideZa.Api.Connection.Model;
using PrideZa.PluginLogger;

namespace VeltaLio.Components.Connection
{
    public class GetLoadEffectsWorker : ApiCallWorker<IConnectionApiClient>
    {
        public static readonly PrideZa.Plugin.IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.GetLoadEffectsWorker");
        public GetLoadEffectsWorker(GH.Kernel.GH_Component component) : base(component) { }

        private GH_ConConnection Connection;
        /// <summary>
        /// Stays null until ExecuteApiCall assigns it, so SetData relies on that call having
        /// completed first.
        /// </summary>
        List<ConLoadEffect> loadEffects;


        List<int> leIds = new List<int>();


        public override BaseWorker Duplicate()
        {
            return new GetLoadEffectsWorker(Parent);
        }
        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref this.Connection);

            DA.GetDataList(1, leIds);
            logger.LogTrace($"GetLoadEffectsWorker: Retrieved connection '{Connection?.Value.Id}' and {leIds.Count} load effect IDs from input.");

        }
        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, this.Connection);
            DA.SetDataList(1, loadEffects.ConvertAll(x => new GH_ConLoadEffect(x)));
            logger.LogTrace($"GetLoadEffectsWorker: Set {loadEffects.Count} load effects to output.");
        }
        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {

            // The project id is taken from the connection goo itself, not from a separate project
            // input.
            loadEffects = await client.LoadEffect.GetLoadEffectsAsync(this.Connection.ConProjectId, this.Connection.Value.Id);
            logger.LogDebug($"GetLoadEffectsWorker: Retrieved {loadEffects.Count} load effects from connection '{Connection?.Value.Id}'.");

            if (leIds.Count > 0)
            {
                logger.LogDebug($"GetLoadEffectsWorker: Filtering load effects based on provided IDs ({string.Join(", ", leIds)}).");
                // Keeps the entries whose Id is in leIds, in fetched order. With leIds [2] and
                // fetched Ids 1, 2 and 3, only Id 2 remains.
                loadEffects = loadEffects.Where(x => leIds.Contains(x.Id)).ToList();
                logger.LogDebug($"GetLoadEffectsWorker: {loadEffects.Count} load effects remain after filtering.");
            }

        }
    }
}
