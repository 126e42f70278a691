using System.Collections.Generic;

namespace PrideZa.IOM2Rhino.Libraries
{
    /// <summary>
    /// Maps section names of a source model to names of the section database; a name with an empty
    /// value still waits for its mapping.
    /// </summary>
    public class LibraryConversion
    {
        public Dictionary<string, string> CrossSections { get; set; } = new Dictionary<string, string>();
    }
}
