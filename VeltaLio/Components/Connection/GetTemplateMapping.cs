/*
 * Fetches the default template mapping for one connection and outputs the connection with a new
 * apply parameter that pairs the template with that mapping. The worker's fields carry state
 * between its steps. GetData fills the connection, template and member ids. ExecuteApiCall checks
 * those inputs, calls the template service and stores the combined result in updatedTemplate.
 * SetData then writes the connection and that result, so it depends on ExecuteApiCall having
 * completed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Grasshopper.Kernel;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using PrideZa.ConnectionApi;
using ConnectionApi = PrideZa.ConnectionApi;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using PrideZa.IOM2Rhino.GHGoo.ConnectionModels;

using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.Components.Connection
{
    /// <summary>
    /// Component to retrieve a template match from a connection project.
    /// </summary>
    public class GetTemplateMapping : AsyncComponent
    {
        public GetTemplateMapping()
          : base("Get Template Mapping",
                "TM",
                "Provides a response on the template mapping if the template was to be applied to the connection.",
                "IDEA StatiCa", " Connection")
        {
            // The worker holds the per-run inputs and result, so the component itself keeps no
            // data between runs.
            BaseWorker = new GetTemplateMappingWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.mapping_import;

        public override Guid ComponentGuid => new Guid("5C7353DF-F127-4E44-A8E6-8B49730C47FE");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
            pManager.AddGenericParameter("Applicable Template", "T", "Template to apply to the connection without mapping", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Member Ids", "M", "Member Ids used for partial template application. If not provided, all members will be considered.", GH_ParamAccess.list);
            // Index 2 is the third registered input, Member Ids. GetData reads by the same
            // indices, so reordering the registrations means changing both places.
            pManager[2].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
            pManager.AddGenericParameter("Applicable Template", "T", "Template that should be applied with mapping", GH_ParamAccess.item);
        }

        /// <summary>
        /// Asks the service for the default mapping of the template against this connection and
        /// outputs a new apply parameter combining the template with that mapping, ready for Apply
        /// Templates.
        /// </summary>
        private sealed class GetTemplateMappingWorker : ApiCallWorker<ConnectionApi.IConnectionApiClient>
        {
            /// <summary>
            /// Static, so every instance of this worker writes through one shared logger.
            /// </summary>
            public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.GetTemplateMappingWorker");

            private GHGoo.GH_ConConnection connection;
            private GH_ConTemplateApplyParam template;
            /// <summary>
            /// Only assigned at the end of ExecuteApiCall, so it stays null when that call throws
            /// before reaching the assignment.
            /// </summary>
            private GH_ConTemplateApplyParam updatedTemplate;
            /// <summary>
            /// The list is filled by GetDataList. When the optional input is left unconnected it
            /// stays empty, which the tooltip describes as considering all members.
            /// </summary>
            private List<int> memberIds = new();

            public GetTemplateMappingWorker(GH_Component component) : base(component)
            {
            }

            public override BaseWorker Duplicate()
            {
                // A fresh worker starts with null connection and template and an empty id list, so
                // no input from an earlier worker instance carries into it.
                return new GetTemplateMappingWorker(Parent);
            }

            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                // When the input has no data, GetData leaves the field unchanged, so connection
                // stays null and ExecuteApiCall rejects it.
                DA.GetData(0, ref connection);
                DA.GetData(1, ref template);
                // Read by index 2, which is the optional Member Ids input.
                DA.GetDataList(2, memberIds);

                logger.LogTrace($"GetTemplateMappingWorker: Retrieved connection ID '{connection?.Id}'.");
                logger.LogTrace($"GetTemplateMappingWorker: Retrieved {memberIds.Count} member IDs for partial template application. Values: [{string.Join(", ", memberIds)}]");
            }

            public override void SetData(IGH_DataAccess DA)
            {
                DA.SetData(0, connection);
                // Output 1 is the newly built apply parameter, not the template that came in on
                // input 1.
                DA.SetData(1, updatedTemplate);
                logger.LogTrace($"GetTemplateMappingWorker: Set connection '{connection?.Name}' (ID: {connection?.Id})");
                logger.LogTrace($"GetTemplateMappingWorker: Set updated template with retrieved mapping for template");
            }

            public async override Task ExecuteApiCall(ConnectionApi.IConnectionApiClient client)
            {
                // Checked first because the service call below reads ConProjectId and Id from the
                // connection wrapper.
                if (connection == null)
                {
                    logger.LogInformation($"GetTemplatesWorker: Connection Connection is null. Cannot fetch templates.");
                    throw new ArgumentNullException("Connection cannot be null.");
                }

                // Only the wrapper is checked. A null ConnectionTemplate inside it is still sent
                // to the service.
                if (template == null)
                {
                    logger.LogInformation($"GetTemplatesWorker: Template parameter is null. Cannot fetch templates.");
                    throw new ArgumentNullException("Template cannot be null.");
                }

                // The member id list is passed as it is. When the optional input is unconnected it
                // is sent as an empty list, not null. For example, ids [3, 5] limit the requested
                // mapping to those members, while an empty list leaves every member in scope.
                var data = await client.Template.GetDefaultTemplateMappingAsync(
                    connection.ConProjectId,
                    connection.Id,
                    new ConTemplateMappingGetParam()
                    {
                        Template = template.ConnectionTemplate,
                        MemberIds = memberIds,
                    });

                logger.LogDebug($"GetTemplateMappingWorker: Retrieved template mapping for connection '{connection?.Name}' (ID: {connection?.Id}).");
                // A new apply parameter is built instead of changing the input, so the upstream
                // template and its mapping stay untouched.
                updatedTemplate = new GH_ConTemplateApplyParam(new ConTemplateApplyParam
                {
                    ConnectionTemplate = template.ConnectionTemplate,
                    Mapping = data
                });
                // The template is put into the message through its string form, so the log shows
                // whatever ConnectionTemplate's ToString produces.
                logger.LogDebug($"GetTemplateMappingWorker: Created updated template apply parameter for template ID '{template.ConnectionTemplate}' with retrieved mapping.");
            }
        }
    }
}
