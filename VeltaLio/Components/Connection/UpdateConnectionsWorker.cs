/*
 * Sends each input connection back to the API as an update within the given project, and outputs
 * the connections the server returns, wrapped again with that project. GetData collects the
 * project and the connection list. ExecuteApiCall issues one awaited update per connection, in
 * input order. SetData passes the project through and outputs the updated list.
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
using GH = Grasshopper;

namespace VeltaLio.Components.Connection
{
    public class UpdateConnectionsWorker : ApiCallWorker<IConnectionApiClient>
    {
        public static readonly PrideZa.Plugin.IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.UpdateConnectionsWorker");
        public UpdateConnectionsWorker(GH.Kernel.GH_Component component) : base(component)
        {
        }

        GH_ConProject project;
        List<GH_ConConnection> connections = new List<GH_ConConnection>();
        /// <summary>
        /// Only ExecuteApiCall appends to this list. A fresh worker from Duplicate starts it empty,
        /// and an empty connection input leaves it empty.
        /// </summary>
        List<GH_ConConnection> outputConnections = new List<GH_ConConnection>();
        public override BaseWorker Duplicate()
        {
            return new UpdateConnectionsWorker(Parent);
        }
        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref project);
            DA.GetDataList(1, connections);
            logger.LogTrace($"UpdateConnectionsWorker: Retrieved project '{project?.ProjectId}' and {connections.Count} connections from input.");
        }
        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, project);
            DA.SetDataList(1, outputConnections);
            logger.LogTrace($"UpdateConnectionsWorker: Set project '{project?.ProjectId}' and {outputConnections.Count} updated connections to output.");
        }
        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            foreach (var con in connections)
            {
                logger.LogDebug($"UpdateConnectionsWorker: Updating connection '{con.Name}' (ID: {con.Id}) in project '{project.ProjectId}'.");
                // Every connection is sent with the project id from input 0, not one taken from
                // the connection goo. The calls run one after another, so the output order matches
                // the input order.
                var updatedConnection = await client.Connection.UpdateConnectionAsync(project.ProjectId, con.Id, con.Value);
                outputConnections.Add(new GH_ConConnection(updatedConnection, project));
            }
        }
    }
}
