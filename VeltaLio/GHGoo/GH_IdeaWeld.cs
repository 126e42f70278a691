using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaWeld
	/// </summary>
	public class GH_IdeaWeld : GH_Goo<RhinoWeld>, IGH_XmlOutputObject, IGH_IdeaOpenObject
	{
		public GH_IdeaWeld()
		{
		}

		public GH_IdeaWeld(RhinoWeld weld) : base(weld)
		{
		}

		/// <summary>
		/// Shares the wrapped weld with its source rather than copying it.
		/// </summary>
		public GH_IdeaWeld(GH_IdeaWeld ghWeld) : base(ghWeld.Value)
		{
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		public override IGH_Goo Duplicate()
		{
			return new GH_IdeaWeld(this);
		}

		public override bool IsValid => true;

		public override string TypeDescription => "Weld";

		public override string TypeName => "PrideZaWeld";

		/// <summary>
		/// Returns false, so the weld is never read back from a saved document.
		/// </summary>
		public override bool Read(GH_IReader reader)
		{
			return false;
		}

		public override bool Write(GH_IWriter writer)
		{
			return true;
		}

		/// <summary>
		/// Returns JSON when Json is true and XML otherwise.
		/// </summary>
		public string GetXmlString(bool Json = false)
		{
			if (Json)
			{
				return Value.SerializeJson();
			}
			return Value.SerializeXML();
		}

		public int Id => Value.Id;

		public string Name => Value.Name;

		public string UId => Value.Guid.ToString();
	}
}
