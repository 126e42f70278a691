/*
 * Reads a project's bolt assemblies and pairs each with its bolt grade material. ExecuteApiCall
 * fetches all assemblies and all bolt grade materials for the project stored by GetData, then
 * matches each assembly to a grade by ID. It optionally keeps only the IDs given in the second
 * input and wraps the result for SetData to output alongside the project.
 */
using Grasshopper.Kernel;
using PrideZa.ConnectionApi;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using IdeaRS.OpenModel.Material;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;

namespace VeltaLio.Components.Connection.MaterialController;

public class GetBoltAssembliesWorker : ApiCallWorker<IConnectionApiClient>
{
    public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.GetBoltAssembliesWorker");

    private GH_ConProject project;
    /// <summary>
    /// An empty list means no filter: every assembly of the project is returned.
    /// </summary>
    private List<int> boltAssemblyIds = new List<int>();
    private List<GH_IdeaBoltAssembly> boltAssemblies = new List<GH_IdeaBoltAssembly>();

    public GetBoltAssembliesWorker(GH_Component component) : base(component)
    {
    }

    public override BaseWorker Duplicate() => new GetBoltAssembliesWorker(Parent);

    public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
    {
        DA.GetData(0, ref project);
        DA.GetDataList(1, boltAssemblyIds);

        logger.LogTrace($"{nameof(GetBoltAssembliesWorker)}: Retrieved project '{project?.ProjectId}' and {boltAssemblyIds.Count} bolt assembly IDs from input. Ids are: {string.Join(", ", boltAssemblyIds)}");
    }

    public override void SetData(IGH_DataAccess DA)
    {
        DA.SetData(0, project);
        DA.SetDataList(1, boltAssemblies);

        logger.LogTrace($"{nameof(GetBoltAssembliesWorker)}: Set {boltAssemblies.Count} bolt assemblies to output.");
    }

    public override async Task ExecuteApiCall(IConnectionApiClient client)
    {
        List<BoltAssembly> boltAssemblies = (await client.Material.GetBoltAssembliesAsync(project.ProjectId)).ConvertAll(boltAssembly => (BoltAssembly)boltAssembly);
        logger.LogDebug($"{nameof(GetBoltAssembliesWorker)}: Fetched {boltAssemblies.Count} bolt assemblies from project '{project?.ProjectId}'.");

        List<MaterialBoltGrade> boltGrades = (await client.Material.GetBoltGradeMaterialsAsync(project.ProjectId)).ConvertAll(bgo => (MaterialBoltGrade)bgo);
        logger.LogDebug($"{nameof(GetBoltAssembliesWorker)}: Fetched {boltGrades.Count} bolt grades from project '{project?.ProjectId}'.");

        // Each assembly's grade is found by a linear search over the fetched grade list, so both
        // lists must be fetched before this step.
        List<RhinoBoltAssembly> rhinoBoltAssemblies = boltAssemblies.Select(ba => new RhinoBoltAssembly(ba, GetBoltGradeForAssembly(ba, boltGrades))).ToList();

        // With IDs 3 and 7 requested and assemblies 1, 3 and 5 fetched, only assembly 3 remains.
        // Requested IDs with no match are dropped without error, and a duplicated ID does not
        // duplicate the output.
        if (boltAssemblyIds.Count > 0)
        {
            logger.LogDebug($"{nameof(GetBoltAssembliesWorker)}: Filtering bolt assemblies based on provided IDs ({string.Join(", ", boltAssemblyIds)}).");
            rhinoBoltAssemblies = rhinoBoltAssemblies.Where(ba => boltAssemblyIds.Contains(ba.Id)).ToList();
            logger.LogDebug($"{nameof(GetBoltAssembliesWorker)}: {rhinoBoltAssemblies.Count} bolt assemblies remain after filtering.");
        }

        // Assigns the field explicitly, because the local list declared at the top of this method
        // has the same name and shadows it.
        this.boltAssemblies = rhinoBoltAssemblies.Select(ba => new GH_IdeaBoltAssembly(ba)).ToList();
    }

    private RhinoMaterial? GetBoltGradeForAssembly(BoltAssembly boltAssembly, List<MaterialBoltGrade> boltGrades)
    {
        // Takes the first grade whose ID equals the assembly's grade ID; when none matches, the
        // assembly is built with a null material instead of failing.
        var boltGrade = boltGrades.FirstOrDefault(bg => bg.Id == boltAssembly.BoltGrade.Id);
        if (boltGrade == null)
            return null;

        return new RhinoMaterial(boltGrade, MaterialType.BoltGrade);
    }
}
