using PrideZa.IOM2Rhino.Interfaces;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaPinGrid
	/// </summary>
	public class GH_IdeaPinGrid : GH_Goo<RhinoPinGrid>
	{
		/// <summary>
		/// Creates instance of GH_IdeaPinGrid class
		/// </summary>
		public GH_IdeaPinGrid()
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaPinGrid class
		/// </summary>
		/// <param name="pinGrid"></param>
		public GH_IdeaPinGrid(RhinoPinGrid pinGrid) : base(pinGrid)
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaPinGrid class
		/// </summary>
		/// <param name="ghPinGrid"></param>
		public GH_IdeaPinGrid(GH_IdeaPinGrid ghPinGrid) : base(ghPinGrid.Value)
		{

		}

		/// <summary>
		/// Checks state of Valid flag
		/// </summary>
		public override bool IsValid
		{
			// The pin grid is never checked; the item is always reported valid.
			get { return true; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "IDEAPinGrid"; }
		}

		/// <summary>
		/// Type description
		/// </summary>
		public override string TypeDescription
		{
			get { return "PrideZaPinGrid"; }
		}

		/// <summary>
		/// Duplicates instance of GH_IdeaPinGrid class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			// The duplicate refers to the same pin grid instance.
			return new GH_IdeaPinGrid(this);
		}
		/// <summary>
		/// Returns object ToString()
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// ToString is not guarded, so a wrapper holding no pin grid throws here.
			return Value.ToString();
		}
	}
}
