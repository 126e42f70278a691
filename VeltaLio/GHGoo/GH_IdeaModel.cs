using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino;
using VeltaLio.GHGoo.Interfaces;
using System;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaModel
	/// </summary>
	public class GH_IdeaModel : GH_Goo<RhinoModel>, IGH_XmlOutputObject
	{

		/// <summary>
		/// Creates instance of GH_IdeaModel class
		/// </summary>
		public GH_IdeaModel()
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaModel class
		/// </summary>
		/// <param name="model"></param>
		public GH_IdeaModel(RhinoModel model) : base(model)
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaModel class
		/// </summary>
		/// <param name="ghModel"></param>
		public GH_IdeaModel(GH_IdeaModel ghModel) : base(ghModel.Value)
		{

		}

		/// <summary>
		/// Returns object ToString()
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// An item with no wrapped model throws here, since Value is used without a null check.
			return Value.ToString();
		}
		/// <summary>
		/// Duplicates instance of GH_IdeaModel class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			// Model data is shared between the copy and the original; only the wrapper is new.
			return new GH_IdeaModel(this);
		}

		/// <summary>
		/// Checks state of Valid flag
		/// </summary>
		public override bool IsValid
		{
			get { return true; }
		}

		/// <summary>
		/// Type description
		/// </summary>
		public override string TypeDescription
		{
			get { return "IDEAModel"; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "PrideZaModel"; }
		}

		/// <summary>
		/// Reading is not supported
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public override bool Read(GH_IReader reader)
		{
			// Write stores nothing, so there is nothing to read back and this always reports
			// failure.
			return false;
		}

		/// <summary>
		/// Writes no data
		/// </summary>
		/// <param name="writer"></param>
		/// <returns></returns>
		public override bool Write(GH_IWriter writer)
		{
			return true;
		}

		/// <summary>
		/// The flag picks the output format: true gives JSON from the model, and false or the
		/// default gives XML.
		/// </summary>
		public string GetXmlString(bool Json = false)
		{
			if (Json)
			{
				return Value.SerializeJson();
			}
			return Value.SerializeXML();
		}
	}
}
