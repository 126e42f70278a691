using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaMember1dResult
	/// </summary>
	public class GH_IdeaMember1dResult : GH_Goo<RhinoMemberResult>
	{
		/// <summary>
		/// Creates instance of GH_IdeaMember1dResult class
		/// </summary>
		public GH_IdeaMember1dResult()
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaMember1dResult class
		/// </summary>
		/// <param name="member1dResult"></param>
		public GH_IdeaMember1dResult(RhinoMemberResult member1dResult) : base(member1dResult)
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaMember1dResult class
		/// </summary>
		/// <param name="ghMember1dResult"></param>
		public GH_IdeaMember1dResult(GH_IdeaMember1dResult ghMember1dResult) : base(ghMember1dResult.Value)
		{

		}
		/// <summary>
		/// Returns object ToString()
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// There is no null check, so an empty item made by the parameterless constructor
			// throws here.
			return Value.ToString();
		}

		/// <summary>
		/// Duplicates instance of GH_IdeaMember1dResult class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			// The duplicate holds the same result instance; only the wrapper is new.
			return new GH_IdeaMember1dResult(this);
		}

		/// <summary>
		/// Checks state of Valid flag
		/// </summary>
		public override bool IsValid
		{
			// The item is reported valid without any check on the wrapped value.
			get { return true; }
		}

		/// <summary>
		/// Type description
		/// </summary>
		public override string TypeDescription
		{
			get { return "IDEAMember1dResult"; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "PrideZaMember1dResult"; }
		}

		/// <summary>
		/// Reading is not supported
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public override bool Read(GH_IReader reader)
		{
			// Nothing is stored by Write, so reading always fails and the item is lost when the
			// file is saved and reopened.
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
