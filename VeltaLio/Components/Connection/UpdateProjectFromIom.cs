/*
 * Updates an open connection project from an IDEA Open Model. It writes the model, and the
 * optional result, to a file in the Grasshopper document's directory and passes that file to the
 * Connection API. The model input may be a whole model or a single connection point. The worker
 * gathers the connection point ids it covers so that, when the reset flag is set, their operations
 * are deleted first. The project returned by the update call is stored in response, and SetData
 * wraps it as the component's only output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;
using PrideZa.Api.Connection.Model;
using PrideZa.ConnectionApi;
using PrideZa.ConnectionApi.Model;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino;
using PrideZa.Plugin;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Tools;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection
{
    public class UpdateProjectFromIom : AsyncComponent
    {
        public UpdateProjectFromIom() : base("Update Project From Iom", "MP", "Update Project from IOM", "IDEA StatiCa", " Connection")
        {
            BaseWorker = new UpdateProjectFromIomWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon =>
            VeltaLio.Properties.Resources.document_iom_sync;

        public override Guid ComponentGuid => new Guid("{223afc56-1e37-4ebd-a465-b5ff6effb170}");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Project", GH_ParamAccess.item);
            // Accepts any goo type, but ExecuteApiCall only extracts connection point ids from
            // GH_IdeaModel and GH_IdeaConnectionPoint. Any other value leaves the id list empty,
            // so a reset deletes nothing.
            pManager.AddGenericParameter("Open Model", "M", "Specify the Open Model or Connection Point.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Open Model Result", "R", "Specify the IOM Model Result that corresponds to the Open Model", GH_ParamAccess.item);
            // Defaults to false, so operations are kept unless the user asks for a reset.
            pManager.AddBooleanParameter("Reset Operations", "O", "Reset the operations in the file before performing the Update", GH_ParamAccess.item, false);
            pManager[2].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Project", GH_ParamAccess.item);
        }
    }

    public class UpdateProjectFromIomWorker : ApiCallWorker<IConnectionApiClient>
    {
        public static readonly IPluginLogger logger = PrideZa.PluginLogger.LoggerProvider.GetLogger("VeltaLio.UpdateProjectFromIomWorker");
        /// <summary>
        /// This field is never read.
        /// </summary>
        List<GH_IdeaConnectionPoint> ghCps = new List<GH_IdeaConnectionPoint>();
        GH_ConProject project;
        bool resetOperations;
        /// <summary>
        /// Holds the project returned by the update call. SetData outputs this rather than the
        /// input project.
        /// </summary>
        ConProject response;
        IGH_Goo modelGoo;
        IGH_Goo resultGoo;
        private string directory = "";
        private List<int> connectionsToCreate = new List<int>();

        public UpdateProjectFromIomWorker(GH_Component component) : base(component) { }

        public override BaseWorker Duplicate() => new UpdateProjectFromIomWorker(Parent);

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref project);
            DA.GetData(1, ref modelGoo);
            DA.GetData(2, ref resultGoo);
            DA.GetData(3, ref resetOperations);
            logger.LogTrace($"UpdateProjectFromIomWorker: Retrieved project '{project?.ProjectId}', model type '{modelGoo?.GetType().Name}', result type '{resultGoo?.GetType().Name}', and resetOperations={resetOperations} from input");
        }

        public override void SetData(IGH_DataAccess DA)
        {
            // Wraps whatever ExecuteApiCall stored in response. Until an update call has
            // succeeded, the field is still null.
            DA.SetData(0, new GH_ConProject(response));
            logger.LogTrace($"UpdateProjectFromIomWorker: Set updated project '{response?.ProjectId}' to output");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            // This directory is passed to SaveContainerToDisk, and the path it returns is the file
            // the update call reads.
            directory = Tools.GetGhFileDirectory(Parent);
            logger.LogDebug($"UpdateProjectFromIomWorker: Using directory '{directory}' for temporary files for project '{project?.ProjectId}'");

            List<int> connectionPointsInModel = new();

            IdeaRS.OpenModel.OpenModel openModel = null;
            // A model contributes every connection point id in its ConnectionPoint list. For
            // example, a model with points 3 and 7 yields [3, 7].
            if (modelGoo is GH_IdeaModel ghModel)
            {
                openModel = ghModel.Value.Model;
                connectionPointsInModel.AddRange(openModel.ConnectionPoint.ConvertAll<int>(x => x.Id));
                logger.LogDebug($"UpdateProjectFromIomWorker: Extracted {connectionPointsInModel.Count} connection points from GH_IdeaModel: [{string.Join(", ", connectionPointsInModel)}]");
            }

            // A single connection point contributes only its own id.
            if (modelGoo is GH_IdeaConnectionPoint ghConnectionPoint)
            {
                connectionPointsInModel.Add(ghConnectionPoint.Id);
                logger.LogDebug($"UpdateProjectFromIomWorker: Added connection point ID {ghConnectionPoint.Id} from GH_IdeaConnectionPoint");
            }

            logger.LogDebug($"UpdateProjectFromIomWorker: Total connection points to process: {connectionPointsInModel.Count} for project '{project?.ProjectId}'");

            // The model file is written before any operation is deleted. If saving throws, the
            // worker stops before any API call and the project is unchanged.
            var path = GooParameterHelpers.SaveContainerToDisk(modelGoo, resultGoo, directory, "UPDATE", Parent);
            logger.LogDebug($"UpdateProjectFromIomWorker: Saved model container to disk at '{path}' for project '{project?.ProjectId}'");

            if (resetOperations)
            {
                logger.LogInformation($"UpdateProjectFromIomWorker: Resetting operations for {connectionPointsInModel.Count} connection points in project '{project?.ProjectId}'");
                // Deletions run one after another, each awaited, and all finish before the update
                // call. If one fails, the exception ends the worker and the update is not
                // attempted, while the earlier deletions stay in place.
                foreach (var cpId in connectionPointsInModel)
                {
                    logger.LogDebug($"UpdateProjectFromIomWorker: Deleting operations for connection point {cpId} in project '{project?.ProjectId}'");
                    await client.Operation.DeleteOperationsAsync(project.ProjectId, cpId, 0, default(CancellationToken));
                    logger.LogDebug($"UpdateProjectFromIomWorker: Successfully deleted operations for connection point {cpId}");
                }
                logger.LogInformation($"UpdateProjectFromIomWorker: Successfully reset operations for all {connectionPointsInModel.Count} connection points in project '{project?.ProjectId}'");
            }
            else
            {
                logger.LogDebug($"UpdateProjectFromIomWorker: Skipping operation reset for project '{project?.ProjectId}' (resetOperations=false)");
            }

            logger.LogInformation($"UpdateProjectFromIomWorker: Updating project '{project?.ProjectId}' from IOM file '{path}'");
            // The update reads the file at path for the existing project id. The returned project
            // replaces the value that SetData emits.
            response = await client.Project.UpdateProjectFromIomFileAsync(project.ProjectId, path, default(CancellationToken));
            logger.LogInformation($"UpdateProjectFromIomWorker: Successfully updated project '{project?.ProjectId}' from IOM file. New project ID: '{response?.ProjectId}'");
        }
    }
}
