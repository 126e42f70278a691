/*
 * Grasshopper component that pairs a connection template with an optional set of template
 * conversions and outputs them as a ConTemplateApplyParam. The template string comes from the
 * Value of the first input's goo, and the conversions object becomes the Mapping. Each solve
 * writes a trace log entry, and the component is hidden from the toolbar.
 */
using IdeaRS.OpenModel;
using PrideZa.Api.Connection.Model;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using Grasshopper.Kernel;
using System;

namespace VeltaLio.Components;

public class TemplateAssign_OBSOLETE : GH_Component
{
    /// <summary>
    /// The shared static logger is created once for all instances under a fixed category name.
    /// </summary>
    public static readonly IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.TemplateAssign");
    public TemplateAssign_OBSOLETE()
      : base("Template Assign",
          "TempAssign", "A template which can be used in applying to a connection in Apply Template component",
          "IDEA StatiCa", " Connection")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Template", "T", "Connection template", GH_ParamAccess.item);
        pManager.AddGenericParameter("Template Mapping", "M", "Mapping of the template libraries to the connection from Get Template Mapping component", GH_ParamAccess.item);
        // The mapping input is optional, so conversions can stay null and the output's Mapping is
        // then null.
        pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Assignable Template", "AT", "Template which can be used in applying to a connection in Apply Template component", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        GH_ConTemplateMappingGetParam gH_ConTemplateMappingGet = null;
        TemplateConversions conversions = null;
        // Return values are ignored, so an input that fails to arrive leaves its variable null.
        DA.GetData(0, ref gH_ConTemplateMappingGet);
        DA.GetData(1, ref conversions);

        // The null-conditional operators let the trace entry be written even when inputs are
        // missing, and a missing conversion list is logged as zero.
        logger.LogTrace($"TemplateAssign: Retrieved template and mapping from input. Template ID: {gH_ConTemplateMappingGet?.Value?.Template}, Conversions count: {conversions?.Conversions?.Count ?? 0}.");

        DA.SetData(0, new ConTemplateApplyParam() { ConnectionTemplate = gH_ConTemplateMappingGet.Value.Template, Mapping = conversions });
    }
    /// <summary>
    /// Hidden and obscure keep it off the toolbar and out of search, while existing definitions
    /// that use it still load.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.hidden | GH_Exposure.obscure;
    protected override System.Drawing.Bitmap Icon => Resources.connection_library_assign;

    public override Guid ComponentGuid
    {
        get { return new Guid("{1f6e142d-2275-4f89-b1ea-724fa7740231}"); }
    }
}
