/*
 * Defines a Grasshopper component that writes a connection's IFC export to a file and outputs the
 * connection and the path used. The constructor binds a SaveIFCWorker, which fills in a default
 * path when none is given.
 */
using Grasshopper.Kernel;
using VeltaLio.Components.ApiCommon;
using VeltaLio.Properties;

namespace VeltaLio.Components.Connection.ExportController;

public class SaveIFC : AsyncComponent
{
    public SaveIFC()
        : base("Save IFC", "SIFC", "Export and Save Connection to IFC", "IDEA StatiCa", " Connection")
    {
        BaseWorker = new SaveIFCWorker(this);
    }

    public override GH_Exposure Exposure => GH_Exposure.senary;

    protected override System.Drawing.Bitmap Icon => Resources.document_ifc_save;

    public override Guid ComponentGuid => new Guid("{60906015-9323-446e-91a9-fc704a261be6}");

    protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
        pManager.AddTextParameter("Filepath", "P", "[OPTIONAL] Filepath where IFC will be saved. Will automatically be saved to the folder if none is provided", GH_ParamAccess.item);
        // Marks the Filepath input optional so the component runs with only a connection; the
        // worker then replaces the empty path with a file in the Grasshopper document's folder.
        pManager[1].Optional = true;
    }

    protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
        pManager.AddTextParameter("Filepath", "P", "Filepath where IFC string was saved", GH_ParamAccess.item);
    }
}
