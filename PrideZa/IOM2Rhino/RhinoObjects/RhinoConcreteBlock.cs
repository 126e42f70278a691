namespace PrideZa.IOM2Rhino.RhinoObjects
{
	/// <summary>
	/// Concrete block an anchor grid is embedded in; anchor grids are built without one for now.
	/// </summary>
	public class RhinoConcreteBlock
	{
		public override string ToString()
		{
			return "ConcreteBlock";
		}
	}
}
