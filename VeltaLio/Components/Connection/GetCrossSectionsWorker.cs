/*
 * Fetches all cross sections and all materials of a project through the connection API client,
 * pairs each cross section with its material by Id, and outputs them as Grasshopper goo,
 * optionally narrowed to a list of ids. GetData fills the project and id fields from the component
 * inputs. ExecuteApiCall makes the two awaited fetches and builds the crossSections list. SetData
 * writes the project and that list back out. Cross sections whose material Id matches no fetched
 * steel, concrete, weld or bolt grade material are dropped before the id filter runs.
 */
using Api = PrideZa.Api;
using VeltaLio.Components.ApiCommon;
using GH = Grasshopper;
using Grasshopper.Kernel.Types;
using VeltaLio.GHGoo;
using PrideZa.Api.Connection.Model;
using ConnectionApi = PrideZa.ConnectionApi;
using Grasshopper.Kernel;
using PrideZa.ConnectionApi;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Material;
using PrideZa.Plugin;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;
using PrideZa.IOM2Rhino.RhinoObjects;
using IdeaRS.OpenModel;
using PrideZa.PluginLogger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

#nullable enable

namespace VeltaLio.Components.Connection
{
    public class GetCrossSectionsWorker : ApiCallWorker<ConnectionApi.IConnectionApiClient>
    {
        public static readonly PrideZa.Plugin.IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.GetCrossSectionsWorker");
        public GetCrossSectionsWorker(GH.Kernel.GH_Component component) : base(component)
        {
        }

        private GH_ConProject? project;
        private List<int> csIds = new();
        /// <summary>
        /// Starts empty and is replaced, not appended to, by ExecuteApiCall; SetData outputs
        /// whatever it holds at that moment.
        /// </summary>
        private List<GH_IdeaCrossSection> crossSections = new();
        /// <summary>
        /// The new worker starts with freshly initialised project, id and cross-section fields, so
        /// no results carry over from the worker it was duplicated from.
        /// </summary>
        public override BaseWorker Duplicate()
        {
            return new GetCrossSectionsWorker(Parent);
        }

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            // Input 0 is the project goo; SetData passes it through unchanged to output 0.
            DA.GetData(0, ref project);

            // Ids from input 1 are added to csIds; an empty list later means no id filtering.
            DA.GetDataList(1, this.csIds);

            logger.LogTrace($"GetCrossSectionsWorker: Retrieved project '{project?.ProjectId}' and {csIds.Count} cross section IDs from input. Ids: [{string.Join(", ", csIds)}]");
        }

        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, project);
            DA.SetDataList(1, crossSections);
            logger.LogTrace($"GetCrossSectionsWorker: Set {crossSections.Count} cross sections to output");
        }


        public override async Task ExecuteApiCall(ConnectionApi.IConnectionApiClient client)
        {
            logger.LogDebug($"GetCrossSectionsWorker: Fetching cross sections from project '{project?.ProjectId}'");

            var crossSectionsGeneric = await client.Material.GetCrossSectionsAsync(project.ProjectId);
            // Each fetched item is cast to CrossSectionParameter, the type that
            // GetMaterialForCrossSection and the Rhino wrapper take.
            var crossSectionsParametric = crossSectionsGeneric.ConvertAll(x => (CrossSectionParameter)x);
            logger.LogDebug($"GetCrossSectionsWorker: Fetched {crossSectionsParametric.Count} cross sections from project '{project?.ProjectId}'");

            logger.LogDebug($"GetCrossSectionsWorker: Fetching materials for cross sections from project '{project?.ProjectId}'");
            var materialsGeneric = await client.Material.GetAllMaterialsAsync(project.ProjectId);
            // The materials are put into a list once, so every cross section searches the same
            // list in the same order.
            var materials = materialsGeneric.ToList();
            logger.LogDebug($"GetCrossSectionsWorker: Fetched {materials.Count} materials for cross section mapping");

            // Pair parameters with materials and filter valid ones
            crossSections = crossSectionsParametric
                .Select(cs => new RhinoCrossSectionParameteric(
                    GetMaterialForCrossSection(cs, materials),
                    new RhinoCrossSectionShapeByName(cs),
                    cs.Name,
                    false, false, false) { Id = cs.Id })
                .Where(cs => cs.Material != null)
                .Select(cs => new GH_IdeaCrossSection(cs))
                .ToList();

            // By now a cross section has been dropped if GetMaterialForCrossSection returned null
            // for it. Id was copied from the parameter so the id filter below can match it.
            logger.LogDebug($"GetCrossSectionsWorker: Created {crossSections.Count} cross sections with valid materials");

            // Filter by IDs if provided
            if (csIds.Count > 0)
            {
                logger.LogDebug($"GetCrossSectionsWorker: Filtering cross sections based on provided IDs ({string.Join(", ", csIds)})");
                // Only cross sections whose Id appears in csIds remain, in fetch order, and ids
                // with no match are ignored. Example: csIds [3, 5] with cross sections Id 1, 3 and
                // 4 leaves just Id 3.
                crossSections = crossSections.Where(cs => csIds.Contains(cs.Id)).ToList();
                logger.LogDebug($"GetCrossSectionsWorker: {crossSections.Count} cross sections remain after filtering");
            }
        }

        /// <summary>
        /// Pairs a material with a cross-section by comparing the cross-section's material Id with
        /// the material Id; the first match in list order wins, and the material type sets the
        /// MaterialType.
        /// </summary>
        private RhinoMaterial? GetMaterialForCrossSection(CrossSectionParameter crossSection, List<object> materials)
        {
            // Find corresponding material for the cross section
            foreach (var material in materials)
            {
                // A case matches only when both the runtime type and the Id agree. Objects of
                // other types, and matching types with a different Id, fall through to the next
                // material.
                switch (material)
                {
                    case MatSteel steel when crossSection.Material.Id == steel.Id:
                        return new RhinoMaterial(steel, MaterialType.Steel);

                    case MatConcrete concrete when crossSection.Material.Id == concrete.Id:
                        return new RhinoMaterial(concrete, MaterialType.Concrete);

                    case MatWelding weld when crossSection.Material.Id == weld.Id:
                        return new RhinoMaterial(weld, MaterialType.Weld);

                    case MaterialBoltGrade bolt when crossSection.Material.Id == bolt.Id:
                        return new RhinoMaterial(bolt, MaterialType.Bolt);
                }
            }

            // Returning null makes the caller's Where drop this cross section from the output.
            logger.LogTrace($"GetCrossSectionsWorker: No material found for cross section ID {crossSection.Id}");
            return null;
        }
    }
}
#nullable disable
