/*
 * Creates a connection project from an Open Model held in Grasshopper rather than from a file. The
 * component takes a model, an optional matching result and an optional mixed list of connection
 * point wrappers or integers. The worker reads these in GetData. ExecuteApiCall then turns the
 * list into integer ids, writes the model and result to disk in the Grasshopper file's directory,
 * and sends that saved file to the same project creation call used for files. SetData wraps the
 * returned project for output, so GetData, ExecuteApiCall and SetData must run in that order.
 */
#nullable enable

namespace VeltaLio.Components.Connection
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading.Tasks;

    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;
    using PrideZa.Api.Connection.Model;
    using PrideZa.ConnectionApi;
    using PrideZa.Plugin;
    using PrideZa.PluginLogger;
    using VeltaLio.Components.ApiCommon;
    using VeltaLio.GHGoo;
    using VeltaLio.GHGoo.Tools;

    /// <summary>
    /// Component for creating a connection project from an IOM model.
    /// </summary>
    public class CreateProjectFromIomModel : AsyncComponent
    {
        ///  <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateProjectFromIomModel"/> class.
        /// </summary>
        public CreateProjectFromIomModel()
          : base("Create Connection Project from IOM (Model)", "CreateIDEACon",
              "Create Connection project from IOM Model and Results",
              "IDEA StatiCa", " App Common")
        {
            // The component is the worker's parent; ExecuteApiCall also uses it to find the
            // directory and to save the container.
            BaseWorker = new CreateProjectFromIomModelWorker(this);
        }

        /// <inheritdoc />
        protected override Bitmap Icon => Properties.Resources.document_iom_create;

        /// <inheritdoc />
        public override Guid ComponentGuid => new("{4efe479f-8c53-46b3-8343-de03414b3bcc}");

        /// <inheritdoc />
        protected override void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // A generic parameter accepts any goo; the worker passes it unchanged to the save
            // helper together with the result input.
            pManager.AddGenericParameter("Open Model", "M", "Specify the Open Model or Connection Point.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Open Model Result", "R", "Specify the IOM Model Result that corresponds to the Open Model", GH_ParamAccess.item);
            // Also generic, so it can carry connection point wrappers or plain integers, both of
            // which the worker converts to ids.
            pManager.AddGenericParameter(
                "Connection Points Ids",
                "CP's",
                "List of connection points from the Model to create in the Connection Project. If none provided only the first connection point will be created.",
                GH_ParamAccess.list);
            // The chained assignment makes both the result and the id list optional.
            pManager[1].Optional = pManager[2].Optional = true;
        }

        /// <inheritdoc />
        protected override void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Project", GH_ParamAccess.item);
        }
    }

    /// <summary>
    /// Worker for creating a connection project from an IOM model.
    /// </summary>
    public class CreateProjectFromIomModelWorker : ApiCallWorker<IConnectionApiClient>
    {
        /// <summary>
        /// Null until GetData reads input 0; resultGoo can stay null when the optional result input
        /// is empty and is passed on as is.
        /// </summary>
        IGH_Goo modelGoo = default!;
        IGH_Goo resultGoo = default!;
        /// <summary>
        /// Holds the raw project; unlike the file worker, it is wrapped only when SetData writes
        /// it.
        /// </summary>
        ConProject response = default!;
        /// <summary>
        /// Set in ExecuteApiCall, not GetData, because it is derived from the parent component.
        /// </summary>
        string directory = "";
        /// <summary>
        /// Holds mixed goo types, which are filtered by type in ExecuteApiCall.
        /// </summary>
        List<IGH_Goo> connections = [];

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateProjectFromIomModelWorker"/> class.
        /// </summary>
        /// <param name="component">The parent Grasshopper component.</param>
        public CreateProjectFromIomModelWorker(GH_Component component)
            : base(component)
        {
        }

        /// <summary>
        /// The plugin logger instance.
        /// </summary>
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger($"{nameof(VeltaLio)}.{nameof(CreateProjectFromIomModelWorker)}");

        /// <inheritdoc />
        public override BaseWorker Duplicate()
        {
            return new CreateProjectFromIomModelWorker(Parent);
        }

        /// <inheritdoc />
        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref modelGoo);
            DA.GetData(1, ref resultGoo);
            DA.GetDataList(2, connections);
            // The null-conditional calls keep the log line working when the model or result input
            // is empty.
            logger.LogTrace($"{nameof(CreateProjectFromIomModelWorker)}: Retrieved model type '{modelGoo?.GetType().Name}', result type '{resultGoo?.GetType().Name}', and {connections.Count} connection objects from input");
        }

        /// <inheritdoc />
        public override void SetData(IGH_DataAccess DA)
        {
            if (response != null)
            {
                // A new wrapper is built each time SetData runs, from the same stored project.
                DA.SetData(0, new GH_ConProject(response));
            }
            logger.LogTrace($"{nameof(CreateProjectFromIomModelWorker)}: Set project '{response?.ProjectId}' to output");
        }

        /// <inheritdoc/>
        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            // Looks up the directory through the parent component, and the saved container is
            // written there.
            directory = PrideZa.Grasshopper.Tools.GetGhFileDirectory(Parent);
            logger.LogDebug($"{nameof(CreateProjectFromIomModelWorker)}: Using directory '{directory}' for temporary files");

            var connectionsIds = new List<int>();

            // Only connection point wrappers and integers become ids, and other items are skipped
            // without a log entry: a list holding point 5, integer 9 and a text item gives [5, 9].
            foreach (var conn in connections)
            {
                if (conn is GH_IdeaConnectionPoint conPoint)
                {
                    connectionsIds.Add(conPoint.Id);
                    logger.LogTrace($"{nameof(CreateProjectFromIomModelWorker)}: Added connection point ID {conPoint.Id} from GH_IdeaConnectionPoint");
                }
                else if (conn is GH_Integer intPoint)
                {
                    connectionsIds.Add(intPoint.Value);
                    logger.LogTrace($"{nameof(CreateProjectFromIomModelWorker)}: Added connection point ID {intPoint.Value} from GH_Integer");
                }
            }

            logger.LogDebug($"{nameof(CreateProjectFromIomModelWorker)}: Processing {connectionsIds.Count} connection points to create: [{string.Join(", ", connectionsIds)}]");

            // The returned path, not the goo itself, is what the API receives, so the model must
            // be saved before the call below.
            var filepath = GooParameterHelpers.SaveContainerToDisk(modelGoo, resultGoo, directory, "", this.Parent);
            logger.LogDebug($"{nameof(CreateProjectFromIomModelWorker)}: Saved model container to disk at '{filepath}'");

            logger.LogInformation($"{nameof(CreateProjectFromIomModelWorker)}: Creating project from IOM model with {connectionsIds.Count} connection points");
            // As in the file component, an empty id list is sent as null to ask for the default
            // behaviour.
            response = await client.Project.CreateProjectFromIomFileAsync(filepath, connectionsIds.Count > 0 ? connectionsIds : null);
            // Logs only after the await returns, so a thrown exception skips this line and leaves
            // response as it was.
            logger.LogInformation($"{nameof(CreateProjectFromIomModelWorker)}: Successfully created project '{response?.ProjectId}' from IOM model");
        }
    }
}
