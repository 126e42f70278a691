/*
 * Reads the settings of a connection project from the API, optionally filtered by a search
 * keyword, and turns the returned dictionary into a data tree. GetData stores the project and
 * keyword. ExecuteApiCall fetches the settings and builds the tree through SettingsHelper. SetData
 * passes the project through and writes the tree.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using PrideZa.ConnectionApi;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System.Linq;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection
{
    public class GetSettingsWorker : ApiCallWorker<IConnectionApiClient>
    {
        private GH_ConProject project;
        private string searchKeyword;
        /// <summary>
        /// The field starts as an empty tree, so SetData has valid data to output even when
        /// ExecuteApiCall has not filled it.
        /// </summary>
        private GH_Structure<IGH_Goo> settingsStructure = new GH_Structure<IGH_Goo>();
        public static readonly PrideZa.Plugin.IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.GetSettingsWorker");

        public GetSettingsWorker(GH_Component component) : base(component)
        {
        }

        public override BaseWorker Duplicate() =>
            new GetSettingsWorker(Parent);

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref project);
            // The keyword goes to GetSettingsAsync unchanged; no filtering happens in this worker.
            DA.GetData(1, ref searchKeyword);

            logger.LogTrace($"GetSettingsWorker: Retrieved project '{project?.ProjectId}' and search keyword '{searchKeyword}' from input.");
        }

        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, project);
            // The tree holds one branch per setting, with the key at index 0 and the value at
            // index 1, as SettingsHelper builds it.
            DA.SetDataTree(1, settingsStructure);
            logger.LogTrace($"GetSettingsWorker: Set project '{project?.ProjectId}' and settings structure with {settingsStructure.Count()} entries to output.");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            if (project == null)
            {
                logger.LogInformation("GetSettingsWorker: No project provided. Cannot get settings.");
                throw new System.ArgumentNullException("Project cannot be null.");
            }

            logger.LogInformation($"GetSettingsWorker: Getting settings for project '{project?.ProjectId}' with search keyword '{searchKeyword}'.");
            var settingsResult = await client.Settings.GetSettingsAsync(
                project.ProjectId,
                searchKeyword);

            // A null dictionary is treated as having no settings, which yields an empty tree
            // instead of an exception.
            if (settingsResult == null)
            {
                logger.LogInformation($"GetSettingsWorker: Received null settings dictionary for project '{project?.ProjectId}'.");
                settingsResult = new System.Collections.Generic.Dictionary<string, object>();
            }

            // Convert dictionary to GH_Structure<IGH_Goo>
            settingsStructure = SettingsHelper.ConvertDictionaryToStructure(settingsResult);

            logger.LogInformation($"GetSettingsWorker: Successfully retrieved {settingsResult.Count} settings for project '{project?.ProjectId}'. Search keyword: '{searchKeyword}'.");
        }
    }
}
