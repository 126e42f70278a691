/*
 * Hidden, obsolete component that asks the connection API for the default template mapping of a
 * template on a given connection. GetData stores the connection and a mapping-request parameter in
 * worker fields. ExecuteApiCall sends them to GetDefaultTemplateMappingAsync and keeps the
 * returned conversions. SetData then outputs the connection and the input template unchanged, plus
 * that mapping. The newer apply component performs the same default-mapping request itself when
 * its template has no conversions.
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
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using Grasshopper.Kernel.Types;

namespace VeltaLio.Components.Connection
{
    /// <summary>
    /// Component to retrieve a template match from a connection project.
    /// </summary>
    [Obsolete("This component is obsolete. Use the updated 'Get Template Mapping' component instead. Will be deleted on 26.0")]
    public class GetTemplateMapping_OBSOLETE : AsyncComponent
    {
        public GetTemplateMapping_OBSOLETE()
          : base("Get Template Mapping",
                "TM",
                "Provides a response on the template mapping if the template was to be applied to the connection.",
                "IDEA StatiCa", " Connection")
        {
            BaseWorker = new GetTemplateMappingWorker(this);
        }

        /// <summary>
        /// Hidden exposure keeps the component off the ribbon, while definitions that already
        /// contain it can still load it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.mapping_import;

        /// <summary>
        /// This GUID must stay fixed so existing definitions keep resolving to this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("c86d8e8b-e355-4c30-96bc-0bcf1b28d4e0");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
            pManager.AddGenericParameter("Template", "T", "Template to apply to the connection", GH_ParamAccess.item);
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
            // This output returns the same template object that was received on input; it is a
            // pass-through.
            pManager.AddGenericParameter("Template", "T", "Template that should be applied", GH_ParamAccess.item);
            pManager.AddGenericParameter("Template Mapping", "TC", "Template Mapping", GH_ParamAccess.item);
        }

        private sealed class GetTemplateMappingWorker : ApiCallWorker<ConnectionApi.IConnectionApiClient>
        {
            /// <summary>
            /// Static, so one logger is shared across all worker instances.
            /// </summary>
            public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.GetTemplateMappingWorker");

            private GHGoo.GH_ConConnection connection;
            /// <summary>
            /// The goo wraps a mapping-request model whose Template member is the template payload,
            /// as the log lines show.
            /// </summary>
            private GHGoo.GH_ConTemplateMappingGetParam template;
            /// <summary>
            /// Kept as the raw API model, without a goo wrapper, and passed to the output as is.
            /// </summary>
            private PrideZa.Api.Connection.Model.TemplateConversions response;

            public GetTemplateMappingWorker(GH_Component component) : base(component)
            {
            }

            public override BaseWorker Duplicate()
            {
                // A fresh worker starts with null fields, so no previous run's data is carried
                // over.
                return new GetTemplateMappingWorker(Parent);
            }

            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                DA.GetData(0, ref connection);
                DA.GetData(1, ref template);

                logger.LogTrace($"GetTemplateMappingWorker: Retrieved connection ID '{connection?.Id}' and template ID '{template?.Value?.Template}' from input.");
            }

            public override void SetData(IGH_DataAccess DA)
            {
                DA.SetData(0, connection);
                // Echoing connection and template lets downstream components chain on without a
                // second wire from the source.
                DA.SetData(1, template);
                DA.SetData(2, response);
                logger.LogTrace($"GetTemplateMappingWorker: Set connection '{connection?.Name}' (ID: {connection?.Id}), template ID '{template?.Value?.Template}', and response data.");
            }

            public async override Task ExecuteApiCall(ConnectionApi.IConnectionApiClient client)
            {
                // The request model from the input is sent unchanged. The project and connection
                // ids both come from the connection goo.
                response = await client.Template.GetDefaultTemplateMappingAsync(
                    connection.ConProjectId,
                    connection.Id,
                    template.Value);

                logger.LogDebug($"GetTemplateMappingWorker: Retrieved template mapping for connection '{connection?.Name}' (ID: {connection?.Id}) and template ID '{template?.Value?.Template}'.");
            }
        }
    }
}
