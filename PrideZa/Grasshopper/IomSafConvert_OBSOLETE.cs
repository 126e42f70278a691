/*
 * Earlier form of the SAF conversion component, without the mapping input or the mapping output.
 * It opens the file, runs the SAF converter with the ECEN country code and wraps the converted
 * model and results. Any exception becomes an error message.
 */
using Grasshopper.Kernel;
using IdeaRS.OpenModel;
using PrideZa.IOM2Rhino;
using System;
using System.Drawing;
using System.IO;
using VeltaLio.GHGoo;

namespace PrideZa.Grasshopper
{
	public class IomSafConvert_OBSOLETE : GH_Component
	{
		public IomSafConvert_OBSOLETE() : base("Convert SAF File (IOM)", "SAF2IOM", "Import and Convert a SAF File (.xlxs) from path to IOM Model and Results", "IDEA StatiCa", @"  Open Model")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Filepath", "P", "Filepath to SAF file (.xlsx)", GH_ParamAccess.item);
			pManager.AddBooleanParameter("Active", "A", "Activate conversion", GH_ParamAccess.item, true);
		}

		/// <summary>
		/// Hidden keeps it off the toolbar, while its own Guid still lets documents that already
		/// contain it load it.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.hidden;

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Open Model", "M", "Imported IOM Model", GH_ParamAccess.item);
			pManager.AddGenericParameter("Open Model Result", "R", "Imported IOM Results", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			var path = "";
			bool active = false;
			// Active sits at index 1 here, not at 2 as in the newer component, because there is no
			// mapping input.
			DA.GetData(1, ref active);
			if(active && DA.GetData(0, ref path))
			{
				try
				{
					using(var output = new MemoryStream())
					using(var fileStream = new System.IO.FileStream(path, FileMode.Open, System.IO.FileAccess.Read))
					{
						var converter = new SAF2IOM.SAF2IOMConverter();
						var input = new SafConvertInput(CountryCode.ECEN, fileStream, output);


						var result = converter.Convert(input);

						// The model is passed on without any cross-section mapping step.
						DA.SetData(0, new GH_IdeaModel(new RhinoModel(result.Model)));
						DA.SetData(1, new GH_IdeaModelResult(new RhinoModelResult(result.Results)));
					}
				}
				catch(Exception ex)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
				}
			}
		}

		protected override Bitmap Icon { get { return VeltaLio.Properties.Resources.document_saf_import; } }
		/// <summary>
		/// This Guid differs from the newer component's, so the two are treated as separate
		/// components.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("{AB7080BB-D074-46F5-A138-8F76092008F0}"); } }
		

	}
}
