using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Result;
using PrideZa.IOM2Rhino.RhinoObjects;
using System;


namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaReferenceElement
	/// </summary>
	public class GH_IdeaReferenceElement : GH_Goo<RhinoReferenceElement>
	{
		/// <summary>
		/// Creates instance of GH_IdeaReferenceElement class
		/// </summary>
		public GH_IdeaReferenceElement()
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaReferenceElement class
		/// </summary>
		/// <param name="referenceElement"></param>
		public GH_IdeaReferenceElement(RhinoReferenceElement referenceElement) : base(referenceElement)
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaReferenceElement class
		/// </summary>
		/// <param name="ghReferenceElement"></param>
		public GH_IdeaReferenceElement(GH_IdeaReferenceElement ghReferenceElement) : base(ghReferenceElement.Value)
		{

		}
		/// <summary>
		/// Returns object ToString()
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// ToString is not guarded, so an empty wrapper throws here.
			return Value.ToString();
		}

		/// <summary>
		/// Duplicates instance of GH_IdeaReferenceElement class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			// The reference element object is shared with the original.
			return new GH_IdeaReferenceElement(this);
		}

		/// <summary>
		/// Checks state of Valid flag
		/// </summary>
		public override bool IsValid
		{
			// The item is always reported valid, with no check on its contents.
			get { return true; }
		}

		/// <summary>
		/// Type description
		/// </summary>
		public override string TypeDescription
		{
			get { return "IDEAReferenceElement"; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "PrideZaReferenceElement"; }
		}

		/// <summary>
		/// Reading is not supported
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public override bool Read(GH_IReader reader)
		{
			// Write stores nothing, so the element is not restored after a file is reopened.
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
