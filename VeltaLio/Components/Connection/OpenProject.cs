using Grasshopper.Kernel;
using PrideZa.Api.Connection.Model;
using PrideZa.ConnectionApi;
using PrideZa.Plugin;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection
{
    /// <summary>
    /// Grasshopper component for opening .ideaCon files from disk.
    /// Provides functionality to load IDEA StatiCa connection projects and retrieve their connections.
    /// </summary>
    public class OpenProject : AsyncComponent
    {
        /// <summary>
        /// Initializes a new instance of the OpenProject component.
        /// </summary>
        public OpenProject() : base("Open Connection Project", "OP", "Open .ideaCon file saved on disk.", "IDEA StatiCa", " App Common")
        {
            // The worker is created once here; Duplicate builds a fresh one for each background
            // run, so per-run state such as the path never carries over.
            BaseWorker = new OpenProjectWorker(this);
        }

        /// <summary>
        /// Gets the component exposure level in the ribbon.
        /// Places the component in the secondary section of the ribbon.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Gets the component icon to display in the ribbon.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => VeltaLio.Properties.Resources.open;

        /// <summary>
        /// Gets the unique GUID identifier for the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("CB50B017-6943-4359-9AA3-B49BF943BDED");

        /// <summary>
        /// Registers additional input parameters specific to this component.
        /// Adds a text parameter for the file path to the .ideaCon file.
        /// </summary>
        /// <param name="pManager">The input parameter manager to add parameters to.</param>
        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            // Input 0 is read by index in the worker's GetData, so this parameter must stay first.
            pManager.AddTextParameter("Filepath", "P", "Filepath to .ideaCon file", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers additional output parameters specific to this component.
        /// Adds generic parameters for the opened project and the list of connections it contains.
        /// </summary>
        /// <param name="pManager">The output parameter manager to add parameters to.</param>
        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            // Output indexes 0 and 1 are written by SetData, so the order of these two outputs
            // must not change.
            pManager.AddGenericParameter("Project", "P", "Project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Connections", "C", "Connections in the opened project", GH_ParamAccess.list);
        }

    
        /// <summary>
        /// Worker class for the OpenProject component that handles the asynchronous execution of opening project operations.
        /// </summary>
        private sealed class OpenProjectWorker : ApiCallWorker<IConnectionApiClient>
        {
            /// <summary>
            /// Static logger instance for the OpenProjectWorker class.
            /// </summary>
            public static readonly IPluginLogger logger = PrideZa.PluginLogger.LoggerProvider.GetLogger("VeltaLio.OpenProjectWorker");

            /// <summary>
            /// Stays null if the input is empty, which then fails the File.Exists check rather than
            /// reaching the service.
            /// </summary>
            private string path;
            private GH_ConProject openedProject;
            /// <summary>
            /// Starts empty so that SetData can still write an empty list when the run throws
            /// before the connections are fetched.
            /// </summary>
            private List<GH_ConConnection> connections = new();

            /// <summary>
            /// Initializes a new instance of the OpenProjectWorker class.
            /// </summary>
            /// <param name="component">The parent Grasshopper component for error handling.</param>
            public OpenProjectWorker(GH_Component component) : base(component){}

            /// <summary>
            /// Creates a duplicate of this worker for background execution.
            /// </summary>
            /// <returns>A duplicated instance of OpenProjectWorker.</returns>
            public override BaseWorker Duplicate() => new OpenProjectWorker(Parent);


            /// <summary>
            /// Retrieves input data from Grasshopper parameters.
            /// Extracts the file path from parameter 0.
            /// </summary>
            /// <param name="DA">The data accessor for Grasshopper parameters.</param>
            /// <param name="Params">The parameter server containing all component parameters.</param>
            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                // The return value is ignored; a missing input leaves path as it was, which is
                // null on a fresh worker.
                DA.GetData(0, ref path);
                logger.LogTrace($"OpenProjectWorker: Retrieved filepath '{path}' from input.");
            }

            /// <summary>
            /// Sets output data to Grasshopper parameters.
            /// Sets both the opened project and the connections list.
            /// </summary>
            /// <param name="DA">The data accessor for Grasshopper parameters.</param>
            public override void SetData(IGH_DataAccess DA)
            {
                // If the run threw, openedProject is still null and the output receives null.
                DA.SetData(0, openedProject);
                DA.SetDataList(1, connections);
   
                logger.LogTrace($"OpenProjectWorker: Set project data to output. Project name '{openedProject?.Value?.ProjectInfo?.Name}'.");
            }

            /// <summary>
            /// Executes the core logic for opening the project from disk.
            /// </summary>
            /// <param name="client">The Connection API client instance.</param>
            /// <returns>A task representing the asynchronous operation.</returns>
            public override async Task ExecuteApiCall(IConnectionApiClient client)
            {
                // File.Exists returns false for null or empty paths too, so all of these end in
                // FileNotFoundException before any service call.
                if (!System.IO.File.Exists(path))
                {
                    logger.LogInformation($"OpenProjectWorker: File not found at path '{path}'.");
                    throw new System.IO.FileNotFoundException($"The specified .ideaCon file was not found at path: {path}");
                }

                logger.LogDebug($"OpenProjectWorker: Opening project from path '{path}'.");
                // Passing default gives a token that is never cancelled, so this call cannot be
                // stopped from here.
                ConProject response = await client.Project.OpenProjectAsync(path, default(CancellationToken));
                openedProject = new GH_ConProject(response);

                logger.LogInformation($"OpenProjectWorker: Successfully opened project '{openedProject?.Value?.ProjectInfo?.Name}' from '{path}' - ProjectId: {openedProject?.ProjectId}.");

                // openedProject was just built with new, so it cannot be null here and this branch
                // cannot run.
                if (openedProject == null)
                {
                    logger.LogInformation("OpenProjectWorker: Response project is null, skipping connections retrieval.");
                    throw new ArgumentNullException("Opened project is null.");
                }

                // The connection list is fetched with the project's id, so it always belongs to
                // the project that was just opened.
                var connectionsResp = await client.Connection.GetConnectionsAsync(openedProject.ProjectId, 0, default(CancellationToken));
                // Each wrapper keeps a reference to the opened project so later components can
                // find its project id.
                connections = connectionsResp.Select(c => new GH_ConConnection(c, openedProject)).ToList();
            }
        }
    }
}
