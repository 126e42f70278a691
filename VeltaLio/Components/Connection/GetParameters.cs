/*
 * Fetches the parameter list of one connection from the connection API. The component takes a
 * connection and an optional flag for including non-visible parameters, which defaults to false.
 * GetData stores both in fields, ExecuteApiCall asks the parameter endpoint for that connection's
 * project id and connection id, and SetData outputs the connection unchanged and each parameter
 * wrapped for Grasshopper. These must run in that order.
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
    /// Component for getting parameters from a connection.
    /// </summary>
    public class GetParameters : AsyncComponent
    {
        ///  <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetParameters"/> class.
        /// </summary>
        public GetParameters()
          : base("Get Parameters", "P",
              "Get Parameters from the open project",
              "IDEA StatiCa", " Connection")
        {
            // The worker holds this component as its parent, and Duplicate reuses that parent.
            BaseWorker = new GetParametersWorker(this);
        }

        /// <inheritdoc />
        protected override System.Drawing.Bitmap Icon => Properties.Resources.braces_get;

        /// <inheritdoc />
        public override Guid ComponentGuid => new Guid("F4EF04B0-5F3C-4715-9B7F-022D3B508D9C");

        /// <inheritdoc />
        protected override void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(
                "Connection", "C",
                "Connection from the open project",
                GH_ParamAccess.item);

            // The trailing false is the default, so an empty input asks for visible parameters
            // only.
            pManager.AddBooleanParameter(
                "Include Hidden", "H",
                "Include non-visible parameters",
                GH_ParamAccess.item, false);
            pManager[1].Optional = true;
        }

        /// <inheritdoc />
        protected override void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
            // List access, so each parameter becomes a separate item in the output.
            pManager.AddGenericParameter("Parameters", "P", "List of parameters from the connection", GH_ParamAccess.list);
        }
    }

    /// <summary>
    /// Worker for getting parameters from a connection.
    /// </summary>
    public class GetParametersWorker : ApiCallWorker<IConnectionApiClient>
    {
        GH_ConConnection connection = default!;
        /// <summary>
        /// Starts empty so SetData writes an empty list when no call has run; ExecuteApiCall
        /// replaces it as a whole.
        /// </summary>
        List<IdeaParameter> parameters = [];
        /// <summary>
        /// Defaults to false and is overwritten from input 1 in GetData.
        /// </summary>
        bool includeHidden;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetParametersWorker"/> class.
        /// </summary>
        /// <param name="component">The parent Grasshopper component.</param>
        public GetParametersWorker(GH_Component component)
            : base(component)
        {
        }

        /// <summary>
        /// The plugin logger instance.
        /// </summary>
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger(nameof(VeltaLio) + "." + nameof(GetParametersWorker));

        /// <inheritdoc />
        public override BaseWorker Duplicate()
        {
            return new GetParametersWorker(Parent);
        }

        /// <inheritdoc />
        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref connection);
            DA.GetData(1, ref includeHidden);
            logger.LogTrace($"{nameof(GetParametersWorker)}: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) and includeHidden={includeHidden} from input");
        }

        /// <inheritdoc />
        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, connection);
            // ConvertAll wraps each fetched parameter in its own GH_IdeaParameter, keeping the
            // API's order.
            DA.SetDataList(1, parameters.ConvertAll(x => new GH_IdeaParameter(x)));
            logger.LogTrace($"{nameof(GetParametersWorker)}: Set {parameters.Count} parameters to output for connection '{connection?.Name}'");
        }

        /// <inheritdoc/>
        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            logger.LogInformation($"{nameof(GetParametersWorker)}: Fetching parameters for connection '{connection?.Name}' (ID: {connection?.Id}) in project '{connection?.ConProjectId}' with includeHidden={includeHidden}");
            // Passing includeHidden by name makes clear which optional argument the flag sets.
            parameters = await client.Parameter.GetParametersAsync(connection!.ConProjectId!, connection!.Id, includeHidden: includeHidden);
            logger.LogInformation($"{nameof(GetParametersWorker)}: Successfully retrieved {parameters.Count} parameters for connection '{connection?.Name}' (ID: {connection?.Id})");
        }
    }
}
