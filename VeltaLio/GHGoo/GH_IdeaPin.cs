using PrideZa.IOM2Rhino.Interfaces;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using PrideZa.IOM2Rhino.RhinoObjects;


namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaPin
	/// </summary>
	public class GH_IdeaPin : GH_Goo<RhinoPin>
	{
		/// <summary>
		/// Creates instance of GH_IdeaPin class
		/// </summary>
		public GH_IdeaPin()
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaPin class
		/// </summary>
		/// <param name="pin"></param>
		public GH_IdeaPin(RhinoPin pin) : base(pin)
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaPin class
		/// </summary>
		/// <param name="ghPin"></param>
		public GH_IdeaPin(GH_IdeaPin ghPin) : base(ghPin.Value)
		{

		}

		/// <summary>
		/// Checks state of Valid flag
		/// </summary>
		public override bool IsValid
		{
			// The item is reported valid without checking the wrapped pin.
			get { return true; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "IDEAPin"; }
		}

		/// <summary>
		/// Type description
		/// </summary>
		public override string TypeDescription
		{
			get { return "PrideZaPin"; }
		}

		/// <summary>
		/// Duplicates instance of GH_IdeaPin class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			// The copy shares the pin object with the original.
			return new GH_IdeaPin(this);
		}
		/// <summary>
		/// Returns object ToString()
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// An empty wrapper throws here because Value is null.
			return Value.ToString();
		}
	}
}
