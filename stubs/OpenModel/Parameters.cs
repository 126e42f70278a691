// Stand-in for the IdeaRS.OpenModel.Parameters types of the open model.
namespace IdeaRS.OpenModel.Parameters
{
	public enum AnchorType
	{
		Straight = 0,
		Washer = 1,
		Hook = 2,
	}

	public enum BoltShearType
	{
		Shank = 0,
		Interaction = 1,
	}

	/// <summary>A named number, such as a dimension of a parametric section.</summary>
	public class ParameterDouble
	{
		public string Name { get; set; }
		public double Value { get; set; }
	}
}
