/*
 * Writes a set of common operation properties to one template in a connection, then reads that
 * template back so the output shows its state after the update. The nested worker takes the
 * connection, the template and the properties as three item inputs in GetData. ExecuteApiCall
 * checks all three, sends the update, and replaces its stored template with the fetched copy.
 * SetData then outputs the connection and that template. If the update or the fetch throws, the
 * stored template is still the input one.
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
    public class UpdateTemplateCommonProperties : AsyncComponent
    {
        public UpdateTemplateCommonProperties()
            : base("Update Template Common Properties", "UTCP", "Update common properties for a template", "IDEA StatiCa", " Connection")
        {
            BaseWorker = new UpdateTemplateCommonPropertiesWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Resources.operation_update;

        public override Guid ComponentGuid => new Guid("101E8478-09DB-423F-9766-F200D0001F09");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
            // Takes a template wrapper of the type the Get Templates component outputs. Both of
            // its ids are logged, but only the instance TemplateId addresses the API calls.
            pManager.AddGenericParameter("Template Data", "T", "Template to update", GH_ParamAccess.item);
            // Takes the common properties wrapper of the type Get Templates outputs. Its whole
            // value is sent in one call.
            pManager.AddGenericParameter("Common Properties", "CP", "Common properties to apply to the template", GH_ParamAccess.item);
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
            // The output template is the copy fetched after the update, not the input wrapper.
            pManager.AddGenericParameter("Template", "T", "Updated template", GH_ParamAccess.item);
        }

        private sealed class UpdateTemplateCommonPropertiesWorker : ApiCallWorker<IConnectionApiClient>
        {
            public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.UpdateTemplateCommonPropertiesWorker");

            private GH_ConConnection? connection;
            private GH_ConConnectionTemplate? template;
            private GH_ConOperationCommonProperties? commonProperties;

            public UpdateTemplateCommonPropertiesWorker(GH_Component component)
                : base(component)
            {
            }

            public override BaseWorker Duplicate()
            {
                return new UpdateTemplateCommonPropertiesWorker(Parent);
            }

            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                DA.GetData(0, ref connection);
                DA.GetData(1, ref template);
                DA.GetData(2, ref commonProperties);
                logger.LogTrace($"UpdateTemplateCommonPropertiesWorker: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}), template (Library ID: {template?.LibraryTemplateId}, Instance ID: {template?.TemplateId}), and common properties from input");
            }

            public override void SetData(IGH_DataAccess DA)
            {
                DA.SetData(0, connection);
                // Once ExecuteApiCall has finished, this field holds the re-fetched template
                // instead of the one read from the input.
                DA.SetData(1, template);
                logger.LogTrace($"UpdateTemplateCommonPropertiesWorker: Set connection '{connection?.Name}' and template to output");
            }

            public override async Task ExecuteApiCall(IConnectionApiClient client)
            {
                // The three inputs are checked in the order connection, template, properties, and
                // the first null one decides the exception. Nothing is sent to the API until all
                // three are present.
                if (connection is null)
                {
                    logger.LogInformation("UpdateTemplateCommonPropertiesWorker: Connection is null. Cannot update template common properties.");
                    throw new ArgumentNullException(nameof(connection), "Connection cannot be null.");
                }

                if (template is null)
                {
                    logger.LogInformation("UpdateTemplateCommonPropertiesWorker: Template is null. Cannot update template common properties.");
                    throw new ArgumentNullException(nameof(template), "Template cannot be null.");
                }

                if (commonProperties is null)
                {
                    logger.LogInformation("UpdateTemplateCommonPropertiesWorker: Common properties is null. Cannot update template common properties.");
                    throw new ArgumentNullException(nameof(commonProperties), "Common properties cannot be null.");
                }

                logger.LogDebug($"UpdateTemplateCommonPropertiesWorker: Updating common properties for template (Library ID: {template.LibraryTemplateId}, Instance ID: {template.TemplateId}) in connection '{connection.Name}' (ID: {connection.Id}) in project '{connection.ConProjectId}'");
                // Only the weld material, plate material and bolt assembly ids are traced, not the
                // whole properties object.
                logger.LogTrace($"UpdateTemplateCommonPropertiesWorker: Common properties values - WeldMaterialId: {commonProperties.WeldMaterialId}, PlateMaterialId: {commonProperties.PlateMaterialId}, BoltAssemblyId: {commonProperties.BoltAssemblyId}");

                // The update is addressed by the instance TemplateId, as the read-back below, and
                // applies the whole settings object at once.
                await client.Template.UpdateTemplateCommonOperationPropertiesAsync(connection.ConProjectId, connection.Value.Id, template.TemplateId, commonProperties.Value);
                logger.LogInformation($"UpdateTemplateCommonPropertiesWorker: Successfully updated common properties for template (Library ID: {template.LibraryTemplateId}) in connection '{connection.Name}' (ID: {connection.Id})");

                // Reading the template back makes the output reflect what the connection now holds
                // instead of the input values. The read uses the same project, connection and
                // instance ids as the update.
                var updatedTemplate = await client.Template.GetTemplateInConnectionAsync(connection.ConProjectId, connection.Value.Id, template.TemplateId);
                // Overwriting the field hands the fresh template to SetData. The common properties
                // input is not written back out.
                template = new GH_ConConnectionTemplate(updatedTemplate);
                logger.LogDebug($"UpdateTemplateCommonPropertiesWorker: Fetched updated template (Library ID: {template.LibraryTemplateId}, Instance ID: {template.TemplateId}) after updating common properties");
            }
        }
    }
}
