/*
 * Asks the connection API to load default parameter values for a list of library templates in a
 * connection, and outputs one update response per template. The nested worker parses the text list
 * of template GUIDs in GetData and calls the API once per id in ExecuteApiCall. SetData then
 * writes the unchanged connection plus the collected responses. Unlike the explode component, an
 * empty id list does not mean all templates: ExecuteApiCall rejects it with an exception.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.ConnectionApi;


using PrideZa.Plugin;
using PrideZa.PluginLogger;

using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.ConnectionModels;
using VeltaLio.Properties;

using System.Drawing;

namespace VeltaLio.Components.Connection.TemplateController
{
    public class SetTemplateParameterDefaults : AsyncComponent
    {
        public SetTemplateParameterDefaults()
            : base("Set Template Parameter Defaults", "STPD", "Load default parameter values for templates", "IDEA StatiCa", " Connection")
        {
            BaseWorker = new SetTemplateParameterDefaultsWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Resources.connection_library_assign;

        public override Guid ComponentGuid => new Guid("F69C6CC0-DB09-4D1C-8071-FEA9D411FA23");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
            // Unlike the explode component, this input is not made optional. An empty list that
            // still reaches the worker is refused in ExecuteApiCall.
            pManager.AddTextParameter("Template Ids", "TI", "Library Template Ids (GUIDs) to load parameter defaults for", GH_ParamAccess.list);
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameter Update Responses", "PUR", "Parameter update responses for each template", GH_ParamAccess.list);
        }

        private sealed class SetTemplateParameterDefaultsWorker : ApiCallWorker<IConnectionApiClient>
        {
            public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.SetTemplateParameterDefaultsWorker");

            private GH_ConConnection? connection;
            private List<Guid> templateIds = new List<Guid>();
            /// <summary>
            /// Gets one response per processed template id, in input order. SetData outputs
            /// whatever this list holds.
            /// </summary>
            private List<GH_ParameterUpdateResponse> responses = new List<GH_ParameterUpdateResponse>();

            public SetTemplateParameterDefaultsWorker(GH_Component component)
                : base(component)
            {
            }

            public override BaseWorker Duplicate()
            {
                return new SetTemplateParameterDefaultsWorker(Parent);
            }

            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                DA.GetData(0, ref connection);
                List<string> templateIdStrings = new List<string>();
                DA.GetDataList(1, templateIdStrings);
                foreach (var idString in templateIdStrings)
                {
                    // Guid.Parse throws for any string that is not a GUID after trimming, so a
                    // single malformed entry aborts reading the input.
                    templateIds.Add(Guid.Parse(idString.Trim()));
                }
                logger.LogTrace($"SetTemplateParameterDefaultsWorker: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) and {templateIds.Count} template IDs from input. Template IDs: [{string.Join(", ", templateIds)}]");
            }

            public override void SetData(IGH_DataAccess DA)
            {
                DA.SetData(0, connection);
                DA.SetDataList(1, responses);
                logger.LogTrace($"SetTemplateParameterDefaultsWorker: Set connection '{connection?.Name}' and {responses.Count} parameter update responses to output");
            }

            public override async Task ExecuteApiCall(IConnectionApiClient client)
            {
                if (connection is null)
                {
                    logger.LogInformation("SetTemplateParameterDefaultsWorker: Connection is null. Cannot load template parameter defaults.");
                    throw new ArgumentNullException(nameof(connection), "Connection cannot be null.");
                }

                // An empty list is an error here instead of meaning all templates, because each
                // API call below needs one specific library template id.
                if (templateIds.Count == 0)
                {
                    logger.LogInformation($"SetTemplateParameterDefaultsWorker: No template IDs provided to load parameter defaults for connection '{connection.Name}' (ID: {connection.Id}).");
                    throw new ArgumentException("No template IDs provided.", nameof(templateIds));
                }

                logger.LogDebug($"SetTemplateParameterDefaultsWorker: Loading parameter defaults for {templateIds.Count} templates for connection '{connection.Name}' (ID: {connection.Id}) in project '{connection.ConProjectId}'");

                // Initialize responses list
                responses = new List<GH_ParameterUpdateResponse>();

                // Ids are sent one at a time in input order, and duplicates are not merged, so a
                // repeated id gives a second call and a second response. If a call throws, the
                // loop stops, and responses holds only the earlier entries.
                foreach (Guid templateId in templateIds)
                {
                    logger.LogTrace($"SetTemplateParameterDefaultsWorker: Loading parameter defaults for template with Library ID: {templateId}");
                    var response = await client.Template.LoadDefaultsAsync(connection.ConProjectId, connection.Value.Id, templateId);
                    responses.Add(new GH_ParameterUpdateResponse(response));
                    // Parameters and FailedValidations are read with null-conditional access, so a
                    // response that lacks either list logs a count of 0 instead of throwing.
                    logger.LogTrace($"SetTemplateParameterDefaultsWorker: Successfully loaded parameter defaults for template with Library ID: {templateId}. SetToModel={response.SetToModel}, Parameters={response.Parameters?.Count ?? 0}, FailedValidations={response.FailedValidations?.Count ?? 0}");
                }

                logger.LogInformation($"SetTemplateParameterDefaultsWorker: Successfully loaded parameter defaults for {responses.Count} templates for connection '{connection.Name}' (ID: {connection.Id})");
            }
        }
    }
}
