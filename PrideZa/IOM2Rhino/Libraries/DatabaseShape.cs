using System.Collections.Generic;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Parameters;

namespace PrideZa.IOM2Rhino.Libraries
{
    /// <summary>
    /// A section of the database: its name, shape family and dimensions in metres.
    /// </summary>
    public class DatabaseShape
    {
        public string Name { get; }

        public CrossSectionType CrossSectionType { get; }

        public List<ParameterDouble> Parameters { get; }

        internal DatabaseShape(string name, CrossSectionType crossSectionType, List<ParameterDouble> parameters)
        {
            Name = name;
            CrossSectionType = crossSectionType;
            Parameters = parameters;
        }
    }
}
