// Stand-in for the IdeaRS.OpenModel.Result types (internal forces on members) of the open model.
namespace IdeaRS.OpenModel.Result
{
	public enum ResultLocalSystemType
	{
		Local = 0,
		Global = 1,
		Principle = 3,
	}

	/// <summary>Whether section positions are lengths along the member or fractions of it.</summary>
	public enum AbsoluteRelative
	{
		Absolute = 0,
		Relative = 1,
	}

	public class ResultOfInternalForces
	{
		public double N { get; set; }
		public double Qy { get; set; }
		public double Qz { get; set; }
		public double Mx { get; set; }
		public double My { get; set; }
		public double Mz { get; set; }
	}

	/// <summary>Internal forces of one load case or combination at a section.</summary>
	public class ResultOfLoading
	{
		public ReferenceElement Loading { get; set; }
		public ResultOfInternalForces InternalForces { get; set; }
	}

	/// <summary>Results at one position along a member or element.</summary>
	public class ResultOnSection
	{
		public AbsoluteRelative AbsoluteRelative { get; set; }
		public double Position { get; set; }
		public List<ResultOfLoading> Results { get; set; } = new List<ResultOfLoading>();
	}

	/// <summary>Results along one member or element (by the reference's type name).</summary>
	public class ResultOnMember
	{
		public ReferenceElement Member { get; set; }
		public List<ResultOnSection> Results { get; set; } = new List<ResultOnSection>();
	}

	public class ResultOnMembers
	{
		public ResultLocalSystemType LocalSystemType { get; set; }
		public List<ResultOnMember> Members { get; set; } = new List<ResultOnMember>();
	}

	/// <summary>The results that belong to an open model.</summary>
	public class OpenModelResult
	{
		public List<ResultOnMembers> ResultOnMembers { get; set; } = new List<ResultOnMembers>();

		public string ToXmlString() => Tools.ToXml(this);

		public bool SaveToXmlFile(string fileName)
		{
			System.IO.File.WriteAllText(fileName, ToXmlString(), System.Text.Encoding.UTF8);
			return true;
		}

		public static OpenModelResult LoadFromXmlFile(string fileName) => Tools.FromXml<OpenModelResult>(System.IO.File.ReadAllText(fileName));
	}
}
