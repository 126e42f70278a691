/*
 * Fetches every material of a project through the connection API and splits it into steel,
 * concrete, welding and bolt grade lists, optionally narrowed by id. GetData fills the project and
 * the four id lists from the component inputs. ExecuteApiCall then loads all materials and hands
 * them to FilterMaterials, which replaces the four result lists. SetData writes the project and
 * those lists back out. ExecuteApiCall depends on the project that GetData stored. SetData emits
 * whatever the last filtering produced, or empty lists if no filtering has run.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Material;
using PrideZa.ConnectionApi;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection
{
    public class GetMaterialsWorker : ApiCallWorker<IConnectionApiClient>
    {
        /// <summary>
        /// Static, so every worker instance writes to the same named logger.
        /// </summary>
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.GetMaterialsWorker");
        private GH_ConProject project;
        private List<int> steelIds = new List<int>();
        private List<int> concreteIds = new List<int>();
        private List<int> weldingIds = new List<int>();
        private List<int> boltGradeIds = new List<int>();
        private List<GH_IdeaMaterial> steelMaterials = new List<GH_IdeaMaterial>();
        private List<GH_IdeaMaterial> concreteMaterials = new List<GH_IdeaMaterial>();
        private List<GH_IdeaMaterial> weldingMaterials = new List<GH_IdeaMaterial>();
        private List<GH_IdeaMaterial> boltGradeMaterials = new List<GH_IdeaMaterial>();

        public GetMaterialsWorker(GH_Component component) : base(component)
        {
        }

        /// <summary>
        /// The new worker starts with empty id and result lists. Only the parent component is
        /// carried over, so no earlier inputs or results leak into it.
        /// </summary>
        public override BaseWorker Duplicate() => new GetMaterialsWorker(Parent);

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref project);
            DA.GetDataList(1, steelIds);
            DA.GetDataList(2, concreteIds);
            DA.GetDataList(3, weldingIds);
            DA.GetDataList(4, boltGradeIds);

            logger.LogTrace($"GetMaterialsWorker: Retrieved project '{project?.ProjectId}' and filter IDs from input. Steel: [{string.Join(", ", steelIds)}], Concrete: [{string.Join(", ", concreteIds)}], Welding: [{string.Join(", ", weldingIds)}], BoltGrade: [{string.Join(", ", boltGradeIds)}]");
        }

        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, project);
            DA.SetDataList(1, steelMaterials);
            DA.SetDataList(2, concreteMaterials);
            DA.SetDataList(3, weldingMaterials);
            DA.SetDataList(4, boltGradeMaterials);

            logger.LogTrace($"GetMaterialsWorker: Set materials to output - Steel: {steelMaterials.Count}, Concrete: {concreteMaterials.Count}, Welding: {weldingMaterials.Count}, BoltGrade: {boltGradeMaterials.Count}");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            logger.LogDebug($"GetMaterialsWorker: Fetching all materials from project '{project?.ProjectId}'");

            // The response is converted element by element to the base Material type so
            // FilterMaterialByIds can later sort the items by their runtime subtype.
            var materials = await client.Material.GetAllMaterialsAsync(project.ProjectId);
            var materialList = materials.ConvertAll(material => (Material)material);

            logger.LogDebug($"GetMaterialsWorker: Fetched {materialList.Count} total materials from project '{project?.ProjectId}'");
            
            // Runs after the awaited fetch and overwrites all four result fields that SetData
            // later emits.
            FilterMaterials(materialList);
        }

        private void FilterMaterials(List<Material> allMaterials)
        {
            logger.LogDebug($"GetMaterialsWorker: Starting material filtering for project '{project?.ProjectId}'");

            // Filter Steel materials
            steelMaterials = FilterMaterialByIds<MatSteel>(allMaterials, steelIds, MaterialType.MsSteel);
            logger.LogDebug($"GetMaterialsWorker: Filtered {steelMaterials.Count} steel materials");

            // Filter Concrete materials
            concreteMaterials = FilterMaterialByIds<MatConcrete>(allMaterials, concreteIds, MaterialType.MsConcrete);
            logger.LogDebug($"GetMaterialsWorker: Filtered {concreteMaterials.Count} concrete materials");

            // Filter Welding materials
            weldingMaterials = FilterMaterialByIds<MatWelding>(allMaterials, weldingIds, MaterialType.MsWelding);
            logger.LogDebug($"GetMaterialsWorker: Filtered {weldingMaterials.Count} welding materials");

            // Filter Bolt Grade materials
            boltGradeMaterials = FilterMaterialByIds<MaterialBoltGrade>(allMaterials, boltGradeIds, MaterialType.MsBolt);
            logger.LogDebug($"GetMaterialsWorker: Filtered {boltGradeMaterials.Count} bolt grade materials");
        }

        /// <summary>
        /// Keeps the items whose runtime type is T, which through OfType also includes subclasses
        /// of T. If ids is non-empty, it also drops any material whose Id is not in the list.
        /// Example: steel materials with ids 1, 3 and 5 and a filter of [3, 7] give only id 3. The
        /// unknown id 7 is silently ignored, and a repeated id yields no duplicate because the loop
        /// runs over materials. The materialType tag is taken from the caller, not from T, so each
        /// call must pair the two correctly.
        /// </summary>
        private List<GH_IdeaMaterial> FilterMaterialByIds<T>(List<Material> allMaterials, List<int> ids, MaterialType materialType) 
            where T : Material
        {
            var availableMaterials = allMaterials.OfType<T>().ToList();
            
            // With no ids, the unfiltered list of type T is returned as is, so no filtering
            // happens for that category.
            var resultMaterials = ids.Count > 0 ? 
                availableMaterials.Where(material => ids.Contains(material.Id)).ToList() : 
                availableMaterials;

            logger.LogTrace($"GetMaterialsWorker: For {materialType}, found {availableMaterials.Count()} available, returning {resultMaterials.Count()} after filtering");

            // Each material is wrapped together with its category tag so downstream components
            // receive Grasshopper goo rather than raw API objects.
            return resultMaterials.Select(material => new GH_IdeaMaterial(new RhinoMaterial(material, materialType))).ToList();
        }
    }
}
