/*
 * Proposes connection templates from the library for one connection, passes the proposed design
 * items on, and writes each item's preview image to disk. GetData copies the fourteen inputs into
 * worker fields, ExecuteApiCall uses them to query the API and fills the design item and image
 * path lists, and SetData publishes those lists with the input connection. When no member IDs are
 * given, the connection's members are fetched first, so the search always receives an explicit
 * member list. When no save path is given, the directory of the open Grasshopper file is used and
 * created if it does not exist.
 */
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using PrideZa.ConnectionApi;
using PrideZa.ConnectionApi.Api;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino.GHGoo.ConnectionModels;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using SearchOption = PrideZa.Api.Connection.Model.SearchOption;

namespace VeltaLio.Components.Connection.ConnectionLibraryController;

public class ConnectionLibraryPropose : AsyncComponent
{
    /// <summary>
    /// Enum.GetNames and Enum.GetValues both return entries sorted by underlying value, so index i
    /// of these two arrays names and numbers the same SearchOption; the input descriptions and
    /// named values depend on that pairing.
    /// </summary>
    private static readonly string[] SEARCH_OPTIONS = Enum.GetNames(typeof(SearchOption));
    private static readonly int[] SEARCH_OPTIONS_INDEXES = Enum.GetValues(typeof(SearchOption)).Cast<int>().ToArray();

    public ConnectionLibraryPropose()
        : base("Propose Library Templates", "PropLib", "Propose connection templates from the library based on connection topology",
              "IDEA StatiCa", " Connection")
    {
        BaseWorker = new ConnectionLibraryProposeWorker(this);
    }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override Bitmap Icon => Resources.connection_library_search;

    public override Guid ComponentGuid => new ("0D3E2050-BF18-44CC-A407-D5969932F893");

    /// <summary>
    /// Input order fixes the indexes read in GetData: 0 connection, 1 save path, 2 member IDs, 3 to
    /// 5 the three library set switches, and 6 to 13 the eight SearchOption filters.
    /// </summary>
    protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Connection", "C", "Connection for which to propose library templates", GH_ParamAccess.item);
        pManager.AddTextParameter("Save Path", "Path", "Directory path where template preview images will be saved. Leave empty to skip saving.", GH_ParamAccess.item);
        pManager.AddIntegerParameter("Member Ids", "MI", "Optional list of member IDs to filter. If empty, all members in the connection are used.", GH_ParamAccess.list);
        pManager.AddBooleanParameter("In Predefined Set", "Pred", "Search in predefined template library", GH_ParamAccess.item, true);
        pManager.AddBooleanParameter("In Company Set", "Comp", "Search in company template library", GH_ParamAccess.item, true);
        pManager.AddBooleanParameter("In Personal Set", "Pers", "Search in personal template library", GH_ParamAccess.item, true);
        // Each filter input is an integer that defaults to the numeric value of
        // SearchOption.Unknown, and its description lists every option name with its number.
        int hasBoltsIdx = pManager.AddIntegerParameter("Has Bolts", "B", Tools.CreateEnumString("Search filter for bolts", SEARCH_OPTIONS, SEARCH_OPTIONS_INDEXES), GH_ParamAccess.item, (int)SearchOption.Unknown);
        int hasWeldsIdx = pManager.AddIntegerParameter("Has Welds", "W", Tools.CreateEnumString("Search filter for welds", SEARCH_OPTIONS, SEARCH_OPTIONS_INDEXES), GH_ParamAccess.item, (int)SearchOption.Unknown);
        int hasAnchorIdx = pManager.AddIntegerParameter("Has Anchor", "A", Tools.CreateEnumString("Search filter for anchors", SEARCH_OPTIONS, SEARCH_OPTIONS_INDEXES), GH_ParamAccess.item, (int)SearchOption.Unknown);
        int hasClipAnglesIdx = pManager.AddIntegerParameter("Has Clip Angles", "CA", Tools.CreateEnumString("Search filter for clip angles", SEARCH_OPTIONS, SEARCH_OPTIONS_INDEXES), GH_ParamAccess.item, (int)SearchOption.Unknown);
        int isMomentIdx = pManager.AddIntegerParameter("Is Moment", "M", Tools.CreateEnumString("Search filter for moment connections", SEARCH_OPTIONS, SEARCH_OPTIONS_INDEXES), GH_ParamAccess.item, (int)SearchOption.Unknown);
        int isShearIdx = pManager.AddIntegerParameter("Is Shear", "S", Tools.CreateEnumString("Search filter for shear connections", SEARCH_OPTIONS, SEARCH_OPTIONS_INDEXES), GH_ParamAccess.item, (int)SearchOption.Unknown);
        int isTrussIdx = pManager.AddIntegerParameter("Is Truss", "Tr", Tools.CreateEnumString("Search filter for truss connections", SEARCH_OPTIONS, SEARCH_OPTIONS_INDEXES), GH_ParamAccess.item, (int)SearchOption.Unknown);
        int isParametricIdx = pManager.AddIntegerParameter("Is Parametric", "P", Tools.CreateEnumString("Search filter for parametric templates", SEARCH_OPTIONS, SEARCH_OPTIONS_INDEXES), GH_ParamAccess.item, (int)SearchOption.Unknown);

