/*
 * Grasshopper component that builds a ParameterMapper from a working directory path and outputs it
 * as a generic item. The Tekla-to-IDEA component takes this object on its parameter mapper input.
 */
using VeltaLio.Properties;
using System;
using System.Drawing;
using Grasshopper.Kernel;
using TemplateMapping;

namespace VeltaLio.Components
{
    public class ParameterMapperComponent : GH_Component
	{
		public ParameterMapperComponent() : base("Parameter Mapper", "ParamMapper", "Loads the parameter mappings from a working directory. NOTE: Component is apart of a POC to link Tekla Macros with IDEA parametric templates", "IDEA StatiCa", "Tools")
		{
		}

		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.primary;
			}
		}

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("WorkingDirectory", "WD", "Directory containing the JSON mapping files", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("ParameterMapper", "PM", "The loaded parameter mapper", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			string workDir = "";
			// Without a directory input, the solve stops and no mapper is output.
			if (!DA.GetData(0, ref workDir)) {
				return;
			}
			// The path goes straight to the ParameterMapper constructor, and a new mapper is built
			// on every solve.
			ParameterMapper pm = new ParameterMapper(workDir);
            DA.SetData(0, pm);
		}

		protected override Bitmap Icon
		{
			get
			{
				return Resources.braces_get;
			}
		}
		public override Guid ComponentGuid
		{
			get
			{
				return new Guid("{3fd46cf8-4af0-42b7-9fd5-2b2e9c50705b}");
			}
		}
	}
}
