/*
 * Exports one connection as IOM XML and turns it into Grasshopper values. ExecuteApiCall takes the
 * connection stored by GetData and fetches the XML for its project and ID. It deserializes the XML
 * into an OpenModelContainer and wraps the container's model and result in RhinoModel and
 * RhinoModelResult objects. SetData then emits the connection, the model and the result.
 */
using Grasshopper.Kernel;
using IdeaRS.OpenModel;
using PrideZa.ConnectionApi;
using PrideZa.IOM2Rhino;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;

namespace VeltaLio.Components.Connection.ExportController;

public class ExportIOMWorker : ApiCallWorker<IConnectionApiClient>
{
    public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.ExportIOMWorker");
    
    private GH_ConConnection connection;
    /// <summary>
    /// Nullable because the field stays null until ExecuteApiCall has deserialized a model; SetData
    /// writes whatever the field holds at that point.
    /// </summary>
    private GH_IdeaModel? ideaModel;
    private GH_IdeaModelResult? ideaResult;

    public ExportIOMWorker(GH_Component component) : base(component)
    {
    }

    public override BaseWorker Duplicate() => new ExportIOMWorker(Parent);

    public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
    {
        // If the input is empty, the field stays null; the logging uses ?. so it does not throw,
        // but ExecuteApiCall dereferences the connection directly.
        DA.GetData(0, ref connection);
        
        logger.LogTrace($"{nameof(ExportIOMWorker)}: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) from input.");
    }

    public override void SetData(IGH_DataAccess DA)
    {
        DA.SetData(0, connection);
        DA.SetData(1, ideaModel);
        DA.SetData(2, ideaResult);
        
        logger.LogTrace($"{nameof(ExportIOMWorker)}: Set output data for connection '{connection?.Name}' (ID: {connection?.Id}).");
    }

    public override async Task ExecuteApiCall(IConnectionApiClient client)
    {
        string iomXmlContent = await client.Export.ExportIomAsync(connection.ConProjectId, connection.Value.Id);
        logger.LogDebug($"{nameof(ExportIOMWorker)}: Retrieved IOM XML content for connection '{connection?.Name}' (ID: {connection?.Id}).");
        
        // The container holds both the model and its result, so this one export call feeds both
        // outputs.
        OpenModelContainer result = Tools.OpenModelContainerFromXml(iomXmlContent);
        logger.LogDebug($"{nameof(ExportIOMWorker)}: Deserialized IOM XML content into OpenModelContainer for connection '{connection?.Name}' (ID: {connection?.Id}).");
        
        ideaModel = new GH_IdeaModel(new RhinoModel(result.OpenModel));
        ideaResult = new GH_IdeaModelResult(new RhinoModelResult(result.OpenModelResult));
    }
}
