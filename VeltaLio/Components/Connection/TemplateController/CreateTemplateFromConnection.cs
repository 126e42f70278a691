/*
 * Asks the connection API to build a template from an existing connection and outputs it in two
 * forms. The worker takes a connection in GetData and sends its project id and connection id to
 * CreateTemplateFromConnectionAsync in ExecuteApiCall. It wraps the full create result, including
 * template payload, name, id and counts, as "Template Info". It also wraps only the template
 * payload in a new apply parameter, which can be wired straight into the Apply Templates
 * component. SetData passes the input connection through alongside both results.
 */
using System;
using System.Threading.Tasks;
using Grasshopper.Kernel;
using PrideZa.Api.Connection.Model;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using PrideZa.ConnectionApi;
using ConnectionApi = PrideZa.ConnectionApi;
using PrideZa.PluginLogger;
using PrideZa.Plugin;
using PrideZa.IOM2Rhino.GHGoo.ConnectionModels;

namespace VeltaLio.Components.Connection.TemplateController
{
    /// <summary>
    /// Component to create a reusable template value from an existing connection via
    /// the typed Connection Templates API.
    /// Returns the produced template together with its metadata.
    /// </summary>
    public class CreateTemplateFromConnection : AsyncComponent
    {
        public CreateTemplateFromConnection()
          : base("Create Template From Connection",
                "CTC",
                "Creates a reusable template payload from an existing connection with structured metadata",
                "IDEA StatiCa", " Connection")
        {
            BaseWorker = new CreateTemplateFromConnectionWorker(this);
        }

        /// <summary>
        /// quarternary puts this component in the same ribbon group as the other template
        /// components.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.connection_library_search;

        /// <summary>
        /// The GUID is how saved definitions find this component, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("F2A1B3C4-5D6E-4F70-8A91-2B3C4D5E6F70");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Template Info", "TI", "Template payload and metadata produced from the source connection", GH_ParamAccess.item);
            // This output's type matches the "Applicable Template" input of Apply Templates, so
            // the two components connect directly.
            pManager.AddGenericParameter("Applicable Template", "AT", "Template ready to be applied to a connection via the Apply Template component", GH_ParamAccess.item);
        }

        private sealed class CreateTemplateFromConnectionWorker : ApiCallWorker<ConnectionApi.IConnectionApiClient>
        {
            /// <summary>
            /// Static logger shared by all instances of this worker.
            /// </summary>
            public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.CreateTemplateFromConnectionWorker");

            private GHGoo.GH_ConConnection connection;
            /// <summary>
            /// Holds the whole API result, including template metadata, for the "Template Info"
            /// output.
            /// </summary>
            private GH_ConTemplateCreateResult result;
            /// <summary>
            /// Holds only the template payload, packaged for applying to another connection.
            /// </summary>
            private GH_ConTemplateApplyParam applicableTemplate;

            public CreateTemplateFromConnectionWorker(GH_Component component) : base(component)
            {
            }

            public override BaseWorker Duplicate()
            {
                // The duplicate starts with no connection or results.
                return new CreateTemplateFromConnectionWorker(Parent);
            }

            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                DA.GetData(0, ref connection);
                logger.LogTrace($"CreateTemplateFromConnectionWorker: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) from input.");
            }

            public override void SetData(IGH_DataAccess DA)
            {
                DA.SetData(0, connection);
                DA.SetData(1, result);
                DA.SetData(2, applicableTemplate);
                logger.LogTrace($"CreateTemplateFromConnectionWorker: Set result for connection '{connection?.Name}' (ID: {connection?.Id}).");
            }

            public async override Task ExecuteApiCall(ConnectionApi.IConnectionApiClient client)
            {
                // Throws before any server call when no connection was supplied, so neither output
                // field is set.
                if (connection == null)
                {
                    logger.LogInformation($"CreateTemplateFromConnectionWorker: Connection is null. Cannot create template.");
                    throw new ArgumentNullException("Connection cannot be null.");
                }

                logger.LogDebug($"CreateTemplateFromConnectionWorker: Creating template from connection '{connection?.Name}' (ID: {connection?.Id}) in project '{connection?.ConProjectId}'.");
                // The id passed here is read from the wrapped model (connection.Value.Id), while
                // the log lines use connection.Id.
                var createResult = await client.Template.CreateTemplateFromConnectionAsync(connection.ConProjectId, connection.Value.Id);
                result = new GH_ConTemplateCreateResult(createResult);
                // Only the template payload is copied into the apply parameter; no mapping is set
                // here. Apply Templates requests a default mapping when it finds no conversions.
                applicableTemplate = new GH_ConTemplateApplyParam(new ConTemplateApplyParam { ConnectionTemplate = createResult.Template });

                // The counts logged here come straight from the create result and describe the
                // produced template.
                logger.LogInformation($"CreateTemplateFromConnectionWorker: Template '{createResult.Name}' ({createResult.TemplateId}) produced for connection '{connection?.Name}' (ID: {connection?.Id}); operations={createResult.OperationCount}, parameters={createResult.ParameterCount}, links={createResult.ParamModelLinkCount}.");
            }
        }
    }
}
