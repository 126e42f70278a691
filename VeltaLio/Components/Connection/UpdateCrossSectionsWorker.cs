/*
 * Sends one cross-section to a project through the connection API. GetData captures the project
 * and the cross-section goo, ExecuteApiCall validates them and requests the addition, and SetData
 * passes both inputs through unchanged. The request is keyed only by names, the cross-section's
 * own name and its material's name, so no other property of the cross-section reaches the project.
 */
using Grasshopper.Kernel;
using IdeaRS.OpenModel.Connection;
using PrideZa.ConnectionApi;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection
{
    public class UpdateCrossSectionsWorker : ApiCallWorker<IConnectionApiClient>
    {
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.UpdateCrossSectionsWorker");

        private GH_ConProject project;
        private GH_IdeaCrossSection conCrossSection;

        public UpdateCrossSectionsWorker(GH_Component component) : base(component)
        {
        }

        /// <summary>
        /// The copy starts with no project or cross-section and must be fed again through GetData.
        /// </summary>
        public override BaseWorker Duplicate() => new UpdateCrossSectionsWorker(Parent);

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref project);
            DA.GetData(1, ref conCrossSection);

            logger.LogTrace($"UpdateCrossSectionsWorker: Retrieved project '{project?.ProjectId}' and cross section '{conCrossSection?.Value?.Name}' (Material: '{conCrossSection?.Value?.Material?.Name}') from input");
        }

        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, project);
            DA.SetData(1, conCrossSection);

            logger.LogTrace($"UpdateCrossSectionsWorker: Set project '{project?.ProjectId}' and cross section '{conCrossSection?.Value?.Name}' to output");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            // A missing input or an empty goo wrapper stops the run here, before any API call is
            // made.
            if (conCrossSection?.Value == null)
            {
                logger.LogInformation($"UpdateCrossSectionsWorker: No cross section provided for project '{project?.ProjectId}'. Cannot update");
                throw new ArgumentNullException("Cross section cannot be null");
            }

            // The request below needs a material name, so a cross-section with no material is
            // rejected with ArgumentException instead of sending an incomplete request.
            if (conCrossSection.Value.Material == null)
            {
                logger.LogInformation($"UpdateCrossSectionsWorker: Cross section '{conCrossSection.Value.Name}' has no material assigned for project '{project?.ProjectId}'");
                throw new ArgumentException($"Cross section '{conCrossSection.Value.Name}' must have a material assigned");
            }

            logger.LogInformation($"UpdateCrossSectionsWorker: Adding cross section '{conCrossSection.Value.Name}' with material '{conCrossSection.Value.Material.Name}' to project '{project?.ProjectId}'");

            // Nothing is read back from the call. Success is assumed once the await completes
            // without throwing.
            await client.Material.AddCrossSectionAsync(project.ProjectId, new PrideZa.Api.Connection.Model.Material.ConMprlCrossSection()
            {
                MaterialName = conCrossSection.Value.Material.Name,
                MprlName = conCrossSection.Value.Name
            });

            logger.LogInformation($"UpdateCrossSectionsWorker: Successfully added cross section '{conCrossSection.Value.Name}' to project '{project?.ProjectId}'");
        }
    }
}
