/*
 * Defines a Grasshopper component that takes an open project and a list of bolt assemblies and
 * sends them to the project. The constructor binds an UpdateBoltAssembliesWorker, and the outputs
 * pass the project through together with the list the worker returns.
 */
using Grasshopper.Kernel;
using PrideZa.ConnectionApi;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.Properties;

namespace VeltaLio.Components.Connection.MaterialController;

public class UpdateBoltAssemblies : AsyncComponent
{
    public UpdateBoltAssemblies() 
        : base("Update Bolt Assemblies", "UBA", "Update Bolt Assemblies in a Project", "IDEA StatiCa", " App Common")
    {
        BaseWorker = new UpdateBoltAssembliesWorker(this);
    }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override System.Drawing.Bitmap Icon => Resources.bolt_assemblies_update;

    public override Guid ComponentGuid => new Guid("5B565B84-C28B-413D-9655-D45E1621B612");

    protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);
        // List access hands the worker every assembly in a single run rather than one run per
        // item.
        pManager.AddGenericParameter("Bolt Assemblies", "BA", "Bolt Assemblies to update", GH_ParamAccess.list);
    }

    protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);
        pManager.AddGenericParameter("Bolt Assemblies", "BA", "Updated Bolt Assemblies", GH_ParamAccess.list);
    }
}
