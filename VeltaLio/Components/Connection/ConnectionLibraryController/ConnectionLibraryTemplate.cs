/*
 * Fetches the template of one library design item and passes it on as a template apply parameter,
 * together with the design item it came from. GetData reads the design item, ExecuteApiCall
 * requests its Base64 template by set ID and item ID and decodes it as UTF-8 text, and SetData
 * sends both to the outputs. A missing or empty template yields an empty template string, while
 * text that is not valid Base64 raises an error that names the design item.
 */
using System.Linq;
using Grasshopper.Kernel;
using PrideZa.Api.Connection.Model;
using PrideZa.ConnectionApi;
using PrideZa.ConnectionApi.Api;
using PrideZa.ConnectionApi.Tool;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino.GHGoo.ConnectionModels;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.Properties;
using System;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection.ConnectionLibraryController;

public class ConnectionLibraryTemplate : AsyncComponent
{
    public ConnectionLibraryTemplate()
        : base("Get Library Template", "GetLib", "Get template string and preview image for a design item from the library",
              "IDEA StatiCa", " Connection")
    {
        BaseWorker = new ConnectionLibraryTemplateWorker(this);
    }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override Bitmap Icon => Resources.connection_library_import;

    public override Guid ComponentGuid => new ("F8E7D6C5-B4A3-9281-7065-4E3D2C1B0A98");

    protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
    {
        // Expects a design item such as those output by the propose component.
        pManager.AddGenericParameter("Design Item", "DI", "Design item from the library", GH_ParamAccess.item);
    }

    protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Design Item", "DI", "Design item from the library", GH_ParamAccess.item);
        pManager.AddGenericParameter("Template", "T", "String representation of the template",GH_ParamAccess.item);
    }

    /// <summary>
    /// Keeps the design item from GetData and the template built in ExecuteApiCall until SetData
    /// sends them out.
    /// </summary>
    private sealed class ConnectionLibraryTemplateWorker : ApiCallWorker<IConnectionApiClient>
    {
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.ConnectionLibraryTemplateWorker");

        private GH_ConDesignItem designItem = null;
        private GH_ConTemplateApplyParam template = null;
        private byte[] image = new byte[0];

        public ConnectionLibraryTemplateWorker(GH_Component component)
            : base(component)
        {
        }

        public override BaseWorker Duplicate()
        {
            return new ConnectionLibraryTemplateWorker(Parent);
        }

        /// <summary>
        /// When no data arrives, designItem stays null, and ExecuteApiCall rejects that before any
        /// API call.
        /// </summary>
        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            // Get all input parameters
            DA.GetData(0, ref designItem);

            logger.LogTrace($"{nameof(ConnectionLibraryTemplateWorker)}: Retrieved design item '{designItem?.Name}' from input");
        }

        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, designItem);
            DA.SetData(1, template);
            // When ExecuteApiCall has not set a template, the null check yields a length of 0 in
            // the log.
            logger.LogTrace($"{nameof(ConnectionLibraryTemplateWorker)}: Set design item, template (length: {template?.ConnectionTemplate.Length ?? 0}) to output");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            // A design item is needed because its set ID and item ID select the template to fetch.
            if (designItem == null)
            {
                logger.LogInformation($"{nameof(ConnectionLibraryTemplateWorker)}: Design item is null. Cannot fetch template.");
                throw new ArgumentNullException(nameof(designItem), "Design item cannot be null.");
            }

            logger.LogDebug($"{nameof(ConnectionLibraryTemplateWorker)}: Fetching template for design item '{designItem.Name}' (Set ID: {designItem.ConDesignSetId}, Item ID: {designItem.ConDesignItemId})");

            logger.LogTrace($"{nameof(ConnectionLibraryTemplateWorker)}: Calling GetTemplateAsync for design item '{designItem.Name}'");
            // The library returns the template as Base64 text.
            string base64Template = await client.ConnectionLibrary.GetTemplateAsync(designItem.ConDesignSetId, designItem.ConDesignItemId);
            logger.LogDebug($"{nameof(ConnectionLibraryTemplateWorker)}: Successfully fetched Base64 template for '{designItem.Name}', length: {base64Template?.Length ?? 0} characters");
            // Stays empty when the API returns null or an empty string, so the output still
            // carries a template, with empty text.
            string connectionTemplate = string.Empty;
            // Decode Base64 string to regular string (Base64 encoded UTF-8 string)
            if (!string.IsNullOrEmpty(base64Template))
            {
                try
                {
                    // For example, "SGk=" decodes to the two bytes 0x48 0x69, which UTF-8 reads as
                    // "Hi".
                    byte[] bytes = Convert.FromBase64String(base64Template);
                    connectionTemplate = Encoding.UTF8.GetString(bytes);
                    logger.LogDebug($"{nameof(ConnectionLibraryTemplateWorker)}: Successfully decoded Base64 template, decoded length: {connectionTemplate.Length} characters");
                }
                catch (Exception ex)
                {
                    logger.LogInformation($"{nameof(ConnectionLibraryTemplateWorker)}: Failed to decode Base64 template string: {ex.Message}");
                    // The decode error is kept as the inner exception, and the new message names
                    // the design item.
                    throw new InvalidOperationException($"Failed to decode Base64 template string for design item '{designItem.Name}'", ex);
                }
            }

            // ConnectionTemplate is never null here, because it is either the decoded text or the
            // empty string.
            template = new GH_ConTemplateApplyParam(new ConTemplateApplyParam() { ConnectionTemplate = connectionTemplate });
            logger.LogInformation($"{nameof(ConnectionLibraryTemplateWorker)}: Successfully retrieved template  for design item '{designItem.Name}' (Set ID: {designItem.ConDesignSetId}, Item ID: {designItem.ConDesignItemId})");
        }
    }
}
