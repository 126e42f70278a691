using PrideZa.IOM2Rhino.RhinoObjects.Enums;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
	/// <summary>
	/// Refers to an object of a model by its id, name or uid, resolved only when the model is at
	/// hand (e.g. a member or load case of a model result).
	/// </summary>
	public class RhinoReferenceElement
	{
		public string TypeName { get; set; }

		public string Identifier { get; }

		public ReferenceType ReferenceType { get; }

		/// <summary>
		/// A member is referred to by its uid, which it keeps when it is taken into a model.
		/// </summary>
		public RhinoReferenceElement(RhinoMember member) : this("Member1D", member.Guid.ToString(), ReferenceType.Uid)
		{
		}

		public RhinoReferenceElement(string typeName, string identifier, ReferenceType type)
		{
			TypeName = typeName;
			Identifier = identifier;
			ReferenceType = type;
		}

		public override string ToString()
		{
			return $"ReferenceElement [{TypeName}] ({ReferenceType}={Identifier})";
		}
	}
}
