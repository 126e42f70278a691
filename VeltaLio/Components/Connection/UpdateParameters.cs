/*
 * Sends changed parameter values for one connection to the connection API and outputs the API's
 * response. The component takes a connection and a list of parameter wrappers. GetData stores
 * both, ExecuteApiCall turns each wrapper into an update entry and sends them in one request, and
 * SetData outputs the connection unchanged and the wrapped response, so these must run in that
 * order. An empty parameter list ends the call early without contacting the API.
 */
#nullable enable

namespace VeltaLio.Components.Connection
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading.Tasks;

    using Grasshopper.Kernel;

    using PrideZa.Api.Connection.Model;
    using PrideZa.ConnectionApi;
    using PrideZa.Plugin;
    using PrideZa.PluginLogger;

    using VeltaLio.Components.ApiCommon;
    using VeltaLio.GHGoo;
    using VeltaLio.GHGoo.ConnectionModels;

    /// <summary>
    /// Component for updating parameters in a connection.
    /// </summary>
    public class UpdateParameters : AsyncComponent
    {
        ///  <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateParameters"/> class.
        /// </summary>
        public UpdateParameters()
          : base("Update Parameters", "UP",
              "Update Parameters in Connection",
              "IDEA StatiCa", " Connection")
        {
            // The worker holds this component as its parent, and Duplicate reuses it.
            BaseWorker = new UpdateParametersWorker(this);
        }

        /// <inheritdoc />
        protected override System.Drawing.Bitmap Icon => Properties.Resources.braces_update;

        /// <inheritdoc />
        public override Guid ComponentGuid => new Guid("9773D9C7-9BBE-45A5-9227-C57A2675A279");

        /// <inheritdoc />
        protected override void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(
                "Connection", "C",
                "Connection where we want to update parameters",
                GH_ParamAccess.item);

            // List access: the worker collects every item as a GH_IdeaParameter and converts each
            // one to an update entry.
            pManager.AddGenericParameter(
                "Parameters", "P",
                "List of parameters to update",
                GH_ParamAccess.list);
        }

        /// <inheritdoc />
        protected override void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection where parameters were updated", GH_ParamAccess.item);
            pManager.AddGenericParameter("Response", "P", "Parameters update response", GH_ParamAccess.item);
        }
    }

    /// <summary>
    /// Worker for updating parameters in a connection.
    /// </summary>
    public class UpdateParametersWorker : ApiCallWorker<IConnectionApiClient>
    {
        GH_ConConnection connection = default!;
        /// <summary>
        /// Stays null until an update succeeds, and SetData writes it regardless, so the response
        /// output is empty after an early return.
        /// </summary>
        GH_ParameterUpdateResponse outputParameters = default!;
        /// <summary>
        /// Filled from input 1 in GetData; its count decides whether ExecuteApiCall calls the API
        /// at all.
        /// </summary>
        List<GH_IdeaParameter> parameters = [];

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateParametersWorker"/> class.
        /// </summary>
        /// <param name="component">The parent Grasshopper component.</param>
        public UpdateParametersWorker(GH_Component component)
            : base(component)
        {
        }

        /// <summary>
        /// The plugin logger instance.
        /// </summary>
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger(nameof(VeltaLio) + "." + nameof(UpdateParametersWorker));

        /// <inheritdoc />
        public override BaseWorker Duplicate()
        {
            return new UpdateParametersWorker(Parent);
        }

        /// <inheritdoc />
        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref connection);
            DA.GetDataList(1, parameters);
            logger.LogTrace($"{nameof(UpdateParametersWorker)}: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) and {parameters.Count} parameters from input");
        }

        /// <inheritdoc />
        public override void SetData(IGH_DataAccess DA)
        {
            // The input connection is passed through unchanged so later components can keep
            // working on it.
            DA.SetData(0, connection);
            DA.SetData(1, outputParameters);
            logger.LogTrace($"{nameof(UpdateParametersWorker)}: Set connection '{connection?.Name}' and parameter update response to output");
        }

        /// <inheritdoc/>
        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            // With no parameters nothing is sent and outputParameters keeps its previous value.
            if (parameters.Count == 0)
            {
                logger.LogInformation($"{nameof(UpdateParametersWorker)}: No parameters provided for connection '{connection?.Name}' (ID: {connection?.Id}). Nothing to update");
                return;
            }

            logger.LogInformation($"{nameof(UpdateParametersWorker)}: Starting update of {parameters.Count} parameters for connection '{connection?.Name}' (ID: {connection?.Id}) in project '{connection?.ConProjectId}'");
            // Each wrapper gives one update entry, so three input parameters become three entries
            // sent in a single request.
            var response = await client.Parameter.UpdateAsync(connection!.ConProjectId!, connection!.Id, parameters.ConvertAll(x => x.GetParameterUpdate()));
            // Wrapping the response lets the next Grasshopper component read it as one item.
            outputParameters = new GH_ParameterUpdateResponse(response);
            logger.LogInformation($"{nameof(UpdateParametersWorker)}: Successfully updated {parameters.Count} parameters for connection '{connection?.Name}' (ID: {connection?.Id}). Update response received");
        }
    }
}
