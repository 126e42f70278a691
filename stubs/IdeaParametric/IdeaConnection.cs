// Stand-in for the older connection library (IdeaParametric.Connection) of the legacy components, on the engine of stubs/ConnectionApi.
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Result;
using PrideZa.ConnectionApi;
using PrideZa.Plugin;

namespace IdeaParametric.Connection
{
    /// <summary>
    /// A connection project file (.ideaCon) made from an IOM model XML and an optional IOM result XML;
    /// its project holds a connection for the first connection point of the model.
    /// </summary>
    public class IdeaConnection
    {
        public IdeaConnection(string iomPath, string iomResultPath, string ideaConPath)
        {
            ConnectionFilePath = ideaConPath;
            using var client = NewClient();
            var project = FromIom(iomPath, iomResultPath, file => client.Project.CreateProjectFromIomFileAsync(file, null).GetAwaiter().GetResult());
            client.Project.SaveProjectAsync(project.ProjectId, ConnectionFilePath).GetAwaiter().GetResult();
        }

        /// <summary>Refers to the same project file.</summary>
        public IdeaConnection(IdeaConnection other)
        {
            ConnectionFilePath = other.ConnectionFilePath;
        }

        public string ConnectionFilePath { get; private set; }

        public List<ProjectItem> Materials { get; } = new List<ProjectItem>();

        public List<ProjectItem> CrossSections { get; } = new List<ProjectItem>();

        public List<ProjectItem> BoltAssemblies { get; } = new List<ProjectItem>();

        /// <summary>
        /// Updates the project from the IOM files (after deleting every connection's operations when resetOperations);
        /// the project is saved over its file, or with a suffix as a new file "name + suffix" beside it, which this connection then refers to.
        /// </summary>
        public void UpdateConnectionFromIOM(string iomPath, string iomResultPath, bool resetOperations, string saveAsSuffix)
        {
            using var client = NewClient();
            var project = client.Project.OpenProjectAsync(ConnectionFilePath).GetAwaiter().GetResult();
            if (resetOperations)
            {
                foreach (var connection in project.Connections)
                    client.Operation.DeleteOperationsAsync(project.ProjectId, connection.Id).GetAwaiter().GetResult();
            }
            FromIom(iomPath, iomResultPath, file => client.Project.UpdateProjectFromIomFileAsync(project.ProjectId, file).GetAwaiter().GetResult());
            if (!string.IsNullOrEmpty(saveAsSuffix))
            {
                ConnectionFilePath = Path.Combine(Path.GetDirectoryName(ConnectionFilePath),
                    Path.GetFileNameWithoutExtension(ConnectionFilePath) + saveAsSuffix + Path.GetExtension(ConnectionFilePath));
            }
            client.Project.SaveProjectAsync(project.ProjectId, ConnectionFilePath).GetAwaiter().GetResult();
        }

        /// <summary>Loads the project's materials, cross-sections and bolt assemblies into the three lists.</summary>
        public void GetLibraries()
        {
            using var client = NewClient();
            var project = client.Project.OpenProjectAsync(ConnectionFilePath).GetAwaiter().GetResult();
            Fill(Materials, client.Material.GetAllMaterialsAsync(project.ProjectId).GetAwaiter().GetResult());
            Fill(CrossSections, client.Material.GetCrossSectionsAsync(project.ProjectId).GetAwaiter().GetResult());
            Fill(BoltAssemblies, client.Material.GetBoltAssembliesAsync(project.ProjectId).GetAwaiter().GetResult());
        }

        public override string ToString() => "Connection " + ConnectionFilePath;

        private static IConnectionApiClient NewClient() => new ConnectionApiClient(new Uri("http://localhost/"));

        private static void Fill(List<ProjectItem> items, List<object> elements)
        {
            items.Clear();
            items.AddRange(elements.Cast<OpenElementId>().Select(e => new ProjectItem { Id = e.Id, Name = e.ToString() }));
        }

        /// <summary>
        /// Hands the engine the model and results as one IOM container file, named like the model file
        /// (the project takes its name), in a temporary folder removed afterwards.
        /// </summary>
        private static T FromIom<T>(string iomPath, string iomResultPath, Func<string, T> call)
        {
            var container = new OpenModelContainer
            {
                OpenModel = OpenModel.LoadFromXmlFile(iomPath),
                OpenModelResult = string.IsNullOrEmpty(iomResultPath) ? null : OpenModelResult.LoadFromXmlFile(iomResultPath),
            };
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string file = Path.Combine(folder, Path.GetFileName(iomPath));
                container.SaveToXmlFile(file);
                return call(file);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
