/*
 * Writes a list of load effects into one connection, updating those that already exist and adding
 * the rest, and outputs what the API returns for each. ExecuteApiCall first fetches the
 * connection's current load effects once. Then, for each input, it chooses by Id between
 * UpdateLoadEffectAsync and AddLoadEffectAsync, awaiting each call in turn. Existing load effects
 * that are not in the input are left untouched. SetData passes the connection through and wraps
 * the returned load effects as GH_ConLoadEffect.
 */
using Grasshopper.Kernel;
using PrideZa.ConnectionApi;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Api = PrideZa.Api;
using GH = Grasshopper;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;

namespace VeltaLio.Components.Connection
{
    public class UpdateLoadEffectsWorker : ApiCallWorker<IConnectionApiClient>
    {
        public static readonly PrideZa.Plugin.IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.UpdateLoadEffectsWorker");
        public UpdateLoadEffectsWorker(GH.Kernel.GH_Component component) : base(component)
        {
        }

        GH_ConConnection connection;
        Guid projectId = Guid.Empty;
        List<GH_ConLoadEffect> loadEffects = new List<GH_ConLoadEffect>();
        /// <summary>
        /// ExecuteApiCall fills this in input order, one entry per input load effect, whether that
        /// load effect was updated or added.
        /// </summary>
        List<ConLoadEffect> outputLoadEffects = new List<ConLoadEffect>();
        public override BaseWorker Duplicate()
        {
            return new UpdateLoadEffectsWorker(Parent);
        }

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref connection);
            DA.GetDataList(1, loadEffects);
            logger.LogTrace($"UpdateLoadEffectsWorker: Retrieved connection '{connection?.Value.Id}' and {loadEffects.Count} load effects from input.");
        }
        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, connection);
            DA.SetDataList(1, outputLoadEffects.ConvertAll(x => new GH_ConLoadEffect(x)));
            logger.LogTrace($"UpdateLoadEffectsWorker: Set connection '{connection?.Value.Id}' and {outputLoadEffects.Count} updated load effects to output.");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            // The existing list is read once before the loop and never refreshed, so two inputs
            // with the same new Id both take the add branch.
            List<ConLoadEffect> existingLoadEffects = await client.LoadEffect.GetLoadEffectsAsync(connection.ConProjectId, connection.Id);
            logger.LogDebug($"UpdateLoadEffectsWorker: Retrieved {existingLoadEffects.Count} existing load effects from connection '{connection?.Value.Id}'.");
            foreach (var le in loadEffects)
            {
                logger.LogDebug($"UpdateLoadEffectsWorker: Processing load effect '{le.Name}' (ID: {le.Id}) for connection '{connection?.Value.Id}'.");
                // Example: with existing Ids 1 and 2 and input Ids 2 and 5, Id 2 is updated, Id 5
                // is added and Id 1 is left as it is.
                if (existingLoadEffects.Any(x => x.Id == le.Id))
                {
                    logger.LogDebug($"UpdateLoadEffectsWorker: Load effect '{le.Name}' (ID: {le.Id}) exists. Updating...");
                    var updatedLoadEffect = await client.LoadEffect.UpdateLoadEffectAsync(connection.ConProjectId, connection.Id, le.Value);
                    outputLoadEffects.Add(updatedLoadEffect);
                }
                else
                {
                    logger.LogDebug($"UpdateLoadEffectsWorker: Load effect '{le.Name}' (ID: {le.Id}) does not exist. Adding...");
                    var addedLoadEffect = await client.LoadEffect.AddLoadEffectAsync(connection.ConProjectId, connection.Id, le.Value);
                    outputLoadEffects.Add(addedLoadEffect);
                }
            }
        }
    }
}
