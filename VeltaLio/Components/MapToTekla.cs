/*
 * Pairs a list of IDEA parameter keys with a list of values by position, passes the pairs and a
 * Tekla detail number to the parameter mapper's FromIdea method, and outputs the returned Tekla
 * keys and values as two parallel lists. All four inputs must be read successfully before any
 * mapping happens.
 */
using VeltaLio.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;
using TemplateMapping;

using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;

namespace VeltaLio.Components
{
    public class MapToTekla : GH_Component
	{
		
		public MapToTekla() : base("IdeaToTekla", "IdeaToTekla", "Converts IDEA parameters back to Tekla format. NOTE: Component is apart of a POC to link Tekla Macros with IDEA parametric templates", "IDEA StatiCa", "Tools")
		{
		}

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			// The item is read straight into a ParameterMapper, so a wire carrying any other
			// object type makes the read fail and ends the solve.
			pManager.AddGenericParameter("Parameter Mapper", "PM", "The parameter mapper object", GH_ParamAccess.item);
			pManager.AddTextParameter("Detail", "D", "Tekla detail number", GH_ParamAccess.item);
			pManager.AddTextParameter("IDEA Keys", "IK", "The list of IDEA parameter keys", GH_ParamAccess.list);
			// Values are generic so numbers, text or other types can be passed, and each one is
			// unwrapped with ScriptVariable before mapping.
			pManager.AddGenericParameter("IDEA Values", "IV", "The list IDEA parameter values", GH_ParamAccess.list);
		}

		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddTextParameter("Tekla Key", "TK", "The output parameter key", GH_ParamAccess.list);
			pManager.AddTextParameter("Tekla Value", "TV", "The output parameter value", GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			ParameterMapper parameterMapper = null;
			string detail = "";
			List<string> ideaKeys = new List<string>();
			List<IGH_Goo> ideaValues = new List<IGH_Goo>();

			// Each failed read returns at once, so both outputs stay unset for that solve rather
			// than being mapped from partial input.
			if (!DA.GetData(0, ref parameterMapper)) {
				return;
			}
			if (!DA.GetData(1, ref detail)) {
				return;
			}
			if (!DA.GetDataList(2, ideaKeys)) {
				return;
			}
			if (!DA.GetDataList(3, ideaValues)) {
				return;
			}
			
			
			// Pairs keys and values by index; extra items in the longer list are dropped, e.g. 5
			// keys and 3 values give 3 pairs.
			var count = Math.Min(ideaKeys.Count, ideaValues.Count);
			var ideaParameters = new List<KeyValuePair<string, object>>();
			for (int i = 0; i < count; i++) {
				var valueGoo = ideaValues[i];

				// Invalid or null goo is passed on as a null value rather than skipped, so
				// positions stay aligned.
				var value = valueGoo != null && valueGoo.IsValid ? valueGoo.ScriptVariable() : null;
				ideaParameters.Add(new KeyValuePair<string, object>(ideaKeys[i], value));
			}
			// The detail number goes to FromIdea with the pairs, so one mapper can give different
			// Tekla keys for different details.
			var teklaParameters = parameterMapper.FromIdea(detail, ideaParameters);
			// Both outputs come from one list, so Tekla keys and values keep the same order.
			DA.SetDataList(0, teklaParameters.ConvertAll(x => x.Key).ToList());
			DA.SetDataList(1, teklaParameters.ConvertAll(x => x.Value).ToList());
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
				// This fixed id ties saved definitions to this component, and changing it makes
				// existing files lose the component.
				return new Guid("{2ceaec61-2651-4dc3-b4f6-f002e77e1fcc}");
			}
		}
	}
}
