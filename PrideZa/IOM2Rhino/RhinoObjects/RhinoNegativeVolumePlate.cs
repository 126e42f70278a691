/*
 * Copies a RhinoPlate, sets IsNegativeVolumne on the copy and gives it its own default prefix.
 */
using IdeaRS.OpenModel.Connection;
using PrideZa.IOM2Rhino.Interfaces;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
    public class RhinoNegativeVolumePlate : RhinoPlate, INegativeVolume
    {
        public RhinoNegativeVolumePlate(RhinoPlate rhinoPlate) : base(rhinoPlate) 
        {
          IsNegativeVolumne = true;
        }
        public override string DefaultPrefix() {
            return "NegVolumePlate";
        }
    }
}
