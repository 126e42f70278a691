namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// Chooses which parts of a model are baked besides its connection points.
    /// </summary>
    public class RhinoImportOptions
    {
        public bool ImportSections { get; set; }

        public bool ImportPoints { get; set; }

        public bool ImportMembers { get; set; }
    }
}