        // Set optional parameters
        pManager[1].Optional = pManager[2].Optional = true; // Save Path and Member Ids optional
        // Covers exactly the eight filter inputs at indexes 6 to 13, so each offers the
        // SearchOption names as selectable values.
        for (int i = 6; i <= 13; i++)
            pManager[i].AddNamedValuesFromEnum(SEARCH_OPTIONS, SEARCH_OPTIONS_INDEXES);
        // Together with the line above, this leaves Connection as the only required input; indexes
        // 1 to 13 can all be left unconnected.
        for(int x = 2; x <= 13; x++)
        {
            pManager[x].Optional = true;
        }
    }

    protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
    {
        // Add three output parameters: Connection, Design Items, and Image Paths
        pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
        pManager.AddGenericParameter("Design Items", "DI", "Proposed design items from the library", GH_ParamAccess.list);
        pManager.AddTextParameter("Image Paths", "IP", "Paths to saved template preview images", GH_ParamAccess.list);
    }

    /// <summary>
    /// Carries inputs from GetData into ExecuteApiCall and results from ExecuteApiCall into
    /// SetData; the field initializers are the values used when an optional input brings no data.
    /// </summary>
    private sealed class ConnectionLibraryProposeWorker : ApiCallWorker<IConnectionApiClient>
    {
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.ConnectionLibraryProposeWorker");

        private GH_ConConnection connection = null;
        /// <summary>
        /// GetDataList appends to this list rather than replacing it, so it must start empty for
        /// each run.
        /// </summary>
        private List<int> memberIds = new List<int>();
        private bool inPredefinedSet = true;
        private bool inCompanySet = true;
        private bool inPersonalSet = true;
        private string savePath = string.Empty;
        private SearchOption hasBolts;
        private SearchOption hasWelds;
        private SearchOption hasAnchor;
        private SearchOption hasClipAngles;
        private SearchOption isMoment;
        private SearchOption isShear;
        private SearchOption isTruss;
        private SearchOption isParametric;
        private List<GH_ConDesignItem> designItems = new List<GH_ConDesignItem>();
        private List<string> imagePaths = new List<string>();

        public ConnectionLibraryProposeWorker(GH_Component component)
            : base(component)
        {
        }

        /// <summary>
        /// Returns a new worker for the same parent component, with every field back at its
        /// initializer, including empty result lists.
        /// </summary>
        public override BaseWorker Duplicate()
        {
            return new ConnectionLibraryProposeWorker(Parent);
        }

        /// <summary>
        /// Grasshopper's GetData returns false and leaves the ref value unchanged when an input has
        /// no data, so unconnected optional inputs keep the field initializers, such as true for
        /// the three set switches.
        /// </summary>
        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            // Get all input parameters
            DA.GetData(0, ref connection);
            DA.GetData(1, ref savePath);
            DA.GetDataList(2, memberIds);
            DA.GetData(3, ref inPredefinedSet);
            DA.GetData(4, ref inCompanySet);
            DA.GetData(5, ref inPersonalSet);
            
            int hasBoltsIdx = 0;
            int hasWeldsIdx = 0;
            int hasAnchorIdx = 0;
            int hasClipAnglesIdx = 0;
            int isMomentIdx = 0;
            int isShearIdx = 0;
            int isTrussIdx = 0;
            int isParametricIdx = 0;
            
            // The zero written into each local is kept only when no value arrives; the enum casts
            // that follow do no range check, so any integer passes through as a SearchOption.
            DA.GetData(6, ref hasBoltsIdx);
            DA.GetData(7, ref hasWeldsIdx);
            DA.GetData(8, ref hasAnchorIdx);
            DA.GetData(9, ref hasClipAnglesIdx);
            DA.GetData(10, ref isMomentIdx);
            DA.GetData(11, ref isShearIdx);
            DA.GetData(12, ref isTrussIdx);
            DA.GetData(13, ref isParametricIdx);
            
            // Convert integer indexes to SearchOption enum
            hasBolts = (SearchOption)hasBoltsIdx;
            hasWelds = (SearchOption)hasWeldsIdx;
            hasAnchor = (SearchOption)hasAnchorIdx;
            hasClipAngles = (SearchOption)hasClipAnglesIdx;
            isMoment = (SearchOption)isMomentIdx;
            isShear = (SearchOption)isShearIdx;
            isTruss = (SearchOption)isTrussIdx;
            isParametric = (SearchOption)isParametricIdx;

            logger.LogTrace($"{nameof(ConnectionLibraryProposeWorker)}: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}), {memberIds.Count} member IDs, save path: '{savePath}', and search parameters from input");
        }

        /// <summary>
        /// Output indexes follow the order registered in RegisterAdditionalOutputParams:
        /// connection, design items, image paths.
        /// </summary>
        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, connection);
            DA.SetDataList(1, designItems);
            DA.SetDataList(2, imagePaths);
            logger.LogTrace($"{nameof(ConnectionLibraryProposeWorker)}: Set connection, {designItems.Count} design items, and {imagePaths.Count} image paths to output");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            // Checked before any API call, because every later request needs the connection's
            // project ID and ID.
            if (connection == null)
            {
                logger.LogInformation($"{nameof(ConnectionLibraryProposeWorker)}: Connection is null. Cannot propose library templates.");
                throw new ArgumentNullException(nameof(connection), "Connection cannot be null.");
            }

            logger.LogDebug($"{nameof(ConnectionLibraryProposeWorker)}: Starting template proposal for connection '{connection.Name}' (ID: {connection.Id}) in project '{connection.ConProjectId}'");

            // Set default directory path if savePath is empty
            if (string.IsNullOrEmpty(savePath))
            {
                // An empty or null save path falls back to the directory of the Grasshopper file
                // that owns the component.
                savePath = Tools.GetGhFileDirectory(Parent);
                logger.LogDebug("SaveReportWorker: No path provided, using default directory '" + savePath + "'.");
            }

            // If member IDs are not provided, get them from the connection
            if (memberIds.Count == 0)
            {
                logger.LogDebug($"{nameof(ConnectionLibraryProposeWorker)}: No member IDs provided, fetching all members from connection");
                // An empty member list means all members: their IDs are fetched and stored in
                // memberIds, so the search and the logs see the full list.
                var members = await client.Member.GetMembersAsync(connection.ConProjectId, connection.Value.Id);
                memberIds = members.Select(m => m.Id).ToList();
                logger.LogDebug($"{nameof(ConnectionLibraryProposeWorker)}: Retrieved {memberIds.Count} members from connection. Member IDs: [{string.Join(", ", memberIds)}]");
            }

            // Create search parameters from the input values
            var searchParameters = new ConConnectionLibrarySearchParameters
            {
                Members = memberIds,
                InPredefinedSet = inPredefinedSet,
                InCompanySet = inCompanySet,
                InPersonalSet = inPersonalSet,
                HasBolts = hasBolts,
                HasWelds = hasWelds,
                HasAnchor = hasAnchor,
                HasClipAngles = hasClipAngles,
                IsMoment = isMoment,
                IsShear = isShear,
                IsTruss = isTruss,
                IsParametric = isParametric
            };

            logger.LogDebug($"{nameof(ConnectionLibraryProposeWorker)}: Proposing templates with {memberIds.Count} members. Sets=[Predefined:{inPredefinedSet}, Company:{inCompanySet}, Personal:{inPersonalSet}], Features=[Bolts:{hasBolts}, Welds:{hasWelds}, Anchor:{hasAnchor}, ClipAngles:{hasClipAngles}, Moment:{isMoment}, Shear:{isShear}, Truss:{isTruss}, Parametric:{isParametric}]");
            // The search parameters built above go to the API, and its result list is the source
            // of both the design item output and the image loop below.
            var proposedDesignItems = await client.ConnectionLibrary.ProposeAsync(connection.ConProjectId, connection.Value.Id , searchParameters);
            logger.LogInformation($"{nameof(ConnectionLibraryProposeWorker)}: Received {proposedDesignItems.Count} proposed design items for connection '{connection.Name}'");

            // Convert to GH_ConDesignItem wrapper
            designItems = proposedDesignItems.ConvertAll(di => new GH_ConDesignItem(di));

            // Fetch and optionally save preview images for each design item
            logger.LogDebug($"{nameof(ConnectionLibraryProposeWorker)}: Fetching images for {proposedDesignItems.Count} design items");
            // Reset so that paths from an earlier run never reach the output.
            imagePaths = new List<string>();
            
            // Ensure directory exists
            if (!Directory.Exists(savePath))
            {
                // CreateDirectory also creates any missing parent folders in the path.
                Directory.CreateDirectory(savePath);
                logger.LogInformation($"{nameof(ConnectionLibraryProposeWorker)}: Created directory: {savePath}");
            }

            foreach (var designItem in proposedDesignItems)
            {
                // When the library client does not implement the extended interface, the loop
                // fetches no pictures and imagePaths stays empty.
                var connectionLibraryApi = client.ConnectionLibrary as IConnectionLibraryApiExt;
                if (connectionLibraryApi != null)
                {
                    logger.LogTrace($"{nameof(ConnectionLibraryProposeWorker)}: Fetching image for design item '{designItem.Name}' (Set ID: {designItem.ConDesignSetId}, Item ID: {designItem.ConDesignItemId})");
                    byte[] imageData = await connectionLibraryApi.GetDesignItemPictureDataAsync(designItem.ConDesignSetId, designItem.ConDesignItemId);
                    logger.LogTrace($"{nameof(ConnectionLibraryProposeWorker)}: Successfully fetched image for '{designItem.Name}', size: {imageData?.Length ?? 0} bytes");

                    // A null or zero-length picture adds no entry to imagePaths.
                    if (imageData != null && imageData.Length > 0)
                    {
                        try
                        {
                            // Create safe filename from design item name
                            string safeFileName = SanitizeFileName(designItem.Name);
                            // For example, an item named "End plate" in set 3 with item ID 12 is
                            // written as "End plate_3_12.png"; the two IDs keep file names apart
                            // when item names repeat.
                            string fileName = $"{safeFileName}_{designItem.ConDesignSetId}_{designItem.ConDesignItemId}.png";
                            string filePath = Path.Combine(savePath, fileName);

                            // Save image to file
                            File.WriteAllBytes(filePath, imageData);
                            // An existing file with the same name is overwritten by WriteAllBytes.
                            imagePaths.Add(filePath);
                            logger.LogTrace($"{nameof(ConnectionLibraryProposeWorker)}: Saved image to: {filePath}");
                        }
                        catch (Exception ex)
                        {
                            logger.LogInformation($"{nameof(ConnectionLibraryProposeWorker)}: Failed to save image for '{designItem.Name}': {ex.Message}");
                            // A failed write still adds an entry, as an empty string, which the
                            // closing log excludes from the saved count.
                            imagePaths.Add(string.Empty);
                        }
                    }
			    }
            }
            // Only non-empty paths are counted as saved images.
            logger.LogInformation($"{nameof(ConnectionLibraryProposeWorker)}: Successfully proposed {designItems.Count} templates for connection '{connection.Name}' (ID: {connection.Id}). Saved {imagePaths.Count(p => !string.IsNullOrEmpty(p))} images.");
        }

        /// <summary>
        /// Sanitizes a filename by removing invalid characters.
        /// </summary>
        private string SanitizeFileName(string fileName)
        {
            // Null, empty or whitespace-only names all become the fixed name "template".
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return "template";
            }

            // Maximum length of the file name
            const int maxLength = 100;
            
            // Remove invalid filename characters
            char[] invalidChars = Path.GetInvalidFileNameChars();
            // Splitting on invalid characters and joining with "_" turns each run of them into one
            // underscore, for example "A/B::C" becomes "A_B_C"; a name made only of invalid
            // characters becomes an empty string.
            string sanitized = string.Join("_", fileName.Split(invalidChars, StringSplitOptions.RemoveEmptyEntries));
            
            // Limit length to avoid path too long errors
            if (sanitized.Length > maxLength)
            {
                // Names longer than 100 characters keep only their first 100, before the IDs and
                // extension are appended.
                sanitized = sanitized.Substring(0, maxLength);
            }

            return sanitized;
        }
    }
}
