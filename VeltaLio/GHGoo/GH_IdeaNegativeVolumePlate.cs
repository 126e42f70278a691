using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using System;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;
using PrideZa.IOM2Rhino.Interfaces;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaNegativeVolumePlate
	/// </summary>
	public class GH_IdeaNegativeVolumePlate : GH_Goo<RhinoNegativeVolumePlate>, IGH_XmlOutputObject, IGH_CuttingObject, IGH_NegativeVolume, IGH_IdeaOpenObject
	{
		/// <summary>
		/// Creates instance of GH_IdeaNegativeVolumePlate class
		/// </summary>
		public GH_IdeaNegativeVolumePlate()
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaNegativeVolumePlate class
		/// </summary>
		/// <param name="negativeVolumePlate"></param>
		public GH_IdeaNegativeVolumePlate(RhinoNegativeVolumePlate negativeVolumePlate) : base(negativeVolumePlate)
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaNegativeVolumePlate class
		/// </summary>
		/// <param name="ghNegativeVolumePlate"></param>
		public GH_IdeaNegativeVolumePlate(GH_IdeaNegativeVolumePlate ghNegativeVolumePlate) : base(ghNegativeVolumePlate.Value)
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
		/// Duplicates instance of GH_IdeaNegativeVolumePlate class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			// The copy wraps the same plate object as the original.
			return new GH_IdeaNegativeVolumePlate(this);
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
			get { return "IDEANegativeVolumePlate"; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "PrideZaNegativeVolumePlate"; }
		}

		/// <summary>
		/// Reading is not supported
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public override bool Read(GH_IReader reader)
		{
			// Write stores nothing, so this always fails and the cutting plate is dropped on
			// reload.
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
		/// Passing true gives JSON; the default gives XML.
		/// </summary>
		public string GetXmlString(bool Json = false)
		{
			if (Json)
			{
				return Value.SerializeJson();
			}
			return Value.SerializeXML();
		}

		/// <summary>
		/// A negative-volume plate is only an INegativeVolume; unlike the member version it is not
		/// an added member.
		/// </summary>
		public INegativeVolume GetValue()
		{
			return Value;
		}

		/// <summary>
		/// Id, Name and UId implement IGH_IdeaOpenObject and read straight through to the wrapped
		/// plate.
		/// </summary>
		public int Id => Value.Id;

		public string Name => Value.Name; 

		/// <summary>
		/// UId is the Guid formatted with hyphens.
		/// </summary>
		public string UId => Value.Guid.ToString();
	}
}
