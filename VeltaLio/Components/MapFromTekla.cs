/*
 * Grasshopper component that converts a Tekla detail and its raw attribute text into IDEA
 * parameter keys and values. ParameterMapper.ToIdea does the conversion, and its result list is
 * split into two parallel output lists.
 */
using VeltaLio.Properties;
using System;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using Grasshopper.Kernel;
using Rhino.Geometry;
using TemplateMapping;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;

namespace VeltaLio.Components
{
    public class MapFromTekla : GH_Component
	{

		public MapFromTekla() : base("TeklaToIdea", "TeklaToIdea", "Converts Tekla attributes to IDEA parameters. NOTE: Component is apart of a POC to link Tekla Macros with IDEA parametric templates", "IDEA StatiCa", "Tools")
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
			// GetData fails and the solve stops if the incoming item cannot be cast to
			// ParameterMapper; the Parameter Mapper component supplies a matching object.
			pManager.AddGenericParameter("Parameter Mapper", "PM", "The parameter mapper object", GH_ParamAccess.item);
			pManager.AddTextParameter("Tekla Detail", "D", "Tekla detail number", GH_ParamAccess.item);
			pManager.AddTextParameter("Atts", "A", "Raw Tekla attributes", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddTextParameter("Idea Key", "K", "The IDEA parameter key", GH_ParamAccess.list);
			pManager.AddGenericParameter("Idea Value", "V", "The IDEA parameter value", GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			ParameterMapper parameterMapper = null;
			string detail = "";
			string attsText = "";
			
			// Each of the three inputs is required, and a missing one ends the solve with no
			// outputs.
			if (!DA.GetData(0, ref parameterMapper)) {
				return;
			}
			
			if (!DA.GetData(1, ref detail)) {
				return;
			}

			if (!DA.GetData(2, ref attsText)) {
				return;
			}
			// Both outputs come from the same list in the same order, so key i always pairs with
			// value i.
			var ideaParameters = parameterMapper.ToIdea(detail, attsText);
			DA.SetDataList(0, ideaParameters.ConvertAll(x => x.Key).ToList());
			DA.SetDataList(1, ideaParameters.ConvertAll(x => x.Value).ToList());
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
				return new Guid("{0d841907-0c08-4dbf-aae8-c9a835779647}");
			}
		}
	}
}
