using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino;
using System;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaMember1dLoadingResult
	/// </summary>
	public class GH_IdeaMember1dLoadingResult : GH_Goo<RhinoMemberLoadingResult>
	{
		/// <summary>
		/// Creates instance of GH_IdeaMember1dLoadingResult class
		/// </summary>
		public GH_IdeaMember1dLoadingResult()
		{
		}

		/// <summary>
		/// Creates instance of GH_IdeaMember1dLoadingResult class
		/// </summary>
		/// <param name="member1dLoadingResult"></param>
		public GH_IdeaMember1dLoadingResult(RhinoMemberLoadingResult member1dLoadingResult) : base(member1dLoadingResult)
		{
		}

		/// <summary>
		/// Creates instance of GH_IdeaMember1dLoadingResult class
		/// </summary>
		/// <param name="ghMember1dLoadingResult"></param>
		public GH_IdeaMember1dLoadingResult(GH_IdeaMember1dLoadingResult ghMember1dLoadingResult) : base(ghMember1dLoadingResult.Value)
		{

		}

		/// <summary>
		/// Returns object ToString()
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// ToString goes straight to the wrapped result, so an item made with the parameterless
			// constructor has no value and throws here.
			return Value.ToString();
		}

		/// <summary>
		/// Duplicates instance of GH_IdeaMember1dLoadingResult class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			// The copy shares the same wrapped result object, so changing the duplicate's value
			// also changes the original.
			return new GH_IdeaMember1dLoadingResult(this);
		}

		/// <summary>
		/// Checks state of Valid flag
		/// </summary>
		public override bool IsValid
		{
			// The item always reports valid, even when no value is wrapped.
			get { return true; }
		}

		/// <summary>
		/// Type description
		/// </summary>
		public override string TypeDescription
		{
			get { return "IDEAMember1dLoadingResult"; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "PrideZaMember1dLoadingResult"; }
		}

		/// <summary>
		/// Reading is not supported
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public override bool Read(GH_IReader reader)
		{
			// Returning false means a saved definition never restores this item, because Write
			// stores nothing.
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
