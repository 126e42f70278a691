/*
 * Applies a connection template to one connection through the connection API client, then returns
 * the connection together with the apply result. GetData stores the inputs in the worker's fields.
 * ExecuteApiCall validates them, optionally deletes the connection's operations, fills in a
 * default mapping when none was given, and applies the template. SetData then writes the
 * connection and the stored result, so output 1 only carries a result once the API call has
 * succeeded.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using PrideZa.Api.Serialization;
using PrideZa.ConnectionApi;
using PrideZa.ConnectionApi.Api;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Tools;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace VeltaLio.Components.Connection
{
    [Obsolete("ApplyTemplate_OBSOLETE is deprecated and will be removed in a future version. Please use new ApplyTemplate instead.")]
    public class ApplyTemplate_OBSOLETE : AsyncComponent
    {
        public ApplyTemplate_OBSOLETE() : base("Apply Templates",
            "TM",
            "Provides a response on the template mapping if the template was to be applied to the connection.",
            "IDEA StatiCa", " Connection")
        {
            // The worker holds the inputs, the API call and the outputs for this component;
            // Duplicate builds a fresh worker with the same parent.
            BaseWorker = new ApplyTemplateWorker(this);
        }

        #region properties

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while definitions that already
        /// contain it can still load it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Properties.Resources.connection_library_search;

        /// <summary>
        /// Grasshopper finds placed components by this GUID, so changing it breaks the link from
        /// saved definitions to this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{85640013-5479-4fe2-b161-8dc559eb93ef}");

        #endregion

        /// <summary>
        /// The input order sets the indices read in GetData: 0 is the connection, 1 the template
        /// apply parameter and 2 the reset flag. The flag defaults to false, so existing operations
        /// are kept unless the user asks otherwise.
        /// </summary>
        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
            pManager.AddGenericParameter("Assignable Template", "AT", "Template which can be used in applying to a connection", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Reset Operations", "RO", "Resets the operations in the Connection before applying any templates", GH_ParamAccess.item, false);
        }

        /// <summary>
        /// Output 0 passes the incoming connection through, and output 1 carries the
        /// ConTemplateApplyResult from the API.
        /// </summary>
        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
            pManager.AddGenericParameter("Response", "R", "Template Apply Response", GH_ParamAccess.item);
        }

        private sealed class ApplyTemplateWorker : ApiCallWorker<IConnectionApiClient>
        {
            public static readonly PrideZa.Plugin.IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.ApplyTemplateWorker");

            /// <summary>
            /// These fields are filled by GetData and read by ExecuteApiCall; response is the only
            /// one written by the API call, and SetData sends it to output 1.
            /// </summary>
            private GH_ConConnection connection;
            private ConTemplateApplyParam templateApply;
            private bool resetOperations;
            private ConTemplateApplyResult response;

            public ApplyTemplateWorker(GH_Component component) : base(component)
            {
            }

            public override BaseWorker Duplicate() => new ApplyTemplateWorker(Parent);

            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                ConTemplateApplyParam templateApplyInput = null;
                DA.GetData(0, ref connection);
                DA.GetData(1, ref templateApplyInput);
                DA.GetData(2, ref resetOperations);
                // ExecuteApiCall later assigns Mapping on templateApply, so the worker keeps the
                // result of DeepCopyJson rather than the input object itself.
                templateApply = DeepCopyHelper.DeepCopyJson(templateApplyInput);

                logger.LogTrace($"ApplyTemplateWorker: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}), {templateApply?.ConnectionTemplate} templates to apply, resetOperations={resetOperations}.");
            }

            public override void SetData(IGH_DataAccess DA)
            {
                DA.SetData(0, connection);
                DA.SetData(1, response);
                logger.LogTrace($"ApplyTemplateWorker: Set connection '{connection?.Name}' (ID: {connection?.Id}) and response data.");
            }

            /// <summary>
            /// Steps run in a fixed order: validation, optional reset, mapping lookup, then apply.
            /// An exception from any awaited call stops the remaining steps.
            /// </summary>
            public override async Task ExecuteApiCall(IConnectionApiClient client)
            {
                if (connection == null)
                {
                    logger.LogInformation("ApplyTemplateWorker: No connection provided. Cannot apply templates.");
                    throw new ArgumentNullException("Connection cannot be null.");
                }

                if (templateApply == null || templateApply.ConnectionTemplate == null)
                {
                    logger.LogInformation($"ApplyTemplateWorker: No templates provided to apply for connection '{connection?.Name}' (ID: {connection?.Id}).");
                    throw new ArgumentNullException("TemplateApply parameter or its ConnectionTemplate cannot be null.");
                }

                // The delete runs before the mapping request and the apply call, so both are sent
                // after the reset.
                if (resetOperations)
                {
                    logger.LogDebug($"ApplyTemplateWorker: Resetting operations for connection '{connection?.Name}' (ID: {connection?.Id}).");
                    await client.Operation.DeleteOperationsAsync(connection.ConProjectId, connection.Id);
                }

                // A template input without a Mapping gets the API's default mapping for the same
                // template and connection; a supplied mapping is sent as given.
                if (templateApply.Mapping == null)
                {
                    logger.LogDebug($"ApplyTemplateWorker: No mapping provided.");
                    templateApply.Mapping = await client.Template.GetDefaultTemplateMappingAsync(connection.ConProjectId, connection.Id, new ConTemplateMappingGetParam()
                    {
                        Template = templateApply.ConnectionTemplate
                    });
                }

                // The whole parameter, with template and mapping, is sent; ConProjectId and Id
                // select the target connection.
                var result = await client.Template.ApplyTemplateAsync(connection.ConProjectId, connection.Id, templateApply);

                if (result == null)
                {
                    logger.LogInformation($"ApplyTemplateWorker: Received null response when applying template.");
                    throw new InvalidOperationException("Received null response when applying template.");
                }

                // response is assigned only after a non-null result, so a thrown exception leaves
                // it unchanged.
                response = result;

                logger.LogInformation($"ApplyTemplateWorker: Completed template application for connection '{connection?.Name}' (ID: {connection?.Id}).");
            }
        }
    }
}
