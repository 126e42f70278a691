/*
 * Applies a connection template to one connection of an open connection project through the
 * connection API client and outputs the server's apply result. The worker reads the connection,
 * the template parameters and a reset flag in GetData, then uses them in ExecuteApiCall and writes
 * the results in SetData, so those fields are the state shared between the steps. During the call
 * it can first delete the connection's existing operations. If the template carries no mapping
 * conversions, it requests the server's default mapping for that template. Only then does it apply
 * the template.
 */
using System;
using System.Threading.Tasks;
using Grasshopper.Kernel;
using PrideZa.Api.Connection.Model;
using PrideZa.Api.Connection.Enums;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using PrideZa.ConnectionApi;
using ConnectionApi = PrideZa.ConnectionApi;
using PrideZa.PluginLogger;
using PrideZa.IOM2Rhino.GHGoo.ConnectionModels;
using VeltaLio.GHGoo.Tools;
using PrideZa.Plugin;
using PrideZa.ConnectionApi.Api;

namespace VeltaLio.Components.Connection
{
    /// <summary>
    /// Component to apply templates to a connection of a connection project.
    /// </summary>
    public class ApplyTemplate : AsyncComponent
    {
        public ApplyTemplate()
          : base("Apply Templates",
                "TM",
                "Provides a response on the template mapping if the template was to be applied to the connection.",
                "IDEA StatiCa", " Connection")
        {
            // The worker holds all per-run input and output fields, so the component itself keeps
            // no run state.
            BaseWorker = new ApplyTemplateWorker(this);
        }

        /// <summary>
        /// quarternary places the component in the fourth group of its ribbon tab.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.connection_library_search;

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so changing it
        /// breaks every definition that already uses the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("A3626370-4F73-4C3B-A6AB-E2A4DF91AAA7");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
            pManager.AddGenericParameter("Applicable Template", "AT", "Template which can be used in applying to a connection", GH_ParamAccess.item);
            // The default of false means existing operations are kept unless the user turns reset
            // on.
            pManager.AddBooleanParameter("Reset Operations", "RO", "Resets the operations in the Connection before applying any templates", GH_ParamAccess.item, false);
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
            pManager.AddGenericParameter("Response", "R", "Template Apply Response", GH_ParamAccess.item);
        }

        private sealed class ApplyTemplateWorker : ApiCallWorker<ConnectionApi.IConnectionApiClient>
        {
            /// <summary>
            /// Static, so one logger is shared by every worker instance.
            /// </summary>
            public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.ApplyTemplateWorker");

            private GHGoo.GH_ConConnection connection;
            /// <summary>
            /// This holds a copy of the input template, not the upstream object, because
            /// ExecuteApiCall may overwrite its Mapping.
            /// </summary>
            private GH_ConTemplateApplyParam templateApply;
            private bool resetOperations;
            private GH_ConTemplateApplyResult response;

            public ApplyTemplateWorker(GH_Component component) : base(component)
            {
            }

            /// <summary>
            /// Returns a new worker with empty fields, bound to the same parent component.
            /// </summary>
            public override BaseWorker Duplicate()
            {
                return new ApplyTemplateWorker(Parent);
            }

            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                GH_ConTemplateApplyParam inputTemplate = null;
                DA.GetData(0, ref connection);
                DA.GetData(1, ref inputTemplate);
                DA.GetData(2, ref resetOperations);

                // The JSON deep copy means the default mapping assigned later in ExecuteApiCall
                // lands on this worker's copy, not on the instance held by the upstream
                // "Applicable Template" parameter. A null input is passed through and caught by
                // the null check in ExecuteApiCall.
                templateApply = DeepCopyHelper.DeepCopyJson(inputTemplate);

                logger.LogTrace($"ApplyTemplateWorker: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}), {templateApply?.ConnectionTemplate?.Length} templates length, resetOperations={resetOperations}.");
            }

            public override void SetData(IGH_DataAccess DA)
            {
                DA.SetData(0, connection);
                DA.SetData(1, response);
                logger.LogTrace($"ApplyTemplateWorker: Set connection '{connection?.Name}' (ID: {connection?.Id}) and response data.");
            }

            public async override Task ExecuteApiCall(ConnectionApi.IConnectionApiClient client)
            {
                // Throwing here stops the run before any request is sent to the server.
                if (connection == null)
                {
                    logger.LogInformation($"ApplyTemplateWorker: No connection provided. Cannot apply templates.");
                    throw new ArgumentNullException("Connection cannot be null.");
                }

                // A template wrapper without a ConnectionTemplate payload is rejected as well,
                // because both the default-mapping request and the apply call need that payload.
                if (templateApply == null || templateApply.ConnectionTemplate == null)
                {
                    logger.LogInformation($"ApplyTemplateWorker: No templates provided to apply for connection '{connection?.Name}' (ID: {connection?.Id}).");
                    throw new ArgumentNullException("TemplateApply parameter or its ConnectionTemplate cannot be null.");
                }

                // Deleting operations comes first, so any default mapping fetched below is
                // computed against the cleared connection.
                if (resetOperations)
                {
                    logger.LogDebug($"ApplyTemplateWorker: Resetting operations for connection '{connection?.Name}' (ID: {connection?.Id}).");
                    await client.Operation.DeleteOperationsAsync(connection.ConProjectId, connection.Id);
                }

                // A null or empty conversion list is treated as "no mapping". In that case the
                // server's default mapping for this template on this connection is fetched and
                // used.
                if (templateApply.Mapping.Conversions == null || templateApply.Mapping.Conversions.Count == 0)
                {
                    logger.LogDebug("ApplyTemplateWorker: No mapping provided.");

                    var defaultMapping = await client.Template.GetDefaultTemplateMappingAsync(
                        connection.ConProjectId,
                        connection.Id,
                        new ConTemplateMappingGetParam
                        {
                            Template = templateApply.ConnectionTemplate
                        });
                    // Replaces the empty mapping on the copied parameter, so the apply call below
                    // sends the default conversions.
                    templateApply.Mapping = new GH_TemplateConversions(defaultMapping);
                }

                // The project and connection ids come from the connection goo. templateApply.Value
                // is the underlying model sent to the server.
                ConTemplateApplyResult templateApplyResults = await client.Template.ApplyTemplateAsync(
                    connection.ConProjectId,
                    connection.Id,
                    templateApply.Value);

                // Only a completed apply call sets response. If the call throws, the field keeps
                // its previous value.
                response = new GH_ConTemplateApplyResult(templateApplyResults);
                logger.LogInformation($"ApplyTemplateWorker: Completed template application for connection '{connection?.Name}' (ID: {connection?.Id}).");
            }
        }
    }
}
