/*
 * Runs one connection check per worker. GetData reads the connection and six name filters,
 * ExecuteApiCall sends the connection's id and its project id to the calculation and filters each
 * kind of result by its names, and SetData passes the connection through with the six result
 * lists. AsyncComponent makes a fresh worker through Duplicate for every iteration, so no inputs
 * or results carry over from one run to the next.
 */
using Grasshopper.Kernel;
using IdeaRS.OpenModel.Connection;
using PrideZa.ConnectionApi;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection
{
    /// <summary>
    /// Calculates the connection and outputs its check results by kind, each kind narrowed to the
    /// given names when any are given.
    /// </summary>
    public class GetResultsWorker : ApiCallWorker<IConnectionApiClient>
    {
        // Worker inputs
        GH_ConConnection connection;
        /// <summary>
        /// Name filters for the six result kinds, in the same kind order as the outputs; an empty
        /// list keeps every result of that kind.
        /// </summary>
        List<string> summaryNames = new List<string>();
        List<string> plateNames = new List<string>();
        List<string> weldNames = new List<string>();
        List<string> boltNames = new List<string>();
        List<string> anchorNames = new List<string>();
        List<string> concreteBlockNames = new List<string>();

        // Worker outputs
        List<GH_CheckResSummary> summaryResults = new List<GH_CheckResSummary>();
        List<GH_CheckResPlate> plateResults = new List<GH_CheckResPlate>();
        List<GH_CheckResWeld> weldResults = new List<GH_CheckResWeld>();
        List<GH_CheckResBolt> boltResults = new List<GH_CheckResBolt>();
        List<GH_CheckResAnchor> anchorResults = new List<GH_CheckResAnchor>();
        List<GH_CheckResConcreteBlock> concreteBlockResults = new List<GH_CheckResConcreteBlock>();

        /// <summary>
        /// Component's logger
        /// </summary>
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.GetResultsWorker");

        public GetResultsWorker(GH_Component component) : base(component)
        {
        }

        public override BaseWorker Duplicate()
        {
            return new GetResultsWorker(Parent);
        }

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            // Inputs are read by index, so this order must match the order in which the component
            // registers its inputs.
            DA.GetData(0, ref connection);
            DA.GetDataList(1, summaryNames);
            DA.GetDataList(2, plateNames);
            DA.GetDataList(3, weldNames);
            DA.GetDataList(4, boltNames);
            DA.GetDataList(5, anchorNames);
            DA.GetDataList(6, concreteBlockNames);
            logger.LogTrace($"GetResultsWorker: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) from input.");
        }

        public override void SetData(IGH_DataAccess DA)
        {
            // The result lists are replaced only once the calculation returns. This method runs
            // even after a failed call, so in that case it writes empty lists beside the error
            // message.
            DA.SetData(0, connection);
            DA.SetDataList(1, summaryResults);
            DA.SetDataList(2, plateResults);
            DA.SetDataList(3, weldResults);
            DA.SetDataList(4, boltResults);
            DA.SetDataList(5, anchorResults);
            DA.SetDataList(6, concreteBlockResults);
            logger.LogTrace($"GetResultsWorker: Set connection '{connection?.Name}' and {summaryResults.Count} summary results to output.");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            // Throwing here ends the work before any call is made, and AsyncComponent shows the
            // exception's message as an error on the component.
            if (connection == null)
            {
                logger.LogInformation("GetResultsWorker: No connection provided. Cannot retrieve results.");
                throw new ArgumentNullException("Connection cannot be null.");
            }

            // Only this one id is sent, so the first entry of the answer is taken as its result;
            // an empty answer makes First throw.
            var connectionIds = new List<int> { connection.Id };
            logger.LogDebug($"GetResultsWorker: Calculating connection '{connection.Name}' (ID: {connection.Id}) in project '{connection.ConProjectId}'.");
            var results = await client.Calculation.CalculateAsync(connection.ConProjectId, connectionIds);
            ConnectionCheckRes checkRes = results.First();

            // For example, weld names W1 and W3 checked against welds W1, W2 and W3 keep W1 and
            // W3, in the calculation's order, before they are wrapped.
            summaryResults = FilterByNames(checkRes.CheckResSummary, summaryNames, r => r.Name).ConvertAll(r => new GH_CheckResSummary(r));
            plateResults = FilterByNames(checkRes.CheckResPlate, plateNames, r => r.Name).ConvertAll(r => new GH_CheckResPlate(r));
            weldResults = FilterByNames(checkRes.CheckResWeld, weldNames, r => r.Name).ConvertAll(r => new GH_CheckResWeld(r));
            boltResults = FilterByNames(checkRes.CheckResBolt, boltNames, r => r.Name).ConvertAll(r => new GH_CheckResBolt(r));
            anchorResults = FilterByNames(checkRes.CheckResAnchor, anchorNames, r => r.Name).ConvertAll(r => new GH_CheckResAnchor(r));
            concreteBlockResults = FilterByNames(checkRes.CheckResConcreteBlock, concreteBlockNames, r => r.Name).ConvertAll(r => new GH_CheckResConcreteBlock(r));

            logger.LogInformation($"GetResultsWorker: Retrieved results for connection '{connection.Name}' (ID: {connection.Id}).");
        }

        /// <summary>
        /// No names means all results of that kind.
        /// </summary>
        private static List<T> FilterByNames<T>(List<T> results, List<string> names, Func<T, string> name)
        {
            // A kind the calculation left null counts as having no results.
            results ??= new List<T>();
            // List.Contains compares names exactly and case-sensitively, so an unmatched name adds
            // nothing and a repeated name does not repeat a result; with no names the list itself
            // is returned.
            return names.Count > 0 ? results.Where(r => names.Contains(name(r))).ToList() : results;
        }
    }
}
