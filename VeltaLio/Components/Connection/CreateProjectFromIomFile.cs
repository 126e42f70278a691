/*
 * Builds a connection project from an IOM file on disk and outputs it to Grasshopper. The
 * component declares a file path input, an optional list of integer connection point ids and a
 * single project output, then hands the work to its worker. The worker stores the inputs in fields
 * in GetData, uses them in ExecuteApiCall and writes the result in SetData, so the three must run
 * in that order. An empty id list is sent to the client as null.
 */
#nullable enable

namespace VeltaLio.Components.Connection
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading.Tasks;

    using Grasshopper.Kernel;

    using PrideZa.ConnectionApi;
    using PrideZa.Plugin;
    using PrideZa.PluginLogger;

    using VeltaLio.Components.ApiCommon;
    using VeltaLio.GHGoo;

    /// <summary>
    /// Component for creating a connection project from an IOM file.
    /// </summary>
    public class CreateProjectFromIomFile : AsyncComponent
    {
        ///  <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateProjectFromIomFile"/> class.
        /// </summary>
        public CreateProjectFromIomFile()
          : base("Create Connection Project from IOM (File)", "CIOM",
              "Create IDEA Connection project from Connection (IOM)",
              "IDEA StatiCa", " App Common")
        {
            // The worker keeps this component as its parent, and Duplicate passes that same parent
            // on to each fresh worker.
            BaseWorker = new CreateProjectFromIomFileWorker(this);
        }

        /// <inheritdoc />
        protected override Bitmap Icon => Properties.Resources.document_iom_create;

        /// <inheritdoc />
        public override Guid ComponentGuid => new("DCD71E60-44ED-4DA3-832C-09579500345A");

        /// <inheritdoc />
        protected override void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Input 0 is read by the worker into its path field, so the order of registration here
            // must match the indices used in GetData.
            pManager.AddTextParameter("Filepath", "P", "Filepath to Open Model XML Definition", GH_ParamAccess.item);
            pManager.AddIntegerParameter(
                "Connection Points Ids",
                "CP's",
                "List of connection points Ids from the Model to create in the Connection Project. If none provided only the first connection point will be created.",
                GH_ParamAccess.list);
            // Index 1 is the id list; making it optional lets the component run with only a path,
            // and the worker then sends null instead of ids.
            pManager[1].Optional = true;
        }

        /// <inheritdoc />
        protected override void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Output 0 is only written when the worker holds a project, so a failed or skipped
            // call leaves it empty.
            pManager.AddGenericParameter("Project", "P", "Open Project", GH_ParamAccess.item);
        }
    }

    /// <summary>
    /// Worker for creating a connection project from an IOM file.
    /// </summary>
    public class CreateProjectFromIomFileWorker : ApiCallWorker<IConnectionApiClient>
    {
        /// <summary>
        /// Stays null until ExecuteApiCall completes; SetData checks it before writing.
        /// </summary>
        GH_ConProject? response;
        string path = string.Empty;
        /// <summary>
        /// Filled from input 1 in GetData; its count alone decides which branch ExecuteApiCall
        /// takes.
        /// </summary>
        List<int> connectionsToCreate = [];

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateProjectFromIomFileWorker"/> class.
        /// </summary>
        /// <param name="component">The parent Grasshopper component.</param>
        public CreateProjectFromIomFileWorker(GH_Component component)
            : base(component)
        {
        }

        /// <summary>
        /// The plugin logger instance.
        /// </summary>
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger($"{nameof(VeltaLio)}.{nameof(CreateProjectFromIomFileWorker)}");

        /// <inheritdoc />
        public override BaseWorker Duplicate()
        {
            // The new worker starts with empty fields, so no inputs or earlier results are carried
            // over.
            return new CreateProjectFromIomFileWorker(Parent);
        }

        /// <inheritdoc />
        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref path);
            // For example, integers 3 and 7 on input 1 give a two-item list, logged as [3, 7].
            DA.GetDataList(1, connectionsToCreate);
            logger.LogTrace($"{nameof(CreateProjectFromIomFileWorker)}: Retrieved filepath '{path}' and {connectionsToCreate.Count} connection IDs from input. Connection IDs: [{string.Join(", ", connectionsToCreate)}]");
        }

        /// <inheritdoc />
        public override void SetData(IGH_DataAccess DA)
        {
            if (response != null)
            {
                DA.SetData(0, response);
            }

            // Runs even when no project was set, in which case the logged id is blank.
            logger.LogTrace($"{nameof(CreateProjectFromIomFileWorker)}: Set project '{response?.ProjectId}' to output");
        }

        /// <inheritdoc/>
        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            logger.LogInformation($"{nameof(CreateProjectFromIomFileWorker)}: Creating project from IOM file '{path}' with {connectionsToCreate.Count} connection points");

            // Both branches make the same call and differ only in the id argument: [3, 7] is sent
            // as is, while an empty list becomes null, which the input's description says creates
            // only the first connection point.
            if (connectionsToCreate.Count > 0)
            {
                logger.LogDebug($"{nameof(CreateProjectFromIomFileWorker)}: Creating project with specific connection IDs: [{string.Join(", ", connectionsToCreate)}]");
                // If this await throws, response is not assigned and the exception leaves
                // ExecuteApiCall.
                var conProject = await client.Project.CreateProjectFromIomFileAsync(path, connectionsToCreate);
                response = new GH_ConProject(conProject);
            }
            else
            {
                logger.LogDebug($"{nameof(CreateProjectFromIomFileWorker)}: Creating project with default connection points");
                var conProject = await client.Project.CreateProjectFromIomFileAsync(path, null);
                response = new GH_ConProject(conProject);
            }

            logger.LogInformation($"{nameof(CreateProjectFromIomFileWorker)}: Successfully created project '{response?.ProjectId}' from IOM file '{path}'");
        }
    }
}
