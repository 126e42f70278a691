/*
 * Adds bolt assemblies to a project by name. GetData stores the project and the input list, and
 * ExecuteApiCall sends one add request per assembly in input order, using only its Name. SetData
 * outputs the project together with that same list.
 */
using Grasshopper.Kernel;
using PrideZa.ConnectionApi;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;

namespace VeltaLio.Components.Connection.MaterialController;

public class UpdateBoltAssembliesWorker : ApiCallWorker<IConnectionApiClient>
{
    public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.UpdateBoltAssembliesWorker");

    private GH_ConProject project;
    private List<GH_IdeaBoltAssembly> boltAssemblies = new List<GH_IdeaBoltAssembly>();
    /// <summary>
    /// Holds the list to emit, and it is set only after every add call returns, so if one call
    /// throws the field keeps its earlier value.
    /// </summary>
    private List<GH_IdeaBoltAssembly> outputBoltAssemblies = new List<GH_IdeaBoltAssembly>();

    public UpdateBoltAssembliesWorker(GH_Component component) : base(component)
    {
    }

    public override BaseWorker Duplicate() => new UpdateBoltAssembliesWorker(Parent);

    public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
    {
        DA.GetData(0, ref project);
        DA.GetDataList(1, boltAssemblies);

        logger.LogTrace($"{nameof(UpdateBoltAssembliesWorker)}: Retrieved project '{project?.ProjectId}' and {boltAssemblies.Count} bolt assemblies from input");

        if (boltAssemblies.Count > 0)
        {
            var assemblyNames = boltAssemblies.Select(ba => ba.Value.Name);
            logger.LogTrace($"{nameof(UpdateBoltAssembliesWorker)}: Bolt assembly names: [{string.Join(", ", assemblyNames)}]");
        }
    }

    public override void SetData(IGH_DataAccess DA)
    {
        DA.SetData(0, project);
        DA.SetDataList(1, outputBoltAssemblies);

        logger.LogTrace($"{nameof(UpdateBoltAssembliesWorker)}: Set {outputBoltAssemblies.Count} updated bolt assemblies to output");
    }

    public override async Task ExecuteApiCall(IConnectionApiClient client)
    {
        // An empty input makes no API call at all and outputs the empty list.
        if (boltAssemblies.Count == 0)
        {
            logger.LogInformation($"{nameof(UpdateBoltAssembliesWorker)}: No bolt assemblies provided for project '{project?.ProjectId}'. Nothing to update");
            outputBoltAssemblies = boltAssemblies;
            return;
        }

        logger.LogInformation($"{nameof(UpdateBoltAssembliesWorker)}: Starting update of {boltAssemblies.Count} bolt assemblies for project '{project?.ProjectId}'");

        // Each call is awaited before the next starts, so assemblies are added in input order; if
        // one throws, the assemblies after it are not sent.
        foreach (var boltAssembly in boltAssemblies)
        {
            logger.LogDebug($"{nameof(UpdateBoltAssembliesWorker)}: Adding bolt assembly '{boltAssembly.Value.Name}' to project '{project?.ProjectId}'");
            
            // Only the name is sent, wrapped in a ConMprlElement, with a fixed 0 as the third
            // argument; no other property of the assembly is passed.
            await client.Material.AddBoltAssemblyAsync(project.ProjectId, new PrideZa.Api.Connection.Model.Material.ConMprlElement { MprlName = boltAssembly.Value.Name }, 0);
            
            logger.LogDebug($"{nameof(UpdateBoltAssembliesWorker)}: Successfully added bolt assembly '{boltAssembly.Value.Name}'");
        }

        // Outputs the very list instance read from the input, not objects returned by the client.
        outputBoltAssemblies = boltAssemblies;
        logger.LogInformation($"{nameof(UpdateBoltAssembliesWorker)}: Successfully updated all {boltAssemblies.Count} bolt assemblies for project '{project?.ProjectId}'");
    }
}
