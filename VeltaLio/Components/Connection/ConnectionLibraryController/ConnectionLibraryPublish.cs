/*
 * Publishes one connection to a library design set as a template under a given name, author and
 * company. GetData reads the connection, the three texts and a set type number, and ExecuteApiCall
 * checks that a connection is present and the name is not blank before calling the API. The
 * boolean the API returns is stored and sent to the output by SetData, together with the input
 * connection.
 */
using System.Linq;
using Grasshopper.Kernel;
using PrideZa.Api.Connection.Model;
using PrideZa.ConnectionApi;
using PrideZa.ConnectionApi.Api;
using PrideZa.Grasshopper;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection.ConnectionLibraryController;

public class ConnectionLibraryPublish : AsyncComponent
{
    /// <summary>
    /// Enum.GetNames and Enum.GetValues sort by underlying value, so the names and numbers at the
    /// same index describe the same ConDesignSetType.
    /// </summary>
    private static readonly string[] DESIGN_SET_TYPES = Enum.GetNames(typeof(ConDesignSetType));
    private static readonly int[] DESIGN_SET_TYPES_INDEXES = Enum.GetValues(typeof(ConDesignSetType)).Cast<int>().ToArray();

    public ConnectionLibraryPublish()
    : base("Publish Connection to Library", "PubCon", "Publish connection as a template to Private or Company library set",
          "IDEA StatiCa", " Connection")
    {
        BaseWorker = new ConnectionLibraryPublishWorker(this);
    }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override Bitmap Icon => Resources.connection_library_publish;

    public override Guid ComponentGuid => new ("0BB8CBD7-0410-430C-99B4-8D5A58380542");

    /// <summary>
    /// Inputs 0 to 3 are the connection and three texts; input 4 is the set type as an integer that
    /// defaults to the value of ConDesignSetType.Private.
    /// </summary>
    protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Connection", "C", "Connection to publish to the library", GH_ParamAccess.item);
        pManager.AddTextParameter("Name", "N", "Name of the template in the library", GH_ParamAccess.item);
        pManager.AddTextParameter("Author", "A", "Author of the template", GH_ParamAccess.item);
        pManager.AddTextParameter("Company Name", "CN", "Company name for the template", GH_ParamAccess.item);
        pManager.AddIntegerParameter("Design Set Type", "DST", Tools.CreateEnumString("Design Set Type", DESIGN_SET_TYPES, DESIGN_SET_TYPES_INDEXES), GH_ParamAccess.item, (int)ConDesignSetType.Private);
        // Lets the user pick the set type by name instead of typing its number.
        pManager[4].AddNamedValuesFromEnum(DESIGN_SET_TYPES, DESIGN_SET_TYPES_INDEXES);
    }

    protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
        pManager.AddBooleanParameter("Success", "S", "True if the connection was successfully published to the library", GH_ParamAccess.item);
    }

    /// <summary>
    /// Holds the inputs between GetData and ExecuteApiCall, and the publish result until SetData
    /// runs.
    /// </summary>
    private sealed class ConnectionLibraryPublishWorker : ApiCallWorker<IConnectionApiClient>
    {
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.ConnectionLibraryPublishWorker");

        private GH_ConConnection connection = null;
        private string name = string.Empty;
        private string author = string.Empty;
        private string companyName = string.Empty;
        private ConDesignSetType designSetType;
        private bool success = false;

        public ConnectionLibraryPublishWorker(GH_Component component)
            : base(component)
        {
        }

        /// <summary>
        /// Returns a new worker for the same parent component, with success back at false and the
        /// texts back at empty strings.
        /// </summary>
        public override BaseWorker Duplicate()
        {
            return new ConnectionLibraryPublishWorker(Parent);
        }

        /// <summary>
        /// Grasshopper's GetData leaves each ref value unchanged when an input has no data, so the
        /// field initializers act as defaults.
        /// </summary>
        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            // Get all input parameters
            DA.GetData(0, ref connection);
            DA.GetData(1, ref name);
            DA.GetData(2, ref author);
            DA.GetData(3, ref companyName);
            
            int designSetTypeIdx = 0;
            // The zero is kept only when no value arrives, and the cast to ConDesignSetType below
            // does no range check, so any integer is passed on as a set type.
            DA.GetData(4, ref designSetTypeIdx);
            
            // Convert integer index to ConDesignSetType enum
            designSetType = (ConDesignSetType)designSetTypeIdx;

            logger.LogTrace($"{nameof(ConnectionLibraryPublishWorker)}: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}), name '{name}', author '{author}', company '{companyName}', design set type '{designSetType}' from input");
        }

        /// <summary>
        /// Output 0 returns the input connection unchanged, and output 1 reports the result of the
        /// publish call.
        /// </summary>
        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, connection);
            DA.SetData(1, success);
            logger.LogTrace($"{nameof(ConnectionLibraryPublishWorker)}: Set connection '{connection?.Name}' and success '{success}' to output");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            // Both checks throw before any API call, so a missing connection or a blank name never
            // reaches the library.
            if (connection == null)
            {
                logger.LogInformation($"{nameof(ConnectionLibraryPublishWorker)}: Connection is null. Cannot publish to library.");
                throw new ArgumentNullException(nameof(connection), "Connection cannot be null.");
            }

            // Whitespace-only names are rejected along with empty and null ones; author and
            // company may be empty.
            if (string.IsNullOrWhiteSpace(name))
            {
                logger.LogInformation($"{nameof(ConnectionLibraryPublishWorker)}: Template name is empty or whitespace. Cannot publish to library.");
                throw new ArgumentException("Template name cannot be empty or whitespace.", nameof(name));
            }

            logger.LogDebug($"{nameof(ConnectionLibraryPublishWorker)}: Publishing connection '{connection.Name}' (ID: {connection.Id}) to {designSetType} library set with name '{name}'");
            
            // Create publish parameters
            var publishParam = new ConTemplatePublishParam
            {
                Name = name,
                Author = author,
                CompanyName = companyName,
                DesignSetType = designSetType
            };

            logger.LogTrace($"{nameof(ConnectionLibraryPublishWorker)}: Publish parameters - Name: '{publishParam.Name}', Author: '{publishParam.Author}', CompanyName: '{publishParam.CompanyName}', DesignSetType: {publishParam.DesignSetType}");

            // Call the API to publish the connection
            bool publishSuccess = await client.ConnectionLibrary.PublishConnectionAsync(connection.ConProjectId, connection.Value.Id, publishParam);
            // Success is true only when the API reports it; if a check above throws, it keeps its
            // initial false.
            success = publishSuccess;
        }
    }
}
