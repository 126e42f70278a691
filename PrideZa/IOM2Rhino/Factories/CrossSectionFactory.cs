using IdeaRS.OpenModel.CrossSection;

namespace PrideZa.IOM2Rhino.Factories
{
    /// <summary>
    /// Cross-section families by name.
    /// </summary>
    public static class CrossSectionFactory
    {
        public static class XsecType
        {
            /// <summary>
            /// A section whose family is not known.
            /// </summary>
            public static readonly CrossSectionType Unknown = CrossSectionType.Unknown;
        }
    }
}
