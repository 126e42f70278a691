/*
 * Explodes templates in a connection through the connection API: each template's parameters are
 * deleted, and its operations stay in the connection. The outer Grasshopper component declares a
 * connection input and an optional list of library template ids, and it assigns a nested worker.
 * The worker reads the inputs into its fields in GetData, sends the explode requests in
 * ExecuteApiCall, and writes the connection back out in SetData. ExecuteApiCall depends on the
 * fields that GetData fills, so GetData must run first. An empty id list means every template in
 * the connection is exploded.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.ConnectionApi;

using PrideZa.Plugin;
using PrideZa.PluginLogger;

using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using VeltaLio.Properties;

using System.Drawing;

namespace VeltaLio.Components.Connection.TemplateController
{
    public class ExplodeTemplates : AsyncComponent
    {
        public ExplodeTemplates()
            : base("Explode Templates", "ET", "Explode Templates (delete parameters, keep operations)", "IDEA StatiCa", " Connection")
        {
            BaseWorker = new ExplodeTemplatesWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Resources.template_explode;

        /// <summary>
        /// Grasshopper identifies the component by this GUID in saved definitions, so changing it
        /// stops those definitions from finding the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("7871EDDB-BCBB-407C-BE64-BBB0F93CEFAE");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
            pManager.AddTextParameter("Template Ids", "TI", "Library Template Ids (GUIDs) to explode. If empty, all templates will be exploded.", GH_ParamAccess.list);
            // Making the ids optional lets the component run with no ids, and ExecuteApiCall then
            // explodes all templates.
            pManager[1].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
        }

        private sealed class ExplodeTemplatesWorker : ApiCallWorker<IConnectionApiClient>
        {
            public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.ExplodeTemplatesWorker");

            private GH_ConConnection? connection;
            /// <summary>
            /// Holds the library template ids parsed from the text input. It starts empty, and an
            /// empty list later selects the explode-all branch.
            /// </summary>
            private List<Guid> templateIds = new List<Guid>();

            public ExplodeTemplatesWorker(GH_Component component)
                : base(component)
            {
            }

            public override BaseWorker Duplicate()
            {
                // The copy gets the same parent component but new, empty fields.
                return new ExplodeTemplatesWorker(Parent);
            }

            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                DA.GetData(0, ref connection);
                List<string> templateIdStrings = new List<string>();
                DA.GetDataList(1, templateIdStrings);
                foreach (var idString in templateIdStrings)
                {
                    // Guid.Parse throws on any entry that is not a GUID once surrounding
                    // whitespace is trimmed, so one bad string fails the whole read instead of
                    // being skipped. Duplicate ids are kept, and each one is sent later.
                    templateIds.Add(Guid.Parse(idString.Trim()));
                }
                logger.LogTrace($"ExplodeTemplatesWorker: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) and {templateIds.Count} valid template IDs from input. Template IDs: [{string.Join(", ", templateIds)}]");
            }

            public override void SetData(IGH_DataAccess DA)
            {
                // The input connection is passed through unchanged, so a later component can take
                // it from this output.
                DA.SetData(0, connection);
                logger.LogTrace("ExplodeTemplatesWorker: Set connection '" + connection?.Name + "' to output");
            }

            public override async Task ExecuteApiCall(IConnectionApiClient client)
            {
                if (connection is null)
                {
                    logger.LogInformation("ExplodeTemplatesWorker: Connection is null. Cannot explode templates.");
                    throw new ArgumentNullException(nameof(connection), "Connection cannot be null.");
                }

                if (templateIds.Count == 0)
                {
                    logger.LogDebug($"ExplodeTemplatesWorker: No template IDs provided. Exploding all templates for connection '{connection.Name}' (ID: {connection.Id}) in project '{connection.ConProjectId}'");
                    // One call covers every template of the connection, addressed by the project
                    // id and the connection's own id.
                    await client.Template.ExplodeAllAsync(connection.ConProjectId, connection.Value.Id);
                    logger.LogInformation($"ExplodeTemplatesWorker: Successfully exploded all templates for connection '{connection.Name}' (ID: {connection.Id})");
                }
                else
                {
                    logger.LogDebug($"ExplodeTemplatesWorker: Exploding {templateIds.Count} templates for connection '{connection.Name}' (ID: {connection.Id}) in project '{connection.ConProjectId}'");
                    // Ids are exploded one at a time in input order. If a call throws, the loop
                    // stops there, and this code does not undo the templates already exploded.
                    foreach (Guid templateId in templateIds)
                    {
                        logger.LogTrace($"ExplodeTemplatesWorker: Exploding template with Library ID: {templateId}");
                        await client.Template.ExplodeAsync(connection.ConProjectId, connection.Value.Id, templateId);
                        logger.LogTrace($"ExplodeTemplatesWorker: Successfully exploded template with Library ID: {templateId}");
                    }
                    logger.LogInformation($"ExplodeTemplatesWorker: Exploded templates successfully for connection '{connection.Name}' (ID: {connection.Id})");
                }
            }
        }
    }
}
