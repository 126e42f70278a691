/*
 * Reads the templates applied to a connection and, for each one, its common operation properties,
 * and outputs both as parallel lists. The component declares a connection input and an optional
 * integer filter of template instance ids. Its nested worker stores these in GetData, makes the
 * API calls in ExecuteApiCall, and writes the connection, templates and properties in SetData.
 * ExecuteApiCall first fetches all templates, then narrows them by the filter when one is given
 * and wraps them. It then makes one properties request per remaining template, so index i of both
 * outputs refers to the same template.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.ConnectionApi;


using PrideZa.IOM2Rhino.GHGoo.ConnectionModels;
using PrideZa.Plugin;
using PrideZa.PluginLogger;

using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using VeltaLio.Properties;

using System.Drawing;

namespace VeltaLio.Components.Connection.TemplateController
{
    public class GetTemplates : AsyncComponent
    {
        public GetTemplates()
           : base("Get Templates", "T", "Get Templates from the connection", "IDEA StatiCa", " Connection")
        {
            BaseWorker = new GetTemplatesWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Resources.connection_library_search;

        public override Guid ComponentGuid => new Guid("4D1CF8C6-7857-4074-A863-8CA2B73FA25B");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
            // These are integer instance ids matched against each template's TemplateId, unlike
            // the GUID library ids that the explode and defaults components take.
            pManager.AddIntegerParameter("Ids", "I", "Template Instance Ids to Filter", GH_ParamAccess.list);
            // The filter is optional, so leaving the ids unset returns every template of the
            // connection.
            pManager[1].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Templates Data", "T", "Templates from the Connection", GH_ParamAccess.list);
            pManager.AddGenericParameter("Common Properties", "CP", "Common Properties per Template in the same order as Templates", GH_ParamAccess.list);
        }

        private sealed class GetTemplatesWorker : ApiCallWorker<IConnectionApiClient>
        {
            public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.GetTemplatesWorker");

            private GH_ConConnection? connection;
            /// <summary>
            /// Holds the filter ids. An empty list means no filtering is done.
            /// </summary>
            private List<int> templateIds = new List<int>();
            private List<GH_ConConnectionTemplate> templates = new List<GH_ConConnectionTemplate>();
            /// <summary>
            /// Filled in the same order as templates, so the two outputs line up by index.
            /// </summary>
            private List<GH_ConOperationCommonProperties> commonPropertiesList = new List<GH_ConOperationCommonProperties>();

            public GetTemplatesWorker(GH_Component component)
                : base(component)
            {
            }

            public override BaseWorker Duplicate()
            {
                return new GetTemplatesWorker(Parent);
            }

            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                DA.GetData(0, ref connection);
                DA.GetDataList(1, templateIds);
                logger.LogTrace($"GetTemplatesWorker: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) and {templateIds.Count} template IDs from input. Template IDs: [{string.Join(", ", templateIds)}]");
            }

            public override void SetData(IGH_DataAccess DA)
            {
                DA.SetData(0, connection);
                DA.SetDataList(1, templates);
                DA.SetDataList(2, commonPropertiesList);
                logger.LogTrace($"GetTemplatesWorker: Set {templates.Count} templates and {commonPropertiesList.Count} common properties to output for connection '{connection?.Name}'");
            }

            public override async Task ExecuteApiCall(IConnectionApiClient client)
            {
                if (connection is null)
                {
                    logger.LogInformation("GetTemplatesWorker: Connection Connection is null. Cannot fetch templates.");
                    throw new ArgumentNullException("Connection cannot be null.");
                }

                logger.LogDebug($"GetTemplatesWorker: Fetching templates for connection '{connection?.Name}' (ID: {connection?.Id}) in project '{connection?.ConProjectId}'");
                // One request returns every template in the connection, and any filtering happens
                // afterwards on this side.
                var connectionTemplates = await client.Template.GetTemplatesInConnectionAsync(connection.ConProjectId, connection.Value.Id);
                logger.LogDebug($"GetTemplatesWorker: Fetched {connectionTemplates.Count} total templates for connection '{connection?.Name}'");

                if (templateIds.Count > 0)
                {
                    logger.LogDebug($"GetTemplatesWorker: Filtering templates by IDs: [{string.Join(", ", templateIds)}]");
                    // Example: the connection holds templates with TemplateId 1, 2 and 3, and the
                    // input is [2, 5]. Only template 2 remains, and 5 matches nothing and is
                    // dropped without notice. Repeated filter ids do not duplicate a template,
                    // because Where visits each template once.
                    connectionTemplates = connectionTemplates.Where(t => templateIds.Contains(t.TemplateId)).ToList();
                    logger.LogDebug($"GetTemplatesWorker: {connectionTemplates.Count} templates remain after filtering");
                }

                // The wrapped list is built from the filtered list before the loop, so its order
                // is the same order the properties are fetched in below.
                templates = connectionTemplates.ConvertAll(t => new GH_ConConnectionTemplate(t));

                logger.LogDebug($"GetTemplatesWorker: Fetching common properties for {connectionTemplates.Count} templates");
                // Requests go out one per template and are awaited in sequence, so N templates
                // cost N + 1 calls. A failure partway leaves the properties list holding only the
                // entries fetched so far, shorter than the template list.
                foreach (var template in connectionTemplates)
                {
                    logger.LogTrace($"GetTemplatesWorker: Fetching common properties for template ID: {template.TemplateId}");
                    // The lookup key is the instance TemplateId, as in the logs and the filter.
                    var commonProperties = await client.Template.GetTemplateCommonOperationPropertiesAsync(connection.ConProjectId, connection.Value.Id, template.TemplateId);
                    commonPropertiesList.Add(new GH_ConOperationCommonProperties(commonProperties));
                    logger.LogTrace($"GetTemplatesWorker: Successfully fetched common properties for template ID: {template.TemplateId}");
                }

                logger.LogInformation($"GetTemplatesWorker: Successfully retrieved {templates.Count} templates with common properties for connection '{connection?.Name}' (ID: {connection?.Id})");
            }
        }
    }
}
