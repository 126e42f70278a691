/*
 * Opens an existing project file from disk and outputs it as a project wrapper. The component is
 * marked obsolete with a message and uses hidden exposure, so it does not appear on the toolbar,
 * but definitions that already use it still load. The nested worker reads the path in GetData,
 * checks the file exists and opens it through the API in ExecuteApiCall, and writes the wrapped
 * project in SetData, so these must run in that order.
 */
#nullable enable

namespace VeltaLio.Components.Connection
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Threading.Tasks;

    using Grasshopper.Kernel;

    using PrideZa.ConnectionApi;
    using PrideZa.Plugin;
    using PrideZa.PluginLogger;

    using VeltaLio.Components.ApiCommon;
    using VeltaLio.GHGoo;

    /// <summary>
    /// Component for opening a connection project from a file.
    /// </summary>
    [Obsolete("This component is obsolete. Please use the OpenProject component instead. Will be deleted in 26.0")]
    public class OpenProject_OBSOLETE : AsyncComponent
    {
        ///  <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenProject_OBSOLETE"/> class.
        /// </summary>
        public OpenProject_OBSOLETE()
          : base("Open Connection Project", "OP",
              "Open .ideaCon file saved on disk.",
              "IDEA StatiCa", " App Common")
        {
            // The nested worker is built with this component as its parent.
            BaseWorker = new OpenProjectWorker(this);
        }

        /// <inheritdoc />
        protected override Bitmap Icon => Properties.Resources.open;

        /// <inheritdoc />
        public override Guid ComponentGuid => new Guid("D3113869-F0F0-4F4E-9E2F-ADCE7367714F");

        /// <inheritdoc />
        protected override void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The single text input is read by the worker as the file path.
            pManager.AddTextParameter("Filepath", "P", "Filepath to .ideaCon file", GH_ParamAccess.item);
        }

        /// <inheritdoc />
        protected override void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Project", GH_ParamAccess.item);
        }

        /// <summary>
        /// Worker for opening a connection project from a file.
        /// </summary>
        public class OpenProjectWorker : ApiCallWorker<IConnectionApiClient>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="OpenProjectWorker"/> class.
            /// </summary>
            /// <param name="component">The parent Grasshopper component.</param>
            public OpenProjectWorker(GH_Component component)
                : base(component)
            {
            }

            /// <summary>
            /// The plugin logger instance.
            /// </summary>
            public static readonly IPluginLogger logger = LoggerProvider.GetLogger($"{nameof(VeltaLio)}.{nameof(OpenProjectWorker)}");

            /// <summary>
            /// Null until GetData runs, and File.Exists in ExecuteApiCall relies on it.
            /// </summary>
            private string path = default!;
            /// <summary>
            /// Null until a project has been opened.
            /// </summary>
            private GH_ConProject response = default!;

            /// <inheritdoc />
            public override BaseWorker Duplicate()
            {
                return new OpenProjectWorker(Parent);
            }

            /// <inheritdoc />
            public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
            {
                DA.GetData(0, ref path);
                logger.LogTrace($"{nameof(OpenProjectWorker)}: Retrieved filepath '{path}' from input.");
            }

            /// <inheritdoc />
            public override void SetData(IGH_DataAccess DA)
            {
                // Written without a null check, so the output receives null when no project was
                // opened.
                DA.SetData(0, response);
                logger.LogTrace($"{nameof(OpenProjectWorker)}: Set project data to output. Project name '{response?.Value?.ProjectInfo?.Name}'.");
            }

            /// <inheritdoc />
            public override async Task ExecuteApiCall(IConnectionApiClient client)
            {
                // The file is checked locally before the API is contacted, so a missing file
                // raises FileNotFoundException naming the path and the client is never called.
                if (!File.Exists(path))
                {
                    logger.LogInformation($"{nameof(OpenProjectWorker)}: File not found at path '{path}'.");
                    throw new FileNotFoundException($"The specified .ideaCon file was not found at path: {path}");
                }

                logger.LogDebug($"{nameof(OpenProjectWorker)}: Opening project from path '{path}'.");
                // The opened project is wrapped straight away, and SetData later writes that
                // wrapper.
                var project = await client.Project.OpenProjectAsync(path);
                response = new GH_ConProject(project);
                logger.LogInformation($"{nameof(OpenProjectWorker)}: Successfully opened project '{response?.Value?.ProjectInfo?.Name}' from '{path}' - ProjectId: {response?.ProjectId}.");
            }
        }
    }
}
