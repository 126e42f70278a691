/*
 * Deletes templates from a connection in an open connection project through the connection API.
 * GetData reads the connection and an optional list of GUID strings, which it parses into the
 * worker's templateIds list. ExecuteApiCall takes one of two branches based on that list. An empty
 * list, which is what an unconnected optional input gives, deletes all templates with a single
 * DeleteAllAsync call. Otherwise it calls DeleteAsync once per id, in input order. SetData outputs
 * only the connection, so downstream components can run after the deletion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Grasshopper.Kernel;
using PrideZa.Api.Connection.Model;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using PrideZa.ConnectionApi;
using ConnectionApi = PrideZa.ConnectionApi;
using PrideZa.PluginLogger;
using PrideZa.IOM2Rhino.GHGoo.ConnectionModels;
using PrideZa.Plugin;
using PrideZa.ConnectionApi.Api;

namespace VeltaLio.Components.Connection.TemplateController
{
    /// <summary>
    /// Component to delete one or more templates from a connection via the
    /// typed Connection Templates API. When no Template Id is provided, all
    /// templates of the connection are deleted.
    /// </summary>
    public class DeleteTemplates : AsyncComponent
    {
        public DeleteTemplates()
          : base("Delete Templates",
                "DT",
                "Delete Templates from the connection",
                "IDEA StatiCa", " Connection")
        {
            BaseWorker = new DeleteTemplatesWorker(this);
        }

        /// <summary>
        /// quarternary groups this with the other template components on the ribbon.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.operation_delete;

        /// <summary>
        /// Saved definitions refer to this GUID, so it has to stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("B50B9D0F-0F73-4676-94E5-7F725F36B1AC");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
            pManager.AddTextParameter("Template Ids", "TI", "Library Template Ids (GUIDs) to delete. If empty, all templates will be deleted.", GH_ParamAccess.list);
            // Optional, so leaving the input unwired is valid, and the resulting empty id list
            // selects the delete-all branch.
            pManager[1].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
        }

        private sealed class DeleteTemplatesWorker : ApiCallWorker<ConnectionApi.IConnectionApiClient>
        {
            /// <summary>
            /// Static logger shared by every worker instance.
            /// </summary>
            public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.DeleteTemplatesWorker");

            private GHGoo.GH_ConConnection connection;
            /// <summary>
            /// The list reference is readonly, but its contents are filled during GetData. Its
            /// count decides between deleting everything and deleting by id.
            /// </summary>
            private readonly List<Guid> templateIds = new List<Guid>();

            public DeleteTemplatesWorker(GH_Component component) : base(component)
            {
            }

            public override BaseWorker Duplicate()
            {
                // The new worker has its own empty id list, so ids from another instance are not
                // carried over.
                return new DeleteTemplatesWorker(Parent);
            }


            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                DA.GetData(0, ref connection);

                List<string> templateIDsString = new List<string>();
                // If input 1 has no data, templateIDsString stays empty and no ids are parsed.
                DA.GetDataList(1, templateIDsString);

                foreach (string templateIDString in templateIDsString)
                {
                    // Trim lets padded strings such as " <guid> " parse. Any entry that is not a
                    // GUID makes Guid.Parse throw a FormatException, which ends GetData before the
                    // log line.
                    templateIds.Add(Guid.Parse(templateIDString.Trim()));
                }
                logger.LogTrace($"DeleteTemplatesWorker: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) and {templateIds.Count} valid template IDs from input. Template IDs: [{string.Join(", ", templateIds)}]");
            }


            public override void SetData(IGH_DataAccess DA)
            {
                DA.SetData(0, connection);
                logger.LogTrace($"DeleteTemplatesWorker: Set connection '{connection?.Name}' to output");
            }

            public async override Task ExecuteApiCall(ConnectionApi.IConnectionApiClient client)
            {
                // Unlike the other checks in these components, this one passes "connection" as the
                // parameter name and the text as the message.
                if (connection == null)
                {
                    logger.LogInformation($"DeleteTemplatesWorker: Connection is null. Cannot delete templates.");
                    throw new ArgumentNullException("connection", "Connection cannot be null.");
                }

                // Zero ids is read as "delete all", so an empty or unwired input removes every
                // template on the connection.
                if (templateIds.Count == 0)
                {
                    logger.LogDebug($"DeleteTemplatesWorker: No template IDs provided. Deleting all templates for connection '{connection.Name}' (ID: {connection.Id}) in project '{connection.ConProjectId}'");
                    // Both branches use connection.Value.Id for the API call.
                    await client.Template.DeleteAllAsync(connection.ConProjectId, connection.Value.Id);
                    logger.LogInformation($"DeleteTemplatesWorker: Successfully deleted all templates for connection '{connection.Name}' (ID: {connection.Id})");
                }
                else
                {
                    logger.LogDebug($"DeleteTemplatesWorker: Deleting {templateIds.Count} templates for connection '{connection.Name}' (ID: {connection.Id}) in project '{connection.ConProjectId}'");
                    // Deletions are awaited one at a time. If one call throws, the loop stops, and
                    // templates deleted before it stay deleted. A repeated id produces a second
                    // DeleteAsync call for the same template.
                    foreach (var templateId in templateIds)
                    {
                        logger.LogTrace($"DeleteTemplatesWorker: Deleting template with Library ID: {templateId}");
                        await client.Template.DeleteAsync(connection.ConProjectId, connection.Value.Id, templateId);
                        logger.LogTrace($"DeleteTemplatesWorker: Successfully deleted template with Library ID: {templateId}");
                    }
                    logger.LogInformation($"DeleteTemplatesWorker: Deleted templates successfully for connection '{connection.Name}' (ID: {connection.Id})");
                }
            }
        }
    }
}
