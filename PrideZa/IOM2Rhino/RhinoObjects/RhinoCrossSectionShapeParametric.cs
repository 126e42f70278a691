using System.Collections.Generic;
using IdeaRS.OpenModel.CrossSection;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
    /// <summary>
    /// A shape given by a list of numbers, read by FromRhino.
    /// </summary>
    public abstract class RhinoCrossSectionShapeParametric : RhinoCrossSectionShape
    {
        protected RhinoCrossSectionShapeParametric()
        {
        }

        protected RhinoCrossSectionShapeParametric(List<double> inputParameters)
        {
            FromRhino(inputParameters);
        }

        public abstract void FromRhino(List<double> inputParameters);

        public abstract CrossSectionType GetCrossSectionType();
    }
}
