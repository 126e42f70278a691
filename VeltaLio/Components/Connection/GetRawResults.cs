/*
 * Fetches the raw CBFEM result JSON for a set of connections in a project and passes the project,
 * the connections and the JSON strings on as outputs. GetRawResults declares the parameters and
 * hands the work to a GetRawResultsWorker, whose fields carry data between its steps. GetData
 * fills project and connections from the inputs. ExecuteApiCall fills resultJsons from the
 * calculation client and may replace connections. SetData writes all three to the outputs, so
 * resultJsons stays empty unless ExecuteApiCall ran before it.
 */
using Grasshopper.Kernel;
using PrideZa.ConnectionApi;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrideZa.Plugin;
using PrideZa.PluginLogger;

namespace VeltaLio.Components.Connection
{
    /// <summary>
    /// Grasshopper component that retrieves the full raw CBFEM result JSON for one or more
    /// connections from the currently open IDEA StatiCa project (via the Connection API).
    /// The response contains one JSON string per requested connection,
    /// in the same order as the input connection IDs.
    /// </summary>
    public class GetRawResults : AsyncComponent
    {
        /// <summary>
        /// The worker is created with this component as its parent, and Duplicate later reuses that
        /// parent for each fresh worker.
        /// </summary>
        public GetRawResults()
          : base("Get Connection Raw JSON Results", "RJson",
              "Get full raw CBFEM result data as a JSON from the open project",
              "IDEA StatiCa", " Connection")
        {
            // Initialize ApiCallWorker
            BaseWorker = new GetRawResultsWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.checkmark_list_get;

        /// <summary>
        /// This GUID identifies the component in saved definitions, so changing it breaks files
        /// that already contain the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8355CEAC-1ECD-4CA3-8840-F89EA764F9DA");

        protected override void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Connection project", GH_ParamAccess.item);
            // This must stay the second input, because GetData reads it at index 1 and the
            // Optional flag below is set on pManager[1].
            pManager.AddGenericParameter("Connections", "C", "List of connections to retrieve raw results for",
                GH_ParamAccess.list);
            // Optional input - if not provided, all connections in the project are used
            pManager[1].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Output order is project, connections, JSON, which matches the indices 0, 1 and 2
            // that SetData writes to.
            pManager.AddGenericParameter("Project", "P", "Connection project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Connections", "C",
                "Input connections, in the same order as the JSON results",
                GH_ParamAccess.list);
            pManager.AddTextParameter("JSON Results", "J",
                "Raw CBFEM result JSON for each connection, in the same order as the input connections",
                GH_ParamAccess.list);
        }
    }

    public class GetRawResultsWorker : ApiCallWorker<IConnectionApiClient>
    {
        // Worker inputs
        GH_ConProject project;
        /// <summary>
        /// This starts as the input connections, but ExecuteApiCall may replace it with the
        /// project's own list, and that replaced list is what SetData outputs.
        /// </summary>
        List<GH_ConConnection> connections = new List<GH_ConConnection>();

        // Worker outputs
        List<string> resultJsons = new List<string>();

        /// <summary>
        /// Component's logger
        /// </summary>
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.GetRawResultsWorker");


        public GetRawResultsWorker(GH_Component component) : base(component)
        {
        }

        public override BaseWorker Duplicate()
        {
            // The new worker gets the same parent but fresh, empty input and output fields, not
            // copies of this worker's data.
            return new GetRawResultsWorker(Parent);
        }

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref project);
            DA.GetDataList(1, connections);
            // The null-conditional keeps the trace from failing when no project was read.
            logger.LogTrace($"GetRawResultsWorker: Retrieved project '{project?.ProjectId}' and {connections.Count} connections from input.");
        }

        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, project);
            // This echoes the input list, or the project's connections when none was given.
            DA.SetDataList(1, connections);
            DA.SetDataList(2, resultJsons);
            logger.LogTrace(
                $"GetRawResultsWorker: Set project '{project?.ProjectId}', {connections.Count} connections and {resultJsons.Count} JSON results to output.");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            // A missing project ends the call before any client request is made, so resultJsons
            // keeps its previous contents.
            if (project == null)
            {
                logger.LogInformation("GetRawResultsWorker: No project provided. Cannot retrieve results.");
                throw new ArgumentNullException("Project cannot be null.");
            }

            List<int> connectionIds;
            // A null or empty list means every connection of the project. For example, a project
            // with connections 3, 7 and 9 sends ids [3, 7, 9], and connections is swapped for
            // those three so the output lists them.
            if (connections == null || connections.Count == 0)
            {
                logger.LogDebug(
                    $"GetRawResultsWorker: No specific connections provided. Retrieving all connections for project '{project.ProjectId}'.");
                connections = project.Connections;
                connectionIds = connections.Select(c => c.Id).ToList();
            }
            else
            {
                logger.LogDebug(
                    $"GetRawResultsWorker: {connections.Count} specific connections provided. Retrieving results for these connections for project '{project.ProjectId}'.");
                connectionIds = connections.Select(c => c.Id).ToList();
            }

            // One request covers all ids. The returned list is taken as it comes, and its order is
            // what lines the JSON output up with the connection output.
            var rawJsonResults = await client.Calculation.GetRawJsonResultsAsync(project.ProjectId, connectionIds);

            resultJsons = rawJsonResults;

            logger.LogInformation(
                $"GetRawResultsWorker: Retrieved {resultJsons.Count} raw JSON results for project '{project.ProjectId}'.");
        }
    }
}
