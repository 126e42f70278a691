/*
 * Saves an open connection project to an .ideaCon file through the Connection API client, then
 * passes on the project and the absolute path of the written file. The worker reads the project
 * and the optional path in GetData. In ExecuteApiCall it builds a default path when none was
 * given, then calls the API. SetData reads the path field that ExecuteApiCall may have filled in,
 * so it shows the resolved path only after that call has run.
 */
using Grasshopper.Kernel;
using PrideZa.Api.Connection.Model;
using PrideZa.ConnectionApi;
using PrideZa.Grasshopper;
using PrideZa.Plugin;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection
{
    public class SaveProject : AsyncComponent
    {
        public SaveProject() : base("Save Connection Project", "SP", "Save Project to .ideacon file on disk", "IDEA StatiCa", " App Common")
        {
            BaseWorker = new SaveProjectWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;

        protected override System.Drawing.Bitmap Icon => VeltaLio.Properties.Resources.save;

        public override Guid ComponentGuid => new Guid("AA902E05-1336-4699-8EC5-CF028E7A28DC");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);
            // The next line makes this input optional. When it is empty or unset, ExecuteApiCall
            // builds a file name from the project name inside the Grasshopper file's directory.
            pManager.AddTextParameter("Filepath", "P", "Filepath where .ideaCon file should be saved. By default it will be saved to the Current GH directory", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);
            pManager.AddTextParameter("Filepath", "F", "Filepath where .ideaCon file was saved", GH_ParamAccess.item);
        }
    }

    public class SaveProjectWorker : ApiCallWorker<IConnectionApiClient>
    {
        public static readonly IPluginLogger logger = PrideZa.PluginLogger.LoggerProvider.GetLogger("VeltaLio.SaveProjectWorker");
        private GH_ConProject project;
        private string directory = string.Empty;
        private string path = string.Empty;
        public SaveProjectWorker(GH_Component component) : base(component){}

        public override BaseWorker Duplicate() => new SaveProjectWorker(Parent);

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref project);
            DA.GetData(1, ref path);
            logger.LogTrace($"SaveProjectWorker: Retrieved project '{project?.ProjectId}' (Name: '{project?.ProjectInfo?.Name}') and path '{path}' from input");

        }

        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, project);
            // GetFullPath resolves a relative input such as "out\Beam.ideaCon" against the
            // process's current directory, so the output is an absolute path even when the user
            // typed a relative one.
            DA.SetData(1, System.IO.Path.GetFullPath(path));
            logger.LogTrace($"SaveProjectWorker: Set project '{project?.ProjectId}' and full path '{System.IO.Path.GetFullPath(path)}' to output");


        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            // This covers both an unwired input and an empty string. The project name and the
            // .ideaCon suffix are passed to ConstructProjectFileName, and the result is joined to
            // the Grasshopper file's directory.
            if (string.IsNullOrEmpty(path))
            {
                directory = Tools.GetGhFileDirectory(Parent);
                path = System.IO.Path.Combine(directory, VeltaLio.GHGoo.Tools.GooParameterHelpers.ConstructProjectFileName(project.ProjectInfo.Name, "", "", ".ideaCon", ""));
                logger.LogDebug($"SaveProjectWorker: No path provided, using default directory '{directory}' and constructed filename '{System.IO.Path.GetFileName(path)}'");
            }

            // The comparison ignores case. For example, "Beam.IDEACON" is accepted, while
            // "Beam.ideacon.bak" or a path with no extension throws before any API call is made.
            if (!path.EndsWith(".ideaCon", StringComparison.OrdinalIgnoreCase))
            {
                logger.LogInformation("The provided filepath does not end with .ideaCon extension. Throwing ArgumentException.");
                throw new ArgumentException("The provided filepath must end with .ideaCon extension. Please provide a valid filepath that ends with pattern FILENAME.ideaCon");
            }

            logger.LogInformation($"SaveProjectWorker: Saving project '{project?.ProjectId}' (Name: '{project?.ProjectInfo?.Name}') to '{path}'");
            // The API does the saving, addressed by the project's id. The worker itself writes
            // nothing to disk.
            await client.Project.SaveProjectAsync(project.ProjectId, path, default(CancellationToken));
            logger.LogInformation($"SaveProjectWorker: Successfully saved project '{project?.ProjectId}' to '{path}'");
        }
    }
}
