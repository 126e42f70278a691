namespace PrideZa.IOM2Rhino.RhinoObjects
{
    /// <summary>
    /// A section placed in a component section, with its position and construction phase.
    /// </summary>
    public class RhinoCrossSectionComponent
    {
        public RhinoCrossSection CrossSection { get; }

        public RhinoComponentPositioning Positioning { get; }

        public int Phase { get; }

        public RhinoCrossSectionComponent(RhinoCrossSection crossSection, RhinoComponentPositioning positioning, int phase)
        {
            CrossSection = crossSection;
            Positioning = positioning;
            Phase = phase;
        }

        public override string ToString()
        {
            return $"{GetType().Name} ({CrossSection.Name}, Phase={Phase})";
        }
    }
}
