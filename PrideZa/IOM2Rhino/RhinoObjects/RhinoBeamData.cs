using IdeaRS.OpenModel.Connection;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
	/// <summary>
	/// Name and source model id of a beam of a connection.
	/// </summary>
	public class RhinoBeamData
	{
		public string Name { get; set; }

		public string OriginalModelId { get; set; }

		public RhinoBeamData(string name, string originalModelId)
		{
			Name = name;
			OriginalModelId = originalModelId;
		}

		public RhinoBeamData(BeamData beamData) : this(beamData.Name, beamData.OriginalModelId)
		{
		}
	}
}
