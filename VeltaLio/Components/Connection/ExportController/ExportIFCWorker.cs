/*
 * Carries one connection from the component input through a remote IFC export and back out.
 * GetData stores the input in a field, and ExecuteApiCall uses that connection's project ID and ID
 * to fetch the IFC text into a second field. SetData then writes both fields to the outputs.
 */
using Grasshopper.Kernel;
using PrideZa.ConnectionApi;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;

namespace VeltaLio.Components.Connection.ExportController;

public class ExportIFCWorker : ApiCallWorker<IConnectionApiClient>
{
    public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.ExportIFCWorker");
    
    private GH_ConConnection connection;
    /// <summary>
    /// Starts empty, so if SetData runs before ExecuteApiCall has set this field, the output is an
    /// empty string rather than null.
    /// </summary>
    private string ifc = string.Empty;

    public ExportIFCWorker(GH_Component component) : base(component)
    {
    }

    /// <summary>
    /// Returns a fresh worker for the same component; the stored connection and IFC text are not
    /// carried over.
    /// </summary>
    public override BaseWorker Duplicate() => new ExportIFCWorker(Parent);

    public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
    {
        DA.GetData(0, ref connection);
        
        logger.LogTrace($"{nameof(ExportIFCWorker)}: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) from input.");
    }

    public override void SetData(IGH_DataAccess DA)
    {
        DA.SetData(0, connection);
        DA.SetData(1, ifc);
        
        logger.LogTrace($"{nameof(ExportIFCWorker)}: Set connection '{connection?.Name}' (ID: {connection?.Id}) and IFC string output.");
    }

    public override async Task ExecuteApiCall(IConnectionApiClient client)
    {
        string newIfcString = await client.Export.ExportIFCAsync(connection.ConProjectId, connection.Id);
        ifc = newIfcString;
        
        logger.LogInformation($"{nameof(ExportIFCWorker)}: Exported IFC for connection '{connection?.Name}' (ID: {connection?.Id}).");
    }
}
