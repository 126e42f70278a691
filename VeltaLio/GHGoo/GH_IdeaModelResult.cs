using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaModelResult
	/// </summary>
	public class GH_IdeaModelResult : GH_Goo<RhinoModelResult>
	{
		/// <summary>
		/// Creates instance of GH_IdeaModelResult class
		/// </summary>
		public GH_IdeaModelResult()
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaModelResult class
		/// </summary>
		/// <param name="modelResult"></param>
		public GH_IdeaModelResult(RhinoModelResult modelResult) : base(modelResult)
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaModelResult class
		/// </summary>
		/// <param name="ghModelResult"></param>
		public GH_IdeaModelResult(GH_IdeaModelResult ghModelResult) : base(ghModelResult.Value)
		{

		}
		/// <summary>
		/// Returns object ToString()
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// There is no null guard, so an empty wrapper throws here.
			return Value.ToString();
		}

		/// <summary>
		/// Duplicates instance of GH_IdeaModelResult class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			// Both wrappers then point at the same result object.
			return new GH_IdeaModelResult(this);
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
			get { return "IDEAModelResult"; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "PrideZaModelResult"; }
		}

		/// <summary>
		/// Reading is not supported
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public override bool Read(GH_IReader reader)
		{
			// Because Write stores nothing, reading always reports failure.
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
	}
}
