/*
 * Pushes four lists of materials into a connection project. GetData reads the project and the
 * steel, concrete, welding and bolt grade lists, ExecuteApiCall adds each material by name with
 * one awaited call at a time, and SetData writes the project and four lists back out. Each
 * iteration gets a fresh worker from Duplicate, and the output lists stay empty until every call
 * has succeeded.
 */
using Grasshopper.Kernel;
using PrideZa.Api.Connection.Model.Material;
using PrideZa.ConnectionApi;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection
{
    /// <summary>
    /// Adds each input material to the project by name and passes the same materials through as
    /// output, in the order of GetMaterials' outputs.
    /// </summary>
    public class UpdateMaterialsWorker : ApiCallWorker<IConnectionApiClient>
    {
        /// <summary>
        /// One logger shared by every worker of this type.
        /// </summary>
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.UpdateMaterialsWorker");

        private GH_ConProject project;
        /// <summary>
        /// Read from inputs 1 to 4 in the kind order steel, concrete, welding, bolt grade, which is
        /// also the order of outputs 1 to 4.
        /// </summary>
        private List<GH_IdeaMaterial> steelMaterials = new List<GH_IdeaMaterial>();
        private List<GH_IdeaMaterial> concreteMaterials = new List<GH_IdeaMaterial>();
        private List<GH_IdeaMaterial> weldingMaterials = new List<GH_IdeaMaterial>();
        private List<GH_IdeaMaterial> boltGradeMaterials = new List<GH_IdeaMaterial>();
        /// <summary>
        /// These are replaced only at the end of ExecuteApiCall, so a failed call leaves SetData
        /// writing four empty lists beside the error.
        /// </summary>
        private List<GH_IdeaMaterial> outputSteelMaterials = new List<GH_IdeaMaterial>();
        private List<GH_IdeaMaterial> outputConcreteMaterials = new List<GH_IdeaMaterial>();
        private List<GH_IdeaMaterial> outputWeldingMaterials = new List<GH_IdeaMaterial>();
        private List<GH_IdeaMaterial> outputBoltGradeMaterials = new List<GH_IdeaMaterial>();

        public UpdateMaterialsWorker(GH_Component component) : base(component)
        {
        }

        /// <summary>
        /// Only the component is passed on; the copy starts with no inputs and GetData fills them
        /// for its own iteration.
        /// </summary>
        public override BaseWorker Duplicate() => new UpdateMaterialsWorker(Parent);

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            // Input indexes must follow the component's registered input order, and SetData uses
            // the same numbering for outputs.
            DA.GetData(0, ref project);
            DA.GetDataList(1, steelMaterials);
            DA.GetDataList(2, concreteMaterials);
            DA.GetDataList(3, weldingMaterials);
            DA.GetDataList(4, boltGradeMaterials);

            logger.LogTrace($"UpdateMaterialsWorker: Retrieved project '{project?.ProjectId}' and materials from input - Steel: {steelMaterials.Count}, Concrete: {concreteMaterials.Count}, Welding: {weldingMaterials.Count}, BoltGrade: {boltGradeMaterials.Count}");
        }

        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, project);
            DA.SetDataList(1, outputSteelMaterials);
            DA.SetDataList(2, outputConcreteMaterials);
            DA.SetDataList(3, outputWeldingMaterials);
            DA.SetDataList(4, outputBoltGradeMaterials);

            logger.LogTrace($"UpdateMaterialsWorker: Set materials to output - Steel: {outputSteelMaterials.Count}, Concrete: {outputConcreteMaterials.Count}, Welding: {outputWeldingMaterials.Count}, BoltGrade: {outputBoltGradeMaterials.Count}");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            logger.LogInformation($"UpdateMaterialsWorker: Starting update of materials for project '{project?.ProjectId}'");

            // Only the name is sent, so other properties of the material are not transferred.
            foreach (var material in steelMaterials)
                await client.Material.AddMaterialSteelAsync(project.ProjectId, new ConMprlElement { MprlName = material.Value.Name });
            // Calls run one after another in the order steel, concrete, welding, bolt grade. If
            // one throws, the materials sent before it stay in the project and the rest are not
            // sent.
            foreach (var material in concreteMaterials)
                await client.Material.AddMaterialConcreteAsync(project.ProjectId, new ConMprlElement { MprlName = material.Value.Name });
            foreach (var material in weldingMaterials)
                await client.Material.AddMaterialWeldAsync(project.ProjectId, new ConMprlElement { MprlName = material.Value.Name });
            // project.ProjectId is read only inside the loops, so a null project throws on the
            // first material, while with all four lists empty no call is made.
            foreach (var material in boltGradeMaterials)
                await client.Material.AddMaterialBoltGradeAsync(project.ProjectId, new ConMprlElement { MprlName = material.Value.Name });

            // The output is the input lists themselves, not materials read back from the project.
            outputSteelMaterials = steelMaterials;
            outputConcreteMaterials = concreteMaterials;
            outputWeldingMaterials = weldingMaterials;
            outputBoltGradeMaterials = boltGradeMaterials;
            logger.LogInformation($"UpdateMaterialsWorker: Successfully updated materials for project '{project?.ProjectId}'");
        }
    }
}
