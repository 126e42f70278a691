/*
 * Grasshopper component that imports an IDEA connection template from a .contemp file. It reads
 * the whole file as text, stores it unparsed in ConTemplateApplyParam.ConnectionTemplate and
 * outputs it wrapped in GH_ConTemplateApplyParam. A path that does not exist or has another
 * extension produces an error and a null output.
 */
using IdeaRS.OpenModel;
using PrideZa.Api.Connection.Model;
using PrideZa.ConnectionApi;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.Properties;
using System;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Newtonsoft.Json;

namespace VeltaLio.Components;

public class TemplateByFilePath : GH_Component
{
    public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.TemplateByFilePath");
    public TemplateByFilePath()
      : base("Import Template File","Impttemp",
          "Import an IDEA Template by Filepath (.contemp)", "IDEA StatiCa", " Connection")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddTextParameter("Filepath", "F", "Filepath of Connection template file to import (.contemp)", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Applicable Template", "T", "Template which can be applied without mapping.", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        string filepath = string.Empty;
        // The return value is ignored, so an unconnected input leaves the empty string, which
        // fails the existence check below.
        DA.GetData(0, ref filepath);
        logger.LogTrace($"TemplateByFilePath: Retrieved filepath '{filepath}' from input.");
        // EndsWith with one string argument is case-sensitive, so for example a path ending
        // ".CONTEMP" is rejected.
        if (File.Exists(filepath) && filepath.EndsWith(".contemp"))
        {
            // The file text is used as-is, with no JSON parsing or validation at this point.
            var json = File.ReadAllText(filepath);
            var template = new PrideZa.Api.Connection.Model.ConTemplateApplyParam() { ConnectionTemplate = json };
            var gHTemplate = new PrideZa.IOM2Rhino.GHGoo.ConnectionModels.GH_ConTemplateApplyParam(template);
            DA.SetData(0, gHTemplate);
        }
        else
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Template filepath does not exist or it's not valid format. Ensure currect filepath extension (.contemp)");
            // The output is explicitly set to null, so downstream components receive a null item
            // rather than no data.
            DA.SetData(0, null);
        }
    }

    /// <summary>
    /// Quarternary exposure places the component in the fourth toolbar group of its panel.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.quarternary;

    protected override System.Drawing.Bitmap Icon => Resources.connection_library_import;

    public override Guid ComponentGuid
    {
        get { return new Guid("BE2D4443-826C-43F7-A3BB-11160ED579D3"); }
    }
}
