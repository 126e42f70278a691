/*
 * Defines a Grasshopper component that takes one connection and outputs that connection together
 * with its IFC export as a text string. The constructor binds an ExportIFCWorker, which reads the
 * input, makes the remote export call and writes the outputs.
 */
using Grasshopper.Kernel;
using VeltaLio.Components.ApiCommon;
using VeltaLio.Properties;

namespace VeltaLio.Components.Connection.ExportController;

public class ExportIFC : AsyncComponent
{
    public ExportIFC()
        : base("Export IFC", "EIFC", "Export Connection to IFC string", "IDEA StatiCa", " Connection")
    {
        BaseWorker = new ExportIFCWorker(this);
    }

    public override GH_Exposure Exposure => GH_Exposure.senary;

    protected override System.Drawing.Bitmap Icon => Resources.document_ifc_export;

    /// <summary>
    /// Grasshopper matches saved definitions to this component by this GUID, so the value must not
    /// change.
    /// </summary>
    public override Guid ComponentGuid => new Guid("7412F0F8-93F5-4F1A-9C7C-54C66348A360");

    protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
    }

    protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
        pManager.AddTextParameter("IFC", "IFC", "IFC string", GH_ParamAccess.item);
    }
}
