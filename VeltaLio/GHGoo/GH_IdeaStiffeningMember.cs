using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using System;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;
using PrideZa.IOM2Rhino.Interfaces;

namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaStiffeningMember
	/// </summary>
	public class GH_IdeaStiffeningMember : GH_Goo<RhinoStiffeningMember>, IGH_XmlOutputObject, IGH_CuttingObject, IGH_ConnectedPart, IGH_AddedMember, IGH_IdeaOpenObject
	{
		/// <summary>
		/// Creates instance of GH_IdeaStiffeningMember class
		/// </summary>
		public GH_IdeaStiffeningMember()
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaStiffeningMember class
		/// </summary>
		/// <param name="addedMember"></param>
		public GH_IdeaStiffeningMember(RhinoStiffeningMember addedMember) : base(addedMember)
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaStiffeningMember class
		/// </summary>
		/// <param name="ghAddedMember"></param>
		public GH_IdeaStiffeningMember(GH_IdeaStiffeningMember ghAddedMember) : base(ghAddedMember.Value)
		{

		}
		/// <summary>
		/// Returns object ToString()
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// ToString is not guarded, so a wrapper holding no member throws here.
			return Value.ToString();
		}

		/// <summary>
		/// Duplicates instance of GH_IdeaStiffeningMember class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			// The stiffening member is shared between the copy and the original.
			return new GH_IdeaStiffeningMember(this);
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
			// The description and the name use the "AddedMember" wording, not the class name.
			get { return "IDEAAddedMember"; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "PrideZaAddedMember"; }
		}

		/// <summary>
		/// Reading is not supported
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public override bool Read(GH_IReader reader)
		{
			// Nothing is persisted, so the member is lost when a file is reopened.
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
		/// Passing true gives JSON, and the default gives XML.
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
		/// A single public GetValue is enough here, since this class has no negative-volume
		/// interface with a clashing signature.
		/// </summary>
		public IAddedMember GetValue()
		{
			return Value;
		}

		public int Id => Value.Id;

		public string Name => Value.Name;

		/// <summary>
		/// UId is the Guid formatted with hyphens.
		/// </summary>
		public string UId => Value.Guid.ToString();
	}
}
