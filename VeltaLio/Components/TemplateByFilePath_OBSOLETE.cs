/*
 * Reads a connection template file from a path and outputs its text as a template object that can
 * be assigned to a joint. A path that does not exist or lacks the ".contemp" extension raises an
 * error and clears the output. The component is hidden from the toolbar.
 */
using IdeaRS.OpenModel;
using PrideZa.Api.Connection.Model;
using PrideZa.ConnectionApi;
using PrideZa.PluginLogger;
using VeltaLio.GHGoo;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Newtonsoft.Json;
using System;
using System.IO;
using PrideZa.Plugin;
using VeltaLio.Properties;

namespace VeltaLio.Components;

public class TemplateByFilePath_OBSOLETE : GH_Component
{
    /// <summary>
    /// Static, so every instance of the component writes through one logger.
    /// </summary>
    public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.TemplateByFilePath");
    public TemplateByFilePath_OBSOLETE()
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
        pManager.AddGenericParameter("Template", "T", "Template which can be assigned to a joint.", GH_ParamAccess.item);
    }

    /// <summary>
    /// Outputs a mapping request holding the file's template text; the wrapper shows the path.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
        string filepath = string.Empty;
        // The read result is ignored, so an empty input leaves the path empty, File.Exists then
        // returns false, and the error branch runs.
        DA.GetData(0, ref filepath);
        logger.LogTrace($"TemplateByFilePath: Retrieved filepath '{filepath}' from input.");
        // The extension check is case-sensitive, so a path ending in ".CONTEMP" is rejected.
        if (File.Exists(filepath) && filepath.EndsWith(".contemp"))
        {
            var json = File.ReadAllText(filepath);
            // The wrapper is built from the path first, and its Value.Template is filled with the
            // file text afterwards, so Value must already exist once construction finishes.
            var gHTemplate = new GH_ConTemplateMappingGetParam(filepath);
            gHTemplate.Value.Template = json;
            DA.SetData(0, gHTemplate);
        }
        else
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Template filepath does not exist or it's not valid format. Ensure currect filepath extension (.contemp)");
            // Setting null clears the output so downstream components do not keep a stale
            // template.
            DA.SetData(0, null);
        }
    }
    /// <summary>
    /// Hidden and obscure keep the component off the ribbon while saved definitions that use it
    /// still load.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.hidden | GH_Exposure.obscure;
    protected override System.Drawing.Bitmap Icon => Resources.connection_library_import;

    public override Guid ComponentGuid
    {
        // The id must stay fixed so that saved definitions still find this component.
        get { return new Guid("{89d4f56f-4e1f-4936-a4d4-246e206b20dd}"); }
    }
}
