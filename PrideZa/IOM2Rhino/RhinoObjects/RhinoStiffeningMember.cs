using PrideZa.IOM2Rhino.Interfaces;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
	/// <summary>
	/// A member added to a connection to stiffen it; it is written as an added beam.
	/// </summary>
	public class RhinoStiffeningMember : RhinoConnectedMember, IAddedMember
	{
		public RhinoStiffeningMember(RhinoMember member) : base(member, new RhinoBeamData(member.Name, ""), "", false, true)
		{
		}

		public bool IsAddedMember { get => true; }

		public override string DefaultPrefix()
		{
			return "StiffeningMember";
		}

		public override object Duplicate()
		{
			return new RhinoStiffeningMember(Member);
		}
	}
}
