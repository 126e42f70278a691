/*
 * Reads a SAF spreadsheet from disk and converts it into an IOM model and its results. It then
 * maps named cross sections to library entries. The mapping used comes back as JSON, so it can be
 * edited and fed back through the Mapping input on the next run. All work happens inside one try
 * block. Any exception, from opening the file, converting it or parsing the mapping, becomes an
 * error message and leaves the outputs unset.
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
	public class IomSafConvert : GH_Component
	{
		public IomSafConvert() : base("Convert SAF File (IOM)", "SAF2IOM", "Import and Convert a SAF File (.xlxs) from path to IOM Model and Results", "IDEA StatiCa", @"  Open Model")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Filepath", "P", "Filepath to SAF file (.xlsx)", GH_ParamAccess.item);
			pManager.AddTextParameter("Mapping", "M", "Section and materials mapping Json string for non-parametric cross-sections", GH_ParamAccess.item);
			// Active defaults to true, so conversion runs as soon as a path arrives; setting it
			// false skips the solve entirely.
			pManager.AddBooleanParameter("Active", "A", "Activate conversion", GH_ParamAccess.item, true);
			pManager[1].Optional = true;
		}

		public override GH_Exposure Exposure => GH_Exposure.primary;

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Open Model", "M", "Imported IOM Model", GH_ParamAccess.item);
			pManager.AddGenericParameter("Open Model Result", "R", "Imported IOM Results", GH_ParamAccess.item);
			pManager.AddTextParameter("Mapping", "M", "Provides final mapping result of section mapping. Copy and paste the output of this to modify input mapping.", GH_ParamAccess.item);

		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			var path = "";
			bool active = false;
			DA.GetData(2, ref active);
			if(active && DA.GetData(0, ref path))
			{
				try
				{
					// The file stream and the MemoryStream handed to the converter as its output
					// both stay open until the outputs are set, and are disposed after that.
					using(var output = new MemoryStream())
					using(var fileStream = new System.IO.FileStream(path, FileMode.Open, System.IO.FileAccess.Read))
					{
						var converter = new SAF2IOM.SAF2IOMConverter();
						// Conversion always uses the ECEN country code.
						var input = new SafConvertInput(CountryCode.ECEN, fileStream, output);

						var result = converter.Convert(input);

						var mapping = "";
						// Starts from an empty LibraryConversion; a mapping string on input 1
						// replaces it with the object deserialized from that JSON.
						var libraries = new PrideZa.IOM2Rhino.Libraries.LibraryConversion();

						if(DA.GetData(1, ref mapping))
						{
							libraries = Newtonsoft.Json.JsonConvert.DeserializeObject<IOM2Rhino.Libraries.LibraryConversion>(mapping);
						}

						var rhinoModel = new RhinoModel(result.Model);

						// The returned conversion, not the input mapping, is what gets serialized
						// to output 2.
						var conv = rhinoModel.MapNamedCrossSectionsToLibrary(libraries, false);

						DA.SetData(0, new GH_IdeaModel(rhinoModel));
						DA.SetData(1, new GH_IdeaModelResult(new RhinoModelResult(result.Results)));

						DA.SetData(2, Newtonsoft.Json.JsonConvert.SerializeObject(conv));

						
					}
				}
				catch(Exception e)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
				}
			}
		}

		protected override Bitmap Icon { get { return VeltaLio.Properties.Resources.document_saf_import; } }
		public override Guid ComponentGuid { get { return new Guid("{78d81979-e71f-4bd7-8982-6a87888b34cd}"); } }
		

	}
}
