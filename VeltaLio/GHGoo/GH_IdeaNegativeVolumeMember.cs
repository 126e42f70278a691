using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using System;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino;
using IdeaRS.OpenModel.Result;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaNegativeVolumeMember
	/// </summary>
	public class GH_IdeaNegativeVolumeMember : GH_Goo<RhinoNegativeVolumeMember>, IGH_XmlOutputObject, IGH_CuttingObject, IGH_NegativeVolume, IGH_AddedMember, IGH_IdeaOpenObject
	{
		/// <summary>
		/// Creates instance of GH_IdeaNegativeVolumeMember class
		/// </summary>
		public GH_IdeaNegativeVolumeMember()
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaNegativeVolumeMember class
		/// </summary>
		/// <param name="negativeVolumeMember"></param>
		public GH_IdeaNegativeVolumeMember(RhinoNegativeVolumeMember negativeVolumeMember) : base(negativeVolumeMember)
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaNegativeVolumeMember class
		/// </summary>
		/// <param name="ghNegativeVolumeMember"></param>
		public GH_IdeaNegativeVolumeMember(GH_IdeaNegativeVolumeMember ghNegativeVolumeMember) : base(ghNegativeVolumeMember.Value)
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
		/// Duplicates instance of GH_IdeaNegativeVolumeMember class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			// The member object is shared rather than copied.
			return new GH_IdeaNegativeVolumeMember(this);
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
			get { return "IDEANegativeVolumeMember"; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "PrideZaNegativeVolumeMember"; }
		}

		/// <summary>
		/// Reading is not supported
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public override bool Read(GH_IReader reader)
		{
			// Nothing was written, so reading always fails and the value is not restored after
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
		/// Passing true exports JSON; otherwise the member is exported as XML.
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
		/// This is the public GetValue, used for both IGH_NegativeVolume and any caller typed to
		/// the class.
		/// </summary>
		public INegativeVolume GetValue()
		{
			return Value;
		}

		/// <summary>
		/// This is an explicit implementation because a second GetValue differing only in return
		/// type cannot be public; it is reached only through IGH_AddedMember.
		/// </summary>
		IAddedMember IGH_AddedMember.GetValue()
		{
			return Value;
		}

		/// <summary>
		/// Id, Name and UId satisfy IGH_IdeaOpenObject, and each throws if no member is wrapped.
		/// </summary>
		public int Id => Value.Id; 

		public string Name => Value.Name; 

		/// <summary>
		/// UId is the Guid in its default text form, for example
		/// "d3b07384-d9a0-4c9b-8f1e-2a1b3c4d5e6f".
		/// </summary>
		public string UId => Value.Guid.ToString(); 
	}
}
