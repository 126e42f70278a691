/*
 * Saves one connection's IFC export to disk. GetData stores the connection and an optional path,
 * and ExecuteApiCall resolves the final path and asks the client to write the file there. SetData
 * outputs the connection together with the path actually used, so a defaulted path becomes visible
 * downstream.
 */
using Grasshopper.Kernel;
using PrideZa.ConnectionApi;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Tools;
using PrideZa.Grasshopper;

namespace VeltaLio.Components.Connection.ExportController;

public class SaveIFCWorker : ApiCallWorker<IConnectionApiClient>
{
    public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.SaveIFCWorker");
    
    private GH_ConConnection connection;
    /// <summary>
    /// Starts empty, so an unconnected optional input leads to the default path in ExecuteApiCall.
    /// </summary>
    private string path = string.Empty;

    public SaveIFCWorker(GH_Component component) : base(component)
    {
    }

    public override BaseWorker Duplicate() => new SaveIFCWorker(Parent);

    public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
    {
        DA.GetData(0, ref connection);
        DA.GetData(1, ref path);
        
        logger.LogTrace($"{nameof(SaveIFCWorker)}: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) and filepath '{path}' from input.");
    }

    public override void SetData(IGH_DataAccess DA)
    {
        DA.SetData(0, connection);
        DA.SetData(1, path);
        
        logger.LogTrace($"{nameof(SaveIFCWorker)}: Set connection '{connection?.Name}' (ID: {connection?.Id}) and saved IFC to filepath '{path}'.");
    }

    public override async Task ExecuteApiCall(IConnectionApiClient client)
    {
        if (string.IsNullOrEmpty(path))
        {
            logger.LogDebug($"No filepath provided. Using default Grasshopper file directory.");
            
            var directory = Tools.GetGhFileDirectory(Parent);
            logger.LogDebug($"Default Grasshopper directory resolved to: {directory}");
            
            // Builds the file name from the connection name, two empty middle arguments and the
            // .ifc extension, then places it in the folder resolved for the parent component.
            path = Path.Combine(directory, GooParameterHelpers.ConstructProjectFileName(connection.Name, "", "", ".ifc"));
            logger.LogDebug($"Constructed default filepath: {path}");
        }
        
        // This check runs after the default is filled in, so it covers both user-supplied and
        // generated paths. The test ignores case: out/joint.IFC passes, while out/joint.txt throws
        // before any export call is made.
        if (!path.EndsWith(".ifc", StringComparison.OrdinalIgnoreCase))
        {
            logger.LogInformation($"The provided filepath does not end with .ifc extension. Throwing ArgumentException.");
            throw new ArgumentException($"The provided filepath must end with .ifc extension. Please provide a valid filepath that ends with pattern FILENAME.ifc");
        }
        
        await client.Export.ExportIfcFileAsync(connection.ConProjectId, connection.Value.Id, path);
    }
}
