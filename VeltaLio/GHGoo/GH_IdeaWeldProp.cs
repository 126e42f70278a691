using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using PrideZa.IOM2Rhino.RhinoObjects;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaWeldProp: the weld property (thickness, type, material) of a weld or a welded cut.
	/// </summary>
	public class GH_IdeaWeldProp : GH_Goo<RhinoWeld.RhinoWeldProperty>
	{
		public GH_IdeaWeldProp()
		{
		}

		public GH_IdeaWeldProp(RhinoWeld.RhinoWeldProperty weldProperty) : base(weldProperty)
		{
		}

		/// <summary>
		/// Shares the wrapped property with its source rather than copying it.
		/// </summary>
		public GH_IdeaWeldProp(GH_IdeaWeldProp ghWeldProperty) : base(ghWeldProperty.Value)
		{
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		public override IGH_Goo Duplicate()
		{
			return new GH_IdeaWeldProp(this);
		}

		public override bool IsValid => true;

		public override string TypeDescription => "WeldProperty";

		public override string TypeName => "PrideZaWeldProperty";

		public override bool Read(GH_IReader reader)
		{
			return false;
		}

		public override bool Write(GH_IWriter writer)
		{
			return true;
		}
	}
}
