/*
 * Defines a Grasshopper component that exports a connection as an IOM model and its results. The
 * constructor binds an ExportIOMWorker, and the three outputs pass the connection through and
 * expose the model and result objects that the worker builds.
 */
using Grasshopper.Kernel;
using VeltaLio.Components.ApiCommon;
using VeltaLio.Properties;

namespace VeltaLio.Components.Connection.ExportController;

public class ExportIOM : AsyncComponent
{
    public ExportIOM()
        : base("Export IOM", "EIOM", "Export Connection to IOM", "IDEA StatiCa", " Connection")
    {
        BaseWorker = new ExportIOMWorker(this);
    }

    public override GH_Exposure Exposure => GH_Exposure.senary;

    protected override System.Drawing.Bitmap Icon => Resources.document_iom_export;

    public override Guid ComponentGuid => new Guid("093CE23D-4550-45F1-B484-FA3C092EEA38");

    protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
    }

    /// <summary>
    /// Output order matters: the worker writes the connection, the model and the result to indices
    /// 0, 1 and 2.
    /// </summary>
    protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Connection", "C", "Connection from the open project", GH_ParamAccess.item);
        pManager.AddGenericParameter("Open Model", "M", "Exported IOM Model", GH_ParamAccess.item);
        pManager.AddGenericParameter("Open Model Result", "R", "Exported IOM Model Results (if it exists).", GH_ParamAccess.item);
    }
}
